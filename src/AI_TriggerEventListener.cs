using UnityEngine;

/// <summary>
/// Passes trigger callbacks from the object it sits on to an AI_GameElement, so a child collider
/// can report to its parent.
/// </summary>
public class AI_TriggerEventListener : MonoBehaviour 
{
	// Placer Ã©galement un rigidbody en isKinetic sur le GO	
	public AI_GameElement scrptListener = null;

	private void OnTriggerEnter(Collider _col) 
	{
		// scrptListener must be assigned before any trigger event arrives.
		scrptListener.TriggerEnter(_col);
	}
	
	private void OnTriggerExit(Collider _col)
	{
		scrptListener.TriggerExit(_col);
	}
}

using UnityEngine;

/// <summary>
/// Pickup: the player entering its trigger picks it. Subclasses do the effect in Pick and call
/// base.Pick to consume it; without base.Pick the pickup stays.
/// </summary>
public class AI_Item : AI_GameElement
{
	//---------------------------------------------------------------------------------
	protected virtual void Start()
	{
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	// Consumes the pickup: back to the pool when it came from it, destroyed otherwise
	public virtual void Pick(Collider _other)
	{
		CallBeforeDestroy();
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	protected void OnTriggerEnter(Collider _other)
	{
		if(_other != null)
		{
			if(_other.tag == "Player")
			{
				Pick(_other);
			}
		}
		else
		{
			Debug.LogWarning("AI_Item::OnTriggerEnter NULL parameter");
		}
	}
	//---------------------------------------------------------------------------------
}

/*
 * Switches the camera to this transform for fDuration. After fTimeBeforeActivation, or at once
 * when that is exactly 0, it calls cameraSwitched and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class TWEAK_CameraSwitcher : MonoBehaviour 
{
    public delegate void DelegateCameraSwitchActivated();
    public DelegateCameraSwitchActivated cameraSwitched;
	
	public float fDuration;
	public float fTimeBeforeActivation;
	private LANROREX_VariableStore scrptVariableStore;
	
	public void ActivateCameraSwitch()
	{
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		scrptVariableStore.scrptCamera.SwitchCamera(transform, fDuration);
		// Only an exact 0 runs in the same call. Any other value goes through the coroutine.
		if (fTimeBeforeActivation == 0)
		{
			ActivateCamera();
		}
		else
		{
			StartCoroutine(DelayActivation());
		}
	}
	
	private void ActivateCamera()
	{
		Debug.Log("ActivateCamera");
		if (cameraSwitched != null)
            cameraSwitched();
		// Subscribers run before the object is destroyed.
		Destroy(gameObject);
	}
	
	private IEnumerator DelayActivation()
	{
		yield return new WaitForSeconds(fTimeBeforeActivation);
		ActivateCamera();
	}
}

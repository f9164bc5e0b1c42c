/*
 * Switches the camera to this transform for fDuration and slides it by vEndOffset over that time.
 * Activation computes a per-second step, and each Update translates the camera by that step times
 * Time.smoothDeltaTime.
 */
using UnityEngine;

public class TWEAK_CameraSwitcherMove : MonoBehaviour 
{
    public delegate void DelegateCameraSwitchActivated();
    public DelegateCameraSwitchActivated cameraSwitched;
	
	public float fDuration;
	private LANROREX_VariableStore scrptVariableStore;
	public Vector3 vEndOffset;
	private Vector3 vMoveStep;
	
	private delegate void FState();
	private FState StateMethod;
	
	public void ActivateCameraSwitch()
	{
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		scrptVariableStore.scrptCamera.SwitchCamera(transform, fDuration);
		// This is a per-second rate. With vEndOffset (0, 0, 10) and fDuration 2, the camera moves
		// 5 units per second.
		vMoveStep = vEndOffset / fDuration;
		StateMethod = MoveCamera;
		// The move ends with the cut.
		Destroy(gameObject, fDuration);
		ActivateCamera();
	}
	
	public void Update()
	{
		if (StateMethod != null)
			StateMethod();
	}
	
	/// <summary>
	/// Moves the camera while the object lives, which is the cut's fDuration.
	/// </summary>
	private void MoveCamera()
	{
		// Translate without a Space argument moves along the camera's local axes. Because
		// smoothDeltaTime is smoothed, the total travel only approximates vEndOffset.
		scrptVariableStore.camCamera.transform.Translate(vMoveStep * Time.smoothDeltaTime);
	}
	
	private void ActivateCamera()
	{
		if (cameraSwitched != null)
            cameraSwitched();
	}
}

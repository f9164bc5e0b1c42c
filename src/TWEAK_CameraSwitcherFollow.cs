/*
 * Makes the camera follow another target for a while. Activation saves the camera's target and
 * offset, points the camera at trsfFollowTarget with vFollowOffset and notifies subscribers at
 * once. Update then runs the states in order: EnterFollow turns the player's biped off and resets
 * the clock, Follow applies timed offset changes, and after fDuration ResetCamera restores the
 * saved target and offset, turns the biped back on and destroys the object.
 */
using UnityEngine;

public class TWEAK_CameraSwitcherFollow : MonoBehaviour
{
    public delegate void DelegateCameraSwitchFollowActivated();
    public DelegateCameraSwitchFollowActivated cameraSwitchedFollow;
	
	public float fDuration;
	private LANROREX_VariableStore scrptVariableStore;
	private LANROREX_CameraFollow scrptCamera;
	
	public Transform trsfFollowTarget;
	public Vector3 vFollowOffset;
	
	public Vector3[] vFollowOffsetChanges;
	/// <summary>
	/// These are seconds since the follow began, paired by index with vFollowOffsetChanges and
	/// needing ascending order. The index moves only when the current entry's time is reached, so
	/// at most one change applies per frame, and extra entries in the longer array are ignored.
	/// </summary>
	public float[] vFollowOffsetChangesTime;
	private float fCurrentTime;
	
	private delegate void FState();
	private FState StateMethod;
	
	private int iCurrentIndex;
	
	private Transform trsfTargetBackup;
	private Vector3 vOffsetBackup;
	
	public void ActivateCameraSwitchFollow()
	{
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		scrptCamera = scrptVariableStore.scrptCamera;
		vOffsetBackup = scrptCamera.vTargetOffset;
		trsfTargetBackup = scrptCamera.trsfTarget;
		scrptCamera.trsfTarget = trsfFollowTarget;
		scrptCamera.vTargetOffset = vFollowOffset;
		// EnterFollow runs on the next Update, so the biped is switched off one frame after
		// activation.
		StateMethod = EnterFollow;
		ActivateCamera();
	}
	
	private void EnterFollow()
	{
		fCurrentTime = 0;
		iCurrentIndex = 0;
		scrptVariableStore.scrptPlayer.EnabledBiped(false);
		StateMethod = Follow;
	}
	
	private void Follow()
	{
		fCurrentTime += Time.deltaTime;
		// The duration is checked first, so changes timed after fDuration never apply. With
		// fDuration 3 and times {1, 2}, the offset changes at 1 s and 2 s and is restored after 3
		// s.
		if (fCurrentTime > fDuration)
		{
			StateMethod = ResetCamera;
		}
		else if (iCurrentIndex < vFollowOffsetChangesTime.Length && iCurrentIndex < vFollowOffsetChanges.Length
			 && fCurrentTime >= vFollowOffsetChangesTime[iCurrentIndex])
		{
			scrptCamera.vTargetOffset = vFollowOffsetChanges[iCurrentIndex];
			iCurrentIndex++;
		}
	}
	
	private void ResetCamera()
	{
		// Idle is set before the restore, so no later frame repeats it while the object is being
		// destroyed.
		StateMethod = Idle;
		scrptCamera.vTargetOffset = vOffsetBackup;
		scrptCamera.trsfTarget = trsfTargetBackup;
		scrptVariableStore.scrptPlayer.EnabledBiped(true);
		Destroy(gameObject);
	}
	
	private void Idle()
	{
		
	}

	void Update ()
	{
		if (StateMethod != null)
			StateMethod();
	}
	
	private void ActivateCamera()
	{
		if (cameraSwitchedFollow != null)
            cameraSwitchedFollow();
	}
}

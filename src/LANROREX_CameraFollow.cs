/*
 * Runs a third-person camera from LateUpdate through a delegate state machine. EnterFollow snaps
 * behind the target, and Follow then eases toward the target plus vTargetOffset. FollowTransition
 * first eases the offset itself toward a new value. The look-at states hold a cut shot for a set
 * time, then restore the saved pose and return to StateMethodBackup. ChangeOffSet and SwitchCamera
 * switch state from outside, and ShakeCamera adds jitter after the state has moved the camera each
 * frame. trsfTarget must be set before Start.
 */
using System.Collections;
using UnityEngine;

public class LANROREX_CameraFollow : MonoBehaviour {

	private delegate void FState();
	/// <summary>
	/// Each Enter method runs for one frame, does its setup and replaces itself with the steady
	/// state.
	/// </summary>
	private FState StateMethod;

	public float fCameraSpeed = 5f;
	private GameObject goCameraOffSet;
	public Transform trsfTarget;
	public Vector3 vTargetOffset;
	private Vector3 vTargetOffSetHeight = new Vector3(0f, 1f, 0f);
	private Vector3 vTargetOffSetDist;
	private float fTransitionSpeed;

	private Transform trsfCamera;
	private Vector3 vDstPosition;
	private Vector3 vCameraSlerp;

	public TWEAK_CameraEnvironnementBox scrptEnvironnmementBox;

	private float fShakeTime;
	private float fShakeMagnitude;
	private float fShaked;
	private bool bShake;

	/// <summary>
	/// LookAt returns to this state when the cut ends; each follow or idle state stores itself or
	/// its entry state here.
	/// </summary>
	private FState StateMethodBackup;

	private float fTimerDuration;
	private float fDuration;

	private LANROREX_VariableStore scrptVariableStore;

	private BoxCollider bcActivator;

	//Si on doit paser dans l'état CamLookAt
	Vector3 vCamPositionBackup;
	Quaternion qCamRotationBackup;
	bool bIsLookAtState = false;

	private void Start() {
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();

		vTargetOffSetDist = vTargetOffset;
		trsfCamera = transform;
		StateMethod = new FState(EnterFollow);
		fShaked = fShakeTime;
		transform.position = trsfTarget.position + vTargetOffset;
		SetupOffSetDetector();
		StartCoroutine(CreateBoudingBoxes());
	}

	/// <summary>
	/// After 0.1 s, adds a kinematic Rigidbody and a disabled trigger box (25 by 15 by 60, centred
	/// 8 units ahead on local z). Only EnterLookAt turns the box on, and both follow entry states
	/// turn it off.
	/// </summary>
	IEnumerator CreateBoudingBoxes() {
		yield return new WaitForSeconds(0.1f);

		Rigidbody rb = gameObject.AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.isKinematic = true;

		bcActivator = gameObject.AddComponent<BoxCollider>();
		bcActivator.isTrigger = true;
		bcActivator.size = new Vector3(25, 15, 60);
		bcActivator.center = new Vector3(0, 0, 8);
		bcActivator.enabled = false;
	}

	public void ChangeOffSet(Vector3 _vOffSet, float _fTransitionSpeed) {
		// Offset requests made during a cut are dropped, not queued.
		if(bIsLookAtState) return;
		fTransitionSpeed = _fTransitionSpeed;
		vTargetOffSetDist = _vOffSet;
		StateMethod = new FState(EnterFollowTransition);
	}

	private void LateUpdate() {
		StateMethod();
		ChangeState();
		if(bShake) Shake();
	}
	private void SetupOffSetDetector() {
		goCameraOffSet = new GameObject("CameraOffSetDetector");
		goCameraOffSet.layer = LayerMask.NameToLayer("CameraOffSet");
		// Parented to the target so the trigger sphere moves with it; the relayer gets this camera
		// as its reference.
		goCameraOffSet.transform.parent = trsfTarget;
		goCameraOffSet.transform.position = trsfTarget.position;

		SphereCollider sc = goCameraOffSet.AddComponent<SphereCollider>();
		TWEAK_CameraOffSetRelayer cor = goCameraOffSet.AddComponent<TWEAK_CameraOffSetRelayer>();
		Rigidbody rb = goCameraOffSet.AddComponent<Rigidbody>();

		rb.useGravity = false;
		rb.isKinematic = true;

		sc.isTrigger = true;
		sc.radius = 0.5f;

		cor.SetScriptCameraFollow(this);
	}

	public void ChangeState() {
	}

	void Shake() {
		if(fShaked != 0f) {
			fShaked -= Time.deltaTime;
			// The range is magnitude times the full duration, not the time left: magnitude 0.2 and
			// 0.5 s give up to 0.1 units either way on x and y.
			float x = fShakeMagnitude * fShakeTime;
			float dummyX = trsfCamera.position.x + Random.Range(-x, x);
			float dummyY = trsfCamera.position.y + Random.Range(-x, x);
			trsfCamera.position = new Vector3(dummyX, dummyY, trsfCamera.position.z);
			// Ends once under 0.1 s remain or the game is paused, and rearms fShaked for the next
			// shake.
			if(fShaked < 0.1f || Time.timeScale == 0) {
				bShake = false;
				fShaked = fShakeTime;
			}
		}
	}

	public void SwitchCamera(Transform _trsfPositionSwitch, float _fDuration) {
		bIsLookAtState = true;
		fDuration = _fDuration;
		fTimerDuration = 0;

		vCamPositionBackup = trsfCamera.position;
		qCamRotationBackup = trsfCamera.rotation;

		trsfCamera.position = _trsfPositionSwitch.position;
		trsfCamera.rotation = _trsfPositionSwitch.rotation;
		StateMethod = new FState(EnterLookAt);
	}

	public void ShakeCamera(float _fShakeMagnitude, float _fShakeTime) {
		fShaked = _fShakeTime;
		fShakeMagnitude = _fShakeMagnitude;
		fShakeTime = _fShakeTime;
		bShake = true;
	}

	public void StopChake() {
		bShake = false;
	}

	private void EnterIdle() {
		StateMethod = new FState(Idle);
	}

	private void Idle() {
		StateMethodBackup = new FState(Idle);
	}

	private void EnterFollow() {
		if(bcActivator != null){
			bcActivator.enabled = false;
		}
		StateMethod = new FState(Follow);
		StateMethodBackup = new FState(EnterFollow);
		vDstPosition = trsfTarget.position + vTargetOffset;
		trsfCamera.position = vDstPosition;
		trsfCamera.LookAt(trsfTarget.position + vTargetOffSetHeight);
	}

	private void Follow() {
		vDstPosition = trsfTarget.position + vTargetOffset;
		// With fCameraSpeed 5 at 60 fps the factor is about 0.083, so the camera covers roughly 8%
		// of the remaining gap per frame.
		vCameraSlerp = Vector3.Slerp(trsfCamera.position, vDstPosition, Time.smoothDeltaTime * fCameraSpeed);
		trsfCamera.position = vCameraSlerp;
		// Aims at a point blended from straight ahead toward the target's head height, so the view
		// turns gradually.
		trsfCamera.LookAt(Vector3.Lerp(trsfCamera.position + trsfCamera.forward, trsfTarget.position + vTargetOffSetHeight, Time.smoothDeltaTime));
	}

	private void EnterFollowTransition() {
		if(bcActivator != null){
			bcActivator.enabled = false;
		}
		StateMethod = new FState(FollowTransition);
		StateMethodBackup = new FState(EnterFollowTransition);
	}

	private void FollowTransition() {
		vTargetOffset = Vector3.Lerp(vTargetOffset, vTargetOffSetDist, Time.smoothDeltaTime * fTransitionSpeed);
		// Switches to Follow once within about 0.32 units (squared 0.1), leaving vTargetOffset at
		// that near value.
		if((vTargetOffset - vTargetOffSetDist).sqrMagnitude < 0.1f) {
			StateMethod = new FState(Follow);
			StateMethodBackup = new FState(Follow);
		}
		vDstPosition = trsfTarget.position + vTargetOffset;
		vCameraSlerp = Vector3.Slerp(trsfCamera.position, vDstPosition, Time.smoothDeltaTime * fCameraSpeed);
		trsfCamera.position = vCameraSlerp;
		trsfCamera.LookAt(Vector3.Lerp(trsfCamera.position + trsfCamera.forward, trsfTarget.position + vTargetOffSetHeight, Time.smoothDeltaTime));
	}

	private void EnterLookAt() {
		Debug.Log ("Deactivate Biped By Camera");
		// A cut started within 0.1 s of Start reaches this before CreateBoudingBoxes has added
		// the box.
		if(bcActivator != null){
			bcActivator.enabled = true;
		}
		scrptVariableStore.scrptPlayer.EnabledBiped(false);
		StateMethod = new FState(LookAt);
	}

	private void LookAt() {
		fTimerDuration += Time.deltaTime;
		if(fTimerDuration >= fDuration) {
			trsfCamera.position = vCamPositionBackup;
			trsfCamera.rotation = qCamRotationBackup;
			scrptVariableStore.scrptPlayer.EnabledBiped(true);
			bIsLookAtState = false;
			// If the backup is EnterFollow, the next frame snaps straight behind the target again;
			// with the other backups the camera eases away from the restored pose.
			StateMethod = StateMethodBackup;
		}
	}
}

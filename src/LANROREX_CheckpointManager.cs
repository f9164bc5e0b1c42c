/*
 * Keeps the position, rotation and facing flag from the last SetCheckpoint call; before that call
 * the getters return a zero position, an all-zero quaternion and false.
 */
using UnityEngine;

public class LANROREX_CheckpointManager : MonoBehaviour {
	private Vector3 vLastCheckpoint;
	private Quaternion quatLastRotation;
	private bool bLookRight;

	public void SetCheckpoint(Transform _lastCheck, bool _lookRight){
		vLastCheckpoint = _lastCheck.position;
		quatLastRotation = _lastCheck.rotation;
		bLookRight = _lookRight;
	}

	public Vector3 GetCheckpointPosition() {
		return vLastCheckpoint;
	}

	public Quaternion GetCheckpointRotation() {
		return quatLastRotation;
	}

	public bool IsLookingRight() {
		return bLookRight;
	}
}

/*
 * Forwards offset changes from triggers to the LANROREX_CameraFollow given to
 * SetScriptCameraFollow, which must be set before ChangeOffSet is called.
 */
using UnityEngine;

public class TWEAK_CameraOffSetRelayer : MonoBehaviour {

    private LANROREX_CameraFollow scrptCameraFollow;

    public void SetScriptCameraFollow(LANROREX_CameraFollow _scrptCameraFollow)
    {
        scrptCameraFollow = _scrptCameraFollow;
    }

    public void ChangeOffSet(Vector3 _vCameraOffSet, float _fSpeedTransition)
    {
        scrptCameraFollow.ChangeOffSet(_vCameraOffSet, _fSpeedTransition);
    }
}

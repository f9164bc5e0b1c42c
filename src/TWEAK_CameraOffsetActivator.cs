/*
 * Activates every camera offset object and applies the first one's offset to the camera at once,
 * then notifies the offsetChanged subscribers.
 */
using UnityEngine;

public class TWEAK_CameraOffsetActivator : MonoBehaviour
{
	public delegate void DelegateCameraOffsetChanged();
    public DelegateCameraOffsetChanged offsetChanged;
	
	public GameObject[] goCameraOffsets;
	
	
	public void ActivateCameraOffset()
	{
		foreach (GameObject goTmp in goCameraOffsets)
		{
			goTmp.SetActiveRecursively(true);
		}
		
		// The first element must exist and carry a TWEAK_CameraOffSet. Its offset becomes the
		// starting one.
		Vector3 vDefaultOffset = goCameraOffsets[0].GetComponent<TWEAK_CameraOffSet>().vCameraOffSet;
		LANROREX_VariableStore scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		
		scrptVariableStore.scrptCamera.vTargetOffset = vDefaultOffset;
		
		if (offsetChanged != null)
            offsetChanged();
	}
}

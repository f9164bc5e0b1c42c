/*
 * A trigger that, when any collider enters, sends its offset and transition speed to a
 * TWEAK_CameraOffSetRelayer on the entering object. It can destroy itself after the first entry.
 */
using UnityEngine;

public class TWEAK_CameraOffSet : MonoBehaviour
{
    public Vector3 vCameraOffSet;
	public float fTransitionSpeed;
	public bool bDestroyAfterUse;

    public void OnTriggerEnter(Collider other)
    {
        // This only logs a warning. The next line still reads other.
        if (other == null)
            Debug.LogWarning("TWEAK_CameraOffSet::OnTriggerEnter NULL parameter");
        TWEAK_CameraOffSetRelayer scriptCameraRelayer = other.gameObject.GetComponent<TWEAK_CameraOffSetRelayer>();
        if (scriptCameraRelayer != null)
        {
            scriptCameraRelayer.ChangeOffSet(vCameraOffSet, fTransitionSpeed);
        }
		// The trigger is destroyed on any entry, even by an object without a relayer.
		if (bDestroyAfterUse)
		{
			Destroy(gameObject);
		}
		
    }
}

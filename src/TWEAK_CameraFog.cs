using UnityEngine;

/// <summary>
/// Fog trigger: sets the fog at once, or blends from the current fog when bInterpolate is true.
/// </summary>
public class TWEAK_CameraFog : MonoBehaviour
{
    public Color cFogColor;
    public float fFogEndDistance;
	public bool bInterpolate = false;
	public float fInterpolateSpeed;
	
	private bool changeFog = false;
	private Color cOldColor;
	private float fOldDistance;
	private Color cNewColor;
	private float fNewDistance;
	private float i;
	
    void OnTriggerEnter(Collider other)
    {
		if (bInterpolate)
		{
			cOldColor = RenderSettings.fogColor;
			fOldDistance = RenderSettings.fogEndDistance;
			changeFog = true;
		}
		else
		{
			RenderSettings.fogColor = cFogColor;
        	RenderSettings.fogEndDistance = fFogEndDistance;
		}
	}
	
	void LateUpdate()
	{
		if (changeFog)
		{
			// The timer is never reset, so a second entry continues from the old value and jumps
			// straight to the target; Lerp clamps past 1. At speed 0.5 the blend takes 2 seconds.
			i += Time.deltaTime;
			cNewColor = Color.Lerp(cOldColor, cFogColor, i * fInterpolateSpeed);
			fNewDistance = Mathf.Lerp(fOldDistance, fFogEndDistance, i * fInterpolateSpeed); 
			RenderSettings.fogColor = cNewColor;
       		RenderSettings.fogEndDistance = fNewDistance;
		}	
	}
}

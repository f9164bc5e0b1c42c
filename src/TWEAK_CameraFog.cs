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
	private float fCurrentTime;
	
    void OnTriggerEnter(Collider other)
    {
		if (bInterpolate)
		{
			cOldColor = RenderSettings.fogColor;
			fOldDistance = RenderSettings.fogEndDistance;
			fCurrentTime = 0;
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
			// Each entry blends anew from the fog it finds; Lerp clamps past 1, where the blend ends
			// and the fog is left to later changes. At speed 0.5 the blend takes 2 seconds.
			fCurrentTime += Time.deltaTime;
			cNewColor = Color.Lerp(cOldColor, cFogColor, fCurrentTime * fInterpolateSpeed);
			fNewDistance = Mathf.Lerp(fOldDistance, fFogEndDistance, fCurrentTime * fInterpolateSpeed); 
			RenderSettings.fogColor = cNewColor;
       		RenderSettings.fogEndDistance = fNewDistance;
			if (fCurrentTime * fInterpolateSpeed >= 1)
				changeFog = false;
		}	
	}
}

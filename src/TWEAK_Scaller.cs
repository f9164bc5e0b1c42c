using UnityEngine;

public class TWEAK_Scaller : MonoBehaviour
{
	public Vector3 vScaleInit;
	public Vector3 vScaleSpeed;
	
	void OnEnable()
	{
		// The scale is reset on every enable, so a pooled or reactivated object grows again from
		// vScaleInit.
		transform.localScale = vScaleInit;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Growth is linear per second. For example, a speed of (1,1,1) adds 1 to each axis every
		// second, with no upper limit.
		transform.localScale += vScaleSpeed * Time.deltaTime;
	}
}

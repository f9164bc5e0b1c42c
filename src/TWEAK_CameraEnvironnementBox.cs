/*
 * Builds two trigger boxes at the screen's left and right edges on the water plane. In Awake it
 * casts a ray through the middle of the rightmost pixel column against the Water layer, up to 150
 * units. At the hit it places a 2×20×20 box 1 unit further right, and it mirrors the hit's x about
 * this object's x for the left box. UpdateColliderPosition repeats the cast and moves the existing
 * boxes. This object's own BoxCollider is enabled only during that cast and is off otherwise.
 */
using UnityEngine;
using System.Collections;

public class TWEAK_CameraEnvironnementBox : MonoBehaviour
{
    private int iLayerMask;
	private BoxCollider bxCollider;
	private GameObject goLeft;
	private GameObject goRight;
	
    void Awake()
    {
        // A mask with only the Water layer's bit set.
        iLayerMask = 1 << LayerMask.NameToLayer("Water");
		
		bxCollider = gameObject.GetComponent<BoxCollider>();
		// Screen.width - 1 is the last pixel column, and Screen.height / 2 uses integer division.
		Ray rRight = Camera.main.ScreenPointToRay(new Vector2(Screen.width - 1, Screen.height / 2));
		RaycastHit rchTmp;
		if (Physics.Raycast(rRight, out rchTmp, 150, iLayerMask))
		{
			goRight = CreateOneBoungingBox(rchTmp.point + new Vector3(1, 0, 0), new Vector3(2, 20, 20));
			Vector3 vLeft = rchTmp.point;
			// The mirror is taken around this object's x. With the object at x 0 and a hit at x
			// 12, the left point is -12, so the boxes sit at -13 and 13.
			vLeft.x = transform.position.x - (vLeft.x - transform.position.x);
			goLeft = CreateOneBoungingBox(vLeft - new Vector3(1, 0, 0), new Vector3(2, 20, 20));
		}
		
		bxCollider.enabled = false;
    }
	
	void Start()
	{
		
	}
	
	/// <summary>
	/// Runs the same setup after 0.5 s, creating new boxes rather than moving existing ones.
	/// </summary>
	private IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(0.5f);
		
		Ray rRight = Camera.main.ScreenPointToRay(new Vector2(Screen.width - 1, Screen.height / 2));
		RaycastHit rchTmp;
		if (Physics.Raycast(rRight, out rchTmp, 150, iLayerMask))
		{
			goRight = CreateOneBoungingBox(rchTmp.point + new Vector3(1, 0, 0), new Vector3(2, 20, 20));
			Vector3 vLeft = rchTmp.point;
			vLeft.x = transform.position.x - (vLeft.x - transform.position.x);
			goLeft = CreateOneBoungingBox(vLeft - new Vector3(1, 0, 0), new Vector3(2, 20, 20));
		}
		
		bxCollider.enabled = false;
	}
	
	public void UpdateColliderPosition()
	{
		bxCollider.enabled = true;
		Ray rRight = Camera.main.ScreenPointToRay(new Vector2(Screen.width - 1, Screen.height / 2));
		RaycastHit rchTmp;
		if (Physics.Raycast(rRight, out rchTmp, 150, iLayerMask))
		{
			// A miss leaves both boxes where they were.
			goRight.transform.position = rchTmp.point + new Vector3(1, 0, 0);
			Vector3 vLeft = rchTmp.point;
			vLeft.x = transform.position.x - (vLeft.x - transform.position.x);
			goLeft.transform.position = vLeft - new Vector3(1, 0, 0);
		}
		bxCollider.enabled = false;
	}
	
	/// <summary>
	/// Each box is a disabled trigger on TransparentFX, parented here, with a kinematic Rigidbody
	/// that has gravity off. Its position is set after parenting, so the given point is kept in
	/// world space.
	/// </summary>
	private GameObject CreateOneBoungingBox(Vector3 _vPos, Vector3 _vSize)
	{
		GameObject goTmp = new GameObject("Bouding Camera Box");
		BoxCollider bcTmp = goTmp.AddComponent<BoxCollider>();
		bcTmp.size = _vSize;
		bcTmp.isTrigger = true;
		bcTmp.enabled = false;
		goTmp.transform.parent = transform;
		goTmp.layer = LayerMask.NameToLayer("TransparentFX");
		goTmp.transform.position = _vPos;
		Rigidbody rigTmp = goTmp.AddComponent<Rigidbody>();
		rigTmp.useGravity = false;
		rigTmp.isKinematic = true;
		return goTmp;
	}
}

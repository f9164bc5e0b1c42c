#pragma warning disable 11001

using UnityEngine;

public class LANROREX_WeaponPicker : MonoBehaviour
{

	//--------------------------------------------------------------------------
	void OnTriggerEnter(Collider _other)
	{
		checkPick(_other);
	}
	
	//--------------------------------------------------------------------------
	public void checkPick(Collider _other)
	{
		// Only objects tagged Player can pick up weapons. They are expected to carry a
		// LANROREX_WeaponManager.
		if(_other.tag == "Player")
		{
			LANROREX_WeaponManager scrptWeaponManager = _other.GetComponent<LANROREX_WeaponManager>();
			scrptWeaponManager.PickWeapon(gameObject);
		}
	}
		
}

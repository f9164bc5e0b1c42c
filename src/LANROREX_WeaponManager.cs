/*
 * Manages the weapons a character carries on its right arm: a primary whose ammo is set to -1 and
 * at most one secondary. PickWeapon decides from pickup order and weapon name whether the pickup
 * becomes the primary, fills or replaces the secondary, or adds its ammo to the current weapon.
 * Fire passes through to the equipped weapon and, when firing returns -1, destroys the secondary
 * and brings the primary back. Characters without an AI_Ennemy component get pickup messages, the
 * Player tag drives the ammo display, and the object's layer picks the bullet layer.
 */
#pragma warning disable 11001

using UnityEngine;

public class LANROREX_WeaponManager : MonoBehaviour
{
	private GameObject goPrimaryWeapon;
	private AI_Weapon wPrimaryWeapon;
	private AI_Weapon wSecondaryWeapon;
	private AI_Weapon wCurrentlyEquippedWeapon;
	public Transform trRightArm;
	public Transform trDummy;
	private AI_Ennemy aiEnnemy;
	private int iLayerBullet;
	private LANROREX_Game scrptGUIGame;
	/// <summary>
	/// The first weapon picked up becomes the primary, whatever it is.
	/// </summary>
	private bool bIsFirstWeapon = true;

	/// <summary>
	/// Static, so the localized texts are loaded once and shared by all instances.
	/// </summary>
	private static string sNewWeapon = string.Empty;
	private static string sAmmo = string.Empty;
	
	// Use this for initialization
	void Awake ()
	{
		aiEnnemy = GetComponent<AI_Ennemy>();
		if (aiEnnemy == null) // Player use this script
		{
			if (sNewWeapon == string.Empty)
				sNewWeapon = Language.Get("weaponfound");
			if (sAmmo == string.Empty)
				sAmmo = Language.Get("ammofound");
		}
	}	
	
	void Start ()
	{
		if(gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			iLayerBullet = LayerMask.NameToLayer("BulletPlayer");
		}
		else
		{
			iLayerBullet = LayerMask.NameToLayer("BulletEnemy");
		}
		scrptGUIGame = LANROREX_StaticFunctions.GetVariableStore().scrptGame;
	}

	//--------------------------------------------------------------------------
	public void PickWeapon(GameObject _newWeapon)
	{
		AI_Weapon wNewWeapon = _newWeapon.GetComponent<AI_Weapon>();
		
		if (wNewWeapon.iNbMunition == 0)
			return;
		
		if(bIsFirstWeapon)
		{
			bIsFirstWeapon = false;
			goPrimaryWeapon = _newWeapon;
			wPrimaryWeapon = wNewWeapon;
			// -1 is the primary's ammo value, and GetRemainingAmmo reports it as is.
			wPrimaryWeapon.iNbMunition = -1;
			Transform trCurTransform = goPrimaryWeapon.transform;
			trCurTransform.parent = trRightArm;
			trCurTransform.localPosition = Vector3.zero;
			// The weapon takes the arm's rotation.
			trCurTransform.localRotation = Quaternion.identity;
			wCurrentlyEquippedWeapon = wPrimaryWeapon;
			DeactivateWeapon();
			
			if (aiEnnemy == null)
				LANROREX_StaticFunctions.GetVariableStore().scrptGame.getGame().ShowMessage(sNewWeapon, false, null);
		}
		else if(wSecondaryWeapon == null)
		{
			wSecondaryWeapon = wNewWeapon;
			Transform trCurTransform = _newWeapon.transform;
			trCurTransform.parent = trRightArm;
			trCurTransform.localPosition = Vector3.zero;
			trCurTransform.localRotation = Quaternion.identity;
			// The primary stays on the arm but is hidden while a secondary is equipped.
			goPrimaryWeapon.active = false;
			wCurrentlyEquippedWeapon = wSecondaryWeapon;
			DeactivateWeapon();
			
			if (aiEnnemy == null)
				LANROREX_StaticFunctions.GetVariableStore().scrptGame.getGame().ShowMessage(sNewWeapon, false, null);
		}
		else if( wSecondaryWeapon.Name != wNewWeapon.Name ) //If the new weapon doesn't have the same name
		{	
			// The old secondary is destroyed through its own method and detached from the arm
			// before the new one replaces it.
			wSecondaryWeapon.Destroy();
			wSecondaryWeapon.transform.parent = null;
			wSecondaryWeapon = null;
			wSecondaryWeapon = wNewWeapon;
			
			Transform trCurTransform = _newWeapon.transform;
			trCurTransform.parent = trRightArm;
			trCurTransform.localPosition = Vector3.zero;
			trCurTransform.localRotation = Quaternion.identity;
					
			wCurrentlyEquippedWeapon = wSecondaryWeapon;
			DeactivateWeapon();
			
			if (aiEnnemy == null)
				LANROREX_StaticFunctions.GetVariableStore().scrptGame.getGame().ShowMessage(sNewWeapon, false, null);
		}
		else // If it's the same weapon we just increase the munition
		{
			// Whenever a secondary exists it is the equipped weapon, so this adds to the
			// secondary: 12 rounds plus a same-name pickup of 8 gives 20.
			wCurrentlyEquippedWeapon.iNbMunition += wNewWeapon.iNbMunition;
			wNewWeapon.Destroy();
			
			if (aiEnnemy == null)
				LANROREX_StaticFunctions.GetVariableStore().scrptGame.getGame().ShowMessage(sAmmo, false, null);
		}
		// Runs in every branch, including the ammo merge, on whichever weapon is now equipped.
		wCurrentlyEquippedWeapon.PickWeapon(trDummy);
		
		if(gameObject.tag == "Player" && scrptGUIGame != null)
		{
			scrptGUIGame.UpdateAmmoCount(GetRemainingAmmo());
		}
	}
	
	//--------------------------------------------------------------------------
	public int Fire(bool _hasToFire)
	{
		if(wCurrentlyEquippedWeapon != null)
		{
			// The last argument tells the weapon whether an enemy is firing it.
			int iTmp  = wCurrentlyEquippedWeapon.Fire( _hasToFire, iLayerBullet,(aiEnnemy != null) );
			if(_hasToFire)//check ammo if firing
			{
				if (iTmp == -1)//if speciale weapon no more ammo change it for primary weapon no ammo limit
				{
					ChangeEquippedWeapon();	
				}
				if(gameObject.tag == "Player" && scrptGUIGame != null)
				{
					scrptGUIGame.UpdateAmmoCount(GetRemainingAmmo());
				}
			}
			return iTmp;
		}
		else
		{
			// -2 means no weapon is equipped.
			return -2;	
		}
	}
	
	//--------------------------------------------------------------------------
	private void ChangeEquippedWeapon()
	{
		// Expects a secondary to exist; ResetWeapon checks for one before calling.
		wSecondaryWeapon.Destroy();
		wSecondaryWeapon.transform.parent = null;
		wSecondaryWeapon = null;
		goPrimaryWeapon.active = true;
		wCurrentlyEquippedWeapon = wPrimaryWeapon;
		if(gameObject.tag == "Player" && scrptGUIGame != null)
		{
			scrptGUIGame.UpdateAmmoCount(GetRemainingAmmo());
		}
	}
	
	//--------------------------------------------------------------------------
	private void DeactivateWeapon()
	{
		if(wCurrentlyEquippedWeapon.collider != null)
		{
			// Turning off the held weapon's collider stops it from triggering
			// LANROREX_WeaponPicker pickups while it is carried.
			wCurrentlyEquippedWeapon.collider.enabled = false;
		}
	}
	
	//--------------------------------------------------------------------------
	public int GetWeaponType()
	{
		// Unity's bool conversion also treats a destroyed weapon as no weapon.
		if(wCurrentlyEquippedWeapon)
		{
			return wCurrentlyEquippedWeapon.KindOfWeapon;
		}
		else
		{
			return -1;
		}
	}
	
	//--------------------------------------------------------------------------
	public bool HaveAnEquippedWeapon()
	{
		if(wCurrentlyEquippedWeapon != null)
			return true;
		else
			return false;
	}
	
	//--------------------------------------------------------------------------
	public void ResetWeapon()
	{
		if(wSecondaryWeapon != null)
		{
			ChangeEquippedWeapon();
		}
	}
	
	//--------------------------------------------------------------------------
	public int GetRemainingAmmo()
	{
		if(wCurrentlyEquippedWeapon)
		{
			return wCurrentlyEquippedWeapon.iNbMunition;
		}
		else
		{
			return -1;
		}
	}
}

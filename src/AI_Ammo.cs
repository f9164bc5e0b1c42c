/*
 * Picking up this item takes a weapon of the eEnumObjects kind from the pool manager and hands it
 * to the player's weapon manager. The weapon is then switched on with its collider disabled, and
 * the base pickup runs.
 */
using UnityEngine;

public class AI_Ammo : AI_Item
{
    public LANROREX_PoolManager.eObjectInPool eEnumObjects; // le type de munition

    protected override void Start()
    {
        base.Start();
    }

    public override void Pick(Collider _other)
    {
        AI_Weapon sc_weapon = (AI_Weapon)scrptPoolManager.GetObject(eEnumObjects);
        if (sc_weapon == null) 
            return;

        // A starting ammo count that is already recorded is kept. Only a zero value is replaced by
        // the current iNbMunition.
        if (sc_weapon.iInitialNbMunition == 0) // to not temper the ammo of the player's weapon
            sc_weapon.iInitialNbMunition = sc_weapon.iNbMunition;

        LANROREX_WeaponManager sc_wma = scrptVariableStore.scrptPlayer.GetComponent<LANROREX_WeaponManager>();
        if (sc_wma != null)
        {
            sc_wma.PickWeapon(sc_weapon.gameObject);
            sc_weapon.gameObject.SetActiveRecursively(true);
            sc_weapon.collider.enabled = false;
        }

        // Pickup
        base.Pick(_other);
    }
}

/*
 * Gives a flying boss start and stop calls for two weapons and a pass sound on its dive. Most of
 * its motion hooks have empty bodies.
 */
using UnityEngine;

public class TWEAK_Boss2_2Event : TWEAK_BossEvent
{
    private int iBulletLayer;
	public override void Start()
	{
		base.Start();
		iBulletLayer = LayerMask.NameToLayer("BulletEnemy");
		// The pass sound is registered here in Start, after base.Start, rather than in InitSounds.
		scrptSound.CreateSoundInMap(gameObject, "planepass", false, 1);
	}

	void Update ()
	{
	}
	
	public void HedgehoppingStart()
	{
	}
	
	public void FlySlowly()
	{
	}
	
	public void LaunchStationnaryFlight()
	{
	}
	
	public void PushEngine()
	{
	}
	
	public void DiveAttackFall()
	{
		// Unlike the other one-shot calls in these files, this one passes a second argument, 1.5.
		scrptSound.PlaySoundOneShot("planepass", 1.5f);
	}
	
	public void DiveAttackRise()
	{
	}
	
	public void FallDown()
	{
	}
	
	public void Crash()
	{
	}
	
	public void StartWeapon1()
	{
		// Fire(true, ...) starts the weapon, and the matching Stop call sends Fire(false, ...)
		// with the same layer.
		if (scrptWeapon1 != null)
        {
            scrptWeapon1.Fire(true, iBulletLayer, true);
        }
	}
	
	public void StopWeapon1()
	{
		if (scrptWeapon1 != null)
        {
            scrptWeapon1.Fire(false, iBulletLayer, true);
        }
	}
	
	public void StartWeapon2()
	{
		if (scrptWeapon2 != null)
        {
            scrptWeapon2.Fire(true, iBulletLayer, true);
        }
	}
	
	public void StopWeapon2()
	{
		if (scrptWeapon2 != null)
        {
            scrptWeapon2.Fire(false, iBulletLayer, true);
        }
	}
	
	/// <summary>
	/// Nothing here loops, so there is nothing to stop.
	/// </summary>
	public override void StopSounds()
	{
		
	}
}

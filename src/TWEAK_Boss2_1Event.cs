/*
 * Drives the take-off and looping flight sounds and two weapons of a flying boss, with start and
 * stop calls for each weapon. StopFire stops both weapons and clears bCanFire, so any later
 * MainFire or SecondFire call does nothing.
 */
using UnityEngine;

public class TWEAK_Boss2_1Event : TWEAK_BossEvent
{
    private int iBulletLayer;
	/// <summary>
	/// Only StopFire writes this, and it sets it to false, so once cleared it stays cleared.
	/// </summary>
	private bool bCanFire = true;
	
	public string sSoundTakeOff;
	
	public string sSoundFlying;
	private AudioSource flyingSound;
	
    void Start()
    {
        base.Start();
        // Both weapons fire on the "BulletEnemy" layer.
        iBulletLayer = LayerMask.NameToLayer("BulletEnemy");
    }
	
	protected override void InitSounds()
	{
		scrptSound.CreateSoundInMap(gameObject, sSoundTakeOff, false, 1);
		
		// The looping flight sound is kept as an AudioSource so that LaunchStationnaryFlight and
		// StopSounds can start and stop it. The other sounds are played by name.
		flyingSound = scrptSound.CreateSoundInMap(gameObject, sSoundFlying, true, 1);
	}
	
	public void TakeOff()
	{
		scrptSound.PlaySoundOneShot(sSoundTakeOff);
	}
	
	public void LaunchStationnaryFlight()
	{
		flyingSound.Play();
	}
	
	public void Accelerate()
	{
	}
	
	public void MainFire()
	{
		if (scrptWeapon1 != null && bCanFire)
		{
			scrptWeapon1.Fire(true, iBulletLayer, true);
		}
	}
	
	public void StopMainFire()
	{
		if (scrptWeapon1 != null)
		{
			scrptWeapon1.Fire(false, iBulletLayer, true);
		}
	}
	
	public void SecondFire()
	{
		if (scrptWeapon2 != null && bCanFire)
		{
			scrptWeapon2.Fire(true, iBulletLayer, true);
		}
	}
	
	public void StopSecondFire()
	{
		if (scrptWeapon2 != null)
		{
			scrptWeapon2.Fire(false, iBulletLayer, true);
		}
	}
	
	public override void StopFire()
	{
		bCanFire = false;
		StopMainFire();
		StopSecondFire();
	}
	
	public override void StopSounds()
	{
		flyingSound.Stop();
	}
}

/*
 * Plays a flying boss's take-off sound, starts a looping flight sound and gives start and stop
 * calls for two weapons. Unlike TWEAK_Boss2_1Event, it has no fire latch and does not override
 * StopFire or StopSounds, so the base versions, which do nothing, run. The loop is stopped only by
 * Crash.
 */
using UnityEngine;

public class TWEAK_Boss2_3Event : TWEAK_BossEvent
{
    private int iBulletLayer;
	
	public string sSoundTakeOff;
	
	public string sSoundFlying;
	private AudioSource flyingSound;
	
	public override void Start()
	{
		base.Start();
		iBulletLayer = LayerMask.NameToLayer("BulletEnemy");
	}
	
	protected override void InitSounds()
	{
		scrptSound.CreateSoundInMap(gameObject, sSoundTakeOff, false, 1);
		
		// The looping source is kept so that LaunchStationnaryFlight can start it and Crash can
		// stop it.
		flyingSound = scrptSound.CreateSoundInMap(gameObject, sSoundFlying, true, 1);
	}

	void Update ()
	{
	}
	
	public void TakeOff()
	{
		Debug.Log("TakeOff");
		scrptSound.PlaySoundOneShot(sSoundTakeOff);
	}
	
	public void HedgehoppingStart()
	{
	}
	
	public void FlySlowly()
	{
	}
	
	public void LaunchStationnaryFlight()
	{
		flyingSound.Play();
	}
	
	public void PushEngine()
	{
	}
	
	public void DiveAttackFall()
	{
	}
	
	public void DiveAttackRise()
	{
	}
	
	public void FallDown()
	{
	}
	
	public void Crash()
	{
		// Crash is the only call here that ends the flight loop.
		flyingSound.Stop();
	}
	
	public void StartWeapon1()
	{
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
}

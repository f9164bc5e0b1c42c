/*
 * Plays the sounds, dust particles and rocket fire of a six-legged boss. Each public one-shot
 * method plays a sound, spawns step particles at leg transforms, shakes the camera or fires
 * mounted weapons. StartWalk and StopWalk swap the delegate that Update runs each frame: WalkLoop
 * plays footsteps on a frame countdown, and Idle does nothing. The footstep count used by WalkLoop
 * and the Leg methods is set in InitSounds, which the base Start calls only when a TWEAK_Sound
 * component is present.
 */
using UnityEngine;

public class TWEAK_Boss1_3Event : TWEAK_BossEvent
{
    private delegate void FState();

    public AI_Weapon scrptWeapon3;
    public AI_Weapon scrptWeapon4;
    public AI_Weapon scrptWeapon5;
    public AI_Weapon scrptWeapon6;
	/// <summary>
	/// Each entry is registered at volume 0.65. WalkLoop plays them in order, wrapping at the end,
	/// while the Leg methods pick one at random.
	/// </summary>
	public string[] sSoundsFootStep;
	public string sSoundLand;
	public string sSoundMoveHead;
	public string sSoundVerrinLeft;
	public string sSoundVerrinRight;
	public string sSoundJump;
	/// <summary>
	/// Set from sSoundsFootStep.Length in InitSounds, and stays 0 when the base Start skips
	/// InitSounds.
	/// </summary>
	private int iNbSoundStep;
	public LANROREX_Particle.eParticles eParticleStep;
	public LANROREX_Particle.eParticles eParticleLand;
	public LANROREX_Particle.eParticles eParticleJump;

    public Transform trsfLeg1L;
    public Transform trsfLeg1R;
    public Transform trsfLeg2L;
    public Transform trsfLeg2R;
    public Transform trsfLeg3L;
    public Transform trsfLeg3R;
	public Transform trsfCockpit;
	public Transform trsfPivotBottom;

	private FState StateMethod;
	/// <summary>
	/// These hold frame counts, not seconds: WalkLoop adds 1 per Update.
	/// </summary>
	private float		iNextWalkTime;
	private float		iCurrentWalkTime;
	private int		iLastStep;
	private int		iMinFramesDelay;
	private int 		iMaxFramesDelay;
	
	public override void Start()
	{
		base.Start();
		// The base Start runs first so the sound map and particle store are ready before any state
		// runs.
		StateMethod = Idle;
	}
	
	protected override void InitSounds()
	{
		scrptSound.CreateSoundInMap(gameObject, sSoundLand, false, 0.9f);
		scrptSound.CreateSoundInMap(gameObject, sSoundMoveHead, false, 0.9f);
		scrptSound.CreateSoundInMap(gameObject, sSoundVerrinLeft, false, 0.9f);
		scrptSound.CreateSoundInMap(gameObject, sSoundVerrinRight, false, 0.9f);
		scrptSound.CreateSoundInMap(gameObject, sSoundJump, false, 0.9f);
		
		iNbSoundStep = sSoundsFootStep.Length;
		for (int i = 0; i < iNbSoundStep; ++i)
		{
			scrptSound.CreateSoundInMap(gameObject, sSoundsFootStep[i], false, 0.65f);
		}
	}
	
	private void Idle()
	{
	}
	
	private void WalkLoop()
	{
		// Counting frames ties the step pace to the frame rate.
		iCurrentWalkTime += 1;
		// StartWalk sets the next time to 0, so the first walking frame (current becomes 1) plays
		// a step at once.
		if (iCurrentWalkTime >= iNextWalkTime)
		{
			iCurrentWalkTime = 0;
			// Random.Range gets int bounds here, so the maximum is excluded and Mathf.Round has
			// nothing to round. With an average of 10 (min 5, max 15), the next delay is 5 to 14
			// frames.
			iNextWalkTime = Mathf.Round(Random.Range(iMinFramesDelay, iMaxFramesDelay));
			scrptSound.PlaySoundOneShot(sSoundsFootStep[iLastStep]);
			iLastStep++;
			if (iLastStep > iNbSoundStep - 1)
			{
				iLastStep = 0;
			}
			
			// Dust goes under whichever leg is lowest in world y on this frame, taken as the leg
			// on the ground.
			Transform trsfLowest = GetLowestLeg();
			lanrorexParticle.CreateParticle(eParticleStep, trsfLowest.position);
		}
	}
	
	/// <summary>
	/// Uses a strict less-than, so on equal heights the earlier entry in the list wins, and the
	/// left legs come first.
	/// </summary>
	private Transform GetLowestLeg()
	{
		float fMin = float.MaxValue;
		Transform trsfMinHeight = null;
		Transform[] trsf = new Transform[]{trsfLeg1L, trsfLeg2L, trsfLeg3L, trsfLeg1R, trsfLeg2R, trsfLeg3R};
		foreach (Transform trsfTmp in trsf)
		{
			if (trsfTmp.position.y < fMin)
			{
				fMin = trsfTmp.position.y;
				trsfMinHeight = trsfTmp;
			}
		}
		return trsfMinHeight;
	}

	void Update ()
	{
		if (StateMethod != null)
			StateMethod();
	}
	
	public void StartWalk(int _iAverageFramesDelay)
	{
		// Integer division sets the spread. An average of 7 gives 7/2 = 3, so min is 4 and max is
		// 10.
		iMinFramesDelay = _iAverageFramesDelay - (_iAverageFramesDelay/2);
		iMaxFramesDelay = _iAverageFramesDelay + (_iAverageFramesDelay/2);
		iLastStep = 0;
		iCurrentWalkTime = 0;
		iNextWalkTime = 0;
		// Replaces any running state, and the counters above restart the footstep cycle from the
		// first sound.
		StateMethod = WalkLoop;
	}
	
	public void StopWalk()
	{
		StateMethod = Idle;
	}

    public void Leg1L()
    {
        // Each Leg method plays a random footstep from the whole array and puts dust at its own
        // leg.
        scrptSound.PlaySoundOneShot(sSoundsFootStep[Random.Range(0, iNbSoundStep)]);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg1L.position);
    }
    public void Leg1R()
    {
        scrptSound.PlaySoundOneShot(sSoundsFootStep[Random.Range(0, iNbSoundStep)]);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg1R.position);
    }
    public void Leg2L()
    {
        scrptSound.PlaySoundOneShot(sSoundsFootStep[Random.Range(0, iNbSoundStep)]);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg2L.position);
    }
    public void Leg2R()
    {
        scrptSound.PlaySoundOneShot(sSoundsFootStep[Random.Range(0, iNbSoundStep)]);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg2R.position);
    }
    public void Leg3L()
    {
        scrptSound.PlaySoundOneShot(sSoundsFootStep[Random.Range(0, iNbSoundStep)]);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg3L.position);
    }
    public void Leg3R()
    {
        scrptSound.PlaySoundOneShot(sSoundsFootStep[Random.Range(0, iNbSoundStep)]);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg3R.position);
    }
    public void AllLegs()
    {
		// A landing plays the land sound once, shakes the camera and puts dust under all six legs
		// together.
		scrptSound.PlaySoundOneShot(sSoundLand);
		scrptVariableStore.scrptCamera.ShakeCamera(0.7f, 0.5f);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg1L.position);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg1R.position);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg2L.position);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg2R.position);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg3L.position);
        lanrorexParticle.CreateParticle(eParticleStep, trsfLeg3R.position);
    }
	
	public void VerrinLeft()
	{
		scrptSound.PlaySoundOneShot(sSoundVerrinLeft);
	}
	
	public void VerrinRight()
	{
		scrptSound.PlaySoundOneShot(sSoundVerrinRight);
	}
	
	public void MoveHead()
	{
		scrptSound.PlaySoundOneShot(sSoundMoveHead);
	}
	
	public void Jump()
	{
		scrptSound.PlaySoundOneShot(sSoundJump);
	}
	
    public void ShootRocketAll()
    {
        // Fires each of the six weapons once, in leg order, skipping any that are unassigned.
        Shoot1L();
        Shoot1R();
        Shoot2L();
        Shoot2R();
        Shoot3L();
        Shoot3R();
    }

    /// <summary>
    /// The leg-to-weapon map is not sequential: 1L→3, 1R→4, 2L→1, 2R→2, 3L→5, 3R→6. Weapons 1 and 2
    /// come from the base class.
    /// </summary>
    public void Shoot1L()
    {
        if (scrptWeapon3 != null)
        {
            scrptWeapon3.FireOnce(AI_Bullet.L_BULLET_ENEMY);
        }
    }
    public void Shoot1R()
    {
        if (scrptWeapon4 != null)
        {
            scrptWeapon4.FireOnce(AI_Bullet.L_BULLET_ENEMY);
        }
    }
    public void Shoot2L()
    {
        if (scrptWeapon1 != null)
        {
            scrptWeapon1.FireOnce(AI_Bullet.L_BULLET_ENEMY);
        }
    }
    public void Shoot2R()
    {
        if (scrptWeapon2 != null)
        {
            scrptWeapon2.FireOnce(AI_Bullet.L_BULLET_ENEMY);
        }
    }
    public void Shoot3L()
    {
        if (scrptWeapon5 != null)
        {
            scrptWeapon5.FireOnce(AI_Bullet.L_BULLET_ENEMY);
        }
    }
    public void Shoot3R()
    {
        if (scrptWeapon6 != null)
        {
            scrptWeapon6.FireOnce(AI_Bullet.L_BULLET_ENEMY);
        }
    }
    
	/// <summary>
	/// Each rocket picks one of the six slots uniformly, and repeats are allowed. A pick that lands
	/// on an empty slot fires nothing, so fewer than iRockets may leave. Zero or a negative count
	/// fires none.
	/// </summary>
	public void ShootRandom(int iRockets)
	{
		AI_Weapon[] scrptWeapons = new AI_Weapon[]{scrptWeapon1, scrptWeapon2, scrptWeapon3, scrptWeapon4, scrptWeapon5, scrptWeapon6};
		for (int i = 0; i < iRockets; ++i)
		{
			AI_Weapon scrptTmp = scrptWeapons[Random.Range(0, 6)];
			if (scrptTmp != null)
			{
				scrptTmp.FireOnce(AI_Bullet.L_BULLET_ENEMY);
			}
		}
	}
}

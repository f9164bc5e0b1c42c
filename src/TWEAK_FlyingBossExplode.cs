/*
 * Replaces the boss explosion with two passes through StartExplode. The first pass stops firing,
 * spawns optional explosion and smoke particles, parenting the smoke to the boss, and starts
 * DoExplode. After 0.1 s DoExplode stops sounds, cross-fades to the explode animation, sets
 * _needBaseExplode to 1 and calls StartExplode again, which now runs the base version.
 */
using System;
using System.Collections;
using UnityEngine;

public class TWEAK_FlyingBossExplode : TWEAK_BossExplode 
{
	public string animExplode;
	
	public Transform trsfPointToGround;
	
	public TWEAK_BossEvent tweakBossEvent;
	
	public LANROREX_Particle.eParticles eParticleExplosionBeforeDeath;
	public LANROREX_Particle.eParticles eParticleSmokeOnBoss;
	
	private int iEnvironmentLayer;
	
	private AnimationState stateAnimExplode;
	
	private GameObject goSmokeParticle;
	
	private LANROREX_Particle scrptParticle;
	
	private int _needBaseExplode;
	
	private bool bCanDie;
	
	// Use this for initialization
	void Start () 
	{
		base.Start();
		iEnvironmentLayer = LayerMask.NameToLayer("Environment");
		stateAnimExplode = animation[animExplode];
		scrptParticle = LANROREX_StaticFunctions.GetVariableStore().scrptParticle;	
		
		_needBaseExplode = 0;
	}
	
	public override void StartExplode()
	{
		// _needBaseExplode is 0 from Start and set to 1 only in DoExplode, so the first call takes
		// the else path and the second defers to the base class.
		if( _needBaseExplode == 1 )
		{
			base.StartExplode();
		}
		else
		{					
		tweakBossEvent.StopFire();		
		if ( eParticleExplosionBeforeDeath != LANROREX_Particle.eParticles.Empty )
			scrptParticle.CreateParticle( eParticleExplosionBeforeDeath , transform.position );	
		
		if ( eParticleSmokeOnBoss != LANROREX_Particle.eParticles.Empty )
		{
			goSmokeParticle = scrptParticle.CreateParticle( eParticleSmokeOnBoss , transform.position );	
			print( goSmokeParticle.name);
			goSmokeParticle.particleEmitter.emit = true;
			goSmokeParticle.transform.parent = transform;
		}
		
		StartCoroutine("DoExplode");
		}
	}
	
	protected IEnumerator DoExplode()
	{		
		yield return new WaitForSeconds( 0.1f );
			
		tweakBossEvent.StopSounds();
		
		animation.CrossFade( animExplode, 1.0f );
		_needBaseExplode = 1;
		StartExplode();
	}
	
	protected override IEnumerator BlowUp()
	{
		DoBlowUp();
		
		// Each pass runs DoBlowUp, waits 0.4 s, then checks the animation; after 40% of the
		// explode animation the smoke stops emitting.
		yield return new WaitForSeconds( 0.4f );
		if ( stateAnimExplode.normalizedTime >= 0.4f && goSmokeParticle != null )
		{
			goSmokeParticle.particleEmitter.emit = false;
		}			
		
		// Ends on animation time of 0.9 or more, ground within 1 unit below trsfPointToGround, or
		// a time of 0 once bCanDie is set; bCanDie is only set after the first pass reruns, so a
		// zero time never ends the first pass.
		if ( stateAnimExplode.normalizedTime >= 0.9f || this.IsTouchingTheGround() || ( stateAnimExplode.normalizedTime == 0 && bCanDie ) )
		{			
			FinalBlowUp();
		}
		else
		{
			// Each rerun calls DoBlowUp again before its own 0.4 s wait.
			StartCoroutine("BlowUp");
			bCanDie = true;
		}
	}
	
	protected override void FinalBlowUp()
	{		
		// Removes the smoke object created in StartExplode, if any, before the base teardown.
		if ( goSmokeParticle != null )
		{
			Destroy( goSmokeParticle );
		}		
		
		base.FinalBlowUp();
	}
		
	private bool IsTouchingTheGround()
	{
		// Casts 1 unit straight down against the Environment layer only; for example, a layer
		// index of 8 gives the mask 1 << 8 = 256.
		if ( Physics.Raycast( trsfPointToGround.position, Vector3.down, 1.0f, 1 << iEnvironmentLayer ) )
		{
			return true;
		}
	
		return false;
	}			
}

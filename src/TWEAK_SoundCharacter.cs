/*
 * Gives a character its sound effects through the TWEAK_Sound on the same object. Start registers
 * each configured sound there with its own volume and collects the run, walk and crouch-walk
 * animation states the object has. Footstep methods play a random variant only while one of those
 * states has more than 0.85 weight, and the climb loop uses the source returned at creation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TWEAK_SoundCharacter : MonoBehaviour 
{
	public string[] sSoundsFootStep;
	public string[] sSoundsFootStepCrouch;
	public string sSoundJump;
	public string sSoundLand;
	public string sSoundHurt;
	public string sSoundRoulade;
	public string sSoundClimb;
	public string sSoundDeath;
	public string sSoundDeathFlesh;
	public string sSoundCAC;
	public string sSoundBigWeapon;
	
	private TWEAK_Sound scrptSound;
	private AudioSource asClimbingSound;
	
	private int iNbSoundStep;
	private int iNbSoundStepCrouch;

	private List<AnimationState> aaRunningAnimations = null;
	private List<AnimationState> aaWalkingAnimations = null;
	private List<AnimationState> aaWalkingCrouchAnimations = null;
	
	// Use this for initialization
	void Start () 
	{
		scrptSound = gameObject.GetComponent<TWEAK_Sound>();
		
		// Without a TWEAK_Sound nothing is registered and both step counts stay 0, so the footstep
		// methods play nothing.
		if ( scrptSound != null )
		{
			scrptSound.CreateSoundInMap( gameObject, sSoundJump,false,1f );
			scrptSound.CreateSoundInMap( gameObject, sSoundHurt,false,1f );
			// Volumes differ per sound: landing 0.6, flesh death 0.7, walking steps 0.4 and crouch
			// steps 0.7; the rest play at full volume.
			scrptSound.CreateSoundInMap( gameObject, sSoundLand,false,0.6f );
			scrptSound.CreateSoundInMap( gameObject, sSoundRoulade,false,1f );
			// The looping climb source is kept so its volume can be set directly later; the other
			// returned sources are discarded.
			asClimbingSound = scrptSound.CreateSoundInMap( gameObject, sSoundClimb,true,1.0f );
			scrptSound.CreateSoundInMap( gameObject, sSoundDeath,false,1.0f );
			scrptSound.CreateSoundInMap( gameObject, sSoundDeathFlesh,false,0.7f );
			scrptSound.CreateSoundInMap( gameObject, sSoundCAC,false,1.0f );
			scrptSound.CreateSoundInMap( gameObject, sSoundBigWeapon,false,1.0f );
			
			iNbSoundStep = sSoundsFootStep.Length;

			for ( int i=0;i<iNbSoundStep;i++ )
			{
				scrptSound.CreateSoundInMap( gameObject, sSoundsFootStep[i],false,0.4f);
			}
			
			iNbSoundStepCrouch = sSoundsFootStepCrouch.Length;
			for ( int i=0;i<iNbSoundStepCrouch;i++ )
			{
				scrptSound.CreateSoundInMap( gameObject, sSoundsFootStepCrouch[i],false,0.7f);
			}
		}
		
		InitializePlayableAnimations();
	}
	
	private void InitializePlayableAnimations()
	{
		aaRunningAnimations = new List<AnimationState>();
		aaWalkingAnimations = new List<AnimationState>();
		aaWalkingCrouchAnimations = new List<AnimationState>();
		
		// Only clips present on the Animation component are collected, and a missing clip just
		// leaves its list shorter.
		if ( animation["run"] != null ) { aaRunningAnimations.Add(animation["run"]); }
		if ( animation["run&gun"] != null ) { aaRunningAnimations.Add(animation["run&gun"]); }
		if ( animation["run&rifle"] != null ) { aaRunningAnimations.Add(animation["run&rifle"]); }
		
		if ( animation["walk"] != null ) { aaWalkingAnimations.Add(animation["walk"]); }
		if ( animation["walk&gun"] != null ) { aaWalkingAnimations.Add(animation["walk&gun"]); }
		if ( animation["walk&rifle"] != null ) { aaWalkingAnimations.Add(animation["walk&rifle"]); }

		if ( animation["walk crouch"] != null ) { aaWalkingCrouchAnimations.Add(animation["walk crouch"]); }
		if ( animation["crouch&gun"] != null ) { aaWalkingCrouchAnimations.Add(animation["crouch&gun"]); }
		if ( animation["crouch&rifle"] != null ) { aaWalkingCrouchAnimations.Add(animation["crouch&rifle"]); }
	}
	private bool IsReallyRunningOrWalking()
	{
		bool bResult = false;
		
		foreach ( AnimationState aaRunAnimation in aaRunningAnimations )
		{
			// One state above 0.85 weight is enough; empty lists give false.
			if ( aaRunAnimation.weight > 0.85f ) { bResult = true; }
		}
		
		foreach ( AnimationState aaWalkAnimation in aaWalkingAnimations )
		{
			if ( aaWalkAnimation.weight > 0.85f ) { bResult = true; }
		}
		
		return bResult;
	}
	
	private bool IsReallyWalkingCrouched()
	{
		bool bResult = false;
		
		foreach ( AnimationState aaCrawlAnimation in aaWalkingCrouchAnimations )
		{
			if ( aaCrawlAnimation.weight > 0.85f ) { bResult = true; }			
		}
		
		return bResult;
	}
	
	public void PlaySoundStep()
	{
		// With no footstep sound there is nothing to pick.
		if ( IsReallyRunningOrWalking() && iNbSoundStep > 0 )
		{
			// The integer Range excludes its upper bound, so three step sounds give index 0, 1 or
			// 2.
			scrptSound.PlaySoundOneShot( sSoundsFootStep[UnityEngine.Random.Range( 0, iNbSoundStep )] );
		}
	}

	public void PlaySoundStepCrouch()
	{
		if ( IsReallyWalkingCrouched() && iNbSoundStepCrouch > 0 )
		{
			scrptSound.PlaySoundOneShot( sSoundsFootStepCrouch[UnityEngine.Random.Range( 0, iNbSoundStepCrouch )] );
		}
	}
	
	public void PlaySoundJump()
	{
		scrptSound.PlaySoundOneShot( sSoundJump );
	}
	
	public void PlaySoundLand()
	{
		scrptSound.PlaySoundOneShot( sSoundLand );
	}

	public void PlaySoundHurt()
	{
		// Hurt, death and CAC sounds go through PlayRandomSound, so their names may end in RAND to
		// pick a numbered variant.
		scrptSound.PlayRandomSound( sSoundHurt );
	}
	
	public void PlaySoundRoulade()
	{
		scrptSound.PlaySoundOneShot( sSoundRoulade );
	}
	
	public void PlaySoundClimb()
	{
		// Starts the loop at zero volume only if it isn't already playing; the audible level then
		// comes from ChangeSoundClimbVolume.
		if ( !asClimbingSound.isPlaying )
		{
			asClimbingSound.Play();
			asClimbingSound.volume = 0;
		}
	}

	public void StopSoundClimb()
	{
		// Stops the sound by name through TWEAK_Sound, which also removes the source from the
		// pausable list.
		scrptSound.StopSound( sSoundClimb );
	}	
	
	public void ChangeSoundClimbVolume( float _volume )
	{
		asClimbingSound.volume = _volume;
	}	
	
	public void PlaySoundDeath()
	{
		scrptSound.PlayRandomSound( sSoundDeath );
		scrptSound.PlaySoundOneShot( sSoundDeathFlesh );
	}
	
	public void PlaySoundCAC()
	{
		scrptSound.PlayRandomSound( sSoundCAC );
	}		
	
	public void PlaySoundBigWeapon()
	{
		// The one-shot overload writes 0.7 onto the source, replacing the 1.0 set at creation.
		scrptSound.PlaySoundOneShot( sSoundBigWeapon, 0.7f );
	}			

}

/*
 * A single-use checkpoint. Start caches shared references, registers the pickup sound and spawns
 * an idle particle. When a collider tagged Player enters, the player's transform and facing go to
 * the parent's LANROREX_CheckpointManager, and the pickup effects and message play. The collider
 * is then disabled and the checkpoint removes itself 2 seconds later. OnEnable and OnDisable keep
 * the idle particle active in step with the checkpoint.
 */
using UnityEngine;
using System.Collections;

public class AI_Checkpoint : AI_GameElement
{
	protected GameObject		goCurGameObject;
	protected Transform			trsfCurTransform;
	
	protected LANROREX_Particle		lanrorexParticle;
	
	public string sSoundCheckpoint = "checkpoint_taken";
	
	public LANROREX_Particle.eParticles			eParticleTake;
	public LANROREX_Particle.eParticles			eParticleIdle;
	
	protected GameObject                    goParticleIdle;
	protected TWEAK_Sound                   scrptSound;
	
	
	//---------------------------------------------------------------------------------
	public void Start()
	{
		// The inherited store is fetched here, before the particle service is read from it.
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		
		goCurGameObject = gameObject;
		trsfCurTransform = goCurGameObject.transform;
		scrptSound = gameObject.GetComponent<TWEAK_Sound>();
		
		lanrorexParticle = scrptVariableStore.scrptParticle;
		
		if (scrptSound != null)
		{
			scrptSound.CreateSoundInMap( goCurGameObject, sSoundCheckpoint, false, 0.7f);
		}
		// Empty means no idle effect, so goParticleIdle stays null.
		if(eParticleIdle != LANROREX_Particle.eParticles.Empty)
		{
			goParticleIdle = lanrorexParticle.CreateParticle( eParticleIdle, trsfCurTransform.position);
		}
		
		
	}
	//---------------------------------------------------------------------------------
	
	
	//---------------------------------------------------------------------------------
	//	Delai destruction
	//---------------------------------------------------------------------------------
	protected IEnumerator DelayDestroy()
	{
		// After 2 seconds, the sound component is released and the inherited CallBeforeDestroy is
		// called.
		yield return new WaitForSeconds(2);
		if (scrptSound != null)
		{
			scrptSound.DestroyScript();
		}
        CallBeforeDestroy();
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	protected void OnTriggerEnter( Collider _other)
	{
		// Only colliders tagged Player count. Disabling the collider below stops the trigger from
		// firing again during the 2-second wait.
		if(_other != null)
		{
			if(_other.tag == "Player")
		    {
				bool bFaceToFront = _other.gameObject.GetComponent<AI_Biped>().IsFaceToFront;
				// Requires the parent object to hold a LANROREX_CheckpointManager and the tagged player
				// to have an AI_Biped.
				gameObject.transform.parent.GetComponent<LANROREX_CheckpointManager>().SetCheckpoint( _other.transform, bFaceToFront);
				if(eParticleTake != LANROREX_Particle.eParticles.Empty)
				{
					lanrorexParticle.CreateParticle( eParticleTake, trsfCurTransform.position);
				}
				
				if (scrptSound != null)
				{
					scrptSound.PlaySound( sSoundCheckpoint);
				}
				if(goParticleIdle != null)
				{
					Destroy( goParticleIdle);
				}
				
				LANROREX_StaticFunctions.GetVariableStore().scrptGame.getGame().ShowMessage("CHECKPOINT", false);
				goCurGameObject.collider.enabled = false;
				
				StartCoroutine( "DelayDestroy");
			}
		}
		else
		{
			Debug.LogWarning( "AI_Checkpoint::OnTriggerEnter NULL parameter");
		}
		
	}
	//---------------------------------------------------------------------------------
	
    protected void OnEnable()
    {
		// Unity runs OnEnable before Start, so the first call finds goParticleIdle null and does
		// nothing.
		if(goParticleIdle)
		{
			goParticleIdle.SetActiveRecursively(true);
		}
    }

    protected void OnDisable()
    {
		if(goParticleIdle)
		{
			goParticleIdle.SetActiveRecursively(false);
		}
    }
}

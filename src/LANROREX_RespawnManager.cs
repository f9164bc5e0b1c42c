/*
 * Counts the player's remaining lives and, on death, either ends the game or respawns the player
 * at the last checkpoint. Start subscribes to the life handler's death event; each death starts a
 * coroutine that waits five seconds and then calls LoseLife(1). LoseLife raises evtGameOver, or
 * evtRespawn followed by DoRespawn, and then raises evtLoseLife in both cases. The localized
 * life-count texts are cached in static fields shared by all instances.
 */
#pragma warning disable 11001

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LANROREX_RespawnManager : MonoBehaviour
{
	
	private LANROREX_LifeHandler scrptLifeHandler;
	private LANROREX_CheckpointManager scrptCheckpointManager;
	protected LANROREX_Particle lanrorexParticle;
	public LANROREX_Particle.eParticles eParticleRespawn;
	protected TWEAK_Sound scrptSound;
	protected AI_Biped scrptPlayerBiped;
	private Transform trsfCurTransform;
	
	public int iRemainingLives = 2;
	

	public event RespawnHandler evtRespawn;
	public event RespawnHandler evtGameOver;
	public event RespawnHandler evtGainLife;
	public event RespawnHandler evtLoseLife;
	
	private LANROREX_Game lanrorexGame;
	
	// Use this for initialization
	protected void Start ()
	{	
		scrptLifeHandler = gameObject.GetComponent<LANROREX_LifeHandler>();
		scrptLifeHandler.evtDie+=OnLoseLife; 
		scrptPlayerBiped = gameObject.GetComponent<AI_Biped>();
		scrptCheckpointManager = LANROREX_StaticFunctions.GetVariableStore().scrptCheckpoint;
		lanrorexParticle = LANROREX_StaticFunctions.GetVariableStore().scrptParticle;
				
		lanrorexGame = LANROREX_StaticFunctions.GetVariableStore().scrptGame;
		scrptSound = gameObject.GetComponent<TWEAK_Sound>();
		trsfCurTransform = transform;
		
		// The starting position is registered as the first checkpoint so a respawn before any
		// checkpoint still has a target.
		scrptCheckpointManager.SetCheckpoint(trsfCurTransform, scrptPlayerBiped.IsFaceToFront);
		
		// The static caches limit the language lookup to the first instance that starts.
		if (strLifeSing == string.Empty)
			strLifeSing = Language.Get("livesremainingSingular");
		if (strLifePlur == string.Empty)
			strLifePlur = Language.Get("livesremainingPlural");
		if(scrptSound != null)
			scrptSound.CreateSoundInMap(gameObject, sSoundRespawn, false, 0.7f);
	}
	
	private static string strLifeSing = string.Empty;
	private static string strLifePlur = string.Empty;
	public string sSoundRespawn = "player_respawn";
	
	//--------------------------------------------------------------------------
	// PUBLIC ROUTINES
	//--------------------------------------------------------------------------
	public void GainLife(int _lives = 1)
	{
		iRemainingLives+= _lives;
		
		if(evtGainLife != null)
			evtGainLife(this);
	}
	
	public void LoseLife(int _lives = 1)
	{
		iRemainingLives-= _lives;
		// Lives are clamped at zero: with 2 lives, LoseLife(3) gives -1, which is stored as 0 and
		// raises game over.
		if(iRemainingLives <= 0) {
			iRemainingLives = 0;
			if(evtGameOver != null)
				evtGameOver(this);
		} else {
			if(evtRespawn != null)
				evtRespawn(this);
			DoRespawn();
		}
		
		if(evtLoseLife != null)
			evtLoseLife(this);
	}
	
	private void OnLoseLife(object sender)
	{
		StartCoroutine("DelayLoseLife");
	}
	
	private IEnumerator DelayLoseLife()
	{
		yield return new WaitForSeconds(5f);
		LoseLife(1);
	}
	
	private void DoRespawn()
	{
		trsfCurTransform.position = scrptCheckpointManager.GetCheckpointPosition();
		// Empty means no respawn effect.
		if(eParticleRespawn != LANROREX_Particle.eParticles.Empty)
		lanrorexParticle.CreateParticle(eParticleRespawn, trsfCurTransform.position);
		if(scrptSound != null)
			scrptSound.PlaySound(sSoundRespawn);
		scrptPlayerBiped.ReanimateBiped();
		
		// The player faces the direction stored with the checkpoint.
		if (scrptCheckpointManager.IsLookingRight() == false)
			scrptPlayerBiped.LookLeft();
		else
			scrptPlayerBiped.LookRight();
		
		Hashtable hash = new Hashtable();
		hash.Add("N", iRemainingLives.ToString());
		// More than one life picks the plural text, so 2 lives uses the plural and 1 the singular;
		// the count is passed under key N.
		lanrorexGame.getGame().ShowMessage((iRemainingLives > 1 ? strLifePlur : strLifeSing), false, hash);
	}
}

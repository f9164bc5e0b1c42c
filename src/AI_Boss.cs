/*
 * Runs a boss through a delegate state machine: Update calls StateMethod each frame, and each
 * Enter* method installs the per-frame method that follows it. Start builds the list of repeatable
 * animation entries, gathers the child hit zones and hitable zones, and registers itself with each
 * hitable zone. It then either hides the boss or freezes it on its first clip until StartBoss is
 * called. While playing, the clips of one entry chain in order and then a random repeatable entry
 * follows. Zones report their destruction through HittableZoneDestroyed; losing the last main zone
 * starts the death sequence, and EndDie later reports the kill and ends the level.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One animation sequence of the boss: clip names played in order, a flag that keeps it out of the
/// random draw, and an optional extra Transform per clip that plays the clip of the same name.
/// </summary>
[System.Serializable]
public class AI_BossAnim
{
	public string[] tsAnims;
	public bool bPlayOneTime;
	public Transform[] trsfAdditionnalObject; //tableau de transform pour le boss si besoin d'un objet supplémentaire
}

public class AI_Boss : MonoBehaviour 
{
	/// <summary>
	/// Length of the cycle counted by ChangeBehaviour.
	/// </summary>
	public int iBehavioursBetweenShowingWeakness;
	public bool bHideBoss = true;
	int iBehavioursCmpt;
	public int iCollisionDamage;
	public Transform trsfAdditionnalTransform;
	bool bDoCollisionDamage;
	int iPlayerLayer;
	
	public AI_BossAnim[] aiBossAnim;
	
	System.Collections.Generic.List<AI_HitZone> lscrptHitZone;
	System.Collections.Generic.List<AI_HitableZone> lscrptHitableZone;
	/// <summary>
	/// Main hitable zones become hitable only once every secondary zone is gone, and the boss dies
	/// when this list empties.
	/// </summary>
	System.Collections.Generic.List<AI_HitableZone> lscrptMainHitableZone;
	
	
	/// <summary>
	/// Indices into aiBossAnim of the entries whose bPlayOneTime is false; Play draws the next
	/// entry from this list.
	/// </summary>
	System.Collections.ArrayList tiPlayMoreThanOneTimeAnim;
	
	int iCurAnim;
	int iCuraiBossAnim;
	/// <summary>
	/// First holds the number of entries, then the count of repeatable indices, which is the
	/// exclusive upper bound of the random pick.
	/// </summary>
	int iNbaiBossAnim;
	string sCurAnim;
	
	Animation animBoss;
	
	/// <summary>
	/// -1 means the first clip was never frozen. PrepareBoss stores the real clip speed here so
	/// that EnterPlay can restore it.
	/// </summary>
	float fInitialAnimationSpeed = -1;

	//---------------------------------------------------------------------------------
	//	Etats
	//---------------------------------------------------------------------------------
	FState StateMethod;
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	void Awake()
	{




	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	void Start()
	{
		iCurAnim = 0;
		iCuraiBossAnim = 0;
		iNbaiBossAnim = aiBossAnim.Length;
		tiPlayMoreThanOneTimeAnim = new System.Collections.ArrayList();
		
		for(int i = 0;i < iNbaiBossAnim;i++)
		{
			if(aiBossAnim[i].bPlayOneTime == false)
			{
				tiPlayMoreThanOneTimeAnim.Add( i);
			}
		}
		
		// Example: entries [one-time, repeat, repeat] give the list {1, 2} and a count of 2, so
		// Random.Range(0, 2) later yields entry 1 or 2.
		iNbaiBossAnim = tiPlayMoreThanOneTimeAnim.Count;
		iPlayerLayer = LayerMask.NameToLayer( "Player");
		animBoss = transform.animation;
		StateMethod = EnterIdle;
		
		lscrptHitZone = new System.Collections.Generic.List<AI_HitZone>();
		lscrptHitableZone = new System.Collections.Generic.List<AI_HitableZone>();
		lscrptMainHitableZone= new System.Collections.Generic.List<AI_HitableZone>();
		
		AI_HitZone[] a_lscrptHitZone = gameObject.GetComponentsInChildren<AI_HitZone>();
		foreach(AI_HitZone scrptHitZone in a_lscrptHitZone)
		{
			lscrptHitZone.Add( scrptHitZone);
		}
		
		AI_HitableZone[] a_lscrptHitableZone = gameObject.GetComponentsInChildren<AI_HitableZone>();
		foreach(AI_HitableZone scrptHitableZone in a_lscrptHitableZone)
		{
			// Each zone gets a back-reference so it can call HittableZoneDestroyed.
			scrptHitableZone.SetScriptBoss( this);
			if(scrptHitableZone.bIsMainHitable == false) //classe les zones hitabbles
			{
				scrptHitableZone.SetHitable( true);
				lscrptHitableZone.Add( scrptHitableZone);
			}
			else
			{
				scrptHitableZone.SetHitable( false);
				lscrptMainHitableZone.Add( scrptHitableZone);
			}
		}
		
		// When there are no secondary zones, the main zones are exposed right away.
		if(lscrptHitableZone.Count == 0)
		{
			foreach(AI_HitableZone scrptHitableZone in lscrptMainHitableZone)
			{
				scrptHitableZone.SetHitable( true);
			}
		}

		// A hidden boss keeps the empty Idle state. A visible one is posed on its first clip.
		if(bHideBoss)
		{	
			ShowBoss( false);
		}
		else
		{
			PrepareBoss();
		}
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	void Update () 
	{
		if(StateMethod != null)
		{
			StateMethod();
		}
	}
	//---------------------------------------------------------------------------------


	//---------------------------------------------------------------------------------
	public void HittableZoneDestroyed(AI_HitableZone _scrptHitableZone)
	{
		// Removing the last secondary zone exposes the main zones. Removing the last main zone
		// deactivates every hit zone object and queues EnterDie for the next Update. Removing a
		// zone that is not in its list changes nothing, but the main count is still checked.
		if(_scrptHitableZone.bIsMainHitable == false)
		{
			lscrptHitableZone.Remove( _scrptHitableZone);
			if(lscrptHitableZone.Count == 0)
			{
				foreach(AI_HitableZone scrptHitableZone in lscrptMainHitableZone)
				{
					scrptHitableZone.SetHitable( true);
				}
			}
		}
		else
		{
			lscrptMainHitableZone.Remove( _scrptHitableZone);
		}
		
		if(lscrptMainHitableZone.Count == 0)
		{
			
			foreach(AI_HitZone scrptHitZone in lscrptHitZone)
			{
				scrptHitZone.gameObject.active = false;
			}
			StateMethod = EnterDie;
			//Die
		}
	}
	//---------------------------------------------------------------------------------


	//---------------------------------------------------------------------------------
	void ChangeBehaviour()
	{
		// The counter wraps to 0 at iBehavioursBetweenShowingWeakness; with a value of 3 it runs
		// 0, 1, 2, 0.
		iBehavioursCmpt++;
		if(iBehavioursCmpt >= iBehavioursBetweenShowingWeakness)
		{
			iBehavioursCmpt = 0;
		}
	}
	//---------------------------------------------------------------------------------
	
	
	
	//---------------------------------------------------------------------------------
	//	Actions de collision
	//---------------------------------------------------------------------------------
	void OnCollisionEnter( Collision _collision)
	{
        // Contact damage applies only while bDoCollisionDamage is set and the other object is on
        // the Player layer. That object must carry an AI_Biped, and the first contact point is
        // passed as the hit position.
        if (bDoCollisionDamage && _collision.gameObject.layer == iPlayerLayer)
        { 
			AI_Biped scrptPlayer = _collision.gameObject.GetComponent<AI_Biped>();
			scrptPlayer.TakeDamage( iCollisionDamage, _collision.contacts[0].point);
		}
	}
	//---------------------------------------------------------------------------------


	
	//---------------------------------------------------------------------------------
	//	Etats
	//---------------------------------------------------------------------------------
	//---------------------------------------------------------------------------------
	void EnterIdle()
	{
		StateMethod = Idle;
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	void Idle()
	{

	}
	//---------------------------------------------------------------------------------


	//---------------------------------------------------------------------------------
	void EnterPlay()
	{



		// Shows the boss and starts the current clip with Play rather than a cross-fade, restoring
		// the speed that PrepareBoss zeroed. Both indices start at 0, so entry 0 plays first even
		// when it is one-time.
		ShowBoss( true);
		StateMethod = Play;
		
		sCurAnim = aiBossAnim[iCuraiBossAnim].tsAnims[ iCurAnim];
		
		if(fInitialAnimationSpeed != -1)
		{
			animBoss[ sCurAnim].normalizedSpeed = fInitialAnimationSpeed;
		}
		CheckAdditionnalObject( false);
		
		animBoss.Play( sCurAnim); //play la première
		// The extra transform receives this first clip only; later clips are not sent to it.
		if(trsfAdditionnalTransform != null)
		{
			trsfAdditionnalTransform.animation.Play( sCurAnim);
		}
	}
	//---------------------------------------------------------------------------------


	//---------------------------------------------------------------------------------
	void Play()
	{
		// Advances once the clip is past 98% or the animation has stopped. Example: an entry of 3
		// clips plays 0, 1, 2; at clip 2 the test 2 > 2 fails, so a random repeatable entry is
		// chosen and restarts at clip 0. One-time entries are never drawn here.
		if(animBoss[ sCurAnim].normalizedTime > 0.98 || !animBoss.isPlaying)
		{	
			if(aiBossAnim[iCuraiBossAnim].tsAnims.Length - 1 > iCurAnim)
			{
				iCurAnim++;
			}
			else
			{
				iCuraiBossAnim = (int)tiPlayMoreThanOneTimeAnim[ Random.Range(0, iNbaiBossAnim)];
				
				iCurAnim = 0;
			}
			sCurAnim = aiBossAnim[iCuraiBossAnim].tsAnims[ iCurAnim];
			
			animBoss.CrossFade( sCurAnim); //play la prochaine
			CheckAdditionnalObject( true);
			
		}
	}
	//---------------------------------------------------------------------------------
	
	void CheckAdditionnalObject(bool _bCrossFade)
	{
		// trsfAdditionnalObject may be shorter than tsAnims or contain nulls, and clips without an
		// object are skipped. _bCrossFade mirrors how the boss itself started the clip.
		if(aiBossAnim[iCuraiBossAnim].trsfAdditionnalObject.Length > iCurAnim)
		{
			Transform trsfAdditionnalObject = aiBossAnim[iCuraiBossAnim].trsfAdditionnalObject[ iCurAnim];
			if(trsfAdditionnalObject != null)
			{
				if(_bCrossFade)
				{
					trsfAdditionnalObject.animation.CrossFade( sCurAnim);
				}
				else
				{
					trsfAdditionnalObject.animation.Play( sCurAnim);
				}
			}
		}
	}

	//---------------------------------------------------------------------------------
	void PrepareBoss()
	{
		// EnterPlay poses the boss on its first clip. The clip speed is then recorded and set to 0
		// to freeze the pose, and StateMethod is cleared so Update does nothing until StartBoss.
		EnterPlay();
		fInitialAnimationSpeed = animBoss[ sCurAnim].normalizedSpeed;
		animBoss[ sCurAnim].normalizedSpeed = 0;
		StateMethod = null;
	}
	
	/// <summary>
	/// EnterPlay runs on the next Update, after the object and all its children are active.
	/// </summary>
	public void StartBoss()
	{
		StateMethod = EnterPlay;
		gameObject.SetActiveRecursively( true);
	}
	//---------------------------------------------------------------------------------
	
	
	//---------------------------------------------------------------------------------
	void EnterDie()
	{
		// A TWEAK_FlyingBossExplode takes priority and leaves the animation running. Otherwise the
		// animation stops and a TWEAK_BossExplode, if present, starts. Die does nothing per frame.
		StateMethod = Die;
		
		TWEAK_FlyingBossExplode scrptFlyingBoss = gameObject.GetComponent<TWEAK_FlyingBossExplode>();
		if(scrptFlyingBoss == null)
		{
			animation.Stop();
			TWEAK_BossExplode scrptBoss = gameObject.GetComponent<TWEAK_BossExplode>();
			if(scrptBoss != null)
			{
				scrptBoss.StartExplode();
			}
		}
		else
		{
			scrptFlyingBoss.StartExplode();
		}
	}
	
	//---------------------------------------------------------------------------------
	void Die()
	{
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	public void EndDie()
	{
		// The coroutine is started by name. It waits 2 seconds, then counts the kill and hands
		// this boss to the game's level-end handler.
		StartCoroutine( "DoEndDie");
	}
	
	IEnumerator DoEndDie()
	{
		yield return new WaitForSeconds( 2);
		
		LANROREX_VariableStore scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		scrptVariableStore.scrptStat.AddEnemyKilled();
		
		scrptVariableStore.scrptGame.OnLevelEnd( this);
		
	}
	//---------------------------------------------------------------------------------

	
	//---------------------------------------------------------------------------------
	void ShowBoss(bool _bShow)
	{
		// Toggles every Renderer and Collider found in this object and its children, so a hidden
		// boss can be neither seen nor hit.
		Renderer[] a_lRenderer = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer render in a_lRenderer)
		{
			render.enabled = _bShow;
		}
		
		Collider[] a_lCollider = gameObject.GetComponentsInChildren<Collider>();
		foreach(Collider collider in a_lCollider)
		{
			collider.enabled = _bShow;
		}
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	//	States delegates
	//---------------------------------------------------------------------------------
	delegate void FState();
	//---------------------------------------------------------------------------------
}

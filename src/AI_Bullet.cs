/*
 * A projectile that is re-armed by Fire for each shot and ended by Explode. It moves in one of
 * three ways: straight along its local Z, homing through UpdateFollow, or driven by its rigidbody
 * with an extra downward force. Instant shots skip travel and resolve a raycast inside Fire.
 * Explode handles every hit and timeout: it applies damage and effects by the layer hit, then
 * either lets a piercing instant shot continue or hides the bullet and calls the inherited
 * CallBeforeDestroy after fDelayBeforeDestroy. A bullet also ends after 6 seconds, 1 second out of
 * view, or when the player is no longer alive.
 */
using UnityEngine;
using System.Collections;

public class AI_Bullet : AI_GameElement 
{
	//---------------------------------------------------------------------------------
	public float				fSpeed;
	/// <summary>
	/// The speed used for the current shot, set in Fire. Enemy shots use fEnemySpeed; other shots
	/// use fSpeed plus the player's current speed, so fSpeed 20 with the player moving at 5 gives
	/// 25.
	/// </summary>
	protected float             fCurSpeed;
	public float				fEnemySpeed;
	
	public int					iDamage;
	public bool					bImmediate;
	
	/// <summary>
	/// When set, hits on enemies or hit zones do not end an instant shot; see the piercing step in
	/// Explode.
	/// </summary>
	public bool					bGoTroughEnemy;

	public string				sSoundExplosionStart;
	public string				sSoundExplosionEnvironnement;
	
	Transform					trsfCurTransform;
	
	//LANROREX_Particle
	public LANROREX_Particle.eParticles			eParticleEndCanon;
	public LANROREX_Particle.eParticles			eParticleFollow;
	public LANROREX_Particle.eParticles			eParticleExplosion;
	public LANROREX_Particle.eParticles			eParticleHitEnvironment;
	public float                            fDelayBeforeDestroy;
	public bool								bSoundOnBipedExplode; //le joueur déclenche ce son seul si pas de dégats

    //Follow
    public bool                             bFollowTarget;
    /// <summary>
    /// Homing steers only between this age and fFollowTimeStop, in seconds (0.5 to 3 by default).
    /// Outside that window the bullet keeps its current heading.
    /// </summary>
    public float                            fFollowTimeWait = 0.5f;
    public float                            fFollowTimeStop = 3f;
    [HideInInspector]
    public float								fCurrentFollowTime;
    protected float			                fCurrentTurnSpeed;
    protected Transform                     trsfFollowTarget;
    public float                            fTurnSpeedChange = 60f;
    public bool                             bLockFollowOnZ;
    protected Quaternion                    quatDestRotation;
    protected Vector3                       v3DestFollow;

    //Zone effect
    public bool                             bDestroyableByBullet;
    public  bool                            bZoneEffect;
    public float                            fZoneRadius = 2f;
	/// <summary>
	/// Squared once in Awake so that ZoneExplode can compare it with squared distances; a radius of
	/// 2 gives 4. Changes to fZoneRadius after Awake are not picked up.
	/// </summary>
	float                                   fZoneRadiusSquare;

    //Physique simu
    public  bool                            bPhysicalBullet;
    /// <summary>
    /// Age in seconds at which a physical bullet explodes by itself.
    /// </summary>
    public float                            fPhysicalExplodeTime = 3f;
    /// <summary>
    /// The last environment object this bullet touched. When fPhysicalExplodeTime runs out it is
    /// passed to Explode, so the blast is treated as an environment hit, or as no hit at all if
    /// nothing was touched.
    /// </summary>
    private GameObject                      goPhysicalLastImpact;

    public GameObject                       goToDeactivateAtExplosion;

	//---------------------------------------------------------------------------------
	public Renderer						mshRenderer;

	protected LANROREX_Particle					scrptParticle;
	/// <summary>
	/// Mask for instant-shot raycasts covering the hit zone, environment and enemy layers;
	/// L_ENVIRONMENT = 10 contributes bit 1 &lt;&lt; 10 = 1024.
	/// </summary>
	protected int							iLayerMaskPlayerEnv;
	protected float							fTimerToKill;
	protected GameObject					goParticleFollow;
	protected bool							bDestroyed;
	protected TWEAK_Sound                   scrptSound;
	protected Collider						colCollider;
	/// <summary>
	/// True for every shot fired on a layer other than L_BULLET_ENEMY. ZoneExplode uses it to
	/// choose whom to damage.
	/// </summary>
	protected bool							bPlayerShoot;
	protected AI_Biped						scrptPlayer;
	// Layer numbers of the layer table (hit zone and enemy are on AI_Enemy)
	public const int					L_PLAYER = 8, L_ENVIRONMENT = 10, L_GRENADE = 12, L_BULLET_PLAYER = 19, L_BULLET_ENEMY = 20;
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	//	Initialisation
	//---------------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		
		mshRenderer = gameObject.renderer;
		
		scrptSound = gameObject.GetComponent<TWEAK_Sound>();
		if(scrptSound != null)
		{
			scrptSound.CreateSoundInMap( gameObject, sSoundExplosionStart, false, 1);
			scrptSound.CreateSoundInMap( gameObject, sSoundExplosionEnvironnement, false, 1);
		}
		
		scrptParticle = scrptVariableStore.scrptParticle;
		scrptPlayer = scrptVariableStore.scrptPlayer;
		colCollider = gameObject.GetComponent<Collider>();
		iLayerMaskPlayerEnv = (1 << AI_Enemy.L_HITZONE) | (1 << L_ENVIRONMENT) | (1 << AI_Enemy.L_ENEMY);
		
		trsfCurTransform = transform;
		fZoneRadiusSquare = fZoneRadius * fZoneRadius;
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	//	Mise à jour de la position
	//---------------------------------------------------------------------------------
	protected void Update()
	{
		// Once bDestroyed is set, nothing here runs until the next Fire. The age advances for
		// every bullet kind and triggers the 6-second timeout.
		if(!bDestroyed)
		{
			if(scrptVariableStore.bPlayerAlive)
			{
                if (!bPhysicalBullet)
			    {
                    if (!bFollowTarget)
                    {
                        trsfCurTransform.Translate(0, 0, fCurSpeed * Time.deltaTime);
                    }
                    else
                    {
                        UpdateFollow();
                    }
			    
			    }
			    else
			    {
                    rigidbody.AddForce(Vector3.down * 2);
                    // Compared before this frame's deltaTime is added, so it tests last frame's
                    // age.
                    if (fTimerToKill > fPhysicalExplodeTime)
                    {
                        Explode(goPhysicalLastImpact);
                    }
			    }
			
				
				fTimerToKill += Time.deltaTime;
				if(fTimerToKill > 6 && !bDestroyed)
				{
					Explode( null);
				}
			}
			else
			{
				Explode( null);
			}
		}
	}
	//---------------------------------------------------------------------------------
	
    protected void UpdateFollow()
    {
        // Inside the homing window, and only with a target, the rotation is lerped toward the
        // target by Time.deltaTime * 3 each frame, with Vector3.forward as the up hint. Movement
        // is always along the bullet's own forward axis. bLockFollowOnZ then pins the bullet to z
        // = 0.
        fCurrentFollowTime += Time.deltaTime;
        if (trsfFollowTarget != null && fCurrentFollowTime > fFollowTimeWait && fCurrentFollowTime < fFollowTimeStop)
        {
            
            
            v3DestFollow = trsfFollowTarget.position - trsfCurTransform.position;
            quatDestRotation = Quaternion.LookRotation(v3DestFollow, Vector3.forward);
            
			float fAngle = Quaternion.Angle(trsfCurTransform.rotation, quatDestRotation);
			fCurrentTurnSpeed = Mathf.Min(fAngle, fCurrentTurnSpeed + fTurnSpeedChange * Time.deltaTime);
                
			trsfCurTransform.rotation = Quaternion.Lerp(trsfCurTransform.rotation, quatDestRotation, Time.deltaTime * 3);
                
		}
        trsfCurTransform.Translate(Vector3.forward * fCurSpeed * Time.deltaTime);


        if (bLockFollowOnZ)
        {
            trsfCurTransform.position = new Vector3(trsfCurTransform.position.x, trsfCurTransform.position.y, 0);
        }
    }

	//---------------------------------------------------------------------------------
	//	Tir
	//---------------------------------------------------------------------------------
	public virtual void Fire(int _iLayer, Transform _trsfParent)
	{
		// Clears leftover non-kinematic rigidbody motion so a reused bullet does not keep its last
		// velocity. It then restores the collider, renderer and timers, which undoes the teardown
		// in Explode.
		if(rigidbody != null && rigidbody.isKinematic == false)
		{
			rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.WakeUp();
		}
			
		
		bPlayerShoot = !(_iLayer == L_BULLET_ENEMY);
        
        if (bFollowTarget) //Recherche de la cible la plus adapter en fonction du tireur
        {
			// Enemy shots home on the player. Player shots home on the nearest enemy and start
			// pitched 15° up when one is found.
			if(_iLayer == L_BULLET_ENEMY)
			{
            	trsfFollowTarget = scrptVariableStore.scrptPlayer.transform;
			}
			else
			{
				trsfFollowTarget = GetClosestEnemy();
				if(trsfFollowTarget != null)
				{
					trsfCurTransform.Rotate(new Vector3( -15, 0, 0));//tir un peu en l'air par défaut
				}
			}
            fCurrentFollowTime = 0;
        }
	
	
		if(colCollider != null)
		{
			colCollider.enabled = true;
		}
		
		mshRenderer.enabled = true;
		bDestroyed = false;
		fTimerToKill = 0;
		
		// The new layer sets the speed chosen below, and other bullets read it in their own
		// Explode.
		gameObject.layer = _iLayer;
		
		if(_iLayer == L_BULLET_ENEMY)
		{
			fCurSpeed = fEnemySpeed;
		}
		else
		{
			fCurSpeed = fSpeed + scrptPlayer.fCurrentSpeed;
		}
		
        if (bPhysicalBullet)
        {
            // Physical shots are pitched 15° up about local X and launched with a single impulse
            // of fCurSpeed.
            trsfCurTransform.Rotate(new Vector3(-15, 0, 0));
            rigidbody.AddForce(trsfCurTransform.forward * fCurSpeed, ForceMode.Impulse);
		}
		
        scrptParticle.CreateParticle(eParticleEndCanon, trsfCurTransform.position, trsfCurTransform.rotation);
        // The trail particle is created once, with this transform passed in, and reused on later
        // shots; Explode only deactivates it.
        if (goParticleFollow == null)
        {
            goParticleFollow = scrptParticle.CreateParticle(eParticleFollow, trsfCurTransform.position, trsfCurTransform);
        }
		
		// Instant shots never travel: the raycast explodes them during this call, before the
		// firing sound plays.
		if(bImmediate)
		{
			RaycastBullet();
		}

        scrptSound.PlaySoundOneShot(sSoundExplosionStart, 0.4f);
		//play son de tir
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	//	Recherche du mechant le plus adapté pour les tirs guidés
	//---------------------------------------------------------------------------------
	protected Transform GetClosestEnemy()
	{
		// Scans every AI_GameElement in the scene, keeps those on the enemy layer and returns the
		// one with the smallest squared XY distance. It returns null when none qualifies, and Z is
		// ignored.
		AI_GameElement[] a_lGameElems = FindObjectsOfType(typeof(AI_GameElement)) as AI_GameElement[];
		
		if(a_lGameElems.Length == 0)
		{
			return null;
		}
	
		float fMinDist = float.MaxValue;
		AI_GameElement enemyPos = null;
		
		foreach(AI_GameElement elem in a_lGameElems)
		{
			if(elem.gameObject.layer == AI_Enemy.L_ENEMY)
			{
				float fDist = SquareDistance(elem.transform, trsfCurTransform);
				if(fDist < fMinDist)
				{
					fMinDist = fDist;
					enemyPos = elem;
				}
			}
		}
	
		return (enemyPos == null)? null:enemyPos.transform;
		
	}
	
	/// <summary>
	/// Squared distance in the XY plane with Z dropped: points (0,0) and (3,4) give 25. Only
	/// comparisons are made, so no square root is needed.
	/// </summary>
	private float SquareDistance(Transform t1, Transform t2)
	{
		Vector2 v1 = new Vector2(t1.transform.position.x, t1.transform.position.y);
		Vector2 v2 = new Vector2(t2.transform.position.x, t2.transform.position.y);
		
		return (v2.x - v1.x)*(v2.x - v1.x) + (v2.y - v1.y)*(v2.y - v1.y);
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	//	Tir immédiat
	//---------------------------------------------------------------------------------
	protected void RaycastBullet()
	{
		RaycastHit scrptRaycastHit;
		// Casts up to 30 units forward. A hit moves the bullet onto the hit point so effects spawn
		// there; a miss calls Explode with null, which ends the shot without hit effects.
		if(Physics.Raycast(trsfCurTransform.position, trsfCurTransform.forward, out scrptRaycastHit, 30f, iLayerMaskPlayerEnv))
		{
			trsfCurTransform.position = scrptRaycastHit.point;
			Explode( scrptRaycastHit.collider.gameObject);
		}
		else
		{
			Explode( null);
		}
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	//	Explosion
	//---------------------------------------------------------------------------------
	protected void Explode(GameObject _goCol)
	{
		// Bullet-on-bullet contacts are ignored unless bDestroyableByBullet is set, and an object
		// named "Sphere Detector" is always ignored. For a null object, the player layer or any
		// unlisted layer, no damage or effects are applied, but the shot still ends.
		if(!bDestroyed)
		{
            if(_goCol != null)
            {
                if (_goCol.layer == L_BULLET_PLAYER || _goCol.layer == L_BULLET_ENEMY)
                {
                    if (!bDestroyableByBullet || _goCol.name == "Sphere Detector")
                    {
                        return;
                    }
                }
            }

            if (goParticleFollow != null)
            {
                goParticleFollow.SetActiveRecursively(false);
            }
			
			// These resets give a shot that carries on (piercing) a fresh 6-second life and homing
			// window.
			fTimerToKill = 0;
            fCurrentFollowTime = 0;
            

            bool bGoTroughCol = false;
			
            if (_goCol != null)
            {

                switch (_goCol.layer)
                {
                    case L_PLAYER: //le joueur ne doit pas se tirer dessus, erreur du layer matrix sinon
                        break;
                    case AI_Enemy.L_HITZONE:
                        // Hit zones and enemies are the only layers that allow piercing.
                        bGoTroughCol = true;
						
						AI_GameElement scrptElem = _goCol.GetComponent<AI_GameElement>();
						if(scrptElem != null)
						{
							scrptElem.TakeDamage( iDamage, trsfCurTransform.position);
						}
						
						if(bSoundOnBipedExplode)
						{
                        	//play son d'explosion
							scrptSound.PlaySoundOneShot(sSoundExplosionEnvironnement);
						}
	                    scrptParticle.CreateParticle(eParticleExplosion, trsfCurTransform.position);
                        break;

                    case L_ENVIRONMENT:
                        scrptSound.PlayRandomSound(sSoundExplosionEnvironnement);
	                    scrptParticle.CreateParticle(eParticleHitEnvironment, trsfCurTransform.position);
						if(bZoneEffect)
						{
                        	ZoneExplode();
						}
                        break;

                    case L_BULLET_PLAYER:
                    case L_BULLET_ENEMY:
                        scrptElem = _goCol.GetComponent<AI_GameElement>();
                        scrptSound.PlaySoundOneShot(sSoundExplosionEnvironnement);
	                    scrptParticle.CreateParticle(eParticleExplosion, trsfCurTransform.position);

                        break;

                    case AI_Enemy.L_ENEMY:
                        bGoTroughCol = true;
                        scrptElem = _goCol.GetComponent<AI_GameElement>();
						if(scrptElem != null)
						{
                        	scrptElem.TakeDamage(iDamage, trsfCurTransform.position);
						}
						if(bSoundOnBipedExplode)
						{
                        	//play son d'explosion
							scrptSound.PlaySoundOneShot(sSoundExplosionEnvironnement);
						}
	                    scrptParticle.CreateParticle(eParticleExplosion, trsfCurTransform.position);
                        break;


                    // Grenades take damage but show the environment hit particle.
                    case L_GRENADE:
                        scrptElem = _goCol.GetComponent<AI_GameElement>();
						if(scrptElem != null)
						{
                        	scrptElem.TakeDamage(iDamage, trsfCurTransform.position);
						}
	                    scrptParticle.CreateParticle(eParticleHitEnvironment, trsfCurTransform.position);
                        break;

                }

            }
			
			// Piercing works only for instant shots: one second raycast is cast, and the flag is
			// cleared for it so it cannot pierce again, then set back for the bullet's next shot; a
			// travelling piercing bullet carries on unchanged.
			if(bGoTroughEnemy && bGoTroughCol)
			{
				if(bImmediate)
				{
					bGoTroughEnemy = false;
					RaycastBullet();
					bGoTroughEnemy = true;
				}
			}
			else
			{
				// Teardown. bDestroyed stops Update and every collision callback from exploding
				// this bullet again until the next Fire.
				if(goToDeactivateAtExplosion != null)
				{
					goToDeactivateAtExplosion.SetActiveRecursively(false);
				}
				if(colCollider != null)
				{
					colCollider.enabled = false;
				}
				fTimerToKill = 0;
				bDestroyed = true;
				// Unity cannot start a coroutine on an inactive object, so the delayed destroy is
				// scheduled only while the object is active.
				if (gameObject != null && gameObject.active)
				{
					StartCoroutine("DelayCallBeforeDestroy");
				}
			
				mshRenderer.enabled = false;
			}
			
		}
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	//	Explosion zone
	//---------------------------------------------------------------------------------
	protected void ZoneExplode()
	{
		// Area damage in the XY plane. Enemy shots can hurt only the player; player shots hurt
		// every enemy-layer element. With radius 2 the squared limit is 4, so an enemy 1 unit
		// across and 1.5 up (1 + 2.25 = 3.25) is hit.
		if(!bPlayerShoot)
		{
			float fDistSquare = SquareDistance(trsfCurTransform, scrptVariableStore.scrptPlayer.transform);
			if(fDistSquare <= fZoneRadiusSquare)
			{
				scrptVariableStore.scrptPlayer.TakeDamage(iDamage, trsfCurTransform.position);
			}
		}
		else
		{
			AI_GameElement[] a_lGameElems = FindObjectsOfType(typeof(AI_GameElement)) as AI_GameElement[];
			foreach(AI_GameElement elem in a_lGameElems)
			{
				if(elem.gameObject.layer == AI_Enemy.L_ENEMY)
				{
					float fDist = SquareDistance(elem.transform, trsfCurTransform);
				
					if(fDist <= fZoneRadiusSquare)
					{
						elem.TakeDamage( iDamage, trsfCurTransform.position);
					}
				}
			}
		}
	}
	//---------------------------------------------------------------------------------
	
	
	//---------------------------------------------------------------------------------
	//	Explostion hors de la vue
	//---------------------------------------------------------------------------------
	protected void OnBecameInvisible()
	{
		// Leaving the camera view starts a 1-second countdown to Explode, and becoming visible
		// again cancels it. Both calls use the string form, because StopCoroutine by name stops
		// only coroutines started by name.
		if(gameObject.active)
		{
			StartCoroutine("DelayExplode");
		}
	}
	
	protected void OnBecameVisible()
	{
		if(gameObject.active)
		{
			StopCoroutine("DelayExplode");
		}
	}
	
	protected IEnumerator DelayExplode()
	{
		yield return new WaitForSeconds(1);
		Explode( null);
	}
	//---------------------------------------------------------------------------------

    //---------------------------------------------------------------------------------
	//	Delai destruction
	//---------------------------------------------------------------------------------
    protected IEnumerator DelayCallBeforeDestroy()
    {
		// Stops non-kinematic physics first so the hidden bullet stops moving, then waits
		// fDelayBeforeDestroy before calling the inherited CallBeforeDestroy.
		if(rigidbody != null && rigidbody.isKinematic == false)
		{
			rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.Sleep();
		}
        yield return new WaitForSeconds(fDelayBeforeDestroy);
        CallBeforeDestroy();
    }


	//---------------------------------------------------------------------------------
	//	Collisions
	//---------------------------------------------------------------------------------
	protected void OnCollisionEnter( Collision _col)
	{
		// Instant shots ignore contacts because their raycast already resolved them. Environment
		// contacts are only recorded for the timed physical blast; a contact with any other layer
		// explodes the bullet at once.
		if(!bDestroyed && !bImmediate)
		{
            if (_col.gameObject.layer == L_ENVIRONMENT)
            {
                goPhysicalLastImpact = _col.gameObject;
            }
            else
            {
                Explode(_col.gameObject);
            }
			
		}
	}
	
	protected void OnTriggerEnter( Collider _col)
	{
		if(_col != null)
		{
			if(!bDestroyed && !bImmediate)
			{
				Explode( _col.gameObject);
			}
		}
		else
		{
			Debug.LogWarning( "AI_Bullet::OnTriggerEnter NULL parameter");
		}
	}
	
	/// <summary>
	/// Non-piercing bullets also explode on leaving a trigger, while piercing ones pass out of it
	/// unaffected.
	/// </summary>
	protected void OnTriggerExit( Collider _col)
	{
		if(!bDestroyed && !bImmediate && !bGoTroughEnemy)
		{
			Explode( _col.gameObject);
		}
	}
	//---------------------------------------------------------------------------------
}

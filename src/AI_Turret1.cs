/*
 * Runs a turret whose trigger sphere and rotation live on trsfPlacer, which defaults to the
 * turret's own transform. An AI_TriggerEventListener added to the placer relays enter and exit
 * events into TriggerEnter and TriggerExit. A state delegate run in LateUpdate goes from Idle to
 * Follow when a target arrives. Follow waits fSpotTime, raycasts for line of sight and turns
 * toward the target, then enters Fire within 5 degrees, where the weapon keeps its fire request
 * set. Damage goes to the LANROREX_LifeHandler, whose evtDie calls Die. Die hides the turret and
 * weapon for two seconds and then restores them.
 */
using UnityEngine;
using System.Collections;

public class AI_Turret1 : AI_GameElement 
{
	private delegate void FState();
	private FState			StateMethod;
	
	public Transform		trsfPlacer;
	private Transform 		trsfTarget;
	
	private LANROREX_LifeHandler	lanrorexLifeHandler;
	
	private SphereCollider 	colSphere;
	
	public bool				bTriggerFront;
	public float			fTriggerRadius;
	
	public float			fLookAtSpeed;
	
	public float			fSpotTime;
	private float			fSpottedTime;
	
	private Vector3			vDirBetweenTargetAndTurret;
	
	public AI_Weapon		scrptWeapon = null;
	
	public LANROREX_Particle.eParticles eParticuleDie = LANROREX_Particle.eParticles.Empty;
	public LANROREX_Particle.eParticles eParticuleTakeDamage = LANROREX_Particle.eParticles.Empty;
	
	private int 			iBulletLayer;
	private int				iPlayerLayerMask;
	private int				iEnvironmentLayerMask;
	private int 			iCheckingLayermask;
	
	public string 			sSoundDie;
	public string 			sSoundHit;
	private TWEAK_Sound 	scrptSound;
	
	private bool			bDestroyed;

	// ==========
		
	void Start () 
	{
		if(trsfPlacer == null)
		{
			trsfPlacer = transform;
		}
		
		// A raw layer index, passed to the weapon's Fire calls.
		iBulletLayer				= LayerMask.NameToLayer("BulletEnemy");
		// Masks are bit flags (1 << layer), while iBulletLayer holds a raw layer index handed to the
		// weapon for its bullets.
		iPlayerLayerMask		= 1 << LayerMask.NameToLayer("Player");;
        iEnvironmentLayerMask	= 1 << LayerMask.NameToLayer("Environment");;
        // The raycast mask includes Environment as well as Player, so a wall between the turret
        // and the target is hit first and blocks sight.
        iCheckingLayermask		= iEnvironmentLayerMask | iPlayerLayerMask;
		
		StateMethod = EnterIdle;
		
		scrptSound = gameObject.GetComponent<TWEAK_Sound>();
		if(scrptSound != null)
		{
			scrptSound.CreateSoundInMap(gameObject, sSoundDie);
			scrptSound.CreateSoundInMap(gameObject, sSoundHit);
		}
		
		// The sphere sits on the placer so that it turns with the placer when bTriggerFront
		// offsets it.
		colSphere = trsfPlacer.gameObject.AddComponent<SphereCollider>();
		colSphere.isTrigger = true;
		colSphere.radius 	= fTriggerRadius;

		// Unity sends trigger messages to the GameObject that owns the collider, which may not be
		// this one; the listener forwards them here.
		AI_TriggerEventListener scrptListener = trsfPlacer.gameObject.AddComponent<AI_TriggerEventListener>();
		scrptListener.scrptListener = this;
		
		if(bTriggerFront)
		{	
			// Offsets the sphere along local -y, the side that LookAtTarget treats as facing the
			// target.
			colSphere.center = new Vector3(0.0f, -fTriggerRadius, 0.0f);
			
			Rigidbody rgbBody	= trsfPlacer.gameObject.AddComponent<Rigidbody>();
			rgbBody.isKinematic	= true;
			rgbBody.useGravity	= false;
		}
		
		lanrorexLifeHandler = GetComponent<LANROREX_LifeHandler>();
		// Needs a LANROREX_LifeHandler on the same GameObject; its death event runs Die.
		lanrorexLifeHandler.evtDie += Die;
	}

	void LateUpdate() 
	{
		StateMethod ();
	}

	override public void TakeDamage(int _damage, Vector3 _damagePosition)
	{
		// While the turret is dead (the two-second window), hits play no sound, spawn no particle
		// and cost no life.
		if(!bDestroyed)
		{
			if(scrptSound != null)
				scrptSound.PlaySoundOneShot(sSoundHit);
			
			scrptVariableStore.scrptParticle.CreateParticle(eParticuleTakeDamage, _damagePosition);
		
			lanrorexLifeHandler.LoseLife(_damage);
		}
	}
	
	public void Die(System.Object sender)
	{
		if(scrptSound != null)
			scrptSound.PlaySoundOneShot(sSoundDie);
		
		// Hides every mesh under the turret instead of deactivating it, so the coroutine below can
		// still run.
		foreach(MeshRenderer rdr in gameObject.GetComponentsInChildren<MeshRenderer>())
		{
			rdr.enabled = false;
		}
	
		scrptWeapon.enabled = false;
		
		// Switching to idle, with the fire request and the target dropped, stops following and
		// firing while the turret is dead; it takes the next target entering once back.
		scrptWeapon.Fire(false, iBulletLayer, true);
		trsfTarget = null;
		StateMethod = EnterIdle;
		StateMethod();
		
		bDestroyed = true;

		scrptVariableStore.scrptParticle.CreateParticle(eParticuleDie, transform.position);
		StartCoroutine(DelayDestroy());
	}
	
	IEnumerator DelayDestroy()
	{
		// The turret is back two seconds after death: it takes damage and triggers again and its
		// meshes show.
		yield return new WaitForSeconds(2);
		
		bDestroyed = false;
				
		foreach(MeshRenderer rdr in gameObject.GetComponentsInChildren<MeshRenderer>())
		{
			rdr.enabled = true;
		}
		
		scrptWeapon.enabled = true;
		
		CallBeforeDestroy();
	}
	
	float LookAtTarget()
	{
		if(trsfTarget != null)
		{
			Quaternion rotation 	= Quaternion.LookRotation(trsfTarget.position-trsfPlacer.position, Vector3.forward);
			// Zeroing the x and y components leaves only a rotation about the z axis, so the
			// placer only turns in the XY plane.
			rotation.x = rotation.y = 0;
			
			trsfPlacer.rotation = Quaternion.Slerp(trsfPlacer.rotation, rotation, Time.deltaTime * fLookAtSpeed);
		
			// The angle is 0 when local -y points straight at the target, measured in the XY
			// plane. Follow compares it against 5 degrees.
			return Vector2.Angle(trsfPlacer.up, trsfPlacer.position - trsfTarget.position);
		}
		
		return 0.0f;
	}
	
	private bool IsSeeingPlayer()
	{
		RaycastHit hitRaycast = new RaycastHit();
        // Adds one unit so the ray does not stop just short of the target; the ray starts from the
        // weapon's first bullet position.
        float distanceToTarget = Vector3.Distance(scrptWeapon.trsfBulletPositions[0].position, trsfTarget.position)+ 1.0f;
	
		// True only when the first hit on the Player or Environment layers is Player-tagged.
		if (Physics.Raycast(scrptWeapon.trsfBulletPositions[0].position, trsfTarget.position - scrptWeapon.trsfBulletPositions[0].position, out hitRaycast, distanceToTarget, iCheckingLayermask))
		{
			GameObject entity = hitRaycast.collider.gameObject;
			if(entity.tag == "Player")
			{
				return true;
			}
		}
		
		return false;
	}
	
	// Evenements
	
	public override void TriggerEnter(Collider _col)
	{
		if(!bDestroyed)
		{
			// Cas ou un nouveau joueur arrive
			if(trsfTarget == null)
			{
				// A collider without AI_GameElement leaves trsfTarget null, yet the state still
				// becomes Follow, which does nothing without a target.
				AI_GameElement scrptElement = _col.gameObject.GetComponent<AI_GameElement>();
				if(scrptElement != null)
				{
					trsfTarget = scrptElement.trsfCenter;
				}
				
				fSpottedTime = fSpotTime;
				
				StateMethod = EnterFollow;
			}
		}
	}
	
	public override void TriggerExit(Collider _col) 
	{
		// Only the target leaving ends the follow.
		AI_GameElement scrptElement = _col.gameObject.GetComponent<AI_GameElement>();
		// Matches by trsfCenter, so only the current target's exit resets the timer, stops firing
		// and idles.
		if(!bDestroyed && scrptElement != null && scrptElement.trsfCenter == trsfTarget)
		{
			trsfTarget = null;
			
			fSpottedTime = fSpotTime;
			
			scrptWeapon.Fire(false, iBulletLayer, true);
			
			StateMethod = EnterIdle;
		}
	}
	
	// Fonctions des Ã©tats
	
	private void EnterIdle()
	{
		StateMethod = Idle;
		// Runs the new state at once instead of waiting for the next LateUpdate.
		StateMethod();
	}

	private void Idle()
	{
		// Idle Logic
	}
	
	private void EnterFollow()
	{
		StateMethod = Follow;
		StateMethod();
	}

	private void Follow()
	{
		// Unity's Object-to-bool conversion is false for a null or destroyed target.
		if(trsfTarget && !bDestroyed)
		{
			{
				fSpottedTime -= Time.deltaTime;
				if(fSpottedTime < 0)
				{
					if(IsSeeingPlayer())
					{
						Debug.Log("SEE PLAYER");
						// Turns first, then tests the returned angle. A reading of 4 degrees
						// switches to EnterFire, which runs on the next LateUpdate.
						if(LookAtTarget() <= 5.0f)
						{
							Debug.Log("ENTER FIRE");
							
							StateMethod = EnterFire;
						}
					}
					else
					{
						// Without line of sight the turret still turns toward the target but never
						// starts firing.
						LookAtTarget();
					}
				}
			}
		}
	}
	
	private void EnterFire()
	{
		Debug.Log("SHOOT");
		
		StateMethod = Fire;
		// For AI callers the weapon only stores the fire request; its own state machine then fires
		// and reloads at its enemy fire rate until the request is cleared.
		scrptWeapon.Fire(true, iBulletLayer, true);
		StateMethod();
	}

	private void Fire()
	{
		Debug.Log("SHOOT");

		// A cleared or destroyed target drops the fire request; the state stays Fire.
		if(trsfTarget == null)
		{
			Debug.Log("FIRE");
			scrptWeapon.Fire(false, iBulletLayer, true);
		}
		else
		{
			LookAtTarget();
		}
	}
}

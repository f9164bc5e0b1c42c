using UnityEngine;

/// <summary>
/// Weapon state machine: iState is 1 while ready, 0 while firing or reloading, and -1 once out of
/// ammo.
/// </summary>
public class AI_Weapon : AI_GameElement
{
	// int for the number initial of munition
	public int iInitialNbMunition;
	// int for the number of bullet you firing
	public int iNbMunition;
	// int for the number of fire rate
	public float fFireRate;
	// int for the number of fire rate for the enemy
	public float fFireRateEnemy;
	// Collection of bullet --> One bullet in this array = One bullet 
	public LANROREX_PoolManager.eObjectInPool[] eEnumBullets;
	// Transform of the bullet
	public Transform[] trsfBulletPositions;
	// Script bullet --> Attaching of the Particular Script Bullet
	private AI_Bullet	scrptBullet;
	
	// State of the weapon -->
	public int iKindOfWeapon;
	// Name of the Weapon
	public string sName;

	// Control function
	private delegate void FState();
	private FState StateMethod;

	//Is a burst weapon ?
	public bool				bBurstWeapon;
	
	private float			fLastShootTime;
	public float fLockTimer	= 0.2f;
	// check if is triggered --> Can be trigger create a bullet --> Add force --> Reset
	private bool			bHasToFire;
	private bool			bIsTriggerReleased = true;
	// Number of bullet
	private float			iNbBullet;
	// StateMachine
	private int				iState;
	// Layer bullet setting
	private int 			iLayerBullet;
	// timer timing fire rate
	private float			fTimerFirerate;
	// Current fire rate
	private float 			fCurFireRate;
	private Transform		trsfAim;
	
	// Use this for initialization
	void Start()
	{
		iInitialNbMunition	= iNbMunition;
		iNbBullet 			= eEnumBullets.Length;
		iState 				= 1;

		StateMethod 		= EnterSpawn;
	}
	
	public void PickWeapon(Transform _trsfAim)
	{
		trsfAim = _trsfAim;
	}
	
	public override void Reset()
	{
		collider.enabled 	= true;
		iNbMunition 		= iInitialNbMunition;
		iState 				= 1;
		
		StateMethod 		= EnterSpawn;
	}

	// Destruction
	protected override void CallBeforeDestroy()
	{
		// The weapon is moved 50 units back along z before the base teardown.
		transform.Translate(new Vector3(0.0f,0.0f,-50.0f));
		iNbMunition = iInitialNbMunition;
		base.CallBeforeDestroy();
		bHasToFire = false;
		StateMethod = EnterCanFire;
	}

	/// <summary>
	/// Returns iState. For players, an automatic weapon fires once per press, no sooner than
	/// fLockTimer after the last shot; a burst weapon and AI just hold the fire request.
	/// </summary>
	public int Fire(bool _b, int _iLayer, bool _isAI = true)
	{
		if(!_isAI)
		{
			if(_b && Time.time - fLastShootTime < fLockTimer)
				return 0;

			// Si arme automatique
			if(!bBurstWeapon)
			{
				if(_b)
				{
					// Si le joueur a relache le bouton puis reappuye
					if(bIsTriggerReleased)
					{
						bIsTriggerReleased = false;
						fLastShootTime = Time.time;
						FireOnce(_iLayer);
					}
					else
					{
						return 0;
					}
				}
				else
				{
					bIsTriggerReleased = true;
				}
			}
			else
			{
				bHasToFire = _b;
			}
		}
		else
		{
			bHasToFire = _b;
		}
            
		iLayerBullet = _iLayer;

        // Layer 20 selects the enemy fire rate.
        if (_iLayer == AI_Bullet.L_BULLET_ENEMY) fCurFireRate = fFireRateEnemy;
		else fCurFireRate = fFireRate;
        
		return iState;
	}

	public int FireOnce(int _iLayer)
	{
		iLayerBullet = _iLayer;
        
        if (_iLayer == AI_Bullet.L_BULLET_ENEMY) fCurFireRate = fFireRateEnemy;
		else fCurFireRate = fFireRate;
        
		// Fires immediately, outside the state machine, when it is ready to fire (not reloading
		// nor out of ammo), then clears the request so the next LateUpdate does not fire again.
		if (iState == 1 && iNbMunition != 0)
		{
			bHasToFire = true;
			
			Firing();
			
			bHasToFire = false;
		}
		
		return iState;
	}

	void LateUpdate()
	{
		StateMethod();
	}

	//Spawn
	private void EnterSpawn()
	{
		StateMethod = Spawn;
	}

	private void Spawn()
	{
		StateMethod = EnterCanFire;
	}

	//Idle
	private void EnterIdle()
	{
		iState = -1;
		
		StateMethod = Idle;
		StateMethod();
	}

	private void Idle()
	{
		
	}


	//Reload
	private void EnterReload()
	{
		iState = 0;
		
		fTimerFirerate = 0.0f;
		
		StateMethod = Reload;
		StateMethod();
	}

	private void Reload()
	{
		fTimerFirerate += Time.deltaTime;
		if (fTimerFirerate >= fCurFireRate)
		{
			fTimerFirerate = 0.0f;
			StateMethod = EnterCanFire;
			StateMethod();
		}
	}


	//CanFire
	private void EnterCanFire()
	{
		iState = 1;
		
		StateMethod = CanFire;
		StateMethod();
	}

	private void CanFire()
	{
		if (bHasToFire)
		{
			// A negative munition count means unlimited ammo; 0 blocks firing.
			if (iNbMunition > 0 || iNbMunition <= -1)
				StateMethod = EnterFiring;
		}
	}


	//Fire
	private void EnterFiring()
	{
		iState = 0;
		
		StateMethod = Firing;
		StateMethod();
	}

	private void Firing()
	{
		// Unlimited (negative) ammo is never decremented.
		if (iNbMunition > 0)
			iNbMunition--;

		// parcours du tableau de bullet
		for (int i = 0; i < iNbBullet; i++)
		{
			scrptBullet = (AI_Bullet) scrptPoolManager.GetObject(eEnumBullets[i]);
                
			// pour chaque bullet,on la positionne suivant les bullets Position qui est propre a chaque bullet.
			scrptBullet.transform.position = trsfBulletPositions[i].position;
			
			// Only the first bullet follows the picked-up aim transform; the others keep their
			// muzzle rotation.
			if(i == 0 && trsfAim != null)
			{
				scrptBullet.transform.rotation = trsfAim.rotation;
			}
			else
			{
				scrptBullet.transform.rotation = trsfBulletPositions[i].rotation;
			}
			
			scrptBullet.gameObject.SetActiveRecursively (true);
			
			// Velocity setting --> fire
			scrptBullet.Fire(iLayerBullet, trsfCenter);	
		}
		// Ammo left, or unlimited, leads to the reload wait of fCurFireRate; exactly 0 leads to
		// idle.
		if (iNbMunition != 0)
		{
			StateMethod = EnterReload;
			StateMethod();
		}
		else
		{
			StateMethod = EnterIdle;
			StateMethod();
		}
	}

	public void Destroy()
	{
		CallBeforeDestroy();			
	}
	
	// Get 
	public int KindOfWeapon
	{
		get { return iKindOfWeapon; }
	}
	
	public string Name
	{
		get { return sName; }
	}
}

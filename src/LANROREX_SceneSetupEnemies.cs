#pragma warning disable 11001

using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using ePool = LANROREX_PoolManager.eObjectInPool;

/// <summary>
/// The enemy side of the levels: the pool's enemy prefabs, the enemies of the normal levels and the boss
/// arenas, with what a level script would connect (alarm to spawner, prop to door, arena entry to boss).
/// Bipeds start facing right, their front: AI_BipedController turns them from there.
/// </summary>
public static partial class LANROREX_SceneSetup
{
	//---------------------------------------------------------------------------------
	//	Pool prefabs
	//---------------------------------------------------------------------------------
	static AI_GameElement EnemyPoolPrefab(ePool _eObject)
	{
		string sName = _eObject.ToString();
		switch (_eObject)
		{
			case ePool.IABIG: return Enemy<AI_Big>(Body(Prefab(sName)), 2.4f, 6, ePool.SULFATEUSE).GetComponent<AI_Biped>();
			case ePool.TURRET1: return Turret(Body(Prefab(sName)));
			case ePool.SULFATEUSE: return Weapon(Prefab(sName), 1, ePool.BULLETFIREBIG);
			case ePool.TROOPGUNBULLETGREENLASER: return Weapon(Prefab(sName), 0, ePool.BULLETGREENLASER);
			case ePool.TROOPRIFLEBULLETLIGHTNING: return Weapon(Prefab(sName), 1, ePool.BULLETLIGHTNING);
			case ePool.BULLETGREENLASER:
			case ePool.BULLETLIGHTNING:
			case ePool.BULLETLASER: return Bullet(sName, 1, 10f, false);
			case ePool.BULLETFIREBIG: return Bullet(sName, 2, 8f, false);
			case ePool.BULLETGREELASERBIG: return Bullet(sName, 1, 4f, false);
			case ePool.BULLETROCKET: return Bullet(sName, 1, 8f, true);
			default: return null;
		}
	}

	//---------------------------------------------------------------------------------
	//	Normal levels (x from 40 to 90, ground at y = 0)
	//---------------------------------------------------------------------------------
	static void LevelEnemies(string _sSceneName, LANROREX_VariableStore _store)
	{
		if (_sSceneName == "Level1")
		{
			// An overhang to crouch under: it hides the player from the troop until he comes out
			GameObject goOverhang = Shown("Overhang", null, new Vector3(44.5f, 2.65f, 0f));
			goOverhang.layer = LayerMask.NameToLayer("Environment");
			goOverhang.AddComponent<BoxCollider>().size = new Vector3(5f, 2.7f, 4f);

			AI_Ennemy2 scrptEnnemy2 = Enemy<AI_Ennemy2>(Shown("Ennemy2", null, new Vector3(64f, 0f, 0f)), 1.8f, 3, ePool.TROOPRIFLEBULLETLIGHTNING);
			scrptEnnemy2.fMinTimeCrouched = scrptEnnemy2.fMinTimeStandUp = 1f;
			Obj("Troop", null).AddComponent<LANROREX_IATroopManager>().IAGroup = new List<AI_Ennemy> {
				Enemy<AI_Ennemy>(Shown("Ennemy", null, new Vector3(56f, 0f, 0f)), 1.8f, 3, ePool.TROOPGUNBULLETGREENLASER), scrptEnnemy2 };

			Enemy<AI_Big>(Shown("Big", null, new Vector3(80f, 0f, 0f)), 2.4f, 6, ePool.SULFATEUSE);
		}
		else if (_sSceneName == "Level1_2")
		{
			// A crate blocks the way; destroying it opens the door behind, which closes again once passed
			GameObject goCrate = Shown("Crate", null, new Vector3(44f, 1f, 0f));
			goCrate.layer = AI_Enemy.L_ENEMY;
			goCrate.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2f, 2f);
			AI_Destroyable scrptCrate = goCrate.AddComponent<AI_Destroyable>();
			scrptCrate.iInitialLife = 3;
			scrptCrate.objectDestroyed = Door("DoorManual", 47f, false).OpenDoor;

			Door("DoorAuto", 60f, true);

			Turret(Shown("Turret", null, new Vector3(70f, 5f, 0f)));

			// The camera's alarm brings a big one in from the background
			GameObject goSecurityCamera = Shown("SecurityCamera", null, new Vector3(82f, 5f, 0f));
			goSecurityCamera.layer = LayerMask.NameToLayer("Player");		// its detection sphere lets the player's bullets through
			goSecurityCamera.transform.rotation = Quaternion.LookRotation(new Vector3(-1f, -1f, 0f), Vector3.forward);	// sweeps around z
			AI_SecurityCamera scrptCamera = goSecurityCamera.AddComponent<AI_SecurityCamera>();
			scrptCamera.fTriggerRadius = 6f;
			scrptCamera.fAngleDetection = 20f;
			scrptCamera.iSweepRange = 60;
			scrptCamera.fSweepSpeed = 20f;
			scrptCamera.fLookAtSpeed = 4f;
			scrptCamera.fSpotTime = 1f;
			TWEAK_Spawner scrptSpawner = Obj("Spawner", null, new Vector3(89f, 0f, 1f)).AddComponent<TWEAK_Spawner>();
			scrptSpawner.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			scrptSpawner.eEnumObjects = ePool.IABIG;
			scrptSpawner.bDestroyAfterActivation = true;
			scrptCamera.triggerActivated = scrptSpawner.SpawnObject;
		}
	}

	//---------------------------------------------------------------------------------
	//	Boss levels (player at x = 0, arena from x = 10)
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The boss's hitable zones stand one behind the other along the player's line of fire: the player walks
	/// through each (they are triggers) to reach the next, the secondary ones first, then the main one.
	/// </summary>
	static void BossLevel(string _sSceneName, LANROREX_VariableStore _store)
	{
		// The bosses' sounds join the level's sound table
		List<AudioClip> lSounds = new List<AudioClip>(_store.scrptSound.acSounds);
		foreach (string s in "boss_step,boss_land,boss_head,boss_jack_left,boss_jack_right,boss_jump,boss_death,boss_death_final,plane_takeoff,plane_flying,planepass".Split(','))
			lSounds.Add(Sound(s, 1f));
		_store.scrptSound.acSounds = lSounds.ToArray();
		AI_Boss scrptBoss = _sSceneName == "Level2 - Boss" ? FlyingBosses() : WalkingBoss();

		// The fight starts when the player enters the arena
		TWEAK_Trigger scrptEntry = Zone(Obj("ArenaEntry", null, new Vector3(10f, 2f, 0f)), new Vector3(1f, 4f, 4f)).AddComponent<TWEAK_Trigger>();
		scrptEntry.bDestroyAfterActivation = true;
		scrptEntry.triggerActivated = scrptBoss.StartBoss;
		scrptEntry.triggerActivated += _store.scrptMusicManager.SetMusicBattle;
	}

	static AI_Boss WalkingBoss()
	{
		GameObject goBoss = Shown("Boss1", null, new Vector3(30f, 0f, 0f));
		Transform trsfBoss = goBoss.transform;
		Animation anim = goBoss.AddComponent<Animation>();
		BossClip(anim, "intro", 2f, "0.2 Jump, 1 AllLegs, 1.2 MoveHead");
		BossClip(anim, "walk", 3f, "0 StartWalk 10, 0.5 Leg1L, 0.7 Leg1R, 0.9 Leg2L, 1.1 Leg2R, 1.3 Leg3L, 1.5 Leg3R, 2.8 StopWalk");
		BossClip(anim, "attack", 2f, "0.2 VerrinLeft, 0.4 VerrinRight, 1 ShootRocketAll");
		BossClip(anim, "salvo", 3f, "0.2 PauseAnimation 0.5, 0.5 Shoot1L, 0.7 Shoot1R, 0.9 Shoot2L, 1.1 Shoot2R, 1.3 Shoot3L, 1.5 Shoot3R, 2 ShootRandom 3");

		goBoss.AddComponent<TWEAK_Sound>();
		TWEAK_Boss1_3Event scrptEvent = goBoss.AddComponent<TWEAK_Boss1_3Event>();
		scrptEvent.sSoundsFootStep = new string[] { "boss_step" };
		scrptEvent.sSoundLand = "boss_land";
		scrptEvent.sSoundMoveHead = "boss_head";
		scrptEvent.sSoundVerrinLeft = "boss_jack_left";
		scrptEvent.sSoundVerrinRight = "boss_jack_right";
		scrptEvent.sSoundJump = "boss_jump";
		scrptEvent.eParticleStep = scrptEvent.eParticleLand = LANROREX_Particle.eParticles.BossFootStep;
		// Six launchers at the front, aiming down at the ground before the boss
		AI_Weapon[] a_scrptWeapons = new AI_Weapon[6];
		Transform[] a_trsfLegs = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			a_scrptWeapons[i] = BossWeapon(trsfBoss, new Vector3(-9f, 2.4f + 0.3f * i, 0f), 20f, ePool.BULLETROCKET);
			a_trsfLegs[i] = Obj("Leg" + i, trsfBoss, new Vector3(-6f + 2.4f * i, 0.2f, 0f)).transform;
		}
		scrptEvent.scrptWeapon1 = a_scrptWeapons[0];
		scrptEvent.scrptWeapon2 = a_scrptWeapons[1];
		scrptEvent.scrptWeapon3 = a_scrptWeapons[2];
		scrptEvent.scrptWeapon4 = a_scrptWeapons[3];
		scrptEvent.scrptWeapon5 = a_scrptWeapons[4];
		scrptEvent.scrptWeapon6 = a_scrptWeapons[5];
		scrptEvent.trsfLeg1L = a_trsfLegs[0];
		scrptEvent.trsfLeg1R = a_trsfLegs[1];
		scrptEvent.trsfLeg2L = a_trsfLegs[2];
		scrptEvent.trsfLeg2R = a_trsfLegs[3];
		scrptEvent.trsfLeg3L = a_trsfLegs[4];
		scrptEvent.trsfLeg3R = a_trsfLegs[5];

		HitZone(trsfBoss, new Vector3(-1f, 4f, 0f));
		HitableZone(trsfBoss, "PodFront", new Vector3(-8f, 1.2f, 0f), false);
		HitableZone(trsfBoss, "PodBack", new Vector3(-3f, 1.2f, 0f), false);
		HitableZone(trsfBoss, "Core", new Vector3(2f, 1.2f, 0f), true);

		TWEAK_BossExplode scrptExplode = goBoss.AddComponent<TWEAK_BossExplode>();
		scrptExplode.eParticleBossDeath = LANROREX_Particle.eParticles.BossExplosion;
		scrptExplode.eParticleBossDeathFinal = LANROREX_Particle.eParticles.BossExplosionFinal;
		scrptExplode.trsfExplodes = a_trsfLegs;
		scrptExplode.sSoundBossDeath = "boss_death";
		scrptExplode.sSoundBossDeathFinal = "boss_death_final";

		AI_Boss scrptBoss = goBoss.AddComponent<AI_Boss>();
		scrptBoss.aiBossAnim = new AI_BossAnim[] { BossAnim(true, "intro", null), BossAnim(false, "walk", null),
			BossAnim(false, "attack", null), BossAnim(false, "salvo", null) };
		return scrptBoss;
	}

	/// <summary>
	/// Three planes flying low: the leader (TWEAK_Boss2_1Event) holds the AI_Boss, its two wingmen
	/// (TWEAK_Boss2_2Event, TWEAK_Boss2_3Event) play their own clips of the same names alongside it. Their guns,
	/// under them, fire level just above the ground, below the zones of the planes ahead, at the player's feet.
	/// </summary>
	static AI_Boss FlyingBosses()
	{
		GameObject goBoss = Shown("Boss2_1", null, new Vector3(32f, 1.2f, 0f));
		Transform trsfBoss = goBoss.transform;
		Animation anim = goBoss.AddComponent<Animation>();
		BossClip(anim, "takeoff", 2f, "0.1 TakeOff, 1 LaunchStationnaryFlight");
		BossClip(anim, "strafe", 3f, "0.1 Accelerate, 0.5 MainFire, 1.5 StopMainFire, 1.8 SecondFire, 2.6 StopSecondFire");
		BossClip(anim, "dive", 3f, "0.5 PauseAnimation 0.5, 1 MainFire, 2 StopMainFire");
		BossClip(anim, "dive2", 3f, "0.5 Accelerate, 1 SecondFire, 2 StopSecondFire");
		BossClip(anim, "explode", 3f, "");
		goBoss.AddComponent<TWEAK_Sound>();
		TWEAK_Boss2_1Event scrptEvent1 = goBoss.AddComponent<TWEAK_Boss2_1Event>();
		scrptEvent1.sSoundTakeOff = "plane_takeoff";
		scrptEvent1.sSoundFlying = "plane_flying";
		scrptEvent1.scrptWeapon1 = BossWeapon(trsfBoss, new Vector3(-1f, -1f, 0.5f), 0f, ePool.BULLETGREELASERBIG);
		scrptEvent1.scrptWeapon2 = BossWeapon(trsfBoss, new Vector3(-1f, -1f, -0.5f), 0f, ePool.BULLETGREELASERBIG);
		HitZone(trsfBoss, new Vector3(0f, 2.5f, 0f));
		HitableZone(trsfBoss, "Cockpit", Vector3.zero, true);

		GameObject goWingman2 = Shown("Boss2_2", trsfBoss, new Vector3(-6f, 0f, 0f));
		anim = goWingman2.AddComponent<Animation>();
		BossClip(anim, "strafe", 3f, "0.1 HedgehoppingStart, 0.3 FlySlowly, 0.5 StartWeapon1, 1.5 StopWeapon1, 1.7 LaunchStationnaryFlight, 1.8 PushEngine, 2 StartWeapon2, 2.6 StopWeapon2");
		BossClip(anim, "dive2", 3f, "0.5 DiveAttackFall, 1.8 DiveAttackRise, 2.8 FallDown, 2.9 Crash");
		goWingman2.AddComponent<TWEAK_Sound>();
		TWEAK_Boss2_2Event scrptEvent2 = goWingman2.AddComponent<TWEAK_Boss2_2Event>();
		scrptEvent2.scrptWeapon1 = BossWeapon(goWingman2.transform, new Vector3(-1f, -1f, 0.5f), 0f, ePool.BULLETGREELASERBIG);
		scrptEvent2.scrptWeapon2 = BossWeapon(goWingman2.transform, new Vector3(-1f, -1f, -0.5f), 0f, ePool.BULLETGREELASERBIG);
		HitableZone(goWingman2.transform, "Engine2", Vector3.zero, false);

		GameObject goWingman3 = Shown("Boss2_3", trsfBoss, new Vector3(-12f, 0f, 0f));
		anim = goWingman3.AddComponent<Animation>();
		BossClip(anim, "takeoff", 2f, "0.1 TakeOff, 1 LaunchStationnaryFlight, 1.5 HedgehoppingStart");
		BossClip(anim, "dive", 3f, "0.3 FlySlowly, 0.5 DiveAttackFall, 0.8 StartWeapon1, 1.5 StopWeapon1, 1.8 DiveAttackRise, 2 StartWeapon2, 2.5 StopWeapon2, 2.7 PushEngine, 2.8 FallDown, 2.9 Crash");
		goWingman3.AddComponent<TWEAK_Sound>();
		TWEAK_Boss2_3Event scrptEvent3 = goWingman3.AddComponent<TWEAK_Boss2_3Event>();
		scrptEvent3.sSoundTakeOff = "plane_takeoff";
		scrptEvent3.sSoundFlying = "plane_flying";
		scrptEvent3.scrptWeapon1 = BossWeapon(goWingman3.transform, new Vector3(-1f, -1f, 0.5f), 0f, ePool.BULLETGREELASERBIG);
		scrptEvent3.scrptWeapon2 = BossWeapon(goWingman3.transform, new Vector3(-1f, -1f, -0.5f), 0f, ePool.BULLETGREELASERBIG);
		HitableZone(goWingman3.transform, "Engine3", Vector3.zero, false);

		TWEAK_FlyingBossExplode scrptExplode = goBoss.AddComponent<TWEAK_FlyingBossExplode>();
		scrptExplode.animExplode = "explode";
		scrptExplode.trsfPointToGround = trsfBoss;
		scrptExplode.tweakBossEvent = scrptEvent1;
		scrptExplode.eParticleBossDeath = LANROREX_Particle.eParticles.BossExplosion;
		scrptExplode.eParticleBossDeathFinal = LANROREX_Particle.eParticles.BossExplosionFinal;
		scrptExplode.eParticleSmokeOnBoss = LANROREX_Particle.eParticles.BossSmoke;
		scrptExplode.trsfExplodes = new Transform[] { trsfBoss };
		scrptExplode.sSoundBossDeath = "boss_death";
		scrptExplode.sSoundBossDeathFinal = "boss_death_final";

		AI_Boss scrptBoss = goBoss.AddComponent<AI_Boss>();
		scrptBoss.aiBossAnim = new AI_BossAnim[] { BossAnim(true, "takeoff", goWingman3.transform),
			BossAnim(false, "strafe", goWingman2.transform), BossAnim(false, "dive", goWingman3.transform),
			BossAnim(false, "dive2", goWingman2.transform) };
		return scrptBoss;
	}

	//---------------------------------------------------------------------------------
	//	Building blocks
	//---------------------------------------------------------------------------------
	/// <summary>A renderer with a blank material on the object (for prefabs, which Shown can't make).</summary>
	static GameObject Body(GameObject _go)
	{
		_go.AddComponent<MeshRenderer>().sharedMaterial = new Material(_go.name);
		return _go;
	}

	/// <summary>
	/// An enemy biped of that height, facing right: tagged "Troop" on the Enemy layer (the player's melee
	/// sphere looks for that), its check points, lives, the weapon it takes from the pool, silent sounds
	/// and the clips it plays.
	/// </summary>
	static T Enemy<T>(GameObject _go, float _fHeight, int _iLifes, ePool _eWeapon) where T : AI_Ennemy
	{
		Transform trsf = _go.transform;
		_go.tag = "Troop";
		_go.layer = AI_Enemy.L_ENEMY;
		CharacterController cc = _go.AddComponent<CharacterController>();
		cc.height = _fHeight;
		cc.radius = _fHeight / 4.5f;
		cc.center = new Vector3(0f, _fHeight / 2f, 0f);

		AI_Biped scrptBiped = _go.AddComponent<AI_Biped>();
		scrptBiped.trPointToGroundCenter = scrptBiped.trPointToGroundBack = scrptBiped.trPointToGroundFront =
			Obj("Feet", trsf, new Vector3(0f, 0.1f, 0f)).transform;
		scrptBiped.trShoulders = scrptBiped.trPointToTopBack = scrptBiped.trPointToTopFront =
			Obj("Head", trsf, new Vector3(0f, _fHeight * 0.8f, 0f)).transform;
		LANROREX_BipedLifeHandler scrptLife = _go.AddComponent<LANROREX_BipedLifeHandler>();
		scrptLife.iMaxLifes = scrptLife.iRemainingLifes = _iLifes;
		LANROREX_WeaponManager scrptWeapons = _go.AddComponent<LANROREX_WeaponManager>();
		scrptWeapons.trRightArm = scrptWeapons.trDummy = Obj("Arm", trsf, new Vector3(0f, _fHeight * 0.65f, 0.3f)).transform;
		_go.AddComponent<TWEAK_Sound>();
		TWEAK_SoundCharacter scrptSounds = _go.AddComponent<TWEAK_SoundCharacter>();
		scrptSounds.sSoundsFootStep = scrptSounds.sSoundsFootStepCrouch = new string[0];
		scrptSounds.sSoundJump = scrptSounds.sSoundLand = scrptSounds.sSoundHurt = scrptSounds.sSoundRoulade = scrptSounds.sSoundClimb =
			scrptSounds.sSoundDeath = scrptSounds.sSoundDeathFlesh = scrptSounds.sSoundCAC = scrptSounds.sSoundBigWeapon = "";

		Animation anim = _go.AddComponent<Animation>();
		foreach (string s in "idle,idle&gunidle,idle&rifleidle,walk,walk&gun,walk&rifle,run,run&gun,run&rifle,idle crouch,crouch&gunidle,crouch&rifleidle,walk crouch,walkcrouch&gun,walkcrouch&rifle".Split(','))
			anim.AddClip(Clip(s, 1f, WrapMode.Loop), s);
		// The firing overlays, the hit, the deaths, the big one's strike and wind-up end by themselves
		foreach (string s in "idle&gun,idle&rifle,crouch&gun,crouch&rifle,hit,death1,death2,death3,cac,start shoot".Split(','))
			anim.AddClip(Clip(s, 0.5f, WrapMode.Once), s);

		T scrptAI = _go.AddComponent<T>();
		scrptAI.trPointHoleCheck = Obj("HoleCheck", trsf, new Vector3(0f, 0.5f, 0.8f)).transform;
		scrptAI.trPointCheckSide = Obj("SideCheck", trsf, new Vector3(0f, 1f, 0.5f)).transform;
		scrptAI.trPointCheckPlayer = Obj("Eyes", trsf, new Vector3(0f, _fHeight * 0.8f, 0.3f)).transform;
		scrptAI.fMinDistanceToPlayer = 10f;
		scrptAI.fTimeBetweenRaycasts = 0.5f;
		scrptAI.fMaxWalkingTime = scrptAI.fTimeStopped = 2f;
		scrptAI.fTimeByBurst = scrptAI.fTimeBetweenBursts = 1f;
		scrptAI.defaultWeapon = _eWeapon;
		// Turned once its points are in place (new children keep their world rotation)
		trsf.rotation = Quaternion.Euler(0f, 90f, 0f);
		return scrptAI;
	}

	/// <summary>A weapon with one muzzle half a unit ahead, unlimited ammo, firing that bullet of the pool.</summary>
	static AI_Weapon Weapon(GameObject _go, int _iKind, ePool _eBullet)
	{
		AI_Weapon scrptWeapon = _go.AddComponent<AI_Weapon>();
		scrptWeapon.iKindOfWeapon = _iKind;
		scrptWeapon.sName = _go.name;
		scrptWeapon.iNbMunition = -1;
		scrptWeapon.fFireRate = scrptWeapon.fFireRateEnemy = 0.3f;
		scrptWeapon.eEnumBullets = new ePool[] { _eBullet };
		scrptWeapon.trsfBulletPositions = new Transform[] { Obj("Muzzle", _go.transform, new Vector3(0f, 0f, 0.5f)).transform };
		scrptWeapon.trsfBulletPositions[0].localRotation = Quaternion.identity;	// aims where the weapon aims
		return scrptWeapon;
	}

	/// <summary>A boss weapon aiming left, that many degrees down.</summary>
	static AI_Weapon BossWeapon(Transform _trsfBoss, Vector3 _v3Pos, float _fAngleDown, ePool _eBullet)
	{
		GameObject go = Obj("Launcher", _trsfBoss, _v3Pos);
		go.transform.rotation = Quaternion.Euler(_fAngleDown, -90f, 0f);
		return Weapon(go, 1, _eBullet);
	}

	/// <summary>A pooled bullet: a small moving trigger that the weapon puts on its shooter's bullet layer.</summary>
	static AI_Bullet Bullet(string _sName, int _iDamage, float _fSpeed, bool _bZoneEffect)
	{
		GameObject go = Body(Prefab(_sName));
		SphereCollider col = go.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = 0.15f;
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<TWEAK_Sound>();
		AI_Bullet scrptBullet = go.AddComponent<AI_Bullet>();
		scrptBullet.fSpeed = scrptBullet.fEnemySpeed = _fSpeed;
		scrptBullet.iDamage = _iDamage;
		scrptBullet.bZoneEffect = _bZoneEffect;
		scrptBullet.sSoundExplosionStart = scrptBullet.sSoundExplosionEnvironnement = "";
		return scrptBullet;
	}

	/// <summary>
	/// A turret hanging from above: a body the player's bullets hit, and a rotating part with its gun pointing down
	/// its -up axis, which it turns to the target (on the Player layer, as the security camera: its detection sphere,
	/// added there, lets the player's bullets through).
	/// </summary>
	static AI_Turret1 Turret(GameObject _go)
	{
		_go.layer = AI_Enemy.L_ENEMY;
		BoxCollider colBody = _go.AddComponent<BoxCollider>();
		colBody.size = new Vector3(1f, 2f, 1f);
		colBody.center = new Vector3(0f, -0.5f, 0f);	// down to the gun, where a jumping player's shots reach
		_go.AddComponent<TWEAK_Sound>();
		_go.AddComponent<LANROREX_LifeHandler>().iRemainingLifes = 3;
		AI_Turret1 scrptTurret = _go.AddComponent<AI_Turret1>();
		scrptTurret.fTriggerRadius = 6f;
		scrptTurret.fLookAtSpeed = 4f;
		scrptTurret.fSpotTime = 0.5f;
		scrptTurret.sSoundDie = scrptTurret.sSoundHit = "";
		scrptTurret.trsfPlacer = Obj("Placer", _go.transform).transform;
		scrptTurret.trsfPlacer.gameObject.layer = LayerMask.NameToLayer("Player");
		GameObject goGun = Obj("Gun", scrptTurret.trsfPlacer, new Vector3(0f, -0.5f, 0f));
		goGun.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		scrptTurret.scrptWeapon = Weapon(goGun, 0, ePool.BULLETLASER);
		return scrptTurret;
	}

	/// <summary>A door with its trigger sphere and open/close clips (on the Player layer: bullets don't close it).</summary>
	static AI_Door Door(string _sName, float _fX, bool _bAutomatic)
	{
		GameObject go = Shown(_sName, null, new Vector3(_fX, 1f, 0f));
		go.layer = LayerMask.NameToLayer("Player");
		SphereCollider col = go.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = 2.9f;
		Animation anim = go.AddComponent<Animation>();
		anim.AddClip(Clip("open", 0.5f, WrapMode.ClampForever), "open");
		anim.AddClip(Clip("close", 0.5f, WrapMode.ClampForever), "close");
		AI_Door scrptDoor = go.AddComponent<AI_Door>();
		scrptDoor.bIsAutomaticDoor = _bAutomatic;
		return scrptDoor;
	}

	/// <summary>
	/// A boss clip that ends by itself, with its events given as "time function [parameter], ...".
	/// </summary>
	static void BossClip(Animation _anim, string _sName, float _fLength, string _sEvents)
	{
		AnimationClip clip = Clip(_sName, _fLength, WrapMode.Once);
		foreach (string sEvent in _sEvents.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] a_s = sEvent.Trim().Split(' ');
			float fParam = a_s.Length > 2 ? float.Parse(a_s[2], CultureInfo.InvariantCulture) : 0f;
			clip.AddEvent(new AnimationEvent { time = float.Parse(a_s[0], CultureInfo.InvariantCulture), functionName = a_s[1],
				intParameter = (int)fParam, floatParameter = fParam });
		}
		_anim.AddClip(clip, _sName);
	}

	static AI_BossAnim BossAnim(bool _bPlayOneTime, string _sAnim, Transform _trsfAdditionnal)
	{
		return new AI_BossAnim { tsAnims = new string[] { _sAnim }, bPlayOneTime = _bPlayOneTime,
			trsfAdditionnalObject = new Transform[] { _trsfAdditionnal } };
	}

	/// <summary>A trigger of the boss that hurts the player touching it (up high: only a jump reaches it).</summary>
	static void HitZone(Transform _trsfBoss, Vector3 _v3Pos)
	{
		GameObject go = Obj("HitZone", _trsfBoss, _v3Pos);
		go.layer = AI_Enemy.L_ENEMY;
		BoxCollider col = go.AddComponent<BoxCollider>();
		col.isTrigger = true;
		col.size = new Vector3(3f, 1f, 2f);
		go.AddComponent<AI_HitZone>().iDamage = 1;
	}

	/// <summary>A part of the boss the player's bullets break, at their height.</summary>
	static void HitableZone(Transform _trsfBoss, string _sName, Vector3 _v3Pos, bool _bMain)
	{
		GameObject go = Shown(_sName, _trsfBoss, _v3Pos);
		go.layer = AI_Enemy.L_HITZONE;
		BoxCollider col = go.AddComponent<BoxCollider>();
		col.isTrigger = true;
		col.size = new Vector3(1f, 1.6f, 2f);
		AI_HitableZone scrptZone = go.AddComponent<AI_HitableZone>();
		scrptZone.bIsMainHitable = _bMain;
		scrptZone.iInitialLife = _bMain ? 8 : 5;
	}
}

#pragma warning disable 11001

using UnityEngine;
using System.Collections.Generic;
using ePool = LANROREX_PoolManager.eObjectInPool;

/// <summary>
/// What every level holds: the game and its screens, input, camera, the player, the pool and the services,
/// with the level script's glue (data loaded at the start, achievements checked and data saved when the end
/// screen is left). Then the content of the normal levels, laid out along x, the 2.5D axis, ground at y = 0.
/// Triggers stand on the Player layer: the player's body enters them, his bullets and melee sphere pass.
/// </summary>
public static partial class LANROREX_SceneSetup
{
	static readonly Vector3 v3CameraOffset = new Vector3(0f, 2.5f, -12f);
	static readonly Vector3 v3Zone = new Vector3(1f, 1.4f, 4f);		// a zone at y 1.3 spans 0.6 to 2: the body, not the feet
	static readonly Vector3 v3Item = new Vector3(1f, 1f, 4f);

	//---------------------------------------------------------------------------------
	//	What every level holds
	//---------------------------------------------------------------------------------
	static void Level(string _sSceneName)
	{
		LANROREX_VariableStore store = Services("MusicWorld");
		store.scrptSound.acSounds = System.Array.ConvertAll(("_default,jump,land,hurt,roll,climb,death,death_flesh,cac,big_weapon,"
			+ "step1,step2,step_crouch,player_respawn,checkpoint_taken").Split(','), s => Sound(s, 0.5f));
		store.scrptDataManager.LoadAllDatas();

		GameObject goGame = Obj("Game", null);
		store.scrptGame = goGame.AddComponent<LANROREX_Game>();
		AddGameScreens(goGame);
		store.scrptInput = Obj("Input", null).AddComponent<LANROREX_Input>();
		// Leaving the end screen ends the level (a boss ends it without the end trigger): its kills join the saved count
		GUI_EndLevel scrptEndLevel = goGame.GetComponent<GUI_EndLevel>();
		ButtonHandler dlgLevelEnded = _sender => { store.scrptLocalSaving.AddProgressToData("EnemiesKilled", store.scrptStat.GetEnemiesKilledNumber());
			store.scrptDataManager.CheckAchievements(); store.scrptDataManager.SaveAllDatas(); };
		scrptEndLevel.evtBtnNextLevel += dlgLevelEnded;
		scrptEndLevel.evtBtnRetry += dlgLevelEnded;
		scrptEndLevel.evtBtnMenu += dlgLevelEnded;

		store.scrptStat = Obj("Stats", null).AddComponent<LANROREX_StatManager>();
		store.scrptCheckpoint = Obj("Checkpoints", null).AddComponent<LANROREX_CheckpointManager>();
		Transform trsfSecrets = Obj("Secrets", null).AddComponent<LANROREX_SecretManager>().transform;
		Obj("Network", null).AddComponent<LANROREX_Network>().scrptStatManager = store.scrptStat;

		// The pool, in eObjectInPool order: the rifle the ammo gives, the rest from the enemy side
		LANROREX_PoolManager pool = Obj("Pool", null).AddComponent<LANROREX_PoolManager>();
		string[] a_sPool = System.Enum.GetNames(typeof(ePool));
		pool.tObjects = new AI_GameElement[a_sPool.Length];
		pool.tiNbObjectInPool = new int[a_sPool.Length];
		for (int i = 0; i < a_sPool.Length; i++)
		{
			pool.tObjects[i] = (ePool)i == ePool.RIFLEBULLETGREENLASER ? Rifle(Zone(Body(Prefab("Rifle")), v3Item), 10) : EnemyPoolPrefab((ePool)i);
			pool.tiNbObjectInPool[i] = pool.tObjects[i] == null ? 0 : a_sPool[i].StartsWith("BULLET") ? 12 : 2;
		}
		store.scrptPoolManager = pool;

		Player(store);

		LANROREX_CameraFollow scrptFollow = store.camCamera.gameObject.AddComponent<LANROREX_CameraFollow>();
		scrptFollow.trsfTarget = store.scrptPlayer.transform;
		scrptFollow.vTargetOffset = v3CameraOffset;
		store.scrptCamera = scrptFollow;
		TWEAK_MaterialFadeOut scrptFade = Shown("FadeOut", store.camCamera.transform, new Vector3(0f, 0f, 1f)).AddComponent<TWEAK_MaterialFadeOut>();
		// The level starts when the fade ends: the player takes up his primary weapon
		LANROREX_WeaponManager scrptWeapons = store.scrptPlayer.GetComponent<LANROREX_WeaponManager>();
		GameObject goGun = scrptWeapons.trRightArm.GetChild(0).gameObject;
		scrptFade.evtFadeOutDone += () => scrptWeapons.PickWeapon(goGun);

		Block("Wall", -7f, -6f, 0f, 10f);
		if (_sSceneName == "Level1")
			Level1(store, trsfSecrets);
		else if (_sSceneName == "Level1_2")
			Level1_2(store, trsfSecrets);
		else
		{
			Block("Ground", -10f, 100f, -1f, 0f);
			Block("Wall", 100f, 101f, 0f, 10f);
			BossLevel(_sSceneName, store);
			return;
		}
		LevelEnemies(_sSceneName, store);
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// The player at x = 0, facing right: body, check points, lives (2 of 4 armor, 3 lives), weapons (a gun in
	/// the hand), respawn, sounds, the melee sphere, the hit zone and the clips AI_Biped and TWEAK_SoundCharacter play.
	/// </summary>
	static void Player(LANROREX_VariableStore _store)
	{
		GameObject goPlayer = Shown("Player", null, new Vector3(0f, 0.05f, 0f));
		Transform trsf = goPlayer.transform;
		goPlayer.tag = "Player";
		goPlayer.layer = LayerMask.NameToLayer("Player");
		CharacterController cc = goPlayer.AddComponent<CharacterController>();
		cc.center = new Vector3(0f, 0.9f, 0f);
		cc.radius = 0.4f;
		cc.height = 1.8f;

		Animation anim = goPlayer.AddComponent<Animation>();
		foreach (string s in ("idle,idle&gunidle,idle&rifleidle,walk,walk&gun,walk&rifle,run,run&gun,run&rifle,idle crouch,crouch&gunidle,"
			+ "crouch&rifleidle,walk crouch,walkcrouch&gun,walkcrouch&rifle,jump loop,jump&shoot,climbing idle,climbing up,climbing down,"
			+ "climbing forward,climbing idle&shoot,climbing up&shoot,climbing down&shoot,climbing forward&shoot").Split(','))
		{
			AnimationClip clip = Clip(s, 1f, WrapMode.Loop);
			if (s.StartsWith("walk c"))
				clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "PlaySoundStepCrouch" });
			else if (s.StartsWith("walk") || s.StartsWith("run"))
				clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "PlaySoundStep" });
			anim.AddClip(clip, s);
		}
		foreach (string s in ("idle&gun,idle&rifle,crouch&gun,crouch&rifle,start jump,start jump&shoot,landing,landing&shoot,cac,cac crouch,"
			+ "hit,roll,death1,death2,death3,idle special1,idle special2,idle special3,idle special4").Split(','))
			anim.AddClip(Clip(s, s == "roll" || s.StartsWith("death") || s.StartsWith("idle s") ? 1f : 0.4f, WrapMode.Once), s);

		AI_Biped scrptBiped = goPlayer.AddComponent<AI_Biped>();
		scrptBiped.trPointToGroundCenter = Obj("GroundCenter", trsf, new Vector3(0f, 0.02f, 0f)).transform;
		scrptBiped.trPointToGroundBack = Obj("GroundBack", trsf, new Vector3(0f, 0.02f, -0.3f)).transform;
		scrptBiped.trPointToGroundFront = Obj("GroundFront", trsf, new Vector3(0f, 0.02f, 0.3f)).transform;
		scrptBiped.trPointToTopBack = Obj("TopBack", trsf, new Vector3(0f, 0.6f, -0.3f)).transform;
		scrptBiped.trPointToTopFront = Obj("TopFront", trsf, new Vector3(0f, 0.6f, 0.3f)).transform;
		scrptBiped.trShoulders = scrptBiped.trPointToShootStandUp = Obj("ShootStandUp", trsf, new Vector3(0f, 1.1f, 0.3f)).transform;
		scrptBiped.trPointToShootCrouched = Obj("ShootCrouched", trsf, new Vector3(0f, 0.9f, 0.3f)).transform;
		scrptBiped.eParticleBlood = LANROREX_Particle.eParticles.ImpactBlood0;
		scrptBiped.eParticleInvincible = LANROREX_Particle.eParticles.ParticleInvincible;
		scrptBiped.iInvincibleTime = 2;
		goPlayer.AddComponent<AI_PlayerController>();
		// Three lives: the HUD starts at x2, the lives it counts (GUI_Game.setupLabel)
		goPlayer.AddComponent<LANROREX_HeroLifeHandler>().iRemainingLifes = 3;
		LANROREX_ArmorManager scrptArmor = goPlayer.AddComponent<LANROREX_ArmorManager>();
		scrptArmor.goArmor1 = new List<GameObject> { Shown("Armor1", trsf, new Vector3(0f, 1.2f, 0f)) };
		scrptArmor.goArmor2 = new List<GameObject> { Shown("Armor2", trsf, new Vector3(0f, 1.5f, 0f)) };
		scrptArmor.goArmor3 = new List<GameObject> { Shown("Armor3", trsf, new Vector3(0f, 1.8f, 0f)) };

		LANROREX_WeaponManager scrptWeapons = goPlayer.AddComponent<LANROREX_WeaponManager>();
		scrptWeapons.trRightArm = Obj("RightArm", trsf, new Vector3(0f, 1.1f, 0.5f)).transform;
		scrptWeapons.trDummy = Obj("Dummy", trsf, new Vector3(0f, 1.1f, 0f)).transform;
		Weapon(Shown("Gun", scrptWeapons.trRightArm, Vector3.zero), 0, ePool.BULLETLASER);
		LANROREX_RespawnManager scrptRespawn = goPlayer.AddComponent<LANROREX_RespawnManager>();
		scrptRespawn.iRemainingLives = 3;
		scrptRespawn.eParticleRespawn = LANROREX_Particle.eParticles.MiscSpawn;

		goPlayer.AddComponent<TWEAK_Sound>();
		TWEAK_SoundCharacter scrptSounds = goPlayer.AddComponent<TWEAK_SoundCharacter>();
		scrptSounds.sSoundsFootStep = new string[] { "step1", "step2" };
		scrptSounds.sSoundsFootStepCrouch = new string[] { "step_crouch" };
		scrptSounds.sSoundJump = "jump";
		scrptSounds.sSoundLand = "land";
		scrptSounds.sSoundHurt = "hurt";
		scrptSounds.sSoundRoulade = "roll";
		scrptSounds.sSoundClimb = "climb";
		scrptSounds.sSoundDeath = "death";
		scrptSounds.sSoundDeathFlesh = "death_flesh";
		scrptSounds.sSoundCAC = "cac";
		scrptSounds.sSoundBigWeapon = "big_weapon";

		// The melee sphere: enemies tagged Troop inside it are hit instead of shot
		GameObject goSphere = Obj("Sphere Detector", trsf, new Vector3(0f, 0.9f, 0f));
		goSphere.layer = LayerMask.NameToLayer("BulletPlayer");
		SphereCollider col = goSphere.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = 1.2f;
		goSphere.AddComponent<TWEAK_PlayerSphereDetection>().aiPlayer = scrptBiped;
		// What enemy shots hurt (they pass through the Player layer, the body and the zones): wider than the body
		// (the muzzle, 1 ahead, is clear of it)
		GameObject goHitZone = Obj("HitZone", trsf, new Vector3(0f, 0.9f, 0f));
		goHitZone.layer = AI_Enemy.L_HITZONE;
		BoxCollider colHit = goHitZone.AddComponent<BoxCollider>();
		colHit.isTrigger = true;
		colHit.size = new Vector3(1.4f, 1.8f, 1.4f);
		goHitZone.AddComponent<AI_PlayerHitZone>();
		// Turned to face right once its parts are on: they turn with it
		trsf.rotation = Quaternion.Euler(0f, 90f, 0f);
		_store.scrptPlayer = scrptBiped;
	}

	//---------------------------------------------------------------------------------
	//	Level1 (the enemies stand from x = 40 to 90):
	//	-6 wall | 0 start | 4 secret up high (jump) | 8 rifle | 11 ammo | 14 armor | 17 checkpoint | 20-24 pit with a
	//	death zone | 27 trigger starting the fan at 30 (its child trigger shows a message) | 33 battle music | 36 fog
	//	| 95 camera cut from above | 110 moving cut | 125 cut following the end | 130 camera offsets on, zone at 133
	//	| 138 offset back | 143 step up to the end of level at 145 | 150 wall (after a cut the camera's box sweeps 13
	//	around the player)
	//---------------------------------------------------------------------------------
	static void Level1(LANROREX_VariableStore _store, Transform _trsfSecrets)
	{
		Block("Ground", -10f, 20f, -11f, 0f);
		Block("PitFloor", 20f, 24f, -11f, -10f);
		Zone(Obj("DeathZone", null, new Vector3(22f, -6f, 0f)), new Vector3(4f, 6f, 4f)).AddComponent<TWEAK_DeathZone>();
		Block("Ground", 24f, 155f, -11f, 0f);
		Block("Wall", 150f, 151f, 0f, 10f);
		GameObject goBox = Obj("CameraEnvironnementBox", null, new Vector3(0f, 2f, 0f));
		goBox.layer = LayerMask.NameToLayer("Water");
		goBox.AddComponent<BoxCollider>().size = new Vector3(60f, 20f, 1f);
		goBox.AddComponent<TWEAK_CameraEnvironnementBox>();

		Zone(Shown("Secret1", _trsfSecrets, new Vector3(4f, 2.5f, 0f)), v3Item).AddComponent<SecretPickup>();
		Rifle(Zone(Shown("Rifle", null, new Vector3(8f, 1f, 0f)), v3Item), 20).gameObject.AddComponent<LANROREX_WeaponPicker>();
		Zone(Shown("Ammo", null, new Vector3(11f, 1f, 0f)), v3Item).AddComponent<AI_Ammo>().eEnumObjects = ePool.RIFLEBULLETGREENLASER;
		Zone(Shown("Armor", null, new Vector3(14f, 1f, 0f)), v3Item).AddComponent<AI_Armor>();
		Checkpoint(_store, 17f);

		// The fan blows for the two seconds it lives
		GameObject goFan = Shown("Fan", null, new Vector3(30f, 2f, 0f));
		Animation animFan = goFan.AddComponent<Animation>();
		animFan.clip = Clip("fan", 1f, WrapMode.Loop);
		animFan.playAutomatically = false;
		AI_Fan scrptFan = goFan.AddComponent<AI_Fan>();
		goFan.SetActive(false);
		TWEAK_Trigger scrptTrigger = Zone(Obj("Trigger", null, new Vector3(27f, 1.3f, 0f)), v3Zone).AddComponent<TWEAK_Trigger>();
		scrptTrigger.bDestroyAfterActivation = true;
		scrptTrigger.triggerActivated = () => { goFan.SetActive(true); scrptFan.PlayFan(); };
		Obj("TriggerChild", scrptTrigger.transform).AddComponent<TWEAK_Trigger>().triggerActivated = () => _store.scrptGame.getGame().ShowMessage("fanStarted");
		Zone(Obj("MusicSwitcher", null, new Vector3(33f, 1.3f, 0f)), v3Zone).AddComponent<TWEAK_MusicSwitcher>().sMusicName = "MusicBattle";
		// The level's fog is on: the trigger brings it nearer
		RenderSettings.fog = true;
		TWEAK_CameraFog scrptFog = Zone(Obj("Fog", null, new Vector3(36f, 1.3f, 0f)), v3Zone).AddComponent<TWEAK_CameraFog>();
		scrptFog.cFogColor = new Color(0.4f, 0.4f, 0.5f, 1f);
		scrptFog.fFogEndDistance = 60f;
		scrptFog.bInterpolate = true;
		scrptFog.fInterpolateSpeed = 0.5f;

		// The cuts look down 15 degrees from y = 20: the camera's trigger box, on during a cut, stays above the zones
		Quaternion quatDown = Quaternion.Euler(15f, 0f, 0f);
		TWEAK_CameraSwitcher scrptCut = Obj("CameraCut", null, new Vector3(100f, 20f, -14f)).AddComponent<TWEAK_CameraSwitcher>();
		scrptCut.transform.rotation = quatDown;
		scrptCut.fDuration = 1.5f;
		BoxActivator(95f).PlayerEnter = scrptCut.ActivateCameraSwitch;
		TWEAK_CameraSwitcherMove scrptMove = Obj("CameraMoveCut", null, new Vector3(115f, 20f, -14f)).AddComponent<TWEAK_CameraSwitcherMove>();
		scrptMove.transform.rotation = quatDown;
		scrptMove.fDuration = 1.5f;
		scrptMove.vEndOffset = new Vector3(6f, 0f, 0f);
		BoxActivator(110f).PlayerEnter = scrptMove.ActivateCameraSwitch;
		TWEAK_CameraSwitcherFollow scrptFollowCut = Obj("CameraFollowCut", null).AddComponent<TWEAK_CameraSwitcherFollow>();
		scrptFollowCut.trsfFollowTarget = Obj("CameraPoint", null, new Vector3(145f, 1f, 0f)).transform;
		scrptFollowCut.vFollowOffset = new Vector3(0f, 3f, -10f);
		scrptFollowCut.fDuration = 2f;
		scrptFollowCut.vFollowOffsetChanges = new Vector3[] { new Vector3(0f, 6f, -16f) };
		scrptFollowCut.vFollowOffsetChangesTime = new float[] { 1f };
		BoxActivator(125f).PlayerEnter = scrptFollowCut.ActivateCameraSwitchFollow;

		// Offset zones meet the camera's detector at the player's feet
		GameObject goOffset = Zone(Obj("CameraOffSet", null, new Vector3(133f, 1f, 0f)), new Vector3(1f, 2f, 4f));
		TWEAK_CameraOffSet scrptOffset = goOffset.AddComponent<TWEAK_CameraOffSet>();
		scrptOffset.vCameraOffSet = new Vector3(0f, 4f, -16f);
		scrptOffset.fTransitionSpeed = 2f;
		goOffset.SetActive(false);
		TWEAK_CameraOffsetActivator scrptOffsets = Obj("CameraOffsetActivator", null).AddComponent<TWEAK_CameraOffsetActivator>();
		scrptOffsets.goCameraOffsets = new GameObject[] { goOffset };
		BoxActivator(130f).PlayerEnter = scrptOffsets.ActivateCameraOffset;
		scrptOffset = Zone(Obj("CameraOffSetBack", null, new Vector3(138f, 1f, 0f)), new Vector3(1f, 2f, 4f)).AddComponent<TWEAK_CameraOffSet>();
		scrptOffset.vCameraOffSet = v3CameraOffset;
		scrptOffset.fTransitionSpeed = 2f;
		EndOfLevel(145f);
	}

	//---------------------------------------------------------------------------------
	//	Level1_2 (the enemies stand from x = 40 to 90; the side camera drives the view):
	//	-6 wall | 0 start | 5 ladder up the ledge (6 to 14, 4 high) | 10 secret on the ledge | 14 fall and land
	//	| 17 smoke puffs | 20-26 side camera offset | 28-30 lift up to the high ledge (30 to 36, 5 high) | 32 off the
	//	lift | 36 fall and land | 41 checkpoint | 93 step up to the end of level at 95 | 100 wall
	//---------------------------------------------------------------------------------
	static void Level1_2(LANROREX_VariableStore _store, Transform _trsfSecrets)
	{
		Block("Ground", -10f, 28f, -1f, 0f);
		Block("Ground", 36f, 105f, -1f, 0f);
		Block("Wall", 100f, 101f, 0f, 10f);
		LANROREX_CameraSideBase scrptSide = _store.camCamera.gameObject.AddComponent<LANROREX_CameraSideBase>();
		scrptSide._target = _store.scrptPlayer.gameObject;
		scrptSide._offsetDefault = v3CameraOffset;
		_store.scrptCamera.enabled = false;

		Zone(Shown("Ladder", null, new Vector3(5.5f, 3f, 0f)), new Vector3(1f, 6f, 4f)).AddComponent<AI_Ladder>();
		Body(Block("Ledge", 6f, 14f, -1f, 4f));
		Zone(Shown("Secret2", _trsfSecrets, new Vector3(10f, 5f, 0f)), v3Item).AddComponent<SecretPickup>();

		// Puffs that grow and free themselves
		GameObject goPuff = Prefab("SmokePuff");
		goPuff.AddComponent<AI_Fan>();
		TWEAK_Scaller scrptScaller = goPuff.AddComponent<TWEAK_Scaller>();
		scrptScaller.vScaleInit = Vector3.one * 0.2f;
		scrptScaller.vScaleSpeed = Vector3.one * 0.5f;
		Obj("SmokeEmitter", null, new Vector3(17f, 3f, 1f)).AddComponent<TWEAK_TestStressParticle>().goParticle1ToInstantiate = goPuff;
		Zone(Obj("CamTrigger", null, new Vector3(23f, 1.3f, 0f)), new Vector3(6f, 1.4f, 4f)).AddComponent<LANROREX_CamTrigger>()._camOffset = new Vector3(0f, 5f, -18f);

		// The lift rises once the player's body is on it, until his head meets the stop
		GameObject goLift = Body(Block("Lift", 28f, 30f, -0.5f, 0f));
		Rigidbody rbLift = goLift.AddComponent<Rigidbody>();
		rbLift.useGravity = false;
		Block("LiftStop", 28f, 30f, 7f, 7.5f);
		Body(Block("HighLedge", 30f, 36f, -1f, 5f));
		TWEAK_PlayerBoxActivator scrptLift = Zone(Obj("LiftStart", null, new Vector3(29f, 1.3f, 0f)), new Vector3(0.5f, 1.4f, 4f)).AddComponent<TWEAK_PlayerBoxActivator>();
		scrptLift.bIsOnlyOnce = true;
		scrptLift.PlayerEnter = () => { _store.scrptPlayer.transform.parent = goLift.transform; rbLift.velocity = new Vector3(0f, 2f, 0f); };
		Zone(Obj("Unparent", null, new Vector3(32f, 6.3f, 0f)), v3Zone).AddComponent<TWEAK_Unparent>();
		Checkpoint(_store, 41f);
		EndOfLevel(95f);
	}

	//---------------------------------------------------------------------------------
	//	Building blocks
	//---------------------------------------------------------------------------------
	/// <summary>A box of the Environment layer, ground or wall, from x0 to x1 and y0 to y1.</summary>
	static GameObject Block(string _sName, float _fX0, float _fX1, float _fY0, float _fY1)
	{
		GameObject go = Obj(_sName, null, new Vector3((_fX0 + _fX1) / 2f, (_fY0 + _fY1) / 2f, 0f));
		go.layer = LayerMask.NameToLayer("Environment");
		go.AddComponent<BoxCollider>().size = new Vector3(_fX1 - _fX0, _fY1 - _fY0, 4f);
		return go;
	}

	/// <summary>Makes the object a trigger box of that size on the Player layer.</summary>
	static GameObject Zone(GameObject _go, Vector3 _v3Size)
	{
		_go.layer = LayerMask.NameToLayer("Player");
		BoxCollider col = _go.AddComponent<BoxCollider>();
		col.isTrigger = true;
		col.size = _v3Size;
		return _go;
	}

	/// <summary>A one-time box at x that the player's body sets off.</summary>
	static TWEAK_PlayerBoxActivator BoxActivator(float _fX)
	{
		TWEAK_PlayerBoxActivator scrptBox = Zone(Obj("BoxActivator", null, new Vector3(_fX, 1.3f, 0f)), v3Zone).AddComponent<TWEAK_PlayerBoxActivator>();
		scrptBox.bIsOnlyOnce = true;
		return scrptBox;
	}

	static void Checkpoint(LANROREX_VariableStore _store, float _fX)
	{
		GameObject goCheckpoint = Zone(Shown("Checkpoint", _store.scrptCheckpoint.transform, new Vector3(_fX, 1f, 0f)), v3Zone);
		goCheckpoint.AddComponent<TWEAK_Sound>();
		AI_Checkpoint scrptCheckpoint = goCheckpoint.AddComponent<AI_Checkpoint>();
		scrptCheckpoint.eParticleIdle = LANROREX_Particle.eParticles.CheckpointZone;
		scrptCheckpoint.eParticleTake = LANROREX_Particle.eParticles.MiscSpawn;
	}

	/// <summary>The rifle (on a pickup zone): limited ammo, firing green lasers, named like the one the ammo gives.</summary>
	static AI_Weapon Rifle(GameObject _go, int _iAmmo)
	{
		AI_Weapon scrptRifle = Weapon(_go, 1, ePool.BULLETGREENLASER);
		scrptRifle.iNbMunition = _iAmmo;
		return scrptRifle;
	}

	/// <summary>The end of the level, on a step 1.5 high from x - 2: the player jumps up to it, walkers can't.</summary>
	static void EndOfLevel(float _fX)
	{
		Block("Step", _fX - 2f, _fX + 6f, -1f, 1.5f);
		GameObject goEnd = Shown("EndLevel", null, new Vector3(_fX, 2.8f, 0f));
		goEnd.layer = LayerMask.NameToLayer("Player");
		SphereCollider col = goEnd.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = 0.7f;
		goEnd.AddComponent<TWEAK_EndLevelCollider>();
	}

	/// <summary>A secret, child of the secret manager: taken by the player, it counts for the end screen and is saved.</summary>
	class SecretPickup : AI_Item
	{
		public override void Pick(Collider _other)
		{
			scrptVariableStore.scrptStat.AddSecret();
			scrptVariableStore.scrptDataManager.scriptSecret.AddSecret(name);
			base.Pick(_other);
		}
	}
}

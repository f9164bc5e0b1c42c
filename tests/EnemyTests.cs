using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the enemy and world tests do in a level: start it, place the player, shoot, count shots.</summary>
static class Fight
{
	/// <summary>The level, once its opening fade is over and the player takes orders.</summary>
	public static LANROREX_VariableStore Begin(string _sLevel)
	{
		Random.InitState(1);
		Play.Start(_sLevel);
		Play.Wait(3.2f);
		return LANROREX_StaticFunctions.GetVariableStore();
	}

	public static AI_Biped Player { get { return LANROREX_StaticFunctions.GetVariableStore().scrptPlayer; } }
	public static int Armor { get { return Player.GetComponent<LANROREX_HeroLifeHandler>().iRemainingLifes; } }

	/// <summary>The player set down at x on the ground, facing right (or left).</summary>
	public static void Put(float _fX, bool _bRight = true)
	{
		Player.transform.position = new Vector3(_fX, 0.05f, 0f);
		if (_bRight) Player.LookRight(); else Player.LookLeft();
		Play.Wait(0.1f);
	}

	/// <summary>Runs right (or left) until past x.</summary>
	public static void RunTo(float _fX)
	{
		bool bRight = _fX > Player.transform.position.x;
		Play.Stick(bRight ? 1f : -1f, 0f);
		Assert.True(Play.Until(() => bRight == Player.transform.position.x > _fX, 10f), "the player does not reach " + _fX);
		Play.Stick(0f, 0f);
	}

	/// <summary>Shoots the boss's zone from x, and it breaks.</summary>
	public static void Break(string _sZone, float _fFrom, int _iShots)
	{
		Put(_fFrom);
		Shoot(_iShots);
		Assert.True(Play.Until(() => Play.Find(_sZone) == null, 1.5f), _sZone + " stands");
	}

	/// <summary>The boss level, once the player has walked into the arena (x = 10).</summary>
	public static void EnterArena(string _sLevel)
	{
		Begin(_sLevel);
		Put(9f);
		RunTo(10.5f);
	}

	public static void Shoot(int _iTimes)
	{
		for (int i = 0; i < _iTimes; i++)
		{
			Play.Hold("btnFire", true);
			Play.Hold("btnFire", false);
			Play.Wait(0.3f);
		}
	}

	/// <summary>The shots in flight of that name (all bullets when null) and layer.</summary>
	public static List<GameObject> Shots(string _sName = null, int _iLayer = AI_Bullet.L_BULLET_ENEMY)
	{
		return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.layer == _iLayer && g.GetComponent<AI_Bullet>() != null
			&& g.GetComponent<Renderer>().enabled && (_sName == null || g.name.StartsWith(_sName))).ToList();
	}
}

/// <summary>The enemies' jobs: troop, big one, turret, alarm, bosses; and the rules they rest on.</summary>
public class EnemyTests
{
	[Fact]
	public void TroopSpotsAndShoots_ADeadMemberLeavesIt_TheRestFallsBackWhenThePlayerHides()
	{
		Fight.Begin("Level1");
		LANROREX_IATroopManager troop = Play.Get<LANROREX_IATroopManager>();
		AI_Ennemy first = troop.IAGroup[0], second = troop.IAGroup[1];
		Fight.Put(50f);
		Assert.True(Play.Until(() => Fight.Shots().Count > 0, 3f), "the troop does not shoot");

		Fight.Shoot(3);
		Assert.True(Play.Until(() => first == null, 3f), "three shots do not kill the first one");
		Assert.Equal(new[] { second }, troop.IAGroup);

		// Out of sight behind the overhang: the other one searches where he was, then goes back to its post at 64
		Fight.Put(25f);
		Assert.True(Play.Until(() => second.transform.position.x < 53f, 6f), "the lost player is not searched for");
		Assert.True(Play.Until(() => second.transform.position.x > 62f, 10f), "the troop does not fall back");
	}

	[Fact]
	public void EnemyShotsCostArmorThroughTheHitZone_ThenTheLife()
	{
		LANROREX_VariableStore store = Fight.Begin("Level1");
		int iArmor = Fight.Armor;
		Fight.Put(50f);
		Assert.True(Play.Until(() => Fight.Armor < iArmor, 5f), "an enemy shot costs no armor");
		Assert.Equal(iArmor - 1, Fight.Armor);
		Assert.True(Play.Until(() => !store.bPlayerAlive, 3f * iArmor), "the player does not die");
		Assert.Equal(0, Fight.Armor);
	}

	[Fact]
	public void BigOneFiresABlastWorthTwoArmor_SixShotsKillIt()
	{
		Fight.Begin("Level1");
		int iArmor = Fight.Armor;
		Fight.Put(92f, false);
		Assert.True(Play.Until(() => Fight.Shots("BULLETFIREBIG").Count > 0, 3f), "the big one does not fire");
		Assert.True(Play.Until(() => Fight.Armor < iArmor, 2f));
		Assert.Equal(iArmor - 2, Fight.Armor);

		// shot from afar, it walks in and never gets near enough to fire
		Fight.Begin("Level1");
		Fight.Put(104f, false);
		Fight.Shoot(6);
		Assert.True(Play.Until(() => Play.Find("Big") == null, 4f), "six shots do not kill the big one");
		Assert.Equal(iArmor, Fight.Armor);
	}

	[Fact]
	public void TurretFiresAtThePlayer_ThreeShotsDestroyIt()
	{
		Fight.Begin("Level1_2");
		Fight.Put(66f);
		Assert.True(Play.Until(() => Fight.Shots("BULLETLASER").Count > 0, 3f), "the turret does not fire");
		// shots along the ground pass under it, through its detection sphere; shots from a jump hit its body
		Fight.Put(60f);
		Fight.Shoot(3);
		Assert.True(Play.Find("Turret").GetComponent<Renderer>().enabled, "shots under the turret destroy it");
		Fight.Put(63f);
		for (int i = 0; i < 3; i++)
		{
			Play.Hold("btnAction", true);
			Play.Wait(0.5f);
			Play.Hold("btnAction", false);
			Play.Wait(0.2f);
			Fight.Shoot(1);
			Play.Wait(1f);
		}
		Assert.False(Play.Find("Turret").GetComponent<Renderer>().enabled);
		Assert.True(Play.Until(() => Play.Find("Turret") == null, 2.5f), "the turret stays");
	}

	[Fact]
	public void SecurityCameraAlarmSpawnsABigOne()
	{
		Fight.Begin("Level1_2");
		Fight.Put(80f);
		Assert.True(Play.Until(() => Play.Find("IABIG(Clone)") != null, 6f), "no alarm");
		// at the spawner, in the background, from where it walks in
		Transform trsfBig = Play.Find("IABIG(Clone)").transform;
		Assert.InRange(trsfBig.position.x, 88.5f, 90f);
		Assert.Equal(1f, trsfBig.position.z);
		Assert.True(Play.Until(() => trsfBig.position.z == 0f, 3f), "the big one stays in the background");
	}

	[Fact]
	public void TroopMembersPassOnSpottedAndLost()
	{
		// At x = 31 the overhang's edge hides the player from the near one (56) but not from the far one (64):
		// the near one, blind, comes on the far one's call
		Fight.Begin("Level1");
		AI_Ennemy near = Play.Get<LANROREX_IATroopManager>().IAGroup[0];
		Fight.Put(31f);
		Assert.True(Play.Until(() => near.transform.position.x < 51f, 4f), "the blind one does not come");

		// Seen by both, then gone: the far one, stuck behind the near one, gives up at once and calls the near one off
		Fight.Begin("Level1");
		near = Play.Get<LANROREX_IATroopManager>().IAGroup[0];
		Fight.Put(50f);
		Assert.True(Play.Until(() => Fight.Shots().Count > 0, 3f), "the troop does not shoot");
		Fight.Put(25f);
		Assert.False(Play.Until(() => near.transform.position.x < 55f, 3f), "the near one searches on alone");

		// Called on past a patrol stop, then called off away from its post: it waits there, then walks back
		Fight.Begin("Level1");
		near = Play.Get<LANROREX_IATroopManager>().IAGroup[0];
		Fight.Put(25f);
		Play.Wait(2.5f);
		near.PlayerSpotted(new Vector3(40f, 0f, 0f));
		Assert.True(Play.Until(() => near.transform.position.x < 52f, 3f), "the called one does not come");
		near.PlayerLost();
		Assert.True(Play.Until(() => near.transform.position.x > 54f, 5f), "the called-off one stays");
	}

	[Fact]
	public void WalkingBoss_TheArenaStartsIt_ItsClipsFireRockets_ZonesBreakInOrder_ItDiesAndTheLevelEnds()
	{
		Fight.Begin("Level1_2 - Boss");
		Renderer rBoss = Play.Find("Boss1").renderer;
		Assert.False(rBoss.enabled);
		Fight.Put(9f);
		Fight.RunTo(10.5f);
		Assert.True(rBoss.enabled, "the fight does not start");
		Fight.Put(20f);
		Assert.True(Play.Until(() => Fight.Shots("BULLETROCKET").Count > 0, 10f), "the boss fires no rocket");

		Fight.Break("PodFront", 20f, 6);	// a rocket's hit may cost a shot
		Fight.Break("PodBack", 25f, 5);
		Fight.Break("Core", 30f, 8);
		Assert.True(Play.Until(() => Play.Find("btnNext") != null, 8f), "no end screen");
		Assert.False(rBoss.enabled);
	}

	[Fact]
	public void FlyingBosses_EachPlaneFiresOnItsClipsEvents_ZonesBreak_TheyCrashAndTheLevelEnds()
	{
		Fight.EnterArena("Level2 - Boss");
		GameObject goLeader = Play.Find("Boss2_1");
		AudioSource asFlying = goLeader.GetComponents<AudioSource>().Single(a => a.clip.name == "plane_flying");
		// seen from behind them: each plane's guns, 1 before it, fire left (the leader's at 31, the wingmen's at 25
		// and 19), along the ground, and the shots reach a player before the planes
		Fight.Put(36f);
		HashSet<int> planes = new HashSet<int>();
		HashSet<GameObject> flying = new HashSet<GameObject>();
		Assert.True(Play.Until(() =>
		{
			List<GameObject> shots = Fight.Shots();
			foreach (GameObject go in shots.Where(go => !flying.Contains(go))) planes.Add(Mathf.RoundToInt((31f - go.transform.position.x) / 6f));
			flying = new HashSet<GameObject>(shots);
			return planes.SetEquals(new[] { 0, 1, 2 });
		}, 15f), "planes firing: " + string.Join(",", planes));
		Fight.Put(14f);
		int iArmor = Fight.Armor;
		Assert.True(Play.Until(() => Fight.Armor < iArmor, 5f), "the planes' shots don't reach the player");
		Assert.True(asFlying.isPlaying);

		// under fire, with armor picked up: a hit may cost a shot
		Fight.Player.GetComponent<LANROREX_HeroLifeHandler>().GainLife(4);
		Fight.Break("Engine3", 17f, 6);
		Fight.Break("Engine2", 23f, 6);
		Fight.Break("Cockpit", 29f, 9);
		Assert.True(Play.Until(() => Play.Find("btnNext") != null, 10f), "no end screen");
		Assert.False(asFlying.isPlaying);
	}

	[Fact]
	public void BossMainZoneTakesNoDamageWhileASecondaryZoneStands()
	{
		Fight.EnterArena("Level1_2 - Boss");
		Fight.Put(30f);
		Fight.Shoot(8);
		Assert.NotNull(Play.Find("Core"));
		Fight.Break("PodFront", 20f, 6);	// a rocket's hit may cost a shot
		Fight.Put(30f);
		Fight.Shoot(8);
		Assert.NotNull(Play.Find("Core"));
	}

	[Fact]
	public void APlayerShotEndsAtTheWall()
	{
		// fired left from x = -3, the wall's face at -6
		Fight.Begin("Level1");
		Fight.Put(-3f, false);
		Play.Hold("btnFire", true);
		Play.Hold("btnFire", false);
		float fFarthest = 0f;
		Assert.True(Play.Until(() =>
		{
			List<GameObject> lShots = Fight.Shots(null, AI_Bullet.L_BULLET_PLAYER);
			foreach (GameObject go in lShots) fFarthest = Mathf.Min(fFarthest, go.transform.position.x);
			return lShots.Count == 0;
		}, 1f), "the shot flies on");
		Assert.InRange(fFarthest, -6.5f, -5f);
	}
}

using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using ePool = LANROREX_PoolManager.eObjectInPool;

/// <summary>The rules the player's jobs rest on: pool, lives, weapons, HUD values, end screen.</summary>
public class LevelRulesTests
{
	static AI_Biped Player { get { return PlayerTests.Player; } }

	/// <summary>The level's pool holds 12 player lasers and 2 rifles: a quarter of 12 is 3, of 2 it is 0, so 1.</summary>
	[Fact]
	public void PoolHandsOutFreeObjectsInactive_GrowsByAQuarterAtLeastOneWhenEmpty()
	{
		Play.Start("Level1");
		Play.Wait(Play.Frame);
		LANROREX_PoolManager pool = Play.Get<LANROREX_PoolManager>();
		AI_GameElement[] a_lasers = Enumerable.Range(0, 13).Select(i => pool.GetObject(ePool.BULLETLASER)).ToArray();
		Assert.Equal(13, a_lasers.Distinct().Count());
		Assert.All(a_lasers, e => Assert.False(e.gameObject.activeSelf));
		Assert.All(a_lasers, e => Assert.Equal((int)ePool.BULLETLASER, e.type));
		// the 13th grew the pool by 3: two new ones are handed out before the one given back
		pool.FreeObject(a_lasers[0]);
		AI_GameElement[] a_next = Enumerable.Range(0, 3).Select(i => pool.GetObject(ePool.BULLETLASER)).ToArray();
		Assert.DoesNotContain(a_next[0], a_lasers);
		Assert.DoesNotContain(a_next[1], a_lasers);
		Assert.Same(a_lasers[0], a_next[2]);

		AI_GameElement[] a_rifles = Enumerable.Range(0, 3).Select(i => pool.GetObject(ePool.RIFLEBULLETGREENLASER)).ToArray();
		Assert.Equal(3, a_rifles.Distinct().Count());
		pool.FreeObject(a_rifles[1]);
		Assert.Same(a_rifles[1], pool.GetObject(ePool.RIFLEBULLETGREENLASER));
		Assert.DoesNotContain(pool.GetObject(ePool.RIFLEBULLETGREENLASER), a_rifles);
	}

	/// <summary>The player has 3 lives of at most 4; the HUD counts all but the last one.</summary>
	[Fact]
	public void LivesAreCappedAtTheMost_TheLastLossKillsOnce_RespawnRestoresTheStart()
	{
		PlayerTests.Level("Level1");
		LANROREX_HeroLifeHandler life = Player.GetComponent<LANROREX_HeroLifeHandler>();
		int iDeaths = 0;
		life.evtDie += s => iDeaths++;
		life.GainLife(5);
		Assert.Equal(4, life.iRemainingLifes);
		Assert.True(life.isFullLife());
		Assert.Equal("x3", Play.Label("lblArmor"));
		life.LoseLife(1);
		Assert.Equal("x2", Play.Label("lblArmor"));
		life.LoseLife(5);
		Assert.Equal(0, life.iRemainingLifes);
		Assert.Null(Play.Find("lblArmor"));
		Play.Wait(Play.Frame);
		Assert.Equal(AI_Biped.eState.Dead, (AI_Biped.eState)Player.CurrentState);
		life.LoseLife(1);
		Assert.Equal(1, iDeaths);

		LANROREX_RespawnManager respawn = Player.GetComponent<LANROREX_RespawnManager>();
		Play.Wait(4.9f);
		Assert.Equal(3, respawn.iRemainingLives);
		Assert.True(Play.Until(() => respawn.iRemainingLives == 2, 0.2f));
		Assert.Equal(3, life.iRemainingLifes);
		Assert.Equal("x2", Play.Label("lblArmor"));
	}

	[Fact]
	public void ALossPastTheLastLifeEndsTheGameWithoutRespawn_NoPauseBeforeItsScreen()
	{
		PlayerTests.Level("Level1");
		LANROREX_RespawnManager respawn = Player.GetComponent<LANROREX_RespawnManager>();
		int iRespawns = 0, iGameOvers = 0;
		respawn.evtRespawn += s => iRespawns++;
		respawn.evtGameOver += s => iGameOvers++;
		respawn.LoseLife(5);
		Assert.Equal(0, respawn.iRemainingLives);
		Assert.Equal(new[] { 0, 1 }, new[] { iRespawns, iGameOvers });
		// no pause in the second before the game-over screen
		Play.Wait(0.5f);
		Play.Click("btnPause");
		Assert.Null(Play.Find("btnResume"));
		Assert.True(Play.Until(() => Play.Find("lblGameOver") != null, 1.5f));
	}

	static void Shoot()
	{
		Play.Hold("btnFire", true);
		Play.Wait(0.35f);
		Play.Hold("btnFire", false);
	}

	/// <summary>From x 10: the ammo at 11 comes with no rifle held, the rifle pickup at 8 is the same weapon.</summary>
	[Fact]
	public void OneSecondaryAtATime_SameNameAddsAmmo_OutOfAmmoFallsBackToThePrimary()
	{
		PlayerTests.Level("Level1", 10f);
		LANROREX_WeaponManager weapons = Player.GetComponent<LANROREX_WeaponManager>();
		GameObject goGun = Play.Find("Gun");
		Play.Stick(1f, 0f);
		Assert.True(Play.Until(() => Play.Label("lblAmmo") == "x10", 1f));
		Assert.Equal(Language.Get("weaponfound"), Play.Label("lblMessage"));
		Assert.False(goGun.activeSelf);
		Play.Stick(-1f, 0f);
		Assert.True(Play.Until(() => Play.Label("lblAmmo") == "x30", 1.5f));
		Assert.Equal(Language.Get("ammofound"), Play.Label("lblMessage"));
		Play.Stick(0f, 0f);

		// a weapon of another name takes the place of the rifle; one with no ammo is left
		GameObject goHeld = weapons.trRightArm.Cast<Transform>().Single(t => t.gameObject.activeSelf).gameObject;
		AI_Weapon other = ((GameObject)Object.Instantiate(goHeld)).GetComponent<AI_Weapon>();
		AI_Weapon empty = ((GameObject)Object.Instantiate(goHeld)).GetComponent<AI_Weapon>();
		other.sName = "Other";
		other.iNbMunition = 2;
		empty.sName = "Empty";
		empty.iNbMunition = 0;
		Play.Wait(Play.Frame);
		weapons.PickWeapon(other.gameObject);
		Assert.Equal("x2", Play.Label("lblAmmo"));
		Assert.Null(goHeld.transform.parent);
		Assert.False(goHeld.activeSelf);
		weapons.PickWeapon(empty.gameObject);
		Assert.Equal("x2", Play.Label("lblAmmo"));
		Assert.Null(empty.transform.parent);

		Shoot();
		Assert.Equal("x1", Play.Label("lblAmmo"));
		Shoot();
		Assert.Null(Play.Find("ammoWidget"));
		Assert.True(goGun.activeSelf);
		Assert.Equal(-1, weapons.GetRemainingAmmo());
		int iLasers = PlayerTests.Shots("BULLETLASER");
		Shoot();
		Assert.Equal(iLasers + 1, PlayerTests.Shots("BULLETLASER"));
	}

	[Fact]
	public void HudCountsHideAtTheirLimits_MessagesAreFilledAndLastTwoSecondsFromTheLatest()
	{
		PlayerTests.Level("Level1");
		GUI_Game hud = Play.Get<LANROREX_Game>().getGame();
		hud.updateAmmoCount(0);
		Assert.Equal("x0", Play.Label("lblAmmo"));
		Vector3 v3Ammo = Play.Find("ammoWidget").transform.localPosition;
		hud.updateAmmoCount(-1);
		Assert.Null(Play.Find("ammoWidget"));
		Assert.Equal(v3Ammo, Play.Find("armorWidget").transform.localPosition);	// the armor takes the ammo's place
		hud.updateArmorCount(0);
		Assert.Null(Play.Find("armorWidget"));

		hud.ShowMessage("keyBackMenu");
		Assert.Equal(Language.Get("keyBackMenu").Replace("--", "\n"), Play.Label("lblMessage"));
		Play.Wait(1.5f);
		hud.ShowMessage("N=%%N%%", false, new Hashtable { { "N", 7 } });
		Assert.Equal("N=7", Play.Label("lblMessage"));
		Play.Wait(1.9f);
		Assert.Equal("N=7", Play.Label("lblMessage"));
		Play.Wait(0.2f);
		Assert.Equal("", Play.Label("lblMessage"));
	}

	/// <summary>The time shown on the end screen: fractions dropped, hours only past an hour.</summary>
	[Theory]
	[InlineData(125.7f, "02:05")]
	[InlineData(3725.2f, "01:02:05")]
	public void EndScreenTimeIsMinutesSecondsOrHoursPastAnHour(float _fSeconds, string _sShown)
	{
		Play.Start("Level1");
		MethodInfo format = typeof(GUI_EndLevel).GetMethod("formatSecond", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.Equal(_sShown, format.Invoke(Play.Get<GUI_EndLevel>(), new object[] { _fSeconds }));
	}

	/// <summary>The last level of the table has no next one: next plays it again.</summary>
	[Fact]
	public void NextOfTheLastLevelIsTheLastLevel()
	{
		PlayerTests.Level("Level2 - Boss");
		Play.Get<LANROREX_Game>().OnLevelEnd(null);	// as its boss does when it dies
		Play.Wait(Play.Frame);
		Play.Click("btnNext");
		Assert.Equal("Level2 - Boss", PlayerPrefs.GetString("LevelToLoad"));
		Assert.Equal("levelLoader", Application.loadedLevelName);
	}
}

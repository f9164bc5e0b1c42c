/*
 * Drives the player through Level1 and Level1_2 with the stick and HUD buttons, then checks his
 * state, position and HUD labels. Level starts a scene, puts the player at a given x, waits for
 * btnFire and returns the start time. Shots counts live bullets and Lives builds the expected
 * message. Tests that touch lives, pause or the end screen also check Time.timeScale and saved
 * PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = AI_Biped.eState;

/// <summary>
/// The player's jobs in the normal levels, through the HUD: moves, pickups, fire, checkpoint, deaths, pause and
/// the end of the level (Level1: rifle 8, ammo 11, armor 14, checkpoint 17, pit 20-24, end 145 on a step at 143;
/// Level1_2: ladder 5.5 up the ledge from 6 to 14, 4 high).
/// </summary>
public class PlayerTests
{
	/// <summary>
	/// Read afresh on each use, so after a scene load or respawn these follow the player in the
	/// current scene.
	/// </summary>
	internal static AI_Biped Player { get { return LANROREX_StaticFunctions.GetVariableStore().scrptPlayer; } }
	internal static Vector3 Pos { get { return Player.transform.position; } }
	/// <summary>
	/// CurrentState is cast to the biped's eState so asserts can compare it with named states.
	/// </summary>
	internal static State Now { get { return (State)Player.CurrentState; } }

	/// <summary>
	/// The level once its fade has ended and the stick works; the player first put at x, on ground at y. Returns
	/// the time the level started at.
	/// </summary>
	internal static float Level(string _sScene, float _fX = 0f, float _fY = 0f)
	{
		Play.Start(_sScene);
		// Taken right after the scene starts, before the frame wait, so the end test's time label
		// can be checked against it.
		float fStart = Time.time;
		Play.Wait(Play.Frame);
		// The 0.05 lift keeps the player from being placed inside the ground; he settles onto it.
		Player.transform.position = new Vector3(_fX, _fY + 0.05f, 0f);
		// Only once btnFire shows does the HUD take input, which is why each test waits for it.
		Assert.True(Play.Until(() => Play.Find("btnFire") != null, 4f), "the level does not start");
		Play.Wait(0.1f);
		return fStart;
	}

	internal static int Shots(string _sBullet)
	{
		// Names are matched by prefix, so any suffix on a spawned bullet's name still counts; the
		// AI_Bullet check leaves out other objects with that prefix.
		return Engine.SceneObjects().Count(g => g.activeInHierarchy && g.name.StartsWith(_sBullet) && g.GetComponent<AI_Bullet>() != null);
	}

	static string Lives(int _iLives)
	{
		// Only more than one life takes the plural text, so 1 and 0 both use the singular one.
		return Language.Get(_iLives > 1 ? "livesremainingPlural" : "livesremainingSingular").Replace("%%N%%", _iLives.ToString());
	}

	[Fact]
	public void WalkIsSlowerThanRun_BothOnTheGround_LeftTurnsBack()
	{
		Level("Level1");
		Play.Stick(0.5f, 0f);
		Play.Wait(0.5f);
		float x = Pos.x;
		Play.Wait(0.5f);
		Assert.Equal(State.Walk, Now);
		// Half stick for 0.5 s gives 0.5 to 0.75, a walking speed of 1 to 1.5 per second.
		Assert.InRange(Pos.x - x, 0.5f, 0.75f);
		Play.Stick(1f, 0f);
		Play.Wait(0.5f);
		x = Pos.x;
		Play.Wait(0.5f);
		Assert.Equal(State.Run, Now);
		// Full stick gives 2.3 to 2.7 in 0.5 s, so running is about five times walking speed.
		Assert.InRange(Pos.x - x, 2.3f, 2.7f);
		Assert.InRange(Pos.y, 0f, 0.1f);

		Play.Stick(-1f, 0f);
		// The 0.5 s wait gives him time to turn before the 0.2 s measured move, which must go at
		// least 0.5 to the left.
		Play.Wait(0.5f);
		x = Pos.x;
		Play.Wait(0.2f);
		Assert.False(Player.IsFaceToFront);
		Assert.True(Pos.x < x - 0.5f);
	}

	[Fact]
	public void JumpRisesThenLands()
	{
		Level("Level1");
		Play.Hold("btnAction", true);
		Play.Wait(0.5f);
		Play.Hold("btnAction", false);
		float fTop = 0f;
		// The lambda keeps the highest y seen each time it is polled, so fTop holds the top of the
		// jump once he is idle again.
		Assert.True(Play.Until(() => { fTop = Mathf.Max(fTop, Pos.y); return Now == State.Idle; }, 2f));
		Assert.InRange(fTop, 2.5f, 3.5f);
		Assert.InRange(Pos.y, 0f, 0.1f);
	}

	[Fact]
	public void CrouchLowersTheBody_RollingOutOfARunEndsCrouched()
	{
		Level("Level1");
		CharacterController cc = Player.GetComponent<CharacterController>();
		Play.Stick(0f, -1f);
		Play.Wait(0.2f);
		Assert.Equal(State.Crouch, Now);
		// Crouching drops the controller from 1.8 to 1.2, checked to three decimals.
		Assert.Equal(1.2f, cc.height, 3);
		Play.Stick(0f, 0f);
		Play.Wait(0.2f);
		Assert.Equal(State.Idle, Now);
		Assert.Equal(1.8f, cc.height, 3);

		Play.Stick(1f, 0f);
		Play.Wait(0.3f);
		// Pressing down while already running gives a roll rather than a crouch.
		Play.Stick(1f, -1f);
		Play.Wait(0.05f);
		Assert.Equal(State.Roll, Now);
		float x = Pos.x;
		Assert.True(Play.Until(() => Now != State.Roll, 1.5f));
		// The roll carries him more than 2 forward and leaves him crouched, as the stick is still
		// held down.
		Assert.True(Pos.x > x + 2f);
		Assert.Equal(State.Crouch, Now);
	}

	[Fact]
	public void RunningOffTheLedgeFallsAndLands()
	{
		// Put on the ledge, 2 short of its edge at 14.
		Level("Level1_2", 12f, 4f);
		Assert.InRange(Pos.y, 4f, 4.1f);
		Play.Stick(1f, 0f);
		Assert.True(Play.Until(() => Now == State.Air, 1.5f));
		Assert.True(Pos.x > 14f);
		// He lands still running because the stick is never released.
		Assert.True(Play.Until(() => Now == State.Run, 2f));
		Assert.InRange(Pos.y, 0f, 0.1f);
	}

	[Fact]
	public void LadderClimbsUpToTheLedge()
	{
		Level("Level1_2");
		Play.Stick(1f, 0f);
		Assert.True(Play.Until(() => Now == State.Climb, 2f));
		Play.Stick(0f, 1f);
		Assert.True(Play.Until(() => Pos.y > 3.5f, 3f));
		Assert.Equal(State.Climb, Now);
		// Holding right and up at the top steps him off the ladder onto the ledge.
		Play.Stick(1f, 1f);
		Assert.True(Play.Until(() => Now == State.Run, 3f));
		Assert.InRange(Pos.y, 4f, 4.1f);
		Assert.True(Pos.x > 6f);
	}

	[Fact]
	public void WeaponAmmoAndArmorPickupsShowInTheHud()
	{
		Level("Level1");
		Play.Stick(1f, 0f);
		// Running right from 0 meets the rifle at 8 (x20), the ammo at 11 (x30) and the armor at
		// 14 (x3) in that order.
		Assert.True(Play.Until(() => Play.Label("lblAmmo") == "x20", 3f));
		Assert.Equal(Language.Get("weaponfound"), Play.Label("lblMessage"));
		// The rifle is taken onto the player, under his RightArm.
		Assert.Equal("RightArm", Play.Find("Rifle").transform.parent.name);
		Assert.True(Play.Until(() => Play.Label("lblAmmo") == "x30", 1f));
		Assert.Equal(Language.Get("ammofound"), Play.Label("lblMessage"));
		Assert.Null(Play.Find("Ammo"));
		Assert.True(Play.Until(() => Play.Label("lblArmor") == "x3", 1f));
		Assert.Equal(Language.Get("armorfound"), Play.Label("lblMessage"));
		Assert.Null(Play.Find("Armor"));
	}

	[Fact]
	public void FireShootsOncePerPress()
	{
		Level("Level1");
		Play.Hold("btnFire", true);
		Play.Wait(0.5f);
		Assert.Equal(1, Shots("BULLETLASER"));
		GameObject goShot = Engine.SceneObjects().First(g => g.activeInHierarchy && g.name.StartsWith("BULLETLASER"));
		// After 0.5 s the first shot is already past x 2.
		Assert.True(goShot.transform.position.x > 2f);
		Play.Hold("btnFire", false);
		Play.Hold("btnFire", true);
		Play.Wait(0.1f);
		Assert.Equal(2, Shots("BULLETLASER"));
		Play.Hold("btnFire", false);
		Play.Wait(0.5f);
		// Holding the button for 0.5 s after a shot adds no shot.
		Assert.Equal(2, Shots("BULLETLASER"));
		// a press while the weapon reloads (0.3 s, past the 0.2 s lock) fires nothing
		Play.Hold("btnFire", true);
		Play.Hold("btnFire", false);
		Play.Wait(0.2f);
		Play.Hold("btnFire", true);
		Play.Hold("btnFire", false);
		// Only the first of the two presses fires: it comes 0.5 s after the last shot, the second
		// only 0.2 s after it.
		Assert.Equal(3, Shots("BULLETLASER"));
	}

	[Fact]
	public void DeathRespawnsAtTheCheckpointTaken()
	{
		Level("Level1");
		Play.Stick(1f, 0f);
		// Running right takes the checkpoint at 17 and goes on into the pit at 20.
		Assert.True(Play.Until(() => Play.Label("lblMessage") == "CHECKPOINT", 5f));
		Assert.True(Play.Until(() => Now == State.Dead, 2f));
		// The stick is let go so he does not run back into the pit after respawning.
		Play.Stick(0f, 0f);
		Assert.True(Play.Until(() => Now != State.Dead, 6f));
		Assert.InRange(Pos.x, 16f, 17.5f);
		Assert.InRange(Pos.y, 0f, 0.1f);
	}

	[Fact]
	public void DeathZoneTakesALifeEachTime_TheLastEndsTheGame_RetryReloads()
	{
		// Put at 19, past the checkpoint at 17, so the checkpoint is never taken.
		Level("Level1", 19f);
		LANROREX_RespawnManager scrptRespawn = Player.GetComponent<LANROREX_RespawnManager>();
		// The stick stays held, so after each respawn he runs back into the pit.
		Play.Stick(1f, 0f);
		Assert.True(Play.Until(() => scrptRespawn.iRemainingLives == 2, 8f));
		Assert.InRange(Pos.x, -0.1f, 0.2f);	// no checkpoint taken: back at the start
		Assert.Equal(Lives(2), Play.Label("lblMessage"));
		Assert.True(Play.Until(() => scrptRespawn.iRemainingLives == 1, 12f));
		Assert.Equal(Lives(1), Play.Label("lblMessage"));
		Assert.True(Play.Until(() => scrptRespawn.iRemainingLives == 0, 8f));
		// Right after the last life the retry button is not shown yet; it comes with the game over
		// screen.
		Assert.Null(Play.Find("btnRetry"));
		Assert.True(Play.Until(() => Play.Find("lblGameOver") != null, 1.5f));
		Assert.Equal(0f, Time.timeScale);

		Play.Click("btnRetry");
		// Retry first asks for confirmation; only Yes reloads, through levelLoader.
		Assert.Equal(Language.Get("keyRetryLevel"), Play.Label("LabelMessage"));
		Play.Click("btnYes");
		Assert.Equal("levelLoader", Application.loadedLevelName);
		Assert.True(Play.Until(() => Application.loadedLevelName == "Level1", 2f));
	}

	[Fact]
	public void PauseStopsTimeAndThePlayer_ResumeGoesOn()
	{
		Level("Level1");
		Play.Stick(1f, 0f);
		Play.Wait(0.2f);
		Play.Click("btnPause");
		Assert.NotNull(Play.Find("btnResume"));
		Assert.Null(Play.Find("btnFire"));
		Assert.Equal(0f, Time.timeScale);
		float x = Pos.x;
		Play.Wait(0.5f);
		Assert.Equal(x, Pos.x);

		Play.Click("btnResume");
		// The stick is still held, so after resuming he runs on.
		Assert.True(Play.Until(() => Play.Find("btnFire") != null, 0.1f));
		Assert.Null(Play.Find("btnResume"));
		Assert.Equal(1f, Time.timeScale);
		Play.Wait(0.3f);
		// 0.3 s of running at about 5 per second gives about 1.5, more than the 1 checked.
		Assert.True(Pos.x > x + 1f);
	}

	/// <summary>The level finished, then the hub reopened.</summary>
	[Fact]
	public void EndOfLevelShowsTheScoresSavesAndNextLoadsTheNextLevel()
	{
		float fStart = Level("Level1");
		// the secret up high at x 4, taken by a jump under it
		Play.Stick(1f, 0f);
		Assert.True(Play.Until(() => Pos.x > 3.6f, 2f));
		Play.Stick(0f, 0f);
		Play.Wait(0.2f);
		Play.Hold("btnAction", true);
		Assert.True(Play.Until(() => Play.Find("Secret1") == null, 1f));
		Play.Hold("btnAction", false);
		Play.Wait(1f);
		// the big one killed, the others passed, up the step into the end
		Play.Find("Big").GetComponent<LANROREX_BipedLifeHandler>().LoseLife(6);
		// Put 3 short of the step at 143, then the jump takes him up it and into the end at 145.
		Player.transform.position = new Vector3(140f, 0.05f, 0f);
		Play.Stick(1f, 0f);
		Play.Wait(0.8f);
		Play.Hold("btnAction", true);
		Assert.True(Play.Until(() => Play.Find("btnNext") != null, 2f));
		// Measured after the end screen shows, so the label's seconds may be one lower than this.
		int iSeconds = (int)(Time.time - fStart);
		Assert.Matches("^00:[0-9][0-9]$", Play.Label("lblDynaTIME"));
		Assert.InRange(int.Parse(Play.Label("lblDynaTIME").Substring(3)), iSeconds - 1, iSeconds);
		Assert.Equal("1", Play.Label("lblDynaKILL"));
		Assert.Equal("1/1", Play.Label("lblDynaSecret"));
		Assert.Equal(0f, Time.timeScale);
		// The level is marked done as soon as the end screen shows, before Next is pressed.
		Assert.Equal(1, PlayerPrefs.GetInt("devLevelLevel1"));

		Play.Click("btnNext");
		// The kill count is saved only by Next.
		Assert.Equal(1f, PlayerPrefs.GetFloat("DataEnemiesKilled"));
		Assert.Equal("levelLoader", Application.loadedLevelName);
		Assert.True(Play.Until(() => Application.loadedLevelName == "Level1_2", 2f));
		// The secret taken in Level1 is still acquired once Level1_2 has loaded.
		Assert.True(Play.Get<LANROREX_DataSecret>().isAcquired("Secret1"));	// saved, loaded with the next level

		Play.Load("LevelMainMenu");
		Assert.True(Play.Until(() => Play.Find("btnPlay") != null, 5f));
		Play.Click("btnPlay");
		// Finishing Level1 unlocks the Level1_2 button in the hub.
		Assert.Equal("Bt_Level_unlocked", Play.Find("Level1_2").GetComponentInChildren<UISlicedSprite>().spriteName);
		Play.Click("Level1_2");
		Assert.Equal("Level1_2", PlayerPrefs.GetString("LevelToLoad"));
	}
}

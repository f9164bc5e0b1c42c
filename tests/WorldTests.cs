/*
 * Checks the level's world objects: triggers, music, fog, doors, crate, lift, smoke and camera
 * cuts and offsets. Each test starts a level with Fight.Begin, puts the player at an x with
 * Fight.Put and runs him to another with Fight.RunTo, then reads scene objects, RenderSettings and
 * the main camera's transform. Errors captures what is written to Console.Error while given steps
 * run, so a test can check that no exception was logged. Open reads a door's state from its open
 * and close animations.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level's world jobs: triggers, fan, camera cuts and offsets, music, fog, doors and the crate.</summary>
public class WorldTests
{
	[Fact]
	public void TriggerStartsTheFanAndItsChildShowsTheMessage_TheFanGoesAfterTwoSeconds()
	{
		Fight.Begin("Level1");
		Fight.Put(25f);
		// The fan exists only once the trigger between 25 and 28 is passed.
		Assert.Null(Play.Find("Fan"));
		Fight.RunTo(28f);
		GameObject goFan = Play.Find("Fan");
		Assert.NotNull(goFan);
		Assert.True(goFan.animation.isPlaying);
		Assert.Equal(Language.Get("fanStarted"), Play.Label("lblMessage"));
		// The fan is destroyed within 2.5 s, two seconds after it appeared.
		Assert.True(Play.Until(() => goFan == null, 2.5f), "the fan stays");
	}

	[Fact]
	public void MusicSwitcherPlaysTheBattleMusic()
	{
		AudioSource music = Fight.Begin("Level1").scrptMusicManager.audio;
		Assert.Equal("MusicWorld", music.clip.name);
		Fight.Put(31f);
		Fight.RunTo(34f);
		Assert.Equal("MusicBattle", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void FogZoneBlendsToItsFog()
	{
		Fight.Begin("Level1");
		// Fog is set white and far first, so the blend toward the zone's fog can be seen.
		RenderSettings.fogColor = Color.white;
		RenderSettings.fogEndDistance = 300f;
		Fight.Put(34f);
		Fight.RunTo(37f);
		Play.Wait(0.5f);
		// Halfway through the blend the end distance lies strictly between 300 and the target 60.
		Assert.InRange(RenderSettings.fogEndDistance, 61f, 299f);
		Play.Wait(2f);
		Assert.Equal(60f, RenderSettings.fogEndDistance);
		Color c = RenderSettings.fogColor;
		// The colour's three differences from (0.4, 0.4, 0.5) are summed, so any off channel
		// fails.
		Assert.True(Math.Abs(c.r - 0.4f) + Math.Abs(c.g - 0.4f) + Math.Abs(c.b - 0.5f) < 1e-4f, "fog colour " + c);
		// the blend over, a later change of the fog stays
		RenderSettings.fogEndDistance = 100f;
		Play.Wait(0.1f);
		Assert.Equal(100f, RenderSettings.fogEndDistance);
	}

	[Fact]
	public void BoxActivatorCutsToTheCameraThenBack()
	{
		Fight.Begin("Level1");
		Fight.Put(93f);
		Transform trsfCamera = Camera.main.transform;
		Vector3 v3Cut = new Vector3(100f, 20f, -14f), v3Before = trsfCamera.position;
		Play.Stick(1f, 0f);
		// the camera's place just before the cut is the place it comes back to
		Assert.True(Play.Until(() => trsfCamera.position == v3Cut || (v3Before = trsfCamera.position) == v3Cut, 1f), "no cut");
		Play.Stick(0f, 0f);
		// 1.4 s at the cut, then back within another 0.3, so the cut lasts about 1.5 s.
		Play.Wait(1.4f);
		Assert.Equal(v3Cut, trsfCamera.position);
		Assert.True(Play.Until(() => trsfCamera.position == v3Before, 0.3f), "the camera does not come back");

		// a cut as the level starts, before the camera has its trigger box, goes without an error
		Assert.DoesNotContain("Exception", Errors(() =>
		{
			Play.Start("Level1");
			Play.Wait(Play.Frame);
			trsfCamera = Camera.main.transform;
			// The switch is called directly one frame after the start, with no player walking into
			// it.
			Play.Find("CameraCut").GetComponent<TWEAK_CameraSwitcher>().ActivateCameraSwitch();
			Play.Wait(Play.Frame);
			Assert.Equal(v3Cut, trsfCamera.position);
			Assert.True(Play.Until(() => trsfCamera.position != v3Cut, 1.6f), "the camera does not come back");
		}));
	}

	/// <summary>What the engine logs as errors while the steps run.</summary>
	static string Errors(Action _steps)
	{
		StringWriter errors = new StringWriter();
		TextWriter stderr = Console.Error;
		Console.SetError(errors);
		// The finally puts stderr back even when a step throws, as a failed assert does; the
		// exception then goes on, and nothing is returned.
		try { _steps(); }
		finally { Console.SetError(stderr); }
		return errors.ToString();
	}

	[Fact]
	public void SideCameraTriggerMovesTheOffsetWithoutAnError()
	{
		Assert.DoesNotContain("Exception", Errors(() =>
		{
			Fight.Begin("Level1_2");
			Fight.Put(18f);
			Play.Wait(2f);
			Transform trsfCamera = Camera.main.transform;
			// The normal offset keeps the camera about 12 back; past 22 it goes about 17.5 back,
			// and back near 12 on return.
			Assert.InRange(trsfCamera.position.z, -12.5f, -11.5f);
			Fight.RunTo(22f);
			Play.Wait(2f);
			Assert.InRange(trsfCamera.position.z, -18.5f, -17f);
			Fight.RunTo(18f);
			Play.Wait(2f);
			Assert.InRange(trsfCamera.position.z, -13f, -11.5f);
		}));
	}

	static bool Open(string _sDoor)
	{
		Animation anim = Play.Find(_sDoor).animation;
		// Only "open" on and "close" off counts as open, so a door still closing does not.
		return anim["open"].enabled && !anim["close"].enabled;
	}

	[Fact]
	public void ShotCrateOpensTheDoorBehind()
	{
		Fight.Begin("Level1_2");
		Fight.Put(40f);
		Assert.False(Open("DoorManual"));
		// Three shots from x 40 break the crate; the door opens within 0.5 s and the crate is gone
		// within 2.5 s more.
		Fight.Shoot(3);
		Play.Wait(0.5f);
		Assert.True(Open("DoorManual"), "the door stays shut");
		Assert.True(Play.Until(() => Play.Find("Crate") == null, 2.5f), "the crate stays");
	}

	[Fact]
	public void AutomaticDoorOpensAsThePlayerComesNear()
	{
		Fight.Begin("Level1_2");
		Fight.Put(54f);
		Play.Wait(0.5f);
		Assert.False(Open("DoorAuto"));
		Fight.RunTo(57.5f);
		Play.Wait(0.4f);
		Assert.True(Open("DoorAuto"));
	}

	[Fact]
	public void DoorRules_AShutManualDoorIgnoresThePlayer_OpenedItShutsOncePassed_AnAutomaticOneShutsWhenLeft()
	{
		Fight.Begin("Level1_2");
		// the manual door's trigger lies past it, about x = 52.5
		Fight.Put(50f);
		// Running through the trigger before the crate is shot leaves the manual door shut.
		Fight.RunTo(55f);
		Assert.False(Open("DoorManual"));
		Fight.Put(40f);
		Fight.Shoot(3);
		Play.Wait(0.5f);
		Assert.True(Open("DoorManual"));
		Fight.Put(50f);
		Fight.RunTo(55f);
		Play.Wait(0.4f);
		// Passing its trigger at about 52.5 once it is open shuts the manual door.
		Assert.False(Open("DoorManual"), "the door stays open behind the player");

		Fight.RunTo(58f);
		Play.Wait(0.4f);
		Assert.True(Open("DoorAuto"));
		Fight.RunTo(64f);
		Play.Wait(0.4f);
		// At 64 the player is past the automatic door's range, so it shuts.
		Assert.False(Open("DoorAuto"), "the automatic door stays open");
	}

	[Fact]
	public void MovingCutDriftsTheCamera()
	{
		Fight.Begin("Level1");
		Fight.Put(107f);
		Transform trsfCamera = Camera.main.transform;
		Play.Stick(1f, 0f);
		// y 20 shows the cut has taken the camera.
		Assert.True(Play.Until(() => trsfCamera.position.y == 20f, 2f), "no cut");
		Play.Stick(0f, 0f);
		float fX = trsfCamera.position.x;
		Play.Wait(0.75f);
		// 6 over the cut's 1.5 seconds
		Assert.InRange(trsfCamera.position.x - fX, 2.8f, 3.2f);
		// then (past the cuts the camera's box sets off on its way back, as the player skipped the one at 95) the
		// camera follows the player again, and drifts no more
		Play.Wait(6f);
		// After the drift the camera's x stays within 0.2 of the player's.
		Assert.InRange(trsfCamera.position.x - Fight.Player.transform.position.x, -0.2f, 0.2f);
	}

	[Fact]
	public void FollowingCutFollowsItsTargetWithItsOffsets_ThenGivesThePlayerBack()
	{
		Fight.Begin("Level1");
		Fight.Put(123f);
		Transform trsfCamera = Camera.main.transform;
		Play.Stick(1f, 0f);
		// the target at x 145, seen from 10 back, then from 16 back after a second
		Assert.True(Play.Until(() => trsfCamera.position.x > 144.5f && trsfCamera.position.z > -10.5f, 2f), "the camera does not follow the target");
		Assert.True(Play.Until(() => trsfCamera.position.z < -15.5f, 1.5f), "the offset does not change");
		Assert.True(Play.Until(() => Fight.Player.transform.position.x > 126f, 1.5f), "the player is not given back");
		// Given back, the camera is near the player's x again, between 124 and 128.
		Assert.InRange(trsfCamera.position.x, 124f, 128f);
	}

	[Fact]
	public void OffsetActivatorTakesTheCameraFurther_TheBackZoneBringsItNear()
	{
		Fight.Begin("Level1");
		Fight.Put(128f);
		Transform trsfCamera = Camera.main.transform;
		Fight.RunTo(131f);
		Play.Wait(1f);
		// Past 131 the camera is about 16 back; past 139 the back zone brings it to about 12.3.
		Assert.InRange(trsfCamera.position.z, -16.1f, -15.5f);
		Fight.RunTo(139f);
		Play.Wait(2f);
		Assert.InRange(trsfCamera.position.z, -12.6f, -12f);
	}

	[Fact]
	public void LiftCarriesThePlayerUp_LeavingItUnparentsHim()
	{
		Fight.Begin("Level1_2");
		Transform trsfPlayer = Fight.Player.transform;
		Fight.Put(27f);
		Fight.RunTo(29f);
		Assert.True(Play.Until(() => trsfPlayer.position.y > 4.8f, 4f), "the lift does not carry him up");
		Assert.NotNull(trsfPlayer.parent);
		Fight.RunTo(33f);
		// Only while on the lift is the player its child; at 33 he has no parent.
		Assert.Null(trsfPlayer.parent);
	}

	[Fact]
	public void SmokePuffsComeGrowAndGo()
	{
		Fight.Begin("Level1_2");
		Func<GameObject[]> puffs = () => Engine.SceneObjects().Where(g => g.activeInHierarchy && g.name.StartsWith("SmokePuff")).ToArray();
		// one every 0.4 s, each living 2 s
		Assert.InRange(puffs().Length, 4, 6);
		// The smallest puff is taken as the newest.
		GameObject goPuff = puffs().OrderBy(g => g.transform.localScale.x).First();
		float fScale = goPuff.transform.localScale.x;
		Assert.InRange(fScale, 0.2f, 0.4f);
		Play.Wait(1f);
		// It grows 0.5 in one second, checked to two decimals.
		Assert.Equal(fScale + 0.5f, goPuff.transform.localScale.x, 2);
		// Having lived at least 1 s already, it is gone within 1.5 more, and the count stays 4 to
		// 6 as new puffs come.
		Assert.True(Play.Until(() => goPuff == null, 1.5f), "the puff stays");
		Assert.InRange(puffs().Length, 4, 6);
	}
}

using System;
using System.IO;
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
		Assert.Null(Play.Find("Fan"));
		Fight.RunTo(28f);
		GameObject goFan = Play.Find("Fan");
		Assert.NotNull(goFan);
		Assert.True(goFan.animation.isPlaying);
		Assert.Equal(Language.Get("fanStarted"), Play.Label("lblMessage"));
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
		RenderSettings.fogColor = Color.white;
		RenderSettings.fogEndDistance = 300f;
		Fight.Put(34f);
		Fight.RunTo(37f);
		Play.Wait(0.5f);
		Assert.InRange(RenderSettings.fogEndDistance, 61f, 299f);
		Play.Wait(2f);
		Assert.Equal(60f, RenderSettings.fogEndDistance);
		Color c = RenderSettings.fogColor;
		Assert.True(Math.Abs(c.r - 0.4f) + Math.Abs(c.g - 0.4f) + Math.Abs(c.b - 0.5f) < 1e-4f, "fog colour " + c);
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
		Play.Wait(1.4f);
		Assert.Equal(v3Cut, trsfCamera.position);
		Assert.True(Play.Until(() => trsfCamera.position == v3Before, 0.3f), "the camera does not come back");
	}

	[Fact]
	public void SideCameraTriggerMovesTheOffsetWithoutAnError()
	{
		StringWriter errors = new StringWriter();
		TextWriter stderr = Console.Error;
		Console.SetError(errors);
		try
		{
			Fight.Begin("Level1_2");
			Fight.Put(18f);
			Play.Wait(2f);
			Transform trsfCamera = Camera.main.transform;
			Assert.InRange(trsfCamera.position.z, -12.5f, -11.5f);
			Fight.RunTo(22f);
			Play.Wait(2f);
			Assert.InRange(trsfCamera.position.z, -18.5f, -17f);
			Fight.RunTo(18f);
			Play.Wait(2f);
			Assert.InRange(trsfCamera.position.z, -13f, -11.5f);
		}
		finally { Console.SetError(stderr); }
		Assert.DoesNotContain("Exception", errors.ToString());
	}

	static bool Open(string _sDoor)
	{
		Animation anim = Play.Find(_sDoor).animation;
		return anim["open"].enabled && !anim["close"].enabled;
	}

	[Fact]
	public void ShotCrateOpensTheDoorBehind()
	{
		Fight.Begin("Level1_2");
		Fight.Put(40f);
		Assert.False(Open("DoorManual"));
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
		Fight.RunTo(55f);
		Assert.False(Open("DoorManual"));
		Fight.Put(40f);
		Fight.Shoot(3);
		Play.Wait(0.5f);
		Assert.True(Open("DoorManual"));
		Fight.Put(50f);
		Fight.RunTo(55f);
		Play.Wait(0.4f);
		Assert.False(Open("DoorManual"), "the door stays open behind the player");

		Fight.RunTo(58f);
		Play.Wait(0.4f);
		Assert.True(Open("DoorAuto"));
		Fight.RunTo(64f);
		Play.Wait(0.4f);
		Assert.False(Open("DoorAuto"), "the automatic door stays open");
	}
}

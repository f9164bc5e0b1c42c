using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the menus rest on: hub unlocking, alert listeners, option values, benchmark, music.</summary>
public class GuiRulesTests
{
	/// <summary>The scene object of that name, active or not.</summary>
	static GameObject Any(string _sName)
	{
		return Engine.SceneObjects().First(g => g.name == _sName);
	}

	static string Sprite(string _sButton)
	{
		return Play.Find(_sButton).transform.Cast<Transform>().First(t => t.name == "Background").GetComponent<UISlicedSprite>().spriteName;
	}

	[Fact]
	public void HubLaunchesALevelOnceTheOneBeforeIsFinished()
	{
		Play.MainMenu(() => PlayerPrefs.SetInt("devLevelLevel1", 1));
		Play.Click("btnPlay");
		Assert.Equal("Bt_Level_unlocked", Sprite("Level1_2"));
		Assert.Equal("Bt_Level_locked", Sprite("Level1_2 - Boss"));
		Assert.Null(Play.Find("Level2 - Boss"));

		Play.Click("Level1_2 - Boss");
		Assert.Equal("LevelMainMenu", Application.loadedLevelName);
		Play.Click("Level1_2");
		Assert.Equal("levelLoader", Application.loadedLevelName);
		Assert.Equal("Level1_2", PlayerPrefs.GetString("LevelToLoad"));
	}

	[Fact]
	public void AlertCallsTheListenersOfItsShowUntilHidden()
	{
		Play.MainMenu();
		GUI_AlertBox alert = Play.Get<GUI_AlertBox>();
		int yes = 0, no = 0, yes2 = 0, no2 = 0;
		alert.Show(s => yes++, s => no++, "keyStart");
		Assert.Equal(Language.Get("keyStart"), Play.Label("LabelMessage"));
		Play.Click("btnYes");
		Play.Click("btnYes");
		Play.Click("btnNo");
		Assert.Equal(new[] { 2, 1 }, new[] { yes, no });

		alert.Hide();
		Assert.Null(Play.Find("btnYes"));
		alert.Show(s => yes2++, s => no2++, "keyExitGame");
		Play.Click("btnYes");
		Play.Click("btnNo");
		Assert.Equal(new[] { 2, 1, 1, 1 }, new[] { yes, no, yes2, no2 });
	}

	[Fact]
	public void OptionValuesReadMissingAsOnAndRewriteAnyOtherAsOne()
	{
		Play.MainMenu(() => PlayerPrefs.SetInt("CfgBlood", 7));
		Assert.Equal(1, PlayerPrefs.GetInt("CfgSound", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("CfgBlood"));
		Assert.True(Any("CheckboxSound").GetComponent<UICheckbox>().isChecked);
		Assert.True(Any("CheckboxBlood").GetComponent<UICheckbox>().isChecked);
		Assert.Equal(1f, AudioListener.volume);

		PlayerPrefs.SetInt("CfgSound", 0);
		Play.Load("LevelMainMenu");
		Assert.True(Play.Until(() => Play.Find("btnPlay") != null, 5f));
		Assert.Equal(0, PlayerPrefs.GetInt("CfgSound", -1));
		Assert.False(Any("CheckboxSound").GetComponent<UICheckbox>().isChecked);
		Assert.Equal(0f, AudioListener.volume);
	}

	/// <summary>Runs frames of 1/_fFps seconds (64: fast, 16: slow; 0.25 s intervals hold whole frames) until the condition.</summary>
	static void Frames(float _fFps, Func<bool> _until)
	{
		for (int i = 0; i < 400 && !_until(); i++) Engine.RunFrame(1f / _fFps);
		Assert.True(_until());
	}

	/// <summary>
	/// The benchmark raises quality each fast interval (far 55, 65, 75, high decor for medium, 80), and
	/// steps back once on the first slow one. _iRises: fast intervals before a slow one (0: never slow).
	/// </summary>
	[Theory]
	[InlineData(0, 80f, true)]
	[InlineData(5, 75f, true)]
	[InlineData(4, 75f, false)]
	[InlineData(1, 55f, false)]
	public void BenchmarkKeepsTheQualityTheFrameRateAllows(int _iRises, float _fFar, bool _bHigh)
	{
		Play.Start("LevelMainMenu");
		LANROREX_Benchmark bench = Play.Get<LANROREX_Benchmark>();
		bench.tLayersCullDistancesLow[LayerMask.NameToLayer("Enemy")] = 20f;
		Camera cam = LANROREX_StaticFunctions.GetVariableStore().camCamera;
		Func<bool> done = () => PlayerPrefs.GetInt("BenchmarkDone") == 1;
		if (_iRises > 0)
		{
			Frames(64f, () => cam.far == 55f);
			for (int i = 1; i < _iRises; i++) for (int f = 0; f < 16; f++) Engine.RunFrame(1f / 64f);
			Assert.False(done());
			for (int f = 0; f < 4; f++) Engine.RunFrame(1f / 16f);
		}
		Frames(64f, done);
		Assert.Equal(_fFar, cam.far);
		Assert.Equal(20f + _fFar, cam.layerCullDistances[LayerMask.NameToLayer("Enemy")]);
		Assert.Equal(_fFar, cam.layerCullDistances[0]);
		Assert.Equal(_bHigh, Any("DecorHigh").activeSelf);
		Assert.Equal(!_bHigh, Any("DecorMedium").activeSelf);
		Assert.Null(Play.Get<LANROREX_Benchmark>());
	}

	/// <summary>A machine slow from the first interval ends the benchmark at the lowest quality.</summary>
	[Fact]
	public void BenchmarkEndsOnAMachineSlowFromTheStart()
	{
		Play.Start("LevelMainMenu");
		Frames(16f, () => PlayerPrefs.GetInt("BenchmarkDone") == 1);
		Assert.Null(Play.Get<LANROREX_Benchmark>());
	}

	[Fact]
	public void MusicFadesInOverItsDuration_AChangeFadesTheOldOutFirst_StopFadesOut()
	{
		Play.Start("LevelMainMenu");
		LANROREX_MusicManager music = Play.Get<LANROREX_MusicManager>();
		AudioSource source = music.GetComponent<AudioSource>();
		Play.Wait(0.25f);
		Assert.Equal("MusicMenu", source.clip.name);
		Assert.True(source.isPlaying);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		Play.Wait(0.3f);
		Assert.Equal(1f, source.volume);

		// a change fades the old music out over its second first, then the new one in over its own
		music.PlayMusic("MusicWorld", 1f, 1f, true, 1f);
		Play.Wait(0.5f);
		Assert.Equal("MusicMenu", source.clip.name);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		Play.Wait(1f);
		Assert.Equal("MusicWorld", source.clip.name);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		// with no fade in, the new one comes at its volume once the old one is out
		Play.Wait(1f);
		music.PlayMusic("MusicBattle", 1f, 0f, true, 1f);
		Play.Wait(0.5f);
		Assert.Equal("MusicWorld", source.clip.name);
		Play.Wait(0.6f);
		Assert.Equal("MusicBattle", source.clip.name);
		Assert.Equal(1f, source.volume);

		music.StopMusic(1f);
		Play.Wait(0.5f);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		Play.Wait(0.6f);
		Assert.Equal(0f, source.volume);
	}
}

/*
 * Drives the first scenes through the Play harness and checks what they lead to: the logos, the
 * first-run benchmark, the main menu's buttons, the licence check, the loader and the preference
 * reset. Each test begins with Play.Start or Play.MainMenu, which give a fresh preferences file
 * and a reset service, so no test sees another's saved values. The tests then run frames, click
 * widgets and assert on the loaded scene, the active widgets, the saved preferences and the
 * service's request lines.
 */
using UnityEngine;
using Xunit;

/// <summary>The jobs of the first scenes: logos, first-run benchmark, main menu, licence check, loader.</summary>
public class MenuTests
{
	[Fact]
	public void LogosLeadToTheMainMenu()
	{
		Play.Start(LANROREX_SceneSetup.FirstScene);
		Play.Wait(1f);
		Assert.Equal("LevelLogos", Application.loadedLevelName);
		// With fresh preferences the first-run benchmark also runs before the menu shows, which is
		// why the limit is ten seconds.
		Assert.True(Play.Until(() => Play.Find("btnPlay") != null, 10f));
		Assert.Equal("LevelMainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void FirstRunBenchmarksOnceBeforeTheMenu()
	{
		Play.Start("LevelMainMenu");
		Play.Wait(1f);
		// One second in, the benchmark still holds the menu back.
		Assert.Null(Play.Find("btnPlay"));
		Assert.True(Play.Until(() => Play.Find("btnPlay") != null, 5f));
		Assert.Equal(1, PlayerPrefs.GetInt("BenchmarkDone"));
		Assert.Null(Play.Find("BenchmarkObjs"));

		// the second start shows the menu with the benchmark's decor left whole: no benchmark ran
		Play.Load("LevelMainMenu");
		Assert.True(Play.Until(() => Play.Find("btnPlay") != null, 5f));
		Assert.NotNull(Play.Find("BenchmarkObjs"));
	}

	[Fact]
	public void PlayOpensTheHubWhereTheFirstLevelLaunches()
	{
		Play.MainMenu();
		Play.Click("btnPlay");
		// Level1_2 is locked until devLevelLevel1 is saved, so clicking it leaves the menu scene
		// loaded.
		Play.Click("Level1_2");
		Assert.Equal("LevelMainMenu", Application.loadedLevelName);
		Play.Click("Level1");
		Assert.Equal("levelLoader", Application.loadedLevelName);
		Assert.True(Play.Until(() => Application.loadedLevelName == "Level1", 2f));
	}

	[Fact]
	public void OptionsSaveAndApplySoundAndBlood_RulesOpenAndClose()
	{
		Play.MainMenu();
		Play.Click("btnOption");
		Play.Wait(0.1f);
		Play.Click("CheckboxSound");
		Play.Click("CheckboxBlood");
		// The default of 1 makes a 0 here prove that the click wrote the value.
		Assert.Equal(0, PlayerPrefs.GetInt("CfgSound", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("CfgBlood", 1));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("ImpactNoBlood0", Play.Get<LANROREX_Particle>().goParticles[(int)LANROREX_Particle.eParticles.ImpactBlood0].name);

		Vector3 v3View = Camera.main.transform.forward;
		Play.Click("btnRules");
		Assert.NotNull(Play.Find("lblRulesText"));
		Assert.Null(Play.Find("CheckboxSound"));
		// A dot product below -0.99 means the camera now faces almost exactly the other way.
		Assert.True(Vector3.Dot(v3View, Camera.main.transform.forward) < -0.99f);
		Play.Click("btnBack");
		Play.Wait(0.1f);
		Assert.NotNull(Play.Find("btnPlay"));
		Assert.Null(Play.Find("btnYes"));
		Assert.True(Vector3.Dot(v3View, Camera.main.transform.forward) > 0.99f);

		Play.Click("btnOption");
		Play.Click("btnBack");
		Assert.NotNull(Play.Find("btnPlay"));
		Assert.Null(Play.Find("btnRules"));
	}

	[Fact]
	public void QuitAsksFirst()
	{
		Play.MainMenu();
		Play.Click("btnQuit");
		Assert.Equal(Language.Get("keyExitGame"), Play.Label("LabelMessage"));
		Assert.Null(Play.Find("btnPlay"));
		Play.Click("btnNo");
		Assert.NotNull(Play.Find("btnPlay"));
		Assert.Null(Play.Find("btnYes"));
		// Play.Start clears QuitRequested, so only this test's clicks can set it.
		Assert.False(Engine.QuitRequested);

		Play.Click("btnQuit");
		Play.Click("btnYes");
		Assert.True(Engine.QuitRequested);
	}

	/// <summary>"device": the service names this machine as the licensed one.</summary>
	[Theory]
	[InlineData(null, null, "LevelMainMenu")]
	[InlineData("NOK_NOLICENCE", "NOK_NOLICENCE", "LevelLicenceKey")]
	[InlineData("NOK_NOLICENCE", "device", "LevelMainMenu")]
	public void LicenceIsCheckedAtStart(string _sActivate, string _sVerify, string _sScene)
	{
		Play.Start("LevelMainMenu");
		PlayerPrefs.SetString("LicenceKey", "KEY-1");
		// Verify requests get _sVerify, or the device's identifier for "device"; every other
		// request gets _sActivate, and null means no answer.
		Service.Answer = q => !q.Contains("/ws/verify.php?") ? _sActivate
			: _sVerify == "device" ? SystemInfo.deviceUniqueIdentifier : _sVerify;
		Assert.True(Play.Until(() => Application.loadedLevelName != "LevelMainMenu" || Play.Find("btnPlay") != null, 5f));
		Assert.Equal(_sScene, Application.loadedLevelName);
		// With no service answering, the request lines are not checked.
		if (_sActivate != null)
			Assert.Contains(Service.Requests, r => r.Contains("/ws/verify.php?sec=SERVICE_SECRET&key=KEY-1 "));
	}

	[Fact]
	public void LoaderLoadsTheStoredSceneAfterASecond()
	{
		Play.Start("levelLoader");
		PlayerPrefs.SetString("LevelToLoad", "LevelLogos");
		// 0.9 s is 54 frames, short of the loader's second; 0.2 s more brings it to 66 frames.
		Play.Wait(0.9f);
		Assert.Equal("levelLoader", Application.loadedLevelName);
		Play.Wait(0.2f);
		Assert.Equal("LevelLogos", Application.loadedLevelName);
	}

	[Fact]
	public void ResetPrefsSceneWipesTheSavedPreferences()
	{
		Play.Start("ResetPrefs");
		// The preference is written after the scene starts, so the single frame below has to be
		// what wipes it.
		PlayerPrefs.SetInt("devLevelLevel1", 1);
		Play.Wait(Play.Frame);
		Assert.False(PlayerPrefs.HasKey("devLevelLevel1"));
	}
}

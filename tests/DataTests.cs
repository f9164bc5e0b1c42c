/*
 * Checks that saved progress goes through PlayerPrefs under a key made of the profile, the kind
 * and the name (profile "dev", level "Level1" gives devLevelLevel1), and comes back through the
 * Load calls. The first two tests call Play.FreshPrefs before writing anything. The trophy test
 * only checks in memory when AddProgress and SetProgress return true. The manager test runs the
 * first scene, fills and saves every table, reloads the scene to show the tables start empty, then
 * loads them back.
 */
using UnityEngine;
using Xunit;

/// <summary>Saved progress: the keys it is kept under, the one-way flags, the data manager's tables.</summary>
public class DataTests
{
	[Fact]
	public void FlagsAreSavedAsOneOrZeroAndLoadedAsStored()
	{
		Play.FreshPrefs();
		Level level = new Level { Name = "Level1" };
		Secret secret = new Secret { Name = "S1" };
		Trophy trophy = new Trophy { Name = "T1" };
		level.SaveProgress("dev");
		secret.SaveProgress("dev");
		trophy.SaveAchievement("dev");
		// Saving before any change already writes each key, as 0. The fallback of -1 would show if
		// a key had not been written.
		Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerPrefs.GetInt("devLevelLevel1", -1),
			PlayerPrefs.GetInt("devSecretS1", -1), PlayerPrefs.GetInt("devAchievementT1", -1) });

		level.FinishLevel();
		secret.AddSecret();
		trophy.AddProgress(1f);
		level.SaveProgress("dev");
		secret.SaveProgress("dev");
		trophy.SaveAchievement("dev");
		Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerPrefs.GetInt("devLevelLevel1"),
			PlayerPrefs.GetInt("devSecretS1"), PlayerPrefs.GetInt("devAchievementT1") });
		// The trophy's progress is kept under its own key, apart from its earned flag.
		Assert.Equal(1f, PlayerPrefs.GetFloat("devAchievementProgressT1"));

		// a stored 1 sets the flag; a stored 0 clears it
		Level level2 = new Level { Name = "Level1" };
		Secret secret2 = new Secret { Name = "S1" };
		Trophy trophy2 = new Trophy { Name = "T1" };
		level2.LoadProgress("dev");
		secret2.LoadProgress("dev");
		trophy2.LoadAchievement("dev");
		Assert.True(level2.Complete && secret2.Earned && trophy2.Earned);
		PlayerPrefs.SetInt("devLevelLevel1", 0);
		PlayerPrefs.SetInt("devSecretS1", 0);
		PlayerPrefs.SetInt("devAchievementT1", 0);
		level2.LoadProgress("dev");
		secret2.LoadProgress("dev");
		trophy2.LoadAchievement("dev");
		Assert.False(level2.Complete || secret2.Earned || trophy2.Earned);

		// another profile is another key: with nothing stored under it, what the first profile had is gone
		level.LoadProgress("");
		secret.LoadProgress("");
		trophy.LoadAchievement("");
		Assert.False(level.Complete || secret.Earned || trophy.Earned);
		// Loading with nothing stored also resets the trophy's progress to 0, not only its flag.
		Assert.Equal(0f, trophy.CurrentProgress);
	}

	[Fact]
	public void DataValueIsSavedAndLoadedAsIs()
	{
		Play.FreshPrefs();
		Data data = new Data { Name = "Kills", currentProgress = 4f };
		// Nothing is stored under devDataKills yet, so loading keeps the 4 set in the initializer
		// instead of zeroing it.
		data.LoadProgress("dev");
		Assert.Equal(4f, data.currentProgress);
		data.AddProgress(2.5f);
		data.SaveProgress("dev");
		// 4 + 2.5 = 6.5: AddProgress adds to the current value, and the save writes that sum as a
		// float.
		Assert.Equal(6.5f, PlayerPrefs.GetFloat("devDataKills"));
		PlayerPrefs.SetFloat("devDataKills", 1f);
		data.LoadProgress("dev");
		Assert.Equal(1f, data.currentProgress);
	}

	[Fact]
	public void TrophyIsEarnedOnTheCallThatReachesItsTarget()
	{
		Trophy trophy = new Trophy { Name = "T", TargetProgress = 3f };
		Assert.False(trophy.AddProgress(2f));
		// 2 then 2 makes 4, past the target of 3: this call returns true, and the progress is kept
		// at 3.
		Assert.True(trophy.AddProgress(2f));
		Assert.Equal(3f, trophy.CurrentProgress);
		// Once the trophy is earned, further adds and sets return false, so true marks only the
		// call that crosses the target.
		Assert.False(trophy.AddProgress(1f));
		Assert.False(trophy.SetProgress(5f));
		Assert.True(trophy.Earned);

		Trophy set = new Trophy { Name = "S", TargetProgress = 3f };
		// SetProgress follows the same rule: true on the call whose value reaches the target.
		Assert.False(set.SetProgress(2f));
		Assert.True(set.SetProgress(3f));
	}

	[Fact]
	public void ManagerSavesAndLoadsEveryTable_FirstLevelEarnsTheFirstAchievement()
	{
		Play.Start(LANROREX_SceneSetup.FirstScene);
		Play.Wait(Play.Frame);
		LANROREX_DataManager data = Play.Get<LANROREX_DataManager>();
		// Before Level1 is recorded as finished, checking must not grant this achievement.
		data.CheckAchievements();
		Assert.False(data.scriptAchievements.isAchieved("Ca commence bien"));
		data.scriptLevel.AddLevelFinished("Level1");
		data.CheckAchievements();
		Assert.True(data.scriptAchievements.isAchieved("Ca commence bien"));
		data.scriptSecret.AddSecret("Secret2");
		data.scriptLocal.AddProgressToData("EnemiesKilled", 7f);
		data.SaveAllDatas();

		// After the reload, the manager found is a fresh one, and its tables stay empty until
		// LoadAllDatas, as the next assert shows.
		Play.Load(LANROREX_SceneSetup.FirstScene);
		Play.Wait(Play.Frame);
		data = Play.Get<LANROREX_DataManager>();
		Assert.False(data.scriptLevel.isFinished("Level1"));
		data.LoadAllDatas();
		Assert.True(data.scriptLevel.isFinished("Level1"));
		// Only what was recorded comes back: an unfinished level and an unacquired secret stay
		// false.
		Assert.False(data.scriptLevel.isFinished("Level1_2"));
		Assert.True(data.scriptSecret.isAcquired("Secret2"));
		Assert.False(data.scriptSecret.isAcquired("Secret1"));
		Assert.Equal(7f, data.scriptLocal.GetProgressByName("EnemiesKilled"));
		// The achievement earned before the save is restored as well, with no new call to
		// CheckAchievements.
		Assert.True(data.scriptAchievements.isAchieved("Ca commence bien"));
	}
}

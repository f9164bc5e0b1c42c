using System.Linq;

// Custom class in order to hold a list of achievements
// in the game (done in code for option for branches based on game state)
using UnityEngine;

public class LANROREX_DataAchievements : MonoBehaviour {
	public Trophy[] Achievements;
	private int currentRewardPoints;
	private int potentialRewardPoints;

	#region INIT_METHODS
	// Use this for initialization
	private void Start () {
		// Validation only logs. Bad entries stay in the array.
		ValidateAchievements();
		UpdateRewardPointTotals();
	}

	// Make sure that there are no duplicate achievement names and 
	// that there are no negative reward points
	private void ValidateAchievements() {
		// Names are collected as the loop goes, so the second and later copies are reported.
		// Lookups by name always reach the first copy.
		System.Collections.ArrayList achievementNames = new System.Collections.ArrayList();
		foreach(Trophy achievement in Achievements) {
			// Check for negative reward point amounts
			if(achievement.RewardPoints<0) {
				Debug.LogError("AchievementManager::ValidateAchievements() - Achievement with negative RewardPoints! " +
					achievement.Name + " gives " + achievement.RewardPoints + " points!");
			}
			// Check for duplicate names
			if(achievementNames.Contains(achievement.Name)) {
				Debug.LogError("AchievementManager::ValidateAchievements() - Duplicate achievement names! " +
					achievement.Name + " found more than once!");
			}
			achievementNames.Add(achievement.Name);
		}
	}

	#endregion
	#region ACHIEVEMENTPROGRESS

	private Trophy GetAchievementByName(string _achievementName) {
		// Returns null for an unknown name. The comparison is exact and case-sensitive.
		return Achievements.FirstOrDefault(achievement => achievement.Name == _achievementName);
	}

	/// <summary>
	/// Totals are rebuilt from scratch each call. Negative points lower both totals.
	/// </summary>
	private void UpdateRewardPointTotals() {
		currentRewardPoints = 0;
		potentialRewardPoints = 0;
		foreach(Trophy achievement in Achievements) {
			if(achievement.Earned) {
				currentRewardPoints += achievement.RewardPoints;
			}
			// Add all points for each achievement whether earned or not
			potentialRewardPoints += achievement.RewardPoints;
		}
	}

	private void AchievementEarned() {
		UpdateRewardPointTotals();
	}
	#endregion
	#region PUBLIC_ACHIEVEMENT_METHODS

	// Returns whether or not the given achievement has been achieved
	public bool isAchieved(string _achievementName) {
			
				
			Trophy wantedTrophy = GetAchievementByName(_achievementName);
			if (wantedTrophy == null) {
				// An unknown name reads as not earned.
				Debug.LogWarning("LANROREX_AchievementManager::isAchieved - Erreur");
				return false;
			}
            return wantedTrophy.Earned;
				
	}

	// Add progress to an achievement
	public void AddProgressToAchievement(string _achievementName, float _progressAmount) {
		Trophy wantedTrophy = GetAchievementByName(_achievementName);
		if(wantedTrophy == null) {
			Debug.LogWarning("LANROREX_AchievementManager::AddProgressToAchievement() - Trying to add progress " +
				"to an achievemnet that doesn't exist: " + _achievementName);
			return;
		}
		// Totals are only refreshed when AddProgress returns true.
		if(wantedTrophy.AddProgress(_progressAmount)) {
			AchievementEarned();
		}
	}

	// Set progress to an achievement
	public void SetProgressToAchievement(string _achievementName, float _newProgress) {
			
				
			Trophy wantedTrophy = GetAchievementByName(_achievementName);
			if (wantedTrophy == null)
            {
				Debug.LogWarning("LANROREX_AchievementManager::SetProgressToAchievement() - Trying to add progress " +
					"to an achievemnet that doesn't exist: " + _achievementName);
				return;
			}
			if (wantedTrophy.SetProgress (_newProgress)) {
				AchievementEarned ();
			}
		 
		
		
	}
	#endregion
	#region SAVE/LOAD_METHODS

	// Loop through all achievements and save off their earned status & current progress
	public void SaveAchievementProgress(string _profil) {
		foreach(Trophy achievement in Achievements) {
			// Totals are not saved. LoadAchievementProgress recomputes them after loading.
			achievement.SaveAchievement(_profil);
		}
	}

	// Loop through all achievements and load their earned status & current progress
	public void LoadAchievementProgress(string _profil) {
		
		foreach(Trophy achievement in Achievements) {
			achievement.LoadAchievement(_profil);
		}
		UpdateRewardPointTotals ();
	}
	#endregion

}

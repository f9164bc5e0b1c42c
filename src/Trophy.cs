using UnityEngine;

/// <summary>
/// One achievement of LANROREX_DataAchievements: progress counts up to TargetProgress and the
/// trophy is earned once it is reached. AddProgress and SetProgress return true only on the call
/// that earns it.
/// </summary>
[System.Serializable]
public class Trophy {
	public string Name;
	public int RewardPoints;
	public float TargetProgress = 1;
	[HideInInspector]
	public float CurrentProgress;
	[HideInInspector]
	public bool Earned;
	
	public bool AddProgress(float _progress) {
		// An earned trophy keeps its progress.
		if(Earned) return false;
		CurrentProgress += _progress;
		return CheckProgress();
	}
	
	public bool SetProgress(float _progress) {
		if(Earned) return false;
		CurrentProgress = _progress;
		return CheckProgress();
	}
	
	private bool CheckProgress() {
		if(CurrentProgress >= TargetProgress) {
			CurrentProgress = TargetProgress;
			Earned = true;
			return true;
		}
		return false;
	}
	
	public void SaveAchievement(string _profil) {
		int finished = 0 ;
		if (Earned) {
			finished = 1;
		}
		
		// Keys are profile + "Achievement" + Name (1 or 0) and profile + "AchievementProgress" + Name.
		PlayerPrefs.SetInt(_profil + "Achievement" + Name, finished);
		PlayerPrefs.SetFloat(_profil + "AchievementProgress" + Name, CurrentProgress);
	}
	
	public void LoadAchievement(string _profil) {
		// The profile's own values, as for levels and secrets: nothing stored is no progress.
		CurrentProgress = PlayerPrefs.GetFloat(_profil + "AchievementProgress" + Name);
		Earned = PlayerPrefs.GetInt(_profil + "Achievement" + Name) == 1;
	}
	
}

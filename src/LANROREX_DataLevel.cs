using System.Linq;
using UnityEngine;

[System.Serializable]
public class Level {
	public string Name;
	[HideInInspector]
	public bool Complete;
	
	public void FinishLevel(){
		// Completion only goes from false to true; only loading sets it back to what is stored.
		if(Complete) return;
		Complete = true;
	}
	
	public void SaveProgress(string _profil) {
		//save du niveau en bool
		int finished = 0 ;
		if (Complete) {
			finished = 1;
        }

		
		// The key has no separator: profile "A" and level "1" give "ALevel1". The value is 1 or 0.
		PlayerPrefs.SetInt(_profil + "Level" + Name, finished);
	}
	
	public void LoadProgress(string _profil) {
		Complete = false;
		if(PlayerPrefs.HasKey(_profil + "Level" + Name)) {
					int finished = PlayerPrefs.GetInt (_profil + "Level" + Name);
		// Loading reads the profile's own value: a stored 0 or a missing key leaves the level
		// unfinished, whatever was in memory.
		if(finished == 1) {
						Complete = true;
				}
		}
	}
	
}

public class LANROREX_DataLevel : MonoBehaviour {
	public Level[] Levels;
	// Use this for initialization
	private void Start () {
	
	}
	
	private void ForceAllLevelsActive() {
		Debug.Log ("FORCE LEVELS ACTIVE");
		const string profil = "dev";
		foreach(Level level in Levels) {
			PlayerPrefs.SetInt(profil + "Level" + level.Name, 1);
		}
	}
	private void ForceAllLevelsNotActive() {
		Debug.Log ("FORCE LEVELS NOT ACTIVE");
		const string profil = "dev";
		foreach(Level level in Levels) {
			PlayerPrefs.SetInt(profil + "Level" + level.Name, 0);
		}
	}
	private Level GetLevelByName(string _levelName) {
		return Levels.FirstOrDefault(level => level.Name == _levelName);
	}

	#region PUBLIC_ACHIEVEMENT_METHODS
	
	// Returns whether or not the given level has been finished
	public bool isFinished(string _levelName) {
		Level wantedLevel = GetLevelByName(_levelName);
		if (wantedLevel == null) {
			Debug.LogWarning("LANROREX_DataLevel::isFinished() - Erreur");
			return false;
		}
		return wantedLevel.Complete;

	}
	
	// Marks the given level as finished
	public void AddLevelFinished(string _levelName) {
		Level wantedLevel = GetLevelByName(_levelName);
		if(wantedLevel == null) {

			// Unknown names are ignored silently, unlike isFinished, which logs.
			return;
		}
		wantedLevel.FinishLevel();
	}
	#endregion
	
	#region SAVE/LOAD_METHODS
	
	// Loop through all levels and save their completion status
	public void SaveLevelProgress(string _profil) {
		foreach(Level level in Levels) {
			level.SaveProgress(_profil);
		}
	}
	
	// Loop through all levels and load their completion status
	public void LoadLevelProgress(string _profil) {
		
		foreach(Level level in Levels) {
			level.LoadProgress(_profil);
		}
	}
	#endregion
}

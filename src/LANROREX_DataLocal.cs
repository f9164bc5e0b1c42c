/*
 * Holds named float values that callers read, add to or overwrite by name, and saves them to
 * PlayerPrefs under the profile, "Data" and the name. For example, profile "p1" and name "Coins"
 * give the key "p1DataCoins". Lookup takes the first entry whose name matches, so a repeated name
 * only ever reaches its first entry.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Data {
	public string Name;
	public string Description;
	
	[HideInInspector]
	public float currentProgress;

	public void AddProgress(float _progress){
		currentProgress += _progress;

		return;
	}
	public void SetProgress(float _progress){
		currentProgress = _progress;
		
		return;
	}
	
	public void SaveProgress(string _profil) {
		PlayerPrefs.SetFloat(_profil + "Data" + Name, currentProgress);
	}
	
	/// <summary>
	/// A missing key leaves the value in memory as it was, so loading a profile with nothing stored
	/// does not reset it.
	/// </summary>
	public void LoadProgress(string _profil) {
		if(PlayerPrefs.HasKey(_profil + "Data" + Name)) {
			currentProgress = PlayerPrefs.GetFloat(_profil + "Data" + Name);
		}
	}
	
}

public class LANROREX_DataLocal : MonoBehaviour {
	
	public Data[] LocalData;
	// Use this for initialization
	private void Start () {

	}

	private Data GetDataByName(string _dataName) {
		return LocalData.FirstOrDefault(data => data.Name == _dataName);
	}
	
	#region PUBLIC_DATA_METHODS
	
	// Returns progress of given variable
	public float GetProgressByName(string _dataName) {
		Data wantedData = GetDataByName(_dataName);
		if (wantedData == null) {
			Debug.LogWarning("LocalData::GetProgressByName() - Trying to get progress " +
			                 "to a data that doesn't exist: " + _dataName);
			// -1 marks an unknown name, but a stored value of -1 reads the same.
			return -1;

		}
		return wantedData.currentProgress;
	}

	// Add progress to a data entry
	// Similair to AchievementManager::AddProgressToAchievement()
	public void AddProgressToData(string _dataName, float _progressAmount) {
		Data wantedData = GetDataByName(_dataName);
		if(wantedData == null) {
			Debug.LogWarning("LocalData::AddProgressToData() - Trying to add progress " +
			                 "to a data that doesn't exist: " + _dataName);
			return;
		}
		// No bound or threshold applies here; the value simply accumulates.
		wantedData.AddProgress(_progressAmount);

	}
	
	// Set progress of a data entry
	// Similair to AchievementManager::SetProgressToAchievement()
	public void SetProgressToData(string _dataName, float _newAmount) {
		Data wantedData = GetDataByName(_dataName);
		if (wantedData == null) {
			Debug.LogWarning("LocalData::SetProgressToData() - Trying to add progress " +
			                 "to a data that doesn't exist: " + _dataName);
			return;
		}
		wantedData.SetProgress(_newAmount);
	}
	#endregion
	#region SAVE/LOAD_METHODS
	
	// Loop through all Data and save them
	public void SaveDataProgress(string _profil) {
		// Writes every entry, including ones unchanged since loading.
		foreach(Data data in LocalData) {
			data.SaveProgress(_profil);
		}
	}
	
	// Loop through all Data and loads them
	public void LoadDataProgress(string _profil) {
		
		foreach(Data data in LocalData) {
			data.LoadProgress(_profil);
		}
	}
	#endregion
}

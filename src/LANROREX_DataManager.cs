using UnityEngine;

public class LANROREX_DataManager : MonoBehaviour {
	public LANROREX_DataAchievements scriptAchievements;
	public LANROREX_DataLocal scriptLocal;
	public LANROREX_DataLevel scriptLevel;
	public LANROREX_DataSecret scriptSecret;

	public string sProfil;

	// Use this for initialization
	private void Start () {
		// Overwrites any Inspector value. A profile set before Start is lost.
		sProfil = string.Empty;
	}
	public void LoadAllDatas(){
		scriptAchievements.LoadAchievementProgress (sProfil);
		scriptLocal.LoadDataProgress (sProfil);
		scriptLevel.LoadLevelProgress (sProfil);
		scriptSecret.LoadSecretProgress (sProfil);

	}

	public void SaveAllDatas(){
		scriptAchievements.SaveAchievementProgress (sProfil);
		scriptLocal.SaveDataProgress (sProfil);
		scriptLevel.SaveLevelProgress (sProfil);
		scriptSecret.SaveSecretProgress (sProfil);
	}

	/// <summary>
	/// Every call made while Level1 is finished adds another 1. The achievement name must match the
	/// Trophy Name exactly.
	/// </summary>
	public void CheckAchievements(){
		//un checking soit la condition est remplie soit on se casse
		//par exemple level fini
		if (scriptLevel.isFinished ("Level1")) {
			scriptAchievements.AddProgressToAchievement("Ca commence bien" ,1);
		}

	}
}

using System.Linq;
using UnityEngine;

[System.Serializable]
public class Secret {
	public string Name;
	[HideInInspector]
	public bool Earned;
	
	public void AddSecret(){
		// One-way. Only loading sets Earned back to what is stored.
		if(Earned) return;
		Earned = true;
	}
	
	public void SaveProgress(string _profil) {
		int finished = 0 ;
		if (Earned) {
			finished = 1;
		}
		
		
		// Key is profile + "Secret" + Name, storing 1 or 0.
		PlayerPrefs.SetInt(_profil + "Secret" + Name, finished);
	}
	
	public void LoadProgress(string _profil) {
		Earned = false;
		if(PlayerPrefs.HasKey(_profil + "Secret" + Name)) {
			int finished = PlayerPrefs.GetInt (_profil + "Secret" + Name);
			// A stored 0 or a missing key leaves it not earned, whatever was in memory.
			if(finished == 1) {
				Earned = true;
			}
		}
	}
	
}

public class LANROREX_DataSecret : MonoBehaviour {
	public Secret[] Secrets;
	// Use this for initialization
	private void Start () {
		
	}
	
	private Secret GetSecretByName(string _secretName) {
		return Secrets.FirstOrDefault(secret => secret.Name == _secretName);
	}
	
	#region PUBLIC_ACHIEVEMENT_METHODS
	
	// Returns whether or not the given secret was acquired
	public bool isAcquired(string _secretName) {
		Secret wantedSecret = GetSecretByName(_secretName);
		if (wantedSecret == null) {
			Debug.LogWarning("LANROREX_DataSecred::isAcquired() - Erreur");
			return false;
		}
		return wantedSecret.Earned;
		
	}

	public void AddSecret(string _secretName) {
		Secret wantedSecret = GetSecretByName(_secretName);
		if(wantedSecret == null) {
			// Unknown names are ignored silently. Callers can use Exists to check first.
			return;
		}
		wantedSecret.AddSecret();
	}
	#endregion

	#region SAVE/LOAD_METHODS
	
	// Loop through all secrets and save their earned status 
	public void SaveSecretProgress(string _profil) {
		foreach(Secret secret in Secrets) {
			secret.SaveProgress(_profil);
		}
	}
	
	// Loop through all Secrets and load their earned status
	public void LoadSecretProgress(string _profil) {
		
		foreach(Secret secret in Secrets) {
			secret.LoadProgress(_profil);
		}
	}
	#endregion
    public bool Exists(string _secretName)
    {
        Secret wantedSecret = GetSecretByName(_secretName);
        
        return wantedSecret != null;
       

    }
}

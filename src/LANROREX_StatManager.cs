/*
 * Counts secrets found and enemies killed during a level and measures the time since the level
 * started.
 */
#pragma warning disable 11001

using UnityEngine;

public class LANROREX_StatManager : MonoBehaviour
{
	int iSecrets;
	int iEnemiesKilled;
	public int iTotalSecrets;
	float fTime;
	
	// Use this for initialization
	void Start ()
	{
		// Time.time at Start is the baseline that GetLevelTime subtracts from the current time.
		fTime = Time.time;
		Debug.Log("START : "+fTime );
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public int GetSecretsNumber()
	{
		return iSecrets;	
	}
	public int GetSecretsTotal()
	{
		return iTotalSecrets;	
	}
	
	public void AddSecret()
	{
		iSecrets++;
	}

	public int GetEnemiesKilledNumber()
	{
		return iEnemiesKilled;	
	}
	
	public void AddEnemyKilled()
	{
		iEnemiesKilled++;
	}
	
	public float GetLevelTime()
	{
		return  Time.time - fTime ;
	}
}

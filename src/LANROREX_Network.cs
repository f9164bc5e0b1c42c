/*
 * Keeps per-level player stats and exchanges a JSON text with a web service. Login posts
 * credentials and keeps the reply body in sFile. ReadFile parses sFile into jFile, WriteFile
 * serialises jFile back into sFile, and SendFile posts sFile as the data field. Both network
 * methods are coroutines that share a ten-second timeout loop and stop early on a timeout or an
 * error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One record per level, looked up by sLevelName.
/// </summary>
[Serializable]
public class Stats
{
	public string sLevelName;
	public int iLostLife;
	public int iTime;
	public int iKill;
	
	public Stats()
	{
		
	}
}


public class LANROREX_Network:MonoBehaviour
{
	public LANROREX_StatManager scrptStatManager;
	
	private string sLoginUrl = string.Empty;
	private string sUploadUrl = string.Empty;
	private string sFile;
	
	private IDictionary jFile;
	
	
	private string sCurrentLevel;
	private string dataPlayer;
	private int dataLevel;
	private int dataSecret;
	private float dataPlayed;
	public Stats[] dataStatLevel;
	
	private void Start() {
		sCurrentLevel = Application.loadedLevelName;
		Debug.Log("sCurrentLevel: " + sCurrentLevel + string.Empty);
	}
	
	// Local
	private Stats GetDataStatByLevel(string _levelName)
	{
		// Returns the first entry with a matching name, or null when none matches.
		return dataStatLevel.FirstOrDefault(dataStat => dataStat.sLevelName == _levelName);
	}
	
	// Online
	private IEnumerator Login(string _login, string _pass)
	{
		WWWForm form = new WWWForm();
		form.AddField("login", _login);
		form.AddField("pass", _pass);
		
		WWW www = new WWW(sLoginUrl, form);
		
		// Summing Time.deltaTime measures the limit in scaled game time; with timeScale at 0 the
		// sum stays 0 and the loop never times out.
		float elapsedTime = 0.0f;
		
		// Wait until the download is done or the timeout elapses
		while (!www.isDone)
		{
			elapsedTime += Time.deltaTime;
			
			if (elapsedTime >= 10.0f)
			{
				Debug.LogError("Login Failed");
				break;
			}
			
			yield return null;
		}
		
		// Reached either on completion or after the break. An unfinished request or any error text
		// logs and ends without changing sFile.
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
			yield break;
		}
		
		yield return www;
		
		sFile = www.text;
		Debug.Log(elapsedTime + " : " + sFile);
		// An empty or null body sends control to CreateFile instead of keeping a usable file.
		if(sFile == string.Empty || sFile == null)
		{
			CreateFile();
		}
	}
	
	private void CreateFile()
	{
	}
	
	private void ReadFile()
	{
		// The cast gives null when the text is not a JSON object, leaving jFile null for
		// WriteFile.
		jFile = MiniJSON.Json.Deserialize(sFile) as Dictionary<string, object>;
	}
	
	private void WriteFile()
	{
		sFile = MiniJSON.Json.Serialize(jFile);
	}
	
	
	private IEnumerator SendFile()
	{
		WWWForm form = new WWWForm();
		form.AddField("data", sFile);
		
		WWW www = new WWW(sUploadUrl, form);
		
		float elapsedTime = 0.0f;
		
		// Wait until the download is done or the timeout elapses
		while (!www.isDone)
		{
			elapsedTime += Time.deltaTime;
			
			if (elapsedTime >= 10.0f)
			{
				Debug.LogError("Upload Failed");
				break;
			}
			
			yield return null;
		}
		
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
			yield break;
		}
		
		yield return www;
		
		Debug.Log(elapsedTime + " : " + www.text);
	}
	
}

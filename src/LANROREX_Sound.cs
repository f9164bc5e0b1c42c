/*
 * Indexes the inspector's clips by name, applies the saved sound setting on Awake, and keeps a
 * list of audio sources that are paused and resumed together.
 */
#pragma warning disable 11001

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LANROREX_Sound : MonoBehaviour
{
	public AudioClip[] acSounds;
	private Hashtable hshTableSounds;
	public Delegates.FunctionCallBackBenchmark fctDelegate;
	//--------------------------------------------------------------------------
	void Awake ()
	{
		hshTableSounds = new Hashtable();
		alPausableSound = new ArrayList();
		int iCount = acSounds.Length;
		for(int i = 0; i < iCount; i++)
		{
			 // Hashtable.Add throws if two clips share a name.
			 hshTableSounds.Add(acSounds[i].name, acSounds[i]);
		}
		// Sound is muted only when the saved CfgSound equals C_BOOL_FALSE; a missing key counts as
		// on.
		DisableSound(PlayerPrefs.GetInt("CfgSound", (int)EN_CONST.C_BOOL_TRUE) == (int)EN_CONST.C_BOOL_FALSE);
	}
	
	public AudioClip GetSoundByName(string _sSoundName)
	{
		if(hshTableSounds.ContainsKey(_sSoundName) == true)
			return hshTableSounds[_sSoundName] as AudioClip;
		else
		{
			Debug.LogWarning("SOUND NOT REGISTERED : " + _sSoundName);
			// Unknown names fall back to the clip named _default, or to null if that clip is
			// missing too.
			return hshTableSounds["_default"] as AudioClip;
		}
	}
	
	public bool Contains(string _sSoundName)
	{
		return hshTableSounds.ContainsKey(_sSoundName);
	}
	
	
	ArrayList alPausableSound;
	
	public void AddSoundToPausable(AudioSource _asSound)
	{
		alPausableSound.Add(_asSound);
	}
	
	public void RemoveSoundFromPausable(AudioSource _asSound)
	{
		
		alPausableSound.Remove(_asSound);
	}
	
	public void PauseAllSound()
	{
		foreach(AudioSource source in alPausableSound)
		{
			source.Pause();
		}
	}
	
	public void UnpauseAllSound()
	{
		foreach(AudioSource source in alPausableSound)
		{
			source.Play();
		}
	}
	
	public void DisableSound(bool _bDisabled)
	{
		// Muting sets the global listener volume, so it affects every audio source.
		AudioListener.volume = _bDisabled ? 0 : 1;
	}
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LANROREX_MusicManager: MonoBehaviour
{
	delegate void FState();
	
	public AudioClip[] acMusicsWorld;
	public AudioClip[] acMusicsBattle;
	public AudioClip[] acMusicsMenus;

	public string sMusicWin;
	public string sMusicLoose;
	private AudioClip acMusicLoose;
	private AudioClip acMusicWin;
	
	public float fVolumeInit;
	public string sInitMusic;
	
	private Hashtable hshTableMusics;
	private AudioSource asCurrentAudioSource;
	
	private FState StateMethod;
	private string sNextClipToPlay;
	private float fFadeOutDuration;
	private float fFadeinDuration;
	private bool bFadeInLoop;
	
	private float fFadeOutVolume;
	
	private float fGeneralVolume;
	private float fVolume;
	
	void Start()
	{
		fGeneralVolume = 1f;

		// Clips are keyed by asset name, and Hashtable.Add throws on a duplicate key. Names must
		// therefore be unique across all three arrays.
		gameObject.tag = "LANROREX_MusicManager";
		
		// Init hashtable for music to play
		hshTableMusics = new Hashtable();
		
		// Add np matter what music we play in level to the potential libry of listable musics
		int iMusicListLength = acMusicsWorld.Length;
		for(int i=0; i<iMusicListLength; i++)
		{
			hshTableMusics.Add(acMusicsWorld[i].name, acMusicsWorld[i]);
		}
		
		iMusicListLength = acMusicsBattle.Length;
		for(int i=0; i<iMusicListLength; i++)
		{
			hshTableMusics.Add(acMusicsBattle[i].name, acMusicsBattle[i]);
		}
		
		iMusicListLength = acMusicsMenus.Length;
		for(int i=0; i<iMusicListLength; i++)
		{
			hshTableMusics.Add(acMusicsMenus[i].name, acMusicsMenus[i]);
		}
		
		asCurrentAudioSource = this.gameObject.audio;
		
		// Init first state of the state machine
		StateMethod = EnterIdle;
		
		if(sInitMusic != string.Empty)
		{
			// sInitMusic must be a key in the table. It starts with no fade out and a 0.5 second
			// fade in.
			PlayMusic(sInitMusic, 0.0f, 0.5f, true, fVolumeInit);
		}
	}
	
	
	public void PlayMusic(string _sMusicName, float _fFadeOutDuration, float _fFadeInDuration, bool _bLoop, float _fVolume)
	{
		// Only the immediate-play branch uses this divided value. The faded branch resets fVolume
		// to the raw value below.
		fVolume = _fVolume /  fGeneralVolume;
		// Stop current music if it is playing
		if(_fFadeOutDuration == 0.0f)
		{
			// Fade duration is 0 which force a curt audio source stop
			if(asCurrentAudioSource.isPlaying)
			{
				asCurrentAudioSource.Stop();
			}
		}
		else
		{
			fFadeOutDuration = _fFadeOutDuration;
			// Select method which fade audio source over a duration period
			StateMethod = EnterFadeOutMusic;
		}
		
		// Queue new clip to play
		if(_fFadeInDuration == 0.0f && _fFadeOutDuration == 0.0f)
		{
			// No fade specified so we play the right away
			sNextClipToPlay = string.Empty;
			// An unknown name gives a null clip, since the Hashtable indexer returns null for a
			// missing key.
			asCurrentAudioSource.clip = hshTableMusics[_sMusicName] as AudioClip;
			asCurrentAudioSource.loop = _bLoop;
			asCurrentAudioSource.volume = fVolume;
			asCurrentAudioSource.Play();
		}
		else
		{
			// Fade In specified, or a fade out first, which starts the fade in (at once with no
			// fade in duration) once the old music is silent
			fVolume = _fVolume;
			bFadeInLoop = _bLoop;
			fFadeinDuration = _fFadeInDuration;
			sNextClipToPlay = _sMusicName;
			// With a fade out, the new clip waits in sNextClipToPlay until FadeOutMusic has
			// silenced the old one.
			if(_fFadeOutDuration == 0.0f)
				StateMethod = EnterFadeInMusic;
		}
	}
	
	public void StopMusic(float _fFadeOutDuration)
	{
		// Stop current music if it is playing
		if(_fFadeOutDuration == 0.0f)
		{
			// Fade duration is 0 which force a curt audio source stop
			asCurrentAudioSource.Stop();
		}
		else
		{
			fFadeOutDuration = _fFadeOutDuration;
			// Select method which fade audio source over a duration period
			StateMethod = EnterFadeOutMusic;
		}
	}
	
	public void PlayMusicWin()
	{
		if(acMusicWin==null)
		{
			// Loaded once from Resources/Musics and cached. Later calls skip the Add, which would
			// throw on the same name.
			acMusicWin = Resources.Load("Musics/"+sMusicWin) as AudioClip;
			hshTableMusics.Add(acMusicWin.name, acMusicWin);
		}
		PlayMusic(acMusicWin.name, 0.0f, 0.0f, true, 0.5f);
	}
	
	public void PlayMusicLoose()
	{
		if(acMusicLoose==null)
		{
			acMusicLoose = Resources.Load("Musics/"+sMusicLoose) as AudioClip;
			hshTableMusics.Add(acMusicLoose.name, acMusicLoose);
		}
		PlayMusic(acMusicLoose.name, 0.0f, 0.0f, true, 0.5f);
	}
	
	public void SetMusicWorld()
	{
		PlayMusic(acMusicsWorld[0].name, 0.0f, 0.4f, true,fVolumeInit);
	}
	
	public void SetMusicBattle()
	{
		PlayMusic(acMusicsBattle[0].name, 0.0f, 0.4f, true,fVolumeInit);
	}
	
	public bool bIsPlaying()
	{
		return asCurrentAudioSource.isPlaying;
	}
	
	//// State Method :
	//  - EnterIdle
	//  - Idle
	//  - EnterFadeOutMusic
	//  - FadeOutMusic
	//  - EnterFadeInMusic
	//  - FadeInMusic
	///////////////////////////////////////////////////
	private void EnterIdle()
	{
		StateMethod = Idle;
	}
	
	private void Idle()
	{
	}
	
	private void EnterFadeOutMusic()
	{
		// Get audio source volume
		fFadeOutVolume = asCurrentAudioSource.volume;
		
		// Applly fade out
		StateMethod = FadeOutMusic;
		// Runs the first step in this same frame instead of waiting for the next Update.
		StateMethod();
	}
	
	private void FadeOutMusic()
	{
		if(asCurrentAudioSource.isPlaying)
		{
			// Reduce audio source volume
			asCurrentAudioSource.volume = Mathf.Clamp(asCurrentAudioSource.volume - (Time.deltaTime * (fFadeOutVolume/fFadeOutDuration)), 0.0f, 1.0f);
			// Is audio source volume back to zero ?
			if(asCurrentAudioSource.volume <= 0.0f)
			{
				// Yes
				asCurrentAudioSource.volume = 0.0f;
				asCurrentAudioSource.Stop();
				// Do we have to play a new clip ?
				if(sNextClipToPlay == string.Empty)
				{
					// No new clip to play so we idle
					StateMethod = EnterIdle;
				}
				else
				{
					// Yes we have to play a new audio clip so we fade in
					StateMethod = EnterFadeInMusic;
				}
				StateMethod();
			}
		}
		else
		{
			// Do we have to play a new clip ?
			if(sNextClipToPlay == string.Empty)
			{
				// No new clip to play so we idle
				StateMethod = EnterIdle;
			}
			else
			{
				// Yes we have to play a new audio clip so we fade in
				StateMethod = EnterFadeInMusic;
			}
			StateMethod();
		}
	}
	
	private void EnterFadeInMusic()
	{
		// Change current audio source clip
		asCurrentAudioSource.clip = hshTableMusics[sNextClipToPlay] as AudioClip;
		// Starts silent and climbs to fVolume in FadeInMusic.
		asCurrentAudioSource.volume = 0.0f;
		asCurrentAudioSource.loop = bFadeInLoop;
		asCurrentAudioSource.Play();
		
		// Clear next music to play cache
		sNextClipToPlay = string.Empty;
		
		// We fade in
		StateMethod = FadeInMusic;
		StateMethod();
	}
	
	private void FadeInMusic()
	{
		// Increase audio source volume
		asCurrentAudioSource.volume += Time.deltaTime * (fVolume/fFadeinDuration);
		
		// Is audio source fully fade in
		if(asCurrentAudioSource.volume >= fVolume)
		{
			// Yes
			asCurrentAudioSource.volume = fVolume;
			// We are done so we idle
			StateMethod = EnterIdle;
			StateMethod();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Apply current state method
		StateMethod();
	}
}

/*
 * Keeps one object's AudioSources in a hashtable keyed by sound name and plays them by name. A
 * name ending in RAND registers the numbered variants found in the sound library, and
 * PlayRandomSound picks one of them at random. Each play path registers its source with the shared
 * sound library as pausable, and StopSound and PauseSound remove it again.
 */
using System;
using UnityEngine;
using System.Collections;

public class TWEAK_Sound : MonoBehaviour 
{
	/// <summary>
	/// Created on the first registration; the play methods index it directly, so CreateSoundInMap
	/// must run before any playback.
	/// </summary>
	private Hashtable hshAudioSources;
	
	private LANROREX_VariableStore scrptVariableStore;
	private LANROREX_Sound scrptSound;
	
	public AudioSource CreateSoundInMap( GameObject _goGameObject, string _sSoundName, bool _bIsLooping = false, float _fVolume = 1 )
	{
		// Sound Random
		if ( _sSoundName.Length > 4 && _sSoundName.Substring( _sSoundName.Length-4,4 ) == "RAND" )
		{
			CreateRandomSoundInMap( _goGameObject, _sSoundName.Substring( 0,_sSoundName.Length-4), _bIsLooping,_fVolume );
			return null;
		}
		
		if ( _sSoundName != string.Empty )
		{
			if ( hshAudioSources == null )
			{
				hshAudioSources = new Hashtable();
			}

			if ( scrptVariableStore == null )
			{
				scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
				scrptSound = scrptVariableStore.scrptSound;
			}		
		
			// Each call adds a new AudioSource to the given object; playOnAwake is off so it stays
			// silent until a play method runs.
			AudioSource asTemp = _goGameObject.AddComponent< AudioSource >();
			asTemp.loop = _bIsLooping;
			asTemp.playOnAwake = false;
			asTemp.volume = _fVolume;
			asTemp.clip = scrptSound.GetSoundByName( _sSoundName );
			asTemp.rolloffMode = AudioRolloffMode.Linear;
			asTemp.dopplerLevel = 0;
			asTemp.maxDistance = 100;
						
			// Hashtable.Add throws if the same name is registered twice on this component.
			hshAudioSources.Add( _sSoundName, asTemp );
			
			return asTemp;
		}
		
		return null;
	}
	
	private void CreateRandomSoundInMap( GameObject _goGameObject, string _sSoundPrefix, bool _bIsLooping, float _fVolume )
	{
		if ( _sSoundPrefix != string.Empty )
		{		
			if ( hshAudioSources == null )
			{
				hshAudioSources = new Hashtable();
			}

			if ( scrptVariableStore == null )
			{
				scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
				scrptSound = scrptVariableStore.scrptSound;
			}
			
			int iRequestInt = 0;
			// Probes prefix1, prefix2 and so on up to prefix50 and stops at the first number the
			// library lacks, so variants must be numbered from 1 without gaps.
			while ( iRequestInt < 50 )
			{
				iRequestInt = iRequestInt + 1;
				if ( scrptSound.Contains( _sSoundPrefix + iRequestInt ) )
				{
				
					CreateSoundInMap( _goGameObject, _sSoundPrefix + iRequestInt, _bIsLooping,_fVolume );
				}
				else
				{
					return;
				}
			}
		}
	}
	
	public void PlayRandomSound( string _sSoundPrefix )
	{
		// Sound Random
		if ( _sSoundPrefix.Length <= 4 || ( _sSoundPrefix.Length > 4 && _sSoundPrefix.Substring( _sSoundPrefix.Length-4,4 ) != "RAND" ) )
		{
			PlaySound( _sSoundPrefix );
			return;
		}
		else
		{
			_sSoundPrefix = _sSoundPrefix.Substring( 0,_sSoundPrefix.Length-4);
		}
		
		if ( _sSoundPrefix != string.Empty )
		{					
			int iNbMaxClipsRandom = 1;
	
			bool bSearching = true;
			while (bSearching)
			{
				// Counts up from 1 until a name is missing: with prefix1 to prefix3 registered,
				// the loop ends at 4.
				if ( !hshAudioSources.ContainsKey( _sSoundPrefix + iNbMaxClipsRandom ) )
				{
					bSearching = false;
					break;
				}
				
				iNbMaxClipsRandom = iNbMaxClipsRandom + 1;
			}
		
			// With 3 variants, Ceil(value * 3) gives 1, 2 or 3, and 0 only when value is exactly
			// 0; the float appends as plain digits, for example prefix2.
			float fRandomSound = Mathf.Ceil(UnityEngine.Random.value * (iNbMaxClipsRandom-1));
			
			PlaySound( _sSoundPrefix + fRandomSound );
		}	
	}

	public void PlaySound( string _sSoundName )
	{
		if ( _sSoundName != string.Empty )
		{		
			// Get AudioSource
			AudioSource asTemp = hshAudioSources[ _sSoundName ] as AudioSource;
			if ( !asTemp ) { Debug.LogWarning( "SOURCE NOT FOUND : " + _sSoundName ); return; }
			
			// if Loop then PlayOneShot
			if ( !asTemp.loop )
			{
				// Non-looping sources restart through PlaySoundOneShot, while looping ones are
				// registered as pausable and started directly.
				PlaySoundOneShot( _sSoundName );
			}
			else
			{
				scrptSound.AddSoundToPausable( asTemp );
				asTemp.Play();			
			}		
		}
	} 	
	
	public void PlaySound( string _sSoundName, float _fVolume )
	{
		if ( _sSoundName != string.Empty )
		{		
			// Get AudioSource
			AudioSource asTemp = hshAudioSources[ _sSoundName ] as AudioSource;

			// if Loop then PlayOneShot
			if ( !asTemp.loop )
			{
				PlaySoundOneShot( _sSoundName, _fVolume );
			}
			else
			{
				asTemp.volume = _fVolume;
				scrptSound.AddSoundToPausable( asTemp );
				asTemp.Play();
			}		
		}
	} 		
	
	public void PlaySoundOneShot( string _sSoundName )
	{
		if ( gameObject.active )
		{
			if ( _sSoundName != string.Empty )
			{		
				// Get AudioSource
				AudioSource asTemp = hshAudioSources[ _sSoundName ] as AudioSource;
				scrptSound.AddSoundToPausable( asTemp );
				// A source that is already playing is stopped first so the clip restarts from the
				// beginning.
				if ( asTemp.isPlaying )
					asTemp.Stop();
				asTemp.Play();
	
				StartCoroutine( DelayedStopSource( asTemp ) );
			}		
		}
	}
	
	public void PlaySoundOneShot( string _sSoundName, float _fVolume )
	{
		if ( _sSoundName != string.Empty )
		{		
			// Get AudioSource
			AudioSource asTemp = hshAudioSources[ _sSoundName ] as AudioSource;
			scrptSound.AddSoundToPausable( asTemp );
			if ( asTemp.isPlaying )
				asTemp.Stop();
			asTemp.volume = _fVolume;
			asTemp.Play();

			StartCoroutine( DelayedStopSource( asTemp ) );
		}	
	}	
	
	private IEnumerator DelayedStopSource( AudioSource _asSource )
	{
		while ( _asSource != null && _asSource.isPlaying )
		{
			yield return null;
		}

		_asSource.Stop();
	}		
	
	public void PlaySoundDelay( string _sSoundName, ulong _delay )
	{
		if ( _sSoundName != string.Empty )
		{		
			// Get AudioSource
			AudioSource asTemp = hshAudioSources[ _sSoundName ] as AudioSource;
			scrptSound.AddSoundToPausable( asTemp );
			// AudioSource.Play(ulong) takes a delay in samples at 44.1 kHz, so 44100 delays the
			// sound by one second.
			asTemp.Play( _delay );
		}
	}	
	
	public void StopSound( string _sSoundName )
	{
		if ( _sSoundName != string.Empty )
		{		
			// Get AudioSource
			AudioSource asTemp = hshAudioSources[ _sSoundName ] as AudioSource;
			scrptSound.RemoveSoundFromPausable( asTemp );
			asTemp.Stop();
		}
	}	
	
	public void PauseSound( string _sSoundName )
	{
		if ( _sSoundName != string.Empty )
		{		
			// Get AudioSource
			AudioSource asTemp = hshAudioSources[ _sSoundName ] as AudioSource;
			scrptSound.RemoveSoundFromPausable( asTemp );
			asTemp.Pause();
		}
	}		
	
	public void DestroyScript()
	{
	}	
}

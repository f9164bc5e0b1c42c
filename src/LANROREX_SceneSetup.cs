#pragma warning disable 11001

using UnityEngine;
using System;

/// <summary>
/// The scenes that Unity's editor would hold, written as code: for each scene name the game loads, the
/// objects with their components and field values, and what a level script would connect. The art is
/// missing: textures, clips, sounds and particles are blank placeholders with the names the code uses.
/// The host hands scene loading over to Build.
/// </summary>
public static partial class LANROREX_SceneSetup
{
	public const string FirstScene = "LevelLogos";
	// The level table, in play order. The hub shows every level but the last one.
	public static readonly string[] LevelNames = { "Level1", "Level1_2", "Level1_2 - Boss", "Level2 - Boss" };

	public static void Build(string _sSceneName)
	{
		switch (_sSceneName)
		{
			case FirstScene: Logos(); break;
			case "LevelMainMenu": MainMenu(); break;
			case "LevelLicenceKey": LicenceKey(); break;
			case "levelLoader": Loader(); break;
			// A developer's scene of its own: it wipes every saved preference when it starts
			case "ResetPrefs": Obj("ResetPrefs", null).AddComponent<TWEAK_ResetPrefs>(); break;
			default:
				if (Array.IndexOf(LevelNames, _sSceneName) >= 0)
					Level(_sSceneName);
				else
					Debug.LogError("Scene not found: " + _sSceneName);
				break;
		}
	}

	//---------------------------------------------------------------------------------
	//	Building blocks
	//---------------------------------------------------------------------------------
	static GameObject Obj(string _sName, Transform _trsfParent, Vector3 _v3Pos)
	{
		GameObject go = new GameObject(_sName);
		go.transform.parent = _trsfParent;
		go.transform.localPosition = _v3Pos;
		return go;
	}

	static GameObject Obj(string _sName, Transform _trsfParent)
	{
		return Obj(_sName, _trsfParent, Vector3.zero);
	}

	/// <summary>An object shown on screen: a renderer with a blank material.</summary>
	static GameObject Shown(string _sName, Transform _trsfParent, Vector3 _v3Pos)
	{
		GameObject go = Obj(_sName, _trsfParent, _v3Pos);
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(_sName);
		return go;
	}

	/// <summary>A prefab or view held by the game: out of the scene until instantiated.</summary>
	static GameObject Prefab(string _sName)
	{
		return Engine.NewPrefab(_sName);
	}

	static AudioClip Sound(string _sName, float _fLength)
	{
		return AudioClip.Create(_sName, (int)(44100 * _fLength), 1, 44100, false, false);
	}

	static AnimationClip Clip(string _sName, float _fLength, WrapMode _eWrap)
	{
		AnimationClip clip = new AnimationClip(_sName, _fLength);
		clip.wrapMode = _eWrap;
		return clip;
	}

	//---------------------------------------------------------------------------------
	//	Services every scene holds
	//---------------------------------------------------------------------------------
	/// <summary>
	/// The VariableStore with the data manager and its four tables, sound, music, particles, the main
	/// camera and the language setting. Each scene adds what else its scripts use.
	/// </summary>
	static LANROREX_VariableStore Services(string _sInitMusic)
	{
		GameObject goStore = Obj("VariableStore", null);
		goStore.tag = "VariableStore";
		LANROREX_VariableStore store = goStore.AddComponent<LANROREX_VariableStore>();
		goStore.AddComponent<GUI_L10N_Settings>();

		GameObject goData = Obj("DataManager", goStore.transform);
		LANROREX_DataManager data = goData.AddComponent<LANROREX_DataManager>();
		data.scriptLevel = goData.AddComponent<LANROREX_DataLevel>();
		data.scriptLevel.Levels = Array.ConvertAll(LevelNames, s => new Level { Name = s });
		data.scriptAchievements = goData.AddComponent<LANROREX_DataAchievements>();
		data.scriptAchievements.Achievements = new Trophy[] { new Trophy { Name = "Ca commence bien", RewardPoints = 10 } };
		data.scriptLocal = goData.AddComponent<LANROREX_DataLocal>();
		data.scriptLocal.LocalData = new Data[] { new Data { Name = "EnemiesKilled" } };
		data.scriptSecret = goData.AddComponent<LANROREX_DataSecret>();
		data.scriptSecret.Secrets = new Secret[] { new Secret { Name = "Secret1" }, new Secret { Name = "Secret2" } };
		store.scrptDataManager = data;
		store.scrptLocalSaving = data.scriptLocal;

		store.scrptSound = Obj("Sound", goStore.transform).AddComponent<LANROREX_Sound>();
		store.scrptSound.acSounds = new AudioClip[] { Sound("_default", 0.5f) };

		GameObject goMusic = Obj("MusicManager", goStore.transform);
		goMusic.AddComponent<AudioSource>();
		LANROREX_MusicManager music = goMusic.AddComponent<LANROREX_MusicManager>();
		music.acMusicsMenus = new AudioClip[] { Sound("MusicMenu", 60f) };
		music.acMusicsWorld = new AudioClip[] { Sound("MusicWorld", 60f) };
		music.acMusicsBattle = new AudioClip[] { Sound("MusicBattle", 60f) };
		music.sMusicWin = "MusicWin";
		music.sMusicLoose = "MusicLoose";
		Engine.AddResource("Musics/MusicWin", Sound("MusicWin", 5f));
		Engine.AddResource("Musics/MusicLoose", Sound("MusicLoose", 5f));
		music.fVolumeInit = 1f;
		music.sInitMusic = _sInitMusic;
		store.scrptMusicManager = music;

		LANROREX_Particle particle = Obj("Particles", goStore.transform).AddComponent<LANROREX_Particle>();
		string[] a_sParticles = Enum.GetNames(typeof(LANROREX_Particle.eParticles));
		particle.goParticles = new GameObject[a_sParticles.Length];
		for (int i = 0; i < a_sParticles.Length; i++)
		{
			particle.goParticles[i] = Prefab(a_sParticles[i]);
			particle.goParticles[i].AddComponent<ParticleEmitter>();
		}
		store.scrptParticle = particle;

		GameObject goCamera = Obj("Main Camera", null, new Vector3(0f, 2f, -10f));
		goCamera.tag = "MainCamera";
		store.camCamera = goCamera.AddComponent<Camera>();
		goCamera.AddComponent<AudioListener>();
		return store;
	}
}

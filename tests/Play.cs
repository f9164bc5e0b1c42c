using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does: loads a scene through the game's own setup, runs frames at 60 a
/// second, clicks widgets through NGUI's notify. Saved preferences go to a fresh file of the test's own.
/// </summary>
public static class Play
{
	public const float Frame = 1f / 60f;

	/// <summary>Fresh preferences, then the scene loaded as the game loads it.</summary>
	public static void Start(string _sScene)
	{
		string path = Path.Combine(Path.GetTempPath(), "lanrorex-tests", Guid.NewGuid() + ".prefs");
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", path);
		Time.timeScale = 1f;
		Engine.SceneSetup = LANROREX_SceneSetup.Build;
		Engine.LoadScene(_sScene);
	}

	/// <summary>The scene loaded again, with the preferences kept.</summary>
	public static void Load(string _sScene)
	{
		Engine.LoadScene(_sScene);
	}

	public static void Wait(float _fSeconds)
	{
		int frames = (int)Math.Round(_fSeconds / Frame);
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.RunFrame(Frame);
	}

	/// <summary>Waits until the condition holds, at most the given time; says whether it held.</summary>
	public static bool Until(Func<bool> _condition, float _fSeconds)
	{
		for (float t = 0f; t < _fSeconds; t += Frame)
		{
			if (_condition()) return true;
			Engine.RunFrame(Frame);
		}
		return _condition();
	}

	public static GameObject Find(string _sName)
	{
		return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == _sName);
	}

	public static T Get<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	public static void Click(string _sName)
	{
		GameObject go = Find(_sName);
		Assert.True(go != null, "no active widget " + _sName);
		UICamera.Notify(go, "OnPress", true);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
		Engine.RunFrame(Frame);
	}

	public static void Hold(string _sName, bool _bDown)
	{
		UICamera.Notify(Find(_sName), "OnPress", _bDown);
		Engine.RunFrame(Frame);
	}

	public static void Stick(float _fX, float _fY)
	{
		Get<UIJoystick>().position = new Vector2(_fX, _fY);
	}

	/// <summary>The text of the active label on the object of that name.</summary>
	public static string Label(string _sName)
	{
		GameObject go = Find(_sName);
		return go == null ? null : go.GetComponentInChildren<UILabel>().text;
	}
}

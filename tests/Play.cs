using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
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
		FreshPrefs();
		Service.Reset();
		typeof(Engine).GetProperty("QuitRequested").SetValue(null, false);	// a quit in the test before is forgotten
		Time.timeScale = 1f;
		Engine.SceneSetup = LANROREX_SceneSetup.Build;
		Engine.LoadScene(_sScene);
	}

	/// <summary>
	/// The main menu with fresh preferences (those set by _before first), once it shows: after the first-run
	/// benchmark and the licence check, which finds no service unless the test's answer says otherwise.
	/// </summary>
	public static void MainMenu(Action _before = null)
	{
		Start("LevelMainMenu");
		if (_before != null) _before();
		Assert.True(Until(() => Find("btnPlay") != null, 5f), "the main menu does not show");
	}

	/// <summary>Preferences in a new file of the test's own.</summary>
	public static void FreshPrefs()
	{
		string path = Path.Combine(Path.GetTempPath(), "lanrorex-tests", Guid.NewGuid() + ".prefs");
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", path);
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

/// <summary>
/// The licence service as a test wants it: a responder on 127.0.0.1 that the game's web requests reach through
/// http_proxy (set before the first request, as the request client reads it once). By default it closes every
/// connection unanswered: no service.
/// </summary>
public static class Service
{
	/// <summary>The body answered to a request line (the full address, in proxy form); null: no answer.</summary>
	public static Func<string, string> Answer;
	/// <summary>The request lines received since the test started.</summary>
	public static readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

	[ModuleInitializer]
	internal static void Begin()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		new System.Threading.Thread(() => { while (true) try { Serve(listener.AcceptTcpClient()); } catch (IOException) { } }) { IsBackground = true }.Start();
	}

	public static void Reset()
	{
		Answer = null;
		Requests.Clear();
	}

	static void Serve(TcpClient _client)
	{
		using (_client)
		{
			NetworkStream stream = _client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string line = reader.ReadLine();
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			Requests.Enqueue(line);
			Func<string, string> answer = Answer;
			string body = answer == null ? null : answer(line);
			if (body == null) return;
			byte[] bytes = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}

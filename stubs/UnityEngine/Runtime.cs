// Stand-in for Unity's runtime services (the engine is not here): Time, Debug, Application, PlayerPrefs (kept in
// a file; the setting UNITY_PLAYERPREFS points it elsewhere), Input (fed by the host), Screen (setting
// UNITY_SCREEN, default 1280x720), SystemInfo, Resources, LayerMask (reads the game's layer table).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Unity smooths deltaTime over frames; this stub returns the raw deltaTime of the frame.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}
	}

	public static class Debug
	{
		static void Write(string level, object message) { Console.Error.WriteLine(level + message); }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	/// <summary>
	/// Here isDone is always true and progress always 1, unlike Unity, where both follow the load
	/// as it runs.
	/// </summary>
	public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } public float progress { get { return 1f; } } }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Always LinuxPlayer in this stub, whatever machine runs it; Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestScene(name); return new AsyncOperation(); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(p)
					? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lanrorex", "playerprefs.json") : p;
			}
		}
		/// <summary>Each value is kept with its type: "i:", "f:" or "s:" before it.</summary>
		static Dictionary<string, string> Values
		{
			get
			{
				string p = FilePath;
				if (p != loadedFrom)
				{
					loadedFrom = p;
					values = File.Exists(p) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(p)) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		/// <summary>
		/// Every set writes the whole file at once here, while Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, string typedValue) { Values[key] = typedValue; Save(); }
		static string Get(string key, string type)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith(type) ? v.Substring(2) : null;
		}
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "i:");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, "f:");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s:") ?? defaultValue; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetMouseButton(int b) { return held.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return down.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return up.Contains(KeyCode.Mouse0 + b); }
		internal static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
		internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}

	public static class Screen
	{
		static int Size(int i, int dflt)
		{
			string s = Environment.GetEnvironmentVariable("UNITY_SCREEN");
			string[] p = string.IsNullOrEmpty(s) ? new string[0] : s.Split('x');
			int v;
			return p.Length == 2 && int.TryParse(p[i], out v) ? v : dflt;
		}
		/// <summary>
		/// Unity reports the real window size; this stub gives only the configured or default
		/// numbers.
		/// </summary>
		public static int width { get { return Size(0, 1280); } }
		public static int height { get { return Size(1, 720); } }
	}

	public static class SystemInfo
	{
		static string id;
		/// <summary>Stable for this machine: a hash of its machine id (or host name).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
					id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
				}
				return id;
			}
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		/// <summary>
		/// Only finds objects put in registry under that exact path; Unity loads assets from the
		/// project's Resources folders.
		/// </summary>
		public static Object Load(string path) { Object o; return registry.TryGetValue(path, out o) ? o : null; }
		/// <summary>Every object of the type, active or not, in the scene or held by the project.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.AllObjects())
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			return Object.TypedArray(type, found);
		}
	}

	public struct LayerMask
	{
		static Dictionary<string, int> layers;
		static HashSet<long> ignored;
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

		static void Load()
		{
			if (layers != null) return;
			layers = new Dictionary<string, int>();
			ignored = new HashSet<long>();
			string path = Path.Combine(AppContext.BaseDirectory, "Data", "layers.txt");
			foreach (string raw in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				if (line.StartsWith("ignore "))
				{
					string[] p = line.Substring(7).Split(' ');
					int a = NameToLayer(p[0]), b = NameToLayer(p[1]);
					ignored.Add(Key(a, b)); ignored.Add(Key(b, a));
					continue;
				}
				int sp = line.IndexOf(' ');
				layers[line.Substring(sp + 1)] = int.Parse(line.Substring(0, sp));
			}
		}
		static long Key(int a, int b) { return ((long)a << 32) | (uint)b; }
		public static int NameToLayer(string layerName) { Load(); int l; return layers.TryGetValue(layerName, out l) ? l : -1; }
		/// <summary>True when the layer table says these two layers don't collide.</summary>
		internal static bool IgnoresCollision(int a, int b) { Load(); return ignored.Contains(Key(a, b)); }
	}
}

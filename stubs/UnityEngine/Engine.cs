// Stand-in for Unity's player loop (the engine is not here). The host calls RunFrame; Application.LoadLevel reaches
// the game's scene setup through SceneSetup. Messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy) are sent as Unity sends them, on the most derived method whatever its access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Finds and calls message methods by name, as Unity does.</summary>
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The most derived method of that name with 1 parameter (withArg) or none, else the other form.</summary>
		internal static MethodInfo Find(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToArray();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
			}
			cache[key] = found;
			return found;
		}

		internal static bool Send(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = Find(mb.GetType(), name, withArg);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new object[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			object r;
			try { r = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			IEnumerator routine = r as IEnumerator;
			if (routine != null && mb.go.activeInHierarchy) mb.StartCoroutine(routine);
			return true;
		}
	}

	public static class Engine
	{
		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> deferredWake = new List<MonoBehaviour>();
		static bool settingUpScene;
		static string pendingScene;
		static float fixedAccumulator;
		internal static int webRequestsInFlight;

		/// <summary>The game's scene setup: builds the objects of the scene of that name.</summary>
		public static Action<string> SceneSetup;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		internal static void Register(GameObject go) { all.Add(go); }
		internal static IEnumerable<GameObject> AllObjects() { return all.Where(g => !g.destroyed).ToArray(); }

		//-------------------------------------------------------------------------------- for the host
		public static void PressKey(KeyCode k) { Input.Press(k); }
		public static void ReleaseKey(KeyCode k) { Input.Release(k); }
		public static void MoveMouse(Vector3 screenPosition) { Input.mousePosition = screenPosition; }
		/// <summary>Makes an object one of the project's resources, for Resources.Load.</summary>
		public static void AddResource(string path, Object o) { Resources.registry[path] = o; }

		/// <summary>Live scene objects (not prefabs held by the project, not destroyed), active or not.</summary>
		public static IEnumerable<GameObject> SceneObjects() { return all.Where(g => g.IsInScene).ToArray(); }
		internal static IEnumerable<T> Live<T>() where T : class
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (!c.destroyed && c is T) yield return c as T;
		}

		/// <summary>Creates an object held by the project (a prefab or view): out of the scene until instantiated.</summary>
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.heldByProject = true;
			return go;
		}

		//-------------------------------------------------------------------------------- scenes
		/// <summary>Loads a scene now (the host's start); Application.LoadLevel waits for the end of the frame.</summary>
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject go in all.ToArray())
				if (!go.destroyed) DestroyNow(go);
			all.RemoveAll(g => g.destroyed);
			Application.loadedLevelName = sceneName;
			RenderSettings.Reset();
			settingUpScene = true;
			try { if (SceneSetup != null) SceneSetup(sceneName); }
			finally { settingUpScene = false; }
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy) deferredWake.AddRange(go.components.OfType<MonoBehaviour>());
			WakeDeferred();
		}
		internal static void RequestScene(string sceneName) { pendingScene = sceneName; }

		static void WakeDeferred()
		{
			List<MonoBehaviour> list = deferredWake.Distinct().ToList();
			deferredWake.Clear();
			foreach (MonoBehaviour mb in list) Awake(mb);
			foreach (MonoBehaviour mb in list) if (mb.go.activeInHierarchy && !mb.destroyed && mb.enabled) Messages.Send(mb, "OnEnable", null, false);
		}
		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
			mb.awoken = true;
			Messages.Send(mb, "Awake", null, false);
		}

		//-------------------------------------------------------------------------------- life cycle
		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !c.go.IsInScene || !c.go.activeInHierarchy) return;
			if (settingUpScene) { deferredWake.Add(mb); return; }
			Awake(mb);
			if (mb.enabled && mb.go.activeInHierarchy) Messages.Send(mb, "OnEnable", null, false);
		}

		internal static Dictionary<GameObject, bool> ActivityOf(GameObject root)
		{
			Dictionary<GameObject, bool> d = new Dictionary<GameObject, bool>();
			foreach (GameObject go in root.SelfAndDescendants()) d[go] = go.activeInHierarchy;
			return d;
		}

		internal static void ActivityChanged(Dictionary<GameObject, bool> before)
		{
			foreach (KeyValuePair<GameObject, bool> kv in before)
			{
				GameObject go = kv.Key;
				if (!go.IsInScene) continue;
				bool now = go.activeInHierarchy;
				if (now == kv.Value) continue;
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (mb.destroyed) continue;
					if (now)
					{
						if (settingUpScene) { deferredWake.Add(mb); continue; }
						Awake(mb);
						if (mb.enabled && go.activeInHierarchy) Messages.Send(mb, "OnEnable", null, false);
					}
					else
					{
						if (mb.awoken && mb.enabled) Messages.Send(mb, "OnDisable", null, false);
						mb.StopAllCoroutines();
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !b.go.IsInScene || !b.go.activeInHierarchy || settingUpScene) return;
			if (b.enabled) { Awake(mb); Messages.Send(mb, "OnEnable", null, false); }
			else if (mb.awoken) Messages.Send(mb, "OnDisable", null, false);
		}

		internal static void ScheduleDestroy(Object o, float when) { toDestroy.Add(new KeyValuePair<Object, float>(o, when)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (GameObject g in go.SelfAndDescendants().Reverse().ToArray())
				{
					foreach (Component c in g.components.ToArray()) DestroyComponent(c);
					g.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component comp = o as Component;
			if (comp != null) { DestroyComponent(comp); comp.go.components.Remove(comp); return; }
			o.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && c.go.IsInScene)
			{
				if (mb.enabled && c.go.activeInHierarchy) Messages.Send(mb, "OnDisable", null, false);
				Messages.Send(mb, "OnDestroy", null, false);
				mb.StopAllCoroutines();
			}
			c.destroyed = true;
		}

		//-------------------------------------------------------------------------------- the frame
		static IEnumerable<MonoBehaviour> Running()
		{
			return Live<MonoBehaviour>().Where(mb => mb.enabled && mb.awoken).ToArray();
		}
		static void Call(string message, bool needStarted)
		{
			foreach (MonoBehaviour mb in Running())
				if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy && (!needStarted || mb.started))
					Messages.Send(mb, message, null, false);
		}
		static void CallStarts()
		{
			foreach (MonoBehaviour mb in Running())
				if (!mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy)
				{
					mb.started = true;
					Messages.Send(mb, "Start", null, false);
				}
		}

		/// <summary>
		/// Runs one frame of the given length in seconds (real time; scaled by Time.timeScale). While a web
		/// request is in flight a frame lasts its real time, as it would in the player.
		/// </summary>
		public static void RunFrame(float dt)
		{
			if (webRequestsInFlight > 0) System.Threading.Thread.Sleep((int)(dt * 1000f));
			Time.Advance(dt);
			CallStarts();
			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call("FixedUpdate", true);
				Physics.Simulate(Time.fixedDeltaTime);
				Time.deltaTime = frameDelta;
				CallStarts();
			}
			Call("Update", true);
			foreach (MonoBehaviour mb in Live<MonoBehaviour>().ToArray())
			{
				foreach (Coroutine co in mb.coroutines.ToArray()) if (!co.done && Ready(co)) Step(co);
				mb.coroutines.RemoveAll(c => c.done);
			}
			foreach (Component c in Live<Component>().ToArray())
				if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) c.EngineTick(Time.deltaTime);
			Call("LateUpdate", true);
			Input.EndFrame();
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> kv in toDestroy.ToArray())
				if (kv.Value <= Time.time) { toDestroy.Remove(kv); DestroyNow(kv.Key); }
			all.RemoveAll(g => g.destroyed);
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				toDestroy.Clear();
				LoadScene(s);
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.waitOn is Coroutine) return ((Coroutine)co.waitOn).done;
			if (co.waitOn != null)
			{
				PropertyInfo p = co.waitOn.GetType().GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				return p == null || (bool)p.GetValue(co.waitOn, null);
			}
			return Time.time >= co.waitUntil;
		}

		/// <summary>Runs a coroutine to its next yield.</summary>
		internal static void Step(Coroutine co)
		{
			co.waitOn = null;
			co.waitUntil = 0f;
			while (co.stack.Count > 0)
			{
				if (co.done || co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				else if (y != null && !(y is YieldInstruction) || y is Coroutine) co.waitOn = y;
				return;
			}
			co.done = true;
		}

		//-------------------------------------------------------------------------------- Instantiate
		const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.localRotation = rotation ?? src.transform.rotation;
			copy.transform.localScale = src.transform.localScale;
			Func<object, object> remap = o => { object m; return o != null && map.TryGetValue(o, out m) ? m : o; };
			foreach (KeyValuePair<object, object> kv in map.ToArray())
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, remap);
			foreach (GameObject go in copy.SelfAndDescendants())
				if (go.activeInHierarchy)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					{
						if (settingUpScene) deferredWake.Add(mb); else Awake(mb);
					}
			if (!settingUpScene)
				foreach (GameObject go in copy.SelfAndDescendants())
					if (go.activeInHierarchy)
						foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
							if (mb.enabled && !mb.destroyed) Messages.Send(mb, "OnEnable", null, false);
			return remap(original) as Object;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer; go.activeFlag = src.activeFlag; go.isStatic = src.isStatic;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parent = parent;
				go.transform.localPosition = src.transform.localPosition;
				go.transform.localRotation = src.transform.localRotation;
				go.transform.localScale = src.transform.localScale;
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Copies what Unity serializes: for the game's scripts public and [SerializeField] fields, for
		/// the stand-in's components every field; collections and arrays are copied with their items remapped.</summary>
		static void CopyFields(Component from, Component to, Func<object, object> remap)
		{
			bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(FieldFlags))
				{
					if (f.IsInitOnly && !engineType) continue;
					// A public field marked [NonSerialized] is still copied here, while Unity
					// leaves it out of the clone, which then keeps whatever its own field
					// initializer gave.
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (engineType && (f.Name == "coroutines" || f.Name == "awoken" || f.Name == "started")) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), remap));
				}
			}
			if (from is Behaviour) ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
			to.EngineCopyFrom(from, remap);
		}

		static object CopyValue(object v, Func<object, object> remap)
		{
			if (v == null) return null;
			if (v is Array)
			{
				// Arrays of any rank are cloned here, though Unity serializes only one-dimensional
				// arrays; the items of a higher-rank array are cloned shallowly and not remapped.
				Array a = (Array)((Array)v).Clone();
				if (a.Rank == 1) for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), remap), i);
				return a;
			}
			Type t = v.GetType();
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) n.Add(CopyValue(o, remap));
				return n;
			}
			// A Dictionary is copied entry by entry here, though Unity does not serialize
			// dictionaries, so a Unity clone keeps what its initializer gave rather than the
			// original's entries.
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) n[CopyValue(e.Key, remap)] = CopyValue(e.Value, remap);
				return n;
			}
			// Any other value goes through remap. An object of the copied tree becomes its copy,
			// and every other reference, including an instance of a [Serializable] class, is
			// shared with the original, while Unity gives the clone its own copy of such a class.
			return remap(v);
		}
	}
}

// Stand-in for Unity's GameObject (the engine is not here): components, tag, layer, activation, messages, finds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool heldByProject;   // a prefab or view the project holds: out of the scene until instantiated
		Transform trsf;

		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			trsf = new Transform();
			Attach(trsf);
			Engine.Register(this);
			foreach (Type t in types) AddComponent(t);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public Transform transform { get { return trsf; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeFlag && (trsf.parent == null || trsf.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool isStatic { get; set; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// <summary>True for an object of the scene; false for a prefab or view held by the project, or destroyed.</summary>
		internal bool IsInScene { get { return !destroyed && !trsf.root.gameObject.heldByProject; } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			Dictionary<GameObject, bool> before = Engine.ActivityOf(this);
			activeFlag = value;
			Engine.ActivityChanged(before);
		}

		public void SetActiveRecursively(bool value)
		{
			Dictionary<GameObject, bool> before = Engine.ActivityOf(this);
			foreach (GameObject go in before.Keys) go.activeFlag = value;
			Engine.ActivityChanged(before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (!c.destroyed && c is T) return c as T;
			return null;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			return components.Where(c => !c.destroyed && c is T).Select(c => c as T).ToArray();
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in trsf.children.ToArray())
				foreach (GameObject go in child.gameObject.SelfAndDescendants()) yield return go;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			foreach (GameObject go in SelfAndDescendants())
				if (go.activeInHierarchy) { T c = go.GetComponent<T>(); if (c != null) return c; }
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			foreach (GameObject go in SelfAndDescendants())
				if (includeInactive || go.activeInHierarchy) found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Messages.Send((MonoBehaviour)c, methodName, value, value != null);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (GameObject go in SelfAndDescendants())
				if (go.activeInHierarchy) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}


		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, and an empty array from
			// FindGameObjectsWithTag, unlike Unity, which throws.
			return Engine.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}
}

// Stand-in for Unity's physics (the engine is not here): plain axis-aligned bounds, raycasts, and each fixed step
// the rigidbodies' fall and the trigger and collision messages. Colliders are in PhysicsColliders.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 hitPoint, hitNormal;
		internal float hitDistance;
		internal Collider hitCollider;
		public Vector3 point { get { return hitPoint; } }
		public Vector3 normal { get { return hitNormal; } }
		public float distance { get { return hitDistance; } }
		public Collider collider { get { return hitCollider; } }
		/// <summary>As Unity: the attached rigidbody's transform, else the collider's.</summary>
		public Transform transform
		{
			get
			{
				if (hitCollider == null) return null;
				Rigidbody rb = hitCollider.Body();
				return rb != null ? rb.transform : hitCollider.transform;
			}
		}
	}

	public struct ContactPoint
	{
		internal Vector3 contactPoint, contactNormal;
		public Vector3 point { get { return contactPoint; } }
		public Vector3 normal { get { return contactNormal; } }
	}

	/// <summary>What OnCollisionEnter receives: the other collider, its object (its rigidbody's, as Unity) and the contacts.</summary>
	public class Collision
	{
		internal Collider other;
		internal ContactPoint[] points;
		public Collider collider { get { return other; } }
		public Transform transform { get { Rigidbody rb = other.Body(); return rb != null ? rb.transform : other.transform; } }
		public GameObject gameObject { get { return transform.gameObject; } }
		public ContactPoint[] contacts { get { return points; } }
	}

	public static class Physics
	{
		/// <summary>All layers but Ignore Raycast (2).</summary>
		internal const int DefaultRaycastLayers = ~(1 << 2);
		const float Skin = 0.01f, ContactMargin = 0.02f, Eps = 1e-4f;
		internal static readonly int[] AxisOrder = { 1, 0, 2 };

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>A pair of colliders, the same whichever comes first.</summary>
		struct Pair : IEquatable<Pair>
		{
			public readonly Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o)
			{
				return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
			}
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
			}
		}

		// Runtime state, kept here (not in the components, which Instantiate copies field by field).
		static HashSet<Pair> triggerPairs = new HashSet<Pair>();
		static HashSet<Pair> contactPairs = new HashSet<Pair>();
		static Dictionary<Rigidbody, Vector3> lastPositions = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);

		//-------------------------------------------------------------------------------- raycasts
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}
		/// <summary>The nearest enabled non-trigger collider in the mask along the ray; one the ray starts inside is not reported.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = distance;
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				Vector3 n;
				if (RayBox(origin, dir, c.WorldBox(), out t, out n) && t <= best && (hitInfo.hitCollider == null || t < best))
				{
					best = t;
					hitInfo = new RaycastHit { hitPoint = origin + dir * t, hitNormal = n, hitDistance = t, hitCollider = c };
				}
			}
			return hitInfo.hitCollider != null;
		}

		/// <summary>Slab test: the distance where the ray enters the box and the face's normal; false when it
		/// misses or starts inside.</summary>
		static bool RayBox(Vector3 o, Vector3 d, Box b, out float t, out Vector3 n)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			t = 0f; n = Vector3.zero;
			for (int k = 0; k < 3; k++)
			{
				if (Mathf.Abs(d[k]) < 1e-8f)
				{
					if (o[k] < b.min[k] || o[k] > b.max[k]) return false;
					continue;
				}
				float t1 = (b.min[k] - o[k]) / d[k], t2 = (b.max[k] - o[k]) / d[k];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; n = Vector3.zero; n[k] = d[k] > 0f ? -1f : 1f; }
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmin < 0f) return false;
			t = tmin;
			return true;
		}

		//-------------------------------------------------------------------------------- moves
		/// <summary>Enabled non-trigger colliders that block a mover on that layer, with their boxes.</summary>
		internal static List<KeyValuePair<Collider, Box>> Blockers(int layer, Func<Collider, bool> own)
		{
			List<KeyValuePair<Collider, Box>> list = new List<KeyValuePair<Collider, Box>>();
			foreach (Collider c in Engine.Live<Collider>())
				if (c.enabled && !c.isTrigger && !LayerMask.IgnoresCollision(layer, c.gameObject.layer) && !own(c))
					list.Add(new KeyValuePair<Collider, Box>(c, c.WorldBox()));
			return list;
		}

		/// <summary>How far the boxes can go along axis k (wanted: signed), stopping a skin short of the first
		/// blocker ahead; blockers they already overlap don't stop them. hit: the blocker, when stopped.</summary>
		internal static float Sweep(List<Box> mine, int k, float want, List<KeyValuePair<Collider, Box>> blockers, out Collider hit)
		{
			hit = null;
			float allowed = Mathf.Abs(want);
			foreach (Box m in mine)
				foreach (KeyValuePair<Collider, Box> kv in blockers)
				{
					Box o = kv.Value;
					bool across = true;
					for (int j = 0; j < 3; j++)
						if (j != k && (m.min[j] >= o.max[j] - Eps || o.min[j] >= m.max[j] - Eps)) across = false;
					if (!across) continue;
					float gap = want > 0f ? o.min[k] - m.max[k] : m.min[k] - o.max[k];
					if (gap < -Eps) continue;
					float can = Mathf.Max(0f, gap - Skin);
					if (can < allowed) { allowed = can; hit = kv.Key; }
				}
			return want > 0f ? allowed : -allowed;
		}

		//-------------------------------------------------------------------------------- the fixed step
		/// <summary>Called by the core after FixedUpdate: bodies fall and move, then trigger messages
		/// (Enter/Stay/Exit) and OnCollisionEnter for the pairs that need them.</summary>
		internal static void Simulate(float fixedDeltaTime)
		{
			HashSet<Rigidbody> movedKinematic = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);
			Dictionary<Rigidbody, Vector3> positions = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
			foreach (Rigidbody rb in Engine.Live<Rigidbody>().ToArray())
			{
				Vector3 last;
				if (!rb.isKinematic) rb.Integrate(fixedDeltaTime);
				else if (lastPositions.TryGetValue(rb, out last) && last != rb.transform.position) movedKinematic.Add(rb);
				positions[rb] = rb.transform.position;
			}
			lastPositions = positions;

			Collider[] cs = Engine.Live<Collider>().Where(c => c.enabled).ToArray();
			int n = cs.Length;
			Box[] boxes = new Box[n];
			Rigidbody[] bodies = new Rigidbody[n];
			bool[] moves = new bool[n], dynamic = new bool[n];
			for (int i = 0; i < n; i++)
			{
				boxes[i] = cs[i].WorldBox();
				bodies[i] = cs[i].Body();
				moves[i] = cs[i].Moves();
				dynamic[i] = bodies[i] != null && (!bodies[i].isKinematic || movedKinematic.Contains(bodies[i]));
			}
			HashSet<Pair> triggers = new HashSet<Pair>(), contacts = new HashSet<Pair>();
			for (int i = 0; i < n; i++)
			{
				if (!moves[i]) continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || (moves[j] && j < i)) continue;
					Collider a = cs[i], b = cs[j];
					if (a.gameObject == b.gameObject || (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]))) continue;
					if (LayerMask.IgnoresCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					if (a.isTrigger || b.isTrigger) { if (boxes[i].Overlaps(boxes[j], 0f)) triggers.Add(new Pair(a, b)); }
					else if ((dynamic[i] || dynamic[j]) && boxes[i].Overlaps(boxes[j], ContactMargin)) contacts.Add(new Pair(a, b));
				}
			}

			HashSet<Collider> live = new HashSet<Collider>(cs, ReferenceEqualityComparer.Instance);
			List<KeyValuePair<string, Pair>> sends = new List<KeyValuePair<string, Pair>>();
			// Unity 4 sends no exit when a side was disabled, deactivated or destroyed: such pairs are just forgotten.
			foreach (Pair p in triggerPairs)
				if (!triggers.Contains(p) && live.Contains(p.a) && live.Contains(p.b)) sends.Add(new KeyValuePair<string, Pair>("OnTriggerExit", p));
			foreach (Pair p in triggers)
				sends.Add(new KeyValuePair<string, Pair>(triggerPairs.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", p));
			List<Pair> newContacts = contacts.Where(p => !contactPairs.Contains(p)).ToList();
			triggerPairs = triggers;
			contactPairs = contacts;

			foreach (KeyValuePair<string, Pair> s in sends)
			{
				Send(s.Value.a, s.Key, s.Value.b);
				Send(s.Value.b, s.Key, s.Value.a);
			}
			foreach (Pair p in newContacts)
			{
				Box x = p.a.WorldBox(), y = p.b.WorldBox();
				Vector3 lo = Vector3.Max(x.min, y.min), hi = Vector3.Min(x.max, y.max), normal = Vector3.zero;
				int axis = 0;
				for (int k = 1; k < 3; k++) if (hi[k] - lo[k] < hi[axis] - lo[axis]) axis = k;
				normal[axis] = x.center[axis] >= y.center[axis] ? 1f : -1f;
				Vector3 point = (lo + hi) * 0.5f;
				Send(p.a, "OnCollisionEnter", new Collision { other = p.b, points = new[] { new ContactPoint { contactPoint = point, contactNormal = normal } } });
				Send(p.b, "OnCollisionEnter", new Collision { other = p.a, points = new[] { new ContactPoint { contactPoint = point, contactNormal = -normal } } });
			}
		}

		/// <summary>Sends to the collider's object, and to its rigidbody's object when that is another one.</summary>
		static void Send(Collider to, string message, object arg)
		{
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = to.Body();
			if (rb != null && rb.gameObject != to.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// Stand-in for Unity's colliders, CharacterController and Rigidbody (the engine is not here): every collider is
// an axis-aligned box in world space; the controller and the bodies move axis by axis until blocked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An axis-aligned box in world space.</summary>
	internal struct Box
	{
		public Vector3 min, max;
		public Box(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
		public Vector3 center { get { return (min + max) * 0.5f; } }
		public bool Overlaps(Box o, float margin)
		{
			for (int k = 0; k < 3; k++) if (min[k] >= o.max[k] + margin || o.min[k] >= max[k] + margin) return false;
			return true;
		}
		public Box Shifted(Vector3 d) { return new Box(min + d, max + d); }

		/// <summary>The world box around a local box (center, half size) placed by the transform.</summary>
		public static Box Around(Transform t, Vector3 center, Vector3 half)
		{
			Vector3 lo = Vector3.one * float.MaxValue, hi = Vector3.one * float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
				lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
			}
			return new Box(lo, hi);
		}
	}

	public class Collider : Component
	{
		bool on = true;
		public bool isTrigger;
		/// <summary>Unity 4: a property of the collider.</summary>
		public bool enabled { get { return on; } set { on = value; } }

		internal virtual Box WorldBox() { Vector3 p = transform.position; return new Box(p, p); }

		/// <summary>Unity's attachedRigidbody: the Rigidbody on this object or the nearest parent.</summary>
		internal Rigidbody Body()
		{
			for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.gameObject.GetComponent<Rigidbody>(); if (rb != null) return rb; }
			return null;
		}
		/// <summary>True when a Rigidbody (on this object or a parent) moves it, or when it is a CharacterController:
		/// as in Unity, the colliders under a controller, without a Rigidbody, are static.</summary>
		internal bool Moves() { return Body() != null || this is CharacterController; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Box WorldBox() { return Box.Around(transform, center, size * 0.5f); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Box WorldBox()
		{
			Vector3 p = transform.TransformPoint(center), s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return new Box(p - Vector3.one * r, p + Vector3.one * r);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override Box WorldBox()
		{
			Vector3 half = Vector3.one * radius;
			half[direction] = Mathf.Max(height * 0.5f, radius);
			return Box.Around(transform, center, half);
		}
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	/// <summary>An upright capsule moved by Move/SimpleMove, stopping short of non-trigger colliders.</summary>
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		CollisionFlags flags;
		Vector3 lastVelocity;
		float fallSpeed;

		public CollisionFlags collisionFlags { get { return flags; } }
		public bool isGrounded { get { return (flags & CollisionFlags.Below) != 0; } }
		public Vector3 velocity { get { return lastVelocity; } }

		internal override Box WorldBox()
		{
			Vector3 p = transform.TransformPoint(center), s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z)), h = Mathf.Max(height * Mathf.Abs(s.y) * 0.5f, r);
			Vector3 half = new Vector3(r, h, r);
			return new Box(p - half, p + half);
		}

		/// <summary>Moves by motion, y then x then z, each stopped by the first non-trigger collider in the way
		/// (not this object's own, not on a layer the table makes ignore this one). A disabled controller stays.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
			Vector3 start = transform.position;
			List<KeyValuePair<Collider, Box>> blockers = Physics.Blockers(gameObject.layer, c => c.gameObject == gameObject);
			List<Box> mine = new List<Box> { WorldBox() };
			CollisionFlags result = CollisionFlags.None;
			foreach (int k in Physics.AxisOrder)
			{
				if (motion[k] == 0f) continue;
				Collider hit;
				float moved = Physics.Sweep(mine, k, motion[k], blockers, out hit);
				Vector3 d = Vector3.zero;
				d[k] = moved;
				transform.position += d;
				mine[0] = mine[0].Shifted(d);
				if (hit != null) result |= k != 1 ? CollisionFlags.Sides : motion[k] < 0f ? CollisionFlags.Below : CollisionFlags.Above;
			}
			flags = result;
			lastVelocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			return result;
		}

		/// <summary>Moves at speed (units a second, y ignored) for this frame, falling under gravity while not grounded.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			fallSpeed = isGrounded ? 0f : fallSpeed;
			fallSpeed += Physics.gravity.y * Time.deltaTime;
			Move(new Vector3(speed.x, fallSpeed, speed.z) * Time.deltaTime);
			return isGrounded;
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1 }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		Vector3 force;
		bool sleeping;

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Impulse) velocity += f / mass; else force += f;
			sleeping = false;
		}
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }

		/// <summary>One fixed step: gravity and forces into the velocity, then a move stopped by non-trigger colliders
		/// (the blocked part of the velocity is dropped).</summary>
		internal void Integrate(float dt)
		{
			Vector3 f = force;
			force = Vector3.zero;
			if (isKinematic || sleeping) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += f / mass * dt;
			List<Box> mine = new List<Box>();
			foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
				if (c.enabled && !c.isTrigger && c.Body() == this) mine.Add(c.WorldBox());
			List<KeyValuePair<Collider, Box>> blockers = mine.Count == 0 ? new List<KeyValuePair<Collider, Box>>()
				: Physics.Blockers(gameObject.layer, c => c.Body() == this);
			foreach (int k in Physics.AxisOrder)
			{
				float want = velocity[k] * dt;
				if (want == 0f) continue;
				Collider hit;
				Vector3 d = Vector3.zero;
				d[k] = Physics.Sweep(mine, k, want, blockers, out hit);
				transform.position += d;
				for (int i = 0; i < mine.Count; i++) mine[i] = mine[i].Shifted(d);
				if (hit != null) { Vector3 v = velocity; v[k] = 0f; velocity = v; }
			}
		}
	}
}

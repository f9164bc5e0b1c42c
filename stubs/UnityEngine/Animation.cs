// Stand-in for Unity's legacy Animation (the engine is not here). The art is missing, so clips are placeholders
// with a name, a length and their events: states advance with (scaled) time, fade their weights, end or repeat
// by wrap mode, and send their animation events by name to the object's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public float length { get; private set; }
		public WrapMode wrapMode;

		/// <summary>
		/// A new clip made without arguments is one second long in this stub, unlike Unity, where a
		/// clip with no curves has a length of 0.
		/// </summary>
		public AnimationClip() : this("", 1f) { }
		/// <summary>Stand-in only: a placeholder clip of that length in seconds.</summary>
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }

		public void AddEvent(AnimationEvent evt)
		{
			int i = events.FindLastIndex(e => e.time <= evt.time) + 1;
			events.Insert(i, evt);
		}
	}

	public sealed class AnimationState
	{
		internal float fadeTarget, fadeRate;   // weight moves to fadeTarget at fadeRate a second while fadeRate > 0
		public AnimationClip clip { get; internal set; }
		public string name;
		public float time;
		public float speed = 1f;
		public int layer;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0f ? speed / length : 0f; } set { speed = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		bool started;
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		/// <summary>The state of that name, or null when there is no such clip.</summary>
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			if (clip == null) return false;
			if (!states.Exists(s => s.clip == clip)) AddClip(clip, clip.name);
			return Play(states.Find(s => s.clip == clip).name);
		}
		public bool Play(string animation)
		{
			AnimationState st = Find(animation);
			if (st == null) return false;
			foreach (AnimationState s in states) if (s != st && s.layer == st.layer) StopState(s);
			st.enabled = true;
			st.weight = 1f;
			st.fadeRate = 0f;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
		public void CrossFade(string animation, float fadeLength)
		{
			if (fadeLength <= 0f) { Play(animation); return; }
			AnimationState st = Find(animation);
			if (st == null) return;
			foreach (AnimationState s in states)
				if (s != st && s.layer == st.layer && s.enabled) { s.fadeTarget = 0f; s.fadeRate = 1f / fadeLength; }
			st.enabled = true;
			st.fadeTarget = 1f;
			st.fadeRate = 1f / fadeLength;
		}

		public void Stop() { foreach (AnimationState s in states) StopState(s); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) StopState(s); }

		AnimationState Find(string name)
		{
			AnimationState s = this[name];
			if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
			return s;
		}
		static void StopState(AnimationState s) { s.enabled = false; s.time = 0f; s.weight = 0f; s.fadeRate = 0f; }

		internal override void EngineTick(float deltaTime)
		{
			if (!started)
			{
				started = true;
				if (playAutomatically && clip != null && !isPlaying) Play();
			}
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				if (s.fadeRate > 0f)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.fadeTarget, s.fadeRate * deltaTime);
					if (s.weight == s.fadeTarget)
					{
						s.fadeRate = 0f;
						if (s.fadeTarget == 0f) { StopState(s); continue; }
					}
				}
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				float from = s.time, len = s.length;
				s.time += deltaTime * s.speed;
				if (w == WrapMode.Loop || w == WrapMode.PingPong)
				{
					if (len > 0f)
						for (int k = Mathf.FloorToInt(from / len); k * len < s.time; k++)
							foreach (AnimationEvent e in s.clip.events.ToArray())
							{
								float at = k * len + (w == WrapMode.PingPong && k % 2 == 1 ? len - e.time : e.time);
								if (at >= from && at < s.time) SendEvent(e);
							}
					continue;
				}
				bool ends = s.time >= len;
				if (ends) s.time = len;
				foreach (AnimationEvent e in s.clip.events.ToArray())
					if (e.time >= from && (e.time < s.time || ends && from < len && e.time <= len)) SendEvent(e);
				if (ends && w != WrapMode.ClampForever) StopState(s);
			}
		}

		/// <summary>Calls the event's function on the object's scripts with the parameter its signature takes.</summary>
		void SendEvent(AnimationEvent e)
		{
			bool received = false;
			foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Messages.Find(mb.GetType(), e.functionName, true);
				if (m == null) continue;
				ParameterInfo[] p = m.GetParameters();
				Type t = p.Length == 1 ? p[0].ParameterType : null;
				object arg = t == typeof(AnimationEvent) ? e : t == typeof(float) ? e.floatParameter
					: t == typeof(int) ? e.intParameter : t == typeof(string) ? (object)e.stringParameter : null;
				received |= Messages.Send(mb, e.functionName, arg, true);
			}
			if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}

		/// <summary>A copy gets its own states (same clips and settings), not playing.</summary>
		internal override void EngineCopyFrom(Component source, Func<object, object> remap)
		{
			states = ((Animation)source).states.ConvertAll(s =>
				new AnimationState { clip = s.clip, name = s.name, wrapMode = s.wrapMode, layer = s.layer, speed = s.speed });
			started = false;
		}
	}
}

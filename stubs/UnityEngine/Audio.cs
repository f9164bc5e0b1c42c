// Stand-in for Unity's audio (the engine is not here): nothing is heard. A source "plays" its placeholder clip
// for the clip's length (in real time: audio ignores Time.timeScale), or until stopped when it loops.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioClip : Object
	{
		AudioClip() { }
		public float length { get; private set; }

		/// <summary>As Unity 4 has it: a clip of lengthSamples / frequency seconds (a placeholder here).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		float vol = 1f, position;
		bool playing, paused, awoken;
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public float dopplerLevel = 1f;
		public float maxDistance = 500f;

		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return playing && !paused && clip != null; } }

		/// <summary>Starts the clip from its beginning, or resumes it after Pause.</summary>
		public void Play() { Play(0); }
		/// <summary>Starts after a delay in samples at 44100 Hz.</summary>
		public void Play(ulong delay)
		{
			awoken = true;
			if (paused && playing) { paused = false; return; }
			paused = false;
			playing = clip != null;
			position = -(delay / 44100f);
		}
		public void Pause() { if (playing) paused = true; }
		public void Stop() { playing = paused = false; position = 0f; }

		internal override void EngineTick(float deltaTime)
		{
			if (!awoken)
			{
				awoken = true;
				if (playOnAwake && clip != null) Play();
			}
			if (!isPlaying) return;
			position += Time.unscaledDeltaTime;
			if (position < clip.length) return;
			if (loop) position = clip.length > 0f ? Mathf.Repeat(position, clip.length) : 0f;
			else Stop();
		}

		/// <summary>A copy starts silent and plays on its first frame if playOnAwake.</summary>
		internal override void EngineCopyFrom(Component source, Func<object, object> remap)
		{
			Stop();
			awoken = false;
		}
	}
}

// Stand-in for Unity's renderers, materials, textures, render settings and particle emitters (the engine is not
// here): nothing is drawn; each keeps the values set so the host can print them.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		/// <summary>Stand-in only: a placeholder material of that name (Unity reads shader source here).</summary>
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		Material shared;
		bool instanced;   // shared is this renderer's own copy, made by reading material
		public bool enabled = true;

		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>This renderer's own copy of its material, made on first use (null when it has none).</summary>
		public Material material
		{
			get
			{
				if (!instanced && shared != null) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
				return shared;
			}
		}

		internal override void EngineCopyFrom(Component source, Func<object, object> remap) { instanced = false; }
	}
	public class MeshRenderer : Renderer { }

	/// <summary>A scene's render settings: each scene load sets them back to their defaults.</summary>
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Material skybox { get; set; }
		public static Color fogColor { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }

		static RenderSettings() { Reset(); }
		internal static void Reset()
		{
			fog = false;
			skybox = null;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogStartDistance = 0f;
			fogEndDistance = 300f;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}

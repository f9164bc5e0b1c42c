// The host: does Unity's part and no more. It hooks scene loading to the game's scene setup, loads the first
// scene (or the one named on the command line), runs the frame loop at 60 frames a second of game time and turns
// typed commands into input:
//   wait SECONDS | click NAME | hold NAME | let NAME | key KEYCODE | stick X Y | type NAME TEXT | screen | quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 60f;

	public static int Main(string[] args)
	{
		Engine.SceneSetup = LANROREX_SceneSetup.Build;
		Engine.LoadScene(args.Length > 0 ? args[0] : LANROREX_SceneSetup.FirstScene);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			try
			{
				if (!Run(words)) break;
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}

	/// <summary>Runs one command: its word, then the rest of the line.</summary>
	static bool Run(string[] w)
	{
		string arg = w.Length > 1 ? w[1] : "";
		string[] two = arg.Split(' ', 2);
		switch (w[0])
		{
			case "wait":
				int frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FrameTime);
				for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.RunFrame(FrameTime);
				break;
			case "click":
				GameObject target = Widget(arg);
				UICamera.Notify(target, "OnPress", true);
				UICamera.Notify(target, "OnPress", false);
				UICamera.Notify(target, "OnClick", null);
				Engine.RunFrame(FrameTime);
				break;
			case "hold":
				UICamera.Notify(Widget(arg), "OnPress", true);
				Engine.RunFrame(FrameTime);
				break;
			case "let":
				UICamera.Notify(Widget(arg), "OnPress", false);
				Engine.RunFrame(FrameTime);
				break;
			case "key":
				KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				Engine.PressKey(k);
				Engine.RunFrame(FrameTime);
				Engine.ReleaseKey(k);
				break;
			case "stick":
				UIJoystick stick = UnityEngine.Object.FindObjectOfType(typeof(UIJoystick)) as UIJoystick;
				if (stick == null) throw new Exception("no joystick");
				stick.position = new Vector2(float.Parse(two[0], CultureInfo.InvariantCulture),
					float.Parse(two[1], CultureInfo.InvariantCulture));
				Engine.RunFrame(FrameTime);
				break;
			case "type":
				GameObject field = Widget(two[0]);
				UILabel label = field.GetComponentInChildren<UILabel>();
				if (label == null) throw new Exception("no label in " + two[0]);
				label.text = two.Length > 1 ? two[1] : "";
				Engine.RunFrame(FrameTime);
				break;
			case "screen":
				Screen();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
		if (Engine.QuitRequested) Console.WriteLine("application quit");
		return true;
	}

	/// <summary>The active object of that name, widgets first.</summary>
	static GameObject Widget(string name)
	{
		GameObject[] found = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.name == name).ToArray();
		GameObject go = found.FirstOrDefault(g => g.GetComponent<Collider>() != null || g.GetComponent<UIButtonMessage>() != null)
			?? found.FirstOrDefault();
		if (go == null) throw new Exception("no active object named " + name);
		return go;
	}

	/// <summary>The renderer's and the speakers' stand-in: what the screen shows and what plays.</summary>
	static void Screen()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		Camera cam = Camera.main;
		if (cam != null) Console.WriteLine("camera at " + cam.transform.position + " turned " + cam.transform.eulerAngles);
		if (RenderSettings.skybox != null) Console.WriteLine("skybox: " + RenderSettings.skybox.name);
		if (RenderSettings.fog) Console.WriteLine("fog " + RenderSettings.fogColor + " ending at " + RenderSettings.fogEndDistance);
		foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
		{
			foreach (UILabel l in go.GetComponents<UILabel>())
				if (l.enabled) Console.WriteLine("label " + go.name + ": " + l.text);
			foreach (UISprite s in go.GetComponents<UISprite>())
				if (s.enabled) Console.WriteLine("sprite " + go.name + ": " + s.spriteName);
			foreach (UICheckbox c in go.GetComponents<UICheckbox>())
				if (c.enabled) Console.WriteLine("checkbox " + go.name + ": " + (c.isChecked ? "checked" : "unchecked"));
			Renderer r = go.GetComponent<Renderer>();
			if (r != null && r.enabled)
			{
				Animation anim = go.GetComponent<Animation>();
				AnimationState playing = anim == null ? null : anim.Cast<AnimationState>().FirstOrDefault(st => st.enabled);
				Console.WriteLine("object " + go.name + " at " + go.transform.position + (playing != null ? " playing " + playing.name : ""));
			}
			foreach (AudioSource a in go.GetComponents<AudioSource>())
				if (a.isPlaying) Console.WriteLine("sound " + go.name + ": " + a.clip.name + " at volume " + a.volume);
		}
	}
}

// Stand-in for the localization package's Language class (the package is not here): string tables
// are plain text files Data/Strings/<code>.txt beside the program, "key=value" a line, # comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public enum LanguageCode
{
	EN
}

public static class Language
{
	private static LanguageCode currentLanguage = LanguageCode.EN;
	private static Dictionary<string, string> strings;

	public static LanguageCode CurrentLanguage()
	{
		return currentLanguage;
	}

	/// <summary>The text of key in the current language, or the key itself when the table lacks it.</summary>
	public static string Get(string key)
	{
		if (strings == null) strings = Load(currentLanguage);
		string value;
		return (key != null && strings.TryGetValue(key, out value)) ? value : key;
	}

	/// <summary>Switches to the language of that code ("EN") and sends ChangedLanguage to every live object.</summary>
	public static void SwitchLanguage(string langCode)
	{
		LanguageCode code;
		if (!Enum.TryParse(langCode, true, out code) || !File.Exists(PathOf(code)))
		{
			Debug.LogError("Language " + langCode + " is not available");
			return;
		}
		currentLanguage = code;
		strings = Load(code);
		foreach (GameObject go in Engine.Live<MonoBehaviour>().Select(mb => mb.gameObject).Distinct().ToArray())
			go.SendMessage("ChangedLanguage", code, SendMessageOptions.DontRequireReceiver);
	}

	private static string PathOf(LanguageCode code)
	{
		return Path.Combine(AppContext.BaseDirectory, "Data", "Strings", code.ToString().ToLowerInvariant() + ".txt");
	}

	private static Dictionary<string, string> Load(LanguageCode code)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		string path = PathOf(code);
		if (!File.Exists(path)) return d;
		foreach (string line in File.ReadAllLines(path))
		{
			int eq = line.IndexOf('=');
			if (line.TrimStart().StartsWith("#") || eq < 0) continue;
			d[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
		}
		return d;
	}
}

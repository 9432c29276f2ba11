// Replacement for NGUI's Localization: the language starts from PlayerPrefs "Language" (which
// GameManager writes), else the system language, and is read from Resources/<language>.txt,
// lines "key = value". A key with no value reads as itself.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;
	string language;
	Dictionary<string, string> values = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = (Localization)FindObjectOfType(typeof(Localization));
			return mInstance;
		}
	}

	public string currentLanguage
	{
		get
		{
			if (language == null) currentLanguage = PlayerPrefs.GetString("Language", Application.systemLanguage.ToString());
			return language;
		}
		set
		{
			language = value;
			values.Clear();
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", value + ".txt");
			if (!File.Exists(path)) { Debug.LogError("No language file " + path); return; }
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
	}

	public string Get(string key)
	{
		return currentLanguage != null && values.TryGetValue(key, out string v) ? v : key;
	}

	public static string Localize(string key) { return instance != null ? instance.Get(key) : key; }
}

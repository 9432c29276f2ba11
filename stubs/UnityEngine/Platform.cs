// Stand-in for the Unity engine's platform parts: Screen, Debug (to standard error), Input (keys
// the host presses for one frame), PlayerPrefs (kept in a file in the working folder, written on
// each change), Handheld (recorded), LayerMask and Network (the loopback address).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("ERROR: " + message); }
	}

	public enum KeyCode { A = 97, K = 107, P = 112, S = 115 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
	}

	public static class PlayerPrefs
	{
		public static string file = "PlayerPrefs.json";
		static Dictionary<string, string> prefs = new Dictionary<string, string>();

		internal static void Load()
		{
			prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }

		/// <summary>
		/// Each change is written to the file at once in this stub. Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, string value) { prefs[key] = value; Save(); }
		static string Get(string key, char type)
		{
			return prefs.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;
		}
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public static class Handheld
	{
		public static int vibrations;
		public static bool activityIndicator;
		public static void Vibrate() { vibrations++; }
		/// <summary>
		/// The style is ignored in this stub.
		/// </summary>
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { activityIndicator = true; }
		public static void StopActivityIndicator() { activityIndicator = false; }
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(builtIn, layerName);
			return i >= 0 ? i : Engine.layers.TryGetValue(layerName, out int l) ? l : -1;
		}
	}

	/// <summary>
	/// This stub always gives the loopback address, where Unity reports the machine's own address.
	/// </summary>
	public struct NetworkPlayer { public string ipAddress { get { return "127.0.0.1"; } } }
	public static class Network { public static NetworkPlayer player { get { return new NetworkPlayer(); } } }
}

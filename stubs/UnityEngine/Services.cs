// Stand-in for the Unity engine, not its code: time, input, screen, application, log, saved
// preferences and JSON, written for the scripts in src/ to run outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Every frame counts as exactly one sixtieth of a second, not a measured frame time as in
		/// Unity.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.mouse; } }
		/// <summary>
		/// Only button 0 ever reports held or pressed; Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Engine.mouse_held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouse_pressed; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Nothing is opened; the address only goes to the engine log.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log("open " + url); }
		public static void Quit()
		{
			Engine.SendEveryone("OnApplicationQuit");
			Engine.Log("quit");
			Engine.running = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message.ToString()); }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>Kept in memory, read from a file when opened and written there by Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		/// <summary>Where the prefs are kept; null keeps them in memory only.</summary>
		internal static void Open(string path)
		{
			file = path;
			values = path != null && File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
				: new Dictionary<string, string>();
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static string GetString(string key) { return values.TryGetValue(key, out string value) && value.StartsWith("s") ? value.Substring(1) : ""; }
		public static void SetString(string key, string value) { values[key] = "s" + value; }
		public static int GetInt(string key) { return values.TryGetValue(key, out string value) && value.StartsWith("i") ? int.Parse(value.Substring(1)) : 0; }
		public static void SetInt(string key, int value) { values[key] = "i" + value; }

		public static void Save()
		{
			if (file != null)
			{
				File.WriteAllText(file, JsonSerializer.Serialize(values));
			}
		}
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
	}
}

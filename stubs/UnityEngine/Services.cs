// Stand-in for Unity (UnityEngine): time, input, application, screen, player prefs, resources and the
// debug log, written for this project. Time runs on a fixed simulated step, never on the wall clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static bool inFixed;
		static float gameTime, realTime, scale = 1;
		static int frames;
		internal static float fixedTime;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : Engine.FrameStep * scale; } }
		public static float time { get { return inFixed ? fixedTime : gameTime; } }
		public static float realtimeSinceStartup { get { return realTime; } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
		internal static void BeginFrame()
		{
			frames++;
			gameTime += Engine.FrameStep * scale;
			realTime += Engine.FrameStep;
		}
		internal static void Reset() { gameTime = realTime = fixedTime = 0; frames = 0; scale = 1; inFixed = false; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Fixed at false here, unlike Unity, where it is true when run in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}
		// Both paths come from the GAME_DATA_PATH setting, by default the folder "data" under the working directory.
		public static string dataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "data");
				// Unlike Unity, the folder is created if absent, and persistentDataPath below
				// gives this same folder, where Unity gives two different folders.
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string persistentDataPath { get { return dataPath; } }
		// The old scene is cleared and the new one built at the end of this frame.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes here, unlike Unity, which reports the real screen or window size.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
	}

	public static class QualitySettings
	{
		public static int currentLevel { get; set; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// Kept in PlayerPrefs.txt under Application.persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		// Every saved key and value, in key order, for the host to show.
		public static IEnumerable<KeyValuePair<string, string>> All() { return Values.OrderBy(p => p.Key, StringComparer.Ordinal); }
		public static void Save() { File.WriteAllLines(FilePath, All().Select(p => p.Key + "\t" + p.Value)); }
		/// <summary>
		/// Each set rewrites the whole file at once here, unlike Unity, which keeps changes in
		/// memory until Save or quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string s; int v;
			return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue)
		{
			string s; float v;
			return Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		internal TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}

	// Text assets are read from Resources/<path>.txt; any other asset is a blank placeholder (missing art).
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// The folder "Resources" found upward from the program or the working directory, or GAME_RESOURCES.
		public static string Root
		{
			get
			{
				string set = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				if (!string.IsNullOrEmpty(set)) return set;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
				return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object o;
			// A missing asset gives a cached blank placeholder here rather than null as in Unity;
			// only a missing TextAsset or an unknown type still gives null.
			if (loaded.TryGetValue(key, out o) && o) return o;
			string file = Path.Combine(Root, path + ".txt");
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (File.Exists(file) && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllText(file));
			else if (type == typeof(TextAsset)) return null;
			else if (type == typeof(GameObject) || type == typeof(Object)) o = new GameObject(name, true) { placeholder = true };
			else if (type == typeof(AudioClip)) o = new AudioClip();
			else if (type == typeof(GUISkin)) o = new GUISkin();
			else if (type == typeof(Material)) o = new Material();
			else if (typeof(Texture).IsAssignableFrom(type)) o = new Texture2D(Texture2D.PlaceholderSize, Texture2D.PlaceholderSize);
			else return null;
			o.name = name;
			loaded[key] = o;
			return o;
		}
		/// <summary>
		/// Empty here: nothing is released and loaded keeps every asset, unlike Unity.
		/// </summary>
		public static void UnloadUnusedAssets() { }
		internal static void Reset() { loaded.Clear(); }
	}
}

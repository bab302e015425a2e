// Stands in for the Unity engine: time, input (fed by Host), saved preferences, resources, application and device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, fixedAccum;
		internal static bool inFixed;
		static float dt, udt;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		// Inside FixedUpdate it is the fixed step, as in Unity.
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float unscaledDeltaTime => udt;
		public static int frameCount { get; private set; }

		internal static void Advance(float d) { udt = d; dt = d * timeScale; timeD += dt; frameCount++; }
		internal static void Reset() { timeD = fixedAccum = 0; dt = udt = 0; timeScale = 1; frameCount = 0; inFixed = false; }
	}

	public enum TouchPhase { Began, Stationary, Ended }

	public struct Touch
	{
		public TouchPhase phase;
	}

	// The keys the game reads.
	public enum KeyCode { Escape, A, D, E, F, Q, S, W, Keypad0, Keypad1, Keypad2, LeftShift, LeftControl }

	// Down/Up states last for the first frame after the change.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly bool[] mHeld = new bool[3], mDown = new bool[3], mUp = new bool[3];
		static Touch touch;
		static bool touching;

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetMouseButtonDown(int b) => mDown[b];
		public static bool GetMouseButtonUp(int b) => mUp[b];
		public static int touchCount => touching ? 1 : 0;
		public static Touch GetTouch(int index) => touching && index == 0 ? touch : throw new ArgumentException("Index out of bounds.");

		internal static void SetKey(KeyCode k, bool d)
		{
			if (d && held.Add(k)) down.Add(k);
			if (!d) held.Remove(k);
		}
		internal static void SetMouseButton(int b, bool d)
		{
			if (d && !mHeld[b]) mDown[b] = true;
			if (!d && mHeld[b]) mUp[b] = true;
			mHeld[b] = d;
		}
		internal static void SetTouch(bool d)
		{
			if (d && (!touching || touch.phase == TouchPhase.Ended)) touch = new Touch { phase = TouchPhase.Began };
			else if (!d && touching) touch.phase = TouchPhase.Ended;
			touching |= d;
		}
		internal static void EndFrame()
		{
			down.Clear();
			Array.Clear(mDown); Array.Clear(mUp);
			if (touch.phase == TouchPhase.Ended) touching = false;
			else touch.phase = TouchPhase.Stationary;
		}
		internal static void Reset()
		{
			held.Clear(); EndFrame(); Array.Clear(mHeld);
			touching = false; touch = default;
			mousePosition = Vector3.zero;
		}
	}

	// Kept in a JSON file (UNITY_PLAYERPREFS or FilePath, default ./PlayerPrefs.json), written on every change.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static string path;

		public static string FilePath
		{
			get => path ??= Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.json";
			set { path = value; store = null; }
		}
		static Store S => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

		public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.strings.ContainsKey(key);
		public static void SetInt(string key, int value) { Drop(key); S.ints[key] = value; Save(); }
		public static void SetString(string key, string value) { Drop(key); S.strings[key] = value ?? ""; Save(); }
		public static void DeleteAll() { store = new Store(); Save(); }
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true }));
		static void Drop(string key) { S.ints.Remove(key); S.strings.Remove(key); }
	}

	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public byte[] bytes { get; }
	}

	public static class Resources
	{
		// UNITY_RESOURCES, else the first "Resources" folder up from the current dir, then from the program's dir.
		internal static string Root => Environment.GetEnvironmentVariable("UNITY_RESOURCES")
			?? Up(Directory.GetCurrentDirectory()) ?? Up(AppContext.BaseDirectory) ?? Path.GetFullPath("Resources");

		static string Up(string dir)
		{
			for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
			return null;
		}

		// A TextAsset for the .txt file at that path under Resources.
		public static Object Load(string path)
		{
			// Only a .txt file is found and only a TextAsset comes back, while Unity also loads
			// text assets from other extensions such as .bytes or .json, and assets of other
			// types.
			string f = Path.Combine(Root, path + ".txt");
			return File.Exists(f) ? new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) } : null;
		}
	}

	public enum RuntimePlatform { Android }

	// The languages the game tells apart.
	public enum SystemLanguage { Chinese, English, Japanese, Korean, Portuguese, Russian }

	public static class Application
	{
		public static void LoadLevel(string name) => Host.LoadScene(name);
		public static void LoadLevel(int index) => Host.LoadScene(Host.SceneName(index));
		public static string loadedLevelName { get; internal set; } = "";
		// The folder that holds Resources/.
		public static string dataPath => Path.GetDirectoryName(Path.GetFullPath(Root).TrimEnd(Path.DirectorySeparatorChar));
		static string Root => Resources.Root;
		/// <summary>
		/// A fixed Android, whatever machine runs the program.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		// The device's language: setting UNITY_LANGUAGE (a SystemLanguage name), default English.
		public static SystemLanguage systemLanguage { get; set; } =
			Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
		/// <summary>
		/// The URL is only recorded in Host.LastURL; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) => Host.LastURL = url;
		/// <summary>
		/// Only a flag is set here; in a Unity player the application closes.
		/// </summary>
		public static void Quit() => Host.QuitRequested = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Log?.WriteLine(message);
		public static void LogError(object message) => Host.Log?.WriteLine("Error: " + message);
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 pixels, not the height of a real display.
		/// </summary>
		public static int height => 1280;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string, the same on every machine, while Unity gives an identifier of the device
		/// it runs on.
		/// </summary>
		public static string deviceUniqueIdentifier => "standin-device-0001";
	}
}

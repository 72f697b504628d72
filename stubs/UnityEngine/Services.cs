// Stand-in for the Unity engine (written from the game's calls, not Unity's source): time, input, logging, prefs, resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal static void Advance(float s) {
			frameCount++;
			// DeltaTime is the step times timeScale with no cap here, while Unity limits it to
			// Time.maximumDeltaTime.
			unscaledDeltaTime = s; deltaTime = s * timeScale;
			unscaledTime += s; time += deltaTime;
		}
		internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
	}

	public static class Debug {
		static string Text(object m) => m == null ? "Null" : m.ToString();
		public static void Log(object message) => Console.WriteLine(Text(message));
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
		public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// This only logs the URL and opens nothing, unlike Unity, which hands it to the system.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed at 720 by 1280 unless set internally, while Unity reports the real
		/// screen size.
		/// </summary>
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
	}

	public static class PlayerPrefs {
		sealed class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static string path;
		static string PathFromEnv() {
			string p = Environment.GetEnvironmentVariable("FTV_PLAYERPREFS");
			if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fightthevirus", "PlayerPrefs.json");
			return p;
		}
		static Store S {
			get {
				if (store != null) return store;
				path = PathFromEnv();
				try { store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : null; }
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message); }
				return store ??= new Store();
			}
		}
		internal static void Forget() { store = null; path = null; }
		static void Remove(string key) { S.ints.Remove(key); S.strings.Remove(key); }
		public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.strings.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
		/// <summary>
		/// Each set writes the whole file at once here, while Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; Save(); }
		public static void Save() {
			Store s = S;
			try {
				string dir = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
				File.WriteAllText(path, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
			} catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not write " + path + ": " + e.Message); }
		}
	}

	public static class Resources {
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
		internal static void Register(string path, Object asset) => assets[path] = asset;
		internal static void Clear() { assets.Clear(); placeholders.Clear(); }
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type type) {
			if (assets.TryGetValue(path, out Object a) && a != null) {
				if (type.IsInstanceOfType(a)) return a;
				if (a is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
			}
			// A missing Sprite, AudioClip or Material gives a reused placeholder named after the
			// path here, while Unity returns null.
			if (type != typeof(Sprite) && type != typeof(AudioClip) && type != typeof(Material)) return null;
			if (!placeholders.TryGetValue((path, type), out Object p)) {
				p = (Object)Activator.CreateInstance(type);
				p.name = path;
				placeholders[(path, type)] = p;
			}
			return p;
		}
	}

	public enum TouchPhase { Began, Moved }
	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
	public enum KeyCode {
		Escape = 27
	}

	public static class Input {
		static List<Touch> queuedTouches = new List<Touch>(), frameTouches = new List<Touch>();
		static Vector2? queuedClick;
		static bool clicked;
		static HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>(), frameKeys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => frameTouches.Count;
		public static Touch[] touches => frameTouches.ToArray();
		/// <summary>
		/// Only button 0 is ever reported here, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int b) => b == 0 && clicked;
		public static bool GetKeyDown(KeyCode k) => frameKeys.Contains(k);
		internal static void QueueTouch(Vector2 p, TouchPhase phase) => queuedTouches.Add(new Touch { position = p, phase = phase });
		internal static void QueueClick(Vector2 p) => queuedClick = p;
		internal static void QueueKey(KeyCode k) => queuedKeys.Add(k);
		internal static void BeginFrame() {
			(frameTouches, queuedTouches) = (queuedTouches, frameTouches);
			queuedTouches.Clear();
			(frameKeys, queuedKeys) = (queuedKeys, frameKeys);
			queuedKeys.Clear();
			clicked = queuedClick.HasValue;
			if (clicked) mousePosition = queuedClick.Value;
			queuedClick = null;
		}
		internal static void EndFrame() { frameTouches.Clear(); frameKeys.Clear(); clicked = false; }
		internal static void Reset() { EndFrame(); queuedTouches.Clear(); queuedKeys.Clear(); queuedClick = null; mousePosition = Vector3.zero; }
	}
}

// Stand-in for the Unity engine's services and built-in components: Application, Time, Input, Random, Screen, Debug,
// PlayerPrefs (kept in a file, EngineHost.PrefsPath), Social, Camera, AudioSource, Animator, BoxCollider, TextMesh.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }

	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		/// <summary>The scene loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { EngineHost.pendingScene = name; }
		public static void Quit() { EngineHost.QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("Open URL: " + url); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		// A press lasts one frame (EngineHost.Press), so a key held is one that went down this frame.
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keysHeld.Contains(key); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) { generator = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
		public static float value { get { return (float)generator.NextDouble(); } }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public static class Debug
	{
		public static Action<string> Output = Console.WriteLine;
		public static void Log(object message) { Output("" + message); }
		public static void LogError(object message) { Output("Error: " + message); }
	}

	/// <summary>Kept in the file EngineHost.PrefsPath, one "key\tkind\tvalue" a line, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedPath;

		static Dictionary<string, object> Values()
		{
			if (values != null && loadedPath == EngineHost.PrefsPath) return values;
			values = new Dictionary<string, object>();
			loadedPath = EngineHost.PrefsPath;
			if (File.Exists(loadedPath)) {
				foreach (string line in File.ReadAllLines(loadedPath)) {
					string[] p = line.Split('\t');
					if (p.Length == 3) values[p[0]] = p[1] == "i" ? (object)int.Parse(p[2]) : p[2];
				}
			}
			return values;
		}

		internal static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values().TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values().TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Values()[key] = value; Save(); }
		public static void SetString(string key, string value) { Values()[key] = value; Save(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values()) lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value);
			File.WriteAllLines(loadedPath, lines);
		}
	}

	public static class Social
	{
		public static SocialPlatforms.ILocalUser localUser = new SocialPlatforms.LocalUser();
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public Color backgroundColor;
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1f;
		internal bool played;

		/// <summary>Heard at the end of the frame, unless muted or stopped by then.</summary>
		public void Play() { played = true; }
		public void Stop() { played = false; }
	}

	/// <summary>Switched on, plays its clip to the end at once: a clip that ends with its object gone hides it.</summary>
	public class Animator : Behaviour
	{
		internal bool endsHidden;

		void OnEnable() { if (endsHidden) gameObject.SetActive(false); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class TextMesh : Component
	{
		public string text = "";
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
	}

	class LocalUser : ILocalUser
	{
		public string userName { get { return "Player"; } }
	}
}

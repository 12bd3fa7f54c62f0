// Stand-in for the Unity engine's services (UnityEngine): Application, PlayerPrefs, Resources, Random, Time, Input, Screen, Debug, WaitForSeconds and WWW, with their settings read from environment variables; not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		OSXEditor,
		IPhonePlayer
	}

	public enum SystemLanguage
	{
		English,
		Japanese
	}

	public enum KeyCode
	{
		Escape
	}

	static class Settings
	{
		public static string Get (string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable (name);
			return string.IsNullOrEmpty (value) ? fallback : value;
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static RuntimePlatform platform {
			get { return (RuntimePlatform)Enum.Parse (typeof(RuntimePlatform), Settings.Get ("UNITY_PLATFORM", "LinuxPlayer")); }
		}

		public static SystemLanguage systemLanguage {
			get { return (SystemLanguage)Enum.Parse (typeof(SystemLanguage), Settings.Get ("UNITY_LANGUAGE", "English")); }
		}

		public static void LoadLevel (string name)
		{
			UnityPlayer.pendingScene = name;
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("[url] " + url);
		}

		public static void Quit ()
		{
			UnityPlayer.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		static string loadedPath;
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				string path = Settings.Get ("UNITY_PLAYERPREFS", "zombieneko.prefs");
				if (path != loadedPath) {
					loadedPath = path;
					values = File.Exists (path) ? File.ReadAllLines (path).Select (line => line.Split (new[] { '=' }, 2)).ToDictionary (kv => kv [0], kv => kv [1]) : new Dictionary<string, string> ();
				}
				return values;
			}
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			int value;
			return HasKey (key) && int.TryParse (Values [key], out value) ? value : defaultValue;
		}

		public static string GetString (string key)
		{
			return HasKey (key) ? Values [key] : string.Empty;
		}

		public static void SetInt (string key, int value)
		{
			SetString (key, value.ToString ());
		}

		public static void SetString (string key, string value)
		{
			// Every set here rewrites the whole file at once, while Unity keeps changes in memory
			// until Save or quitting.
			Values [key] = value;
			Save ();
		}

		public static void Save ()
		{
			File.WriteAllLines (loadedPath, Values.Select (kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class Resources
	{
		public static T Load<T> (string path) where T : Object
		{
			string name = path.Split ('/').Last ();
			if (typeof(T) == typeof(GameObject))
				return (T)(Object)UnityPlayer.Prefab (new GameObject (name));
			// Any path gives a new Sprite named after its last segment, whereas Unity returns null
			// when no asset exists there.
			return (T)(Object)new Sprite { name = name };
		}
	}

	public static class Random
	{
		static System.Random generator;

		static System.Random Generator {
			get {
				if (generator == null)
					generator = new System.Random (int.Parse (Settings.Get ("UNITY_SEED", Environment.TickCount.ToString ())));
				return generator;
			}
		}

		/// <summary>
		/// NextDouble never reaches 1, while Unity's Random.value can return 1.
		/// </summary>
		public static float value { get { return (float)Generator.NextDouble (); } }

		public static int Range (int min, int max)
		{
			return Generator.Next (min, max);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		internal static float time;
	}

	public static class Input
	{
		public static bool GetKey (KeyCode key)
		{
			return UnityPlayer.keys.Contains (key);
		}
	}

	public static class Screen
	{
		public static int width { get { return int.Parse (Settings.Get ("UNITY_SCREEN_WIDTH", "720")); } }
		public static int height { get { return int.Parse (Settings.Get ("UNITY_SCREEN_HEIGHT", "1280")); } }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.Error.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WWW
	{
		public bool isDone = true;
		public Texture2D texture;

		public WWW (string url)
		{
			// No request is made here: isDone is true at once, and the texture is a new Texture2D
			// rather than downloaded data.
			texture = new Texture2D { name = "blank" };
		}
	}
}

// Stand-in for Unity's runtime services: Time, Input, Application, Screen, PlayerPrefs, Resources, Debug,
// the script attributes and the coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, unscaledNow;
		internal static float delta;
		internal static bool inFixed;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		internal Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		internal static HashSet<string> buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static float dpi { get; internal set; } = 160f;
	}

	public enum RuntimePlatform { Android = 11 }

	public enum SystemLanguage
	{
		Chinese = 6, Czech, Danish, English = 10, Finnish = 13, French, German, Greek, Indonesian = 20, Italian, Japanese, Korean,
		Lithuanian = 25, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Spanish = 34, Swedish, Turkish = 37,
		ChineseSimplified = 40, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Host.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Host.QueueLoad(levelName, true); }

		/// <summary>
		/// Gives Android on every machine in this stub, unlike Unity, which reports the platform
		/// the player really runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath { get { return Host.BaseDir; } }
		public static string persistentDataPath
		{
			get
			{
				// This stub takes the folder from the GAME_DATA environment variable, or else a
				// fixed folder under the user's home, and creates it on each read, unlike Unity,
				// which picks a per-platform folder for the project.
				string dir = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>
		/// Only prints the url to the console in this stub; Unity opens it with the system's
		/// browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentCulture;
				switch (c.TwoLetterISOLanguageName)
				{
					case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
					case "cs": return SystemLanguage.Czech;
					case "da": return SystemLanguage.Danish;
					case "en": return SystemLanguage.English;
					case "fi": return SystemLanguage.Finnish;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "el": return SystemLanguage.Greek;
					case "id": return SystemLanguage.Indonesian;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "lt": return SystemLanguage.Lithuanian;
					case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
					case "pl": return SystemLanguage.Polish;
					case "pt": return SystemLanguage.Portuguese;
					case "ro": return SystemLanguage.Romanian;
					case "ru": return SystemLanguage.Russian;
					case "sr": case "hr": case "bs": return SystemLanguage.SerboCroatian;
					case "es": return SystemLanguage.Spanish;
					case "sv": return SystemLanguage.Swedish;
					case "tr": return SystemLanguage.Turkish;
					default: return SystemLanguage.Unknown;
				}
			}
		}
	}

	// Kept in memory; loaded lazily from <persistentDataPath>/prefs.txt and written back by Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }
		internal static void Unload() { prefs = null; }

		internal static Dictionary<string, object> P
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] f = line.Split('\t');
						if (f.Length != 3) continue;
						string v = Unescape(f[2]);
						prefs[Unescape(f[0])] = f[1] == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return P.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return P.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { P[key] = value; }
		public static void SetString(string key, string value) { P[key] = value ?? ""; }
		public static bool HasKey(string key) { return P.ContainsKey(key); }
		public static void DeleteKey(string key) { P.Remove(key); }

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in P)
			{
				string type = kv.Value is int ? "int" : "string";
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t')
					.Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		// Reads <folder of this assembly>/Resources/<path>.<any extension>.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(Host.BaseDir, "Resources", path);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			// Only TextAsset is loaded here: a type that TextAsset can't be assigned to gives
			// null, unlike Unity, which loads any asset type. Among files with the same name and
			// different extensions, the first in ordinal order is taken.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return null;
			string found = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == file).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
			if (found == null) return null;
			return new TextAsset { name = file, bytes = File.ReadAllBytes(found), text = File.ReadAllText(found) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + (message ?? "Null")); }
		public static void LogError(object message) { Console.WriteLine("[error] " + (message ?? "Null")); }
	}

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 before the load is done and 1 after in this stub; Unity also reports progress
		/// values in between.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}
	// Coroutines wait while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
}

// Stand-in for the Unity engine's static services: Time (simulated, advanced by the frame loop),
// Application, Screen (720x1280, full safe area), SystemInfo, PlayerPrefs (kept in a file under
// persistentDataPath), Debug (to the console) and Input (touches and keys the player sets for the
// next frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11, IPhonePlayer = 8 }
	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Moved }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
		SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;
		/// <summary>
		/// A constant in this stub, whereas Unity lets fixedDeltaTime be set.
		/// </summary>
		public const float fixedDeltaTime = 0.02f;
		internal static void advance(float _dt)
		{
			unscaledDeltaTime = _dt;
			deltaTime = _dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += _dt;
		}
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>Set by the player (a folder kept between runs) and by each test.</summary>
		public static string persistentDataPath = string.Empty;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string version = "1.0.0";
		/// <summary>
		/// Always Android in this stub, whereas Unity reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static List<string> opened_urls_ = new List<string>();
		public static void OpenURL(string _url)
		{
			opened_urls_.Add(_url);
			Debug.Log("[OpenURL] " + _url);
		}
		public static void Quit()
		{
			Debug.Log("[Application] Quit");
			Engine.quit();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 with 320 dpi in this stub, whereas Unity reports the real screen.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static float dpi { get { return 320f; } }
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
	}

	public static class SystemInfo
	{
		/// <summary>Stable on a machine: a hash of its name and user.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				var bytes = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(bytes).ToLowerInvariant();
			}
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs_;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> prefs
		{
			get
			{
				if (null == prefs_)
				{
					prefs_ = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				}
				return prefs_;
			}
		}
		/// <summary>
		/// In this stub, each set, DeleteKey and DeleteAll writes the file at once, whereas Unity
		/// keeps changes in memory until Save or quit.
		/// </summary>
		static void set(string _key, string _value)
		{
			prefs[_key] = _value;
			Save();
		}

		public static int GetInt(string _key, int _default = 0)
		{
			string v;
			return prefs.TryGetValue(_key, out v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : _default;
		}
		public static string GetString(string _key, string _default = "")
		{
			string v;
			return prefs.TryGetValue(_key, out v) && v.StartsWith("s:") ? v.Substring(2) : _default;
		}
		public static void SetInt(string _key, int _value) { set(_key, "i:" + _value); }
		public static void SetString(string _key, string _value) { set(_key, "s:" + _value); }
		public static bool HasKey(string _key) { return prefs.ContainsKey(_key); }
		public static void DeleteKey(string _key) { prefs.Remove(_key); Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }
	}

	public static class Debug
	{
		public static void Log(object _message) { Console.WriteLine(_message); }
		public static void LogFormat(string _format, params object[] _args) { Log(string.Format(_format, _args)); }
		public static void LogError(object _message) { Console.WriteLine("[Error] " + _message); }
		public static void LogErrorFormat(string _format, params object[] _args) { LogError(string.Format(_format, _args)); }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		public static bool multiTouchEnabled = true;
		static List<Touch> touches_ = new List<Touch>();
		static List<KeyCode> keys_ = new List<KeyCode>();

		public static int touchCount { get { return touches_.Count; } }
		public static Touch GetTouch(int _index) { return touches_[_index]; }
		public static bool GetKeyDown(KeyCode _key) { return keys_.Contains(_key); }

		/// <summary>The player's input for the next frame: a moving touch, or a key press.</summary>
		public static void set_touch(Vector2 _delta) { touches_.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = _delta }); }
		public static void press_key(KeyCode _key) { keys_.Add(_key); }
		internal static void end_frame() { touches_.Clear(); keys_.Clear(); }
	}
}

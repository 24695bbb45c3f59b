// Stand-in for the Unity engine (not Unity): saved preferences, input, the sign-in service
// (Social) and the Android device, with only the members the scripts call. The host sets input
// through Input.Press, Release, Key, SetAxis, Touch and Lift.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Kept in a file that Save writes and the next start reads.
	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		public static string path
		{
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							string[] parts = line.Split('\t', 3);
							values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[2];
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
				lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "string") + "\t" + pair.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public enum KeyCode
	{
		Escape,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// What the host sets lasts one frame; a held button or touch until released.
	public static class Input
	{
		static HashSet<string> pressed = new HashSet<string>(), released = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static Vector2? touchTo;
		static bool lifted;
		static Touch? touch;

		internal static void Clear()
		{
			pressed.Clear();
			released.Clear();
			down.Clear();
			up.Clear();
			axes.Clear();
			keys.Clear();
			touchTo = null;
			touch = null;
			lifted = false;
		}

		public static void Press(string button) { pressed.Add(button); }
		public static void Release(string button) { released.Add(button); }
		public static void Key(KeyCode key) { keys.Add(key); }
		public static void SetAxis(string axis, float value) { axes[axis] = value; }
		public static void Touch(Vector2 position) { touchTo = position; }
		public static void Lift() { lifted = true; }

		internal static void NextFrame()
		{
			down = pressed;
			up = released;
			pressed = new HashSet<string>();
			released = new HashSet<string>();
			keysDown = keys;
			keys = new HashSet<KeyCode>();
			if (touch?.phase == TouchPhase.Ended)
				touch = null;
			if (touchTo != null)
				touch = new Touch { phase = touch == null ? TouchPhase.Began : TouchPhase.Moved, position = touchTo.Value };
			else if (lifted && touch != null)
				touch = new Touch { phase = TouchPhase.Ended, position = touch.Value.position };
			else if (touch != null)
				touch = new Touch { phase = TouchPhase.Stationary, position = touch.Value.position };
			touchTo = null;
			lifted = false;
		}

		public static bool GetButtonDown(string button) { return down.Contains(button); }
		public static bool GetButtonUp(string button) { return up.Contains(button); }
		public static float GetAxis(string axis) { return axes.TryGetValue(axis, out float v) ? v : 0; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static int touchCount { get { return touch == null ? 0 : 1; } }
		/// <summary>
		/// The index is ignored, and with no touch reading Value throws; Unity instead rejects any
		/// index at or above touchCount.
		/// </summary>
		public static Touch GetTouch(int index) { return touch.Value; }
	}

	public class LocalUser
	{
		public bool authenticated;

		public void Authenticate(Action<bool> callback)
		{
			// Always succeeds at once; a real sign-in depends on the platform and may fail or
			// answer later.
			authenticated = true;
			Console.WriteLine("signed in: local player");
			callback(true);
		}
	}

	// The sign-in stand-in: keeps the best score per leaderboard and progress per achievement.
	public static class Social
	{
		public static LocalUser localUser = new LocalUser();
		public static Dictionary<string, double> reported = new Dictionary<string, double>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Report(board, score, callback);
		}

		public static void ReportProgress(string achievement, double progress, Action<bool> callback)
		{
			Report(achievement, progress, callback);
		}

		static void Report(string id, double value, Action<bool> callback)
		{
			if (localUser.authenticated && (!reported.ContainsKey(id) || reported[id] < value))
				reported[id] = value;
			callback(localUser.authenticated);
		}

		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("leaderboards:");
			foreach (KeyValuePair<string, double> pair in reported)
				Console.WriteLine("  " + pair.Key + ": " + pair.Value);
		}
	}

	// The Android device's stand-in: prints the call it gets and answers true.
	public class AndroidJavaObject
	{
		protected string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public T GetStatic<T>(string field) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(className + "." + field);
		}

		public T Call<T>(string method, params object[] args)
		{
			Console.WriteLine("android: " + className + "." + method + "(" + string.Join(", ", args) + ")");
			// Returns true for every call instead of calling into Java, so unless true can be cast
			// to T the cast throws.
			return (T)(object)true;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}

// Stand-in for the Unity engine's static services the game's scripts call: Time, Input and Touch,
// Screen, Application, Resources (blank assets from the output's Resources folder), PlayerPrefs
// (in memory), Debug (to standard error, the device log) and the iPhone keyboard and settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class Time {
		public static float time { get { return (float)Engine.time; } }

		public static float deltaTime { get { return Engine.deltaTime; } }

		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		internal int id;
		internal Vector2 pos;
		internal TouchPhase touchPhase;

		public int fingerId { get { return id; } }

		public Vector2 position { get { return pos; } }

		public TouchPhase phase { get { return touchPhase; } }
	}

	public static class Input {
		internal static Vector3 accel;
		internal static List<Touch> touches = new List<Touch>();

		public static Vector3 acceleration { get { return accel; } }

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		// A touch that began or moved reads Stationary on later frames; an ended one is gone.
		internal static void EndFrame()
		{
			touches.RemoveAll(t => t.touchPhase == TouchPhase.Ended || t.touchPhase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.touchPhase = TouchPhase.Stationary;
				touches[i] = t;
			}
		}
	}

	public static class Screen {
		internal static int w = 480, h = 320;

		public static int width { get { return w; } }

		public static int height { get { return h; } }
	}

	public static class Application {
		public static string loadedLevelName { get { return Engine.levelName; } }

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}
	}

	public static class Resources {
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (!loaded.ContainsKey(path))
			{
				loaded[path] = Make(path);
			}
			return loaded[path];
		}

		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			return (object)asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}

		// A blank asset named after the path, of the type its file's extension gives.
		static Object Make(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				switch (Path.GetExtension(file))
				{
					case ".png":
						return new Texture { name = path };
					case ".wav":
						return new AudioClip { name = path };
					case ".prefab":
						return new GameObject(path, false);
				}
			}
			return null;
		}
	}

	// Numbers read as either kind, as the device's settings store converts them.
	public static class PlayerPrefs {
		internal static SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && !(v is string) ? Convert.ToInt32(Math.Truncate(Convert.ToDouble(v))) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && !(v is string) ? Convert.ToSingle(v) : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }

		public static void SetFloat(string key, float value) { values[key] = value; }

		public static void SetString(string key, string value) { values[key] = value; }

		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug {
		public static void Log(object message)
		{
			Engine.Log(message);
		}
	}

	public enum iPhoneKeyboardType {
		ASCIICapable
	}

	public class iPhoneKeyboard {
		internal static iPhoneKeyboard last;
		/// <summary>
		/// This is a plain flag that nothing here reads. On the device it decides whether the
		/// keyboard may turn to landscape right.
		/// </summary>
		public static bool autorotateToLandscapeRight;
		public string text;
		public bool done;

		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType type)
		{
			last = new iPhoneKeyboard();
			last.text = text;
			return last;
		}
	}

	public enum iPhoneNetworkReachability {
		NotReachable,
		ReachableViaWiFiNetwork
	}

	public static class iPhoneSettings {
		internal static iPhoneNetworkReachability reachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;

		public static iPhoneNetworkReachability internetReachability { get { return reachability; } }
	}
}

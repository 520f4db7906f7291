// Stand-in for the game engine's platform services (UnityEngine): input that the host sets,
// time, screen, saved settings in a file, logging, the application, system information, URL
// escaping and the Android bridge. Messages go to Engine.Output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get { return Engine.FrameCount; } }
	}

	public static class Screen
	{
		public static int width = 1136;
		public static int height = 640;
		public static float dpi = 326f;
	}

	/// <summary>Buttons, axes, mouse button 0 and the device tilt, as the host sets them. A Down or Up lasts the frame it happened in.</summary>
	public static class Input
	{
		private static Dictionary<string, int> downFrame = new Dictionary<string, int>();
		private static Dictionary<string, int> upFrame = new Dictionary<string, int>();
		private static HashSet<string> held = new HashSet<string>();
		private static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool simulateMouseWithTouches;
		public static Vector3 mousePosition;
		/// <summary>A device held still, face up.</summary>
		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);

		internal static void Reset()
		{
			downFrame.Clear();
			upFrame.Clear();
			held.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
			acceleration = new Vector3(0f, 0f, -1f);
		}

		/// <summary>The host presses (true) or releases (false) a button; mouse button 0 is "mouse0".</summary>
		public static void SetButton(string name, bool down)
		{
			if (down && held.Add(name))
			{
				downFrame[name] = Engine.FrameCount;
			}
			else if (!down && held.Remove(name))
			{
				upFrame[name] = Engine.FrameCount;
			}
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		private static bool In(Dictionary<string, int> frames, string name)
		{
			int frame;
			return frames.TryGetValue(name, out frame) && frame == Engine.FrameCount;
		}

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return In(downFrame, name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static bool GetMouseButton(int button) { return held.Contains("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return In(downFrame, "mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return In(upFrame, "mouse" + button); }
	}

	/// <summary>Settings kept in a file that the host names (key, kind and value a line); with no file they live in memory only.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values = new Dictionary<string, string>();
		private static string path;

		public static void Load(string file)
		{
			path = file;
			values.Clear();
			if (file != null && File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
					{
						values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
		}

		private static void Set(string key, string value)
		{
			values[key] = value;
			if (path != null)
			{
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, string> pair in values)
				{
					lines.Add(pair.Key + "\t" + pair.Value);
				}
				File.WriteAllLines(path, lines);
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static int GetInt(string key)
		{
			string v;
			int result;
			return values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
		}

		public static float GetFloat(string key)
		{
			string v;
			float result;
			return values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		/// <summary>Ends the host's run.</summary>
		public static void Quit()
		{
			Engine.QuitRequested = true;
			Engine.Print("quit");
		}

		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return Environment.MachineName + " (" + System.Runtime.InteropServices.RuntimeInformation.OSArchitecture + ")"; } }
	}

	public class WWW
	{
		/// <summary>Escapes a text for an address, spaces as '+'.</summary>
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	/// <summary>
	/// The phone's OS behind the Android bridge: intents record what they are given, static fields
	/// are the platform's constants, and an activity started on the current activity goes to the host.
	/// </summary>
	public class AndroidJavaObject
	{
		private static readonly Dictionary<string, string> constants = new Dictionary<string, string>
		{
			{ "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
			{ "android.content.Intent.EXTRA_TEXT", "android.intent.extra.TEXT" },
		};

		private readonly string className;
		private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T GetStatic<T>(string field)
		{
			object value;
			if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity")
			{
				value = new AndroidJavaObject("android.app.Activity");
			}
			else
			{
				string constant;
				if (!constants.TryGetValue(className + "." + field, out constant))
				{
					throw new InvalidOperationException("no static field " + field + " in " + className);
				}
				value = typeof(T) == typeof(string) ? (object)constant : new AndroidJavaObject("java.lang.String", constant) { Value = constant };
			}
			return (T)value;
		}

		internal string Value;

		public T Call<T>(string method, params object[] args)
		{
			Call(method, args);
			return (T)(object)this;
		}

		public void Call(string method, params object[] args)
		{
			switch (method)
			{
				case "setAction":
					fields["action"] = args[0];
					break;
				case "setType":
					fields["type"] = args[0];
					break;
				case "putExtra":
					AndroidJavaObject key = args[0] as AndroidJavaObject;
					fields[key != null ? key.Value : args[0].ToString()] = args[1];
					break;
				case "startActivity":
					AndroidJavaObject intent = (AndroidJavaObject)args[0];
					object text;
					intent.fields.TryGetValue("android.intent.extra.TEXT", out text);
					Engine.Print("share: " + intent.fields["action"] + " " + intent.fields["type"] + " " + text);
					break;
				default:
					throw new InvalidOperationException("no method " + method + " in " + className);
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

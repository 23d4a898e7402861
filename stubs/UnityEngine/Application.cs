// Stand-in for Unity's UnityEngine application services: Application, Screen, SystemInfo, PlayerPrefs (kept in a file), Resources (files under a folder).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxEditor = 16, WSAPlayerX86 = 19, WSAPlayerX64 = 20, WSAPlayerARM = 21
	}
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
		public static bool isEditor = true;
		public static bool quitRequested;
		public static string lastOpenedURL;
		public static int loadedLevel;
		public static int targetFrameRate = -1;
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

		/// <summary>
		/// Only sets a flag here; Unity closes the application.
		/// </summary>
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { lastOpenedURL = url; }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			Engine.pendingLevel = index;
			return Engine.pendingLoad = new AsyncOperation();
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 320;
		public static float dpi;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed strings here; Unity reports the device's own model and name.
		/// </summary>
		public static string deviceModel = "Stand-in";
		public static string deviceName = "Stand-in";
		public static int processorCount = Environment.ProcessorCount;
		public static int processorFrequency;
		public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Here prefs live in this one file, read and written by this class, rather than in Unity's
		/// per-platform storage.
		/// </summary>
		public static string path = "rocketracer.prefs";
		internal static Dictionary<string, object> values;

		// Loaded from the file on first use after start or Engine.Reset(); a line is "type<TAB>key<TAB>value" (i, f or s; key and value escaped).
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						values[k] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(type + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(path, lines);
		}
	}

	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		// An asset of the requested type named after the file root/path.* (AudioClip for Audio/...), or null when there is no such file.
		public static Object Load(string path) { return Load(path, path.StartsWith("Audio/") ? typeof(AudioClip) : typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == name)
				{
					// Returns a new empty object of the type with only its name set; Unity loads
					// the asset's data.
					Object o = (Object)Activator.CreateInstance(type);
					o.name = name;
					return o;
				}
			return null;
		}
		/// <summary>
		/// Frees nothing here and reports done at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}

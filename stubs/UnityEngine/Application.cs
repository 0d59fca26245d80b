// Stand-in for the Unity engine (UnityEngine): Debug, Application, PlayerPrefs (kept in a file), Resources (placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static partial class Debug
	{
		public static List<string> Recent = new List<string>();
		static string Str(object m) { return m == null ? "Null" : m.ToString(); }
		/// <summary>
		/// Messages only go to Recent, for the player's screen to print and clear; Unity writes
		/// them to its console and log.
		/// </summary>
		public static void Log(object message) { Recent.Add(Str(message)); }
		public static void LogWarning(object message) { Recent.Add("[Warning] " + Str(message)); }
		public static void LogError(object message) { Recent.Add("[Error] " + Str(message)); }
		public static void LogException(Exception e)
		{
			// Keeps one stack-trace line; Unity logs the whole trace.
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Recent.Add("[Exception] " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
		}
	}

	public static partial class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { EngineLoop.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { level = name, frame = EngineLoop.stepping ? EngineLoop.frame + 1 : EngineLoop.frame };
			EngineLoop.loads.Add(op);
			return op;
		}
		/// <summary>
		/// Only logged; Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url) { Debug.Recent.Add("OpenURL " + url); }
		public static void Quit()
		{
			// Returns afterwards; Unity ends the player.
			foreach (MonoBehaviour mb in EngineLoop.behaviours.ToArray()) if (mb.awoken) EngineLoop.Message(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}

	public static partial class PlayerPrefs
	{
		static string path = "player.prefs";
		static Dictionary<string, object> values;
		public static string FilePath { get { return path; } set { path = value; values = null; } }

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
						string v = Unescape(p[2]);
						values[Unescape(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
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

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}
	}

	public static partial class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object o) && o) return o;
			return cache[key] = Make(path, systemTypeInstance);
		}

		/// <summary>
		/// Nothing is read from disk: object and component types get a new empty GameObject named
		/// by the last path part, holding the MonoBehaviour of that name if one is found, and other
		/// non-abstract types a blank instance; Unity gives null where no asset is at the path.
		/// </summary>
		static Object Make(string path, Type type)
		{
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				string gkey = "GameObject:" + path;
				if (!cache.TryGetValue(gkey, out Object g) || !g)
				{
					GameObject go = GameObject.Make(last, null, true);
					Type script = Script(last);
					if (script != null) go.AddComponent(script);
					cache[gkey] = g = go;
				}
				return type == typeof(Object) || type == typeof(GameObject) ? g : ((GameObject)g).GetComponent(type);
			}
			if (type.IsAbstract) return null;
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = last;
			return blank;
		}

		static Type Script(string name)
		{
			if (scripts.TryGetValue(name, out Type found)) return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm != typeof(Object).Assembly && !Array.Exists(asm.GetReferencedAssemblies(), a => a.Name == "UnityEngine")) continue;
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && GameObject.CanAdd(t)) return scripts[name] = t;
			}
			return null;
		}
	}
}

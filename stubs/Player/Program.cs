// Stand-in for the Unity player: loads the game, builds the first scene, runs frames and takes typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BriroFen;
using UnityEngine;

public static class Player
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Start(args);
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			Console.WriteLine(Command(line));
		}
		// As Unity does when the application quits: OnApplicationQuit, then PlayerPrefs saved.
		Application.Quit();
	}

	// Applies --pref Key=Value settings and builds the first scene: the UI root with the game's start components.
	public static void Start(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] != "--pref") continue;
			string[] kv = args[++i].Split('=', 2);
			int n;
			if (int.TryParse(kv[1], out n)) PlayerPrefs.SetInt(kv[0], n); else PlayerPrefs.SetString(kv[0], kv[1]);
		}
		GameObject root = new GameObject("UI Root");
		root.transform.localScale = Vector3.one * (2f / 640f); // NGUI's UIRoot: the UI in world units, 2 / its height
		root.AddComponent<UIManager>();
		Settle();
	}

	// Runs frames until the replies on their way have come and been handled, then 1.2 seconds more to let the windows
	// settle. The network stand-in holds each frame for the requests on their way, so game time does not depend on how
	// fast the server answers.
	public static void Settle()
	{
		for (int quiet = 0; quiet < 60; quiet = Net.Pending ? 0 : quiet + 1)
			EngineLoop.Step();
	}

	public static string Command(string line)
	{
		string[] p = line.Trim().Split(' ', 3);
		switch (p[0])
		{
			case "click":
				GameObject go = Find(p.Length > 1 ? line.Trim().Substring(6) : "");
				if (go == null) return "no object " + line.Substring(6);
				UICamera.Click(go);
				break;
			case "type":
				// The path may hold spaces ("Chat Input"): it ends at the first space after which an object is found.
				string rest = line.Trim().Substring(4).Trim();
				int cut = rest.IndexOf(' ');
				while (cut >= 0 && Find(rest.Substring(0, cut)) == null) cut = rest.IndexOf(' ', cut + 1);
				GameObject input = Find(cut < 0 ? rest : rest.Substring(0, cut));
				// An input of the prefab that the code has not reached yet is made, as a placeholder makes its children.
				if (input == null)
				{
					cut = rest.IndexOf(' ');
					string[] w = (cut < 0 ? rest : rest.Substring(0, cut)).Split('/', 2);
					Transform t = w.Length < 2 ? null : Find(w[0])?.transform.Find(w[1]);
					input = t == null ? null : t.gameObject;
				}
				if (input == null) return "no object " + rest;
				UIInput ui = input.GetComponent<UIInput>();
				ui.value = cut < 0 ? "" : rest.Substring(cut + 1);
				ui.Submit();
				break;
			case "send":
				GameObject target = Find(p[1]) ?? GameObject.Find(p[1]);
				if (target == null) return "no object " + p[1];
				if (p.Length > 3 || p.Length == 3 && p[2].Contains(' ')) { string[] m = p[2].Split(' ', 2); target.SendMessage(m[0], m[1]); }
				else target.SendMessage(p[2]);
				break;
			case "wait":
				EngineLoop.Run(float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "show":
				break;
			default:
				return "commands: click PATH | type PATH TEXT | send OBJECT METHOD [ARG] | wait SECONDS | show | quit";
		}
		Settle();
		return Screen();
	}

	// Finds an active object by its path from a scene root, or from a window (paths as the screen prints them).
	public static GameObject Find(string path)
	{
		foreach (GameObject root in EngineLoop.Roots)
		{
			if (!root.activeInHierarchy) continue;
			GameObject hit = Below(root.transform, root.name, path);
			if (hit != null) return hit;
			foreach (UIBaseWindow w in root.GetComponentsInChildren<UIBaseWindow>(false))
				if ((hit = Below(w.transform, Name(w), path)) != null) return hit;
		}
		return null;
	}

	// The object at path when path starts with name, the name of t.
	private static GameObject Below(Transform t, string name, string path)
	{
		if (path == name) return t.gameObject;
		if (!path.StartsWith(name + "/")) return null;
		Transform found = Walk(t, path.Substring(name.Length + 1));
		return found == null ? null : found.gameObject;
	}

	private static Transform Walk(Transform t, string path)
	{
		foreach (string part in path.Split('/'))
		{
			Transform next = null;
			for (int i = 0; i < t.childCount && next == null; i++)
			{
				Transform c = t.GetChild(i);
				if (c.name == part && c.gameObject.activeInHierarchy) next = c;
			}
			if (next == null) return null;
			t = next;
		}
		return t;
	}

	private static string Name(UIBaseWindow w)
	{
		return w.GetType().Name;
	}

	// The screen as plain text: each active window with its active labels, sprites and clickable objects, then the
	// log lines since the last screen.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		AudioSource music = UIManager.GetInstance() != null ? UIManager.GetInstance().music : null;
		sb.AppendLine("== scene: " + Application.loadedLevelName + (music != null && music.clip != null && music.isPlaying ? "  music: " + music.clip.name + (music.mute ? " (muted)" : "") : ""));
		foreach (GameObject root in EngineLoop.Roots.ToList())
		{
			if (!root.activeInHierarchy) continue;
			foreach (UIBaseWindow w in root.GetComponentsInChildren<UIBaseWindow>(false))
			{
				sb.AppendLine("[" + Name(w) + "]");
				Print(sb, w.transform, Name(w), true);
			}
		}
		foreach (string l in Debug.Recent) sb.AppendLine("log: " + l);
		Debug.Recent.Clear();
		return sb.ToString();
	}

	private static void Print(StringBuilder sb, Transform t, string path, bool top)
	{
		if (!top)
		{
			if (t.GetComponents<UIBaseWindow>().Length > 0) return;
			foreach (UILabel l in t.GetComponents<UILabel>())
				if (l.enabled && !string.IsNullOrEmpty(l.text)) sb.AppendLine("  " + path + ": \"" + l.text + "\"");
			foreach (UISprite s in t.GetComponents<UISprite>())
				if (s.enabled && !string.IsNullOrEmpty(s.spriteName)) sb.AppendLine("  " + path + ": sprite " + s.spriteName);
			foreach (SpriteRenderer r in t.GetComponents<SpriteRenderer>())
				if (r.sprite != null) sb.AppendLine("  " + path + ": image " + r.sprite.name);
			foreach (UIProgressBar b in t.GetComponents<UIProgressBar>())
				sb.AppendLine("  " + path + ": bar " + b.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			if (Clickable(t.gameObject)) sb.AppendLine("  " + path + ": click");
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (c.gameObject.activeSelf) Print(sb, c, path + "/" + c.name, false);
		}
	}

	private static bool Clickable(GameObject go)
	{
		foreach (BoxCollider b in go.GetComponents<BoxCollider>()) if (!b.enabled) return false;
		foreach (UIEventListener l in go.GetComponents<UIEventListener>()) if (l.onClick != null) return true;
		foreach (UIButton b in go.GetComponents<UIButton>()) if (b.onClick.Count > 0) return true;
		foreach (UIToggle b in go.GetComponents<UIToggle>()) return true;
		return false;
	}
}

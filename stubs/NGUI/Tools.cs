// Stand-in for the NGUI library: helpers (NGUITools, NGUIText, NGUIMath, RealTime).
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	// Like NGUI: when every child is inactive (the old nested-active scheme), activating a parent activates them too.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++) Activate(t.GetChild(i));
	}

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(go, parent);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Attach(go, parent);
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	static void Attach(GameObject go, GameObject parent)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj is Transform ? ((Transform)obj).gameObject : obj as GameObject;
		if (go != null) { go.transform.parent = null; Object.Destroy(go); }
		else Object.Destroy(obj);
	}

	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		return comp != null ? comp : go.AddComponent<T>();
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] comps = t.GetComponents<T>();
			if (comps.Length > 0) return comps[0];
		}
		return null;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType<Camera>()) if (cam.enabled && (cam.cullingMask & (1 << layer)) != 0) return cam;
		return null;
	}
}

public static class NGUIText
{
	// NGUI's markup: [b] [i] [u] [s] [c] and their ends, [-], [sub] [sup], [url=..] [/url], [AA], [RRGGBB], [RRGGBBAA].
	static readonly Regex mSymbol = new Regex(@"\G\[(-|/?[biusc]|/?su[bp]|/url|url=[^\]]*|[0-9a-fA-F]{2}|[0-9a-fA-F]{6}|[0-9a-fA-F]{8})\]");

	public static bool ParseSymbol(string text, ref int index)
	{
		System.Text.RegularExpressions.Match m = mSymbol.Match(text, index);
		if (!m.Success) return false;
		index += m.Length;
		return true;
	}

	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		for (int i = 0; i < text.Length; )
		{
			int end = i;
			if (ParseSymbol(text, ref end)) text = text.Remove(i, end - i);
			else i++;
		}
		return text;
	}
}

public static class NGUIMath
{
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float cumulative = 0f;
		for (int i = 0; i < ms; i++) cumulative = Mathf.Lerp(cumulative, 1f, 0.001f * strength);
		return cumulative;
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}
}

public class RealTime : MonoBehaviour
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

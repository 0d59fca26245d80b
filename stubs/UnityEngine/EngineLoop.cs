// Stand-in for the Unity engine (UnityEngine): the player loop (frames at a fixed step), Time, and message dispatch by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineLoop
	{
		/// <summary>
		/// Each frame advances simulated time by this fixed 0.02 seconds, scaled by Time.timeScale,
		/// whereas Unity's frame time follows real elapsed time.
		/// </summary>
		public const float FrameTime = 0.02f;
		public static List<GameObject> Roots { get; } = new List<GameObject>();
		public static Action BeforeFrame;

		internal class Invocation { public MonoBehaviour target; public string method; public double due; public float rate; }
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static double time, unscaledTime, fixedTime;
		internal static int frame, fixedSteps;
		internal static bool inFixed, stepping;

		public static void Step()
		{
			stepping = true;
			if (BeforeFrame != null)
				foreach (Action a in BeforeFrame.GetInvocationList())
					try { a(); } catch (Exception e) { Debug.LogException(e); }
			foreach (AsyncOperation op in loads.ToArray())
				if (op.frame <= frame) { loads.Remove(op); LoadScene(op.level); op.isDone = true; }
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.awoken && Live(mb))
					{
						mb.started = any = true;
						if (Message(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
					}
			}
			while (fixedTime <= time + 1e-9)
			{
				inFixed = true;
				Each("FixedUpdate");
				Coroutines(1);
				inFixed = false;
				fixedTime += Time.fixedDeltaTime;
				fixedSteps++;
			}
			Each("Update");
			Coroutines(0);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.due > time + 1e-6 || !invokes.Contains(inv)) continue;
				if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.target.GetType(), inv.method, null, false);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
				else Call(inv.target, m, null);
			}
			Each("LateUpdate");
			Each("OnGUI");
			GUILayout.press = null;
			Coroutines(2);
			foreach (KeyValuePair<Object, double> d in pendingDestroys.ToArray())
				if (d.Value <= time + 1e-6) { pendingDestroys.Remove(d); Object.DestroyImmediate(d.Key); }
			time += FrameTime * Time.timeScale;
			unscaledTime += FrameTime;
			frame++;
			stepping = false;
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--) Step();
		}

		public static void Reset()
		{
			foreach (GameObject g in Roots.ToArray()) g.DestroyNow();
			foreach (MonoBehaviour mb in behaviours.ToArray()) mb.destroyed = true;
			behaviours.Clear(); pendingDestroys.Clear(); invokes.Clear(); loads.Clear();
			Resources.cache.Clear();
			time = unscaledTime = fixedTime = 0; frame = fixedSteps = 0;
			Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
			Application.loadedLevelName = "";
			Random.InitState(0);
			Debug.Recent.Clear();
		}

		internal static void LoadScene(string level)
		{
			foreach (GameObject g in Roots.ToArray()) if (!g.dontDestroyOnLoad) g.DestroyNow();
			Application.loadedLevelName = level;
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.m_GameObject.activeInHierarchy; }

		static void Each(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Live(mb)) Message(mb, method);
		}

		static void Coroutines(int phase)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (!co.done && co.Ready(phase)) co.Advance();
		}

		// ---- reflection: methods found on the script's own classes, public or not
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo FindMethod(Type type, string name, object value, bool allowArg)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
				methods[(type, name)] = found = list.ToArray();
			}
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in found)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (allowArg && one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			return value != null ? one ?? none : none ?? one;
		}

		internal static object Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, null, false);
			return m == null ? null : Call(mb, m, null);
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}
	}

	public static partial class Time
	{
		public static float time { get { return (float)EngineLoop.time; } }
		public static float deltaTime { get { return EngineLoop.inFixed ? fixedDeltaTime : EngineLoop.FrameTime * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Always the fixed frame length here, never a measured real interval as in Unity.
		/// </summary>
		public static float unscaledDeltaTime { get { return EngineLoop.FrameTime; } }
		/// <summary>
		/// Simulated time, advanced by FrameTime on each Step, not the wall clock that Unity
		/// reports.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)EngineLoop.unscaledTime; } }
	}

	public partial class AsyncOperation : YieldInstruction
	{
		internal string level;
		internal int frame;
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps from 0.9 straight to 1 when the load completes; Unity reports rising
		/// values while loading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}

// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour (lifecycle, coroutines, Invoke) and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour mb) mb.EnabledChanged(); }
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledCalled;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override Component CloneComponent()
		{
			MonoBehaviour c = (MonoBehaviour)base.CloneComponent();
			c.awoken = c.started = c.enabledCalled = false;
			c.coroutines = new List<Coroutine>();
			return c;
		}

		internal void Activate()
		{
			if (destroyed || !m_GameObject.activeInHierarchy) return;
			if (!awoken)
			{
				awoken = true;
				EngineLoop.Message(this, "Awake");
				if (destroyed || !m_GameObject.activeInHierarchy) return;
			}
			if (enabled && !enabledCalled) { enabledCalled = true; EngineLoop.Message(this, "OnEnable"); }
		}
		internal void Deactivate()
		{
			StopAllCoroutines();
			if (enabledCalled) { enabledCalled = false; EngineLoop.Message(this, "OnDisable"); }
		}
		internal void EnabledChanged()
		{
			if ((object)m_GameObject == null || destroyed || !m_GameObject.activeInHierarchy) return;
			if (enabled) Activate();
			else if (enabledCalled) { enabledCalled = false; EngineLoop.Message(this, "OnDisable"); }
		}
		internal void Kill()
		{
			if (destroyed) return;
			if (enabledCalled) { enabledCalled = false; EngineLoop.Message(this, "OnDisable"); }
			StopAllCoroutines();
			EngineLoop.invokes.RemoveAll(i => i.target == this);
			if (awoken) EngineLoop.Message(this, "OnDestroy");
			EngineLoop.behaviours.Remove(this);
			destroyed = true;
		}

		// ---- coroutines
		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value, true);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}
		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this, methodName = methodName, routine = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			co.Advance();
			return co;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) if (c.routine == routine) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

		// ---- Invoke
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		/// <summary>
		/// This stub takes any repeatRate, with -1 from Invoke standing for once; Unity's
		/// InvokeRepeating throws for a rate of 0.00001 or less.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.invokes.Add(new EngineLoop.Invocation { target = this, method = methodName, due = EngineLoop.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
		public bool IsInvoking() { return EngineLoop.invokes.Exists(i => i.target == this); }
		public bool IsInvoking(string methodName) { return EngineLoop.invokes.Exists(i => i.target == this && i.method == methodName); }
	}

	public partial class YieldInstruction { }
	public sealed partial class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double waitUntil;
		internal int waitMark;
		internal bool done;
		internal Coroutine waiter;

		internal void Advance()
		{
			while (stack.Count > 0)
			{
				bool more;
				try { more = stack.Peek().MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object y = stack.Peek().Current;
				if (y is IEnumerator e2) { stack.Push(e2); continue; }
				if (y is Coroutine c && !c.done) c.waiter = this;
				wait = y;
				waitMark = y is WaitForFixedUpdate ? EngineLoop.fixedSteps : EngineLoop.stepping ? EngineLoop.frame : EngineLoop.frame - 1;
				if (y is WaitForSeconds w) waitUntil = EngineLoop.time + w.m_Seconds;
				return;
			}
			Stop();
			Coroutine next = waiter;
			waiter = null;
			if (next != null && !next.done) next.Advance();
		}

		// phase 0: after Update; 1: after a fixed step; 2: end of frame
		internal bool Ready(int phase)
		{
			if (wait is WaitForFixedUpdate) return phase == 1 && EngineLoop.fixedSteps >= waitMark;
			if (wait is WaitForEndOfFrame) return phase == 2;
			if (phase != 0 || EngineLoop.frame <= waitMark) return false;
			if (wait is WaitForSeconds) return EngineLoop.time + 1e-6 >= waitUntil;
			if (wait is Coroutine c) return c.done;
			if (wait is AsyncOperation op) return op.isDone;
			return true;
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}
	}
}

// Stand-in for the NGUI library: events (EventDelegate, UIEventListener, UICamera with the stand-in's Click).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	public bool oneShot;
	Callback mCallback;
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null) return false;
		// NGUI's delegate can also pass stored parameters to the method it names. This stub
		// invokes the named instance method with no arguments, so it suits only a method without
		// parameters.
		mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(mTarget, null);
		return true;
	}

	public override bool Equals(object obj)
	{
		EventDelegate d = obj as EventDelegate;
		if (d == null && obj is Callback) d = new EventDelegate((Callback)obj);
		return d != null && d.mCallback == mCallback && d.mTarget == mTarget && d.mMethodName == mMethodName;
	}

	public override int GetHashCode() { return 0; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			i++;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback) { return Set(list, new EventDelegate(callback)); }

	public static EventDelegate Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
		return del;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false) { return Add(list, new EventDelegate(callback), oneShot); }

	public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
	{
		foreach (EventDelegate d in list) if (ev.Equals(d)) return d;
		ev.oneShot = oneShot;
		list.Add(ev);
		return ev;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback) { return Remove(list, new EventDelegate(callback)); }

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		int i = list.FindIndex(d => ev.Equals(d));
		if (i < 0) return false;
		list.RemoveAt(i);
		return true;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	/// <summary>
	/// Only clicks are passed on in this stub. NGUI's listener also forwards press, hover, select,
	/// drag and other events to delegates of their own.
	/// </summary>
	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public GameObject current, pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject, selectedObject;
	public static Vector3 lastWorldPosition;
	public static RaycastHit lastHit;

	// Stand-in for a touch that lands on go and is released there (no art, so it hits the object's centre).
	public static bool Click(GameObject go)
	{
		foreach (BoxCollider c in go.GetComponents<BoxCollider>()) if (!c.enabled) return false;
		currentTouch = new MouseOrTouch { current = go, pressed = go };
		hoveredObject = selectedObject = go;
		lastWorldPosition = go.transform.position;
		lastHit = new RaycastHit { point = lastWorldPosition, normal = -go.transform.forward };
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// Stand-in for a touch that presses go, drags it by delta and is released over target (on its centre).
	public static void Drag(GameObject go, Vector2 delta, GameObject target)
	{
		currentTouch = new MouseOrTouch { current = go, pressed = go };
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		hoveredObject = currentTouch.current = target;
		if (target != null)
		{
			lastWorldPosition = target.transform.position;
			lastHit = new RaycastHit { point = lastWorldPosition, normal = -target.transform.forward };
		}
		go.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
	}
}

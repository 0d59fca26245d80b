// Stand-in for the Unity engine (UnityEngine): Object (names, destroy, instantiate, Unity's null semantics).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		internal string m_Name = "";
		internal bool destroyed;

		public string name
		{
			get { return this is Component c && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { if (this is Component c && (object)c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		// A component made with `new` has no object behind it and, as in Unity, compares equal to null.
		internal bool Alive { get { return !destroyed && !(this is Component c && (object)c.m_GameObject == null); } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static implicit operator bool(Object o) { return (object)o != null && o.Alive; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null, bn = (object)b == null;
			if (an && bn) return true;
			if (bn) return !a.Alive;
			if (an) return !b.Alive;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && !Alive; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			EngineLoop.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, EngineLoop.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c && (object)c.m_GameObject != null) c.m_GameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object, or a component on one, marks its root here; Unity accepts only root
			// objects and components on them, and for any other it warns and does nothing.
			if ((object)go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, false); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, position, rotation); }

		static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos = null, Quaternion? rot = null)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject g) return g.CloneTree(parent, worldSpace, pos, rot, null);
			if (original is Component c)
			{
				var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				c.gameObject.CloneTree(parent, worldSpace, pos, rot, map);
				return map[c];
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.m_Name = original.m_Name + "(Clone)";
			copy.destroyed = false;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject root in EngineLoop.Roots.ToArray())
				foreach (GameObject go in root.Tree())
				{
					if (!go.activeInHierarchy) continue;
					if (type.IsInstanceOfType(go)) list.Add(go);
					foreach (Component c in go.components) if (type.IsInstanceOfType(c)) list.Add(c);
				}
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
}

// Stand-in for the Unity engine (UnityEngine): GameObject (hierarchy, activation, components, messages, cloning, placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal Transform m_Transform;
		internal List<Component> components = new List<Component>();
		internal bool m_Active = true;
		internal bool isAsset;          // root of a prefab/placeholder asset: not in the scene, runs no lifecycle
		internal bool dontDestroyOnLoad;
		public bool isPlaceholder;      // stand-in for an object whose prefab/scene isn't written (see CONTRACT)
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
		/// is assigned.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null, false) { EngineLoop.Roots.Add(this); }
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }
		GameObject(string name, Transform parent, bool asset)
		{
			m_Name = name;
			isAsset = asset;
			m_Transform = new Transform { m_GameObject = this };
			components.Add(m_Transform);
			if ((object)parent != null) { m_Transform.m_Parent = parent; parent.children.Add(m_Transform); }
		}
		internal static GameObject Make(string name, Transform parent, bool placeholder)
		{
			return new GameObject(name, parent, (object)parent == null) { isPlaceholder = placeholder };
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !m_Active) return false;
				Transform p = m_Transform.m_Parent;
				return (object)p == null ? !isAsset : p.m_GameObject.activeInHierarchy;
			}
		}
		internal bool InScene { get { return !m_Transform.root.m_GameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (activeInHierarchy != was) Propagate(!was);
		}

		internal void Propagate(bool now)
		{
			if (now && !activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) { if (now) mb.Activate(); else mb.Deactivate(); }
			foreach (Transform ch in m_Transform.children.ToArray())
				if (ch.m_GameObject.m_Active) ch.m_GameObject.Propagate(now);
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform ch in m_Transform.children.ToArray())
				foreach (GameObject g in ch.m_GameObject.Tree()) yield return g;
		}

		// ---- components
		internal static bool CanAdd(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);
		}

		internal Component Existing(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(Type type)
		{
			Component c = Existing(type);
			// On a placeholder object, a missing component that can be added is created on
			// request, whereas Unity's GetComponent returns null for a missing component.
			if ((object)c == null && isPlaceholder && !destroyed && CanAdd(type)) c = AddComponent(type);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.m_Active) return;
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform ch in go.m_Transform.children) Collect(ch.m_GameObject, includeInactive, list);
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
				foreach (Component c in t.m_GameObject.components) if (c is T r) return r;
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (r != null && (object)Existing(r) == null && CanAdd(r)) AddComponent(r);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (isPlaceholder) FillPlaceholders(c);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
			return c;
		}
		void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
		}

		internal void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb) mb.Kill();
			components.Remove(c);
			c.destroyed = true;
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Propagate(false);
			Transform p = m_Transform.m_Parent;
			if ((object)p != null) p.children.Remove(m_Transform); else EngineLoop.Roots.Remove(this);
			Kill();
		}
		void Kill()
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb) mb.Kill();
				c.destroyed = true;
			}
			foreach (Transform ch in m_Transform.children.ToArray()) ch.m_GameObject.Kill();
			destroyed = true;
		}

		// ---- messages
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (GameObject go in Tree()) if (go.activeInHierarchy) any |= go.Deliver(methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		internal bool Deliver(string methodName, object value)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				MethodInfo m = EngineLoop.FindMethod(mb.GetType(), methodName, value, true);
				// Unity's SendMessage passes the value as given; the text-to-int step below exists
				// only in this stub.
				object v = value;
				// A number typed as text reaches a method taking an int (an animation event's int, sent by hand).
				if ((m == null || m.GetParameters().Length == 0) && value is string s && int.TryParse(s, out int n)
					&& EngineLoop.FindMethod(mb.GetType(), methodName, n, true) is MethodInfo mi && mi.GetParameters().Length == 1) { m = mi; v = n; }
				if (m == null) continue;
				any = true;
				EngineLoop.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { v });
			}
			return any;
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		// ---- scene search (active objects only, as in Unity)
		static IEnumerable<GameObject> Active()
		{
			foreach (GameObject root in EngineLoop.Roots.ToArray())
				foreach (GameObject go in root.Tree()) if (go.activeInHierarchy) yield return go;
		}
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') < 0) { foreach (GameObject go in Active()) if (go.m_Name == name) return go; return null; }
			bool anchored = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Active())
			{
				if (go.m_Name != parts[0] || (anchored && (object)go.m_Transform.m_Parent != null)) continue;
				Transform t = go.m_Transform;
				for (int i = 1; i < parts.Length && (object)t != null; i++) t = t.Child(parts[i], false);
				if ((object)t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}
		/// <summary>
		/// An unknown tag just gives null here, unlike Unity, which throws for a tag not defined in
		/// the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { foreach (GameObject go in Active()) if (go.tag == tag) return go; return null; }

		// ---- Instantiate: deep copy of the hierarchy, references into it remapped
		internal GameObject CloneTree(Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyNode(this, map);
			root.m_Name = m_Name + "(Clone)";
			foreach (Object o in new List<Object>(map.Values))
				if (o is Component c && !(c is Transform)) Remap(c, map);
			if ((object)parent != null)
			{
				root.m_Transform.m_Parent = parent;
				parent.children.Add(root.m_Transform);
				if (worldSpace) { root.m_Transform.position = m_Transform.position; root.m_Transform.rotation = m_Transform.rotation; }
			}
			else EngineLoop.Roots.Add(root);
			root.isAsset = false;
			if (pos.HasValue) { root.m_Transform.position = pos.Value; root.m_Transform.rotation = rot.Value; }
			if (root.activeInHierarchy) root.Propagate(true);
			return root;
		}
		static GameObject CopyNode(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = Make(src.m_Name, null, src.isPlaceholder);
			g.m_Active = src.m_Active; g.tag = src.tag; g.layer = src.layer;
			map[src] = g;
			Transform t = g.m_Transform, st = src.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
			map[st] = t;
			foreach (Component c in src.components)
				if (!(c is Transform)) { Component cc = c.CloneComponent(); g.Attach(cc); map[c] = cc; }
			foreach (Transform ch in st.children)
			{
				GameObject cg = CopyNode(ch.m_GameObject, map);
				cg.m_Transform.m_Parent = t;
				t.children.Add(cg.m_Transform);
			}
			return g;
		}
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) { f.SetValue(c, null); continue; }  // Unity never serializes delegates
					object v = f.GetValue(c), nv = RemapValue(v, map);
					if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
				}
		}
		static object RemapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : v;
			if (v is Array a)
			{
				Array b = (Array)a.Clone();
				if (a.Rank == 1) for (int i = 0; i < b.Length; i++) if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object m2)) b.SetValue(m2, i);
				return b;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) nl.Add(e is Object eo && map.TryGetValue(eo, out Object m3) ? m3 : e);
				return nl;
			}
			return v;
		}

		// ---- placeholders: public UnityEngine.Object fields left null get what the prefab would have wired
		static readonly HashSet<Type> filling = new HashSet<Type>();
		internal static void FillPlaceholders(Component c)
		{
			Type type = c.GetType();
			if (!filling.Add(type)) return;
			try
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					Type ft = f.FieldType;
					if (f.IsInitOnly || !typeof(Object).IsAssignableFrom(ft) || ft == typeof(Object) || f.GetValue(c) != null) continue;
					Object v = null;
					if (ft == typeof(GameObject)) v = Make(f.Name, c.transform, true);
					else if (ft == typeof(Transform)) v = Make(f.Name, c.transform, true).m_Transform;
					else if (typeof(Component).IsAssignableFrom(ft)) { if (CanAdd(ft) && !filling.Contains(ft)) v = Make(f.Name, c.transform, true).AddComponent(ft); }
					else if (!ft.IsAbstract) { v = (Object)Activator.CreateInstance(ft, true); v.m_Name = f.Name; }
					if ((object)v != null) f.SetValue(c, v);
				}
			}
			finally { filling.Remove(type); }
		}
	}
}

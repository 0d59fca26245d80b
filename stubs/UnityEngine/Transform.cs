// Stand-in for the Unity engine (UnityEngine): Component and Transform (parent/children, local and world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		internal virtual Component CloneComponent() { Component c = (Component)MemberwiseClone(); c.destroyed = false; return c; }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
		/// <summary>
		/// Any string is simply compared here, unlike Unity, which logs an error when the tag is
		/// not defined.
		/// </summary>
		public bool CompareTag(string tag) { return m_GameObject.tag == tag; }
	}

	public partial class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)m_Parent) return;
			GameObject go = m_GameObject;
			bool was = go.activeInHierarchy, asset = !go.InScene;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if ((object)m_Parent == null) EngineLoop.Roots.Remove(go); else m_Parent.children.Remove(this);
			m_Parent = p;
			if ((object)p != null) p.children.Add(this);
			else { go.isAsset = asset; if (!asset) EngineLoop.Roots.Add(go); }
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				m_LocalScale = (object)p == null ? ws : Vector3.Scale(ws, Inv(p.lossyScale));
			}
			if (go.activeInHierarchy != was) go.Propagate(!was);
		}

		public Transform GetChild(int index)
		{
			while (m_GameObject.isPlaceholder && index >= children.Count) GameObject.Make(children.Count.ToString(), this, true);
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		internal Transform Child(string name, bool create)
		{
			foreach (Transform c in children) if (c.m_GameObject.m_Name == name) return c;
			return create ? GameObject.Make(name, this, true).m_Transform : null;
		}
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				// On a placeholder object a missing path part is created as a new child, so the
				// lookup never gives null there, unlike Unity, where a missing child gives null.
				t = t.Child(part, t.m_GameObject.isPlaceholder);
				if ((object)t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public int GetSiblingIndex() { return (object)m_Parent != null ? m_Parent.children.IndexOf(this) : EngineLoop.Roots.IndexOf(m_GameObject); }

		// ---- space
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		static Vector3 Inv(Vector3 s) { return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z); }
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return (object)m_Parent == null ? r : m_Parent.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = (object)m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			return Vector3.Scale(Inv(m_LocalScale), Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 t, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? TransformDirection(t) : t; }
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { Vector3 d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp); }
	}

	public partial class UnityException : Exception { public UnityException(string message) : base(message) { } }
}

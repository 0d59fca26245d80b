using System;
using UnityEngine;

namespace BriroFen
{
	// A window: its manager loads it, calls ShowWindow and HideWindow, and ResetWindow once it is hidden.
	public abstract class UIBaseWindow : MonoBehaviour
	{
		public WindowID windowID;
		public WindowID preWindowID;
		public WindowData windowData = new WindowData();
		// Set by the window while it animates; the manager takes no "back" meanwhile.
		public bool IsLock;
		public bool isShown;

		protected virtual void Awake()
		{
			InitWindowOnAwake();
		}

		public virtual void InitWindowOnAwake()
		{
		}

		public virtual void InitWindowData()
		{
		}

		public virtual void ShowWindow()
		{
			NGUITools.SetActive(gameObject, true);
		}

		public virtual void HideWindow(Action onComplete)
		{
			NGUITools.SetActive(gameObject, false);
			if (onComplete != null)
				onComplete();
		}

		public virtual void ResetWindow()
		{
			NGUITools.SetActive(gameObject, false);
		}

		// The child window manager on this window, if it has one (UISkill's).
		public UIManagerBase GetWindowManager
		{
			get { return GetComponent<UIManagerBase>(); }
		}

		protected static Transform FindDeepChild(GameObject root, string path)
		{
			return GameUtility.FindDeepChild(root, path);
		}

		protected static T FindDeepChild<T>(GameObject root, string path) where T : Component
		{
			return GameUtility.FindDeepChild<T>(root, path);
		}
	}
}

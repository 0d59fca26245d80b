using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BriroFen
{
	// Keeps a set of windows under this object: loads each from its prefab on first use, shows and hides them by
	// their data's show mode, and goes back to the window a shown one came from.
	public abstract class UIManagerBase : MonoBehaviour
	{
		protected Dictionary<WindowID, string> windowPaths = new Dictionary<WindowID, string>();
		protected Dictionary<WindowID, UIBaseWindow> allWindows = new Dictionary<WindowID, UIBaseWindow>();
		protected Dictionary<WindowID, UIBaseWindow> shownWindows = new Dictionary<WindowID, UIBaseWindow>();
		protected UIBaseWindow curWindow;
		protected bool hideOnLoad = true;

		// True while a shown window plays its animation.
		public bool IsLock
		{
			get { return shownWindows.Values.Any(w => w.IsLock); }
		}

		// Takes in the windows already placed under this object.
		protected void RegisterWindows()
		{
			foreach (UIBaseWindow w in GetComponentsInChildren<UIBaseWindow>(true))
				if (w.gameObject != gameObject && !allWindows.ContainsKey(w.windowID))
					allWindows[w.windowID] = w;
		}

		public UIBaseWindow GetGameWindow(WindowID id)
		{
			UIBaseWindow w;
			if (allWindows.TryGetValue(id, out w))
				return w;
			string path;
			if (!windowPaths.TryGetValue(id, out path))
			{
				Debug.LogWarning("No window for " + id);
				return null;
			}
			GameObject go = Instantiate(Resources.Load<GameObject>(path));
			go.transform.SetParent(transform, false);
			w = go.GetComponent<UIBaseWindow>();
			allWindows[id] = w;
			if (hideOnLoad)
				go.SetActive(false);
			return w;
		}

		public T GetGameWindowScript<T>(WindowID id) where T : UIBaseWindow
		{
			return GetGameWindow(id) as T;
		}

		public UIBaseWindow ShowWindow(WindowID id, Action<UIBaseWindow> beforeShow = null)
		{
			UIBaseWindow w = GetGameWindow(id);
			if (w == null)
				return null;
			UIWindowShowMode mode = w.windowData.showMode;
			if (mode == UIWindowShowMode.NeedBack && curWindow != null && curWindow != w)
				w.preWindowID = curWindow.windowID;
			if (mode != UIWindowShowMode.DoNothing)
			{
				foreach (UIBaseWindow o in shownWindows.Values.ToList())
					if (o != w && (mode == UIWindowShowMode.NoNeedBack || o.windowData.windowType != UIWindowType.Fixed))
						HideWindow(o.windowID);
			}
			shownWindows[id] = w;
			if (w.windowData.windowType == UIWindowType.Normal)
				curWindow = w;
			if (beforeShow != null)
				beforeShow(w);
			w.ShowWindow();
			return w;
		}

		public void HideWindow(WindowID id, Action onComplete = null)
		{
			UIBaseWindow w;
			if (!shownWindows.TryGetValue(id, out w))
			{
				if (onComplete != null)
					onComplete();
				return;
			}
			shownWindows.Remove(id);
			if (curWindow == w)
				curWindow = null;
			w.HideWindow(delegate
			{
				// Once hidden, the window goes back to its first state, unless it was shown again meanwhile.
				if (!shownWindows.ContainsKey(id))
					w.ResetWindow();
				if (onComplete != null)
					onComplete();
			});
		}

		// Hides the current window and shows the one it came from; refused while a window animates.
		public bool ReturnWindow()
		{
			if (curWindow == null || IsLock || curWindow.preWindowID == WindowID.WindowID_Invalid)
				return false;
			WindowID back = curWindow.preWindowID;
			HideWindow(curWindow.windowID);
			ShowWindow(back);
			return true;
		}

		public void ResetAllInControlWindows()
		{
			foreach (UIBaseWindow w in allWindows.Values)
				w.ResetWindow();
			shownWindows.Clear();
			curWindow = null;
		}
	}
}

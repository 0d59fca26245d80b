/*
 * Server-selection window, reached after login, that fades in and out with a TweenAlpha. Clicking
 * the server name loads the City scene without sending a request. It then hides this window and
 * shows either the story window or the normal window manager. The choice uses the same task-state
 * test as the login menu's role-info step. If the object has no TweenAlpha, the enter and quit
 * methods do nothing and never invoke their callbacks. In that case IsLock stays true and
 * HideWindow never deactivates the window.
 */
using System;
using UnityEngine;

namespace BriroFen
{
	public class UIServer : UIBaseWindow, IWindowAnimation
	{
		private GameObject btnGoToServer;

		private GameObject btnReturn;

		private TweenAlpha twAlpha;

		public override void InitWindowOnAwake()
		{
			this.windowID = WindowID.WindowID_Server;
			// Names the login window as the previous window.
			this.preWindowID = WindowID.WindowID_Login;
			base.InitWindowOnAwake();
			this.InitWindowData();
			this.btnGoToServer = GameUtility.FindDeepChild(base.gameObject, "Center/Sprite/Server/ServerName").gameObject;
			this.btnReturn = GameUtility.FindDeepChild(base.gameObject, "TopLeft/Btn_Rtn").gameObject;
			this.twAlpha = base.gameObject.GetComponent<TweenAlpha>();
			UIEventListener.Get(this.btnGoToServer).onClick = delegate(GameObject a)
			{
				GameMonoHelper.GetInstance().LoadGameScene("City", delegate
				{
					UIManager.GetInstance().HideWindow(WindowID.WindowID_Server, null);
					// True for a player with no task list and main-task progress 0. That player
					// gets the story window, with any open map closed first.
					if (TaskInfor.Instance.Tasks == null && TaskInfor.Instance.MainTaskProcess == 0)
					{
						if (Bonjour.GetMapState())
						{
							Bonjour.CloseMap();
						}
						UIManager.GetInstance().ShowWindow(WindowID.WindowID_Story, null);
					}
					else
					{
						UIManager.GetInstance().Sceneid = 1;
						UIManager.GetInstance().InitWindowManager();
					}
					LocalAddHeroHealthy.Instance.IsLogin = true;
				});
			};
			UIEventListener.Get(this.btnReturn).onClick = delegate(GameObject a)
			{
				UIManager.GetInstance().ReturnWindow();
			};
		}

		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.showMode = UIWindowShowMode.HideOther;
			// Unlike the login window, which uses Normal, this window uses collider mode None.
			this.windowData.colliderMode = UIWindowColliderMode.None;
		}

		public override void ShowWindow()
		{
			NGUITools.SetActive(base.gameObject, true);
			this.IsLock = true;
			this.EnterAnimation(delegate
			{
				this.IsLock = false;
			});
		}

		public override void HideWindow(Action onComplete)
		{
			this.IsLock = true;
			this.QuitAnimation(delegate
			{
				NGUITools.SetActive(base.gameObject, false);
				if (onComplete != null)
				{
					onComplete();
				}
			});
		}

		public void EnterAnimation(EventDelegate.Callback onComplete)
		{
			if (this.twAlpha != null)
			{
				this.twAlpha.PlayForward();
				// Set replaces any callback left from an earlier enter or quit.
				EventDelegate.Set(this.twAlpha.onFinished, onComplete);
			}
		}

		public void QuitAnimation(EventDelegate.Callback onComplete)
		{
			if (this.twAlpha != null)
			{
				this.twAlpha.PlayReverse();
				EventDelegate.Set(this.twAlpha.onFinished, onComplete);
			}
		}

		public override void ResetWindow()
		{
			base.ResetWindow();
			this.ResetAnimation();
		}

		public void ResetAnimation()
		{
			if (this.twAlpha != null)
			{
				this.twAlpha.ResetToBeginningExtension(0f);
			}
		}
	}
}

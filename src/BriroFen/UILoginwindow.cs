/*
 * A login window with its own register and login buttons. Each click probes the configured server
 * with Net.TestConnection. Only if the probe succeeds does it set the NetWriter URL and send 1002
 * (register) or 1004 (login); otherwise it shows a connection-failure tip. A register reply stores
 * the passport ID and password and then sends 1004. LoginCallback opens character creation or the
 * server window. ShowWindow and HideWindow hold IsLock while a single position tween plays.
 * ResetWindow rewinds that tween.
 */
using System;
using UnityEngine;

namespace BriroFen
{
	/// <summary>
	/// Account login window: register or log in against the server that the ServerHost and
	/// ServerPort settings name, then go on to server selection.
	/// </summary>
	public class UILoginwindow : UIBaseWindow, IWindowAnimation
	{
		private GameObject gbAnimation;

		private GameObject btnGoToServer;

		private GameObject btnReturn;

		private TweenPosition twPosition;

		private GameObject username;

		private GameObject userpwd;

		private GameObject btnRegist;

		private GameObject btnLogin;

		/// <summary>
		/// Default host, replaced by the ServerHost pref when one is stored.
		/// </summary>
		private string targetIP = "203.0.113.10";

		private int targetPORT = 9001;

		private string user = string.Empty;

		private string pwd = string.Empty;

		public override void InitWindowOnAwake()
		{
			this.windowID = WindowID.WindowID_Login;
			// Host and port are read only here. Pref changes made later are not seen until the
			// window is awakened again.
			this.targetIP = PlayerPrefs.GetString("ServerHost", this.targetIP);
			this.targetPORT = PlayerPrefs.GetInt("ServerPort", this.targetPORT);
			// Names the login menu as the previous window.
			this.preWindowID = WindowID.WindowID_LoginMenu;
			base.InitWindowOnAwake();
			this.InitWindowData();
			this.gbAnimation = GameUtility.FindDeepChild(base.gameObject, "Center/Sprite").gameObject;
			this.btnGoToServer = GameUtility.FindDeepChild(base.gameObject, "RightAnchor/BtnLevel").gameObject;
			this.btnReturn = GameUtility.FindDeepChild(base.gameObject, "TopLeft/Btn_Rtn").gameObject;
			// This one tween on Center/Sprite drives both the enter and the quit animation.
			this.twPosition = this.gbAnimation.GetComponent<TweenPosition>();
			UIEventListener.Get(this.btnGoToServer).onClick = delegate(GameObject a)
			{
				// Opens server selection directly, with no request sent.
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Server, null);
			};
			UIEventListener.Get(this.btnReturn).onClick = delegate(GameObject a)
			{
				UIManager.GetInstance().ReturnWindow();
			};
			this.username = GameUtility.FindDeepChild(base.gameObject, "Center/Sprite/Control - Simple Input Field").gameObject;
			this.userpwd = GameUtility.FindDeepChild(base.gameObject, "Center/Sprite/Control - Simple Input Field (1)").gameObject;
			this.btnRegist = GameUtility.FindDeepChild(base.gameObject, "Center/Sprite/BtnRegist").gameObject;
			this.btnLogin = GameUtility.FindDeepChild(base.gameObject, "Center/Sprite/BtnLogin").gameObject;
			UIEventListener.Get(this.btnRegist).onClick = delegate(GameObject a)
			{
				if (Net.TestConnection(this.targetIP, this.targetPORT, 1000))
				{
					// The URL is set only after the probe succeeds, so a failed probe leaves the
					// earlier URL in place.
					NetWriter.SetUrl(this.targetIP + ":" + this.targetPORT.ToString());
					Net.Instance.Send(1002, new Action<ActionResult>(this.RegistCallback), null, true);
				}
				else
				{
					new ShowTip().showtip("无法连接服务器");
				}
			};
			UIEventListener.Get(this.btnLogin).onClick = delegate(GameObject a)
			{
				if (Net.TestConnection(this.targetIP, this.targetPORT, 1000))
				{
					NetWriter.SetUrl(this.targetIP + ":" + this.targetPORT.ToString());
					Net.Instance.Send(1004, new Action<ActionResult>(this.LoginCallback), null, true);
				}
				else
				{
					new ShowTip().showtip("无法连接服务器");
				}
			};
		}

		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.showMode = UIWindowShowMode.HideOther;
			this.windowData.colliderMode = UIWindowColliderMode.Normal;
		}

		public override void ShowWindow()
		{
			NGUITools.SetActive(base.gameObject, true);
			// The window stays locked until the enter tween's onFinished fires.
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
				// The window is deactivated, and onComplete runs, only once the quit tween has
				// finished.
				NGUITools.SetActive(base.gameObject, false);
				if (onComplete != null)
				{
					onComplete();
				}
			});
		}

		public void EnterAnimation(EventDelegate.Callback callBack)
		{
			this.twPosition.PlayForward();
			// Set replaces the onFinished list rather than adding to it. If Quit starts mid-enter,
			// the enter callback is dropped and never clears IsLock.
			EventDelegate.Set(this.twPosition.onFinished, callBack);
		}

		public void QuitAnimation(EventDelegate.Callback callBack)
		{
			this.twPosition.PlayReverse();
			EventDelegate.Set(this.twPosition.onFinished, callBack);
		}

		public override void ResetWindow()
		{
			base.ResetWindow();
			this.ResetAnimation();
		}

		public void ResetAnimation()
		{
			this.twPosition.ResetToBeginningExtension(0f);
		}

		private void RegistCallback(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				// Unlike the login menu, there is no "correct" check: any non-null reply moves on
				// to 1004.
				GameSetting.Instance.Pid = actionResult.Get<string>("passportID");
				GameSetting.Instance.Password = actionResult.Get<string>("password");
				Net.Instance.Send(1004, new Action<ActionResult>(this.LoginCallback), null, true);
			}
		}

		private void LoginCallback(ActionResult actionResult)
		{
			// A failed login stops here. GuideID 1005 means a new account; it goes to character
			// creation and skips server selection and the 1013 request.
			if (actionResult == null)
			{
				return;
			}
			if (actionResult.Get<int>("GuideID") == 1005)
			{
				Debug.Log(actionResult.Get<int>("GuideID"));
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_CreateRole, null);
				return;
			}
			new ShowTip().showtip("用户登录成功");
			// The server window is requested before the 1013 request goes out. The 1013 reply is
			// only logged.
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Server, null);
			Net.Instance.Send(1013, new Action<ActionResult>(this.RolePackageCallback), null, true);
		}

		private void XiuInfoCallback(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				Debug.Log("载入角色修炼信息成功");
			}
		}

		private void RolePackageCallback(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				Debug.Log("载入角色背包信息成功");
			}
		}
	}
}

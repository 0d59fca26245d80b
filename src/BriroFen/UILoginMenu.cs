/*
 * The start-screen login menu, with a guest button and a Weixin button that both start the same
 * request chain. Request 1002 goes first and is handled by RegistCallback. On a "correct" reply it
 * stores the passport ID and password in GameSetting and sends 1004. LoginCallback then either
 * opens character creation (GuideID 1005) or sends 1008, and that reply loads the City scene.
 * SwitchOFF turns off both button colliders while a chain runs. SwitchON turns them back on,
 * either after a one-second timer or sooner on failure.
 */
using System;
using UnityEngine;

namespace BriroFen
{
	public class UILoginMenu : UIBaseWindow
	{
		private GameObject btnYouke;

		private GameObject btnInfor;

		private GameObject btnWeixin;

		private TweenPosition[] twPositions;

		private bool switchFlag = true;

		/// <summary>
		/// Defaults only. InitWindowOnAwake replaces host and port with the ServerHost and
		/// ServerPort PlayerPrefs values when those keys exist.
		/// </summary>
		private string targetIP = "www.gameserver.example";

		private int targetPORT = 9001;

		private string user = string.Empty;

		private string pwd = string.Empty;

		public override void ShowWindow()
		{
			UIManager.GetInstance().SoundChange("BGM_Start");
			base.gameObject.SetActive(true);
		}

		public override void InitWindowOnAwake()
		{
			this.windowID = WindowID.WindowID_LoginMenu;
			this.targetIP = PlayerPrefs.GetString("ServerHost", this.targetIP);
			this.targetPORT = PlayerPrefs.GetInt("ServerPort", this.targetPORT);
			base.InitWindowOnAwake();
			this.InitWindowData();
			this.btnYouke = GameUtility.FindDeepChild(base.gameObject, "Center/Btn_Youke").gameObject;
			this.btnInfor = GameUtility.FindDeepChild(base.gameObject, "LeftBottom/Btns/Btn_Infor").gameObject;
			this.btnWeixin = GameUtility.FindDeepChild(base.gameObject, "Center/Btn_Weixin").gameObject;
			// The buttons' slide tweens, which ShowBtns and HideBtns play.
			this.twPositions = base.GetComponentsInChildren<TweenPosition>(true);
			UIManager.GetInstance().baseFont = GameUtility.FindDeepChild<UILabel>(base.gameObject, "Center/Btn_Switch/lb").trueTypeFont;
			UIManager.GetInstance().FixBrokenWord();
			UIEventListener.Get(this.btnInfor).onClick = delegate(GameObject a)
			{
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_SettingBox, null);
			};
			UIEventListener.Get(this.btnWeixin).onClick = delegate(GameObject a)
			{
				// The code comes back separately. WeixinLoginSuccess takes it and sends the same
				// 1002 request that the guest button sends.
				this.SwitchOFF();
				Bonjour.WeixinLogin();
			};
			UIEventListener.Get(this.btnYouke).onClick = delegate(GameObject a)
			{
				this.SwitchOFF();
				this.TryToLogin();
			};

			NetWriter.SetUrl(this.targetIP + ":" + this.targetPORT.ToString());
		}

		public void TryToLogin()
		{
            // GameSetting is shared, so clearing the code keeps a guest attempt from carrying one
            // stored by an earlier WeixinLoginSuccess.
            GameSetting.Instance.WeixinCode = string.Empty;
			Net.Instance.Send(1002, new Action<ActionResult>(this.RegistCallback), null, true);
		}

		public void WeixinLoginSuccess(string code)
		{
			GameSetting.Instance.WeixinCode = code;
            Net.Instance.Send(1002, new Action<ActionResult>(this.RegistCallback), null, true);
		}

		public void SwitchON()
		{
			this.btnWeixin.GetComponent<BoxCollider>().enabled = true;
			this.btnYouke.GetComponent<BoxCollider>().enabled = true;
		}

		public void SwitchOFF()
		{
			this.btnWeixin.GetComponent<BoxCollider>().enabled = false;
			this.btnYouke.GetComponent<BoxCollider>().enabled = false;
			// Invoke finds the method by its string name, so renaming SwitchON silently stops the
			// re-enable. Each SwitchOFF call schedules its own re-enable.
			base.Invoke("SwitchON", 1f);
		}

		public void ShowBtns()
		{
			// ShowBtns plays the tweens in reverse, so each tween's forward direction is the
			// hidden position that HideBtns uses.
			for (int i = 0; i < this.twPositions.Length; i++)
			{
				this.twPositions[i].PlayReverse();
			}
		}

		public void HideBtns()
		{
			for (int i = 0; i < this.twPositions.Length; i++)
			{
				this.twPositions[i].PlayForward();
			}
		}

		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.isStartWindow = true;
		}

		private void RegistCallback(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				ShowTip showTip = new ShowTip();
				// A false "correct" re-enables the buttons at once. A null result leaves that to
				// the one-second timer.
				if (actionResult.Get<bool>("correct"))
				{
					showTip.closelinking();
					// Pid and Password are stored before the 1004 request is sent.
					GameSetting.Instance.Pid = actionResult.Get<string>("passportID");
					GameSetting.Instance.Password = actionResult.Get<string>("password");
					Net.Instance.Send(1004, new Action<ActionResult>(this.LoginCallback), null, true);
				}
				else
				{
					this.SwitchON();
				}
			}
		}

		private void LoginCallback(ActionResult actionResult)
		{
			// A failed login gives the buttons back at once. GuideID 1005 sends the account to
			// character creation and stops here, leaving buttons to the one-second timer.
			if (actionResult == null)
			{
				this.SwitchON();
				return;
			}
			if (actionResult.Get<int>("GuideID") == 1005)
			{
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_CreateRole, null);
				return;
			}
			this.SwitchON();
			ShowTip showTip = new ShowTip();
			showTip.showtip("玩家登录成功");
			Bonjour.FirstStart();
			showTip.closelinking();
			Net.Instance.Send(1008, new Action<ActionResult>(this.RoleInfoCallback), null, true);
		}

		private void RoleInfoCallback(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				// The delegate runs after City has loaded. A player with no task list and
				// main-task progress 0 gets the story window, with any open map closed first.
				// Anyone else gets Sceneid 1 and a fresh window manager.
				GameMonoHelper.GetInstance().LoadGameScene("City", delegate
				{
					UIManager.GetInstance().HideWindow(WindowID.WindowID_LoginMenu, null);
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
			}
		}
	}
}

using UnityEngine;

namespace BriroFen
{
	// The outcome of a fight; its button goes back to the window the fight was started from.
	public class UIMatchResult : UIBaseWindow
	{
		private UILabel lbResult;
		private GameObject btnBack;

		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_MatchResult;
			InitWindowData();
			base.InitWindowOnAwake();

			lbResult = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Result");
			btnBack = GameUtility.FindDeepChild(gameObject, "Center/Btns/Btn_Back").gameObject;

			UIEventListener.Get(btnBack).onClick = a => { UIManager.GetInstance().ReturnWindow(); };
		}

		public override void InitWindowData()
		{
			base.InitWindowData();
			windowData.showMode = UIWindowShowMode.NeedBack;
			windowData.colliderMode = UIWindowColliderMode.WithBg;
		}

		// Shows the outcome; backId is where the button returns to.
		public void SetMatchResult(bool win, WindowID backId)
		{
			preWindowID = backId;
			lbResult.text = win ? "战斗胜利" : "战斗失败";
		}
	}
}

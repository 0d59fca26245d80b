using UnityEngine;

namespace BriroFen
{
	// The manager's message and confirm popup: a message and one or two buttons.
	public class UIMessageBox : UIBaseWindow
	{
		private UILabel lbMsg;
		private GameObject btnYes;
		private GameObject btnNo;

		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_MessageBox;
			InitWindowData();
			base.InitWindowOnAwake();
			lbMsg = FindDeepChild<UILabel>(gameObject, "Center/Message");
			btnYes = FindDeepChild(gameObject, "Center/Btns/Yes").gameObject;
			btnNo = FindDeepChild(gameObject, "Center/Btns/No").gameObject;
		}

		public override void InitWindowData()
		{
			base.InitWindowData();
			windowData.windowType = UIWindowType.PopUp;
			windowData.showMode = UIWindowShowMode.DoNothing;
			windowData.colliderMode = UIWindowColliderMode.WithBg;
		}

		// The second button shows only with a callback of its own.
		public void SetMsg(string msg, string yesText, UIEventListener.VoidDelegate onYes, string noText, UIEventListener.VoidDelegate onNo)
		{
			lbMsg.text = msg;
			FindDeepChild<UILabel>(btnYes, "Label").text = yesText;
			UIEventListener.Get(btnYes).onClick = onYes;
			FindDeepChild<UILabel>(btnNo, "Label").text = noText;
			UIEventListener.Get(btnNo).onClick = onNo;
			btnNo.SetActive(onNo != null);
		}
	}
}

/*
 * Sends and shows private chat with the friend chosen by SetTargetID. OnSubmit strips symbols from
 * the input, and ChatPrivate sends it as request 4001 with TargetID and Text. On a success reply,
 * the echoed text is appended to that friend's local ChatTexts and the train window's chat is
 * refreshed. An offline reply clears the input and shows a tip. ChatPrivateReceive rebuilds the
 * chat grid from a sender's stored history.
 */
using UnityEngine;

namespace BriroFen
{
	public class MyChatInput : MonoBehaviour
	{
		#region 成员变量

		public GameObject ChatList;

		public UIGrid cGrid;

		public GameObject chatitem;

		private int TargetID;

		UIInput mInput;

		private string InputText;
		#endregion

		#region Unity回调
		private void Start ()
		{
				mInput = GetComponent<UIInput> ();
				mInput.label.maxLineCount = 1;               //只允许有一行
		}

		#endregion

		#region 按钮回调
		public void SetTargetID (int  TargetID)
		{
				this.TargetID = TargetID;
		}

		public int GetTargetID ()
		{
				return TargetID;
		}

		public void OnSubmit ()
		{
				if (ChatList != null) {
						
						InputText = NGUIText.StripSymbols (mInput.value);      //处理会消除用户键入文本中的表情符号等。
		
						ChatPrivate (InputText);
				}
		}
		#region 发送私聊
		//发送私聊
		public void ChatPrivate (string text)
		{
				// Empty text sends nothing and leaves the input as it was.
				if (!string.IsNullOrEmpty (text)) {
						ActionParam ap = new ActionParam ();

						ap ["TargetID"] = TargetID.ToString ();
		
						ap ["Text"] = text;
			
						Net.Instance.Send (4001, ChatPrivateSendCallback, ap, true);
				}
		}
	
	
		private void ChatPrivateSendCallback (ActionResult actionResult)
		{
				if (actionResult != null) {
						ShowTip tip = new ShowTip (); 
						if (actionResult.Get<string> ("Result") == "success") {
			
								//默认私聊对象聊天信息保存到本地
								Role.FriendData curfriend = Role.Instance.Friends.Find (t => t.UserID == TargetID);
								if (curfriend.ChatTexts == null)
										curfriend.ChatTexts = new System.Collections.Generic.List<Role.ChatText> ();
								// Stores the text echoed back in the reply, not the local
								// InputText.
								curfriend.ChatTexts.Add (new Role.ChatText () { IsSelf = true, Text = actionResult.Get<string> ("Text") });

								//更新私聊界面
								UIManager.GetInstance ().GetGameWindowScript<UITrain> (WindowID.WindowID_Train).UpdateChat (Role.Instance.Friends.Find (t => t.UserID == TargetID).ChatTexts);
				
								// The input is cleared only on a success or offline reply; any
								// other result keeps the typed text.
								mInput.value = string.Empty;        //清空聊天框
								InputText = string.Empty;
								mInput.isSelected = false;
			
						} else if (actionResult.Get<string> ("Result") == "offline") {
								mInput.value = string.Empty;              //清空聊天框
								InputText = string.Empty;
								mInput.isSelected = false;
								tip.showtip ("暂不支持离线发送功能");	
						}
				}
		}
		#endregion


		#region 接受私聊
		//接受私聊
		public void ChatPrivateReceive (string fromuid)
		{
				//更新私聊界面
				Role.FriendData curfriend = Role.Instance.Friends.Find (t => t.UserID == System.Int32.Parse (fromuid));
			
					// Destroys each row immediately so childCount shrinks and the loop ends; rows
					// are then re-created, one per stored message, in order.
					while (cGrid.transform.childCount > 0) {
						DestroyImmediate (cGrid.transform.GetChild (0).gameObject);
					}

					for (int i = 0; i < curfriend.ChatTexts.Count; i++) {
						NGUITools.AddChild (cGrid.gameObject, this.chatitem).GetComponent<chatitem> ().SetText (curfriend.ChatTexts [i].IsSelf, curfriend.ChatTexts [i].Text);
					}

				UIManager.GetInstance ().GetGameWindowScript<UITrain> (WindowID.WindowID_Train).UpdateChat (curfriend.ChatTexts);
	
				InputText = string.Empty;
		}

		#endregion
		

		#endregion
}

}

using UnityEngine;

namespace BriroFen
{
	// A row of the friend list; a click opens the private chat with that friend.
	public class frienditem : MonoBehaviour
	{
		public int UserID;
		private string RoleName;

		public void SetFriendInfo(int userId, string roleName, string roleIcon)
		{
			UserID = userId;
			RoleName = roleName;
			GameUtility.FindDeepChild<UILabel>(gameObject, "Name").text = roleName;
			GameUtility.FindDeepChild<UISprite>(gameObject, "Icon").spriteName = roleIcon;
			UIEventListener.Get(gameObject).onClick = a =>
			{
				UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).ShowChatPrivate(RoleName, UserID);
			};
		}
	}
}

using UnityEngine;

namespace BriroFen
{
	// A line of a private chat: the player's own lines on the "Self" side, the friend's on the "Other" side.
	public class chatitem : MonoBehaviour
	{
		public void SetText(bool isSelf, string text)
		{
			GameUtility.FindDeepChild(gameObject, "Self").gameObject.SetActive(isSelf);
			GameUtility.FindDeepChild(gameObject, "Other").gameObject.SetActive(!isSelf);
			GameUtility.FindDeepChild<UILabel>(gameObject, isSelf ? "Self/Text" : "Other/Text").text = text;
		}
	}
}

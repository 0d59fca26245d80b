using UnityEngine;

/// <summary>
/// Opens the link under the click position of the attached label.
/// </summary>

public class OpenURLOnClick : MonoBehaviour
{
	/// <summary>
	/// Open the specified URL by pressing on the label that has the url link defined in it.
	/// </summary>

	void OnClick()
	{
		UILabel lbl = GetComponent<UILabel>();

		if (lbl != null)
		{
			string url = lbl.GetUrlAtPosition(UICamera.lastWorldPosition);
			// A click outside any link gives no URL, and nothing is opened.
			if (!string.IsNullOrEmpty(url)) Application.OpenURL(url);
		}
	}
}

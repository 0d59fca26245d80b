using UnityEngine;

/// <summary>
/// Example script showing how to use the UIPopupList's selection to change UIWidget's color.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/Examples/Set Color on Selection")]
public class SetColorOnSelection : MonoBehaviour
{
	UIWidget mWidget;

	/// <summary>
	/// Reads the popup list that is currently notifying; called without one, it returns early.
	/// </summary>
	public void SetSpriteBySelection ()
	{
		// If this script was attached to a popup list
		if (UIPopupList.current == null) return;

		// Cache the widget
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		
		// Matches the exact option text; any other value leaves the colour unchanged.
		switch (UIPopupList.current.value)
		{
			case "White":	mWidget.color = Color.white;	break;
			case "Red":		mWidget.color = Color.red;		break;
			case "Green":	mWidget.color = Color.green;	break;
			case "Blue":	mWidget.color = Color.blue;		break;
			case "Yellow":	mWidget.color = Color.yellow;	break;
			case "Cyan":	mWidget.color = Color.cyan;		break;
			case "Magenta": mWidget.color = Color.magenta;	break;
		}
	}
}

// Stand-in for the phone app's native side (Bonjour): map view, chat-app sign-in, store, guide mask, and what the map shows.
using System;
using UnityEngine;

public static class Bonjour
{
	static bool mapShown;

	public static bool GetMapState() { return mapShown; }

	public static void ShowMap() { mapShown = true; Debug.Log("Bonjour: map shown"); }

	public static void CloseMap() { mapShown = false; Debug.Log("Bonjour: map closed"); }

	public static void FirstStart() { Debug.Log("Bonjour: first start"); }

	// The chat app asks the user, who agrees; at the next frame it answers the login menu with this device's sign-in code
	// (made once per device and kept in its settings), as UnitySendMessage would.
	public static void WeixinLogin()
	{
		string code = PlayerPrefs.GetString("WeixinCode", "");
		if (code == "")
		{
			code = Guid.NewGuid().ToString("N").Substring(0, 16);
			PlayerPrefs.SetString("WeixinCode", code);
			PlayerPrefs.Save();
		}
		Debug.Log("Bonjour: chat-app sign-in agreed");
		Action answer = null;
		answer = () =>
		{
			EngineLoop.BeforeFrame -= answer;
			foreach (GameObject root in EngineLoop.Roots)
				foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>())
					if (m.GetType().Name == "UILoginMenu")
					{
						m.gameObject.SendMessage("WeixinLoginSuccess", code);
						return;
					}
		};
		EngineLoop.BeforeFrame += answer;
	}

	// The store answers unpaid: nothing is granted.
	public static void Buy() { Debug.Log("Bonjour: store purchase not paid"); }

	public static void ShowGuideMask() { Debug.Log("Bonjour: guide mask shown"); }

	public static void HideGuideMask() { Debug.Log("Bonjour: guide mask hidden"); }

	public static void SetEvent(string name, string detail, string rewards) { Debug.Log("Bonjour: map event " + name + ": " + detail + " [" + rewards + "]"); }

	public static void SetPlayerTask(string player, int taskId, string taskName, string taskDetail, string reward)
	{
		Debug.Log("Bonjour: task " + taskId + " " + taskName + " from " + player + ": " + taskDetail + " [" + reward + "]");
	}

	public static void EventTarget(string name, int direction) { Debug.Log("Bonjour: map target " + name + " direction " + direction); }

	public static void BossPoint(string name, float la, float lo) { Debug.Log("Bonjour: boss " + name + " at " + la + "," + lo); }
}

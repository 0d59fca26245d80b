/*
 * Drives the game through TestGame's text commands (click, type, send, show, wait) and checks the
 * printed screen text and the role's state. Each account lives in its own temporary prefs file,
 * and the signed-in account is whichever one SignIn ran with last. Tests that need two or three
 * accounts switch between them by signing in again with each file. MakeFriends builds on
 * NewAccount, Add and SignIn and leaves a signed in with b already on its friend list.
 */
using System.IO;
using System.Linq;
using BriroFen;
using UnityEngine;
using Xunit;

// Issue 4: friends, private chat, the map's messages to the house, search ready and VIP pay.
public class FriendsTests
{
	/// <summary>
	/// H is the house panel path; Row is the path of a friend row in the friend list grid, and the
	/// chat tests click it.
	/// </summary>
	const string H = "UITrain/Center/House/", Row = H + "Friend/BG/FriendList/FriendList_base/Left Scroll View/Grid/frienditem(Clone)";

	static string Do(string command) { return TestGame.Do(command); }

	// Signs in on the device whose settings are in prefs (a new one makes an account) and goes into the city.
	static string SignIn(string prefs, string button = "Btn_Youke")
	{
		TestGame.Boot(-1, prefs);
		// A device with no saved account lands on role creation; the role is made and the server
		// picked there before play goes on.
		string s = Do("click UILoginMenu/Center/" + button);
		if (s.Contains("[UICreateRole]"))
		{
			Do("click UICreateRole/RightAnchor/BtnLevel");
			s = Do("click UIServer/Center/Sprite/Server/ServerName");
		}
		// The story screen is skipped only when it shows, so later sign-ins return the city text
		// directly.
		return s.Contains("[UIStory]") ? Do("click UIStory/Center/Sprite/Skip") : s;
	}

	// A new account on a new device, signed in twice so that the role knows its id.
	static int NewAccount(out string prefs)
	{
		// GetTempFileName gives an empty file, so the first SignIn sees a device with no saved
		// account and makes one.
		prefs = Path.GetTempFileName();
		SignIn(prefs);
		SignIn(prefs);
		return Role.Instance.UserID;
	}

	static string Add(object id)
	{
		// The friend panel is opened only when it is not found, so Add can be called twice in a
		// row without another click on the room button.
		if (Player.Find(H + "Friend") == null) Do("click " + H + "RoomInfo/Friend");
		Do("click " + H + "Friend/BG/add");
		// id is an object so the refusal test can type an empty string as well as numeric ids.
		Do("type " + H + "Friend/AddFriend/IDInput " + id);
		return Do("click " + H + "Friend/AddFriend/Confirm");
	}

	// b invites a, a accepts; a is signed in at the end.
	static int[] MakeFriends(out string a, out string b)
	{
		int ida = NewAccount(out a), idb = NewAccount(out b);
		// b signed in last, so this invite goes from b to a.
		Add(ida);
		SignIn(a);
		// In a's session the invite list is opened and its first invite confirmed, which makes
		// them friends.
		Do("click " + H + "Friend/BG/invite");
		Do("click " + H + "Friend/InviteFriend/Confirm");
		return new[] { ida, idb };
	}

	[Fact]
	public void AnInviteByIdIsAcceptedByTheOtherAccountAndBothListTheFriend()
	{
		string a, b;
		int ida = NewAccount(out a), idb = NewAccount(out b);
		Assert.Contains("Tip: 发送邀请成功", Add(ida));
		string s = SignIn(a);
		// The invite button's label is the number of waiting invites, here b's one.
		Assert.Contains(H + "Friend/BG/invite: \"1\"", s);
		Assert.Contains("InviteFriend/FriendName: \"玩家" + idb + "\"", Do("click " + H + "Friend/BG/invite"));
		s = Do("click " + H + "Friend/InviteFriend/Confirm");
		Assert.Contains("Tip: 操作成功", s);
		Assert.Contains(Row + "/Name: \"玩家" + idb + "\"", s);
		Assert.Contains("我的好友(1/20)", s);
		Assert.Empty(Role.Instance.InviteFriends);
		Assert.Contains("Tip: 已经是好友", Add(idb));
		// Signing in as b shows a in b's list too, so acceptance is stored for both sides.
		Assert.Contains(Row + "/Name: \"玩家" + ida + "\"", SignIn(b));
	}

	[Fact]
	public void AddFriendRefusesEmptySelfUnknownAndRepeatedInvitesAndARefusalLinksNobody()
	{
		string a, b;
		int ida = NewAccount(out a), idb = NewAccount(out b);
		Assert.Contains("Tip: 不能什么都不输入", Add(""));
		Assert.Contains("Tip: 不能够是自己", Add(idb));
		Assert.Contains("Tip: 添加好友失败", Add(1));
		Add(ida);
		Assert.Contains("Tip: 已经邀请过了", Add(ida));
		SignIn(a);
		Do("click " + H + "Friend/BG/invite");
		// Cancel refuses the invite: the invite button is gone and neither list gains an entry.
		string s = Do("click " + H + "Friend/InviteFriend/Cancel");
		Assert.Contains("Tip: 操作成功", s);
		Assert.DoesNotContain("Friend/BG/invite", s);
		Assert.Empty(Role.Instance.Friends);
		Assert.Empty(Role.Instance.InviteFriends);
	}

	[Fact]
	public void AFriendsRowOpensTheChatAndSubmittedTextIsSentAndReachesTheFriend()
	{
		string a, b;
		int[] ids = MakeFriends(out a, out b);
		Assert.Contains("Chat/BG/ChatList/PlayerOther/Name: \"玩家" + ids[1] + "\"", Do("click " + Row));
		string s = Do("type " + H + "Chat/Chat Input hello there");
		Assert.Contains("Grid/chatitem(Clone)/Self/Text: \"hello there\"", s);
		// The sent line is also kept in the friend's ChatTexts, at index 0 for the first text.
		Assert.Equal("hello there", Role.Instance.Friends[0].ChatTexts[0].Text);
		// The friend, with no chat open, gets the text pushed: an unread count, and the line in the chat with the sender.
		SignIn(b);
		// b has no chat open, so the pushed text only raises the unread count on the friend
		// button.
		Assert.Contains(H + "RoomInfo/Friend/HaveSig/num: \"1\"", Do("show"));
		s = Do("click " + Row);
		Assert.Contains("Chat/BG/ChatList/PlayerOther/Name: \"玩家" + ids[0] + "\"", s);
		Assert.Contains("Grid/chatitem(Clone)/Other/Text: \"hello there\"", s);
	}

	// A text pushed from one friend while the chat with another is open waits, counted, for its own chat.
	[Fact]
	public void TextFromAFriendWhoseChatIsNotOpenStaysOutOfTheOpenChat()
	{
		string a, b, c;
		int[] ids = MakeFriends(out a, out b);
		NewAccount(out c);
		// c signed in last, so c invites a; a then accepts and has two friends.
		Add(ids[0]);
		SignIn(a);
		Do("click " + H + "Friend/BG/invite");
		Do("click " + H + "Friend/InviteFriend/Confirm");
		// Opens the chat of the grid's second row rather than the first, so the text pushed from b
		// below is for a chat that is not open.
		UICamera.Click(Player.Find(Row).transform.parent.GetChild(1).gameObject);
		UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).ReceiveChatPrivate(new ActionResult { ["FromUserID"] = ids[1].ToString(), ["Text"] = "hi" });
		string s = Do("show");
		Assert.DoesNotContain("chatitem", s);
		Assert.Contains(H + "RoomInfo/Friend/HaveSig/num: \"1\"", s);
		Do("click " + H + "RoomInfo/Friend");
		Assert.Contains("Grid/chatitem(Clone)/Other/Text: \"hi\"", Do("click " + Row));
	}

	[Fact]
	public void TextToAFriendWhoIsNotOnlineIsNotSent()
	{
		string a, b;
		MakeFriends(out a, out b);
		// b signs in with the Btn_Weixin button, then a signs in again; the test expects the text
		// from a to b to be refused as offline.
		SignIn(b, "Btn_Weixin");
		SignIn(a);
		Do("click " + Row);
		string s = Do("type " + H + "Chat/Chat Input hi");
		Assert.Contains("Tip: 暂不支持离线发送功能", s);
		Assert.DoesNotContain("chatitem", s);
	}

	[Fact]
	public void TheTaskHouseGivesAnEventThatTheMapShowsAsATaskAndFinishes()
	{
		// Tasks and events are cleared so the taskhouse starts from none and the task checks see
		// only what this test adds.
		TaskInfor.Instance.Tasks = null;
		Role.Instance.Events.Clear();
		TestGame.EnterCity();
		Do("click " + H + "RoomInfo/village");
		Assert.Contains("Tip: 获取事件任务！", Do("click " + H + "RoomInfo/bg_village/function/taskhouse"));
		// Each visit gives one more of the three events.
		while (!Role.Instance.Events.Exists(e => e.EventName == "狼群出没")) Do("click " + H + "RoomInfo/bg_village/function/taskhouse");
		Role.EventData ev = Role.Instance.Events.Find(e => e.EventName == "狼群出没");
		string s = Do("send UITrain ShowEvent " + ev.EventName);
		Assert.Contains(H + "Event/BG/eventname: \"" + ev.EventName + "\"", s);
		Assert.Contains(H + "Event/BG/event/eventtarget: \"" + ev.EventTargetName + "\"", s);
		// The map gets the event's target as a direction from 1 to 8.
		Assert.Matches("Bonjour: map target " + ev.EventName + " direction [1-8]", s);
		Assert.Contains(TaskInfor.Instance.Tasks, t => t.TaskType == 2 && t.TaskID == ev.EventID);
		Assert.Contains("Tip: 已经接受该任务", Do("send UITrain ShowEvent " + ev.EventName));
		Assert.Contains("Tip: 完成任务：" + ev.EventName, Do("send UITrain FinishEvent " + ev.EventName));
		Assert.DoesNotContain(TaskInfor.Instance.Tasks, t => t.TaskType == 2);
		Assert.Equal(1080, Role.Instance.Gold);
	}

	[Fact]
	public void TheMapsWorldFindPlayerTaskAndEnvironmentBuffReachTheHouse()
	{
		TaskInfor.Instance.Tasks = null;
		TestGame.EnterCity();
		// A point near the boss yields the boss's place and a tip, while a far point only gets the
		// search-around tip.
		string s = Do("send UITrain WorldFind 30.26,120.16");
		Assert.Contains("Bonjour: boss 奥兰特 at 30.25,120.15", s);
		Assert.Contains("Tip: 发现首领踪迹！！", s);
		Assert.Contains("Tip: 搜索周围", Do("send UITrain WorldFind 31,121"));
		Assert.Contains("Bonjour: task 1 木料危机 from Bob", Do("send UITrain PlayerTask Bob"));
		Assert.Contains("Tip: 接受任务：木料危机", Do("send UITrain AcceptPlayerTask Bob"));
		Assert.Contains(TaskInfor.Instance.Tasks, t => t.TaskType == 1 && t.TaskID == 1);
		Assert.Contains("Tip: 已经接受该任务", Do("send UITrain AcceptPlayerTask Bob"));
		Do("send UITrain SetEnBUFF 2");
		Assert.Equal(2, MatchInfo.Instance.MatchEnvironmentBUFF);
	}

	[Fact]
	public void SearchReadyCarriesStepsAndAHerbAndConfirmStartsTheForestSearch()
	{
		TestGame.EnterCity();
		PlayerPrefs.SetInt("StepNum", 250);
		string s = Do("click " + H + "RoomInfo/vip");
		Assert.Contains("SearchReady/BG/targetscene: \"森林\"", s);
		Assert.Contains("RoomInfo/StepNum: \"250\"", s);
		// One Add carries 100 of the 250 steps, and Confirm takes them off: 250 - 100 = 150 left.
		Assert.Contains("CarrySteps/StepNum: \"100\"", Do("click " + H + "SearchReady/BG/CarrySteps/Add"));
		Do("click " + H + "SearchReady/SearchItem/Item1");
		// Item1 is the herb: it sets recover level 1 and 3 uses.
		Assert.Equal(1, MatchInfo.Instance.RecoverLevel);
		Assert.Equal(3, MatchInfo.Instance.RecoverNum);
		s = Do("click " + H + "SearchReady/BG/Confirm");
		Assert.Contains("[UISearch]", s);
		Assert.Contains("Maze_Name: \"森林\"", s);
		Assert.Equal(1, Role.Instance.curSceneID);
		Assert.Equal(150, PlayerPrefs.GetInt("StepNum"));
	}

	[Fact]
	public void SearchReadyKeepsStepsWithinTheCountAndAboveZeroAndRefusesTheLake()
	{
		TestGame.EnterCity();
		PlayerPrefs.SetInt("StepNum", 150);
		Do("click " + H + "RoomInfo/vip");
		string add = "click " + H + "SearchReady/BG/CarrySteps/Add", reduce = "click " + H + "SearchReady/BG/CarrySteps/Reduce";
		// With 150 steps, the first Add carries 100 and the second stays at 100 because 200 would
		// pass the count; two Reduces go to 0 and stop there.
		Do(add);
		Assert.Contains("CarrySteps/StepNum: \"100\"", Do(add));
		Do(reduce);
		Assert.Contains("CarrySteps/StepNum: \"0\"", Do(reduce));
		Do("click " + H + "SearchReady/SearchItem/Item2");
		// Item2 cannot be chosen: its toggle stays off and the recover level stays 0.
		Assert.False(Player.Find(H + "SearchReady/SearchItem/Item2").GetComponent<UIToggle>().value);
		Assert.Equal(0, MatchInfo.Instance.RecoverLevel);
		Do("send UITrain ShowSearchReady 2");
		// Scene 2, the lake, is refused, so the scene stays 0 and no steps are taken.
		string s = Do("click " + H + "SearchReady/BG/Confirm");
		Assert.Contains("Tip: 未开放湖泊场景", s);
		Assert.DoesNotContain("[UISearch]", s);
		Assert.Equal(0, Role.Instance.curSceneID);
		Assert.Equal(150, PlayerPrefs.GetInt("StepNum"));
	}

	[Fact]
	public void VipPayIsAnsweredUnpaidAndGrantsNothing()
	{
		TestGame.EnterCity();
		// Gold, steps and the total item count are read before the pay and compared after a 5 s
		// wait for the reply.
		int gold = Role.Instance.Gold, steps = PlayerPrefs.GetInt("StepNum"), items = Role.Instance.Items.Sum(i => i.Num);
		Do("send UITrain ShowVip");
		Do("click " + H + "Vip/BG/pay");
		Do("wait 5");
		Assert.Equal(gold, Role.Instance.Gold);
		Assert.Equal(steps, PlayerPrefs.GetInt("StepNum"));
		Assert.Equal(items, Role.Instance.Items.Sum(i => i.Num));
	}
}

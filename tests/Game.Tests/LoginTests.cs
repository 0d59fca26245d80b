/*
 * Runs the login paths from a fresh boot: guest and chat-app logins, role creation through the
 * server window into the City story, and the account window's register and login. Screens are
 * checked for window markers and tips. GameSetting.Instance and PlayerPrefs carry the account's
 * pid, password and chat-app code between boots. Two tests point ServerPort at a local port, one
 * with nothing listening and one that drops each connection, to drive the account window's failure
 * paths.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BriroFen;
using UnityEngine;
using Xunit;

// Issue: the login jobs against the server stand-in.
public class LoginTests
{
	const string Story = "UIStory/Center/Sprite/";

	[Fact]
	public void EnteringTheCityLoadsHeroesWeaponsAndAbilities()
	{
		string screen = TestGame.EnterCity();
		Assert.Contains("[UITopBar]", screen);
		Assert.Contains("[UITrain]", screen);
		Assert.True(Role.Instance.Heros.Length > 0);
		Assert.True(Role.Instance.Weapons.Count > 0);
		// At least one hero must hold a weapon whose equip hero id equals that hero's own id.
		Assert.Contains(Role.Instance.Heros, h => h.weapon.WeaponEquipHeroID == h.HeroID);
		Assert.True(Role.Instance.Abilitys.Count > 0);
	}

	[Fact]
	public void GuestLoginOfANewAccountAsksToCreateARole()
	{
		TestGame.Boot();
		string screen = TestGame.Do("click UILoginMenu/Center/Btn_Youke");
		Assert.Contains("[UICreateRole]", screen);
		Assert.Contains("Tip: 需要创建角色", screen);
		// A new guest gets a generated pid and password before any role exists.
		Assert.False(string.IsNullOrEmpty(GameSetting.Instance.Pid));
		Assert.False(string.IsNullOrEmpty(GameSetting.Instance.Password));
	}

	[Fact]
	public void CreateRoleGoesThroughTheServerWindowToTheCityStoryWhosePagesShowTextAndImageAndTheLastCloses()
	{
		TestGame.Boot();
		TestGame.Do("click UILoginMenu/Center/Btn_Youke");
		// BtnLevel on the role creation window leads to the server window. Choosing the server
		// loads the City scene and starts the story.
		Assert.Contains("[UIServer]", TestGame.Do("click UICreateRole/RightAnchor/BtnLevel"));
		string screen = TestGame.Do("click UIServer/Center/Sprite/Server/ServerName");
		Assert.Equal("City", Application.loadedLevelName);
		Assert.Contains("[UIStory]", screen);
		Assert.DoesNotContain("[UIServer]", screen);
		Assert.Contains(Story + "Lb: \"当不列颠的统治者", screen);
		Assert.Contains(Story + "Image: image Start0", screen);
		// Each click on the story background turns one page, changing both text and image. The
		// click after the last page closes the story and shows the top bar with scene id 1.
		screen = TestGame.Do("click " + Story + "Background");
		Assert.Contains(Story + "Lb: \"梅林预言道", screen);
		Assert.Contains(Story + "Image: image Start1", screen);
		for (int i = 0; i < 4; i++) screen = TestGame.Do("click " + Story + "Background");
		Assert.Contains(Story + "Lb: \"你觉得很有意思", screen);
		Assert.Contains(Story + "Image: image Start4", screen);
		screen = TestGame.Do("click " + Story + "Background");
		Assert.DoesNotContain("[UIStory]", screen);
		Assert.Contains("[UITopBar]", screen);
		Assert.Equal(1, UIManager.GetInstance().Sceneid);
	}

	[Fact]
	public void ChatAppLoginWithTheSameCodeIsTheSameAccount()
	{
		TestGame.Boot();
		string screen = TestGame.Do("click UILoginMenu/Center/Btn_Weixin");
		Assert.Contains("[UICreateRole]", screen);
		// The chat-app code is kept in PlayerPrefs under WeixinCode. After a new boot, putting the
		// same code back gives the same pid and a role login.
		string code = GameSetting.Instance.WeixinCode, pid = GameSetting.Instance.Pid;
		Assert.Equal(PlayerPrefs.GetString("WeixinCode"), code);
		TestGame.Boot();
		PlayerPrefs.SetString("WeixinCode", code);
		screen = TestGame.Do("click UILoginMenu/Center/Btn_Weixin");
		Assert.Contains("Tip: 玩家登录成功", screen);
		Assert.Equal(pid, GameSetting.Instance.Pid);
		Assert.Equal(pid, Role.Instance.RoleID.ToString());
	}

	// The account window is reached from the server window's return button (its previous window).
	static string ToAccountWindow()
	{
		TestGame.Boot();
		TestGame.Do("click UILoginMenu/Center/Btn_Youke");
		TestGame.Do("click UICreateRole/RightAnchor/BtnLevel");
		return TestGame.Do("click UIServer/TopLeft/Btn_Rtn");
	}

	[Fact]
	public void AccountWindowRegistersLogsInLoadsTheBagAndReturns()
	{
		Assert.Contains("[UILoginwindow]", ToAccountWindow());
		// Registering goes on to the server window and loads the bag: a single herb item with a
		// count of 2.
		string screen = TestGame.Do("click UILoginwindow/Center/Sprite/BtnRegist");
		Assert.Contains("[UIServer]", screen);
		Assert.Contains("Tip: 用户登录成功", screen);
		Assert.Contains("载入角色背包信息成功", screen);
		Role.ItemData herb = Role.Instance.Items.Single();
		Assert.Equal(new[] { "herb", "药品", "恢复少量生命", "herb1" }, new[] { herb.ItemName, herb.ItemType, herb.ItemDescrib, herb.ItemImg });
		Assert.Equal(2, herb.Num);
		// Each return button goes back one window, from the server window to the account window
		// and from there to the login menu.
		TestGame.Do("click UIServer/TopLeft/Btn_Rtn");
		screen = TestGame.Do("click UILoginwindow/Center/Sprite/BtnLogin");
		Assert.Contains("[UIServer]", screen);
		Assert.Contains("Tip: 用户登录成功", screen);
		TestGame.Do("click UIServer/TopLeft/Btn_Rtn");
		screen = TestGame.Do("click UILoginwindow/TopLeft/Btn_Rtn");
		Assert.Contains("[UILoginMenu]", screen);
		Assert.DoesNotContain("[UILoginwindow]", screen);
	}

	[Fact]
	public void AccountWindowWithTheServerUnreachableTipsAndStays()
	{
		TestGame.Boot();
		TestGame.Do("click UILoginMenu/Center/Btn_Youke");
		TestGame.Do("click UICreateRole/RightAnchor/BtnLevel");
		// The account window reads the address when it first wakes: point it at a port where nothing listens.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		PlayerPrefs.SetInt("ServerPort", ((IPEndPoint)l.LocalEndpoint).Port);
		l.Stop();
		TestGame.Do("click UIServer/TopLeft/Btn_Rtn");
		foreach (string b in new[] { "BtnRegist", "BtnLogin" })
		{
			string screen = TestGame.Do("click UILoginwindow/Center/Sprite/" + b);
			Assert.Contains("Tip: 无法连接服务器", screen);
			Assert.Contains("[UILoginwindow]", screen);
			Assert.DoesNotContain("Action", screen);
		}
	}

	[Fact]
	public void AccountWindowWhoseServerFailsTheLoginShowsNoLogin()
	{
		TestGame.Boot();
		TestGame.Do("click UILoginMenu/Center/Btn_Youke");
		TestGame.Do("click UICreateRole/RightAnchor/BtnLevel");
		// A server that takes each connection and drops it unanswered.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		// The thread keeps accepting connections and closing them, so the login never gets a
		// reply. As a background thread, it does not keep the process alive.
		new System.Threading.Thread(() => { while (true) l.AcceptTcpClient().Close(); }) { IsBackground = true }.Start();
		PlayerPrefs.SetInt("ServerPort", ((IPEndPoint)l.LocalEndpoint).Port);
		TestGame.Do("click UIServer/TopLeft/Btn_Rtn");
		string screen = TestGame.Do("click UILoginwindow/Center/Sprite/BtnLogin");
		Assert.DoesNotContain("用户登录成功", screen);
		Assert.Contains("[UILoginwindow]", screen);
		Assert.DoesNotContain("[UIServer]", screen);
	}

	[Fact]
	public void BackFromCreateRoleTheMenuTakesClicksAndTheNextLoginReadsTheRoleInOrder()
	{
		TestGame.Boot();
		TestGame.Do("click UILoginMenu/Center/Btn_Youke");
		string screen = TestGame.Do("click UICreateRole/TopLeft/Btn_Rtn");
		Assert.Contains("[UILoginMenu]", screen);
		Assert.DoesNotContain("[UICreateRole]", screen);
		// A ": click" suffix marks a button that takes clicks, so both login buttons are live
		// again after the return.
		Assert.Contains("UILoginMenu/Center/Btn_Youke: click", screen);
		Assert.Contains("UILoginMenu/Center/Btn_Weixin: click", screen);
		// The first login made the role: this one answers without 1005 and loads the role.
		screen = TestGame.Do("click UILoginMenu/Center/Btn_Youke");
		Assert.Contains("Tip: 玩家登录成功", screen);
		Assert.Contains("[UIStory]", screen);
		Role r = Role.Instance;
		Assert.Equal(GameSetting.Instance.Pid, r.UserID.ToString());
		// A new role starts with 1000 gold, level 1, a name built from the prefix and its role id,
		// 100 life and 50 energy. All six stats are 5, and no skill is set (-1).
		Assert.Equal(new object[] { 1000, 1, "玩家" + r.RoleID, "Fencer", "剑士", "见习", 100, 50 },
			new object[] { r.Gold, r.LvNum, r.RoleName, r.HeadImg, r.Job, r.Rank, r.LifeMaxNum, r.EnergyMaxNum });
		Assert.Equal(new[] { 5, 5, 5, 5, 5, 5, 0, 0 }, new[] { r.Str, r.Dex, r.Bod, r.Vit, r.Wil, r.Luc, r.XiuAddHP, r.XiuAddLuc });
		Assert.Equal(new[] { -1, -1, -1, -1 }, new[] { r.Skill1, r.Skill2, r.Skill3, r.Skill4 });
		Assert.Equal(0, TaskInfor.Instance.MainTaskProcess);
	}

	[Fact]
	public void RefusedChatAppCodeGivesTheButtonsBackAtOnce()
	{
		TestGame.Boot();
		PlayerPrefs.SetString("WeixinCode", "expired");
		GameObject weixin = Player.Find("UILoginMenu/Center/Btn_Weixin"), youke = Player.Find("UILoginMenu/Center/Btn_Youke");
		// Time.time is taken before the click to show that the refusal was handled well inside the
		// one-second timer.
		float clicked = Time.time;
		UICamera.Click(weixin);
		// The chat-app button's collider is off while the request runs, which blocks repeat
		// clicks.
		Assert.False(weixin.GetComponent<BoxCollider>().enabled);
		// Frame 1: the chat app answers and 1002 goes out; frame 2: its refusal is handled, long before the 1 s timer.
		for (int i = 0; i < 2; i++)
			EngineLoop.Step();
		Assert.True(Time.time - clicked < 1f);
		Assert.True(weixin.GetComponent<BoxCollider>().enabled);
		Assert.True(youke.GetComponent<BoxCollider>().enabled);
		// The refused code is kept as it was, and no pid is set.
		Assert.Equal("expired", GameSetting.Instance.WeixinCode);
		Assert.Null(GameSetting.Instance.Pid);
	}
}

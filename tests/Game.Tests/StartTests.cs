/*
 * Drives the game from a fresh boot and checks four things: the login menu, the settings box
 * stacked over it, the one-second click lock after a guest login with no server, and hiding and
 * returning between windows. Each test reads state either from the screen text Player returns or
 * from components found by path.
 */
using BriroFen;
using UnityEngine;
using Xunit;

// Issue: build, start, the window framework.
public class StartTests
{
	[Fact]
	public void StartShowsTheLoginMenuWithItsButtonsAndMusic()
	{
		string screen = TestGame.Boot();
		Assert.Contains("[UILoginMenu]", screen);
		Assert.Contains("UILoginMenu/Center/Btn_Youke: click", screen);
		Assert.Contains("UILoginMenu/Center/Btn_Weixin: click", screen);
		Assert.Contains("UILoginMenu/LeftBottom/Btns/Btn_Infor: click", screen);
		Assert.Contains("music: BGM_Start", screen);
	}

	[Fact]
	public void SettingsBoxShowsOverTheMenuAndCloses()
	{
		TestGame.Boot();
		string screen = TestGame.Do("click UILoginMenu/LeftBottom/Btns/Btn_Infor");
		Assert.Contains("[UISettingBox]", screen);
		Assert.Contains("[UILoginMenu]", screen);
		screen = TestGame.Do("click UISettingBox/Btns/Close");
		Assert.DoesNotContain("[UISettingBox]", screen);
		Assert.Contains("[UILoginMenu]", screen);
	}

	[Fact]
	public void GuestButtonWithNoServerStopsClicksForOneSecond()
	{
		// Port 1 on loopback has no server, so the guest login cannot connect, and the lock covers
		// both login buttons.
		TestGame.Boot(1);
		GameObject youke = Player.Find("UILoginMenu/Center/Btn_Youke");
		UICamera.Click(youke);
		Assert.False(youke.GetComponent<BoxCollider>().enabled);
		Assert.False(Player.Find("UILoginMenu/Center/Btn_Weixin").GetComponent<BoxCollider>().enabled);
		// At 0.9 s the lock still holds; Settle runs the loop on past one second, and the buttons
		// take clicks again.
		EngineLoop.Run(0.9f);
		Assert.False(youke.GetComponent<BoxCollider>().enabled);
		Player.Settle();
		Assert.True(youke.GetComponent<BoxCollider>().enabled);
		Assert.Contains("UILoginMenu/Center/Btn_Youke: click", Player.Screen());
	}

	[Fact]
	public void HideOtherHidesTheOthersAndReturnGoesBack()
	{
		TestGame.Boot();
		UIManager ui = UIManager.GetInstance();
		ui.ShowWindow(WindowID.WindowID_Login, null);
		Player.Settle();
		Assert.False(ui.GetGameWindow(WindowID.WindowID_LoginMenu).gameObject.activeSelf);
		Assert.True(ui.GetGameWindow(WindowID.WindowID_Login).gameObject.activeSelf);
		ui.ReturnWindow();
		Player.Settle();
		Assert.True(ui.GetGameWindow(WindowID.WindowID_LoginMenu).gameObject.activeSelf);
		Assert.False(ui.GetGameWindow(WindowID.WindowID_Login).gameObject.activeSelf);
	}
}

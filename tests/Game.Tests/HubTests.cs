/*
 * Exercises the city hub: the top bar, the house window's UITrain script, and the task, inn,
 * training, fire buff and forest lumber flows it hosts. Tests click paths under R and TrainBG and
 * send named messages to UITrain with "send". They advance time with "wait" so that timed steps,
 * such as accepting the next task, get to run. Task state is read from TaskInfor.Instance and gold
 * from Role.Instance. Steps live in the PlayerPrefs key StepNum, which the buff and wood tests set
 * or read directly.
 */
using System.Linq;
using System.Text.RegularExpressions;
using BriroFen;
using UnityEngine;
using Xunit;

// Issue 4: the city's top bar and house hub (tasks, inn, training, fire buffs, wood).
public class HubTests
{
	const string R = "UITrain/Center/House/RoomInfo/", TrainBG = "UITrain/Center/House/Train/BG/";

	/// <summary>
	/// Returns the house window's UITrain script, so tests can call CheckTask and UpdateRoleData
	/// directly.
	/// </summary>
	static UITrain Train() { return UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train); }
	static string Label(string path) { return Player.Find(path).GetComponent<UILabel>().text; }
	/// <summary>
	/// List.Find gives null when no held task has that type and id, which tests use to show a task
	/// was removed.
	/// </summary>
	static TaskInfor.TaskData Task(int type, int id) { return TaskInfor.Instance.Tasks.Find(t => t.TaskType == type && t.TaskID == id); }

	static string Village()
	{
		TestGame.EnterCity();
		// Clicking village switches the room view to the village, where the inn and training house
		// are reached.
		return TestGame.Do("click " + R + "village");
	}

	[Fact]
	public void EnteringTheCityShowsTheHouseAndALaterLoginGoesStraightThere()
	{
		string screen = TestGame.EnterCity();
		Assert.Contains("[UITopBar]", screen);
		Assert.Contains("[UITrain]", screen);
		Assert.NotNull(Task(0, 0));
		// The first main task done (as the member window reports it), the next one is the role's step on the server.
		Train().CheckTask(0, 0);
		TestGame.Do("wait 2");
		Assert.Equal(1, TaskInfor.Instance.MainTaskProcess);
		string pid = GameSetting.Instance.Pid;
		// Saving prefs and booting again from the same file keeps the guest account. The second
		// guest login therefore reuses the pid, skips the story and lands in the City.
		PlayerPrefs.Save();
		TestGame.Boot(-1, PlayerPrefs.FilePath);
		screen = TestGame.Do("click UILoginMenu/Center/Btn_Youke");
		Assert.Contains("Tip: 玩家登录成功", screen);
		Assert.Equal(pid, GameSetting.Instance.Pid);
		Assert.Equal(pid, Role.Instance.RoleID.ToString());
		Assert.Equal("City", Application.loadedLevelName);
		Assert.DoesNotContain("[UIStory]", screen);
		Assert.Contains("[UITrain]", screen);
		Assert.Contains(R + "Task/Signal: \"新任务\"", screen);
		Assert.Equal("森林中的邂逅1", TaskInfor.Instance.Tasks.Single().TaskName);
	}

	[Fact]
	public void TopBarSwitchesWindowsRefusesSearchWithoutASceneAndMutesTheMusic()
	{
		TestGame.EnterCity();
		Assert.Contains("Tip: 没有可调查的场景", TestGame.Do("click UITopBar/Bottom/Btns/Btn_Search"));
		string screen = TestGame.Do("click UITopBar/Bottom/Btns/Btn_Mute");
		Assert.Contains("music: BGM_House (muted)", screen);
		Assert.Contains("Btn_Mute: sprite MusicOff", screen);
		screen = TestGame.Do("click UITopBar/Bottom/Btns/Btn_Mute");
		Assert.DoesNotContain("(muted)", screen);
		Assert.Contains("Btn_Mute: sprite MusicOpen", screen);
		screen = TestGame.Do("click UITopBar/Bottom/Btns/Btn_Member");
		Assert.Contains("[UIMember]", screen);
		Assert.DoesNotContain("[UITrain]", screen);
		screen = TestGame.Do("click UITopBar/Bottom/Btns/Btn_House");
		Assert.Contains("[UITrain]", screen);
		Assert.DoesNotContain("[UIMember]", screen);
	}

	[Fact]
	public void HubShowsNameGoldClockAndABroadcastLine()
	{
		string screen = TestGame.EnterCity();
		Assert.StartsWith("玩家", Role.Instance.RoleName);
		Assert.Contains(R + "MainTitle/PlayerName: \"" + Role.Instance.RoleName + "\"", screen);
		Assert.Contains(R + "zeny/zeny_num: \"1000\"", screen);
		// The clock uses 12-hour time with seconds and an AM or PM suffix.
		Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d (AM|PM)$"), Label("UITrain/Center/House/Clock"));
		Role.Instance.Broadcast.Add("首领出现了");
		// One frame is enough for the hub to take the queued line, show it and empty the queue.
		EngineLoop.Step();
		Assert.Equal("首领出现了", Label(R + "Broadcast/lb"));
		Assert.Empty(Role.Instance.Broadcast);
	}

	[Fact]
	public void GoldShowsAsIsUnder100000ThenInWAndMAndAWordPast100M()
	{
		TestGame.EnterCity();
		// 123456 divided by 10000 gives 12.3W with one decimal, and 2500000 divided by 1000000
		// gives 2.5M. 100000000 and a negative amount both show the same word.
		var cases = new[] { (0, "0"), (99999, "99999"), (100000, "10.0W"), (123456, "12.3W"), (1000000, "1.0M"), (2500000, "2.5M"), (100000000, "富裕"), (-5, "富裕") };
		foreach (var c in cases)
		{
			Role.Instance.Gold = c.Item1;
			// UpdateRoleData redraws the label from Role.Instance.Gold for each case.
			Train().UpdateRoleData();
			Assert.Equal(c.Item2, Label(R + "zeny/zeny_num"));
		}
	}

	[Fact]
	public void DoingTheMainTaskStepCompletesItPaysAndAcceptsTheNext()
	{
		TestGame.EnterCity();
		// The task list shows the main task the first show accepted. The panel starts shown (the prefab would hide it):
		// the first click closes it, the second opens the list.
		TestGame.Do("click " + R + "Task");
		string screen = TestGame.Do("click " + R + "Task");
		Assert.Contains("taskitem(Clone)/Name: \"整装待发\"", screen);
		// With the list cleared and main task 3 accepted, the village click is that task's
		// completing step. Its reward takes gold from 1000 to 1200.
		TaskInfor.Instance.Tasks.Clear();
		TaskInfor.Instance.MainTaskAccept(3);
		screen = TestGame.Do("click " + R + "village");
		Assert.Contains("Tip: 完成任务：森林中的邂逅3", screen);
		Assert.Equal(1200, Role.Instance.Gold);
		// The next task is accepted only after the wait, and the new-task signal appears with it.
		screen = TestGame.Do("wait 2");
		Assert.Contains("Tip: 接受任务：初次训练", screen);
		Assert.Contains(R + "Task/Signal: \"新任务\"", screen);
		Assert.Equal(4, TaskInfor.Instance.Tasks.Single().TaskID);
		Assert.Equal(4, TaskInfor.Instance.MainTaskProcess);
	}

	[Fact]
	public void TaskChainRunsByNextTaskIdAndATaskCompletesOnce()
	{
		TestGame.EnterCity();
		int id = 0, n = 0;
		// Follows NextTaskID from main task 0 until it reaches -1, counting six tasks.
		for (; id != -1; n++) id = TaskInfor.Instance.SetTask(0, id).NextTaskID;
		Assert.Equal(6, n);
		Assert.Equal("木料", TaskInfor.Instance.SetTask(1, 1).TaskTargets.Single().TargetName);
		// The last main task pays but takes no next one.
		TaskInfor.Instance.Tasks.Clear();
		TaskInfor.Instance.MainTaskAccept(5);
		// CheckTask returns true only the first time a held task completes. A second call, or task
		// 3, which is not held, returns false.
		Assert.True(Train().CheckTask(0, 5));
		Assert.False(Train().CheckTask(0, 5));
		Assert.False(Train().CheckTask(0, 3));
		TestGame.Do("wait 3");
		Assert.Empty(TaskInfor.Instance.Tasks);
		// Task 5 pays 300, taking gold from 1000 to 1300, and no next task is accepted after the
		// wait.
		Assert.Equal(1300, Role.Instance.Gold);
		// The wood task, given by another player, pays 1000 steps when done.
		TestGame.Do("send UITrain PlayerTask 村民");
		TestGame.Do("send UITrain AcceptPlayerTask 村民");
		Assert.True(Train().CheckTask(1, 1));
		Assert.Equal(1000, PlayerPrefs.GetInt("StepNum"));
		Assert.Null(Task(1, 1));
	}

	[Fact]
	public void EachMealBoostsTheNextThreeTrainingsAndASecondMealWaits()
	{
		Village();
		string[] tips = { "享受美味的食物！", "吃的心情愉悦！", "只能饱餐一顿了。" };
		int[] percent = { 50, 20, 10 };
		string f = "click " + R + "bg_village/function/", inn = "click UITrain/Center/House/Inn/BG/";
		// For meal m, food m+1 is eaten and food 3-m is refused. At m=1 both are food 2, so a food
		// just eaten is refused too.
		for (int m = 0; m < 3; m++)
		{
			TestGame.Do(f + "innhouse");
			Assert.Contains("Tip: " + tips[m], TestGame.Do(inn + "food/" + (m + 1)));
			Assert.Contains("Tip: 现在还吃不下..", TestGame.Do(inn + "food/" + (3 - m)));
			TestGame.Do(inn + "close");
			TestGame.Do(f + "trainhouse");
			TestGame.Do("click " + TrainBG + "traintype/speed");
			// The boost covers three trainings: after the first click the label says 2 are left,
			// then 1, then it is empty.
			for (int left = 2; left >= 0; left--)
			{
				TestGame.Do("click " + TrainBG + "trainchoose/train1");
				Assert.Equal(left > 0 ? "接下来[EEEE00]" + left + "[-]次训练效率[00FF00]提高" + percent[m] + "%[-]" : "", Label(TrainBG + "tip (1)"));
			}
			TestGame.Do("click " + TrainBG + "close");
		}
	}

	[Fact]
	public void TrainingRaisesAnAbilityUntilTheServerFindsTooLittleGold()
	{
		Village();
		TestGame.Do("click " + R + "bg_village/function/trainhouse");
		TestGame.Do("click " + TrainBG + "traintype/attack");
		// Attack training 2 costs 160, so six clicks spend 960 of the 1000 gold. The seventh would
		// need 1120 and is the only refusal.
		Assert.Equal("160", Label(TrainBG + "trainchoose/train2/cost"));
		string all = "";
		for (int i = 0; i < 7; i++) all += TestGame.Do("click " + TrainBG + "trainchoose/train2");
		Assert.Matches("Tip: (力量|穿刺|斗志) (训练进度 50%|等级提升！)", all);
		Assert.Single(Regex.Matches(all, "Tip: 金币不足"));
		Assert.EndsWith("Tip: 金币不足\n", all.Replace("\r", ""));
		// Six trainings of half a level each: three attack levels more for the trained hero.
		Assert.Equal(5, Role.Instance.Heros.Single(h => h.HeroID == 2).Attack);
	}

	[Fact]
	public void FireBuffsCostStepsAddTimedRowsUpToThree()
	{
		TestGame.EnterCity();
		// Buffs 1 and 2 cost 200 steps each here: three buys take 700 down to 100, and in the next
		// test 400 buys exactly one of each.
		PlayerPrefs.SetInt("StepNum", 700);
		string b = "click " + R + "bg/BUFF/BUFF_";
		TestGame.Do(b + "1");
		TestGame.Do(b + "2");
		string screen = TestGame.Do(b + "1");
		Assert.Contains(R + "StepNum: \"100\"", screen);
		Assert.Equal(3, Regex.Matches(screen, @"Grid/buffitem\(Clone\)/Duration: ""\d\d:\d\d""").Count);
		Assert.Equal(new[] { 1, 2, 1 }, MatchInfo.Instance.BUFFs.Select(x => x.BUFFID));
		PlayerPrefs.SetInt("StepNum", 700);
		// A fourth buff is refused with the cap tip, and no steps are taken.
		Assert.Contains("Tip: 达到战斗增益上限", TestGame.Do(b + "2"));
		Assert.Equal(700, PlayerPrefs.GetInt("StepNum"));
		Assert.Equal(3, MatchInfo.Instance.BUFFs.Count);
	}

	[Fact]
	public void BuffRowGoesWhenItsTimeEndsAndStepsMustCoverTheCost()
	{
		TestGame.EnterCity();
		PlayerPrefs.SetInt("StepNum", 400);
		TestGame.Do("click " + R + "bg/BUFF/BUFF_1");
		TestGame.Do("click " + R + "bg/BUFF/BUFF_2");
		GameObject grid = Player.Find(R + "bufflist/Container - BUFFList/Left Scroll View/Grid");
		BUFFItem first = grid.transform.GetChild(0).GetComponent<BUFFItem>();
		// Setting the duration to zero and refreshing ends the first buff. The next frame removes
		// its row and its MatchInfo entry.
		first.duration = 0;
		first.SetDurationTime();
		EngineLoop.Step();
		Assert.Equal(1, grid.transform.childCount);
		Assert.Equal(2, MatchInfo.Instance.BUFFs.Single().BUFFID);
		// No steps left: refused with a tip, nothing paid or added.
		GetStepCount steps = Train().GetComponent<GetStepCount>();
		// CheckCost passes when the cost is at most the steps held: with 0 steps, a cost of 0
		// passes and a cost of 1 fails.
		Assert.True(steps.CheckCost(0));
		Assert.False(steps.CheckCost(1));
		Assert.Contains("Tip: 步数不足", TestGame.Do("click " + R + "bg/BUFF/BUFF_1"));
		Assert.Equal(1, grid.transform.childCount);
		Assert.Equal(0, PlayerPrefs.GetInt("StepNum"));
	}

	[Fact]
	public void LumberInTheForestCountsTowardTheWoodTaskOnSuccess()
	{
		Village();
		TestGame.Do("send UITrain PlayerTask 村民");
		TestGame.Do("send UITrain AcceptPlayerTask 村民");
		TestGame.Do("click " + R + "village");
		// ShowtoRightScene shows the arrow to the forest, and clicking that arrow moves the role
		// to scene 1.
		TestGame.Do("send UITrain ShowtoRightScene");
		TestGame.Do("click " + R + "ToOtherScene/ToOtherSceneRight");
		Assert.Equal(1, Role.Instance.curSceneID);
		GameObject lumber = Player.Find(R + "bg_forest/Lumber");
		TaskInfor.TaskData wood = Task(1, 1);
		int got = 0, missed = 0;
		// Lumber clicks succeed at random, so up to 200 tries run until the task completes.
		// Debug.Recent is cleared before each click so that any tip found belongs to that click.
		for (int i = 0; i < 200 && !wood.TaskComplete; i++)
		{
			int before = wood.TaskTargets[0].CurNum;
			Debug.Recent.Clear();
			UICamera.Click(lumber);
			if (Debug.Recent.Contains("Tip: 得到木料")) { got++; Assert.Equal(before + 1, wood.TaskTargets[0].CurNum); }
			else { missed++; Assert.Equal(before, wood.TaskTargets[0].CurNum); }
		}
		// Exactly three successes finish the task, each adding one to CurNum; a miss leaves the
		// count unchanged.
		Assert.Equal(3, got);
		Assert.True(missed > 0);
		Assert.Equal("获取木料3/3", wood.TaskShow);
		Assert.Contains(R + "Task/Signal: \"完成任务\"", TestGame.Do("show"));
	}
}

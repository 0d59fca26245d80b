using System.Linq;
using BriroFen;
using UnityEngine;
using Xunit;

// Issue 5: exploring (UISearch, 1026), fights (2001, UIMatching, Match), the result box (2002) and resting.
public class FightTests
{
	const string Left = "click UISearch/Center/Sprite/SearchInfo/btnLeft", Right = "click UISearch/Center/Sprite/SearchInfo/btnRight";
	const string Area = "UIMatching/Center/MatchArea/mapwindows/";

	static string Do(string c) { return TestGame.Do(c); }
	static UISearch Search { get { return UIManager.GetInstance().GetGameWindowScript<UISearch>(WindowID.WindowID_Search); } }
	static Match Match { get { return GameUtility.FindDeepChild<Match>(UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching).gameObject, "Center/MatchArea/mapwindows"); } }
	static MatchHeroInfo Fighter(string team, int n) { return Match.transform.Find("herowindows/" + team + "/Hero" + n).GetComponent<MatchHeroInfo>(); }

	// Into the forest search from the house; draws again (1026) until the draw has what the test needs.
	static UISearch StartSearch(System.Predicate<Role.SearchInfoData> need = null)
	{
		TestGame.EnterCity();
		Do("send UITrain(Clone) ShowSearchReady 1");
		Do("click UITrain/Center/House/SearchReady/BG/Confirm");
		for (int i = 0; i < 30 && need != null && !Role.Instance.SearchInfos.Exists(need); i++)
		{
			UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).SearchStart(1, 0);
			Player.Settle();
		}
		return Search;
	}

	static int ServerGold()
	{
		Net.Instance.Send(1008, null, null);
		Player.Settle();
		return Role.Instance.Gold;
	}

	// Shows event i and presses its left button.
	static string Press(int i, string button = Left)
	{
		Search.ShowSearchInfo(i);
		return Do(button);
	}

	// A fight from the search's first fight event; runs until the enemies have come in.
	static string StartFight()
	{
		StartSearch(e => e.btnLeft.type == 3 && e.Mode == 1);
		Press(Role.Instance.SearchInfos.FindIndex(e => e.btnLeft.type == 3 && e.Mode == 1));
		return Do("wait 3");
	}

	static string KillAll(string team)
	{
		Fighter(team, 1).SetHeroHp(0);
		Fighter(team, 2).SetHeroHp(0);
		return Do("wait 0.1");
	}

	[Fact]
	public void SearchShowsEventsChainsTakesFindsAndEnds()
	{
		// Drawn with a find and a choice, and not a choice first (its right button opens its child in place, not the next
		// event).
		StartSearch(e => e.SearchInfoIcon == "gold" && e.Class == 4 && Role.Instance.SearchInfos[0].Class != 1 && Role.Instance.SearchInfos.Exists(x => x.Class == 1));
		var infos = Role.Instance.SearchInfos;
		string s = Do("show");
		Assert.Contains(infos[0].SearchInfoLb, s);
		Assert.Contains(infos[1].SearchInfoLb, Press(0, Right).Replace(infos[0].SearchInfoLb, ""));
		// A choice opens its child in place.
		int c = infos.FindIndex(e => e.Class == 1);
		var child = Role.Instance.SearchInfos_son.Find(e => e.ID == infos[c].btnLeft.plotid);
		Assert.Contains(child.SearchInfoLb, Press(c));
		Assert.Same(child, infos[c]);
		// Herbs are picked up only up to the limit.
		MatchInfo.Instance.RecoverNum = MatchInfo.Instance.MaxRecoverNum - 1;
		var gold = infos.Find(e => e.SearchInfoIcon == "gold" && e.Class == 4);
		var herb = new Role.SearchInfoData { SearchInfoIcon = "herb", SearchInfoLb = "药草", btnLeft = new Role.SearchButtonFunc { type = 4 }, btnRight = new Role.SearchButtonFunc() };
		infos.Insert(0, herb);
		Press(0); Press(0);
		Assert.Equal(MatchInfo.Instance.MaxRecoverNum, MatchInfo.Instance.RecoverNum);
		// Gold is claimed from the server once (1008 reads the role's gold back).
		int before = ServerGold();
		Press(infos.IndexOf(gold));
		Press(infos.IndexOf(gold));
		Assert.Equal(before + gold.Num, ServerGold());
		// Past the last event: the end button finishes the search and goes back to the house with the map.
		Search.ShowSearchInfo(infos.Count);
		Assert.Contains("结束", Do("show"));
		s = Do(Left);
		Assert.Contains("[UITrain]", s);
		Assert.DoesNotContain("[UISearch]", s);
		Assert.Contains("Bonjour: map shown", s);
		Assert.Equal(0, Role.Instance.curSceneID);
	}

	[Fact]
	public void WeakHeroDoesNotFight()
	{
		StartSearch();
		int f = Role.Instance.SearchInfos.FindIndex(e => e.btnLeft.type == 3);
		PlayerPrefs.SetInt("Hero1MaxHP", 100);
		PlayerPrefs.SetInt("Hero1HP", 30);
		string s = Press(f);
		Assert.Contains("状态不好，不能战斗", s);
		Assert.DoesNotContain("[UIMatching]", s);
		Assert.Equal(f + 1, Search.curSearchInfoID);
		// Above 30% the same event fights.
		PlayerPrefs.SetInt("Hero1HP", 31);
		Assert.Contains("[UIMatching]", Press(f));
	}

	[Fact]
	public void FightStartsWithTheEnemiesOfTheReply()
	{
		string s = StartFight();
		Assert.Contains("[UIMatching]", s);
		Assert.Contains("TwoTeam/Hero1/Img_head: sprite " + MatchInfo.Instance.Enemy[0].EnemyIcon, s);
		Assert.Contains("OneTeam/Hero1/Img_head: sprite " + Role.Instance.Heros[Role.Instance.MatchHero1].HeroIcon, s);
		Assert.Contains("lbfinish: \"" + MatchInfo.Instance.Finishs[0].FinishDetail, s);
		Assert.Contains("TIP/Label: \"遭遇战\"", s);
		Assert.True(Match.Fight);
	}

	[Fact]
	public void WonFightPaysAndCountsTaskTargets()
	{
		StartFight();
		MatchInfo.Instance.MatchType = 1;
		string enemy = MatchInfo.Instance.Enemy[0].EnemyName;
		var task = new TaskInfor.TaskData { TaskType = 2, TaskID = 99 };
		task.TaskTargets.Add(new TaskInfor.TaskTarget { TargetName = enemy, NeedNum = 5 });
		TaskInfor.Instance.Tasks.Add(task);
		int gold = Role.Instance.Gold;
		string s = KillAll("TwoTeam");
		Assert.Contains("胜利", s);
		Assert.True(Role.Instance.Gold > gold);
		Assert.Contains("Gold/label: \"" + (Role.Instance.Gold - gold), s);
		s = Do("click UIMatchResultBox/Center/Btns/Btn_Back");
		Assert.Equal(MatchInfo.Instance.Enemy.Count(e => e.EnemyName == enemy), task.TaskTargets[0].CurNum);
		Assert.Contains("[UISearch]", s);
	}

	[Fact]
	public void ContinueAfterAWinFightsAgainAndThatResultPaysTooThenBackGoesToTheSearch()
	{
		StartFight();
		// Resting out of a fight (LocalAddHeroHealthy, which Continue's fight does not stop) would give back HP by game
		// time, whose phase the draws above decide: it is no part of this check.
		LocalAddHeroHealthy.Instance.IsLogin = false;
		int gold = Role.Instance.Gold;
		Assert.Contains("胜利", KillAll("TwoTeam"));
		// The next fight's enemies are made by the client (one 灰狼); the server pays it as that.
		string s = Do("click UIMatchResultBox/Center/Btns/Btn_Continue");
		Assert.DoesNotContain("[UIMatchResultBox]", s);
		Assert.Contains("[UIMatching]", s);
		Do("wait 3");
		int won = Role.Instance.Gold;
		s = KillAll("OneTeam");
		Assert.Contains("失败", s);
		Assert.DoesNotContain("服务器请求失败", s);
		Assert.True(won > gold);
		Assert.Equal(won + 1, Role.Instance.Gold);
		Assert.Equal(0, PlayerPrefs.GetInt("Hero1HP"));
		s = Do("click UIMatchResultBox/Center/Btns/Btn_Back");
		Assert.Contains("[UISearch]", s);
		Assert.DoesNotContain("[UIMatching]", s);
	}

	// The player saves the settings when it quits at the end of its input: a new start reads the HP of the fight.
	[Fact]
	public void QuittingKeepsTheHpOfAFight()
	{
		StartFight();
		Fighter("OneTeam", 1).SetHeroHp(30);
		System.Console.SetIn(new System.IO.StringReader(""));
		Player.Main(new string[0]);
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		Assert.Equal(30, PlayerPrefs.GetInt("Hero1HP"));
	}

	// The search's boss event (mode 5), then the boss the map found: each a boss fight that pays, gives the book and
	// goes back to the house. Continue after a boss fights one 灰狼 and is paid as that: 5 x its attack 1, no book.
	[Fact]
	public void BossesOfTheSearchAndTheMapAreFoughtAndBackGoesToTheHouse()
	{
		StartSearch();
		string s = Press(Role.Instance.SearchInfos.FindIndex(e => e.Mode == 5)) + Do("wait 3");
		Assert.Contains("TwoTeam/Hero1/Img_head: sprite WolfKing", s);
		Assert.Equal("首领战", MatchInfo.Instance.MatchName);
		BossWinPays();
		Do("click UIMatchResultBox/Center/Btns/Btn_Continue");
		Do("wait 3");
		int gold = Role.Instance.Gold;
		s = KillAll("TwoTeam");
		Assert.Contains("胜利", s);
		Assert.DoesNotContain("D级认证", s);
		Assert.Equal(gold + 5, Role.Instance.Gold);
		GoesHome();
		Do("send UITrain(Clone) WorldFind 30.25,120.15");
		s = Do("send UITrain(Clone) Challenge 2");
		Assert.Contains("TwoTeam/Hero1/Img_head: sprite wolfking", s);
		Do("wait 3");
		BossWinPays();
		GoesHome();
	}

	static void BossWinPays()
	{
		Assert.True(UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).GetBoss());
		int gold = Role.Instance.Gold;
		string s = KillAll("TwoTeam");
		Assert.Contains("胜利", s);
		Assert.Contains("D级认证", s);
		Assert.True(Role.Instance.Gold > gold);
	}

	static void GoesHome()
	{
		string s = Do("click UIMatchResultBox/Center/Btns/Btn_Back");
		Assert.Contains("[UITrain]", s);
		Assert.DoesNotContain("[UISearch]", s);
	}

	[Fact]
	public void LeavingIsConfirmedAndLost()
	{
		// The fight's event ends in a stat change (+15% HP), for that fight alone.
		StartSearch(e => e.btnLeft.type == 3 && e.Mode == 1);
		int f = Role.Instance.SearchInfos.FindIndex(e => e.btnLeft.type == 3 && e.Mode == 1);
		Role.Instance.SearchInfos[f].SearchInfoLb += "@休息之后全队的生命上限提高15%！！！";
		Press(f);
		Assert.Equal(0.15f, MatchInfo.Instance.TemporaryHP);
		Do("wait 3");
		string s = Do("click " + Area + "Fight/Content 3/btnBack");
		Assert.Contains("确定离开战斗吗", s);
		s = Do("click UIMessageBox/Center/Btns/No");
		Assert.DoesNotContain("[UIMatchResultBox]", s);
		Assert.True(Match.Fight);
		Do("click " + Area + "Fight/Content 3/btnBack");
		s = Do("click UIMessageBox/Center/Btns/Yes");
		Assert.Contains("失败", s);
		Assert.False(Match.Fight);
		// Back in the search the same event shows again, its change spent.
		Assert.Contains("生命上限提高15%", Do("click UIMatchResultBox/Center/Btns/Btn_Back"));
		Assert.Equal(0f, MatchInfo.Instance.TemporaryHP);
	}

	[Fact]
	public void TestButtonsOpenTheResultWindow()
	{
		StartFight();
		Assert.Contains("战斗胜利", Do("click UIMatching/BtnWin"));
		StartFight();
		Assert.Contains("战斗失败", Do("click UIMatching/BtnLose"));
	}

	// A new role's heroes get their HP back after the fight (not during it), enough to fight again.
	[Fact]
	public void ANewRolesHeroesRestAfterAFightAndCanFightAgain()
	{
		StartFight();
		Fighter("OneTeam", 1).SetHeroHp(30);
		Do("wait 10");
		Assert.Equal(30, PlayerPrefs.GetInt("Hero1HP"));
		KillAll("TwoTeam");
		Do("click UIMatchResultBox/Center/Btns/Btn_Back");
		Do("wait 10");
		Assert.True(PlayerPrefs.GetInt("Hero1HP") > 30);
		Assert.Contains("[UIMatching]", Press(Role.Instance.SearchInfos.FindIndex(e => e.btnLeft.type == 3)));
	}

	// Finish checks: both sides down is lost; a wave fight brings its second wave before the win; time runs out.
	[Fact]
	public void FinishChecks()
	{
		StartFight();
		Fighter("TwoTeam", 1).SetHeroHp(0); Fighter("TwoTeam", 2).SetHeroHp(0);
		Fighter("OneTeam", 1).SetHeroHp(0);
		Assert.Contains("失败", KillAll("OneTeam"));

		StartFight();
		MatchInfo.Instance.MatchType = 3;
		Assert.Contains("下一波来袭", KillAll("TwoTeam"));
		// The wave comes 1.5 s after the tip, then a new search (2 s) and the enemies' entrance (1 s) before the fight.
		Do("wait 3");
		Assert.Equal(2, Match.WaveNum);
		Assert.Equal(MatchInfo.Instance.Enemy.Length == 2, Fighter("TwoTeam", 2).gameObject.activeSelf);
		Assert.True(Match.Fight);
		Assert.Contains("胜利", KillAll("TwoTeam"));

		StartFight();
		Match.TimeLimitStart(GameUtility.FindDeepChild<UILabel>(Match.gameObject, "Tab/TIP/TimeLimit"), 5);
		Assert.True(Match.Fight);
		Assert.Contains("失败", Do("wait 6"));
	}

	// A goal of HP at 30% or more is missed by a weaker hero even when all enemies are down.
	[Fact]
	public void HpGoalDecidesTheWin()
	{
		StartFight();
		MatchInfo.Instance.Finishs[0].FinishID = 2;
		Fighter("OneTeam", 1).SetHeroHp(Fighter("OneTeam", 1).GetHeroMaxHp() / 4);
		Do("wait 0.1");
		Assert.Contains("失败", KillAll("TwoTeam"));
	}

	// 1026: finds drawn after the last stop are placed before it; the plots a choice leads to are kept aside.
	[Fact]
	public void SearchEventsAreSorted()
	{
		StartSearch(e => e.Class == 4);
		var infos = Role.Instance.SearchInfos;
		int last = infos.FindLastIndex(e => e.Class == 2);
		Assert.True(last >= 0);
		Assert.DoesNotContain(infos.Skip(last + 1), e => e.Class == 4);
		foreach (var c in infos.Where(e => e.Class == 1))
			foreach (int id in new[] { c.btnLeft.plotid, c.btnRight.plotid })
			{
				Assert.Contains(Role.Instance.SearchInfos_son, e => e.ID == id);
				Assert.DoesNotContain(infos, e => e.ID == id);
			}
		// Replies in other orders: a choice whose plot comes before it, and a find after the last stop right behind a
		// choice. Each event is walked once.
		var sort = typeof(Action1026).GetMethod("SortSearchInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		foreach (int[][] reply in new[] {
			new[] { new[] { 5, 0 }, new[] { 1, 1, 5, 6 }, new[] { 7, 1, 8, 9 }, new[] { 6, 0 }, new[] { 2, 2 }, new[] { 8, 0 }, new[] { 9, 0 } },
			new[] { new[] { 2, 2 }, new[] { 7, 1, 8, 9 }, new[] { 4, 4 }, new[] { 8, 0 }, new[] { 9, 0 } } })
		{
			var list = reply.Select(r => new Role.SearchInfoData { ID = r[0], Class = r[1],
				btnLeft = new Role.SearchButtonFunc { plotid = r.Length > 2 ? r[2] : 0 }, btnRight = new Role.SearchButtonFunc { plotid = r.Length > 2 ? r[3] : 0 } }).ToList();
			var sorted = (System.Collections.Generic.List<Role.SearchInfoData>)sort.Invoke(new Action1026(), new object[] { list });
			Assert.Equal(reply.Where(r => r[1] != 0).Select(r => r[0]).OrderBy(id => id), sorted.Select(e => e.ID).OrderBy(id => id));
			Assert.Equal(reply.Where(r => r.Length > 2).SelectMany(r => new[] { r[2], r[3] }), Role.Instance.SearchInfos_son.Select(e => e.ID));
		}
	}
}

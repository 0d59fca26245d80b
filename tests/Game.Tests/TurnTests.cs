/*
 * Fights the house's boss and checks the manual skill queue against action points, round playback,
 * targeting, the herb, game speed, auto fight and the damage rules. Most tests click paths under
 * the battle window and read the returned screen. The damage tests instead set a hero's skill list
 * and fire RoundStart and DoDamage directly through Hit, with a fixed seed so each roll repeats.
 */
using System.Linq;
using BriroFen;
using UnityEngine;
using Xunit;

// Issue 5: a fight's turn (skill queue, action points, Next, reset, herb, speed, auto fight) and its hits.
public class TurnTests
{
	/// <summary>
	/// W is the battle window, F the manual skill panel and A the auto-fight panel; each ends in a
	/// slash so children can be appended, and the helpers trim it to find the object itself.
	/// </summary>
	const string W = "UIMatching/Center/MatchArea/mapwindows/", F = W + "Fight/Content 3/", A = W + "Fight/Content 2/AutoFight/";
	const string Enemy = W + "herowindows/TwoTeam/Hero1/", Me = W + "herowindows/OneTeam/Hero1/";

	// Into the city, then the house's boss challenge opens the battle window; the fight starts once the enemies have
	// come in.
	static void Fight()
	{
		TestGame.EnterCity();
		TestGame.Do("send UITrain Challenge 2");
		TestGame.Do("wait 3");
	}

	static T Get<T>(string path) where T : Component { return Player.Find(path).GetComponent<T>(); }
	static Match Match() { return Get<Match>(W.TrimEnd('/')); }
	static MatchHeroInfo Info(string hero) { return Get<MatchHeroInfo>(hero.TrimEnd('/')); }
	static int Queued() { return Player.Find(F + "SkillChooseArea/SkillList").transform.childCount; }

	[Fact]
	public void SkillsQueueWhileActionPointsLast()
	{
		Fight();
		Assert.Contains("Content 3/Point: \"17\"", TestGame.Do("click " + F + "HeroSkill/1"));
		// Skill 1 costs 28 of the opening 45, leaving 17; a second one needs 28, so it is refused,
		// the label stays 17 and only one skill is queued.
		string screen = TestGame.Do("click " + F + "HeroSkill/1");
		Assert.Contains("Tip: 行动力耗尽", screen);
		Assert.Contains("SkillList/1(Clone)/Icon: sprite Skill_ID_1", screen);
		Assert.Contains("Content 3/Point: \"17\"", screen);
		Assert.Equal(1, Queued());
	}

	[Fact]
	public void NextWithAnEmptyQueueAsksForASkill()
	{
		Fight();
		Assert.Contains("Tip: 请选择技能", TestGame.Do("click " + F + "btnNext"));
		Assert.False(Match().round);
	}

	[Fact]
	public void ResetRefundsTheQueue()
	{
		Fight();
		TestGame.Do("click " + F + "HeroSkill/2");
		// 19 + 15 from 45 leaves 11, and reset refunds both.
		Assert.Contains("Content 3/Point: \"11\"", TestGame.Do("click " + F + "HeroSkill/3"));
		Assert.Contains("Content 3/Point: \"45\"", TestGame.Do("click " + F + "HeroSkill/ResetSkillList"));
		Assert.Equal(0, Queued());
	}

	[Fact]
	public void NextRunsTheRoundWithTheQueuedSkillsInOrder()
	{
		Fight();
		TestGame.Do("click " + F + "HeroSkill/3");
		TestGame.Do("click " + F + "HeroSkill/1");
		UICamera.Click(Player.Find(F + "btnNext"));
		Assert.True(Match().round);
		// At 0.5 s the first queued skill, 3, is playing and sets damage reduction; by 1.2 s skill
		// 1 has taken over and the flag is off.
		EngineLoop.Run(0.5f);
		UILabel skill = Player.Find(Me + "HeroMo/Animation/SkillUsing").GetComponent<UILabel>();
		Assert.Equal("格挡", skill.text);
		Assert.True(Info(Me).IsReduceDamage);
		Assert.True(Get<UISlider>(W + "Tab/timebar").value > 0.1f);
		EngineLoop.Run(0.7f);
		Assert.Equal("重击", skill.text);
		Assert.False(Info(Me).IsReduceDamage);
		// The round is over: the bar and queue are empty, and the points are reset to round 1's
		// 55.
		string screen = TestGame.Do("wait 3");
		Assert.Contains("Tab/timebar: bar 0.00", screen);
		Assert.Contains("Content 3/Point: \"55\"", screen);
		Assert.Equal(0, Queued());
		Assert.False(Match().round);
		Assert.Equal(1, Match().RoundNum);
	}

	[Fact]
	public void AnEnemyCanBeChosenAsTarget()
	{
		TestGame.EnterCity();
		Player.Find("UITrain").GetComponent<UITrain>().CreateEnemy(1, 1, 2);
		TestGame.Do("wait 3");
		string other = W + "herowindows/TwoTeam/Hero2/";
		Assert.Equal(Player.Find(Enemy.TrimEnd('/')), Get<MatchAction>(Me + "Action").Target);
		// Clicking the other enemy retargets both of our heroes and moves the TargetSelect marker
		// to it.
		TestGame.Do("click " + other + "HeroMo/cha");
		Assert.Equal(Player.Find(other.TrimEnd('/')), Get<MatchAction>(Me + "Action").Target);
		Assert.Equal(Player.Find(other.TrimEnd('/')), Get<MatchAction>(W + "herowindows/OneTeam/Hero2/Action").Target);
		Assert.NotNull(Player.Find(other + "HeroMo/cha/TargetSelect"));
		Assert.Null(Player.Find(Enemy + "HeroMo/cha/TargetSelect"));
	}

	[Fact]
	public void HerbHealsUntilNoneLeft()
	{
		TestGame.EnterCity();
		// One herb of three is left; at level 2 it heals 50 to 61 here, and with none left a tip
		// shows and HP stays.
		MatchInfo.Instance.RecoverLevel = 2;
		MatchInfo.Instance.RecoverNum = 1;
		TestGame.Do("send UITrain Challenge 2");
		Assert.Contains("btnHeal/recovernum: \"1/3\"", TestGame.Do("wait 3"));
		Info(Me).SetHeroHp(50);
		string screen = TestGame.Do("click " + F + "HeroSkill/btnHeal");
		Assert.Contains("OneTeam/Hero1/HP/Num: \"61\"", screen);
		Assert.Contains("btnHeal/recovernum: \"0/3\"", screen);
		Assert.Contains("Tip: 体力回复次数不足", TestGame.Do("click " + F + "HeroSkill/btnHeal"));
		Assert.Equal(61, Info(Me).GetHeroHp());
	}

	[Fact]
	public void SpeedButtonTogglesX1AndX2()
	{
		Fight();
		Assert.Contains("TimeSpeed/speed: \"X2\"", TestGame.Do("click " + W + "Tab/TimeSpeed"));
		Assert.Equal(2f, Info(Enemy).GetAnimationSpeed());
		Assert.Contains("TimeSpeed/speed: \"X1\"", TestGame.Do("click " + W + "Tab/TimeSpeed"));
	}

	[Fact]
	public void AutoFightRunsTheChosenSlots()
	{
		Fight();
		// Auto fight will not start with no slot filled; after slot 1 gets skill 2, it starts and
		// our hero's plan opens with skill 2.
		Assert.Contains("Tip: 请选择技能", TestGame.Do("click " + A + "AutoSkill/setting"));
		TestGame.Do("click " + A + "AutoSkill/1");
		string screen = TestGame.Do("click " + A + "SkillChoose/skill2");
		Assert.Contains("AutoSkill/1/skillicon: sprite Skill_ID_2", screen);
		Assert.Contains("setting/lb: \"自动战斗中", TestGame.Do("click " + A + "AutoSkill/setting"));
		Assert.True(Match().AutoFight);
		Assert.Equal(2, Get<MatchAction>(Me + "Action").sl[0].skillid);
		TestGame.Do("wait 3");
		Assert.True(Match().RoundNum >= 1);
		Assert.Contains("setting/lb: \"开始自动战斗\"", TestGame.Do("click " + A + "AutoSkill/setting"));
		Assert.False(Match().AutoFight);
	}

	[Fact]
	public void AHitLowersTheTargetsHpWithADamageNumberAndZeroHpDies()
	{
		Fight();
		MatchAction me = Get<MatchAction>(Me + "Action");
		// RoundStart loads the one-skill plan, and the DoDamage message fires the clip's hit event
		// without playing the clip.
		me.sl = new[] { new MatchAction.SkillList { skillid = 0, cost = 1 } };
		me.RoundStart(1);
		int hp = Info(Enemy).GetHeroHp();
		Player.Find(Me + "HeroMo/cha").SendMessage("DoDamage");
		Transform popup = Player.Find(Enemy + "HeroMo/showdamage").transform.GetChild(0);
		int dealt = hp - Info(Enemy).GetHeroHp();
		Assert.True(dealt >= 1);
		// The popup shows the HP lost, and the slider shows the fraction left; for example, 200 of
		// 250 gives 0.8.
		Assert.Equal("-" + dealt, popup.GetChild(0).GetComponent<UILabel>().text);
		Assert.Equal(((float)hp - dealt) / hp, Get<UISlider>(Enemy + "HP").value, 3);
		Info(Enemy).SetHeroHp(1);
		// use is cleared so RoundStart loads the skill again; at one HP any hit kills, so the
		// state is Death and the sprite is hidden.
		me.use = false;
		me.RoundStart(1);
		Player.Find(Me + "HeroMo/cha").SendMessage("DoDamage");
		Assert.Equal(MatchHeroInfo.State.Death, Info(Enemy).nowState);
		Assert.False(Get<UISprite>(Enemy + "HeroMo/cha").enabled);
	}

	[Fact]
	public void AnAllysMissileHitsWhereItLands()
	{
		Fight();
		TestGame.Do("click " + F + "HeroSkill/3");
		TestGame.Do("click " + F + "btnNext");
		int hp = Info(Enemy).GetHeroHp();
		string ally = W + "herowindows/OneTeam/Hero2/HeroMo/cha";
		TestGame.Do("send " + ally + " HeroAttack2 3");
		// Once the ally's missile lands, the enemy has lost HP and no missile remains under
		// MissilePoint.
		Assert.True(Info(Enemy).GetHeroHp() < hp);
		Assert.Equal(0, Player.Find(ally + "/MissilePoint").transform.childCount);
	}

	// One blow as a round and its clip give it: the skill fires at once, then the hit event lands; the HP lost.
	static int Hit(string attacker, int skill, int seed)
	{
		MatchAction a = Get<MatchAction>(attacker + "Action");
		// The same seed gives the same random roll, so hits from separate calls can be compared.
		Random.InitState(seed);
		a.use = false;
		a.sl = new[] { new MatchAction.SkillList { skillid = skill, cost = 1 } };
		a.RoundStart(1);
		MatchHeroInfo t = a.Target.GetComponent<MatchHeroInfo>();
		int hp = t.GetHeroHp();
		Player.Find(attacker + "HeroMo/cha").SendMessage("DoDamage");
		return hp - t.GetHeroHp();
	}

	static void Sturdy(params string[] heroes)
	{
		foreach (string h in heroes) { Info(h).SetHeroMaxHp(10000); Info(h).SetHeroHp(10000); }
	}

	[Fact]
	public void DamageRulesDefenceBuffsCriticalHitsAndArea()
	{
		Fight();
		Sturdy(Enemy);
		int i = Role.Instance.MatchHero1;
		Role.Instance.Heros[i].weapon.Attack = 100;
		Role.Instance.Heros[i].weapon.Attri1ID = 0;
		Role.Instance.Heros[i].weapon.Attri2ValueS = -1f;
		float up = Info(Me).GetHero().DamageUp, pierce = Info(Me).GetHero().IgnoreDefence;
		Info(Enemy).SetDamageReduce(0f);
		Info(Enemy).SetDamageReduceNum(0);
		// With no defence, d0 is attack 100 raised by DamageUp, times a random percent. r is the
		// one percent from 90 to 109 that fits; for example, pre 120 and d0 114 give r 95.
		int d0 = Hit(Me, 1, 5), pre = (int)(100 * (1 + up));
		int r = System.Linq.Enumerable.Range(90, 20).Single(x => pre * x / 100 == d0);
		Info(Enemy).SetDamageReduce(0.5f);
		Info(Enemy).SetDamageReduceNum(3);
		// Defence 0.5 less IgnoreDefence scales the hit, rounded up, and then 3 comes off: d0 100
		// with no pierce gives 47, while defence 0.99 still leaves 1.
		Assert.Equal(Mathf.CeilToInt(d0 * (1 - (0.5f - pierce))) - 3, Hit(Me, 1, 5));
		Info(Enemy).SetDamageReduce(0.99f);
		Assert.Equal(1, Hit(Me, 1, 5));
		Info(Enemy).SetDamageReduce(0f);
		Info(Enemy).SetDamageReduceNum(0);
		MatchInfo.Instance.BUFFs.Add(new MatchInfo.BUFFData { BUFFID = 1 });
		MatchInfo.Instance.BUFFs.Add(new MatchInfo.BUFFData { BUFFID = 1 });
		// Two copies of buff 1 lift the base from 100 to 106 before DamageUp and the same roll.
		Assert.Equal((int)(106 * (1 + up)) * r / 100, Hit(Me, 1, 5));
		MatchInfo.Instance.BUFFs.Clear();
		Role.Instance.Heros[i].weapon.Attri2ValueS = 1f;
		// A positive Attri2ValueS makes a critical hit at 1.3 times the pre-roll damage, and its
		// popup, the fifth under showdamage, is coloured.
		Assert.Equal((int)(pre * 1.3f) * r / 100, Hit(Me, 1, 5));
		Assert.Equal(new Color(1f, 251f / 255f, 109f / 255f), Player.Find(Enemy + "HeroMo/showdamage").transform.GetChild(4).GetChild(0).GetComponent<UILabel>().color);
		Role.Instance.Heros[i].weapon.Attri2ValueS = -1f;
		Info(Me).IsAttackAllEnemy = true;
		// Hitting all enemies deals 60% of the plain hit; for example, 114 gives 68.
		Assert.Equal((int)(d0 * 0.6f), Hit(Me, 1, 5));
	}

	[Fact]
	public void EnemyHitsOnAGuardingHeroAreReduced()
	{
		Fight();
		Sturdy(Me, W + "herowindows/OneTeam/Hero2/");
		System.Func<int, int> guarded = skill =>
		{
			foreach (string h in new[] { Me, W + "herowindows/OneTeam/Hero2/" })
			{
				MatchAction a = Get<MatchAction>(h + "Action");
				// Both our heroes queue the skill, then the enemy hits with the same skill and
				// seed, so only the guard differs.
				a.sl = new[] { new MatchAction.SkillList { skillid = skill, cost = 10 } };
				a.RoundStart(5);
			}
			return Hit(Enemy, 0, 9);
		};
		int plain = guarded(2);
		Assert.True(plain > 1);
		// Guarding with skill 3 cuts the hit to 70%, at least 1, then halves it: 20 gives 14, then
		// 7.
		Assert.Equal(GameUtility.FloatToInt(Mathf.Max(1, (int)(plain * 0.7f)) * 0.5f), guarded(3));
	}

	[Fact]
	public void ActionPointCostsRoundPointsAndRefunds()
	{
		Fight();
		// Slot costs are 28, 19 and 15; a round's points follow RoundNum, giving 55 at round 1 and
		// 100 at round 9.
		Assert.Equal(new[] { 28, 19, 15 }, new[] { 1, 2, 3 }.Select(k => Get<MatchSkillInfo>(F + "HeroSkill/" + k).GetCost()));
		UIMatching ui = Player.Find("UIMatching").GetComponent<UIMatching>();
		UILabel point = Get<UILabel>(F + "Point");
		Match().RoundNum = 1;
		ui.ResetPoint();
		Assert.Equal("55", point.text);
		Match().RoundNum = 9;
		ui.ResetPoint();
		Assert.Equal("100", point.text);
		// Spending past what is left fails with the tip, while a negative cost adds points: 100 +
		// 15.
		Assert.False(ui.PointCost(101));
		Assert.Contains("Tip: 行动力耗尽", Debug.Recent);
		Assert.True(ui.PointCost(-15));
		Assert.Equal("115", point.text);
		MatchAutoFight auto = Get<MatchAutoFight>(A.TrimEnd('/'));
		auto.SetSkillList(1, 1);
		auto.SetSkillList(2, 2);
		auto.SetSkillList(3, 3);
		// At round 0 only slot 1's 28 fits, and the later slots come back as skill 0 with cost 0,
		// even though slot 3's 15 would fit the 17 left.
		Match().RoundNum = 0;
		ui.ResetPoint();
		MatchAction.SkillList[] plan = Get<MatchAction>(Me + "Action").sl;
		Assert.Equal(new[] { 1, 0, 0 }, plan.Select(e => e.skillid));
		Assert.Equal(0, plan[1].cost);
		MatchSkillInfo block = Get<MatchSkillInfo>(F + "HeroSkill/3");
		// Set up with 3 and 9, the block skill costs 25 rather than 15.
		block.SetSkillInfo(3, 9, 0, 0, Info(Me).GetHero());
		Assert.Equal(25, block.GetCost());
	}
}

/*
 * Drives the member, skill box, grow box, team, skill, info and bag windows by clicking full UI
 * paths, then checks the rendered screen text, Role.Instance and what the server sends back. Every
 * test starts from the city, through Member or TestGame.EnterCity. Clicks go through TestGame.Do,
 * or through ClickItem when list items share one name. The helpers follow each direct click or
 * send with Player.Settle, so replies and animations finish before Player.Screen is read. Where
 * the server's copy matters, a test overwrites the local value and then calls Reload, so the
 * assertion can only pass if the value came back from the server.
 */
using System.Linq;
using BriroFen;
using UnityEngine;
using Xunit;

// Issue 6: heroes, weapons and skills: member window, skill box, grow box, team, skill, info and bag windows.
public class HeroTests
{
	/// <summary>
	/// W is built on Info and D on W, so renaming a node near the top of the hero info tree changes
	/// every weapon path below it.
	/// </summary>
	const string Info = "UIMember/Center/Sprite/HeroInfo/", W = Info + "Weapon", D = W + "/WeaponDetail/Info/";
	/// <summary>
	/// WList is the weapon grid whose children ClickItem picks by index. The one Equip button
	/// equips the listed weapon and unequips the one the hero holds.
	/// </summary>
	const string WList = W + "/wlist/Container - WeaponList/Left Scroll View/Grid", Equip = D + "Menu/WeaponUnEquip", Up = D + "Menu/WeaponLevelUP";
	/// <summary>
	/// Combo ends in a slash so rows are appended as Combo1/... and Combo2/.... Slots is the skill
	/// window root that LeftFrame, CenterFrame, RightFrame and the select buttons hang from.
	/// </summary>
	const string Combo = "UISkillBox/Center/ComboSkill/GreenSkill/SkillList/SubPanel/Table/", Slots = "UISkill/Center/Sprite/";

	/// <summary>
	/// Returns the screen after the member button, showing the first hero's details and weapon
	/// slot; most weapon and skill tests start from here.
	/// </summary>
	static string Member() { TestGame.EnterCity(); return TestGame.Do("click UITopBar/Bottom/Btns/Btn_Member"); }

	// Item n of a list whose items share one name.
	static string ClickItem(string grid, int n)
	{
		// The child is taken by index because cloned items all carry the same name, so a path
		// could only reach the first one. Indexes follow the grid's child order.
		UICamera.Click(Player.Find(grid).transform.GetChild(n).gameObject);
		Player.Settle();
		return Player.Screen();
	}

	/// <summary>
	/// Opens a window straight through UIManager instead of through a button click.
	/// </summary>
	static string Show(WindowID id)
	{
		UIManager.GetInstance().ShowWindow(id);
		Player.Settle();
		return Player.Screen();
	}

	// Asks the server again (1008 the role, as a login does; 1016 heroes; 1020 weapons), to see what it kept.
	static void Reload(int id)
	{
		// With no payload and no callback, the reply goes to the normal handler, which writes into
		// Role.Instance. Settle waits for that reply before the caller reads it.
		Net.Instance.Send(id, null, null);
		Player.Settle();
	}

	/// <summary>
	/// True when the first grandchild of a skill slot is active; the selection tests treat that as
	/// the slot's mark.
	/// </summary>
	static bool Marked(string path) { return Player.Find(path).transform.GetChild(0).GetChild(0).gameObject.activeSelf; }

	[Fact]
	public void MemberWindowShowsHeroesAndTheWeaponListOpensAWeaponsDetails()
	{
		string screen = Member();
		Assert.Contains("Hero_Job: \"剑士\"", screen);
		Assert.Contains("Hero_skill/3/Icon: sprite Skill_ID_3", screen);
		// Hero list item 1 is the second hero, and its name, skill icons, speed rank and animation
		// name replace the first hero's.
		screen = ClickItem("UIMember/Center/Sprite/Container - HeroList/Left Scroll View/Grid", 1);
		Assert.Contains("Hero_Name: \"罗宾\"", screen);
		Assert.Contains("Hero_skill/1/Icon: sprite Skill_ID_10", screen);
		Assert.Contains("Speed/rank: \"Lv4\"", screen);
		Assert.Equal("Archer", Player.Find(Info + "Hero_Icon").GetComponent<HeroAnimationControl>().heroname);
		// The archer has no weapon: the slot is empty and opens the list.
		Assert.DoesNotContain("WeaponIcon: sprite", screen);
		// With the slot empty, clicking it opens the weapon list instead of a weapon's detail.
		screen = TestGame.Do("click " + W);
		Assert.Contains("weaponitem(Clone)/Name: \"猎弓\"", screen);
		screen = ClickItem(WList, 1);
		Assert.Contains("WeaponName: \"猎弓\"", screen);
		Assert.Contains("WeaponAttri1: \"额外伤害1\"", screen);
		Assert.Contains("WeaponUnEquip/lb: \"装备\"", screen);
		// Opened again, the list holds each hero once.
		TestGame.Do("click UITopBar/Bottom/Btns/Btn_House");
		screen = TestGame.Do("click UITopBar/Bottom/Btns/Btn_Member");
		Assert.Equal(3, screen.Split('\n').Count(l => l.EndsWith("heroitem(Clone): click")));
	}

	[Fact]
	public void EquipAndUnequipMoveTheWeaponOnTheServer()
	{
		Member();
		TestGame.Do("click " + W);
		// The first hero's slot already holds a weapon, so W opens that weapon's detail and this
		// click unequips it.
		string screen = TestGame.Do("click " + Equip);
		Assert.DoesNotContain("WeaponIcon: sprite", screen);
		TestGame.Do("click " + W);
		ClickItem(WList, 1);
		screen = TestGame.Do("click " + Equip);
		Assert.Contains("WeaponIcon: sprite bow_1", screen);
		// Reload 1020 fetches the weapons again. -1 marks a weapon held by no hero, so only the
		// weapon at index 1 is still equipped after the round trip.
		Reload(1020);
		Assert.Equal(new[] { -1, 1, -1 }, Role.Instance.Weapons.Select(w => w.WeaponEquipHeroID));
	}

	[Fact]
	public void RefusedEquipTipsAndLeavesTheSlotEmpty()
	{
		Member();
		TestGame.Do("click " + W);
		TestGame.Do("click " + Equip);
		// A weapon the server does not know (a stale list).
		Equipment.EquipmentData stale = Role.Instance.Weapons[1];
		// The added entry carries an id the server refuses. It lands at index 3, after the three
		// weapons, which is the item clicked below.
		stale.WeaponID = 99;
		Role.Instance.Weapons.Add(stale);
		TestGame.Do("click " + W);
		ClickItem(WList, 3);
		string screen = TestGame.Do("click " + Equip);
		Assert.Contains("Tip: 装备失败", screen);
		// After the refusal, the hero's weapon must still be the default value left by the
		// unequip.
		Assert.Equal(default(Equipment.EquipmentData), Role.Instance.Heros[0].weapon);
	}

	[Fact]
	public void WeaponLevelUpRaisesLevelAndAttackOnceTheGoldBarIsFull()
	{
		Member();
		TestGame.Do("click " + W);
		UICamera.Click(Player.Find(Up));
		// Stepping frame by frame only until the request is answered leaves the gold bar's
		// animation just started.
		while (Net.Pending)
			EngineLoop.Step();
		// Half a second in, the bar sits between 10% and 90% while the level label still reads
		// Lv1, so the new level is written only once the bar fills.
		EngineLoop.Run(0.5f);
		UISlider bar = Player.Find(D + "WeaponGold/Gold").GetComponent<UISlider>();
		Assert.InRange(bar.value, 0.1f, 0.9f);
		Assert.Equal("Lv1", Player.Find(D + "Weaponlevel").GetComponent<UILabel>().text);
		// Settled, the detail shows Lv2, attack 12 and cost 400 (WeaponGoldCalc of 2), and the bar
		// is back at zero.
		Player.Settle();
		string screen = Player.Screen();
		Assert.Contains("Weaponlevel: \"Lv2\"", screen);
		Assert.Contains("WeaponAttack: \"12\"", screen);
		Assert.Contains("WeaponLevelUP/cost: \"400\"", screen);
		Assert.Equal(0, bar.value);
		Reload(1020);
		// Reload 1020 confirms the server stored level 2 for the first weapon.
		Assert.Equal(2, Role.Instance.Weapons[0].WeaponLevel);
	}

	[Fact]
	public void WeaponLevelUpRefusalsTipGoldCapAndFailure()
	{
		Member();
		TestGame.Do("click " + W);
		// Two clicks before the answer: the second names a level the server has passed.
		UICamera.Click(Player.Find(Up));
		UICamera.Click(Player.Find(Up));
		Player.Settle();
		Assert.Contains("Tip: 升级失败", Player.Screen());
		// 1000 gold: 100 for Lv2, 400 for Lv3, then 900 is too much.
		TestGame.Do("click " + Up);
		Assert.Contains("Tip: 金币不足", TestGame.Do("click " + Up));
		Assert.Contains("Weaponlevel: \"Lv3\"", Player.Screen());
		// The staff is at its cap (Lv10).
		TestGame.Do("click " + Equip);
		TestGame.Do("click " + W);
		ClickItem(WList, 2);
		TestGame.Do("click " + Equip);
		TestGame.Do("click " + W);
		Assert.Contains("Tip: 达到强化上限", TestGame.Do("click " + Up));
	}

	[Fact]
	public void WeaponTextsShowAttributesByLevelAndTheNextLevelsCost()
	{
		// 100, 400 and 10000 for levels 1, 2 and 10 fit 100 times the square of the level. The
		// cost label shows this value for the weapon's current level, such as 400 at Lv2.
		Assert.Equal(new[] { 100, 400, 10000 }, new[] { 1, 2, 10 }.Select(Equipment.Instance.WeaponGoldCalc));
		Member();
		TestGame.Do("click " + W);
		TestGame.Do("click " + Equip);
		TestGame.Do("click " + W);
		// Item 2 is the Lv10 staff: attack 27, all three attributes because its level is past 3,
		// and cost 10000.
		string screen = ClickItem(WList, 2);
		Assert.Contains("WeaponAttack: \"27\"", screen);
		Assert.Contains("WeaponAttri1: \"额外伤害12\"", screen);
		Assert.Contains("WeaponAttri2: \"暴击几率55\"", screen);
		Assert.Contains("WeaponAttri3: \"生命提升44\"", screen);
		Assert.Contains("WeaponLevelUP/cost: \"10000\"", screen);
		// WeaponOtherAttack is the number that appears in the first attribute text.
		Assert.Equal(12, Role.Instance.Weapons[2].WeaponOtherAttack);
		TestGame.Do("click " + Equip);
		Assert.Contains("WeaponLevelUP/lb: \"突破\"", TestGame.Do("click " + W));
		// Below level 3 only the first attribute is shown.
		Assert.DoesNotContain("WeaponAttri2", Member());
	}

	[Fact]
	public void SkillBoxUnlocksAComboChoosesItAndSavesOnClose()
	{
		Member();
		Role.Instance.Gold = 1000; // a new role's gold, as its login's 1008 gives it
		// The Skill button opens the skill box for the shown hero, listing its base skills with an
		// icon and a two-line description.
		string screen = TestGame.Do("click " + Info + "Hero_Detail_bg/Skill");
		Assert.Contains("SkillChoose(Clone)/Skill_Icon: sprite Skill_ID_2", screen);
		Assert.Contains("Skill_Describ: \"积蓄力量\n下次攻击附加武器攻击力20%的伤害\"", screen);
		// Choosing base skill 0 fills the combo table, whose first combo starts locked.
		screen = ClickItem("UISkillBox/Center/skillList_base/Left Scroll View/Grid", 0);
		Assert.Contains("ComboSkill/Skill_Name: \"重击\"", screen);
		Assert.Contains("Combo1/Skill/choose: sprite frame_skillc_lock", screen);
		screen = TestGame.Do("click " + Combo + "Combo1/Skill/Skill_Lock");
		// The unlock dialog's gold_num shows 1000, matching the gold set above.
		Assert.Contains("UnLockSkill/gold/gold_num: \"1000\"", screen);
		screen = TestGame.Do("click UISkillBox/Center/UnLockSkill/btnYes");
		Assert.Contains("Tip: 解锁技能", screen);
		Assert.Contains("Combo1/Skill/choose: sprite frame_skillc_normal", screen);
		// Ticking the now unlocked combo shows its c mark.
		TestGame.Do("click " + Combo + "Combo1/Skill/choose");
		Assert.True(Player.Find(Combo + "Combo1/Skill/choose/c").activeSelf);
		TestGame.Do("click UISkillBox/Center/Btns/Close");
		TestGame.Do("click UISkillBox/Center/Btns/Close");
		TestGame.Do("click " + Info + "Hero_Detail_bg/Skill");
		// Six entries after reopening means the combo list is not added to again on each show.
		Assert.Equal(6, GameUtility.FindDeepChild(UIManager.GetInstance().GetGameWindow(WindowID.WindowID_SkillBox).gameObject, "Center/skillList_combo/Left Scroll View/Grid").childCount);
		// ComboSkill1 is cleared locally before reload 1016, so 4 and the unlock list [4] can only
		// come from the server's saved copy.
		Role.Instance.ComboSkill1 = 0;
		Reload(1016);
		Assert.Equal(4, Role.Instance.ComboSkill1);
		Assert.Equal(new[] { 4 }, Role.Instance.Heros[0].UnLockSkill);
	}

	[Fact]
	public void ComboChecksOneComboASlotAndNoUnlockUnder500Gold()
	{
		Member();
		// 499 is one below the 500 the unlock needs.
		Role.Instance.Gold = 499;
		TestGame.Do("click " + Info + "Hero_Detail_bg/Skill");
		// Base skill 1's choice is stored in ComboSkill2, as base skill 0's goes to ComboSkill1.
		ClickItem("UISkillBox/Center/skillList_base/Left Scroll View/Grid", 1);
		TestGame.Do("click " + Combo + "Combo2/Skill/Skill_Lock");
		// Under 500 gold no request goes out.
		Assert.Contains("Tip: 金币不足", TestGame.Do("click UISkillBox/Center/UnLockSkill/btnYes"));
		Assert.Empty(Role.Instance.Heros[0].UnLockSkill);
		// Ticking one combo of a slot unticks the other; ticking it again clears the slot.
		TestGame.Do("click " + Combo + "Combo1/Skill/choose");
		TestGame.Do("click " + Combo + "Combo2/Skill/choose");
		Assert.Equal(7, Role.Instance.ComboSkill2);
		// Player.Find returns null here, showing Combo1's mark is gone once Combo2 is ticked.
		Assert.Null(Player.Find(Combo + "Combo1/Skill/choose/c"));
		TestGame.Do("click " + Combo + "Combo2/Skill/choose");
		Assert.Equal(0, Role.Instance.ComboSkill2);
	}

	[Fact]
	public void GrowBoxShowsTheJobsNineAbilitiesAndASlotsDetail()
	{
		Member();
		string screen = TestGame.Do("click " + Info + "Hero_Detail_bg/Grow");
		// Every ability line of the shown job reads Lv1, nine in all.
		Assert.Equal(9, screen.Split('\n').Count(l => l.Contains("/ability/p_") && l.EndsWith("/Lv: \"Lv1\"")));
		Assert.Contains("Speed/ability/p_3/Name: \"疾行\"", screen);
		// The progress set on entry 4 before the click shows on the Defence p_2 slider, so that
		// slot reads ability entry 4.
		Role.Instance.Heros[0].AbilityInfo[4].AbilityUpProcess = 0.5f;
		screen = TestGame.Do("click UIGrowBox/Detail/Defence/ability/p_2");
		Assert.Contains("DetailWindow/AbilityName: \"恢复\"", screen);
		Assert.Contains("DetailWindow/AbilityDetail: \"每回合恢复1%的生命\"", screen);
		Assert.Contains("DetailWindow/LevelUpRequire/lb: \"回复2%\"", screen);
		Assert.Equal(0.5f, Player.Find("UIGrowBox/Center/DetailWindow/LevelUpRequire/Progress").GetComponent<UISlider>().value);
		// Opened again, the detail stays in its place.
		TestGame.Do("click UIGrowBox/Btns/Close");
		TestGame.Do("click UIGrowBox/Btns/Close");
		TestGame.Do("click " + Info + "Hero_Detail_bg/Grow");
		// After reopening, the detail window sits at (0, -173, 0) and is not moved by the earlier
		// display.
		Assert.Equal(new Vector3(0, -173, 0), GameUtility.FindDeepChild(UIManager.GetInstance().GetGameWindow(WindowID.WindowID_GrowBox).gameObject, "Center/DetailWindow").localPosition);
	}

	[Fact]
	public void HeroBoxPutsAHeroInATeamSlot()
	{
		TestGame.EnterCity();
		Show(WindowID.WindowID_Team);
		string screen = TestGame.Do("click UITeam/Center/Sprite/Hero1/HeroChoose");
		Assert.Contains("HeroChoose(Clone)/Hero_Name: \"梅林\"", screen);
		// Picking item 2 closes the hero box, puts that hero in slot 1 and tips success. Reload
		// 1016 then confirms MatchHero1 is 2.
		screen = ClickItem("UIHeroBox/Center/HeroList/Left Scroll View/Grid", 2);
		Assert.DoesNotContain("[UIHeroBox]", screen);
		Assert.Contains("Tip: 替换队员成功", screen);
		Assert.Contains("Hero1/HeroChoose/Hero_Name: \"梅林\"", screen);
		Reload(1016);
		Assert.Equal(2, Role.Instance.MatchHero1);
	}

	[Fact]
	public void PickingTheOtherSlotsHeroEmptiesThatSlot()
	{
		TestGame.EnterCity();
		Show(WindowID.WindowID_Team);
		TestGame.Do("click UITeam/Center/Sprite/Hero2/HeroChoose");
		// Item 0 is the hero already in slot 1. Moving it to slot 2 must empty slot 1 completely,
		// name and skill icons alike.
		string screen = ClickItem("UIHeroBox/Center/HeroList/Left Scroll View/Grid", 0);
		Assert.Contains("Hero2/HeroChoose/Hero_Name: \"亚瑟\"", screen);
		Assert.DoesNotContain("Hero1/HeroChoose/Hero_Name", screen);
		Assert.DoesNotContain("Hero1/Skill_Equiped_bg/Hero_skill/1/Icon: sprite", screen);
		Reload(1016);
		// -1 is an empty slot on the server.
		Assert.Equal(new[] { -1, 0 }, new[] { Role.Instance.MatchHero1, Role.Instance.MatchHero2 });
	}

	[Fact]
	public void SkillWindowSavesTheMarkedSlots()
	{
		TestGame.EnterCity();
		string screen = Show(WindowID.WindowID_Skill);
		// Skill ids fit frame index times four plus the slot number: RightFrame Skill_4 shows
		// Skill_ID_12, and the picks below save as 1, 6 and 11.
		Assert.Contains("RightFrame/Skill_4: sprite Skill_ID_12", screen);
		// SelectSkill starts marking and SelectSkillFni sends the marked slots.
		TestGame.Do("click " + Slots + "SelectSkill");
		foreach (string s in new[] { "LeftFrame/Skill_1", "CenterFrame/Skill_2", "RightFrame/Skill_3" })
			TestGame.Do("click " + Slots + s);
		screen = TestGame.Do("click " + Slots + "SelectSkillFni");
		Assert.Contains("Tip: 装备技能成功", screen);
		// Shown again, every saved skill is marked, and finishing unchanged keeps them.
		UIManager.GetInstance().HideWindow(WindowID.WindowID_Skill);
		TestGame.Do("wait 1");
		Show(WindowID.WindowID_Skill);
		TestGame.Do("click " + Slots + "SelectSkill");
		TestGame.Do("click " + Slots + "SelectSkillFni");
		// Skill1 is set to -1 locally, so reload 1008 proves the server still holds 1 after the
		// unchanged finish.
		Role.Instance.Skill1 = -1;
		Reload(1008);
		Assert.Equal(new[] { 1, 6, 11, -1 }, new[] { Role.Instance.Skill1, Role.Instance.Skill2, Role.Instance.Skill3, Role.Instance.Skill4 });
	}

	[Fact]
	public void SkillSelectionTakesTwoAFrameAndFourInAll()
	{
		TestGame.EnterCity();
		Show(WindowID.WindowID_Skill);
		TestGame.Do("click " + Slots + "SelectSkill");
		TestGame.Do("click " + Slots + "LeftFrame/Skill_1");
		TestGame.Do("click " + Slots + "LeftFrame/Skill_2");
		// A third slot in the same frame is refused with a tip and stays unmarked.
		Assert.Contains("Tip: 同系技能只能选择2个", TestGame.Do("click " + Slots + "LeftFrame/Skill_3"));
		Assert.False(Marked(Slots + "LeftFrame/Skill_3"));
		TestGame.Do("click " + Slots + "CenterFrame/Skill_1");
		// The fourth mark reaches the limit. The count is coloured FF6A6A at 4/4 and 4EEE94 below
		// it.
		Assert.Contains("SelectedNum: \"[FF6A6A]4[-]/4\"", TestGame.Do("click " + Slots + "RightFrame/Skill_1"));
		TestGame.Do("click " + Slots + "RightFrame/Skill_2");
		// With four slots marked, any further slot stays unmarked.
		Assert.False(Marked(Slots + "RightFrame/Skill_2"));
		// A marked slot clicked again is unmarked.
		Assert.Contains("SelectedNum: \"[4EEE94]3[-]/4\"", TestGame.Do("click " + Slots + "LeftFrame/Skill_1"));
	}

	[Fact]
	public void InfoShowsTheRolesStatsAndTheBagAnItemsDetail()
	{
		TestGame.EnterCity();
		// Reload 1008 refreshes the role so the info window shows its stats, such as 100 hp.
		Reload(1008);
		string screen = Show(WindowID.WindowID_Infor);
		Assert.Contains("Attri/Attri_hp: \"100\"", screen);
		Assert.Contains("Infor/Infor_job: \"剑士\"", screen);
		// The bag page's cells are the prefab's.
		Transform page = GameUtility.FindDeepChild(UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Bag).gameObject, "Center/Sprite/Bag/Items_0");
		foreach (string cell in new[] { "item_frame_1", "item_frame_2" })
			new GameObject(cell).transform.SetParent(page, false);
		screen = TestGame.Do("click UIInfor/RightAnchor/BtnBag");
		Assert.Contains("item_frame_1/bagItem(Clone)/Label: \"herb\"", screen);
		// Clicking the item's icon opens its detail, showing its type and the count of 2 it was
		// loaded with.
		screen = TestGame.Do("click UIBag/Center/Sprite/Bag/Items_0/item_frame_1/bagItem(Clone)/Icon");
		Assert.Contains("item_detail/1: \"药品\"", screen);
		Assert.Contains("item_detail/2: \"x2\"", screen);
	}
}

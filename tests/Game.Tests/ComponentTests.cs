/*
 * Drives game components through the stub engine loop. Each test builds objects by hand or from
 * Resources prefabs and attaches the component under test. It then advances frames with
 * EngineLoop.Step or Run, or sends clicks and drags through TestGame.Do, UICamera and GUILayout.
 * Finally it checks transforms, animator flags, widget values or the text dump that Player.Screen
 * and TestGame.Do return. BattleComponentTests boot the game and share ShowHero and ShowBattle,
 * which edit loaded prefabs before anything is made from them; the other two classes reset the
 * engine loop in their constructors instead.
 */
using BriroFen;
using UnityEngine;
using Xunit;

// Issue 7: components that a scene or prefab attaches, each attached as its scene would and driven by frames or events.
public class BattleComponentTests
{
	// The start point and a HeroManager as the battle scene places them; the hero prefab is tagged Player and carries
	// its fighter (EnemyTest) and its "Animation" child (HeroSkillEffect). Returns the shown hero.
	static GameObject ShowHero()
	{
		TestGame.Boot();
		GameObject prefab = Resources.Load<GameObject>("Hero/Fencer");
		// The tag and both components go onto the loaded prefab before any HeroManager exists, so
		// the copy it shows carries them, and the hero is then found by the Player tag it
		// inherits.
		prefab.tag = "Player";
		prefab.AddComponent<EnemyTest>();
		prefab.transform.Find("Animation").gameObject.AddComponent<HeroSkillEffect>();
		GameObject start = new GameObject("PlayerStart");
		// The hero test expects exactly this point, (3, 1, 0), as the shown hero's position, and
		// the range test measures the wolf's distance from it.
		start.transform.position = new Vector3(3f, 1f, 0f);
		new GameObject("HeroManager").AddComponent<HeroManager>().playerstart = start.transform;
		// The hero is looked up only after Player.Settle, as HeroManager is expected to have shown
		// it by then.
		Player.Settle();
		return GameObject.FindGameObjectWithTag("Player");
	}

	// The battle window over the shown hero, its cooldowns set in its prefab (3 s for the skill, 2 s for the item).
	static GameObject ShowBattle()
	{
		GameObject hero = ShowHero();
		// With these values the tests expect the HP label to read 120, the maximum of 100 plus the
		// added 20.
		Role.Instance.LifeMaxNum = 100;
		Role.Instance.XiuAddHP = 20;
		GameObject prefab = Resources.Load<GameObject>("UIPrefab/UIBattle");
		// Both cooldowns are set on the UIBattle prefab before ShowWindow, so the window made from
		// it starts with a 3 s skill and a 2 s item cooldown.
		prefab.transform.Find("Bottom/Meg/Skill_frame_1/Colddown").gameObject.AddComponent<Colddown>().colddown = 3;
		prefab.transform.Find("Bottom/Meg/Item_frame_1/Colddown").gameObject.AddComponent<Colddown>().colddown = 2;
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Battle);
		Player.Settle();
		return hero;
	}

	[Fact]
	public void HeroManagerShowsTheHeroFromItsPrefabAtTheStartPoint()
	{
		GameObject hero = ShowHero();
		Assert.Equal("Fencer(Clone)", hero.name);
		Assert.True(hero.activeInHierarchy);
		Assert.Equal(new Vector3(3f, 1f, 0f), hero.transform.position);
	}

	[Fact]
	public void SkillAndItemButtonsStartCooldownsThatCountDownAndEnd()
	{
		GameObject hero = ShowBattle();
		// The expected labels show each command moving the cooldowns one second on: the skill
		// reads 2 after its click and 1 after the item click, the item reads 1 after its own
		// click, and both are gone after the one-second wait.
		string screen = TestGame.Do("click UIBattle/Bottom/Meg/Skill_frame_1/Skill_1");
		Assert.True(hero.transform.Find("Animation").GetComponent<Animator>().GetBool("Attack2"));
		Assert.Contains("UIBattle/Bottom/Meg/Skill_frame_1/Colddown: \"2\"", screen);
		screen = TestGame.Do("click UIBattle/Bottom/Meg/Item_frame_1/Item_1");
		Assert.Contains("UIBattle/Bottom/Meg/Skill_frame_1/Colddown: \"1\"", screen);
		Assert.Contains("UIBattle/Bottom/Meg/Item_frame_1/Colddown: \"1\"", screen);
		screen = TestGame.Do("wait 1");
		// An ended cooldown is hidden, so its path drops out of the screen dump.
		Assert.DoesNotContain("Item_frame_1/Colddown", screen);
		Assert.DoesNotContain("Skill_frame_1/Colddown", screen);
		// Player.Find gives null for a hidden cooldown, as the new-match test relies on, so the
		// label is reached through its frame with Transform.Find, which also looks at inactive
		// children; its text is back at the full 3.
		Assert.Equal("3", Player.Find("UIBattle/Bottom/Meg/Skill_frame_1").transform.Find("Colddown").GetComponent<UILabel>().text);
	}

	[Fact]
	public void HpLabelAndBarFollowTheFighter()
	{
		GameObject hero = ShowBattle();
		Assert.Contains("UIBattle/Bottom/Meg/HP/Num: \"120\"", Player.Screen());
		// HP is set directly on the fighter, and the label and bar are read only after the wolf's
		// attack call; they then show 30 and 30 / 120 = 0.25.
		hero.GetComponent<EnemyTest>().CurHP = 30;
		GameObject monster = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Monster/Wolf"));
		HeroSkillEffect claws = monster.AddComponent<HeroSkillEffect>();
		claws.type = 1;
		// One frame runs before the attack call, so the component added to the new wolf is past
		// its first frame when NormalAttackStart runs.
		EngineLoop.Step();
		claws.NormalAttackStart();
		Assert.Contains("UIBattle/Bottom/Meg/HP/Num: \"30\"", Player.Screen());
		Assert.Equal(0.25f, Player.Find("UIBattle/Bottom/Meg/HP").GetComponent<UISlider>().value);
	}

	[Fact]
	public void MessageButtonShowsTheMessageBoxAndItsButtonClosesIt()
	{
		ShowBattle();
		// The top-right sprite opens the message box over the battle window, and the box's Yes
		// button closes it while the battle window stays in the dump.
		string screen = TestGame.Do("click UIBattle/TopRight/Meg/Sprite");
		Assert.Contains("UIMessageBox/Center/Message: \"相信自己能成功，自信一些\"", screen);
		Assert.Contains("UIMessageBox/Center/Btns/Yes/Label: \"好的!\"", screen);
		screen = TestGame.Do("click UIMessageBox/Center/Btns/Yes");
		Assert.DoesNotContain("[UIMessageBox]", screen);
		Assert.Contains("[UIBattle]", screen);
	}

	[Theory]
	[InlineData("BottomRight/BtnWin", "战斗胜利", false)]
	[InlineData("BottomRight/BtnLose", "战斗失败", false)]
	[InlineData("TopLeft/Btn_Rtn", "战斗失败", true)]
	public void WinLoseAndReturnLoadTheCityAndShowTheResult(string button, string result, bool heroShown)
	{
		ShowBattle();
		// The City scene's hero (scenes are not written), there when the scene has loaded.
		GameObject hero = new GameObject("Fencer") { tag = "Player" };
		// DontDestroyOnLoad lets this hero outlive the load of City, so its activeSelf can be
		// checked afterwards: hidden after a win or a loss, shown after the return button.
		Object.DontDestroyOnLoad(hero);
		string screen = TestGame.Do("click UIBattle/" + button);
		// Each of the three buttons loads City, closes the battle window and shows the match
		// result; only the result text differs, and the return button gives the same result as a
		// loss.
		Assert.Contains("== scene: City", screen);
		Assert.DoesNotContain("[UIBattle]", screen);
		Assert.Contains("UIMatchResult/Center/Result: \"" + result + "\"", screen);
		Assert.Equal(heroShown, hero.activeSelf);
		screen = TestGame.Do("click UIMatchResult/Center/Btns/Btn_Back");
		Assert.Contains("[UILevelDetail]", screen);
	}

	[Fact]
	public void HeroSkillEffectAttacksItsAimInRangeOnly()
	{
		GameObject hero = ShowHero();
		GameObject wolf = new GameObject("Wolf") { tag = "Monster" };
		wolf.AddComponent<EnemyTest>().typeid = 1;
		// With the hero at (3, 1, 0), the wolf starts 3 units away and no attack comes in 0.1 s;
		// moved to 1 unit away, it triggers Attack1 on the next frame, so the attack range lies
		// between those distances.
		wolf.transform.position = new Vector3(6f, 1f, 0f);
		Animator anim = hero.transform.Find("Animation").GetComponent<Animator>();
		EngineLoop.Run(0.1f);
		Assert.False(anim.GetBool("Attack1"));
		wolf.transform.position = new Vector3(4f, 1f, 0f);
		EngineLoop.Step();
		Assert.True(anim.GetBool("Attack1"));
	}

	[Fact]
	public void ANewMatchRefillsHealthAndReadiesTheCooldown()
	{
		GameObject hero = ShowBattle();
		// The cooldown is running and HP is down to 10 when SetMatchingData is called, so the
		// checks show that it refills HP to the 120 maximum and hides the cooldown, leaving the
		// skill button clickable.
		TestGame.Do("click UIBattle/Bottom/Meg/Skill_frame_1/Skill_1");
		hero.GetComponent<EnemyTest>().CurHP = 10;
		UIManager.GetInstance().GetGameWindowScript<UIBattle>(WindowID.WindowID_Battle).SetMatchingData(WindowID.WindowID_LevelDetail);
		Assert.Equal(120, hero.GetComponent<EnemyTest>().CurHP);
		Assert.Null(Player.Find("UIBattle/Bottom/Meg/Skill_frame_1/Colddown"));
		Assert.Contains("UIBattle/Bottom/Meg/Skill_frame_1/Skill_1: click", Player.Screen());
	}

	[Fact]
	public void AMonsterAimedAtThePlayerAttacksAfterItsDelay()
	{
		GameObject hero = ShowHero();
		GameObject wolf = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Monster/Wolf"));
		wolf.transform.position = hero.transform.position;
		wolf.AddComponent<HeroSkillEffect>().type = 1;
		Animator anim = wolf.GetComponent<Animator>();
		// No attack comes in the first 0.5 s although the wolf stands on the hero, so its delay is
		// longer than that; together with the next 0.5 s, it is at most 1 s.
		EngineLoop.Run(0.5f);
		Assert.False(anim.GetBool("Attack1"));
		// Gone out of range before the attack: that one attack comes, and no other.
		wolf.transform.position = hero.transform.position + new Vector3(10f, 0f, 0f);
		EngineLoop.Run(0.5f);
		Assert.True(anim.GetBool("Attack1"));
		// Attack1 is cleared by hand, so a later true could only come from a new attack.
		anim.SetBool("Attack1", false);
		EngineLoop.Run(1f);
		Assert.False(anim.GetBool("Attack1"));
	}

	[Fact]
	public void MonsterControlAttackButtonTriggersTheAttack()
	{
		TestGame.Boot();
		GameObject monster = new GameObject("Monster");
		Animator anim = new GameObject("Animation").AddComponent<Animator>();
		anim.transform.SetParent(monster.transform);
		monster.AddComponent<MonsterControl>();
		// The first frame lets MonsterControl start; the press is set at 90% of the screen width
		// and 25% of its height, and on the next frame it sets Attack1 on the Animation child's
		// animator.
		EngineLoop.Step();
		GUILayout.press = new Vector2(Screen.width * 0.9f, Screen.height * 0.25f);
		EngineLoop.Step();
		Assert.True(anim.GetBool("Attack1"));
	}
}

public class ExampleScriptTests
{
	static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	public ExampleScriptTests()
	{
		// xUnit makes a new instance of the class for each test, so the engine loop is reset
		// before every one.
		EngineLoop.Reset();
	}

	[Fact]
	public void EnemyTestShowsAPopupOfTheHitsKindThatGoesAway()
	{
		GameObject wolf = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Monster/Wolf"));
		wolf.AddComponent<EnemyTest>().typeid = 1;
		EngineLoop.Step();
		// One frame passes before the hit, and BeAttack(1) then leaves a DamagePopup whose damage
		// type and type are both 1.
		wolf.GetComponent<EnemyTest>().BeAttack(1);
		DamagePopup popup = Object.FindObjectOfType<DamagePopup>();
		Assert.Equal(1, popup.Damagetype);
		Assert.Equal(1, popup.type);
		// By 0.7 s the popup has been destroyed, and the Unity-style bool conversion makes a
		// destroyed object test false.
		EngineLoop.Run(0.7f);
		Assert.False(popup);
	}

	[Fact]
	public void LookAtTargetTurnsToItsTarget()
	{
		LookAtTarget look = Make<LookAtTarget>("Eye");
		look.target = new GameObject("Target").transform;
		look.target.position = new Vector3(10f, 0f, 0f);
		// With the target on +x, two seconds turn the eye until the x of its forward vector is
		// above 0.99.
		EngineLoop.Run(2f);
		Assert.True((look.transform.rotation * Vector3.forward).x > 0.99f);
	}

	[Fact]
	public void PanWithMouseLeansTowardThePointer()
	{
		PanWithMouse pan = Make<PanWithMouse>("Panel");
		// With the pointer at the right edge and mid height, the panel leans to 5 degrees about y
		// after 3 s, checked to one decimal place.
		Input.mousePosition = new Vector3(Screen.width, Screen.height * 0.5f, 0f);
		EngineLoop.Run(3f);
		Assert.Equal(5f, pan.transform.localRotation.eulerAngles.y, 1);
	}

	[Fact]
	public void SpinWithMouseTurnsWithTheDragAndCancelsTheClick()
	{
		SpinWithMouse spin = Make<SpinWithMouse>("Model");
		EngineLoop.Step();
		// A 20-pixel drag to the right turns the model to 350 degrees, that is -10, within the
		// call; the drag also sets the touch's click notification to None, so no click follows.
		UICamera.Drag(spin.gameObject, new Vector2(20f, 0f), null);
		Assert.Equal(350f, spin.transform.localRotation.eulerAngles.y, 1);
		Assert.Equal(UICamera.ClickNotification.None, UICamera.currentTouch.clickNotification);
	}

	[Fact]
	public void WindowAutoYawYawsByScreenPositionAndStraightensWhenDisabled()
	{
		Make<Camera>("UI Camera").orthographic = true;
		WindowAutoYaw yaw = Make<WindowAutoYaw>("Window");
		// The window sits right of centre in an orthographic camera's view and gets a yaw of 10
		// degrees after one frame; disabling it straightens it with no frame run, since the stub
		// sends OnDisable as soon as enabled turns false.
		yaw.transform.position = new Vector3(5f * Screen.width / Screen.height / 2f, 0f, 1f);
		EngineLoop.Step();
		Assert.Equal(10f, yaw.transform.localRotation.eulerAngles.y, 1);
		yaw.enabled = false;
		Assert.Equal(0f, yaw.transform.localRotation.eulerAngles.y, 1);
	}

	[Fact]
	public void DroppingTheItemOnASurfacePlacesACopyThere()
	{
		ExampleDragDropSurface surface = Make<ExampleDragDropSurface>("Table");
		surface.transform.position = new Vector3(5f, 5f, 0f);
		surface.transform.localScale = new Vector3(2f, 2f, 2f);
		ExampleDragDropItem item = Make<ExampleDragDropItem>("Item");
		item.prefab = Resources.Load<GameObject>("Flower");
		EngineLoop.Step();
		// The drop needs one more frame: the copy is then the table's first child, at the table's
		// position with a local scale of 2, and the dragged item is gone, since Destroy only
		// queues the object for a later frame.
		UICamera.Drag(item.gameObject, new Vector2(5f, 5f), surface.gameObject);
		EngineLoop.Step();
		Transform copy = surface.transform.GetChild(0);
		Assert.Equal("Flower(Clone)", copy.name);
		Assert.Equal(new Vector3(5f, 5f, 0f), copy.position);
		Assert.Equal(new Vector3(2f, 2f, 2f), copy.localScale);
		Assert.False(item);
	}

	[Fact]
	public void LoadLevelOnClickLoadsItsLevelAndAnEmptyNameDoesNothing()
	{
		LoadLevelOnClick load = Make<LoadLevelOnClick>("Btn");
		// A click before levelName is set loads nothing; once it is set, the click loads City.
		UICamera.Click(load.gameObject);
		Assert.Equal("", Application.loadedLevelName);
		load.levelName = "City";
		UICamera.Click(load.gameObject);
		Assert.Equal("City", Application.loadedLevelName);
	}

	[Fact]
	public void OpenURLOnClickOpensTheLinkUnderTheClickAndPlainTextNothing()
	{
		UILabel link = Make<UILabel>("Link");
		link.text = "[url=http://127.0.0.1/help]Help[/url]";
		link.gameObject.AddComponent<OpenURLOnClick>();
		UILabel plain = Make<UILabel>("Plain");
		plain.text = "Help";
		plain.gameObject.AddComponent<OpenURLOnClick>();
		// The plain label is clicked first and leaves no log line; the link click is checked
		// through the OpenURL line it leaves in Debug.Recent.
		UICamera.Click(plain.gameObject);
		Assert.Empty(Debug.Recent);
		UICamera.Click(link.gameObject);
		Assert.Contains("OpenURL http://127.0.0.1/help", Debug.Recent);
	}

	[Fact]
	public void SetColorOnSelectionColoursItsWidgetByThePopupChoice()
	{
		UISprite sprite = Make<UISprite>("Sprite");
		SetColorOnSelection set = sprite.gameObject.AddComponent<SetColorOnSelection>();
		UIPopupList popup = Make<UIPopupList>("Popup");
		popup.onChange.Add(new EventDelegate(set, "SetSpriteBySelection"));
		// Red colours the sprite red, while Purple leaves it red, so a choice the component does
		// not act on keeps the last colour.
		popup.value = "Red";
		Assert.Equal(Color.red, sprite.color);
		popup.value = "Purple";
		Assert.Equal(Color.red, sprite.color);
	}

	[Fact]
	public void UISliderColorsBlendsTheSpriteColourByTheBarKeepingItsAlpha()
	{
		UISlider bar = Make<UISlider>("Bar");
		// At a bar value of 0.75 the foreground is expected halfway between yellow and green,
		// keeping the 0.5 alpha set on it beforehand.
		bar.value = 0.75f;
		UISprite fg = Make<UISprite>("Foreground");
		fg.color = new Color(1f, 1f, 1f, 0.5f);
		bar.gameObject.AddComponent<UISliderColors>().sprite = fg;
		EngineLoop.Step();
		Color want = Color.Lerp(Color.yellow, Color.green, 0.5f);
		want.a = 0.5f;
		Assert.Equal(want, fg.color);
	}

	[Fact]
	public void ShaderQualitySetsTheShaderLevelFromTheQualityLevel()
	{
		// The quality level is 2 when ShaderQuality gets its first frame and 5 when the shader LOD
		// is read, with no frame between that change and the check.
		QualitySettings.SetQualityLevel(2);
		Make<ShaderQuality>("Quality");
		EngineLoop.Step();
		QualitySettings.SetQualityLevel(5);
		Assert.Equal(300, Shader.globalMaximumLOD);
	}

	[Fact]
	public void Tutorial5SetsTheTweenDurationsFromTheBar()
	{
		Tutorial5 tut = Make<Tutorial5>("Tweens");
		TweenScale tw = Make<TweenScale>("Box");
		tw.transform.SetParent(tut.transform);
		UISlider bar = Make<UISlider>("Speed");
		// The slider's change event calls SetDurationToCurrentProgress on the Tutorial5, which
		// reaches the TweenScale made its child; a value of 0.5 gives a duration of 1.25.
		bar.onChange.Add(new EventDelegate(tut, "SetDurationToCurrentProgress"));
		bar.value = 0.5f;
		Assert.Equal(1.25f, tw.duration);
	}
}

public class SceneComponentTests
{
	public SceneComponentTests()
	{
		EngineLoop.Reset();
	}

	[Fact]
	public void CircleRotateSpinsEachWay()
	{
		CircleRotate right = new GameObject("Right").AddComponent<CircleRotate>();
		right.speed = 90f;
		right.toright = true;
		CircleRotate left = new GameObject("Left").AddComponent<CircleRotate>();
		left.speed = 90f;
		// At 90 degrees a second for one second, toright turns z to 90 and the default direction
		// turns it to 270, that is -90.
		EngineLoop.Run(1f);
		Assert.Equal(90f, right.transform.eulerAngles.z, 1);
		Assert.Equal(270f, left.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void BarValueChangeTrailsDownToTheBarAndJumpsUp()
	{
		UISlider bar = new GameObject("HP").AddComponent<UISlider>();
		BarValueChange trail = new GameObject("Trail").AddComponent<BarValueChange>();
		trail.transform.SetParent(bar.transform);
		UISprite fill = trail.gameObject.AddComponent<UISprite>();
		// The bar drops to 0.5 and ValueChange starts the trail: 0.2 s later the fill is still
		// between 0.85 and 0.95, it reaches 0.5 a second after that, and a rise to 0.8 sets the
		// fill at once, with no frame run.
		bar.value = 0.5f;
		trail.ValueChange();
		EngineLoop.Run(0.2f);
		Assert.InRange(fill.fillAmount, 0.85f, 0.95f);
		EngineLoop.Run(1f);
		Assert.Equal(0.5f, fill.fillAmount);
		bar.value = 0.8f;
		trail.ValueChange();
		Assert.Equal(0.8f, fill.fillAmount);
	}

	[Fact]
	public void PercentTOFillFollowsItsBar()
	{
		UISlider bar = new GameObject("Bar").AddComponent<UISlider>();
		UISprite fg = new GameObject("Fg").AddComponent<UISprite>();
		bar.gameObject.AddComponent<PercentTOFill>().foreground = fg.transform;
		bar.value = 0.3f;
		// One frame copies the bar's 0.3 into the foreground's fill.
		EngineLoop.Step();
		Assert.Equal(0.3f, fg.fillAmount);
	}

	[Fact]
	public void MatchAreaOpensWithTheFightLineThenFillsTheNextSlotAndScrolls()
	{
		GameObject area = (GameObject)Object.Instantiate(Resources.Load<GameObject>("UIPrefab/MatchArea"));
		MatchArea log = area.GetComponent<MatchArea>();
		SpringPanel spring = area.AddComponent<SpringPanel>();
		// The spring target starts at (0, 50, 0) and is set to zero before the second entry, so
		// the final position can only come from AddMatchingInfo scrolling the area.
		spring.target = new Vector3(0f, 50f, 0f);
		log.THero2.transform.Find("Img_head").gameObject.AddComponent<UISprite>().spriteName = "wolf";
		GameObject hero = new GameObject("Hero1");
		UISprite head = new GameObject("Img_head").AddComponent<UISprite>();
		head.spriteName = "jeffrey";
		head.transform.SetParent(hero.transform);
		EngineLoop.Step();
		Transform slots = area.transform.GetChild(0);
		log.AddMatchingInfo("攻击", hero, true);
		// The first entry puts the opening line in slot 3.
		Assert.Equal("战斗开始", slots.GetChild(3).Find("MatchingInfo/Info/label").GetComponent<UILabel>().text);
		for (int i = 0; i < 5; i++)
			slots.GetChild(i).localPosition = new Vector3(0f, -100f * i, 0f);
		spring.target = Vector3.zero;
		log.AddMatchingInfo("攻击", hero, true);
		// The second entry fills slot 2 with the hero's head on the left, the THero2 head on the
		// right and the toRight marker shown.
		Transform last = slots.GetChild(2);
		Assert.Equal("jeffrey", last.Find("MatchingInfo/HeroHeadIcon_left").GetComponent<UISprite>().spriteName);
		Assert.Equal("wolf", last.Find("MatchingInfo/HeroHeadIcon_right").GetComponent<UISprite>().spriteName);
		Assert.True(last.Find("MatchingInfo/Info/toRight").gameObject.activeSelf);
		// With slot i at y = -100 * i, the area ending at y = 100 brings slot 1 to the origin, and
		// NowCenterInfo then reports 1.
		EngineLoop.Run(2f);
		Assert.Equal(new Vector3(0f, 100f, 0f), area.transform.localPosition);
		Assert.Equal(1, log.NowCenterInfo());
	}

	[Fact]
	public void UILevelChooseSpringsItsPanel()
	{
		GameObject choose = (GameObject)Object.Instantiate(Resources.Load<GameObject>("LevelChoose"));
		Transform view = choose.transform.Find("Window Panel/Scroll View");
		// The scroll view starts 300 units up; after 2 s its SpringPanel has brought it to zero
		// and switched itself off.
		view.localPosition = new Vector3(0f, 300f, 0f);
		choose.AddComponent<UILevelChoose>();
		EngineLoop.Run(2f);
		Assert.Equal(Vector3.zero, view.localPosition);
		Assert.False(view.GetComponent<SpringPanel>().enabled);
	}

	[Fact]
	public void UILevelItemShowsItsNameAndOpensTheLevelDetail()
	{
		TestGame.Boot();
		UILevelItem item = ((GameObject)Object.Instantiate(Resources.Load<GameObject>("UIPrefab/UILevelItem"))).GetComponent<UILevelItem>();
		// SetData writes the name into the Label child; clicking the Icon child opens the level
		// detail window once the game has settled.
		item.SetData("森林");
		Assert.Equal("森林", item.transform.Find("Label").GetComponent<UILabel>().text);
		UICamera.Click(item.transform.Find("Icon").gameObject);
		Player.Settle();
		Assert.Contains("[UILevelDetail]", Player.Screen());
	}

	[Fact]
	public void StoryGivesTheTitlesTextsAndSidesOfItsChapters()
	{
		Story story = new GameObject("Story").AddComponent<Story>();
		// Negative chapter numbers are accepted as well as positive ones; the name, icon and
		// enemy-side getters take no argument and are read between the chapter calls.
		Assert.Equal("不安定的旅途", story.SetStoryTitle(1));
		Assert.Equal("沙漠", story.SetStoryTitle(-2));
		Assert.Equal(3, story.SetStoryText(1).Length);
		Assert.Equal("亚瑟", story.GetRightChaName());
		Assert.StartsWith("路过附近的一座森林", story.SetStoryText(-1)[0]);
		Assert.Equal("jeffrey_idle_1", story.GetLeftChaIcon());
		Assert.Equal(-1, story.GetEnemySig());
	}

	[Fact]
	public void StoryControlGivesTheSceneOfTheStoryOfThatClassAndID()
	{
		Role.Instance.StoryDatas = new System.Collections.Generic.List<Role.StoryData>
		{
			new Role.StoryData { Class = 1, ID = 1, SceneName = "城镇" },
			new Role.StoryData { Class = 2, ID = 1, SceneName = "森林" },
		};
		// Both entries have ID 1, so the class alone decides that (2, 1) gives the second entry's
		// scene.
		Assert.Equal("森林", new GameObject("Story").AddComponent<StoryControl>().GetStoryScene(2, 1));
	}

	[Fact]
	public void DebugerSystemSetsTheLogSwitchAtStart()
	{
		DebugerSystem sys = new GameObject("Debuger").AddComponent<DebugerSystem>();
		sys.EnableSystem = true;
		Debuger.EnableLog = false;
		// On the first frame the switch is copied from EnableSystem, overriding the false set just
		// before, and the component becomes DebugerSystem.Instance.
		EngineLoop.Step();
		Assert.True(Debuger.EnableLog);
		Assert.Same(sys, DebugerSystem.Instance);
	}
}

/*
 * Runs a turn-based battle screen built on NGUI: it finds its widgets by path, sets up two allied
 * and up to two enemy fighters from the Role and MatchInfo singletons, and tracks a per-round pool
 * of action points that the player spends by queueing skills. InitWindowOnAwake wires the scene
 * references and button handlers once. ShowWindow then runs InitHeroInfo, InitEnemyInfo and
 * InitAutoFight, and finishes with ResetMatch, which assigns the Point label and computes the
 * opening points, so point-related calls depend on it having run. The Next button copies the
 * queued skills into Hero1's MatchAction, builds Hero2's action list from fixed and random
 * choices, raises the Match round flag and locks the buttons; ResetPoint later refills the points
 * and unlocks them. The auto-fight panel keeps a three-slot skill plan that ResetPoint turns into
 * Hero1's actions, and NextWaveReady and NextWave delay a wave change and then reload the enemies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace BriroFen{
    /// <summary>
    /// Most methods look up children through GameUtility.FindDeepChild on each call instead of
    /// caching them. Hero1, Hero2, EHero1, EHero2, HeroSkill and Point stay null until
    /// InitHeroInfo, InitEnemyInfo and ResetMatch assign them. Any handler or public method that
    /// reads them therefore needs ShowWindow to have run first.
    /// </summary>
    public class UIMatching : UIBaseWindow
    {   
        private GameObject btnWin;
        private GameObject btnLose;
        private GameObject Hero1;
        private GameObject Hero2;
        private GameObject EHero1;
        private GameObject EHero2;
        private GameObject btnGuide;
        private GameObject Heal;
        private UISprite HealIcon;
        private GameObject Next;
        private GameObject Back;
        /// <summary>
        /// The three skill buttons of the first allied hero, in slot order 1 to 3. InitHeroInfo
        /// fills this array, and DisableChoose and AbleChoose loop over exactly these three.
        /// </summary>
        private GameObject[] HeroSkill;
        /// <summary>
        /// A grid whose children are clones of clicked skill buttons. The Next handler copies them
        /// into Hero1's action list in child order, and ResetSkillListAction empties the grid and
        /// refunds each cost.
        /// </summary>
        private GameObject SkillList;
        private GameObject HeroSkillChoose;
        private UILabel HeroName;
        private UILabel HeroJob;
        /// <summary>
        /// The cap that ResetPoint applies to a round's points. BuffSpeedCalc and UpdatePointnum
        /// don't apply it, so those paths can set a larger value.
        /// </summary>
        private const int MAXACTIONPOINT = 100;
        /// <summary>
        /// The action points left in the current round. PointCost subtracts from it, or adds back
        /// when passed a negative cost, and BuffSpeedCalc-based resets overwrite it. Each change is
        /// also written into Point's text.
        /// </summary>
        private int pointnum;
        /// <summary>
        /// Assigned only in ResetMatch. PointCost, UpdatePointnum, ResetPoint and NextWave write to
        /// it, so they need ResetMatch to have run once.
        /// </summary>
        private UILabel Point;
        private GameObject nowskill;
        private GameObject matchInfoPanel;
        private GameObject ComboSkill;

        private GameObject AutoFight;
        private GameObject AS1;
        private GameObject AS2;
        private GameObject AS3;
        private GameObject btnSpeedChange;
        
        private UILabel lbTip;
        private UILabel lbTipBoss;
        private UILabel lbTimeLimit;

        /// <summary>
        /// The window the result screen returns to after a win or a loss. It defaults to this
        /// window until SetMatchingData changes it.
        /// </summary>
        private WindowID targetBackWindowId = WindowID.WindowID_Matching;

        #region Matching Setting
        
        /// <summary>
        /// Makes the first-start guide appear at most once for this window instance, however many
        /// times ShowWindow runs.
        /// </summary>
        private bool haveshowguide = false;
        public MatchHeroInfo Hero1Info;
        public MatchHeroInfo Hero2Info;

        #endregion


        TweenAlpha twAlpha;
        TweenAlpha herotwAlpha;

        // Auto Fight
        private int nowskillchoose = 0;

        // Boss
        bool Boss = false;

        // Environment BUFF
        private GameObject EnBUFF;

        /// <summary>
        /// Set while a delayed NextWave call is pending, so that repeated NextWaveReady calls
        /// schedule only one wave change.
        /// </summary>
        private bool NextWaveSig = false;

        private GameObject ResetSkillList;

        /// <summary>
        /// A one-shot flag that adds 20 to the next BuffSpeedCalc result. ShowWindow sets it when
        /// Hero1's Speed equals 5, and BuffSpeedCalc clears it as soon as it uses it.
        /// </summary>
        private bool changePointByAbility = false;

        /// <summary>
        /// When true, BuffSpeedCalc adds offsetNum to the base points. ShowWindow clears it, and
        /// ResetMatch sets it when MatchInfo carries a temporary point bonus.
        /// </summary>
        public bool IsChangePoint
        {
            get { return isChangePoint;}
            set { isChangePoint = value; }
        }

        private bool isChangePoint = false;
        /// <summary>
        /// The point offset stored by UpdatePointnum. It only counts while IsChangePoint is true.
        /// </summary>
        private int offsetNum = 0;

        /// <summary>
        /// Runs once when the window wakes. It sets the window id before the base setup, caches the
        /// fixed widgets, links the battle manager to its fighters, and assigns every button
        /// handler. Handlers are set with "=" on UIEventListener, so each button keeps exactly one
        /// click action.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Matching;
            base.InitWindowOnAwake();

            // Sets the show mode before any lookups. The override calls the base version first.
            InitWindowData();

            btnGuide = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/herowindows/Guide").gameObject;

            twAlpha = GameUtility.FindDeepChild<TweenAlpha>(gameObject, "Center/MatchArea");

            btnWin = GameUtility.FindDeepChild(gameObject, "BtnWin").gameObject;
            btnLose = GameUtility.FindDeepChild(gameObject, "BtnLose").gameObject;

            EnBUFF = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/herowindows/Environment_BUFF").gameObject;

            matchInfoPanel = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Fight/Content 1/SearchInfo").gameObject;

            Heal = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Fight/Content 3/HeroSkill/btnHeal").gameObject;
            HealIcon = GameUtility.FindDeepChild<UISprite>(Heal, "icon");
            Next = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Fight/Content 3/btnNext").gameObject;
            Back = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Fight/Content 3/btnBack").gameObject;
            ResetSkillList = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Fight/Content 3/HeroSkill/ResetSkillList").gameObject;
            SkillList = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Fight/Content 3/SkillChooseArea/SkillList").gameObject;
            HeroSkillChoose = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Fight/Content 3/HeroSkill").gameObject;
            HeroName = GameUtility.FindDeepChild<UILabel>(HeroSkillChoose, "HeroName");
            HeroJob = GameUtility.FindDeepChild<UILabel>(HeroSkillChoose, "HeroJob");

            lbTip = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/MatchArea/mapwindows/Tab/TIP/Label");
            lbTipBoss = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/MatchArea/mapwindows/Tab/TIP/Label_Boss");
            lbTimeLimit = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/MatchArea/mapwindows/Tab/TIP/TimeLimit");

            AutoFight = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Fight/Content 2/AutoFight").gameObject;

            btnSpeedChange = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Tab/TimeSpeed").gameObject;

            // Editor wiring: the prefab's references between the battle manager and the fighters.
            Match match = GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows");
            // The four fighter objects sit under herowindows as OneTeam/TwoTeam and Hero1/Hero2.
            // Match gets this window, both team roots and the background sprite, so it can move
            // and drive the fighters.
            Transform teams = match.transform.Find("herowindows");
            match.uimatching = transform; match.OneTeam = teams.Find("OneTeam"); match.TwoTeam = teams.Find("TwoTeam"); match.map = match.transform.Find("BGSprite");
            // For each of the four fighters, this points MatchHeroInfo at its animation object,
            // gives its MatchAction the Match transform, and clears any target left over from the
            // prefab.
            foreach (string h in new[] { "OneTeam/Hero1", "OneTeam/Hero2", "TwoTeam/Hero1", "TwoTeam/Hero2" })
            {
                teams.Find(h).GetComponent<MatchHeroInfo>().MA = teams.Find(h + "/HeroMo/Animation").gameObject;
                teams.Find(h + "/Action").GetComponent<MatchAction>().Match = match.transform;
                teams.Find(h + "/Action").GetComponent<MatchAction>().Target = null;
            }

            // Opens the same guide box that ShowWindow shows on first start.
            UIEventListener.Get(btnGuide).onClick = a =>{
                UIManager.GetInstance().ShowGuideBox("4");
            };

            // Win and Lose load the city scene first. The result window is shown inside the load
            // callback, so it opens in the new scene, and it gets the outcome plus
            // targetBackWindowId.
            UIEventListener.Get(btnWin).onClick = a =>
            {
                GameMonoHelper.GetInstance().LoadGameScene("City", () =>
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchResult);
                    ((UIMatchResult)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MatchResult)).SetMatchResult(true, targetBackWindowId);
                });
            };
            UIEventListener.Get(btnLose).onClick = a =>
            {
                GameMonoHelper.GetInstance().LoadGameScene("City", () =>
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchResult);
                    ((UIMatchResult)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MatchResult)).SetMatchResult(false, targetBackWindowId);
                });
            };
            // Healing uses up one of MatchInfo's recover charges and only affects the first allied
            // hero. With no charges left it just shows a tip and changes nothing.
            UIEventListener.Get(Heal).onClick = a =>
            {
                if(MatchInfo.Instance.RecoverNum > 0)
                {
                    // The heal amount is 5% of Hero1's max HP for each recover level, converted by
                    // GameUtility.FloatToInt. For example, max HP 120 at level 2 gives 120 × 0.05
                    // × 2 = 12.
                    GameUtility.FindDeepChild<MatchAction>(gameObject, "Center/MatchArea/mapwindows/herowindows/OneTeam/Hero1/Action").Heal(GameUtility.FloatToInt(GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty).GetHeroMaxHp() * 0.05f * MatchInfo.Instance.RecoverLevel));
                    MatchInfo.Instance.RecoverNum--;
                    UpdateRecoverNum();
                }
                else {
                    new ShowTip().showtip("体力回复次数不足");
                }
            };

            // SpeedChange on Match returns the new speed factor, and the label shows it with an
            // "X" prefix.
            UIEventListener.Get(btnSpeedChange).onClick = a =>
            {
                GameUtility.FindDeepChild<UILabel>(btnSpeedChange, "speed").text = "X" + GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").SpeedChange();
            };

            // Commits the round. An empty queue only shows a tip. Otherwise the queued skills
            // become Hero1's action list, a list is built for the second ally, and the round
            // starts.
            UIEventListener.Get(Next).onClick = a =>
            {
                if(SkillList.transform.childCount != 0){
                    MatchAction ma = GameUtility.FindDeepChild<MatchAction>(gameObject, "Center/MatchArea/mapwindows/herowindows/OneTeam/Hero1/Action");
                    // The array is sized to the queue, and each entry's id, name, cost and combo
                    // come from the clone's MatchSkillInfo. Clone order is click order, so the
                    // first clicked skill comes first.
                    ma.sl = new MatchAction.SkillList[SkillList.transform.childCount];
                    for (int i = 0; i < SkillList.transform.childCount; i++)
                    {
                        ma.sl[i].skillid = SkillList.transform.GetChild(i).GetComponent<MatchSkillInfo>().GetSkillID();
                        ma.sl[i].skillname = SkillList.transform.GetChild(i).GetComponent<MatchSkillInfo>().GetSkillName();
                        ma.sl[i].cost = SkillList.transform.GetChild(i).GetComponent<MatchSkillInfo>().GetCost();
                        ma.sl[i].combo = SkillList.transform.GetChild(i).GetComponent<MatchSkillInfo>().GetCombo();
                    }

                    // The second ally's list always starts with skill 10 at cost 15. A random draw
                    // then fills one or two more slots from skills 11 and 12. When only one is
                    // drawn, slot 2 keeps the array's default entry.
                    MatchAction ema = GameUtility.FindDeepChild<MatchAction>(gameObject, "Center/MatchArea/mapwindows/herowindows/OneTeam/Hero2/Action");
                    ema.sl = new MatchAction.SkillList[3];
                    ema.sl[0].skillid = 10;
                    ema.sl[0].skillname = "射击";
                    ema.sl[0].cost = 15;
                    ema.sl[0].combo = 0;
                    // The first draw picks between one extra skill and both extras. The second
                    // draw picks which skill comes first.
                    int eRandomSkillType = NGUITools.RandomRange(1, 2);
                    if (eRandomSkillType == 1)
                    {
                        if (NGUITools.RandomRange(1, 10) <= 5)
                        {
                            ema.sl[1].skillid = 11;
                            ema.sl[1].skillname = "散射";
                            ema.sl[1].cost = 15;
                            ema.sl[1].combo = 1;
                        }
                        else
                        {
                            ema.sl[1].skillid = 12;
                            ema.sl[1].skillname = "闪避";
                            ema.sl[1].cost = 15;
                            ema.sl[1].combo = 2;
                        }
                    }
                    else
                    {
                        if (NGUITools.RandomRange(1, 10) <= 5)
                        {
                            ema.sl[1].skillid = 11;
                            ema.sl[1].skillname = "散射";
                            ema.sl[1].cost = 15;
                            ema.sl[1].combo = 1;
                            ema.sl[2].skillid = 12;
                            ema.sl[2].skillname = "闪避";
                            ema.sl[2].cost = 15;
                            ema.sl[2].combo = 2;
                        }
                        else
                        {
                            ema.sl[1].skillid = 12;
                            ema.sl[1].skillname = "闪避";
                            ema.sl[1].cost = 15;
                            ema.sl[1].combo = 2;
                            ema.sl[2].skillid = 11;
                            ema.sl[2].skillname = "散射";
                            ema.sl[2].cost = 15;
                            ema.sl[2].combo = 1;
                        }
                    }

                    // The round flag on Match starts the round. The choice buttons stay locked
                    // until ResetPoint calls AbleChoose.
                    GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").round = true;
                    DisableChoose();
                }
                else{
                    new ShowTip().showtip("请选择技能");
                }
            };

            // Leaving the battle goes through a confirmation box identified by the key
            // "LeaveMatching" rather than leaving directly.
            UIEventListener.Get(Back).onClick = a =>
            {
                UIManager.GetInstance().ShowConfirmBox("LeaveMatching");
            };

            UIEventListener.Get(ResetSkillList).onClick = a =>
            {
                ResetSkillListAction();
            };
            
        }

        /// <summary>
        /// Empties the skill queue and returns each skill's cost to the pool. PointCost with a
        /// negative amount adds the cost back. For example, 10 points left with queued costs 15 and
        /// 15 ends at 40.
        /// </summary>
        public void ResetSkillListAction()
        {
            while(SkillList.transform.childCount > 0)
            {
                // The check compares pointnum with the negated cost, so it passes whenever
                // pointnum is not below minus the cost. When it passes, the first child is
                // destroyed and the loop moves on to the next one.
                if(PointCost(-1 * SkillList.transform.GetChild(0).GetComponent<MatchSkillInfo>().GetCost()))
                {
                    // DestroyImmediate removes the child right away, so childCount drops inside
                    // this loop. A deferred Destroy would keep GetChild(0) pointing at the same
                    // object on every pass.
                    GameObject.DestroyImmediate(SkillList.transform.GetChild(0).gameObject);
                }
            }
        }

        /// <summary>
        /// Uses the Boss flag from SetBoss to show either the normal tip, filled with the match
        /// name, or the boss tip, whose text is left as it is.
        /// </summary>
        public void UpdateTip()
        {
            if (!Boss)
            {
                lbTip.transform.gameObject.SetActive(true);
                lbTipBoss.transform.gameObject.SetActive(false);

                lbTip.text = MatchInfo.Instance.MatchName;
            } 
            else
            {
                lbTip.transform.gameObject.SetActive(false);
                lbTipBoss.transform.gameObject.SetActive(true);
            }
        }

        public void UpdateBGColor()
        {
        }


        #region 匹配战斗队伍信息更新

        /// <summary>
        /// Builds the allied side. Hero1 comes from the role's chosen match hero and Hero2 is
        /// created from a fresh HeroData with a fixed model. It then labels and wires the three
        /// skill buttons and finishes with UpdateHeroInfo. It runs on every ShowWindow, and because
        /// the click handlers are replaced rather than added, they don't pile up.
        /// </summary>
        public void InitHeroInfo()
        {
            Hero1 = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/herowindows/OneTeam/Hero1").gameObject;
            Hero2 = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/herowindows/OneTeam/Hero2").gameObject;
            GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty).InitHeroInfo(Role.Instance.Heros[Role.Instance.MatchHero1]);
            GameUtility.FindDeepChild<HeroAnimationControl>(Hero1, "HeroMo/cha").InitHero(Role.Instance.Heros[Role.Instance.MatchHero1].HeroIcon);
            // The second ally starts from an empty HeroData. Its name and skills are filled in
            // later by UpdateHeroInfo.
            GameUtility.FindDeepChild<MatchHeroInfo>(Hero2, string.Empty).InitHeroInfo(new Role.HeroData());
            GameUtility.FindDeepChild<HeroAnimationControl>(Hero2, "HeroMo/cha").InitHero("Anna");

            HeroName.text = Role.Instance.Heros[Role.Instance.MatchHero1].HeroName;
            HeroJob.text = Role.Instance.Heros[Role.Instance.MatchHero1].HeroJob;
            // Child buttons are named "1", "2" and "3" under HeroSkill, which matches array
            // indexes 0 to 2.
            HeroSkill = new GameObject[3];
            for (int k = 0; k < 3; k++)
            {
                HeroSkill[k] = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/Fight/Content 3/HeroSkill/" + (k + 1)).gameObject;
            }

            // Each skill button first charges its cost. On success it clones itself into the
            // queue, so a skill can be queued as many times as the points allow.
            UIEventListener.Get(HeroSkill[0]).onClick = a =>
            {
                if (PointCost(HeroSkill[0].GetComponent<MatchSkillInfo>().GetCost()))
                {
                    HeroSkill[0].GetComponent<UISprite>().color = new Color(1f, 1f, 1f);

                    GameObject go;

                    // A new clone starts at the last queued clone's position, or at the grid
                    // origin when the queue is empty. The grid then moves it into its slot.
                    if(SkillList.transform.childCount == 0)
                        go = GameObject.Instantiate(HeroSkill[0], SkillList.transform.position, Quaternion.identity) as GameObject;
                    else
                        go = GameObject.Instantiate(HeroSkill[0], SkillList.transform.GetChild(SkillList.transform.childCount - 1).position, Quaternion.identity) as GameObject;
                    // After reparenting, the clone's scale is reset to 1 and its button is turned
                    // off, so clicking the clone can't queue or charge again. repositionNow makes
                    // the UIGrid lay the children out again.
                    go.transform.parent = SkillList.transform;
                    go.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                    go.transform.localScale = new Vector3(1f, 1f, 1f);
                    go.GetComponent<UIButton>().enabled = false;
                    SkillList.transform.GetComponent<UIGrid>().repositionNow = true;
                }
            };
            UIEventListener.Get(HeroSkill[1]).onClick = a =>
            {
                if (PointCost(HeroSkill[1].GetComponent<MatchSkillInfo>().GetCost()))
                {
                    HeroSkill[1].GetComponent<UISprite>().color = new Color(1f, 1f, 1f);

                    GameObject go;

                    if (SkillList.transform.childCount == 0)
                        go = GameObject.Instantiate(HeroSkill[1], SkillList.transform.position, Quaternion.identity) as GameObject;
                    else
                        go = GameObject.Instantiate(HeroSkill[1], SkillList.transform.GetChild(SkillList.transform.childCount - 1).position, Quaternion.identity) as GameObject;
                    go.transform.parent = SkillList.transform;
                    go.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                    go.transform.localScale = new Vector3(1f, 1f, 1f);
                    go.GetComponent<UIButton>().enabled = false;
                    SkillList.transform.GetComponent<UIGrid>().repositionNow = true;
                }

            };
            UIEventListener.Get(HeroSkill[2]).onClick = a =>
            {
                if (PointCost(HeroSkill[2].GetComponent<MatchSkillInfo>().GetCost()))
                {
                    HeroSkill[2].GetComponent<UISprite>().color = new Color(1f, 1f, 1f);

                    GameObject go;

                    if (SkillList.transform.childCount == 0)
                        go = GameObject.Instantiate(HeroSkill[2], SkillList.transform.position, Quaternion.identity) as GameObject;
                    else
                        go = GameObject.Instantiate(HeroSkill[2], SkillList.transform.GetChild(SkillList.transform.childCount - 1).position, Quaternion.identity) as GameObject;
                    go.transform.parent = SkillList.transform;
                    go.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                    go.transform.localScale = new Vector3(1f, 1f, 1f);
                    go.GetComponent<UIButton>().enabled = false;
                    SkillList.transform.GetComponent<UIGrid>().repositionNow = true;
                }
            };

            // Each button gets the skill id, its combo value from SkillCombo, its slot number 1 to
            // 3, the weapon's special attribute, and Hero1's hero data, which are the values
            // MatchSkillInfo reports as cost, name and combo.
            HeroSkill[0].transform.GetComponent<MatchSkillInfo>().SetSkillInfo(
                Role.Instance.Heros[Role.Instance.MatchHero1].Skill1ID,
                SkillCombo(Role.Instance.Heros[Role.Instance.MatchHero1].Skill1ID),
                1,
                Role.Instance.Heros[Role.Instance.MatchHero1].weapon.SpecialAttriID,
                GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty).GetHero());
            HeroSkill[1].transform.GetComponent<MatchSkillInfo>().SetSkillInfo(
                Role.Instance.Heros[Role.Instance.MatchHero1].Skill2ID,
                SkillCombo(Role.Instance.Heros[Role.Instance.MatchHero1].Skill2ID),
                2,
                Role.Instance.Heros[Role.Instance.MatchHero1].weapon.SpecialAttriID,
                GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty).GetHero());
            HeroSkill[2].transform.GetComponent<MatchSkillInfo>().SetSkillInfo(
                Role.Instance.Heros[Role.Instance.MatchHero1].Skill3ID,
                SkillCombo(Role.Instance.Heros[Role.Instance.MatchHero1].Skill3ID),
                3,
                Role.Instance.Heros[Role.Instance.MatchHero1].weapon.SpecialAttriID,
                GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty).GetHero());

            UpdateHeroInfo();
        }

        /// <summary>
        /// Shows or hides each ally from the role's match hero index, where -1 means none. It loads
        /// icon, name, HP and skill ids. Hero1's skill ids also go to the auto-fight chooser
        /// through UpdateSkillChoose.
        /// </summary>
        public void UpdateHeroInfo()
        {
            if (Role.Instance.MatchHero1 != -1)
            {
                Hero1.SetActive(true);
                GameUtility.FindDeepChild<UISprite>(Hero1, "Img_head").spriteName = Role.Instance.Heros[Role.Instance.MatchHero1].HeroIcon;
                GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty).SetHeroName(Role.Instance.Heros[Role.Instance.MatchHero1].HeroName);
                CheckHeroHP("Hero1");

                // Exactly three ids are passed, in slot order. UpdateSkillChoose reads indexes 0
                // to 2.
                int[] Skillids = { Role.Instance.Heros[Role.Instance.MatchHero1].Skill1ID, Role.Instance.Heros[Role.Instance.MatchHero1].Skill2ID, Role.Instance.Heros[Role.Instance.MatchHero1].Skill3ID };
                GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty).SetHeroSkill(Skillids);
                UpdateSkillChoose(Skillids);
            }
            else
                Hero1.SetActive(false);


            Role.Instance.MatchHero2 = 0; // test

            if (Role.Instance.MatchHero2 != -1)
            {
                Hero2.SetActive(true);
                GameUtility.FindDeepChild<UISprite>(Hero2, "Img_head").spriteName = "Anna";
                GameUtility.FindDeepChild<MatchHeroInfo>(Hero2, string.Empty).SetHeroName(Role.Instance.Heros[Role.Instance.MatchHero2].HeroName);
                CheckHeroHP("Hero2");

                int[] Skillids = { Role.Instance.Heros[Role.Instance.MatchHero2].Skill1ID, Role.Instance.Heros[Role.Instance.MatchHero2].Skill2ID, Role.Instance.Heros[Role.Instance.MatchHero2].Skill3ID };
                GameUtility.FindDeepChild<MatchHeroInfo>(Hero2, string.Empty).SetHeroSkill(Skillids);
            }
            else
                Hero2.SetActive(false);
        }

        /// <summary>
        /// Sets an ally's max and current HP, either from values saved in PlayerPrefs or as a fresh
        /// full-health start. Any name other than "Hero1" or "Hero2" changes nothing.
        /// </summary>
        public void CheckHeroHP(string heroname)
        {
            // These locals shadow the public fields of the same name, which this method leaves
            // untouched.
            MatchHeroInfo Hero1Info = GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty);
            MatchHeroInfo Hero2Info = GameUtility.FindDeepChild<MatchHeroInfo>(Hero2, string.Empty);
            if (heroname == "Hero1")
            {
                if (PlayerPrefs.HasKey("Hero1MaxHP"))
                {
                    int weaponHP = 0;
                    // Only a weapon whose third attribute id is 4 adds HP: the base value plus a
                    // growth value for each level above 1. For example, base 10, growth 2 at level
                    // 3 gives 10 + 2 × 2 = 14.
                    if (Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri3ID == 4)
                    {
                        weaponHP = (int)(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri3ValueS + (Role.Instance.Heros[Role.Instance.MatchHero1].weapon.WeaponLevel - 1) * Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri3ValueG);
                    }

                    // If the weapon bonus differs from the one cached in the field, the saved max
                    // HP is replaced by 100 plus the new bonus. The saved current HP is still
                    // loaded. The field starts at 0, so any nonzero bonus takes this path on the
                    // first call.
                    if (this.weaponHP != weaponHP)
                    {
                        this.weaponHP = weaponHP;
                        Hero1Info.SetHeroMaxHp(100 + this.weaponHP);
                    }
                    else
                    {
                        Hero1Info.SetHeroMaxHp(PlayerPrefs.GetInt("Hero1MaxHP"));
                    }

                    Hero1Info.SetHeroHp(PlayerPrefs.GetInt("Hero1HP"));
                }
                else
                {
                    // With nothing saved, Hero1 starts at full health, 100 plus the weapon bonus,
                    // and the bonus is cached for the next comparison.
                    int weaponHP = 0;
                    if (Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri3ID == 4)
                    {
                        weaponHP = (int)(Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri3ValueS + (Role.Instance.Heros[Role.Instance.MatchHero1].weapon.WeaponLevel - 1) * Role.Instance.Heros[Role.Instance.MatchHero1].weapon.Attri3ValueG);
                    }

                    this.weaponHP = weaponHP;
                    int HealthyHP = 100 + this.weaponHP;
                    Hero1Info.SetHeroMaxHp(HealthyHP);
                    Hero1Info.SetHeroHp(HealthyHP);
                }
            }
            else if (heroname == "Hero2")
            {
                if (PlayerPrefs.HasKey("Hero2MaxHP"))
                {
                    Hero2Info.SetHeroMaxHp(PlayerPrefs.GetInt("Hero2MaxHP"));
                    Hero2Info.SetHeroHp(PlayerPrefs.GetInt("Hero2HP"));
                }
                else
                {
                    // With nothing saved, the second ally starts at a random full health value
                    // drawn by NGUITools.RandomRange(100, 110).
                    int HealthyHP = NGUITools.RandomRange(100, 110);
                    Hero2Info.SetHeroMaxHp(HealthyHP);
                    Hero2Info.SetHeroHp(HealthyHP);
                }
            }

        }

        /// <summary>
        /// The weapon HP bonus from the last CheckHeroHP call. It is used to notice a changed
        /// weapon when saved HP is restored.
        /// </summary>
        private int weaponHP = 0;

        /// <summary>
        /// Caches both enemy slots, resets them to empty HeroData, and then fills them through
        /// UpdateEnemyInfo.
        /// </summary>
        public void InitEnemyInfo()
        {
            EHero1 = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/herowindows/TwoTeam/Hero1").gameObject;
            EHero2 = GameUtility.FindDeepChild(gameObject, "Center/MatchArea/mapwindows/herowindows/TwoTeam/Hero2").gameObject;
            GameUtility.FindDeepChild<MatchHeroInfo>(EHero1, string.Empty).InitHeroInfo(new Role.HeroData());
            GameUtility.FindDeepChild<MatchHeroInfo>(EHero2, string.Empty).InitHeroInfo(new Role.HeroData());

            UpdateEnemyInfo();
        }

        /// <summary>
        /// Builds the enemies' action lists and HP from MatchInfo. Infos[0] picks enemy 1's plan,
        /// Infos[1] picks one of its skills, and Infos[2] picks its HP. Nothing happens while Infos
        /// is null.
        /// </summary>
        public void UpdateEnemyInfo()
        {
            if (MatchInfo.Instance.Infos == null)
                return;

            MatchAction ema1 = GameUtility.FindDeepChild<MatchAction>(gameObject, "Center/MatchArea/mapwindows/herowindows/TwoTeam/Hero1/Action");
            MatchAction ema2 = GameUtility.FindDeepChild<MatchAction>(gameObject, "Center/MatchArea/mapwindows/herowindows/TwoTeam/Hero2/Action");

            #region 战斗预谋
            // Plan 1 is skill 0 at 30 and then the Infos[1] skill at 20. If Infos[1] is neither 4
            // nor 5, that slot keeps its default entry, and slot 2 always does.
            if (MatchInfo.Instance.Infos[0].InfoID == 1)
            {
                // A new three-slot array replaces any earlier list on each call. If Infos[0] is
                // not 1, 2 or 3, enemy 1 keeps the list it already had.
                ema1.sl = new MatchAction.SkillList[3];
                {
                    ema1.sl[0].skillid = 0;
                    ema1.sl[0].cost = 30;
                }
                
                if (MatchInfo.Instance.Infos[1].InfoID == 4)
                {
                    ema1.sl[1].skillid = 2;
                    ema1.sl[1].cost = 20;
                }
                else if (MatchInfo.Instance.Infos[1].InfoID == 5)
                {
                    ema1.sl[1].skillid = 3;
                    ema1.sl[1].cost = 20;
                }
            }
            else if (MatchInfo.Instance.Infos[0].InfoID == 2)
            {
                // Plan 2 is skill -1 at 20, skill 0 at 30, and then the Infos[1] skill at 20 in
                // the last slot.
                ema1.sl = new MatchAction.SkillList[3];
                {
                    ema1.sl[0].skillid = -1;
                    ema1.sl[0].cost = 20;
                    ema1.sl[1].skillid = 0;
                    ema1.sl[1].cost = 30;
                }

                if (MatchInfo.Instance.Infos[1].InfoID == 4)
                {
                    ema1.sl[2].skillid = 2;
                    ema1.sl[2].cost = 20;
                }
                else if (MatchInfo.Instance.Infos[1].InfoID == 5)
                {
                    ema1.sl[2].skillid = 3;
                    ema1.sl[2].cost = 20;
                }
            }

            else if (MatchInfo.Instance.Infos[0].InfoID == 3)
            {
                // Plan 3 is skill -1 at 40, then the Infos[1] skill (6 maps to -1), and always
                // skill 0 at 30 last.
                ema1.sl = new MatchAction.SkillList[3];
                {
                    ema1.sl[0].skillid = -1;
                    ema1.sl[0].cost = 40;
                }

                if (MatchInfo.Instance.Infos[1].InfoID == 4)
                {
                    ema1.sl[1].skillid = 2;
                    ema1.sl[1].cost = 20;
                }
                else if (MatchInfo.Instance.Infos[1].InfoID == 5)
                {
                    ema1.sl[1].skillid = 3;
                    ema1.sl[1].cost = 20;
                }
                else if (MatchInfo.Instance.Infos[1].InfoID == 6)
                {
                    ema1.sl[1].skillid = -1;
                    ema1.sl[1].cost = 20;
                }

                ema1.sl[2].skillid = 0;
                ema1.sl[2].cost = 30;
            }
            #endregion

            #region 二队动作
            // The second enemy only gets a new list while its object is active. Otherwise its old
            // list stays.
            if (ema2.gameObject.activeSelf)
            {
                // r0 is the list length and r1 is the 1-based slot that gets skill 0 at cost 30.
                // Because a single r1 is drawn, at most one slot can hold it.
                int r0 = NGUITools.RandomRange(1, 3);
                int r1 = NGUITools.RandomRange(1, r0);
                ema2.sl = new MatchAction.SkillList[r0];
                for (int r2 = 0; r2 < r0; r2++)
                {
                    // Every other slot draws 1 to 10: up to 2 gives skill -1 at 30, 3 to 7 gives
                    // skill 3 at 30, and 8 to 10 gives skill 2 at 40.
                    int eRandomSkillType = NGUITools.RandomRange(1, 10);
                    if (r1 == r2 + 1)
                    {
                        ema2.sl[r2].skillid = 0;
                        ema2.sl[r2].cost = 30;
                    }
                    else
                    {
                        if (eRandomSkillType <= 2)
                        {
                            ema2.sl[r2].skillid = -1;
                            ema2.sl[r2].cost = 30;
                        }
                        else if (eRandomSkillType >= 3 && eRandomSkillType <= 7)
                        {
                            ema2.sl[r2].skillid = 3;
                            ema2.sl[r2].cost = 30;
                        }
                        else if (eRandomSkillType >= 8 && eRandomSkillType <= 10)
                        {
                            ema2.sl[r2].skillid = 2;
                            ema2.sl[r2].cost = 40;
                        }
                    }
                }
            }

            #endregion


            GameUtility.FindDeepChild<UISprite>(EHero1, "Img_head").spriteName = MatchInfo.Instance.Enemy[0].EnemyIcon;
            GameUtility.FindDeepChild<MatchHeroInfo>(EHero1, string.Empty).SetHeroName(MatchInfo.Instance.Enemy[0].EnemyName);

            int enemyMaxHP = 0;
            // Infos[2] ids 7, 8 and 9 give 110, 80 and 100 HP. Any other id leaves the HP at 0.
            if (MatchInfo.Instance.Infos[2].InfoID == 7)
            {
                enemyMaxHP = 110;
            }
            else if (MatchInfo.Instance.Infos[2].InfoID == 8)
            {
                enemyMaxHP = 80;
            }
            else if (MatchInfo.Instance.Infos[2].InfoID == 9)
            {
                enemyMaxHP = 100;
            }

            // This one enemy name overrides the HP with 120 plus 5 per level of Hero1's weapon,
            // and sets the enemy's type to 2. For example, weapon level 4 gives 140.
            if (MatchInfo.Instance.Enemy[0].EnemyName == "灰狼王")
            {
                enemyMaxHP = 120 + Role.Instance.Heros[Role.Instance.MatchHero1].weapon.WeaponLevel * 5;
                MatchInfo.Instance.Enemy[0].EnemyType = 2;
            }
            

            GameUtility.FindDeepChild<MatchHeroInfo>(EHero1, string.Empty).SetHeroMaxHp(enemyMaxHP);
            GameUtility.FindDeepChild<MatchHeroInfo>(EHero1, string.Empty).SetHeroHp(enemyMaxHP);
            GameUtility.FindDeepChild<MatchHeroInfo>(EHero1, string.Empty).UpdateHeroInfo();

            // A second enemy is set up only when exactly two are listed. Its HP is enemy 1's HP
            // plus an int from UnityEngine.Random.Range(-20, 50), whose upper bound is exclusive.
            // From 100, that gives 80 to 149.
            if (MatchInfo.Instance.Enemy.Length == 2)
            {
                GameUtility.FindDeepChild<UISprite>(EHero2, "Img_head").spriteName = MatchInfo.Instance.Enemy[1].EnemyIcon;
                GameUtility.FindDeepChild<MatchHeroInfo>(EHero2, string.Empty).SetHeroName(MatchInfo.Instance.Enemy[1].EnemyName);
                int enemymh = UnityEngine.Random.Range(-20, 50) + enemyMaxHP; 
                GameUtility.FindDeepChild<MatchHeroInfo>(EHero2, string.Empty).SetHeroMaxHp(enemymh);
                GameUtility.FindDeepChild<MatchHeroInfo>(EHero2, string.Empty).SetHeroHp(enemymh);
                GameUtility.FindDeepChild<MatchHeroInfo>(EHero2, string.Empty).UpdateHeroInfo();
            }
        }

        /// <summary>
        /// The heal icon sprite name is "herb" plus the recover level, and the label reads
        /// remaining/maximum, for example "2/3".
        /// </summary>
        public void UpdateRecoverNum()
        {
            HealIcon.spriteName = "herb" + MatchInfo.Instance.RecoverLevel;
            GameUtility.FindDeepChild<UILabel>(Heal, "recovernum").text = MatchInfo.Instance.RecoverNum + "/" + MatchInfo.Instance.MaxRecoverNum;
        }

        #endregion


        #region AutoFight
        /// <summary>
        /// Runs on every ShowWindow. It closes the skill chooser, binds the three auto-skill slots
        /// so each opens the chooser for its own number, and then binds the chooser buttons.
        /// </summary>
        public void InitAutoFight()
        {

            HideSkillChoose();

            AS1 = GameUtility.FindDeepChild(AutoFight, "AutoSkill/1").gameObject;
            AS2 = GameUtility.FindDeepChild(AutoFight, "AutoSkill/2").gameObject;
            AS3 = GameUtility.FindDeepChild(AutoFight, "AutoSkill/3").gameObject;
            UIEventListener.Get(AS1).onClick = a =>
            {
                ShowSkillChoose(1);
            };
            UIEventListener.Get(AS2).onClick = a =>
            {
                ShowSkillChoose(2);
            };
            UIEventListener.Get(AS3).onClick = a =>
            {
                ShowSkillChoose(3);
            };

            InitSkillChoose();
        }

        /// <summary>
        /// The three chooser buttons and the delete button all act on the slot stored in
        /// nowskillchoose by the last ShowSkillChoose call. They then close the chooser.
        /// </summary>
        public void InitSkillChoose()
        {
            GameObject SC1 = GameUtility.FindDeepChild(AutoFight, "SkillChoose/skill1").gameObject;
            UIEventListener.Get(SC1).onClick = a =>
            {
                // Shows the slot's icon, copies the chosen skill's sprite into it, and records the
                // chosen SkillID in MatchAutoFight under the same slot number.
                GameUtility.FindDeepChild(AutoFight, "AutoSkill/" + nowskillchoose + "/skillicon").gameObject.SetActive(true);
                GameUtility.FindDeepChild<UISprite>(AutoFight, "AutoSkill/" + nowskillchoose + "/skillicon").spriteName = GameUtility.FindDeepChild<UISprite>(AutoFight, "SkillChoose/skill1/skillicon").spriteName;
                GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).SetSkillList(GameUtility.FindDeepChild<SkillID>(AutoFight, "SkillChoose/skill1").GetSkillID(), nowskillchoose);
                HideSkillChoose();
            };
            GameObject SC2 = GameUtility.FindDeepChild(AutoFight, "SkillChoose/skill2").gameObject;
            UIEventListener.Get(SC2).onClick = a =>
            {
                GameUtility.FindDeepChild(AutoFight, "AutoSkill/" + nowskillchoose + "/skillicon").gameObject.SetActive(true);
                GameUtility.FindDeepChild<UISprite>(AutoFight, "AutoSkill/" + nowskillchoose + "/skillicon").spriteName = GameUtility.FindDeepChild<UISprite>(AutoFight, "SkillChoose/skill2/skillicon").spriteName;
                GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).SetSkillList(GameUtility.FindDeepChild<SkillID>(AutoFight, "SkillChoose/skill2").GetSkillID(), nowskillchoose);
                HideSkillChoose();
            };
            GameObject SC3 = GameUtility.FindDeepChild(AutoFight, "SkillChoose/skill3").gameObject;
            UIEventListener.Get(SC3).onClick = a =>
            {
                GameUtility.FindDeepChild(AutoFight, "AutoSkill/" + nowskillchoose + "/skillicon").gameObject.SetActive(true);
                GameUtility.FindDeepChild<UISprite>(AutoFight, "AutoSkill/" + nowskillchoose + "/skillicon").spriteName = GameUtility.FindDeepChild<UISprite>(AutoFight, "SkillChoose/skill3/skillicon").spriteName;
                GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).SetSkillList(GameUtility.FindDeepChild<SkillID>(AutoFight, "SkillChoose/skill3").GetSkillID(), nowskillchoose);
                HideSkillChoose();
            };
            // Delete stores skill id 0 in the slot, which the setting button treats as empty, and
            // hides the slot icon.
            GameObject SCD = GameUtility.FindDeepChild(AutoFight, "SkillChoose/delete").gameObject;
            UIEventListener.Get(SCD).onClick = a =>
            {
                GameUtility.FindDeepChild(AutoFight, "AutoSkill/" + nowskillchoose + "/skillicon").gameObject.SetActive(false);
                GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).SetSkillList(0, nowskillchoose);
                HideSkillChoose();
            };

            // Toggles auto fight. It refuses when all three slots hold 0. Otherwise it calls
            // ResetPoint first, so Hero1's list is rebuilt from the plan, and then flips
            // Match.AutoFight.
            GameObject ASETTING = GameUtility.FindDeepChild(AutoFight, "AutoSkill/setting").gameObject;
            UIEventListener.Get(ASETTING).onClick = a =>
            {
                if (GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).GetSkillList()[0] == 0
                    && GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).GetSkillList()[1] == 0
                    && GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).GetSkillList()[2] == 0)
                {
                    new ShowTip().showtip("请选择技能");
                }
                else
                {

                    ResetPoint();
                    // Turning auto fight off gives manual control back by setting round, restores
                    // the label and stops the dot animation. Turning it on clears round and starts
                    // the animation.
                    if (GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").AutoFight)
                    {
                        GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").AutoFight = false;
                        GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").round = true;
                        GameUtility.FindDeepChild<UILabel>(AutoFight, "AutoSkill/setting/lb").text = "开始自动战斗";
                        StopCoroutine("StartAutoFight");
                    }
                    else
                    {
                        GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").AutoFight = true;
                        GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").round = false;
                        // The coroutine is started by name, which lets the StopCoroutine call with
                        // the same name above stop it.
                        StartCoroutine("StartAutoFight");
                    }
                    HideSkillChoose();
                }
            };
        }

        /// <summary>
        /// Expects at least three ids. Each chooser button gets the sprite "Skill_ID_" plus its id,
        /// and its SkillID component is given that id, which a chooser click later records in the
        /// slot.
        /// </summary>
        public void UpdateSkillChoose(int[] heroskill)
        {
            GameUtility.FindDeepChild<UISprite>(AutoFight, "SkillChoose/skill1/skillicon").spriteName = "Skill_ID_" + heroskill[0];
            GameUtility.FindDeepChild<UISprite>(AutoFight, "SkillChoose/skill2/skillicon").spriteName = "Skill_ID_" + heroskill[1];
            GameUtility.FindDeepChild<UISprite>(AutoFight, "SkillChoose/skill3/skillicon").spriteName = "Skill_ID_" + heroskill[2];
            GameUtility.FindDeepChild<SkillID>(AutoFight, "SkillChoose/skill1").SetSkillID(heroskill[0]);
            GameUtility.FindDeepChild<SkillID>(AutoFight, "SkillChoose/skill2").SetSkillID(heroskill[1]);
            GameUtility.FindDeepChild<SkillID>(AutoFight, "SkillChoose/skill3").SetSkillID(heroskill[2]);
        }

        /// <summary>
        /// Remembers which auto slot (1 to 3) the next chooser click will fill.
        /// </summary>
        public void ShowSkillChoose(int ASID)
        {
            GameUtility.FindDeepChild(AutoFight, "SkillChoose").gameObject.SetActive(true);
            nowskillchoose = ASID;
        }

        public void HideSkillChoose()
        {
            GameUtility.FindDeepChild(AutoFight, "SkillChoose").gameObject.SetActive(false);
        }

        #endregion

        #region UIWindow
        /// <summary>
        /// NoNeedBack tells the window manager this window is not put on its back-navigation path.
        /// </summary>
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.NoNeedBack;
        }

        /// <summary>
        /// Runs every time the battle opens. The order matters: InitHeroInfo and InitEnemyInfo
        /// assign the hero references that later steps read, InitAutoFight assigns the auto-fight
        /// slots, and ResetMatch comes last so it sees the flags cleared and set just above it.
        /// </summary>
        public override void ShowWindow()
        {
            new ShowTip().showtip("战斗开始");

            InitHeroInfo();
            EnvironmentBUFF();
            InitEnemyInfo();
            UpdateTip();

            UpdateRecoverNum();

            InitAutoFight();
            UIManager.GetInstance().SoundChange("BGM_Battle");
            NGUITools.SetActive(gameObject, true);
            // The guide opens automatically only on a first game start, and only once for this
            // window instance.
            if (GameSetting.Instance.FirstStart == true && haveshowguide == false)
            {
                UIManager.GetInstance().ShowGuideBox("4");
                haveshowguide = true;
            }
            GetMatchInfo();
            // IsLock stays set until the fade-in finishes, and the animation's callback releases
            // it.
            IsLock = true;
            EnterAnimation(() =>
            {
                IsLock = false;
            });
            // Clears the icons of auto slots 1 to 3 and the plan in MatchAutoFight, so each battle
            // starts without auto skills.
            for (int i = 1; i < 4; i++)
            {
                GameUtility.FindDeepChild(gameObject, "AutoSkill/" + i + "/skillicon").gameObject.SetActive(false);
            }

            GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).InitSkillList();
            GameUtility.FindDeepChild<UILabel>(gameObject, "AutoSkill/setting/lb").text = "开始自动战斗";
            HideSkillChoose();

            SetEBUFFShow("Attack", false, 0f);
            SetEBUFFShow("Speed", false, 0f);
            GameUtility.FindDeepChild<MatchAction>(gameObject, "OneTeam/Hero1/Action").IsChangeDamage = false;
            GameUtility.FindDeepChild<MatchAction>(gameObject, "OneTeam/Hero2/Action").IsChangeDamage = false;
            IsChangePoint = false;
            GameUtility.FindDeepChild(gameObject, "Tab/timebar/SignPanel/SignPoint1").gameObject.SetActive(false);
            GameUtility.FindDeepChild(gameObject, "Tab/timebar/SignPanel/SignPoint2").gameObject.SetActive(false);

            // A Speed value of exactly 5 on Hero1 gives the one-shot +20 that the BuffSpeedCalc
            // call in ResetMatch uses.
            if (Hero1.GetComponent<MatchHeroInfo>().GetHero().Speed == 5)
                changePointByAbility = true;
            LocalAddHeroHealthy.Instance.IsMatching = true;
            ResetMatch();
        }

        /// <summary>
        /// Locks the window, plays the fade-out, and only then deactivates the object and runs
        /// onComplete, if one was given.
        /// </summary>
        public override void HideWindow(Action onComplete)
        {
            IsLock = true;
            QuitAnimation(() =>
            {
                NGUITools.SetActive(this.gameObject, false);
                if (onComplete != null)
                    onComplete();
            });
        }

        ///
        /// Enter animation.
        ///
        public void EnterAnimation(EventDelegate.Callback callBack)
        {
            // EventDelegate.Set replaces any earlier onFinished handlers, so only the latest
            // callback runs when the tween ends.
            twAlpha.PlayForward();
            EventDelegate.Set(twAlpha.onFinished, callBack);
        }

        ///
        /// Quit animation.
        ///
        public void QuitAnimation(EventDelegate.Callback callBack)
        {
            // The map's alpha is switched back before the fade-out. ResetMatch switches it the
            // other way when a battle starts.
            GameUtility.FindDeepChild<MatchMap>(gameObject, "mapwindows/BGSprite").SetAlpha(true);
            twAlpha.PlayReverse();
            EventDelegate.Set(twAlpha.onFinished, callBack);
        }
        #endregion

        /// <summary>
        /// Called by the opener to choose where the result screen returns after this battle.
        /// </summary>
        public void SetMatchingData(WindowID backWindowId)
        {
            targetBackWindowId = backWindowId;
        }

        /// <summary>
        /// Shows the wave tip and schedules NextWave 1.5 seconds later. Calls made while one is
        /// pending are ignored.
        /// </summary>
        public void NextWaveReady()
        {
            if(!NextWaveSig)
            {
                new ShowTip().showtip("下一波来袭！！！");
                NextWaveSig = true;
                Invoke("NextWave", 1.5f);
            }
        }

        /// <summary>
        /// Loads the next wave without resetting the allies. It shows or hides the second enemy
        /// from MatchInfo's enemy count, refreshes both enemies, recomputes points from
        /// BuffSpeedCalc, resets the round count and raises the wave number by one.
        /// </summary>
        public void NextWave()
        {
            NextWaveSig = false;

            if (MatchInfo.Instance.Enemy.Length == 1)
            {
                EHero2.SetActive(false);
            }
            else
            {
                EHero2.SetActive(true);
            }

            UpdateEnemyInfo();
            GetMatchInfo();
            UpdateTip();
            UpdateBGColor();
            GameUtility.FindDeepChild<MatchHeroInfo>(EHero1, string.Empty).ResetHeroInfo();
            GameUtility.FindDeepChild<MatchHeroInfo>(EHero2, string.Empty).ResetHeroInfo();

            pointnum = BuffSpeedCalc();
            Point.text = pointnum.ToString();

            GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").RoundNum = 0;
            GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").WaveNum++;
        }

        /// <summary>
        /// Prepares a whole battle. It sets the time limit, layout, heroes, enemies and points,
        /// restarts the round and wave counters, applies temporary buffs, and loads the map sprite.
        /// It assigns the Point label before anything writes to it.
        /// </summary>
        public void ResetMatch()
        {
            // Match type 4 runs with a 60-second limit shown in lbTimeLimit. Every other type
            // closes the timer and hides its label.
            if (MatchInfo.Instance.MatchType == 4)
            {
                lbTimeLimit.gameObject.SetActive(true);
                GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").TimeLimitStart(lbTimeLimit, 60);
            }
            else
            {
                lbTimeLimit.gameObject.SetActive(false);
                GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").TimeLimitClose();
            }
            UpdateHeroInfo();
            EnvironmentBUFF();

            // A single-enemy layout is used for match type 0, for an enemy 1 of type 3, or when
            // only one enemy is listed. It lowers enemy 1's model to y -200 and hides enemy 2.
            // Otherwise the model sits at -115 and enemy 2 is shown.
            if (MatchInfo.Instance.MatchType == 0
                || MatchInfo.Instance.Enemy[0].EnemyType == 3
                || MatchInfo.Instance.Enemy.Length == 1)
            {
                Transform htran = GameUtility.FindDeepChild(EHero1, "HeroMo");
                htran.localPosition = new Vector3(htran.localPosition.x, -200, htran.localPosition.z);
                EHero2.SetActive(false);
            }
            else
            {
                Transform htran = GameUtility.FindDeepChild(EHero1, "HeroMo");
                htran.localPosition = new Vector3(htran.localPosition.x, -115, htran.localPosition.z);
                EHero2.SetActive(true);
            }
            UpdateEnemyInfo();
            GetMatchInfo();
            UpdateTip();
            UpdateBGColor();
            GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty).ResetHeroInfo();
            GameUtility.FindDeepChild<MatchHeroInfo>(Hero2, string.Empty).ResetHeroInfo();
            GameUtility.FindDeepChild<MatchHeroInfo>(EHero1, string.Empty).ResetHeroInfo();
            GameUtility.FindDeepChild<MatchHeroInfo>(EHero2, string.Empty).ResetHeroInfo();

            // Points are computed before the Point label is looked up, and the label is then
            // filled with that value.
            pointnum = BuffSpeedCalc();
            Point = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/MatchArea/mapwindows/Fight/Content 3/Point");
            Point.text = pointnum.ToString();

            GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").RoundNum = 0;
            GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").WaveNum = 1;

            // Each temporary bonus in MatchInfo counts only when nonzero. The HP bonus goes to
            // both allies, the damage bonus turns on IsChangeDamage and is shown as a percentage,
            // and the point bonus goes through UpdatePointnum and is shown as a plain number.
            if (MatchInfo.Instance.TemporaryHP != 0)
            {
                GameUtility.FindDeepChild<MatchHeroInfo>(gameObject, "OneTeam/Hero1").UpdateHeroHP(MatchInfo.Instance.TemporaryHP);
                GameUtility.FindDeepChild<MatchHeroInfo>(gameObject, "OneTeam/Hero2").UpdateHeroHP(MatchInfo.Instance.TemporaryHP);
            }

            if (MatchInfo.Instance.TemporaryAtDamage != 0)
            {
                GameUtility.FindDeepChild<MatchAction>(gameObject, "OneTeam/Hero1/Action").IsChangeDamage = true;
                GameUtility.FindDeepChild<MatchAction>(gameObject, "OneTeam/Hero1/Action").UpdateAttackDamage(MatchInfo.Instance.TemporaryAtDamage);
                GameUtility.FindDeepChild<MatchAction>(gameObject, "OneTeam/Hero2/Action").IsChangeDamage = true;
                GameUtility.FindDeepChild<MatchAction>(gameObject, "OneTeam/Hero2/Action").UpdateAttackDamage(MatchInfo.Instance.TemporaryAtDamage);
                SetEBUFFShow("Attack", true, MatchInfo.Instance.TemporaryAtDamage);
            }

            if (MatchInfo.Instance.TemporaryPointnum != 0)
            {
                IsChangePoint = true;
                UpdatePointnum(MatchInfo.Instance.TemporaryPointnum);
                SetEBUFFShow("Speed", true, MatchInfo.Instance.TemporaryPointnum);
            }

            // Both background layers get the map sprite of the UITrain clone found under this
            // window's parent. SetAlpha(false) is the opposite of the call in QuitAnimation.
            MatchMap mmap = GameUtility.FindDeepChild<MatchMap>(gameObject, "BGSprite");
            SpriteRenderer s0 = mmap.map1Sprite;
            SpriteRenderer s1 = mmap.map2Sprite;
            mmap.SetAlpha(false);
            var sprite = GameUtility.FindDeepChild<UITrain>(this.transform.parent.gameObject,"UITrain(Clone)").MapSprite;

            s0.sprite = sprite;
            s1.sprite = sprite;

            GameUtility.FindDeepChild<MatchAction>(gameObject, "OneTeam/Hero1/Action").HideTargetChoose();
        }

        /// <summary>
        /// Starting points are 40 plus Hero1's ActionAdd, plus offsetNum while IsChangePoint is
        /// set, plus a one-time 20. For example, ActionAdd 5, offset 10 and the ability bonus give
        /// 75, and the next call without the bonus gives 55.
        /// </summary>
        public int BuffSpeedCalc()
        {
            int BuffSpeed = 40;
            BuffSpeed += GameUtility.FindDeepChild<MatchHeroInfo>(Hero1, string.Empty).GetHero().ActionAdd;
            if (IsChangePoint)
            {
                BuffSpeed += offsetNum;
            }

            // The ability bonus is cleared as soon as it is used, so only the first call after
            // ShowWindow includes it.
            if(changePointByAbility)
            {
                BuffSpeed += 20;
                changePointByAbility = false;
            }

            return BuffSpeed;
        }

        /// <summary>
        /// Stores the offset and recomputes the whole point total instead of adding to the current
        /// value, so any points already spent in the round are restored.
        /// </summary>
        public void UpdatePointnum(int num)
        {
            offsetNum = num;
            pointnum = BuffSpeedCalc();
            Point.text = pointnum.ToString();
        }

        /// <summary>
        /// Environment type 1 shows Attack and Defence at 10%. Any type other than 1, 2 or 3 hides
        /// and clears Attack, Defence and Speed.
        /// </summary>
        private void EnvironmentBUFF()
        {
            if(MatchInfo.Instance.MatchEnvironmentBUFF == 1)
            {
                GameUtility.FindDeepChild(EnBUFF, "Attack").gameObject.SetActive(true);
                GameUtility.FindDeepChild<UILabel>(EnBUFF, "Attack/lb").text = "10%";
                GameUtility.FindDeepChild(EnBUFF, "Defence").gameObject.SetActive(true);
                GameUtility.FindDeepChild<UILabel>(EnBUFF, "Defence/lb").text = "10%";
            }
            else if (MatchInfo.Instance.MatchEnvironmentBUFF == 2 || MatchInfo.Instance.MatchEnvironmentBUFF == 3)
            {

            }
            else
            {
                GameUtility.FindDeepChild(EnBUFF, "Attack").gameObject.SetActive(false);
                GameUtility.FindDeepChild<UILabel>(EnBUFF, "Attack/lb").text = string.Empty;
                GameUtility.FindDeepChild(EnBUFF, "Defence").gameObject.SetActive(false);
                GameUtility.FindDeepChild<UILabel>(EnBUFF, "Defence/lb").text = string.Empty;
                GameUtility.FindDeepChild(EnBUFF, "Speed").gameObject.SetActive(false);
                GameUtility.FindDeepChild<UILabel>(EnBUFF, "Speed/lb").text = string.Empty;
            }
        }

        private void UpdateEnvironmentBUFF(float dis)
        {
            if(dis <= 100)
            {
                MatchInfo.Instance.EnvironmentDamage = 0.1f;
                MatchInfo.Instance.EnvironmentDefence = 0.1f;
            }
            else if(dis <= 500)
            {

            }
        }


        /// <summary>
        /// Shows or hides one environment buff row. Attack and Defence take a fraction and display
        /// it as a percent: 0.25 shows "+25%" and -0.2 shows "-20%". Speed shows the number itself,
        /// such as "+10". Other names change nothing.
        /// </summary>
        public void SetEBUFFShow(string buffname, bool isShow ,float num)
        {
            UILabel Atk = GameUtility.FindDeepChild<UILabel>(EnBUFF, "Attack/lb");
            UILabel Def = GameUtility.FindDeepChild<UILabel>(EnBUFF, "Defence/lb");
            UILabel Spd = GameUtility.FindDeepChild<UILabel>(EnBUFF, "Speed/lb");

            if (buffname == "Attack")
            {
                GameUtility.FindDeepChild(EnBUFF, "Attack").gameObject.SetActive(isShow);
                // Hiding also blanks the label, so a later show writes fresh text. Zero shows
                // without a plus sign.
                if (!isShow)
                    Atk.text = string.Empty;
                else if (num > 0f)
                    Atk.text = "+" + num * 100 + "%";
                else
                    Atk.text = num * 100 + "%";
            }
            else if (buffname == "Defence")
            {
                GameUtility.FindDeepChild(EnBUFF, "Defence").gameObject.SetActive(isShow);
                if (!isShow)
                    Def.text = string.Empty;
                else if (num > 0f)
                    Def.text = "+" + num * 100 + "%";
                else
                    Def.text = num * 100 + "%";
            }
            else if (buffname == "Speed")
            {
                GameUtility.FindDeepChild(EnBUFF, "Speed").gameObject.SetActive(isShow);
                if (!isShow)
                    Spd.text = string.Empty;
                else if (num > 0f)
                    Spd.text = "+" + num;
                else
                    Spd.text = num.ToString();
            }
        }

        /// <summary>
        /// Maps skill ids 1, 2 and 3 to the role's three combo settings, and every other id to 0.
        /// It looks at the skill id, not the button slot.
        /// </summary>
        private int SkillCombo(int sid)
        {
            if (sid == 1)
                return Role.Instance.ComboSkill1;
            else if (sid == 2)
                return Role.Instance.ComboSkill2;
            else if (sid == 3)
                return Role.Instance.ComboSkill3;
            else
                return 0;
        }

        private int Combo(GameObject preSkill, GameObject readySkill)
        {
            if (preSkill.GetComponent<MatchSkillInfo>().GetSkillID() == readySkill.GetComponent<MatchSkillInfo>().GetSkillID())
                return readySkill.GetComponent<MatchSkillInfo>().GetCombo();
            
            return 0;
        }

        /// <summary>
        /// Spends points only when enough remain. For example, with 40 points a cost of 30 leaves
        /// 10, and a second 30 fails with a tip and changes nothing. A negative amount adds points
        /// back, which ResetSkillListAction relies on.
        /// </summary>
        public bool PointCost(int needpoint)
        {
            if (pointnum >= needpoint)
            {
                pointnum = pointnum - needpoint;
                Point.text = pointnum.ToString();

                return true;
            }

            new ShowTip().showtip("行动力耗尽");

            return false;
        }

        /// <summary>
        /// Starts a new round. Points become BuffSpeedCalc plus 10 per finished round, capped at
        /// MAXACTIONPOINT. Hero1's actions are then rebuilt from the auto-fight plan, and the
        /// buttons are unlocked.
        /// </summary>
        public void ResetPoint()
        {
            // For example, a base of 40 at round 3 gives 70, and at round 7 it gives 110, which is
            // cut to 100.
            pointnum = BuffSpeedCalc() + (GameUtility.FindDeepChild<Match>(gameObject, "Center/MatchArea/mapwindows").RoundNum * 10);
            if (pointnum > MAXACTIONPOINT)
                pointnum = MAXACTIONPOINT;
            // The plan is read as three slots. Each slot's MatchSkillInfo fills in the cost, name
            // and combo for its stored skill id.
            if (GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).GetSkillList().Length != 0)
            {


                MatchAction ma = GameUtility.FindDeepChild<MatchAction>(gameObject, "Center/MatchArea/mapwindows/herowindows/OneTeam/Hero1/Action");
                MatchSkillInfo sl1 = new MatchSkillInfo();
                MatchSkillInfo sl2 = new MatchSkillInfo();
                MatchSkillInfo sl3 = new MatchSkillInfo();
                sl1.SkillInfo(GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).GetSkillList()[0]);
                sl2.SkillInfo(GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).GetSkillList()[1]);
                sl3.SkillInfo(GameUtility.FindDeepChild<MatchAutoFight>(AutoFight, string.Empty).GetSkillList()[2]);


                ma.sl = new MatchAction.SkillList[3];


                // Slots are filled in order while the remaining points still cover the next cost,
                // and filling stops at the first slot that doesn't fit. For example, 70 points
                // with costs 30, 30 and 20 fills two slots, leaving 10, and slot 3 keeps its
                // default entry. pointnum itself is not reduced here.
                if (pointnum >= sl1.GetCost())
                {
                    ma.sl[0].skillid = sl1.GetSkillID();
                    ma.sl[0].skillname = sl1.GetSkillName();
                    ma.sl[0].cost = sl1.GetCost();
                    ma.sl[0].combo = sl1.GetCombo();

                    if (pointnum - sl1.GetCost() >= sl2.GetCost())
                    {
                        ma.sl[1].skillid = sl2.GetSkillID();
                        ma.sl[1].skillname = sl2.GetSkillName();
                        ma.sl[1].cost = sl2.GetCost();
                        ma.sl[1].combo = sl2.GetCombo();
                        if (pointnum - sl1.GetCost() - sl2.GetCost() >= sl3.GetCost())
                        {
                            ma.sl[2].skillid = sl3.GetSkillID();
                            ma.sl[2].skillname = sl3.GetSkillName();
                            ma.sl[2].cost = sl3.GetCost();
                            ma.sl[2].combo = sl3.GetCombo();
                        }
                    }

                }

            }
            // The label shows the full round total, and AbleChoose undoes the lock that the Next
            // button set.
            Point.text = pointnum.ToString();
            AbleChoose();
        }

        /// <summary>
        /// Locks Heal, Back, Next, the queue reset and all three skill buttons while a round
        /// resolves. It needs HeroSkill from InitHeroInfo.
        /// </summary>
        public void DisableChoose()
        {
            Heal.GetComponent<UIButton>().isEnabled = false;
            Back.GetComponent<UIButton>().isEnabled = false;
            Next.GetComponent<UIButton>().isEnabled = false;
            ResetSkillList.GetComponent<UIButton>().isEnabled = false;

            for (int i = 0; i < 3; i++)
            {
                HeroSkill[i].GetComponent<UIButton>().isEnabled = false;
            }
        }

        /// <summary>
        /// Unlocks the same buttons that DisableChoose locks. ResetPoint calls it at the start of
        /// each round.
        /// </summary>
        public void AbleChoose()
        {
            Heal.GetComponent<UIButton>().isEnabled = true;
            Back.GetComponent<UIButton>().isEnabled = true;
            Next.GetComponent<UIButton>().isEnabled = true;
            ResetSkillList.GetComponent<UIButton>().isEnabled = true;

            for (int i = 0; i < 3; i++)
            {
                HeroSkill[i].GetComponent<UIButton>().isEnabled = true;
            }
        }

        /// <summary>
        /// Shows the enemy description and the first finish condition. MatchInfo must have at least
        /// one Finishs entry.
        /// </summary>
        public void GetMatchInfo()
        {
            GameUtility.FindDeepChild<UILabel>(matchInfoPanel, "lbenemy").text = MatchInfo.Instance.MatchEnemyInfo;
            GameUtility.FindDeepChild<UILabel>(matchInfoPanel, "lbfinish").text = MatchInfo.Instance.Finishs[0].FinishDetail;
        }

        /// <summary>
        /// Stores the boss state that UpdateTip reads to choose between its two tip labels.
        /// </summary>
        public void SetBoss(bool isboss)
        {
            Boss = isboss;
        }

        public bool GetBoss()
        {
            return Boss;
        }

        private void SetComboSkillInfo()
        {
            for (int i = 0; i < Role.Instance.Skills.Length; i++)
            {
                if (Role.Instance.ComboSkill1 != 0 && Role.Instance.ComboSkill1 == Role.Instance.Skills[i].SkillID)
                {
                    GameUtility.FindDeepChild<UISprite>(ComboSkill, "1/Icon").spriteName = "Skill_ID_" + Role.Instance.Skills[i].SkillIcon;
                    GameUtility.FindDeepChild<UILabel>(ComboSkill, "1/lb").text = Role.Instance.Skills[i].SkillName;
                    if (Role.Instance.Skills[i].ComboType == 1)
                    {
                        GameUtility.FindDeepChild<UILabel>(ComboSkill, "1/way").text = "=2";
                    }
                    else if (Role.Instance.Skills[i].ComboType == 2)
                    {
                        GameUtility.FindDeepChild<UILabel>(ComboSkill, "1/way").text = "=2+";
                    }
                }

                if (Role.Instance.ComboSkill2 != 0 && Role.Instance.ComboSkill2 == Role.Instance.Skills[i].SkillID)
                {
                    GameUtility.FindDeepChild<UISprite>(ComboSkill, "2/Icon").spriteName = "Skill_ID_" + Role.Instance.Skills[i].SkillIcon;
                    GameUtility.FindDeepChild<UILabel>(ComboSkill, "2/lb").text = Role.Instance.Skills[i].SkillName;
                    if (Role.Instance.Skills[i].ComboType == 1)
                    {
                        GameUtility.FindDeepChild<UILabel>(ComboSkill, "2/way").text = "=2";
                    }
                    else if (Role.Instance.Skills[i].ComboType == 2)
                    {
                        GameUtility.FindDeepChild<UILabel>(ComboSkill, "2/way").text = "=2+";
                    }
                }

                if (Role.Instance.ComboSkill3 != 0 && Role.Instance.ComboSkill3 == Role.Instance.Skills[i].SkillID)
                {
                    GameUtility.FindDeepChild<UISprite>(ComboSkill, "3/Icon").spriteName = "Skill_ID_" + Role.Instance.Skills[i].SkillIcon;
                    GameUtility.FindDeepChild<UILabel>(ComboSkill, "3/lb").text = Role.Instance.Skills[i].SkillName;
                    if (Role.Instance.Skills[i].ComboType == 1)
                    {
                        GameUtility.FindDeepChild<UILabel>(ComboSkill, "3/way").text = "=2";
                    }
                    else if (Role.Instance.Skills[i].ComboType == 2)
                    {
                        GameUtility.FindDeepChild<UILabel>(ComboSkill, "3/way").text = "=2+";
                    }
                }
            }
        }

        /// <summary>
        /// Animates the auto-fight label with 0 to 3 trailing dots, 0.6 seconds per step, for a
        /// 2.4-second cycle. It checks Match.AutoFight again only after each full cycle, but the
        /// setting button stops it right away with StopCoroutine.
        /// </summary>
        private IEnumerator StartAutoFight()
        {
            UILabel lb = GameUtility.FindDeepChild<UILabel>(AutoFight, "AutoSkill/setting/lb");
            while (GameUtility.FindDeepChild<Match>(this.gameObject, "Center/MatchArea/mapwindows").AutoFight)
            {
                lb.text = "自动战斗中";
                yield return new WaitForSeconds(0.6f);
                lb.text = "自动战斗中.";
                yield return new WaitForSeconds(0.6f);
                lb.text = "自动战斗中..";
                yield return new WaitForSeconds(0.6f);
                lb.text = "自动战斗中...";
                yield return new WaitForSeconds(0.6f);
            }
        }

        void OnDestroy()
        {
        }
    }
}

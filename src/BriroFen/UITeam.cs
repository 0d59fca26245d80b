/*
 * Shows two team slots, each with a hero icon, job, name and three skill icons. Awake setup caches
 * the tweened panel, the two slot objects and three skill objects per slot. It wires each slot to
 * open the hero box with its slot index, then fills the slots from Role.Instance. UpdateTeamHero
 * reads MatchHero1 and MatchHero2 and fills or clears each slot, passing skill icons to
 * UpdateSkill, which finds the hero by id. Show and hide play the position tween forward or in
 * reverse, with IsLock held while it plays.
 */
using UnityEngine;
using BriroFen;
using System;

namespace BriroFen
{
    /// <summary>
    /// 队伍界面和UITeam脚本绑定
    /// </summary>
    public class UITeam : UIBaseWindow, IWindowAnimation
    {
        #region 成员变量

        private GameObject gbAnimation;
        private TweenPosition twPosition;

        private GameObject Hero1;
        private GameObject Hero2;

        private GameObject[] Skill1;
        private GameObject[] Skill2;

        #endregion 成员变量

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Team;
            preWindowID = WindowID.WindowID_Train;
            base.InitWindowOnAwake();
            InitWindowData();

            gbAnimation = GameUtility.FindDeepChild(gameObject, "Center/Sprite").gameObject;
            twPosition = gbAnimation.GetComponent<TweenPosition>();

            // InitTeamHero runs after twPosition is set and fills the slots at once. Role.Instance
            // must already hold valid MatchHero values and heroes at awake time.
            InitTeamHero();
        }

        /// <summary>
        /// 初始化队伍界面
        /// </summary>
        private void InitTeamHero()
        {
            this.Hero1 = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Hero1/HeroChoose").gameObject;
            this.Hero2 = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Hero2/HeroChoose").gameObject;
            // Each slot has exactly three skill entries, at Hero_skill/1 to Hero_skill/3: for i =
            // 0 the path ends in Hero_skill/1, and for i = 2 in Hero_skill/3.
            this.Skill1 = new GameObject[3];
            this.Skill2 = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                this.Skill1[i] = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Hero1/Skill_Equiped_bg/Hero_skill/" + (i + 1) + "").gameObject;
                this.Skill2[i] = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Hero2/Skill_Equiped_bg/Hero_skill/" + (i + 1) + "").gameObject;
            }

            UIEventListener.Get(Hero1).onClick = (GameObject a) =>
            {
                // The last argument picks the slot, 0 for the first and 1 for the second; this
                // window's object is passed along too.
                UIManager.GetInstance().ShowHeroBox(1, this.gameObject, 0);
            };

            UIEventListener.Get(Hero2).onClick = (GameObject a) =>
            {
                UIManager.GetInstance().ShowHeroBox(1, this.gameObject, 1);
            };

            UpdateTeamHero();
        }

        /// <summary>
        /// 更新队伍英雄图标和对应技能的图标
        /// </summary>
        public void UpdateTeamHero()
        {
            // A MatchHero value of -1 marks an empty slot, and its icon, job, name and skill icons are
            // cleared.
            // Any other value is used directly as an index into Role.Instance.Heros.
            if (Role.Instance.MatchHero1 != -1)
            {
                // Role.Instance.Heros is indexed by MatchHero1, while UpdateSkill below searches
                // by HeroID, so the two lookups use different keys.
                GameUtility.FindDeepChild<UISprite>(Hero1, "Hero_Icon").spriteName = Role.Instance.Heros[Role.Instance.MatchHero1].HeroIcon;
                GameUtility.FindDeepChild<UILabel>(Hero1, "Hero_Job").text = Role.Instance.Heros[Role.Instance.MatchHero1].HeroJob;
                GameUtility.FindDeepChild<UILabel>(Hero1, "Hero_Name").text = Role.Instance.Heros[Role.Instance.MatchHero1].HeroName;

                UpdateSkill(Role.Instance.Heros[Role.Instance.MatchHero1].HeroID, Skill1);
            }
            else
            {
                GameUtility.FindDeepChild<UISprite>(Hero1, "Hero_Icon").spriteName = string.Empty;
                GameUtility.FindDeepChild<UILabel>(Hero1, "Hero_Job").text = string.Empty;
                GameUtility.FindDeepChild<UILabel>(Hero1, "Hero_Name").text = string.Empty;
                // Only the Icon child of each skill entry is cleared; the entry objects themselves
                // stay active.
                foreach (GameObject s in Skill1) s.transform.Find("Icon").GetComponent<UISprite>().spriteName = string.Empty;
            }

            // The second slot repeats the first slot's logic on its own, so one slot can be filled
            // while the other is empty.
            if (Role.Instance.MatchHero2 != -1)
            {
                GameUtility.FindDeepChild<UISprite>(Hero2, "Hero_Icon").spriteName = Role.Instance.Heros[Role.Instance.MatchHero2].HeroIcon;
                GameUtility.FindDeepChild<UILabel>(Hero2, "Hero_Job").text = Role.Instance.Heros[Role.Instance.MatchHero2].HeroJob;
                GameUtility.FindDeepChild<UILabel>(Hero2, "Hero_Name").text = Role.Instance.Heros[Role.Instance.MatchHero2].HeroName;
                UpdateSkill(Role.Instance.Heros[Role.Instance.MatchHero2].HeroID, Skill2);
            }
            else
            {
                GameUtility.FindDeepChild<UISprite>(Hero2, "Hero_Icon").spriteName = string.Empty;
                GameUtility.FindDeepChild<UILabel>(Hero2, "Hero_Job").text = string.Empty;
                GameUtility.FindDeepChild<UILabel>(Hero2, "Hero_Name").text = string.Empty;
                foreach (GameObject s in Skill2) s.transform.Find("Icon").GetComponent<UISprite>().spriteName = string.Empty;
            }
        }

        /// <summary>
        /// 更新对应英雄和技能的图标
        /// </summary>
        /// <param name="Heroid"></param>
        /// <param name="Skill"></param>
        public void UpdateSkill(int Heroid, GameObject[] Skill)
        {
            // Scans every hero instead of stopping at the first match, so if several heroes share
            // a HeroID, the last one's skills win. If none matches, the three icons keep their
            // previous sprite names.
            for (int i = 0; i < Role.Instance.Heros.Length; i++)
            {
                if (Role.Instance.Heros[i].HeroID == Heroid)
                {
                    // Sprite names are built from the skill ids, e.g. Skill1ID 12 gives
                    // "Skill_ID_12". The Skill array must have at least three entries.
                    Skill[0].transform.Find("Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Heros[i].Skill1ID + string.Empty;
                    Skill[1].transform.Find("Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Heros[i].Skill2ID + string.Empty;
                    Skill[2].transform.Find("Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Heros[i].Skill3ID + string.Empty;
                }
            }
        }
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.HideOther;
            windowData.colliderMode = UIWindowColliderMode.Normal;
        }

        public override void ShowWindow()
        {
            // The object is activated before the tween so the forward tween is visible, and IsLock
            // stays raised until the tween reports finished.
            NGUITools.SetActive(gameObject, true);
            IsLock = true;
            EnterAnimation(
                 callBack: new EventDelegate.Callback(() =>
                 {
                     IsLock = false;
                 }));
        }

        public override void HideWindow(Action onComplete)
        {
            IsLock = true;
            QuitAnimation(
                 callBack: new EventDelegate.Callback(() =>
                 {
                     // Deactivation and then onComplete both wait for the reverse tween to finish.
                     NGUITools.SetActive(this.gameObject, false);
                     if (onComplete != null)
                         onComplete();
                 })
            );
        }

        #region 动画
        /// <summary>
        /// 进入动画
        /// </summary>
        /// <param name="callBack"></param>
        public void EnterAnimation(EventDelegate.Callback callBack)
        {
            this.twPosition.PlayForward();
            // EventDelegate.Set replaces the existing onFinished handlers, so only the most recent
            // Enter or Quit callback runs.
            EventDelegate.Set(this.twPosition.onFinished, callBack);
        }

        /// <summary>
        /// 退出动画
        /// </summary>
        /// <param name="callBack"></param>
        public void QuitAnimation(EventDelegate.Callback callBack)
        {
            this.twPosition.PlayReverse();
            EventDelegate.Set(this.twPosition.onFinished, callBack);
        }

        public override void ResetWindow()
        {
            base.ResetWindow();
            ResetAnimation();
        }

        public void ResetAnimation()
        {
            this.twPosition.ResetToBeginningExtension(0f);
        }
        #endregion 动画
    }
}

/*
 * Runs the battle HUD window. On awake it looks up its buttons and role widgets by child path,
 * then wires their click handlers. The Return, Win and Lose buttons each load the "City" scene
 * and, once it has loaded, open the match-result window with the outcome and `targetBackWindowId`.
 * Role data shows max HP/MP taken from `Role.Instance`, resets the Player object's HP to full and
 * clears the skill and item cooldown overlays. An object tagged "Player" must exist at awake,
 * because `InitRoleData` uses it straight away.
 */
using UnityEngine;

namespace BriroFen
{
    // 战斗窗体
    public class UIBattle : UIBaseWindow
    {
        #region 交互控件相关
        //终止匹配按钮
        private GameObject btnReturn;
        //显示短信按钮
        private GameObject btnShowMsg;
        //胜利按钮
        private GameObject btnWin;
        //失败按钮
        private GameObject btnLose;
        #endregion

        #region 玩家角色信息相关
        //角色血量值
        private UILabel RoleHp;
        //角色血量条
        private UISlider RoleHpBar;
        //角色魔法值
        private UILabel RoleMp;
        //角色魔法条
        private UISlider RoleMpBar;
        //技能1
        private GameObject Skill1;
        private GameObject Skill1CD;
        //技能2
        private GameObject Skill2;
        //技能3
        private GameObject Skill3;
        //技能4
        private GameObject Skill4;
        //物品1
        private GameObject Item1;
        private GameObject Item1CD;

        private GameObject Player;
        #endregion

        private static UIEventListener.VoidDelegate ev;
        private static UIEventListener.VoidDelegate ew;
        private static UIEventListener.VoidDelegate ex;

        // 返回的窗口ID
        private WindowID targetBackWindowId = WindowID.WindowID_LevelDetail;

        /// <summary>
        /// `windowID` is set before the base initialisation runs. `InitWindowData`, which also
        /// fills the role widgets, runs before the buttons are looked up.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Battle;
            base.InitWindowOnAwake();

            InitWindowData();

            // Each lookup is dereferenced with `.gameObject`, so a path that matches nothing
            // throws here and no handlers get wired.
            btnReturn = GameUtility.FindDeepChild(gameObject, "TopLeft/Btn_Rtn").gameObject;
            btnShowMsg = GameUtility.FindDeepChild(gameObject, "TopRight/Meg/Sprite").gameObject;
            btnWin = GameUtility.FindDeepChild(gameObject, "BottomRight/BtnWin").gameObject;
            btnLose = GameUtility.FindDeepChild(gameObject, "BottomRight/BtnLose").gameObject;

            UIEventListener.Get(btnReturn).onClick = (GameObject a) =>
            {
                UIManager.GetInstance().ReturnWindow();
            };

            // `onClick` is assigned with `=`, so this handler replaces the one set just above.
            // Pressing Return therefore loads City and reports a loss rather than calling
            // `ReturnWindow`.
            UIEventListener.Get(btnReturn).onClick = (GameObject a) =>
            {
                // The result window is opened inside the callback, after the scene has loaded.
                // `targetBackWindowId` tells it where to go back to: after `SetMatchingData(X)` it
                // is X, otherwise the default `WindowID_LevelDetail`.
                GameMonoHelper.GetInstance().LoadGameScene("City", () =>
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchResult);
                    UIBaseWindow window = UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MatchResult);
                    (window as UIMatchResult).SetMatchResult(false, targetBackWindowId);
                });
            };

            UIEventListener.Get(btnShowMsg).onClick = (GameObject a) =>
            {
                // The message box's button callback only closes the box again.
                UIManager.GetInstance().ShowMessageBox("相信自己能成功，自信一些", "好的!", (GameObject) =>
                {
                    //关闭信息弹出窗口
                    UIManager.GetInstance().CloseMessageBox();
                });
            };
            UIEventListener.Get(btnWin).onClick = (GameObject a) =>
            {
                GameMonoHelper.GetInstance().LoadGameScene("City", () =>
                {
                    // The object tagged "Player" is searched for only after the City scene has
                    // loaded, then hidden before the win result is shown.
                    HeroManager manager = new HeroManager();
                    manager.HideHero(UnityEngine.GameObject.FindGameObjectWithTag("Player"));
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchResult);
                    UIBaseWindow window = UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MatchResult);
                    (window as UIMatchResult).SetMatchResult(true, targetBackWindowId);
                });

            };

            // Same flow as Win, except that `false` marks the match as lost.
            UIEventListener.Get(btnLose).onClick = (GameObject a) =>
            {
                GameMonoHelper.GetInstance().LoadGameScene("City", () =>
                {
                    HeroManager manager = new HeroManager();
                    manager.HideHero(UnityEngine.GameObject.FindGameObjectWithTag("Player"));
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchResult);
                    UIBaseWindow window = UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MatchResult);
                    (window as UIMatchResult).SetMatchResult(false, targetBackWindowId);
                   
                });
                
            };
        }

        public override void InitWindowData()
        {
            base.InitWindowData();

            // The window is shown with `NoNeedBack` mode, set after the base has filled
            // `windowData`.
            windowData.showMode = UIWindowShowMode.NoNeedBack;

            InitRoleData();
        }

        private void InitRoleData()
        {
            RoleHp = GameUtility.FindDeepChild<UILabel>(gameObject, "Bottom/Meg/HP/Num");
            RoleHpBar = GameUtility.FindDeepChild<UISlider>(gameObject, "Bottom/Meg/HP/");
            RoleMp = GameUtility.FindDeepChild<UILabel>(gameObject, "Bottom/Meg/MP/Num");
            RoleMpBar = GameUtility.FindDeepChild<UISlider>(gameObject, "Bottom/Meg/MP/");
            Skill1 = GameUtility.FindDeepChild(gameObject, "Bottom/Meg/Skill_frame_1/Skill_1").gameObject;
            Skill1CD = GameUtility.FindDeepChild(gameObject, "Bottom/Meg/Skill_frame_1/Colddown").gameObject;
            Skill2 = GameUtility.FindDeepChild(gameObject, "Bottom/Meg/Skill_frame_2/Skill_2").gameObject;
            Skill3 = GameUtility.FindDeepChild(gameObject, "Bottom/Meg/Skill_frame_3/Skill_3").gameObject;
            Skill4 = GameUtility.FindDeepChild(gameObject, "Bottom/Meg/Skill_frame_4/Skill_4").gameObject;
            Item1 = GameUtility.FindDeepChild(gameObject, "Bottom/Meg/Item_frame_1/Item_1").gameObject;
            Item1CD = GameUtility.FindDeepChild(gameObject, "Bottom/Meg/Item_frame_1/Colddown").gameObject;

            // `Player` is found once by tag and kept. If nothing carries the tag, it is null and
            // `UpdateRoleData` below throws when it runs at the end of this method.
            Player = GameObject.FindGameObjectWithTag("Player");

            // Skill 1 calls `Attack2` on the player's `EnemyTest`, then shows its cooldown overlay
            // and starts it with `seti(true)`. Item 1 follows the same pattern with `Heal`.
            UIEventListener.Get(Skill1).onClick = (GameObject a) =>
            {
                Player.GetComponent<EnemyTest>().Attack2();
                Skill1CD.SetActive(true);
                Skill1CD.GetComponent<Colddown>().seti(true);
            };

            UIEventListener.Get(Item1).onClick = (GameObject a) =>
            {
                Player.GetComponent<EnemyTest>().Heal();
                Item1CD.SetActive(true);
                Item1CD.GetComponent<Colddown>().seti(true);
            };
        
            UpdateRoleData();
            

        }

        public void UpdateRoleData()
        {
            RoleHp.text = (Role.Instance.LifeMaxNum+Role.Instance.XiuAddHP).ToString();
            RoleMp.text = (Role.Instance.EnergyMaxNum+Role.Instance.XiuAddMP).ToString();

            Player.GetComponent<EnemyTest>().MaxHP = (Role.Instance.LifeMaxNum + Role.Instance.XiuAddHP);
            Player.GetComponent<EnemyTest>().CurHP = Player.GetComponent<EnemyTest>().MaxHP;
            // The slider sits on child 0 of the Player's child at index 2. It is set to 1 (full),
            // and that value is then copied into the HUD HP bar.
            Player.transform.GetChild(2).GetChild(0).GetComponent<UISlider>().value = 1;

            
            RoleHpBar.value = Player.transform.GetChild(2).GetChild(0).GetComponent<UISlider>().value;
            // Each cooldown is reset with `initcd` and its overlay hidden, so a new battle starts
            // with both buttons free.
            Skill1CD.GetComponent<Colddown>().initcd();
            Skill1CD.SetActive(false);
            Item1CD.GetComponent<Colddown>().initcd();
            Item1CD.SetActive(false);
        }

        /// <summary>
        /// Refreshes only the HP label and bar from the player's current HP and slider; MP is not
        /// touched here.
        /// </summary>
        public void RoleHP() {
            RoleHp.text = Player.GetComponent<EnemyTest>().CurHP.ToString();
            RoleHpBar.value = Player.transform.GetChild(2).GetChild(0).GetComponent<UISlider>().value;
        }

        /// <summary>
        /// Only activates the GameObject and does not call the base `ShowWindow`.
        /// </summary>
        public override void ShowWindow()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Stores the window to return to, then calls `UpdateRoleData`, which also puts the player
        /// back at full HP and clears the cooldowns.
        /// </summary>
        public void SetMatchingData(WindowID backWindowId)
        {
            this.targetBackWindowId = backWindowId;

            UpdateRoleData();
        }
    }
}

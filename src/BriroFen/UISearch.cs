/*
 * Runs the exploration window. It slides a panel in, then steps through the event list in
 * Role.Instance.SearchInfos, showing each event's icon, name, text, battle-type tag and up to two
 * choice buttons. curSearchInfoID is the shared cursor into that list. Each display rebuilds the
 * button handlers, which do one of four things: move to the next event, swap in a branch event,
 * start a battle through the UITrain window, or grant a herb or gold reward and then move on.
 * Event text with exactly one '@' has its trailing part parsed into a temporary stat change on
 * UITrain. Once the cursor passes the list, a closing message appears and the left button leads
 * back to the training window.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace BriroFen
{
	public class UISearch : UIBaseWindow, IWindowAnimation
	{
        private UILabel MazeName;
        private int Level = 1;
        /// <summary>
        /// SetMazeStep writes the same value to both mazestep and curmazestep.
        /// </summary>
        private int mazestep;
        private int curmazestep;

        private GameObject btnGuide;

        private GameObject gbAnimation;
        private GameObject btnSearchInfo;
        /// <summary>探索信息界面</summary>

        private GameObject SearchInfo;
        private UILabel SearchInfo_lb;
        private UISprite SearchInfo_Icon;
        private UILabel SearchInfo_Name;
        private GameObject btnLeft;
        private GameObject btnRight;
        /// <summary>
        /// Index into Role.Instance.SearchInfos of the event on screen. ShowSearchInfo,
        /// NextSearchInfo and the button handlers move it, the end button resets it to 0, and
        /// ShowWindow displays it when the slide-in finishes.
        /// </summary>
        public int curSearchInfoID = 0;
        /// <summary>
        /// Scene id passed to UITrain.SearchReward and UITrain.SearchFinish. It is separate from
        /// Role.Instance.curSceneID, which supplies the maze name and is passed to CreateEnemy.
        /// </summary>
        public int curSceneId = 0;

        private UISlider SearchProcess;

		private TweenPosition twPosition;
        private bool Complete = false;

        /// <summary>
        /// Keeps the first-start guide from opening more than once for this window instance.
        /// </summary>
        bool haveshowguide = false;    
        // The event whose stat change was applied last, so showing it again does not apply it twice.
        Role.SearchInfoData resolvedInfo;
        /// <summary>
        /// Child objects are looked up once here. SearchInfo must be found before InitSearchInfo,
        /// which searches beneath it, and gbAnimation must be found before twPosition is read from
        /// it.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Search;
            preWindowID = WindowID.WindowID_Train;
            base.InitWindowOnAwake();
            this.InitWindowData();
            btnGuide = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Guide").gameObject;

            gbAnimation = GameUtility.FindDeepChild(gameObject, "Center/Sprite").gameObject;
            SearchInfo = GameUtility.FindDeepChild(gameObject, "Center/Sprite/SearchInfo").gameObject;
            InitSearchInfo();
            twPosition = gbAnimation.GetComponent<TweenPosition>();

            // The guide button reopens the same guide box that ShowWindow opens on first start.
            UIEventListener.Get(btnGuide).onClick = (go) =>
            {
                UIManager.GetInstance().ShowGuideBox("2");
            };           

        }

        public override void InitWindowData()
		{
			base.InitWindowData();
			windowData.showMode = UIWindowShowMode.HideOther;
            windowData.colliderMode = UIWindowColliderMode.Normal;
		}

        /// <summary>
        /// Looks up the maze-name label on every call and fills it from Role.Instance.curSceneID,
        /// so the name follows the current scene each time the window is shown or the enemy is
        /// updated.
        /// </summary>
        void InitMazeData()
        {         
            MazeName = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/MazeInfo/Maze_Name");
            MazeName.text = Role.Instance.GetSceneNameByID(Role.Instance.curSceneID);
        }

        public override void ShowWindow()
        {
            InitMazeData();
            NGUITools.SetActive(gameObject, true);
            // IsLock stays true for the whole slide-in. The tween's finish callback clears it and
            // then shows the event at curSearchInfoID.
            IsLock = true;

            if (GameSetting.Instance.FirstStart && haveshowguide == false)
            {
                UIManager.GetInstance().ShowGuideBox("2");
                haveshowguide = true;
            }
            EnterAnimation(delegate ()
            {
                IsLock = false;
                ShowSearchInfo(curSearchInfoID);
            });
          
        }
		/// <summary>
		/// Locks input and plays the tween backwards. The object is deactivated and onComplete is
		/// called only after the reverse play finishes.
		/// </summary>
		public override void HideWindow(System.Action onComplete)
		{
            IsLock = true;
            QuitAnimation(delegate()
                          {
                              NGUITools.SetActive(gameObject,false);
                              if(onComplete != null) onComplete();    
                          });
        }

		#region implement IWindowAnimation interface functions

		public void EnterAnimation(EventDelegate.Callback callBack)
		{
			twPosition.PlayForward();
			// EventDelegate.Set replaces any earlier finish callback, so enter and quit can share
			// one tween and only the latest callback fires.
			EventDelegate.Set(twPosition.onFinished, callBack);
		}

		public void QuitAnimation(EventDelegate.Callback callBack)
		{
			twPosition.PlayReverse();
			EventDelegate.Set(twPosition.onFinished, callBack);
		}

		public override void ResetWindow()
		{
			base.ResetWindow();
			ResetAnimation();
		}

		public void ResetAnimation()
		{
			// Puts the tween back at its start so the next ShowWindow slides in from the
			// beginning.
			twPosition.ResetToBeginningExtension(0);
		}
		#endregion

        /// <summary>
        /// Fills the shared MatchInfo singleton for a match and pushes its level text, type and
        /// first enemy to the LevelInfo widgets. Modes 1, 2, 5 and 9 get names; other modes keep
        /// the previous MatchName.
        /// </summary>
        void SetMatchInfo(int mode, int enemyNum, bool complete)
        {
            // For example, mode 1 with one enemy gives "1m1".
            MatchInfo.Instance.MatchID = mode + "m" + enemyNum;
            MatchInfo.Instance.MatchComplete = complete;
            if (mode == 1)
            {
                MatchInfo.Instance.MatchName = "遭遇战";
            }
            else if (mode == 2)
            {
                MatchInfo.Instance.MatchName = "特殊战";
            }
            else if (mode == 5)
            {
                MatchInfo.Instance.MatchName = "连续战";
            }
            else if (mode == 9)
            {
                MatchInfo.Instance.MatchName = "首领战";
            }
            // Three info entries: one drawn from each of the ranges starting at 1, 4 and 7,
            // through NGUITools.RandomRange.
            MatchInfo.Instance.Infos = new MatchInfo.InfoData[3];
            MatchInfo.Instance.Infos[0] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(1, 3));
            MatchInfo.Instance.Infos[1] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(4, 6));
            MatchInfo.Instance.Infos[2] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(7, 9));
            // Only modes 1 and 9 build an Enemy array. Modes 2 and 5 set only the name.
            if (mode == 1)
            {
                MatchInfo.Instance.Enemy = new MatchInfo.EnemyData[enemyNum];
                for (int e = 0; e < enemyNum; e++)
                {
                    MatchInfo.Instance.Enemy[e].EnemyID = 1;
                    MatchInfo.Instance.Enemy[e].EnemyName = "灰狼";
                    MatchInfo.Instance.Enemy[e].EnemyIcon = "wolf";
                }
            }
            // Mode 9 is the only branch that sets MatchLevelInfo and MatchType, so every other
            // mode passes SetLevelInfo whatever those fields held before.
            if (mode == 9)
            {
                MatchInfo.Instance.MatchLevelInfo = "灰狼王！！眼角有伤疤！我听过它的名字，群狼之王，奥兰特！";
                MatchInfo.Instance.MatchType = 0;
                MatchInfo.Instance.Enemy = new MatchInfo.EnemyData[1];
                MatchInfo.Instance.Enemy[0].EnemyID = 2;
                MatchInfo.Instance.Enemy[0].EnemyName = "灰狼王";
                MatchInfo.Instance.Enemy[0].EnemyIcon = "wolfking";
            }
            SetLevelInfo(MatchInfo.Instance.MatchLevelInfo, MatchInfo.Instance.MatchType);
            // Enemy[0] is set only for mode 1 with enemyNum ≥ 1, or for mode 9. Any other mode reads
            // whatever Enemy already held.
            SetEnemy(MatchInfo.Instance.Enemy[0].EnemyIcon, MatchInfo.Instance.Enemy[0].EnemyName);
            MatchInfo.Instance.Finishs = new MatchInfo.FinishData[1];
            MatchInfo.Instance.Finishs[0] = MatchInfo.Instance.SetFinishDetail();
        }

        /// <summary>
        /// Recursive step of the combination builder. b[m - 1] holds the source index for position
        /// m - 1 and runs from n - 1 down to m - 1, so earlier positions always get smaller
        /// indexes. When m reaches 1, all positions are filled, and the chosen elements of t are
        /// copied into a new array of length M and added to the list.
        /// </summary>
        private static void GetCombination(ref List<int[]> list, int[] t, int n, int m, int[] b, int M)
        {
            for (int i = n; i >= m; i--)
            {
                b[m - 1] = i - 1;
                if (m > 1)
                {
                    GetCombination(ref list, t, i - 1, m - 1, b, M);
                }
                else
                {
                    if (list == null) list = new List<int[]>();
                    int[] temp = new int[M];
                    for (int j = 0; j < b.Length; j++)
                    {
                        temp[j] = t[b[j]];
                    }
                    list.Add(temp);
                }
            }
        }

        /// <summary>
        /// Returns every n-element combination of t, or null when t has fewer than n items. Each
        /// combination keeps t's order. For example, t = {a, b, c} with n = 2 yields {b, c}, {a,
        /// c}, {a, b}: three arrays, C(3, 2).
        /// </summary>
        public static List<int[]> GetCombination(int[] t, int n)
        {
            if (t.Length < n)
            {
                return null;
            }
            int[] temp = new int[n];
            List<int[]> list = new List<int[]>();
            GetCombination(ref list, t, t.Length, n, temp, n);
            return list;
        }

        #region 设置战斗内容
        // ------------------------------------设置战斗内容-----------------------------------
        public void UpdateEnemy()
        {
            // Always sets up a mode-1 match with one enemy, then reinitializes the House component
            // under the level frame and refreshes the maze name.
            SetMatchInfo(1, 1, Complete);
            GameUtility.FindDeepChild<House>(gameObject, "Center/Sprite/MazeInfo/Maze_frame_bg/Level").Init();
            InitMazeData();
        }

        public void SetEnemy(string icon, string name)
        {
            GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Sprite/LevelInfo/Boss_Icon").spriteName = icon;
            GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/LevelInfo/Boss_Name").text = name;
        }

        /// <summary>
        /// leveltype picks the label text and an RGB color given as 0–255 components over 255.
        /// Values outside 0–4 leave the text and color unchanged. This numbering differs from the
        /// Mode tags in ShowSearchInfo, where 5 is the boss tag and 0 hides the tag.
        /// </summary>
        public void SetLevelInfo(string levelinfo, int leveltype)
        {
            GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/LevelInfo/detaillb").text = levelinfo;
            UILabel h = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/LevelInfo/mode");
            if (leveltype == 0)
            {
                h.text = "首领战";
                h.color = new Color(255.0f / 255.0f, 98.0f / 255.0f, 98.0f / 255.0f);
            }
            else if (leveltype == 1)
            {
                h.text = "遭遇战";
                h.color = new Color(116.0f / 255.0f, 255.0f / 255.0f, 98.0f / 255.0f);
            }
            else if (leveltype == 2)
            {
                h.text = "特殊战";
                h.color = new Color(98.0f / 255.0f, 216.0f / 255.0f, 255.0f / 255.0f);
            }
            else if (leveltype == 3)
            {
                h.text = "连续战";
                h.color = new Color(255.0f / 255.0f, 192.0f / 255.0f, 98.0f / 255.0f);
            }
            else if (leveltype == 4)
            {
                h.text = "限时战";
                h.color = new Color(246.0f / 255.0f, 255.0f / 255.0f, 98.0f / 255.0f);
            }
        }
        #endregion

        #region 探索信息      
        /// <summary>
        /// Every lookup here is relative to SearchInfo, so that field must be assigned first.
        /// </summary>
        public void InitSearchInfo()
        {
            SearchInfo_Icon = GameUtility.FindDeepChild<UISprite>(SearchInfo, "SearchInfo_Icon");
            SearchInfo_Name = GameUtility.FindDeepChild<UILabel>(SearchInfo, "SearchInfo_Name");
            SearchInfo_lb = GameUtility.FindDeepChild<UILabel>(SearchInfo, "SearchInfo_lb");
            btnRight = GameUtility.FindDeepChild(SearchInfo, "btnRight").gameObject;
            btnLeft = GameUtility.FindDeepChild(SearchInfo, "btnLeft").gameObject;
        }

        /// <summary>
        /// Redisplays the current event without moving the cursor.
        /// </summary>
        public void SearchStory()
        {
            ShowSearchInfo(curSearchInfoID);
        }
        public void SetMazeStep(int c)
        {
            mazestep = c;
            curmazestep = mazestep;
        }
             

        /// <summary>
        /// Advances by one. Past the end of the list, ShowSearchInfo falls through to the closing
        /// message.
        /// </summary>
        public void NextSearchInfo()
        {
            curSearchInfoID++;
            ShowSearchInfo(curSearchInfoID);
        }

        /// <summary>
        /// Displays event i and makes it the cursor. A valid event fills the panel, may apply its
        /// stat change, and rewires both buttons, then returns. Anything else shows the closing
        /// message and turns the left button into the end button.
        /// </summary>
        public void ShowSearchInfo(int i)
        {
            if (i != curSearchInfoID)
            {
                curSearchInfoID = i;
            }
            
            // A null list, an index out of range, or an entry whose SearchInfoLb is null all skip
            // this block and reach the closing message below.
            if (Role.Instance.SearchInfos != null && Role.Instance.SearchInfos.Count > i)
            {
                if (Role.Instance.SearchInfos[i].SearchInfoLb != null)
                {
                    SearchInfo_Icon.atlas = Role.Instance.SearchInfos[i].SearchInfoIconAtlas;
                    SearchInfo_Icon.spriteName = Role.Instance.SearchInfos[i].SearchInfoIcon;
                    SearchInfo_Name.text = Role.Instance.SearchInfos[i].SearchInfoName;
                    string[] testBracket = Role.Instance.SearchInfos[i].SearchInfoLb.Split('@');              
                    // A stat change is applied only when the text has exactly one '@', and once
                    // for each event shown.
                    if (testBracket.Length == 2 && resolvedInfo != Role.Instance.SearchInfos[i])
                    {                   
                        resolvedInfo = Role.Instance.SearchInfos[i];
                        ResolveString(testBracket[1]);
                    }
                    // Every '@' becomes a line break on screen, including the one that marked the
                    // stat-change suffix.
                    SearchInfo_lb.text = (Role.Instance.SearchInfos[i].SearchInfoLb).Replace('@', '\n');
                    // A button type of 0 hides that choice. Any other type shows the button with
                    // the event's label for it.
                    if (Role.Instance.SearchInfos[i].btnLeft.type != 0)
                    {
                        GameUtility.FindDeepChild<UILabel>(btnLeft, "lb").text = Role.Instance.SearchInfos[i].btnLeft.lb;
                        btnLeft.SetActive(true);
                    }
                    else
                    {
                        btnLeft.SetActive(false);
                    }
                    if (Role.Instance.SearchInfos[i].btnRight.type != 0)
                    {
                        GameUtility.FindDeepChild<UILabel>(btnRight, "lb").text = Role.Instance.SearchInfos[i].btnRight.lb;
                        btnRight.SetActive(true);

                    }
                    else
                    {
                        btnRight.SetActive(false);
                    }
                    // Mode 0 hides the battle tag. Modes 1–5 set its text and color, and other
                    // nonzero modes show the tag with its previous text.
                    if (Role.Instance.SearchInfos[i].Mode != 0)
                    {

                        UILabel h = GameUtility.FindDeepChild<UILabel>(SearchInfo, "mode");
                        if (Role.Instance.SearchInfos[i].Mode == 1)
                        {
                            h.text = "遭遇战";
                            h.color = new Color(116.0f / 255.0f, 255.0f / 255.0f, 98.0f / 255.0f);
                        }
                        else if (Role.Instance.SearchInfos[i].Mode == 2)
                        {
                            h.text = "特殊战";
                            h.color = new Color(98.0f / 255.0f, 216.0f / 255.0f, 255.0f / 255.0f);
                        }
                        else if (Role.Instance.SearchInfos[i].Mode == 3)
                        {
                            h.text = "连续战";
                            h.color = new Color(255.0f / 255.0f, 192.0f / 255.0f, 98.0f / 255.0f);
                        }
                        else if (Role.Instance.SearchInfos[i].Mode == 4)
                        {
                            h.text = "限时战";
                            h.color = new Color(246.0f / 255.0f, 255.0f / 255.0f, 98.0f / 255.0f);
                        }
                        else if (Role.Instance.SearchInfos[i].Mode == 5)
                        {
                            h.text = "首领战";
                            h.color = new Color(255.0f / 255.0f, 98.0f / 255.0f, 98.0f / 255.0f);
                        }
                        // The tag's TweenScale plays forward each time a tagged event appears.
                        GameUtility.FindDeepChild(SearchInfo, "mode").gameObject.SetActive(true);
                        GameUtility.FindDeepChild<TweenScale>(SearchInfo, "mode").PlayForward();
                        
                    }
                    else
                    {
                        GameUtility.FindDeepChild(SearchInfo, "mode").gameObject.SetActive(false);
                    }


                    // Handlers are assigned with =, replacing the previous event's handler. They
                    // capture i, so a click acts on the index that was shown when the handler was
                    // set.
                    UIEventListener.Get(btnLeft).onClick = (go) =>
                    {

                        //选择 a，触发下一步剧情
                        if (Role.Instance.SearchInfos[i].btnLeft.type == 2)
                        {
                       
                            // For Class 1, the entry at i is replaced in place by the
                            // SearchInfos_son entry whose ID equals the button's plotid. The
                            // cursor stays put, so the redisplay shows that branch event. Any
                            // other Class just moves the cursor on.
                            if (Role.Instance.SearchInfos[i].Class == 1)
                            {
                                Role.SearchInfoData ta = Role.Instance.SearchInfos_son.Find(t => t.ID == Role.Instance.SearchInfos[i].btnLeft.plotid);
                                Role.Instance.SearchInfos.RemoveAt(i);
                                Role.Instance.SearchInfos.Insert(i, ta);
                            }
                            else
                            {
                                curSearchInfoID++;
                            }
                            ShowSearchInfo(curSearchInfoID);

                        }
                        else if (Role.Instance.SearchInfos[i].btnLeft.type == 3)
                        {
                            // Hero HP is read from PlayerPrefs. At or below 30% of max (30 of 100
                            // gives 0.3) a tip refuses the fight and the event is skipped. Above
                            // that, UITrain.CreateEnemy starts the battle with the event's mode,
                            // count and icon.
                            int HeroNowHP = PlayerPrefs.GetInt("Hero1HP");
                            int HeroMaxHP = PlayerPrefs.GetInt("Hero1MaxHP");
                            float hppercent = HeroNowHP / (HeroMaxHP * 1.0f);
                            if (hppercent <= 0.3f)
                            {
                                new ShowTip().showtip("状态不好，不能战斗");
                                curSearchInfoID += 1;
                                ShowSearchInfo(curSearchInfoID);
                            }
                            else
                            {
                                UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).CreateEnemy(Role.Instance.curSceneID, Role.Instance.SearchInfos[i].Mode, Role.Instance.SearchInfos[i].Num, Role.Instance.SearchInfos[i].SearchInfoIcon);
                               
                            }
                        }
                        else if (Role.Instance.SearchInfos[i].btnLeft.type == 4)
                        {
                            // A herb raises RecoverNum by one but never past MaxRecoverNum. Gold
                            // goes to UITrain.SearchReward with the event's Num. In both cases the
                            // cursor then advances.
                            if (Role.Instance.SearchInfos[i].SearchInfoIcon == "herb" && MatchInfo.Instance.RecoverNum < MatchInfo.Instance.MaxRecoverNum)
                            {
                                MatchInfo.Instance.RecoverNum++;
                            }
                            if (Role.Instance.SearchInfos[i].SearchInfoIcon == "gold")
                            {
                                UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).SearchReward(curSceneId,Role.Instance.SearchInfos[i].SearchInfoIcon, Role.Instance.SearchInfos[i].Num);
          
                            }
                            curSearchInfoID += 1;
                            ShowSearchInfo(curSearchInfoID);
                        }
                    };

                    // Same branches as the left-button handler, reading btnRight's type and plotid
                    // instead.
                    UIEventListener.Get(btnRight).onClick = (go) =>
                    {
                        //触发下一步剧情
                        if (Role.Instance.SearchInfos[i].btnRight.type == 2)
                        {
                            if (Role.Instance.SearchInfos[i].Class == 1)
                            {
                                Role.SearchInfoData ta = Role.Instance.SearchInfos_son.Find(t => t.ID == Role.Instance.SearchInfos[i].btnRight.plotid);
                                Role.Instance.SearchInfos.RemoveAt(i);
                                Role.Instance.SearchInfos.Insert(i, ta);
                            }
                            else
                            {
                                curSearchInfoID++;
                            }
                            ShowSearchInfo(curSearchInfoID);

                        }
                        else if (Role.Instance.SearchInfos[i].btnRight.type == 3)
                        {
                            int HeroNowHP = PlayerPrefs.GetInt("Hero1HP");
                            int HeroMaxHP = PlayerPrefs.GetInt("Hero1MaxHP");
                            float hppercent = HeroNowHP / (HeroMaxHP * 1.0f);
                            if (hppercent <= 0.3f)
                            {
                                new ShowTip().showtip("状态不好，不能战斗");
                                curSearchInfoID += 1;
                                ShowSearchInfo(curSearchInfoID);
                            }
                            else
                            {
                                UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).CreateEnemy(Role.Instance.curSceneID, Role.Instance.SearchInfos[i].Mode, Role.Instance.SearchInfos[i].Num, Role.Instance.SearchInfos[i].SearchInfoIcon);
                       
                            }
                        }
                        else if (Role.Instance.SearchInfos[i].btnRight.type == 4)
                        {
                            if (Role.Instance.SearchInfos[i].SearchInfoIcon == "herb" && MatchInfo.Instance.RecoverNum < MatchInfo.Instance.MaxRecoverNum)
                            {
                                MatchInfo.Instance.RecoverNum++;
                            }
                            if (Role.Instance.SearchInfos[i].SearchInfoIcon == "gold")
                            {
                                UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).SearchReward(curSceneId, Role.Instance.SearchInfos[i].SearchInfoIcon, Role.Instance.SearchInfos[i].Num);
                              
                            }
                            curSearchInfoID += 1;
                            ShowSearchInfo(curSearchInfoID);
                        }
                    };






                    // Returning here keeps the closing message below from overwriting a valid
                    // event.
                    return;
                }
            }
            // Reached when there is no displayable event at i. It shows a fixed speaker and one of
            // four closing lines.
            SearchInfo_Icon.atlas = Resources.Load<UIAtlas>("Atlases/characUI");
            SearchInfo_Icon.spriteName = "Jeffrey";
            SearchInfo_Name.text = "杰弗里";
            // r values 1, 2 and 3 each pick their own line; any other value picks the last one.
            int r = NGUITools.RandomRange(0,5);
            if (r == 1)
            {
                SearchInfo_lb.text = "感觉继续探索没有收获，离开吧。";
            }
            else if (r == 2)
            {
                SearchInfo_lb.text = "太过于深入，还是等实力强大后再来吧。";
            }
            else if (r == 3)
            {
                SearchInfo_lb.text = "饥饿到肚子叫，干粮也用完了，还是找地方去解决为好。";
            }
            else
            {
                SearchInfo_lb.text = "这片地区已经被探索完毕了，得换个地方。";
            }
            GameUtility.FindDeepChild(SearchInfo, "mode").gameObject.SetActive(false);
            btnLeft.SetActive(true);
            // Only the left button stays, and SearchFinish turns it into the end button.
            btnRight.SetActive(false);

            SearchFinish();
            
        }

        /// <summary>
        /// 探索结束
        /// </summary>
        void SearchFinish()
        {
            btnLeft.SetActive(true);
            GameUtility.FindDeepChild<UILabel>(btnLeft, "lb").text = "结束";          
            GameUtility.FindDeepChild(btnLeft, "coin_icon").gameObject.SetActive(false);
            GameUtility.FindDeepChild(btnLeft, "cost").gameObject.SetActive(false);
            UIEventListener.Get(btnLeft).onClick = (go) =>
            {
                curSearchInfoID = 0;
                UIManager.GetInstance().HideWindow(WindowID.WindowID_Member);
                UIManager.GetInstance().HideWindow(WindowID.WindowID_Search);
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Train);
                if (Bonjour.GetMapState() == false)
                {
                    Bonjour.ShowMap();
                }
                UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).SearchFinish(curSceneId);
                UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).CheckTask(0, 2);
            };
        }

        /// <summary>
        /// Coroutine that lowers the progress slider by 0.02 each frame (nowprocess / 50 /
        /// nowprocess) until the value drops below 1 - nowprocess, updating the percent label at
        /// each step. For example, nowprocess 0.3 from a full bar stops just under 0.7 after about
        /// 16 frames. A nowprocess of exactly 1 sets the bar to full instead.
        /// </summary>
        IEnumerator Searching(float nowprocess)
        {
            if (nowprocess == 1.0f)
            {
                SearchProcess.value = 1.0f;
                // ToString("0") rounds to a whole percent, so a value of 1.0 shows "100%".
                GameUtility.FindDeepChild<UILabel>(SearchProcess.gameObject, "process").text = (SearchProcess.value * 100).ToString("0") + "%";
            }
            else
            {
                while (SearchProcess.value >= 1.0f - nowprocess)
                {
                    SearchProcess.value = SearchProcess.value - nowprocess / 50 / nowprocess;
                    GameUtility.FindDeepChild<UILabel>(SearchProcess.gameObject, "process").text = (SearchProcess.value * 100).ToString("0") + "%";
                    yield return new WaitForEndOfFrame();

                }
            }

        }

        /// <summary>
        /// Reads a signed number of at most two digits from fixed offsets near the end of the text
        /// after '@', and applies it as a temporary change on UITrain. The ninth character also
        /// takes part in choosing which stat changes.
        /// </summary>
        public void ResolveString(string str)
        {

              // Requires a sibling named "UITrain(Clone)" under the same parent; its UITrain
              // component receives the change.
              UITrain uitrain = transform.parent.Find("UITrain(Clone)").GetComponent<UITrain>();

                char[] chars = str.ToCharArray();
                int a = chars.Length;
                // Percent form, where the '%' sits fourth from the end. For text ending in "-12%"
                // plus three more characters: num0 = 2 and num1 = 1, so HPchange = -12, which is
                // passed on as -0.12.
                if (chars[a - 4] == '%')
                {
                    int HPchange = 0;
                    // int.Parse throws FormatException when this character is not a digit.
                    int num0 = int.Parse(chars[a - 5].ToString());
                    int num1 = 0;
                    // Only two digits are read. A digit left of the tens position is ignored, so
                    // the magnitude is at most 99.
                    if (int.TryParse(chars[a - 6].ToString(), out num1))
                    {
                        HPchange = num1 * 10 + num0;
                        if (chars[a - 7] == '-')
                        {
                            HPchange = HPchange * -1;
                        }
                    }
                    else
                    {
                        HPchange = num0;
                        if (chars[a - 6] == '-')
                        {
                            HPchange = HPchange * -1;
                        }
                    }
                    // The ninth character picks the stat. '攻' sends the fraction to
                    // TemporaryAtDamage; anything else sends it to TemporaryHP.
                    if (chars[8] == '攻')
                        uitrain.TemporaryAtDamage(HPchange / 100f);
                    else
                        uitrain.TemporaryHP(HPchange / 100f);
                }
                else if (chars[8] != '体')
                {
                    int HPchange = 0;
                    int num0 = int.Parse(chars[a - 4].ToString());
                    int num1 = 0;
                    if (int.TryParse(chars[a - 5].ToString(), out num1))
                    {
                        HPchange = num1 * 10 + num0;
                        if (chars[a - 6] == '-')
                        {
                            HPchange = HPchange * -1;
                        }
                    }
                    else
                    {
                        HPchange = num0;
                        if (chars[a - 5] == '-')
                        {
                            HPchange = HPchange * -1;
                        }
                    }
                    uitrain.TemporaryPointnum(HPchange);

                }

        }
        #endregion
    }
}

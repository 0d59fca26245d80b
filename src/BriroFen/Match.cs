using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// Battle manager 
    /// </summary>
    public class Match : MonoBehaviour
    {

        public Transform uimatching; // UI matching
        public Transform lbArea; // Static place display battle information
        private UITextList MatchDetail; // Matching information
        public Transform OneTeam; // my team
        public Transform TwoTeam; // enemy team
        public Transform map; // map
        private UISlider TimeBar; // Battle progress bar
        private GameObject SkillList; // The release of skills and released skills to accumulate release position
        private GameObject SkillInfo; // Release skill

        /// <summary>
        /// End of Battle Countdown
        /// </summary>
        private UILabel lbTL;

        private float timerate = 0.02f; // Battle time parameters
        private float timelimitrate = 1f; // End of Battle Countdown parameters

        private int speed = 1; // battle speed

        private bool isFirstChoose = true; // First determine whether the enemy choose

        /// <summary>
        /// Matching begin?
        /// </summary>
        public bool Fight;

        /// <summary>
        /// the Round Over?
        /// </summary>
        public bool round; // Rounds are over?

        /// <summary>
        /// is AutoFight ?
        /// </summary>
        public bool AutoFight; // Is AutoFight ?
        /// <summary>
        /// time
        /// </summary>
        public int time; // time


        /// <summary>
        /// Current Round Num
        /// </summary>
        public int RoundNum; // round


        /// <summary>
        /// whose wave
        /// </summary>
        public int WaveNum;


        public int TimeLimit;// limit Time
        private bool TimeLimitSig = false;


       

        private bool isFirstEnemy;



        private bool isTimeBarOver;

        /// <summary>
        /// marks Point  Castle one
        /// </summary>
        private GameObject signPoint1;

        /// <summary>
        /// marks Point  Castle two
        /// </summary>
        private GameObject signPoint2;

        public bool IsTimeBarOver
        {
            get { return isTimeBarOver; }
            set { isTimeBarOver = value; }
        }

        private void OnEnable()
        {
            isFirstChoose = true;
            isFirstEnemy = false;
            isTimeBarOver = true;
        }

        /// <summary>
        /// Has been loaded just when the data initialization 
        /// </summary>
        void Start()
        {
            // Find Component
            MatchDetail = lbArea.GetComponent<UITextList>();
            TimeBar = GameUtility.FindDeepChild<UISlider>(gameObject, "Tab/timebar");
            signPoint1=GameUtility.FindDeepChild(TimeBar.gameObject,"SignPoint1").gameObject;
            signPoint2 = GameUtility.FindDeepChild(TimeBar.gameObject, "SignPoint2").gameObject;
            SkillList = GameUtility.FindDeepChild(gameObject, "Fight/Content 3/SkillChooseArea/SkillList").gameObject;
            SkillInfo = GameUtility.FindDeepChild(gameObject, "Tab/SkillInfo").gameObject;
            // Editor wiring: the fight's opening ends once the enemies' entrance tween has played.
            EventDelegate.Add(TwoTeam.GetComponent<TweenPosition>().onFinished, FightStart);
            //Init Param
            MatchSearch();
            time = 0;
            RoundNum = 0;
            WaveNum=1;

            AutoFight = false;
            Time.fixedDeltaTime = 0.02f;

            TargetChoose();
            
        }

     

        /// <summary>
        /// Physical function execution 
        /// </summary>
        void FixedUpdate()
        {

            // The clock only advances during a round or in auto fight; with both false, time and
            // the bar stay frozen while the countdown below keeps running.
            if (round || AutoFight)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so with
                // fixedDeltaTime 0.02 and speed 1 this reaches zero about once per physics step.
                // Speed 2 halves that, so a 100-tick round takes about 2 s at speed 1 and about 1
                // s at speed 2.
                timerate -= Time.deltaTime * speed;
                if (timerate < 0)
                {
                    // Reload rather than subtract the overshoot, so leftover time is dropped and
                    // each tick is at least 0.02 s of scaled time.
                    timerate = 0.02f; // 20 millisecond execution
                    time++;       // Record of time

                    // Individual actions (script) at each point in time
                    GameUtility.FindDeepChild<MatchAction>(OneTeam.gameObject, "Hero1/Action").RoundStart(time);
                    GameUtility.FindDeepChild<MatchAction>(OneTeam.gameObject, "Hero2/Action").RoundStart(time);
                    GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero1/Action").RoundStart(time);
                    // The second enemy may be inactive in a one-enemy fight, so its action is only
                    // ticked when its object is active.
                    if (TwoTeam.Find("Hero2").gameObject.activeSelf)
                    {
                        GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero2/Action").RoundStart(time);
                    }
                    // The bar fills linearly over a round, for example time 50 gives 0.5 and time
                    // 100 gives 1.0 before being reset to 0 below.
                    TimeBar.value = time / 100.0f; // Synchronization Progress bar
                    // Clicks on enemies are refused while this is false, so target changes are
                    // blocked for the whole running round.
                    isTimeBarOver = false;
                    // end of a round
                    if (time >= 100)
                    {
                        TimeBar.value = 0.0f;
                        RoundNum++;
                        //skillclear
                        SkillListClear();

                        uimatching.GetComponent<UIMatching>().ResetPoint();

                        // Turns flag bit
                        round = false;

                        // Time set 0
                        time = 0;

                        // This must be set before CheckRoundTimeOver, which does nothing while it
                        // is false.
                        isTimeBarOver = true;

                       // Retargeting runs first so the sign markers shown next reflect the state
                       // after the round.
                       CheckRoundTimeOver();
                       //show sign
                       ShowSign();
                    }
                }
            }

            //Battle countdown checks
            if (Fight)
            {

                // This countdown is unscaled by speed, so the time limit always counts real
                // fixed-step seconds even at double speed.
                timelimitrate -= Time.deltaTime;
                if (timelimitrate < 0)
                {
                    // For example, TimeLimit 30 reaches zero and calls Lose after about 30 such
                    // one-second steps.
                    timelimitrate = 1;
                    TimeLimitOverCheck();
                }
                // The outcome is checked every fixed step while fighting, not only at round ends.
                FinishCheck();
            }

            // Between rounds, enemy selection is turned off while the background scrolls or in
            // auto fight, and turned on otherwise.
            if (!round)
            {
                // Background moves or changing matches , eliminate awareness
                if (map.GetComponent<MatchMap>().move || AutoFight)
                {
                    UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).DisableChoose();
                }
                else
                {
                    UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).AbleChoose();
                }
            }
        }



        /// <summary>
        /// Chack Round Time Over
        /// </summary>
        public void CheckRoundTimeOver()
        {

            //The current target is death and finished the attack, reselection target.
            //The round is dead   if both play are death
            //isTimeBarOver is judge this round is over ---------------if not ,we can have a click
            if (isTimeBarOver)
            {
                // With both enemies alive, both must have finished attacking before a new target
                // is picked. Otherwise only the living one is checked, and Hero2 is tested before
                // Hero1.
                if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero1/Action").IsAlive() && GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero2/Action").IsAlive())
                {
                    if (GameUtility.FindDeepChild<MatchHeroInfo>(TwoTeam.gameObject, "Hero1").IsAttackOver && GameUtility.FindDeepChild<MatchHeroInfo>(TwoTeam.gameObject, "Hero2").IsAttackOver)
                        ResetTargetChoose();
                }
                else if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero2/Action").IsAlive())
                {
                    if (GameUtility.FindDeepChild<MatchHeroInfo>(TwoTeam.gameObject, "Hero2").IsAttackOver)
                    {
                        ResetTargetChoose();
                    }
                }
                else if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero1/Action").IsAlive())
                {
                    if (GameUtility.FindDeepChild<MatchHeroInfo>(TwoTeam.gameObject, "Hero1").IsAttackOver)
                        ResetTargetChoose();
                }
            }
        }

        /// <summary>
        /// show sign
        /// </summary>
        public void ShowSign()
        {

           var leftAction= GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero1/Action");
           var rightAction = GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero2/Action");

           var p1=leftAction.EnemySignPoint;
           var p2 = rightAction.EnemySignPoint;

           var issign1 = leftAction.IsSign;
           var issign2 = rightAction.IsSign;

           // Each marker is only updated while its enemy is alive; otherwise the
           // marker keeps its previous state and position.
           if (leftAction.IsAlive())
           {
               signPoint1.SetActive(issign1);
              signPoint1.transform.position= leftAction.EnemySignPoint;
           }

           if (rightAction.IsAlive())
           {
               signPoint2.SetActive(issign2);
               signPoint2.transform.position = rightAction.EnemySignPoint;
           }
           
        }


        /// <summary>
        /// Matching player finds the sequence of events
        /// </summary> 
        private void MatchSearch()
        {

            // The search animation runs only when the enemy team is not ready yet; a ready team
            // skips straight to the existing state.
            if (!TwoTeam.GetComponent<MatchEnemy>().twoteamready)
            {
                // The background display
                map.GetComponent<MatchMap>().move = true;

                // Image Characters running Animation
                TwoTeam.Find("Hero1").GetComponent<MatchHeroInfo>().Animation_Run();
                TwoTeam.Find("Hero2").GetComponent<MatchHeroInfo>().Animation_Run();
                OneTeam.Find("Hero1").GetComponent<MatchHeroInfo>().Animation_Run();
                OneTeam.Find("Hero2").GetComponent<MatchHeroInfo>().Animation_Run();

                // All data loading is completed set
                Invoke("FinishSearch", 2);
            }

        }

        /// <summary>
        /// After the match and the execution of these events
        /// </summary>
        private void FinishSearch()
        {
            // Only our heroes are set to idle; the enemy team's own animations are left to the
            // enemy team component.
            TwoTeam.GetComponent<MatchEnemy>().Ready(true);// Matching characters displayed 

            map.GetComponent<MatchMap>().move = false;// Stop moving background

            // Image Characters running results animation
            OneTeam.Find("Hero1").GetComponent<MatchHeroInfo>().Animation_Idle();
            OneTeam.Find("Hero2").GetComponent<MatchHeroInfo>().Animation_Idle();

        }


        /// <summary>
        /// Battle starts running
        /// </summary>
        public void FightStart()
        {
            // Fight must be true before targeting, since the countdown and outcome checks in
            // FixedUpdate depend on it.
            Fight = true;
            // The initial selection of the target
            ResetTargetChoose();

            // Enemy positions are reset after the first target is chosen.
            GameUtility.FindDeepChild<MatchHeroInfo>(TwoTeam.gameObject, "Hero1").InitPos();
            GameUtility.FindDeepChild<MatchHeroInfo>(TwoTeam.gameObject, "Hero2").InitPos();
        }

        /// <summary>
        /// Matching information display
        /// </summary>
        /// <param name="type">0 Battle starting 1 our attack enemy 3 enemy attack</param>
        /// <param name="ori">Releasing skill name</param>
        /// <param name="target">People or enemies release skill or attack</param>
        /// <param name="damage">damage</param>
        public void MatchLabel(int type, string ori, string target, int damage)
        {
            string getcontent = string.Empty;

            System.DateTime aNow = System.DateTime.Now;

            // "T" is the long time pattern of the current culture, so the log stamp format follows
            // the device culture.
            string writefileTime = System.DateTime.Now.ToString("T");
            // Type 2 and any other value add a line holding only the time stamp.
            if (type == 0) getcontent = "战斗开始";
            else if (type == 1) getcontent = "我方［" + ori + "］对敌方［" + target + "］造成[FF6A6A]" + damage + "[-]伤害";
            else if (type == 3) getcontent = "敌方［" + ori + "］对我方［" + target + "］造成[FF6A6A]" + damage + "[-]伤害";
            // Each entry is two lines: the time stamp, then the message with NGUI color tags
            // around the damage value.
            MatchDetail.Add(writefileTime + "\n" + getcontent);
        }

        /// <summary>
        /// display the wounds caused by the attack
        /// </summary>
        private void MatchDamage()
        {

        }


        /// <summary>
        /// The label passed in is kept and updated every second until the limit closes; the
        /// parameter hides the field of the same name.
        /// </summary>
        public void TimeLimitStart(UILabel lbtimelimit, int time)
        {
            lbtimelimit.text = time.ToString();
            TimeLimit = time;
            lbTL = lbtimelimit;
            TimeLimitSig = true;

        }


        public void TimeLimitClose()
        {
            TimeLimitSig = false;
        }

        private void TimeLimitOverCheck()
        {
            if (TimeLimitSig)
            {
 
                    // A limit started at zero or less ends the fight on the first one-second step.
                    TimeLimit--;
                    lbTL.text = TimeLimit.ToString();

                    if (TimeLimit<=0)
                    {
                        Lose();
                    }
                
           }
        }


        /// <summary>
        /// Fighting to determine the outcome of the execution
        /// </summary>
        private void FinishCheck()
        {
            // All can not object
            if (OneTeam.GetChild(0).GetComponent<MatchHeroInfo>().nowState == MatchHeroInfo.State.Death && OneTeam.GetChild(1).GetComponent<MatchHeroInfo>().nowState == MatchHeroInfo.State.Death)
            {
                // Loss is tested before win, so if all heroes on both sides are down in the same
                // step the fight is lost.
                Lose();
            }
            //  Can certainly enemy objects as long as one of them has engaged in the right to have killed
            else if (TwoTeam.GetChild(0).GetComponent<MatchHeroInfo>().nowState == MatchHeroInfo.State.Death && TwoTeam.GetChild(1).GetComponent<MatchHeroInfo>().nowState == MatchHeroInfo.State.Death)
            {
                // Attack Team determination, whether to have killed
                if (OneTeam.GetChild(0).Find("Action").GetComponent<MatchAction>().GetFinishsig())
                {

                    // In match type 3 the first wave leads to a second wave instead of a win;
                    // WaveNum is not advanced in this class.
                    if (MatchInfo.Instance.MatchType == 3 &&
                        WaveNum < 2) //the first battle of the third kind of Matching
                    {
                        UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).NextWaveReady();
                    }
                    else
                    {
                        Win();
                    }
                }
                else
                {
                    Lose();
                }
            }

        }

        /// <summary>
        /// Failure to set
        /// </summary>
        private void Lose()
        {
            // Lose and Win reset the same state and differ only in the result text shown.
            Fight = false;
            time = 0;

            TimeBar.value = 0;

            round = false;
            AutoFight = false;
            TimeLimitSig = false;
            UIManager.GetInstance().ShowMatchResultBox("Failed", MatchInfo.Instance.MatchID);

            // The temporary match values are reset after the result box is requested, so the box
            // is shown before they are cleared.
            MatchInfo.Instance.TemporaryAtDamage = 0.0f;
            MatchInfo.Instance.TemporaryHP = 0.0f;
            MatchInfo.Instance.TemporaryPointnum = 0;

            LocalAddHeroHealthy.Instance.IsMatching = false;
        }

        // Winning settings
        private void Win()
        {
            Fight = false;
            time = 0;
            TimeBar.value = 0;

            round = false;
            AutoFight = false;
            TimeLimitSig = false;
            UIManager.GetInstance().ShowMatchResultBox("Win", MatchInfo.Instance.MatchID);

            MatchInfo.Instance.TemporaryAtDamage = 0.0f;
            MatchInfo.Instance.TemporaryHP = 0.0f;
            MatchInfo.Instance.TemporaryPointnum = 0;

            LocalAddHeroHealthy.Instance.IsMatching = false;

           

        }


        /// <summary>
        /// Empty Matching operation
        /// </summary>
        public void Clear()
        {
            MatchDetail.Clear(); // Clear Matching area
            SkillListClear();

            // Animation Characters running end
            OneTeam.Find("Hero1").GetComponent<MatchHeroInfo>().Animation_Idle();
            // Marking the enemy team not ready is what lets MatchSearch below start a new search.
            TwoTeam.GetComponent<MatchEnemy>().Ready(false);

            Fight = false;
            round = false;
            AutoFight = false;
            TimeBar.value = 0; // Clear timebar Progress bar
            // Every hero's saved damage is reset to 0 with the second argument 1, including the
            // second enemy even when it is inactive.
            OneTeam.Find("Hero1").Find("Action").GetComponent<MatchAction>().SaveDamage(0, 1);
            OneTeam.Find("Hero2").Find("Action").GetComponent<MatchAction>().SaveDamage(0, 1);
            TwoTeam.Find("Hero1").Find("Action").GetComponent<MatchAction>().SaveDamage(0, 1);
            TwoTeam.Find("Hero2").Find("Action").GetComponent<MatchAction>().SaveDamage(0, 1);

            // Fight over the restoration after point
            UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).ResetPoint();

            time = 0; // clear  Current Time
            // Clearing ends by starting a new search, so Clear both resets and restarts the match
            // flow.
            MatchSearch();
        }


        /// <summary>
        /// Skill row interface clear
        /// </summary>
        public void SkillListClear()
        {
            SkillInfo.SetActive(false);
            //Reduction table skill location
            SkillList.transform.parent.localPosition = new Vector3(0, 80, 0);
            SkillList.transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
            // DestroyImmediate is needed here because Destroy is deferred and childCount would
            // never drop, making the loop endless.
            while (SkillList.transform.childCount != 0)
            {
                DestroyImmediate(SkillList.transform.GetChild(0).gameObject);
            }
        }


        /// <summary>
        /// Battle speed switching
        /// </summary>
        /// <returns>Current battle speed</returns>
        public int SpeedChange()
        {
            //speed initial 1 
            speed = speed == 1 ? 2 : 1;

            OneTeam.Find("Hero1").GetComponent<MatchHeroInfo>().SetAnimationSpeed(speed);
            OneTeam.Find("Hero2").GetComponent<MatchHeroInfo>().SetAnimationSpeed(speed);

            TwoTeam.Find("Hero1").GetComponent<MatchHeroInfo>().SetAnimationSpeed(speed);
            TwoTeam.Find("Hero2").GetComponent<MatchHeroInfo>().SetAnimationSpeed(speed);

            return speed;
        }

        /// <summary>
        /// Obtain battle in time
        /// </summary>
        /// <returns>Battle in Time</returns>
        public int GetTime()
        {
            return time;
        }

        public void TargetChoose()
        {
            // Clicking an enemy only retargets when it is alive, the round
            // clock is idle and that enemy has finished attacking.
            UIEventListener.Get(GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero1/HeroMo/cha").gameObject).onClick = delegate(GameObject go)
            {
                if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero1/Action").IsAlive() && isTimeBarOver && GameUtility.FindDeepChild<MatchHeroInfo>(TwoTeam.gameObject, "Hero1").IsAttackOver)
                {
                    // In auto fight the target is still changed, but the selection marker is left
                    // unchanged.
                    if (!AutoFight)
                    {
                        GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero1/HeroMo/cha/TargetSelect").gameObject.SetActive(true);
                        GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero2/HeroMo/cha/TargetSelect").gameObject.SetActive(false);
                    }

                    //  Add in the target selected skills
                    GameUtility.FindDeepChild<MatchAction>(OneTeam.gameObject, "Hero1/Action").Target = GameUtility.FindDeepChild(
                        TwoTeam.gameObject, "Hero1").gameObject;

                    GameUtility.FindDeepChild<MatchAction>(OneTeam.gameObject, "Hero2/Action").Target = GameUtility.FindDeepChild(
                        TwoTeam.gameObject, "Hero1").gameObject;
                    // This remembers which enemy was picked last so the next automatic reselection
                    // prefers the same one.
                    isFirstEnemy = true;
                }
            };

            UIEventListener.Get(GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero2/HeroMo/cha").gameObject).onClick = delegate(GameObject go)
            {
                if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero2/Action").IsAlive() && isTimeBarOver && GameUtility.FindDeepChild<MatchHeroInfo>(TwoTeam.gameObject, "Hero2").IsAttackOver)
                {
                    if (!AutoFight)
                    {
                        GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero1/HeroMo/cha/TargetSelect").gameObject.SetActive(false);
                        GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero2/HeroMo/cha/TargetSelect").gameObject.SetActive(true);
                    }
                    //Add in the target selected skills
                    GameUtility.FindDeepChild<MatchAction>(OneTeam.gameObject, "Hero1/Action").Target = GameUtility.FindDeepChild(
                        TwoTeam.gameObject, "Hero2").gameObject;
                    GameUtility.FindDeepChild<MatchAction>(OneTeam.gameObject, "Hero2/Action").Target = GameUtility.FindDeepChild(
                        TwoTeam.gameObject, "Hero2").gameObject;
                    isFirstEnemy = false;
                }
            };
        }

        public void ResetTargetChoose()
        {
            var h1 = GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero1/HeroMo/cha/TargetSelect").gameObject;
            var h2 = GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero2/HeroMo/cha/TargetSelect").gameObject;

            var act1 = GameUtility.FindDeepChild<MatchAction>(OneTeam.gameObject, "Hero1/Action");
            var act2 = GameUtility.FindDeepChild<MatchAction>(OneTeam.gameObject, "Hero2/Action");

            var hero1 = GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero1").gameObject;
            var hero2 = GameUtility.FindDeepChild(TwoTeam.gameObject, "Hero2").gameObject;
            //The initial position transfer enemy target selection, reference to position
            if (isFirstChoose)
            {
                // This is cleared even when neither enemy qualifies; OnEnable sets it again.
                isFirstChoose = false;
                if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero1/Action").IsAlive())
                {
                    if (!AutoFight) 
                    {
                        h1.SetActive(true);
                        h2.SetActive(false);
                    }
                    act1.Target = hero1;
                    act2.Target = hero1;
                    isFirstEnemy = true;
                }
                else if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero2/Action").IsAlive())
                {
                    if (!AutoFight) 
                    {
                        h1.SetActive(false);
                        h2.SetActive(true);
                    }
                    act1.Target = hero2;
                    act2.Target = hero2;
                    isFirstEnemy = false;
                }
            }
                //Who selected the target of last round , Setting Target
            else if (isFirstEnemy)
            {
                // The branches differ only in which enemy is tried first: Hero1 when it was the
                // last pick, Hero2 otherwise.
                if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero1/Action").IsAlive())
                {
                    if (!AutoFight) 
                    {
                        h1.SetActive(true);
                        h2.SetActive(false);
                    }
                    act1.Target = hero1;
                    act2.Target = hero1;
                    isFirstEnemy = true;
                }
                else if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero2/Action").IsAlive())
                {
                    if (!AutoFight) 
                    {
                        h1.SetActive(false);
                        h2.gameObject.SetActive(true);
                    }
                    act1.Target = hero2;
                    act2.Target = hero2;
                    isFirstEnemy = false;
                }
            }
            else
            {
                if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero2/Action").IsAlive())
                {
                    if (!AutoFight) 
                    {
                        h1.SetActive(false);
                        h2.gameObject.SetActive(true);
                    }
                    act1.Target = hero2;
                    act2.Target = hero2;
                    isFirstEnemy = false;
                }
                else if (GameUtility.FindDeepChild<MatchAction>(TwoTeam.gameObject, "Hero1/Action").IsAlive())
                {
                    if (!AutoFight)
                    {
                        h1.SetActive(true);
                        h2.SetActive(false);
                    }
                    act1.Target = hero1;
                    act2.Target = hero1;
                    isFirstEnemy = true;
                }
            }
        }
    }
}

/*
 * Shows the end-of-match popup and routes the player onward from it. SetMsg records a win or loss,
 * styles the header, and asks the server for a gold reward; MatchResultCallback then fills the
 * gold label and an optional extra item, and adds the gold to Role. The Back handler reads the
 * stored result and the level set by SetLevel to choose which windows to reopen. Continue resets
 * the match for another round. Showing and hiding play the TweenScale on the Center object forward
 * or in reverse, with IsLock set until the tween finishes.
 */
using UnityEngine;
using System;

namespace BriroFen
{
    public class UIMatchResultBox : UIBaseWindow, IWindowAnimation
    {
        #region Private Fields
        UILabel lbMsg;
        UILabel lbCenter;
        UILabel lbRight;
        UILabel lbLeft;

        UISprite sprSprite;
        UILabel lbWinorLose;

        GameObject btnBack;
        GameObject btnContinue;
        GameObject btnLeft;
        GameObject btnRight;
        GameObject btnCenter;
        GameObject btnClose;



        GameObject objAnimation;  //需要动画的游戏物体

        //奖励结果界面
        UILabel lbexp;
        UILabel lbgold;

        /// <summary>
        /// Set to 1 after a win and 0 after any other message by SetMsg, and read by both button
        /// handlers.
        /// </summary>
        int result;
        /// <summary>
        /// Number before the "m" in the string given to SetLevel; it stays 0 if SetLevel is never
        /// called.
        /// </summary>
        int level;
        /// <summary>
        /// Fetched from objAnimation by the first enter or quit animation and reused after that.
        /// </summary>
        TweenScale twScale;

        #endregion
        #region Inherited Methods
        public UIMatchResultBox()
        { }

        public override void InitWindowOnAwake()
        {
            // The window ID and window data are set before base.InitWindowOnAwake runs, so they
            // are already in place while it runs.
            this.windowID = WindowID.WindowID_MatchResultBox;
            this.InitWindowData();
            base.InitWindowOnAwake();

            lbMsg = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Msg/Label");
            sprSprite = GameUtility.FindDeepChild<UISprite>(this.gameObject, "Msg/Sprite");
            lbWinorLose = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Msg/Sprite/Label");

            objAnimation = GameUtility.FindDeepChild(this.gameObject, "Center").gameObject;
            btnBack = GameUtility.FindDeepChild(this.gameObject, "Center/Btns/Btn_Back").gameObject;
            btnContinue = GameUtility.FindDeepChild(this.gameObject, "Center/Btns/Btn_Continue").gameObject;
            btnCenter = GameUtility.FindDeepChild(this.gameObject, "Center/Btns/CenterBtn").gameObject;
            btnLeft = GameUtility.FindDeepChild(this.gameObject, "Center/Btns/LeftBtn").gameObject;
            btnRight = GameUtility.FindDeepChild(this.gameObject, "Center/Btns/RightBtn").gameObject;
            lbCenter = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Btns/CenterBtn/Label");
            lbLeft = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Btns/LeftBtn/Label");
            lbRight = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Btns/RightBtn/Label");
            lbexp = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Msg/Exp/label");
            lbgold = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Msg/Gold/label");




            // Clears the gold label left by the last reward reply, closes this box, and then
            // rebuilds the screen behind it according to result, the boss flag and level.
            UIEventListener.Get(btnBack).onClick = delegate(GameObject go)
            {
                lbgold.text = string.Empty;
	            UIManager.GetInstance().CloseMatchResultBox();
                // Only a win credits task targets and clears the stored enemy and finish info; a
                // loss leaves both in MatchInfo.
                if (result == 1)
                {
                    CompleteTaskTarget();

                    MatchInfo.Instance.MatchEnemyInfo = string.Empty;
                    MatchInfo.Instance.MatchFinishInfo = string.Empty;
                    UIManager.GetInstance().HideWindow(WindowID.WindowID_Matching);
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_TopBar);
                    // Reads the boss flag from the Matching window script after that window is
                    // hidden, so the script must still be reachable through UIManager.
                    if (UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).GetBoss())
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Train);
                        UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).HideStory();

                        if (!Bonjour.GetMapState())
                        {
                            Bonjour.ShowMap();
                        }
                    }
                    else
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Search);
                        int curSearchInfoID = UIManager.GetInstance().GetGameWindowScript<UISearch>(WindowID.WindowID_Search).curSearchInfoID;

                        // For level 1 or 2, the search window's current info ID is incremented
                        // locally and the next entry is shown; for example, ID 4 shows entry 5.
                        if (level == 1 || level == 2)
                        {
                            ++curSearchInfoID;
                            UIManager.GetInstance().GetGameWindowScript<UISearch>(WindowID.WindowID_Search).ShowSearchInfo(curSearchInfoID);

                        }
                        // Levels 9 and -1 are checked separately after the search window is shown;
                        // any other level only shows the search window.
                        if (level == 9)
                        {
                            UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).campscenein();
                            UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).HidetoRightScene();
                        }
                        if(level==-1)
                        {
                            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Train);
                            UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).HideStory();

                            if (!Bonjour.GetMapState())
                            {
                                Bonjour.ShowMap();
                            }
                        }
                    }

                }
                else
                {
                    // On a loss, the player goes back to the search window, or to the train window
                    // when the match was a boss fight.
                    UIManager.GetInstance().HideWindow(WindowID.WindowID_Matching);
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_TopBar);

                    if (!UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).GetBoss())
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Search);
                    }
                    else
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Train);
                    }
                }
            };


            // Continue keeps the player in matching: on a win it first refreshes the enemy list in
            // the search window, then resets the match for both outcomes.
            UIEventListener.Get(btnContinue).onClick = delegate(GameObject go)
            {
                lbgold.text = string.Empty;
                UIManager.GetInstance().CloseMatchResultBox();
                if (result == 1)
                {
                    UIManager.GetInstance().GetGameWindowScript<UISearch>(WindowID.WindowID_Search).UpdateEnemy();
                    MatchInfo.Instance.MatchEnemyInfo = string.Empty;
                    MatchInfo.Instance.MatchFinishInfo = string.Empty;
                }

                UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).ResetMatch();


                // The temporary attack damage, HP and point values are zeroed after ResetMatch, so
                // the next round starts from zero whatever ResetMatch does.
                MatchInfo.Instance.TemporaryAtDamage = 0f;
                MatchInfo.Instance.TemporaryHP = 0f;
                MatchInfo.Instance.TemporaryPointnum = 0;
            };
            

        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            // Configured as a popup with a background collider that does nothing to other windows
            // when shown.
            this.windowData.windowType = UIWindowType.PopUp;
            this.windowData.showMode = UIWindowShowMode.DoNothing;
            this.windowData.colliderMode = UIWindowColliderMode.WithBg;
        }

        public override void ResetWindow()
        {
            base.ResetWindow();
            // Hides the optional buttons and Continue on each reset; the Set*BtnCallBack methods
            // turn the three optional buttons back on. Back is never hidden here.
            NGUITools.SetActive(btnCenter, false);
            NGUITools.SetActive(btnLeft, false);
            NGUITools.SetActive(btnRight, false);
            NGUITools.SetActive(btnContinue, false);

        }
        #endregion
        #region Public Methods

        public void SetMsg(string msg)
        {
            int GoldRate = 0;
            // Only the exact string "Win" counts as a win; any other value, null included, takes
            // the loss branch.
            if (msg == "Win")
            {
                lbMsg.text = "恭喜过关！！";
                // Unity Color uses components from 0 to 1, so each 0–255 channel is divided by
                // 255.
                sprSprite.color = new Color(154.0f / 255, 239.0f / 255, 69.0f / 255);
                // NGUI colour markup: [RRGGBB] sets the text colour and [-] ends it.
                lbWinorLose.text = "[74FF62]胜利[-]";

                this.result = 1;
                GoldRate = 5;
            }
            else
            {
                lbMsg.text = "也许你并没有达成通关条件";
                sprSprite.color = new Color(1.0f, 102.0f / 255, 51.0f / 255);
                lbWinorLose.text = "[ff6633]失败[-]";

                this.result = 0;
                GoldRate = 1;
            }

            #region Result

            //发送请求加金币
            ActionParam param = new ActionParam();
            param["Result"] = result.ToString();
            param["GoldRate"] = GoldRate.ToString();
            // Sends the result and GoldRate (5 on a win, 1 otherwise) as strings;
            // MatchResultCallback handles the reply.
            Net.Instance.Send(2002, MatchResultCallback, param, true);
            #endregion
        }

        public void SetLevel(string l)
        {
            // Splits at the first "m" and parses the part before it; for example, "3m5" gives
            // index 1, s1 "3" and level 3. A string with no "m" makes Substring throw, and a
            // non-numeric prefix makes Convert.ToInt16 throw.
            int index = l.IndexOf("m");
            string s1 = l.Substring(0, index);
            string s2 = l.Substring(index + 1, l.Length - s1.Length - 1);
            this.level = System.Convert.ToInt16(s1);

        }

        public void SetCenterBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
        {
            lbCenter.text = msg;
            NGUITools.SetActive(btnCenter, true);
            // Assigning onClick replaces any earlier handler, so only the callback from the latest
            // call runs.
            UIEventListener.Get(btnCenter).onClick = callBack;
        }

        public void SetLeftBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
        {
            lbLeft.text = msg;
            NGUITools.SetActive(btnLeft, true);
            UIEventListener.Get(btnLeft).onClick = callBack;
        }

        public void SetRightBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
        {
            lbRight.text = msg;
            NGUITools.SetActive(btnRight, true);
            UIEventListener.Get(btnRight).onClick = callBack;
        }

        public void CompleteTaskTarget()
        {

            // Each enemy in MatchInfo counts once against every task that has a target with that
            // enemy's name; an enemy name that appears twice counts twice.
            foreach (MatchInfo.EnemyData enemy in MatchInfo.Instance.Enemy)
            {
                foreach (TaskInfor.TaskData td in TaskInfor.Instance.Tasks)
                {
                    // FindIndex returns only the first matching target, so a second target with
                    // the same name in one task is never advanced.
                    int index = td.TaskTargets.FindIndex(r => r.TargetName == enemy.EnemyName);
                    if (index != -1)
                    {
                        td.TaskTargets[index].CurNum++;
                        // TaskComplete is only ever set to true here and is never cleared, even if
                        // CurNum somehow stays below NeedNum later.
                        if (td.TaskTargets[index].CurNum >= td.TaskTargets[index].NeedNum)
                            td.TaskComplete = true;
                        // Builds the progress text from the target name and counts; for example,
                        // target "Wolf" with CurNum 2 and NeedNum 3 gives the prefix followed by
                        // "Wolf2/3".
                        td.TaskShow = "击败" + td.TaskTargets[index].TargetName + td.TaskTargets[index].CurNum + "/" + td.TaskTargets[index].NeedNum;

                        TaskInfor.Instance.TaskProcessUpdate(td);
                    }
                }
            }
        }

         #region Animation

        /// <summary>
        /// 显示物体
        /// 并播放进入动画
        /// </summary>
        public override void ShowWindow()
        {
            // The object is activated before the tween plays, and IsLock stays true until the
            // tween's finish callback clears it.
            NGUITools.SetActive(this.gameObject, true);
            IsLock = true;
            EnterAnimation(() =>
            {
                IsLock = false;
            });
        }

        /// <summary>
        /// 播放离开动画
        /// 然后隐藏物体
        /// </summary>
        public override void HideWindow(Action onComplete)
        {
            IsLock = true;
            // The object is deactivated only after the reverse tween finishes, and onComplete runs
            // after that.
            QuitAnimation(() =>
            {
                IsLock = false;
                NGUITools.SetActive(this.gameObject, false);
                if (onComplete != null)
                    onComplete();
            });
        }

        public void EnterAnimation(EventDelegate.Callback onComplete)
        {
            if (twScale == null)
            {
                twScale = objAnimation.GetComponent<TweenScale>();
            }
            twScale.PlayForward();
            // EventDelegate.Set replaces the onFinished list, so only the most recent enter or
            // quit callback fires.
            EventDelegate.Set(twScale.onFinished, onComplete);
        }

        public void QuitAnimation(EventDelegate.Callback onComplete)
        {
            if (twScale == null)
            {
                twScale = objAnimation.GetComponent<TweenScale>();
            }
            twScale.PlayReverse();
            EventDelegate.Set(twScale.onFinished, onComplete);
        }

        public void ResetAnimation()
        {
            // Does nothing until an enter or quit animation has cached the tween.
            if (twScale != null)
                twScale.ResetToBeginningExtension();
        }
        #endregion
        private void MatchResultCallback(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                // The same server gold value is shown here and added to Role.Gold below.
                lbgold.text = actionResult.Get<int>("gold").ToString();

                // The extra box appears only when book_d_add is positive; otherwise it is hidden
                // and cleared, so no item from an earlier result stays visible.
                if (actionResult.Get<int>("book_d_add") > 0)
                {
                    ShowExtraItem("Book_D", actionResult.Get<int>("book_d_add"));
                }
                else HideExtraItem();

                Role.Instance.Gold+=actionResult.Get<int>("gold");
                
                // Refreshes the train window so it shows the new gold total.
                UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).UpdateRoleData();
            }
            else
            {
                // On a null reply only a tip is shown; the gold label, the extra box and Role.Gold
                // keep their previous state.
                new ShowTip().showtip("服务器请求失败");
            }

        }

        private void ShowExtraItem(string itemname,int itemnum)
        {
            // The Extra box is looked up on every call instead of being cached in
            // InitWindowOnAwake.
            GameObject extrabox=GameUtility.FindDeepChild(this.gameObject, "Center/Msg/Extra").gameObject;
            extrabox.SetActive(true);
            // Only "Book_D" fills in the icon, name and count; any other item name shows the box
            // with whatever it last held.
            if (itemname == "Book_D")
            {
                UISprite icon=GameUtility.FindDeepChild<UISprite>(this.gameObject, "Center/Msg/Extra/item/item_icon");
                icon.spriteName = itemname;
                UILabel label=GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Msg/Extra/item/item_name");
                label.text="D级认证";
                UILabel label2 = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Msg/Extra/item/item_num");
                label2.text = itemnum.ToString();
            }
        }

        private void HideExtraItem()
        {
            // Hides the box and clears the icon, name and count, so a later ShowExtraItem call
            // starts from empty fields.
            GameObject extrabox = GameUtility.FindDeepChild(this.gameObject, "Center/Msg/Extra").gameObject;
            extrabox.SetActive(false);
            UISprite icon = GameUtility.FindDeepChild<UISprite>(this.gameObject, "Center/Msg/Extra/item/item_icon");
            icon.spriteName =string.Empty;
            UILabel label = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Msg/Extra/item/item_name");
            label.text = string.Empty;
            UILabel label2 = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Msg/Extra/item/item_num");
            label2.text = string.Empty;
        }

        #endregion


    }
}

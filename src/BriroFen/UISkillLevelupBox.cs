/*
 * A pop-up, using collider mode WithBg, showing a skill's frame, icon, name, description, level,
 * cost and cooldown, plus a message and up to three buttons. Callers fill it through the Set
 * methods. ResetWindow hides the left, centre and right buttons, and each SetXBtnCallBack shows
 * its button again with a label and click handler, so only buttons set after a reset appear. The
 * close button goes through UIManager.CloseSkillBox. Showing and hiding play a TweenScale forward
 * and in reverse, with IsLock held for each animation.
 */
using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// 技能升级UI弹窗
    /// </summary>
    public class UISkillLevelupBox : UIBaseWindow, IWindowAnimation
    {
        private UILabel lbMsg;

        private UILabel lbCenter;
        private UILabel lbRight;
        private UILabel lbLeft;

        private UISprite sprFrame;///<技能框
        private UISprite sprIcon;///<技能图标
        private UILabel lbSkillname;///<技能名
        private UILabel lbSkilldescrib;///<技能描述
        private UILabel lbSkilllevel;///<技能等级
        private UILabel lbSkillmpcost;///<技能消耗
        private UILabel lbSkillcolddown;///<技能冷却

        private GameObject btnLeft;
        private GameObject btnRight;
        private GameObject btnCenter;
        private GameObject btnClose;

        private GameObject objAnimation;

        private TweenScale twScale;
 

        public override void InitWindowOnAwake()
        {
            //窗口初始化
            InitWindowData();

            base.InitWindowOnAwake();

            lbMsg = GameUtility.FindDeepChild<UILabel>(gameObject, "Message");

            btnCenter = GameUtility.FindDeepChild(gameObject, "Btns/CenterBtn").gameObject;
            btnRight = GameUtility.FindDeepChild(gameObject, "Btns/RightBtn").gameObject;
            btnLeft = GameUtility.FindDeepChild(gameObject, "Btns/LeftBtn").gameObject;
            btnClose = GameUtility.FindDeepChild(gameObject, "Btns/Close").gameObject;
            // Center is the child whose TweenScale drives both animations.
            objAnimation = GameUtility.FindDeepChild(gameObject, "Center").gameObject;


            lbCenter = GameUtility.FindDeepChild<UILabel>(gameObject, "Btns/CenterBtn/Label");
            lbLeft = GameUtility.FindDeepChild<UILabel>(gameObject, "Btns/LeftBtn/Label");
            lbRight = GameUtility.FindDeepChild<UILabel>(gameObject, "Btns/RightBtn/Label");

            sprFrame = GameUtility.FindDeepChild<UISprite>(gameObject, "Skill_levelup/Skill_frame");
            sprIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Skill_levelup/Skill_frame/Skill_icon");
            lbSkillname = GameUtility.FindDeepChild<UILabel>(gameObject, "Skill_levelup/Skillname");
            lbSkilldescrib = GameUtility.FindDeepChild<UILabel>(gameObject, "Skill_detail_bg/Describ");
            lbSkilllevel = GameUtility.FindDeepChild<UILabel>(gameObject, "Skill_detail_bg/Level/Level_num");
            lbSkillmpcost = GameUtility.FindDeepChild<UILabel>(gameObject, "Skill_detail_bg/Cost/Cost_num");
            lbSkillcolddown = GameUtility.FindDeepChild<UILabel>(gameObject, "Skill_detail_bg/Colddown/Colddown_num");

            UIEventListener.Get(btnClose).onClick = (GameObject a) =>
            {
                UIManager.GetInstance().CloseSkillBox();
            };
        }

        public override void InitWindowData()
        {
            // These three settings come after the base call, so they take precedence over whatever
            // it assigns.
            base.InitWindowData();
            windowData.windowType = UIWindowType.PopUp;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;
        }

        public override void ResetWindow()
        {
            // The base reset runs first, then all three buttons are hidden; a caller must set the
            // buttons it wants after each reset.
            base.ResetWindow();
            NGUITools.SetActive(btnCenter, false);
            NGUITools.SetActive(btnLeft, false);
            NGUITools.SetActive(btnRight, false);
            
        }
        public void SetMsg(string msg)
        {
            lbMsg.text = msg;
        }

        public void SetFrame(string frame)
        {
            sprFrame.spriteName = frame;    
        }

        public void SetIcon(string icon)
        {
            sprIcon.spriteName = icon;
        }

        public void SetSkillname(string skillname)
        {
            lbSkillname.text = skillname;
        }

        public void SetSkilldescrib(string skilldescrib)
        {
            lbSkilldescrib.text = skilldescrib;
        }

        /// <summary>
        /// Level, cost and cooldown show as plain integer text with no unit.
        /// </summary>
        public void SetSkilllevel(int skilllevel)
        {
            lbSkilllevel.text = skilllevel.ToString();
        }

        public void SetSkillMPcost(int skillmpcost)
        {
            lbSkillmpcost.text = skillmpcost.ToString();
        }

        public void SetSkillColddown(int skillcolddown)
        {
            lbSkillcolddown.text = skillcolddown.ToString();
        }
        /// <summary>
        /// 设置中间的按钮信息，内容为显示的字符和点击的回调
        /// </summary>
        /// <param name="msg">按钮显示的字符串</param>
        /// <param name="callBack">点击回调</param>
        public void SetCenterBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
        {
            lbCenter.text = msg;
            NGUITools.SetActive(btnCenter, true);
            // Assigning onClick replaces any earlier handler, so each call leaves exactly one
            // callback on the button; the left and right setters work the same way.
            UIEventListener.Get(btnCenter).onClick = callBack;
        }
        /// <summary>
        /// 设置左侧的按钮信息，内容为显示的字符和点击的回调
        /// </summary>
        /// <param name="msg">按钮显示的字符串</param>
        /// <param name="callBack">点击回调</param>
        public void SetLeftBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
        {
            lbLeft.text = msg;
            NGUITools.SetActive(btnLeft, true);
            UIEventListener.Get(btnLeft).onClick = callBack;
        }
        /// <summary>
        /// 设置右侧的按钮信息，内容为显示的字符和点击的回调
        /// </summary>
        /// <param name="msg">按钮显示的字符串</param>
        /// <param name="callBack">点击回调</param>
        public void SetRightBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
        {
            lbRight.text = msg;
            NGUITools.SetActive(btnRight, true);
            UIEventListener.Get(btnRight).onClick = callBack;
        }

        #region 显示窗口
        /// <summary>
        /// 显示窗口
        /// </summary>
        public override void ShowWindow()
        {
            NGUITools.SetActive(gameObject, true);
            // The lock is held from the start of the enter tween until its finish callback.
            IsLock = true;
            EnterAnimation(() =>
            {
                IsLock = false;
            });
        }
        #endregion

        #region 隐藏窗口
        /// <summary>
        /// 隐藏窗口
        /// </summary>
       public override void HideWindow(System.Action onComplete)
       {
           // The lock is released and the object deactivated only when the reverse tween ends;
           // onComplete runs after that.
           IsLock = true;

           QuitAnimation(() =>
           {
               IsLock = false;
               NGUITools.SetActive(gameObject, false);

               if ( onComplete != null )
               {
                   onComplete();
               }
           });

        }
        
        #endregion

        /// <summary>
        /// 入场动画
        /// </summary>        
       public void EnterAnimation(EventDelegate.Callback onComplete)
       {

           // The TweenScale is fetched once and cached; Quit and Reset use the same instance.
           if (twScale == null)
           {
               twScale = objAnimation.GetComponent<TweenScale>();
           }

           twScale.PlayForward();///<用Tween的目的是便于恢复动画状态
           // Set replaces the previous onFinished callback, so if a quit starts before the enter
           // tween ends, the enter's unlock callback never runs and the quit's callback clears the
           // lock instead.
           EventDelegate.Set(twScale.onFinished, onComplete);


        }


        /// <summary>
        /// 退场动画
        /// </summary>        
        public void QuitAnimation(EventDelegate.Callback onComplete)
        {
            if (twScale == null)
            {
                twScale = objAnimation.GetComponent<TweenScale>();
            }

            twScale.PlayReverse();
            EventDelegate.Set(twScale.onFinished, onComplete);
        }
        /// <summary>
        /// 重设动画
        /// </summary>
        public void ResetAnimation()
        {
            // This does nothing until Enter or Quit has cached the tween.
            if (twScale != null)
            {
                twScale.ResetToBeginningExtension();
            }

        }


    }
}

/*
 * Shows one skill's name, frame, icon, cost, cooldown and description, filled by UpdateDetailData
 * when a list item is clicked. The stats come from Skilldetail, which matches the name against the
 * five tier strings UISkill puts in its list. Showing and hiding play one TweenPosition on the
 * Move child, forward and then in reverse. IsLock is held during the enter animation, and neither
 * call changes the GameObject's active state.
 */
using UnityEngine;


namespace BriroFen
{
    /// <summary>
    /// UI技能详细窗口
    /// </summary>
    public class UISkillDetail : UIBaseWindow, IWindowAnimation
    {
        private UILabel lbSkillname;
        private UISprite spFrameIcon;
        private UISprite spSkillIcon;
        private UILabel lbCost;
        private UILabel lbColddown;
        private UILabel lbDetail;
        private GameObject objAnimation;

        private GameObject btnClose;///<返回按钮

        private GameObject btnSkillLevelup;///<技能升级按钮

        private GameObject btnGoToLevel;///<前往等级活动按钮

        private TweenPosition twPosition;

        ///<summary>
        ///启动窗口
        ///</summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Skill_Detail;

            InitWindowData();

            base.InitWindowOnAwake();///<调用父类

           

            // Every widget sits under Move, the object the tween moves, so they all animate
            // together.
            lbSkillname = GameUtility.FindDeepChild(gameObject, "Move/Label").GetComponent<UILabel>();
            spFrameIcon = GameUtility.FindDeepChild<UISprite>(gameObject,"Move/Skill_frame");
            spSkillIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Move/Skill_frame/Skill_icon");
            lbCost = GameUtility.FindDeepChild(gameObject, "Move/Cost").GetComponent<UILabel>();
            lbColddown = GameUtility.FindDeepChild(gameObject,"Move/Colddown").GetComponent<UILabel>();
            lbDetail = GameUtility.FindDeepChild(gameObject, "Move/Detail").GetComponent<UILabel>();
            objAnimation = GameUtility.FindDeepChild(gameObject, "Move").gameObject;

            btnClose = GameUtility.FindDeepChild(gameObject,"Move/Close").gameObject;

            btnSkillLevelup = GameUtility.FindDeepChild(gameObject, "Move/SkillLevelup").gameObject;

            UIEventListener.Get(btnClose).onClick = OnBtnClose;

            UIEventListener.Get(btnSkillLevelup).onClick = delegate(GameObject a)
            {
            };

        }

        #region 重置窗口
        public override void ResetWindow()
        {
            ResetAnimation();

        }
        #endregion

        #region 初始化窗口数据
        ///<summary>
        ///初始化窗口数据
        ///</summary>
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.NeedBack;
        }
        #endregion

        #region 显示窗口
        ///<summary>
        /// 显示窗口
        /// </summary>
        public override void ShowWindow()
        {
            // IsLock stays true until the enter tween finishes, and its finish callback clears it.
            IsLock = true;

            EnterAnimation(() =>
            {
                IsLock = false;
                Debug.Log("UIRankDetail play enter Animation is over.");
            });
        }
        #endregion

        #region 隐藏窗口
        ///<summary>
        ///隐藏窗口
        ///</summary>
        public override void HideWindow(System.Action onComplete)
        {
            // The GameObject stays active after the quit tween; only onComplete runs.
            QuitAnimation(() =>
            {
                Debug.Log("UIRankDetail play quit animation is over.");

                if (onComplete != null)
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

           // The tween is fetched on first use and cached for Enter, Quit and Reset.
           if (twPosition ==null)
           {
               twPosition = objAnimation.GetComponent<TweenPosition>();
           }

           twPosition.PlayForward();///<用TWPosition的目的是便于恢复动画状态
           // EventDelegate.Set replaces the tween's previous finish callback, so a pending enter
           // callback is dropped if a quit starts first.
           EventDelegate.Set(twPosition.onFinished, onComplete);
        }


        /// <summary>
        /// 退场动画
        /// </summary>        
        public void QuitAnimation(EventDelegate.Callback onComplete)
        {
            if (twPosition == null)
            {
                twPosition = objAnimation.GetComponent<TweenPosition>();
            }

            twPosition.PlayReverse();
            EventDelegate.Set(twPosition.onFinished, onComplete);
        }
        /// <summary>
        /// 重设动画
        /// </summary>
        public void ResetAnimation()
        {
            // Before the first Enter or Quit call, the tween is not cached and nothing is reset.
            if (twPosition != null)
            {
                twPosition.ResetToBeginningExtension();
            }

        }

        private void OnBtnClose(GameObject gb)
        {
        }


        /// <summary>
        /// UISkillItem.OnBtnClick calls this with the item's label text and sprite names; the label
        /// text also serves as the lookup key for Skilldetail.
        /// </summary>
        public void UpdateDetailData(string skillName ,string frameIcon , string skillIcon)
        {
            lbSkillname.text = skillName;
            spFrameIcon.spriteName  = frameIcon;
            spSkillIcon.spriteName = skillIcon;

            Skilldetail(skillName);
        }

        /// <summary>
        /// Each tier gets cost and cooldown equal to its rank, plus damage of 110% plus 10% per
        /// rank: "blue" is rank 3, so it shows 3, 3 and 140%. A name outside the five leaves all
        /// three labels as they were.
        /// </summary>
        public void Skilldetail(string skillName)
        {
            if (skillName == "gray")
            {
                // Concatenating with an empty string turns the number into its text.
                lbCost.text = "" + 1;
                lbColddown.text = "" + 1;
                lbDetail.text = "技能gray\n造成[FFB90F]120%[-]的物理伤害";

            }
            else if (skillName == "green")
            {
                lbCost.text = "" + 2;
                lbColddown.text = "" + 2;
                lbDetail.text = "技能green\n造成[FFB90F]130%[-]的物理伤害";
            }
            else if (skillName == "blue")
            {
                lbCost.text = "" + 3;
                lbColddown.text = "" + 3;
                lbDetail.text = "技能blue\n造成[FFB90F]140%[-]的物理伤害";
            }
            else if (skillName == "purple")
            {
                lbCost.text = "" + 4;
                lbColddown.text = "" + 4;
                lbDetail.text = "技能purple\n造成[FFB90F]150%[-]的物理伤害";
            }
            else if (skillName == "orange")
            {
                lbCost.text = "" + 5;
                lbColddown.text = "" + 5;
                lbDetail.text = "技能orange\n造成[FFB90F]160%[-]的物理伤害";
            }

        }


    }
}

/*
 * A pop-up settings window that finds its message label and buttons under its own hierarchy on
 * awake and wires the close button to UIManager. It shows itself by playing the Center object's
 * TweenScale forward and hides itself by playing it in reverse. IsLock stays true while either
 * animation runs and is cleared in the tween's finish callback. On hiding, the object is
 * deactivated only after the reverse play finishes, and the caller's callback runs after that.
 */
using System;
using UnityEngine;

namespace BriroFen
{
    public class UISettingBox : UIBaseWindow, IWindowAnimation
    {
        private UILabel lbMsg;                           // 提示语
        private GameObject btnClose;                     // 关闭按钮
        private GameObject btnReport;
        private GameObject objAnimation;                 // 带动画物体
        private GameObject objAnimationReport;
        private TweenScale twScale;                      // 动画
        private TweenScale twScaleReport;
        private TweenPosition twPositionAbout;

        /// <summary>
        /// 初始化窗体(在awake中执行,作用:初始控件)
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_SettingBox;
            InitWindowData();
            base.InitWindowOnAwake();

            lbMsg = GameUtility.FindDeepChild<UILabel>(gameObject, "Message");
            btnReport = GameUtility.FindDeepChild(gameObject, "Center/Report/Sprite").gameObject;
            btnClose = GameUtility.FindDeepChild(gameObject, "Btns/Close").gameObject;
            objAnimation = GameUtility.FindDeepChild(gameObject, "Center").gameObject;

            // Closing goes through UIManager with a null completion callback, not through
            // HideWindow directly.
            UIEventListener.Get(btnClose).onClick = (a) => { UIManager.GetInstance().CloseSettingBox(null); };
        }
 

        /// <summary>
        /// 初始化窗体数据 各个窗体显示类型 两种窗体类型 显示模式 三种  不同的点击窗体以外执行方式
        /// </summary>
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.windowType = UIWindowType.PopUp;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;
        }

        /// <summary>
        /// 窗口重置(面板隐藏时执行一次). 作用:显示下一个界面时将上个界面信息恢复到最初状态,避免错误
        /// </summary>
        public override void ResetWindow()
        {
            base.ResetWindow();
        }

        public void SetMsg(string msg)
        {
            // lbMsg is only assigned in InitWindowOnAwake, so that must run before this call.
            this.lbMsg.text = msg;
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        public override void ShowWindow()
        {
            NGUITools.SetActive(gameObject, true);
            this.IsLock = true;
            EnterAnimation(() =>
            {
                this.IsLock = false;
            });
        }

        //关闭窗口
        public override void HideWindow(Action onComplete)
        {
            this.IsLock = true;
            QuitAnimation(() =>
            {
                this.IsLock = false;
                // Deactivating here, not before QuitAnimation, keeps the object active while the
                // reverse tween plays.
                NGUITools.SetActive(gameObject, false);
                if (onComplete != null)
                    onComplete();
            });

        }

        /// <summary>
        /// 进入动画
        /// </summary>
        public void EnterAnimation(EventDelegate.Callback onComplete)
        {
            // The tween is fetched once and cached, and both enter and quit use the same
            // TweenScale.
            if (twScale == null)
            {
                twScale = objAnimation.GetComponent<TweenScale>();
            }
            twScale.PlayForward();
            // EventDelegate.Set replaces any earlier onFinished delegate, so only the callback
            // from the latest enter or quit call runs.
            EventDelegate.Set(twScale.onFinished, onComplete);
        }


        /// <summary>
        /// 退出动画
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
        /// 重置动画
        /// </summary>
        public void ResetAnimation()
        {
            // Nothing happens until EnterAnimation or QuitAnimation has fetched the tween.
            if (twScale != null)
            {
                twScale.ResetToBeginningExtension();
            }
        }

    }
}

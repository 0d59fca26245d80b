/*
 * Drives the create-role screen. On awake it sets its window ids, caches the tweened panel and two
 * buttons, and wires their clicks to open the server window or go back to the login menu. Showing
 * activates the object, shows a tip and plays the position tween forward, keeping IsLock set until
 * the tween finishes. Hiding reverses the tween and deactivates the object only when it ends.
 */
using UnityEngine;
using BriroFen;
using System;

namespace BriroFen
{
    public class UICreateRole : UIBaseWindow, IWindowAnimation
    {
        private GameObject gbAnimation;
        private GameObject btnGoToServer;
        private GameObject btnReturn;
        private TweenPosition twPosition;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_CreateRole;
            preWindowID = WindowID.WindowID_LoginMenu;
            base.InitWindowOnAwake();
            InitWindowData();

            // The enter and quit animations move Center/Sprite, the child that carries the
            // TweenPosition, not the window root.
            gbAnimation = GameUtility.FindDeepChild(gameObject, "Center/Sprite").gameObject;
            btnGoToServer = GameUtility.FindDeepChild(gameObject, "RightAnchor/BtnLevel").gameObject;
            btnReturn = GameUtility.FindDeepChild(gameObject, "TopLeft/Btn_Rtn").gameObject;
            twPosition = gbAnimation.GetComponent<TweenPosition>();

            UIEventListener.Get(btnGoToServer).onClick = (GameObject a) =>
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Server, null);
            };

            UIEventListener.Get(btnReturn).onClick = (GameObject a) =>
            {
                // ReturnWindow runs first; after it, the login menu's script is fetched and
                // SwitchON is called on it.
                UIManager.GetInstance().ReturnWindow();
                UIManager.GetInstance().GetGameWindowScript<UILoginMenu>(WindowID.WindowID_LoginMenu).SwitchON();
            };
        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.HideOther;
            windowData.colliderMode = UIWindowColliderMode.Normal;
        }

        public override void ShowWindow()
        {
            NGUITools.SetActive(gameObject, true);
            IsLock = true;
            new ShowTip().showtip("需要创建角色");
            EnterAnimation(
                 callBack: new EventDelegate.Callback(() =>
                 {
                     IsLock = false;
                 }));
        }

        /// <summary>
        /// Deactivation happens inside the tween's finished callback, so the window stays visible
        /// for the whole reverse tween, and onComplete runs only after the object is already
        /// inactive.
        /// </summary>
        public override void HideWindow(Action onComplete)
        {
            IsLock = true;
            QuitAnimation(
                 callBack: new EventDelegate.Callback(() =>
                 {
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
            // EventDelegate.Set replaces whatever was in onFinished, so only the latest Enter or
            // Quit callback fires. A quit started during the enter tween therefore drops the
            // callback that would clear IsLock.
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
    }
    #endregion 动画
}

/*
 * Runs a popup that slides in and out with a TweenPosition on its own root object and toggles
 * itself through UISkillManager when its close button is clicked. isShown becomes true on show and
 * false on hide or reset, and the button handler reads it to decide whether to ask the manager to
 * hide or show this windowID.
 */
using UnityEngine;

namespace BriroFen
{
    public class UISkillOwnDetail : UIBaseWindow, IWindowAnimation
    {
        // Private Components
        private UILabel lbName;
        private GameObject btnClose;
        private UISprite spHeadIcon;

        private GameObject objAnimation;
        private TweenPosition twPosition;

        /// <summary>
        /// windowID and windowData are set before the base initialisation runs.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Skill_OwnDetail;
            InitWindowData();

            base.InitWindowOnAwake();

            //	get object ref
            lbName = FindDeepChild<UILabel>(gameObject, "Name");
            // The close button is wired to OnBtnSwitch, which toggles the window instead of always
            // closing it.
            btnClose = FindDeepChild(gameObject, "Close").gameObject;

            // animation object
            objAnimation = gameObject;

            // init button callback
            UIEventListener.Get(btnClose).onClick = OnBtnSwitch;
        }

        /// <summary>
        /// reset window
        /// </summary>
        public override void ResetWindow()
        {
            // Clears the shown state and rewinds the tween; base.ResetWindow is not called.
            isShown = false;

            ResetAnimation();
        }

        /// <summary>
        /// show window
        /// </summary>
        public override void ShowWindow()
        {
            isShown = true;

            // The empty callback still replaces any earlier onFinished handler on the shared
            // tween.
            EnterAnimation(delegate ()
            {
            });
        }

        /// <summary>
        /// hide window
        /// </summary>
        /// <param name="onComplete">On complete.</param>
        public override void HideWindow(System.Action onComplete)
        {
            isShown = false;

            QuitAnimation(delegate
            {
                if (onComplete != null)
                    onComplete();
            });
        }

        /// <summary>
        /// Fetches the TweenPosition on first use; EventDelegate.Set leaves only the latest
        /// callback attached.
        /// </summary>
        public void EnterAnimation(global::EventDelegate.Callback onComplete)
        {
            if (twPosition == null)
                twPosition = objAnimation.GetComponent<TweenPosition>();

            twPosition.PlayForward();
            EventDelegate.Set(twPosition.onFinished, onComplete);
        }

        public void QuitAnimation(global::EventDelegate.Callback onComplete)
        {
            if (twPosition == null)
                twPosition = objAnimation.GetComponent<TweenPosition>();

            twPosition.PlayReverse();
            EventDelegate.Set(twPosition.onFinished, onComplete);
        }

        /// <summary>
        /// Does nothing until an animation has fetched the tween.
        /// </summary>
        public void ResetAnimation()
        {
            if (twPosition != null)
                twPosition.ResetToBeginningExtension();
        }

        public void UpdateOwnDetail()
        {
        }

        /// <summary>
        /// Uses isShown to choose between hiding and showing this window through UISkillManager.
        /// </summary>
        private void OnBtnSwitch(GameObject obj)
        {
            if (isShown)
            {
                UISkillManager.GetInstance().HideWindow(windowID);
            }
            else
            {
                UISkillManager.GetInstance().ShowWindow(windowID);
            }
        }

    }

}

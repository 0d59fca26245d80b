/*
 * Shows the opening story as a slide-in panel of text pages with pictures. ShowWindow plays the
 * position tween. When it ends, InitStory rebuilds the page list, and the first page appears if
 * the main task has not started. Background taps page forward and the skip button closes at once.
 * When the previous window is training, closing sets UIManager's scene id to 1 and rebuilds the
 * window manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BriroFen
{
    public class UIStory : UIBaseWindow, IWindowAnimation
    {
        private GameObject gbBackground;
        private GameObject gbAnimation;
        private GameObject btnSkip;
        private UILabel lbLb;
        private SpriteRenderer spImage;

        private TweenPosition twPosition;
        #region 剧情内容
        /// <summary>
        /// Chapters of pages, indexed by ChapterID and then StoryID. InitStory fills only chapter
        /// 0.
        /// </summary>
        List<List<string>> listStory;
        List<string> story;
        int ChapterID = 0;
        int StoryID = 0;
        #endregion

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Story;
            preWindowID = WindowID.WindowID_Train;
            // The window type is set before the base initialization runs.
            windowData.windowType = UIWindowType.Fixed;
            base.InitWindowOnAwake();
            this.gbAnimation = GameUtility.FindDeepChild(this.gameObject, "Center/Sprite").gameObject;
            this.gbBackground = GameUtility.FindDeepChild(this.gameObject, "Center/Sprite/Background").gameObject;
            this.btnSkip = GameUtility.FindDeepChild(this.gameObject, "Center/Sprite/Skip").gameObject;
            this.lbLb = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/Sprite/Lb");
            this.spImage = GameUtility.FindDeepChild<SpriteRenderer>(this.gameObject, "Center/Sprite/Image");
            this.twPosition = this.gbAnimation.GetComponent<TweenPosition>();
            UIEventListener.Get(this.gbBackground).onClick = (obj) =>
            {
                // A tap on the background moves to the next page, and the last page closes the
                // window. Pages past index 4 keep the previous image. Before the slide-in ends
                // there is no story yet, and a tap does nothing.
                if(story == null) return;
                if(StoryID < story.Count-1)
                {
                    StoryID++;
                    ShowStory();
                }
                else
                {
                    UIManager.GetInstance().HideWindow(WindowID.WindowID_Story);
                }

            };
            // Skip closes from any page, taking the same HideWindow path as the last page.
            UIEventListener.Get(this.btnSkip).onClick = (obj) =>
            {
                UIManager.GetInstance().HideWindow(WindowID.WindowID_Story);
            };
        }

        #region 剧情内容
        /// <summary>
        /// Rebuilds both lists on every call, so the six pages of chapter 0 are recreated each time
        /// the window is shown. story is also the list the background tap counts against.
        /// </summary>
        public void InitStory()
        {

            listStory = new List<List<string>>();
            story = new List<string>();

            story.Add("当不列颠的统治者，奥里利厄斯国王被叛徒毒杀的时候，天空上出现了一颗又大又亮的星，射出一道耀眼的光。其末端是一个火球，逐渐扩散成了一条龙的形状。从这条龙的口中又喷出两道光线：一道似乎伸展到高卢之外；另一道则朝向爱尔兰海，分成七道稍细的光线。");
            story.Add("梅林预言道：那颗星代表着尤瑟，将成为不列颠之王！而那道高卢之外的光线代表尤瑟的儿子，将会成为最有权力的人。");
            story.Add("另一道光代表尤瑟的女儿，她的子孙将依次执掌不列颠的权杖");
            story.Add("多年后，梅林的预言让见证其应验的大龙头尤瑟深信不疑，为了防止其子女像其哥哥一样被人毒害，他把自己的儿子－亚瑟，以及女儿－安娜交给农村的两户家庭寄养，并且不告诉他们出生于王室的事实，等待着他们成为不列颠王的时机。");
            story.Add("而你，是一位普通的冒险者，在冒险的途中，有一位从卡美洛圣城方向而来的旅人告诉你，卡美洛圣城现在正在准备王选之剑的拔剑仪式，谁拔出那把石头里的骑士剑，谁就将成为不列颠的王。");
            story.Add("你觉得很有意思，便想去卡美洛圣城参与这一盛大的典礼，顺便帮助沿途需要帮助的人们。");
            listStory.Add(story);
        }
        /// <summary>
        /// Sets the text for the current page. For pages 0–4 of chapter 0 it also loads
        /// Story/StartStory/StartN from Resources, where N is the page index.
        /// </summary>
        public void ShowStory()
        {
            this.lbLb.text = listStory[ChapterID][StoryID];
            if(ChapterID == 0 &&StoryID==0)
            this.spImage.sprite = Resources.Load<Sprite>("Story/StartStory/Start0");
            if (ChapterID == 0 && StoryID == 1) this.spImage.sprite = Resources.Load<Sprite>("Story/StartStory/Start1");
            if (ChapterID == 0 && StoryID == 2) this.spImage.sprite = Resources.Load<Sprite>("Story/StartStory/Start2");
            if (ChapterID == 0 && StoryID == 3) this.spImage.sprite = Resources.Load<Sprite>("Story/StartStory/Start3");
            if (ChapterID == 0 && StoryID == 4) this.spImage.sprite = Resources.Load<Sprite>("Story/StartStory/Start4");
        }
        #endregion

        public override void ShowWindow()
        {
            NGUITools.SetActive(this.gameObject, true);
            IsLock = true;
            this.EnterAnimation(delegate()
                                {
                                    InitStory();
                                    // A page is shown only when MainTaskProcess is 0; otherwise
                                    // the label keeps whatever text it already held.
                                    if (TaskInfor.Instance.MainTaskProcess == 0)
                                    {
                                        ChapterID = 0;
                                        ShowStory();
                                    }
                                    IsLock = false;
                                });
        }
        public override void HideWindow(System.Action onComplete)
        {
            IsLock = true;
            this.QuitAnimation(delegate()
                               {
                                   NGUITools.SetActive(this.gameObject, false);
                                   // Runs only when the previous window is training, and before
                                   // onComplete is called.
                                   if(preWindowID == WindowID.WindowID_Train)
                                   {
                                       UIManager.GetInstance().Sceneid = 1;
                                       UIManager.GetInstance().InitWindowManager();
                                   }
                                   if(onComplete != null) onComplete();
                               });

        }

		#region implement IWindowAnimation interface functions

		public void EnterAnimation(EventDelegate.Callback callBack)
		{
			this.twPosition.PlayForward();
			// Set replaces earlier finish callbacks, so only this show or hide callback fires when
			// the shared tween ends.
			EventDelegate.Set(this.twPosition.onFinished, callBack);
		}

		public void QuitAnimation(EventDelegate.Callback callBack)
		{
			this.twPosition.PlayReverse();
			EventDelegate.Set(this.twPosition.onFinished, callBack);
		}

		public override void ResetWindow()
		{
			base.ResetWindow();
			this.ResetAnimation();
		}

		public void ResetAnimation()
		{
			// Puts the tween back at its start so the next ShowWindow slides in from the
			// beginning.
			this.twPosition.ResetToBeginningExtension(0);
		}
		#endregion
    }
}

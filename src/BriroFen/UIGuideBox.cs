/*
 * A popup shows one of four guide panels, chosen by a string key passed to SetMsg, and fades its
 * Center object in and out with a TweenAlpha. IsLock is held while either fade plays and cleared
 * in the tween's finish callback. The close button goes through CloseGuide, which asks UIManager
 * to close the box and hides the guide mask.
 */
using UnityEngine;
using System;

namespace BriroFen
{
	public class UIGuideBox : UIBaseWindow ,IWindowAnimation
	{
		private GameObject btnClose;

		private GameObject objAnimation;
		private TweenAlpha twAlpha;

		private int result;

		private GameObject GuideTrain;
		private GameObject GuideSearch;
		private GameObject GuideMember;
		private GameObject GuideMatch;

		public override void InitWindowOnAwake ()
		{
			this.windowID = WindowID.WindowID_GuideBox;
			
			this.InitWindowData ();
			
			base.InitWindowOnAwake();
			
			this.objAnimation = GameUtility.FindDeepChild(this.gameObject,"Center").gameObject;

			this.btnClose = GameUtility.FindDeepChild(this.gameObject,"Center/Btns/Btn_Close").gameObject;

			GuideTrain = GameUtility.FindDeepChild(this.gameObject,"Center/Guide/GuideForTrain").gameObject;

			GuideSearch = GameUtility.FindDeepChild(this.gameObject,"Center/Guide/GuideForSearch").gameObject;

			GuideMember = GameUtility.FindDeepChild(this.gameObject,"Center/Guide/GuideForMember").gameObject;

			GuideMatch = GameUtility.FindDeepChild(this.gameObject,"Center/Guide/GuideForMatch").gameObject;

            UIEventListener.Get(this.btnClose).onClick = delegate (GameObject a) {
                CloseGuide(string.Empty);
            };
		}
		
		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.windowType = UIWindowType.PopUp;
			this.windowData.showMode = UIWindowShowMode.DoNothing;
			this.windowData.colliderMode = UIWindowColliderMode.WithBg;
		}
		
		public override void ResetWindow()
		{
			base.ResetWindow();
		}
		
		//********************************business interface***************************
		
		//设置显示的文字
		public void SetMsg(string msg)
		{
			// Keys "1" to "4" activate the train, search, member and match panels in turn and
			// deactivate the other three. Any other string changes nothing, leaving whichever
			// panel was last shown.
			if(msg == "1")
			{
				this.GuideTrain.SetActive(true);
				this.GuideSearch.SetActive(false);
				this.GuideMember.SetActive(false);
				this.GuideMatch.SetActive(false);
			}
			else if(msg == "2")
			{
				this.GuideSearch.SetActive(true);
				this.GuideTrain.SetActive(false);
				this.GuideMember.SetActive(false);
				this.GuideMatch.SetActive(false);
			}
			else if(msg == "3")
			{
				this.GuideMember.SetActive(true);
				this.GuideTrain.SetActive(false);
				this.GuideSearch.SetActive(false);
				this.GuideMatch.SetActive(false);
			}
			else if(msg == "4")
			{
				this.GuideMatch.SetActive(true);
				this.GuideMember.SetActive(false);
				this.GuideTrain.SetActive(false);
				this.GuideSearch.SetActive(false);
			}
		}
		
		public override void ShowWindow ()
		{
			NGUITools.SetActive(this.gameObject,true);
			this.IsLock=true;

			this.EnterAnimation(delegate{
				this.IsLock = false;
			});
		}
		
		/// <summary>
		/// The object is deactivated only when the reverse fade finishes, after which onComplete
		/// runs if given.
		/// </summary>
		public override void HideWindow (System.Action onComplete)
		{
			this.IsLock = true;

			this.QuitAnimation(delegate{
				this.IsLock = false;
				NGUITools.SetActive(this.gameObject,false);
				if(onComplete!=null)
				{
					onComplete();
				}
			});
		}

		#region Animation

		/// <summary>
		/// The TweenAlpha is fetched once and cached; EventDelegate.Set replaces earlier finish
		/// callbacks, so only the newest one runs.
		/// </summary>
		public void EnterAnimation(EventDelegate.Callback onComplete)
		{
			if(this.twAlpha == null)
			{
				this.twAlpha = this.objAnimation.GetComponent<TweenAlpha>();
			}
			this.twAlpha.PlayForward();
			EventDelegate.Set(this.twAlpha.onFinished,onComplete);
		}
		
		public void QuitAnimation(EventDelegate.Callback onComplete)
		{
			if(this.twAlpha == null)
			{
				this.twAlpha = this.objAnimation.GetComponent<TweenAlpha>();
			}
			this.twAlpha.PlayReverse();
			EventDelegate.Set(this.twAlpha.onFinished,onComplete);
		}

		public void ResetAnimation()
		{
			if(this.twAlpha != null)
			{
				this.twAlpha.ResetToBeginningExtension(0f);
			}
		}

		#endregion

		/// <summary>
		/// sig is ignored, and the close button passes an empty string. The close is requested with
		/// a null completion callback, and Bonjour.HideGuideMask is called right after it without
		/// waiting for the fade.
		/// </summary>
		public void CloseGuide(string sig)
		{
			UIManager.GetInstance().CloseGuideBox(null);
			Bonjour.HideGuideMask();
		}
		
	}
}

/*
 * A popup lists every hero in Role.Instance.Heros so the player can put one into a match slot or a
 * training slot. Before a hero is clicked, callers set the mode with SetType and the target slot
 * with SetOrid; for match mode they also set the origin object with SetOrigin. Each entry's click
 * handler reads those fields at click time and then closes the box. Show and hide run a TweenScale
 * on Center and hold IsLock until it finishes.
 */
using UnityEngine;
using System;

namespace BriroFen
{
	public class UIHeroBox : UIBaseWindow ,IWindowAnimation
	{
		public GameObject HeroChoose;
		private UILabel lbMsg;
		
		private UILabel lbCenter;
		private UILabel lbRight;
		private UILabel lbLeft;
		
		private GameObject btnLeft;
		private GameObject btnRight;
		private GameObject btnCenter;
		private GameObject btnClose;
		
		private GameObject objAnimation;
		private GameObject heroListGrid;
		private TweenScale twScale;

		private GameObject origin;
		private int orid;

		private int boxtype;

		
		public override void InitWindowOnAwake ()
		{
			this.windowID = WindowID.WindowID_HeroBox;
			
			this.InitWindowData ();
			
			base.InitWindowOnAwake();
			
			this.lbMsg = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Message");
			
			this.btnCenter = GameUtility.FindDeepChild(this.gameObject,"Center/Btns/CenterBtn").gameObject;
			this.btnRight = GameUtility.FindDeepChild(this.gameObject,"Center/Btns/RightBtn").gameObject;
			this.btnLeft = GameUtility.FindDeepChild(this.gameObject,"Center/Btns/LeftBtn").gameObject;
			this.btnClose = GameUtility.FindDeepChild(this.gameObject,"Btns/Close").gameObject;
			
			this.objAnimation = GameUtility.FindDeepChild(this.gameObject,"Center").gameObject;
			
			this.lbCenter = GameUtility.FindDeepChild<UILabel>(this.gameObject,"Btns/CenterBtn/Label");
			this.lbLeft = GameUtility.FindDeepChild<UILabel>(this.gameObject,"Btns/LeftBtn/Label");
			this.lbRight = GameUtility.FindDeepChild<UILabel>(this.gameObject,"Btns/RightBtn/Label");

			this.heroListGrid = GameUtility.FindDeepChild(this.gameObject,"Center/HeroList/Left Scroll View/Grid").gameObject;

			// The grid is filled only in InitHeroList, and each call adds another full set of
			// entries.
			this.InitHeroList();

			UIEventListener.Get (this.btnClose).onClick = (GameObject a) => {
				UIManager.GetInstance().CloseHeroBox(null);
			};
		}
		
		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.windowType = UIWindowType.PopUp;
			this.windowData.showMode = UIWindowShowMode.DoNothing;
			this.windowData.colliderMode = UIWindowColliderMode.WithBg;
		}

		public void InitHeroList()
		{
			for(int i = 0; i < Role.Instance.Heros.Length; i++)
			{
				// Hero is declared in the loop body, so each handler captures its own entry. Its
				// sibling index under the grid is taken as the hero's position in Heros, which
				// holds while the grid contains only these entries in creation order.
				GameObject Hero = NGUITools.AddChild(heroListGrid,this.HeroChoose);
				Hero.transform.Find("Hero_Icon").GetComponent<UISprite>().spriteName = Role.Instance.Heros[i].HeroIcon;
				Hero.transform.Find("Hero_Job").GetComponent<UILabel>().text = Role.Instance.Heros[i].HeroJob;
				Hero.transform.Find("Hero_Name").GetComponent<UILabel>().text = Role.Instance.Heros[i].HeroName;
				UIEventListener.Get(Hero).onClick = (GameObject a)=>{

					// Mode 1 is match. orid 0 sets MatchHero1 and orid 1 sets MatchHero2, and if
					// the other slot held the same hero it is set to -1 so the hero is not left in
					// both. The change is then sent as request 1017 with MatchHeroChangeCallback,
					// and any other orid sends the request with nothing changed.
					if(boxtype == 1)
					{
						if(orid == 0)
						{
							Role.Instance.MatchHero1 = Hero.transform.GetSiblingIndex();

							if(Role.Instance.MatchHero2 == Hero.transform.GetSiblingIndex())
							{
								Role.Instance.MatchHero2 = -1;
							}
						}
						else if(orid == 1)
						{
							Role.Instance.MatchHero2 = Hero.transform.GetSiblingIndex();
							
							if(Role.Instance.MatchHero1 == Hero.transform.GetSiblingIndex())
							{
								Role.Instance.MatchHero1 = -1;
							}
						}
						Net.Instance.Send(1017, MatchHeroChangeCallback, null, true);
					}
					else if(boxtype == 2)
					{
						for(int j = 0; j < Role.Instance.TrainHeros.Length; j++)
						{
							if(Role.Instance.TrainHeros[j].HeroID == Hero.transform.GetSiblingIndex())
							{
								Role.Instance.TrainHeros[j].HeroID = -1;
							}
						}
						
						Role.Instance.TrainHeros[orid].HeroID = Hero.transform.GetSiblingIndex();
					}
					
					// Every mode, including an unset or unknown boxtype, closes the box after the
					// click.
					UIManager.GetInstance().CloseHeroBox(null);
				};
			}
		}
		
		public override void ResetWindow()
		{
			base.ResetWindow();
			NGUITools.SetActive(this.btnCenter, false);
			NGUITools.SetActive(this.btnLeft, false);
			NGUITools.SetActive(this.btnRight, false);
		}
		
		//********************************business interface***************************
		
		//设置显示的文字
		public void SetMsg(string msg)
		{
			this.lbMsg.text=msg;
		}

		//从UITeam还是UITrain跳进来

		public void SetType(int type)
		{
			this.boxtype = type;
		}

		public void SetOrigin(GameObject ori)
		{
			this.origin = ori;
		}

		//ori的位置
		public void SetOrid(int id)
		{
			this.orid = id;
		}


		
		//设置中间提示的按钮回调函数
		public void SetCenterBtnCallBack(string msg,UIEventListener.VoidDelegate callBack)
		{
			this.lbCenter.text=msg;
			NGUITools.SetActive(this.btnCenter, true);
			UIEventListener.Get(this.btnCenter).onClick=callBack;
		}
		
		//设置左边按钮回调函数
		public void SetLeftBtnCallBack(string msg,UIEventListener.VoidDelegate callBack)
		{
			this.lbLeft.text=msg;
			NGUITools.SetActive(this.btnLeft, true);
			UIEventListener.Get(this.btnLeft).onClick=callBack;
		}
		
		//设置右侧按钮回调函数
		public void SetRightBtnCallBack(string msg,UIEventListener.VoidDelegate callBack)
		{
			this.lbRight.text=msg;
			NGUITools.SetActive(this.btnRight, true);
			UIEventListener.Get(this.btnRight).onClick=callBack;
		}
		
		public override void ShowWindow ()
		{
			NGUITools.SetActive(this.gameObject,true);
			this.IsLock=true;
			
			this.EnterAnimation(delegate{
				this.IsLock = false;
			});
		}
		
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
		
		public void EnterAnimation(EventDelegate.Callback onComplete)
		{
			if(this.twScale == null)
			{
				this.twScale = this.objAnimation.GetComponent<TweenScale>();
			}
			this.twScale.PlayForward();
			EventDelegate.Set(this.twScale.onFinished,onComplete);
		}
		
		public void QuitAnimation(EventDelegate.Callback onComplete)
		{
			if(this.twScale == null)
			{
				this.twScale = this.objAnimation.GetComponent<TweenScale>();
			}
			this.twScale.PlayReverse();
			EventDelegate.Set(this.twScale.onFinished,onComplete);
		}
		
		public void ResetAnimation()
		{
			if(this.twScale != null)
			{
				this.twScale.ResetToBeginningExtension(0f);
			}
		}
		
		#endregion
		
		/// <summary>
		/// origin must carry a UITeam component, whose team view is refreshed on success. A null
		/// result means failure and only shows a tip.
		/// </summary>
		private void MatchHeroChangeCallback(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				this.origin.GetComponent<UITeam>().UpdateTeamHero();
				Debug.Log(this.origin.name);
				new ShowTip().showtip("替换队员成功");
			}
			else
			{
				new ShowTip().showtip("替换队员失败");
			}
		}

		/// <summary>
		/// Follows the same pattern for training, refreshing a UITrain component on origin.
		/// </summary>
		private void TrainHeroChangeCallback(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				this.origin.GetComponent<UITrain>().UpdateRoleData();
				new ShowTip().showtip("开始训练");
			}
			else
			{
				new ShowTip().showtip("替换队员失败");
			}
		}
		
	}

}

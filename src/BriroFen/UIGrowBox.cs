/*
 * A popup shows one hero's nine abilities in three rows (attack, defence and speed), with a
 * coloured rank on each row and a detail panel for whichever ability slot is clicked. SetHero
 * copies the hero's job and ability list from Role.Instance. UpdateHeroAbility then fills the
 * slots and binds their click handlers, and the three rank setters go through Rank. Clicking a
 * slot raises that row and slot in drawing depth, fills DetailWindow from the shared ability
 * tables and moves the panel under the row. ShowWindow and HideWindow set IsLock while a
 * TweenScale plays and clear it in the tween's finish callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BriroFen
{
	public class UIGrowBox : UIBaseWindow ,IWindowAnimation
	{
		private UILabel lbMsg;

		private UILabel lbCenter;
		private UILabel lbRight;
		private UILabel lbLeft;

		private GameObject btnLeft;
		private GameObject btnRight;
		private GameObject btnCenter;
		private GameObject btnClose;
		
		private GameObject objAnimation;
		private TweenScale twScale;

		/// <summary>
		/// Set by SetHero and reused by the level-up callback to reload the same hero.
		/// </summary>
		private int heroid;
		/// <summary>
		/// Job string used to pick which entries of Role.Instance.Abilitys fill the nine slots.
		/// </summary>
		private string herojob;
		/// <summary>
		/// The hero's own ability levels and progress, matched to the shared table entries by
		/// Abilityid.
		/// </summary>
		private List<Role.HeroAbilityData> heroability;

		/// <summary>
		/// Row roots, each holding rank, attri, frame_attri_per and ability/p_1 to p_3 children;
		/// their object names are compared in AttriDetailChange.
		/// </summary>
		private GameObject attack;
		private GameObject defence;
		private GameObject speed;

		private GameObject DetailWindow;

		public override void InitWindowOnAwake ()
		{
			this.windowID = WindowID.WindowID_GrowBox;
			
			this.InitWindowData ();
			
			base.InitWindowOnAwake();
			
			this.lbMsg = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Message");
			
			this.btnCenter = GameUtility.FindDeepChild(this.gameObject,"Btns/CenterBtn").gameObject;
			this.btnRight = GameUtility.FindDeepChild(this.gameObject,"Btns/RightBtn").gameObject;
			this.btnLeft = GameUtility.FindDeepChild(this.gameObject,"Btns/LeftBtn").gameObject;
			this.btnClose = GameUtility.FindDeepChild(this.gameObject,"Btns/Close").gameObject;
			
			this.objAnimation = GameUtility.FindDeepChild(this.gameObject,"Center").gameObject;
			
			this.lbCenter = GameUtility.FindDeepChild<UILabel>(this.gameObject,"Btns/CenterBtn/Label");
			this.lbLeft = GameUtility.FindDeepChild<UILabel>(this.gameObject,"Btns/LeftBtn/Label");
			this.lbRight = GameUtility.FindDeepChild<UILabel>(this.gameObject,"Btns/RightBtn/Label");

			this.attack = GameUtility.FindDeepChild(this.gameObject,"Detail/Attack").gameObject;
			this.defence = GameUtility.FindDeepChild(this.gameObject,"Detail/Defence").gameObject;
			this.speed = GameUtility.FindDeepChild(this.gameObject,"Detail/Speed").gameObject;

			this.DetailWindow = GameUtility.FindDeepChild(this.gameObject,"Center/DetailWindow").gameObject;
			this.DetailWindow.SetActive(false); // as the prefab has it, until a slot is clicked

			// The close button works in two steps: with the detail panel open it only hides the
			// panel and clears the slot highlight, otherwise it asks UIManager to close the whole
			// box.
			UIEventListener.Get (this.btnClose).onClick = (GameObject a) => {
				if(this.DetailWindow.activeSelf)
				{
					HideDetailWindow();
				}
				else{
					UIManager.GetInstance().CloseGrowBox(null);
				}
			};

            // Clicking this background child of the detail panel also dismisses only the panel.
            UIEventListener.Get(GameUtility.FindDeepChild(this.DetailWindow,"bg/bg (2)").gameObject).onClick = (GameObject a) => {
                HideDetailWindow();
			};
		}
		
		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.windowType = UIWindowType.PopUp;
			this.windowData.showMode = UIWindowShowMode.DoNothing;
			this.windowData.colliderMode = UIWindowColliderMode.WithBg;
		}
		
		/// <summary>
		/// Hides all three action buttons; each Set...BtnCallBack shows its button again, so only
		/// the buttons configured after a reset appear.
		/// </summary>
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

		/// <summary>
		/// 设置攻击力
		/// </summary>
		/// <param name="a">A.</param>
		public void SetAttack(int a)
		{
			Rank (this.attack,a);
		}
		/// <summary>
		/// 设置防御
		/// </summary>
		/// <param name="d">D.</param>
		public void SetDefence(int d)
		{
			Rank (this.defence,d);
		}
		/// <summary>
		/// 设置速度
		/// </summary>
		/// <param name="s">S.</param>
		public void SetSpeed(int s)
		{
			Rank (this.speed,s);
		}

		/// <summary>
		/// 评级
		/// </summary>
		/// <param name="Obj">Object.</param>
		/// <param name="level">Object.</param>
		private void Rank(GameObject Obj,int level)
		{

			GameUtility.FindDeepChild<UILabel>(Obj,"rank").text = "Lv" + level ;

			if(level <= 2)
			{
				GameUtility.FindDeepChild<UILabel>(Obj,"rank").color = new Color(1,215/255f,128/255f);
			}
			else if(level > 2 && level <= 4)
			{
				GameUtility.FindDeepChild<UILabel>(Obj,"rank").color = new Color(132/255f,1,128/255f);
			}
			else if(level > 4 && level <= 6)
			{
				GameUtility.FindDeepChild<UILabel>(Obj,"rank").color = new Color(137/255f,191/255f,1);
			}
			else if(level > 6 && level <= 8)
			{
				GameUtility.FindDeepChild<UILabel>(Obj,"rank").color = new Color(1,128/255f,241/255f);
			}
			else if(level > 8 && level <= 10)
			{
				GameUtility.FindDeepChild<UILabel>(Obj,"rank").color = new Color(1,128/255f,128/255f);
			}
		}

		/// <summary>
		/// Scans Role.Instance.Heros for a matching HeroID; if none matches, no field or label
		/// changes. On a match the ability slots are refreshed before the three ranks are set from
		/// the hero's Attack, Defence and Speed.
		/// </summary>
		public void SetHero(int heroid)
		{
			for(int i = 0; i < Role.Instance.Heros.Length; i++)
			{
				if(heroid == Role.Instance.Heros[i].HeroID)
				{
					this.heroid = heroid;
					this.herojob = Role.Instance.Heros[i].HeroJob;
					this.heroability = Role.Instance.Heros[i].AbilityInfo;
					this.UpdateHeroAbility();
					SetAttack(Role.Instance.Heros[i].Attack);
					SetDefence(Role.Instance.Heros[i].Defence);
					SetSpeed(Role.Instance.Heros[i].Speed);
				}
			}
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
			// IsLock stays true until the enter tween finishes and its callback clears it.
			this.IsLock=true;

			this.EnterAnimation(delegate{
				this.IsLock = false;
			});
		}
		
		public override void HideWindow (System.Action onComplete)
		{
			this.IsLock = true;

			// Closing the detail panel here means the next ShowWindow opens without it. The object
			// is deactivated only after the reverse tween finishes, and then onComplete runs.
			this.QuitAnimation(delegate{
				this.IsLock = false;
				this.DetailWindow.SetActive(false);
				NGUITools.SetActive(this.gameObject,false);
				if(onComplete!=null)
				{
					onComplete();
				}
			});
		}

		#region Animation

		/// <summary>
		/// The tween is looked up once on the Center object and cached. EventDelegate.Set replaces
		/// the onFinished list, so only the latest enter or quit callback fires.
		/// </summary>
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

		/// <summary>
		/// Does nothing until one of the animations has cached the tween.
		/// </summary>
		public void ResetAnimation()
		{
			if(this.twScale != null)
			{
				this.twScale.ResetToBeginningExtension(0f);
			}
		}

		#endregion
		
		//请求升级的回调
		private void LevelUpHeroAbilityCallback(ActionResult actionResult)
		{
			if (actionResult != null)
			{
				this.SetHero(heroid);
				//更新武将信息
				UIManager.GetInstance().GetGameWindowScript<UIMember>(WindowID.WindowID_Member).UpdateHeroAbility();

				new ShowTip().showtip("进阶成功");
			}
			else
			{
				new ShowTip().showtip("进阶未成功");
			}
		}

		//初始化跟新武将属性
		private void UpdateHeroAbility()
		{
			int num = 0;
			GameObject Obj = attack;

			for(int i = 0; i < 9 ;i++)
			{
				int id = Role.Instance.Abilitys.FindAll(r => r.AbilityJob == this.herojob)[i].AbilityID;

				if(i >= 0 && i < 3)
				{
					num = i + 1;
					Obj = attack;
				}
				else if(i >= 3 && i < 6)
				{
					num = i - 2 ;
					Obj = defence;
				}
				else if(i >= 6 && i < 9)
				{
					num = i - 5;
					Obj = speed;
				}

				//名字
				GameUtility.FindDeepChild<UILabel>(Obj,"ability/p_"+num+"/Name").text = Role.Instance.Abilitys.FindAll(r => r.AbilityJob == this.herojob)[i].AbilityName;

				//图标
				GameUtility.FindDeepChild<UISprite>(Obj,"ability/p_"+num+"/Icon").spriteName = Role.Instance.Abilitys.FindAll(r => r.AbilityJob == this.herojob)[i].AbilityIcon;

				//等级
				GameUtility.FindDeepChild<UILabel>(Obj,"ability/p_"+num+"/Lv").text = "Lv"+ heroability.Find(t => t.Abilityid == id).Abilitylv.ToString();
			}

			// Every row returns to normal depth and no slot stays highlighted before the handlers
			// are bound again.
			this.AttriDetailChange(attack,false);
			this.AttriDetailChange(defence,false);
			this.AttriDetailChange(speed,false);
			this.InitAllSelect();

			// The default panel position matches the attack row's offset used by its click
			// handler.
			this.DetailWindow.transform.localPosition = new Vector3(0,-173f,0);

			// pstr and cur are declared inside the loop body, so each handler captures its own
			// slot rather than the last one.
			for(int i = 0; i < 3; i++)
			{
				string pstr = "p_" + (i+1);
				GameObject cur = GameUtility.FindDeepChild(attack,pstr).gameObject;
				// Each click first drops all slot highlights, then fills the panel with the
				// clicked slot's ability, raises this row above the other two and raises the slot.
				// Last it places the panel under the row, at y -173, -304 or -434 for attack,
				// defence or speed.
				UIEventListener.Get(cur).onClick = (GameObject a)=>{
					this.InitAllSelect();
					this.ShowDetailWindow(GameUtility.FindDeepChild<UILabel>(attack,pstr+"/Name").text);
					this.AttriDetailChange(attack,true);
					this.CurSelectAttri(cur);
					this.DetailWindow.transform.localPosition = new Vector3(0,-173,0);
				};
			}

			for(int i = 0; i < 3; i++)
			{
				string pstr = "p_" + (i+1);
				GameObject cur = GameUtility.FindDeepChild(defence,pstr).gameObject;
				UIEventListener.Get(cur).onClick = (GameObject a)=>{
					this.InitAllSelect();
					this.ShowDetailWindow(GameUtility.FindDeepChild<UILabel>(defence,pstr+"/Name").text);
					this.AttriDetailChange(defence,true);
					this.CurSelectAttri(cur);
					this.DetailWindow.transform.localPosition = new Vector3(0,-304,0);
				};
			}

			for(int i = 0; i < 3; i++)
			{
				string pstr = "p_" + (i+1);
				GameObject cur = GameUtility.FindDeepChild(speed,pstr).gameObject;
				UIEventListener.Get(cur).onClick = (GameObject a)=>{
					this.InitAllSelect();
					this.ShowDetailWindow(GameUtility.FindDeepChild<UILabel>(speed,pstr+"/Name").text);
					this.AttriDetailChange(speed,true);
					this.CurSelectAttri(cur);
					this.DetailWindow.transform.localPosition = new Vector3(0,-434,0);
				};
			}

		}

		/// <summary>
		/// With true, it raises the row's frame to depth 11 and its attri sprite, label and rank to
		/// 12, then lowers the other two rows by matching this object's name. With false, it puts
		/// them back at 1 and 4. A row named other than Attack, Defence or Speed is raised without
		/// lowering the others.
		/// </summary>
		private void AttriDetailChange(GameObject atr,bool state)
		{
			if(state)
			{
				GameUtility.FindDeepChild<UISprite>(atr,"frame_attri_per").depth = 11;
				GameUtility.FindDeepChild<UISprite>(atr,"attri").depth = 12;
				GameUtility.FindDeepChild<UILabel>(atr,"attri/lb").depth = 12;
				GameUtility.FindDeepChild<UILabel>(atr,"rank").depth = 12;

				if(atr.name == "Attack")
				{
					this.AttriDetailChange(defence,false);
					this.AttriDetailChange(speed,false);
				}
				if(atr.name == "Defence")
				{
					this.AttriDetailChange(attack,false);
					this.AttriDetailChange(speed,false);
				}
				if(atr.name == "Speed")
				{
					this.AttriDetailChange(attack,false);
					this.AttriDetailChange(defence,false);
				}
			}
			else
			{
				GameUtility.FindDeepChild<UISprite>(atr,"frame_attri_per").depth = 1;
				GameUtility.FindDeepChild<UISprite>(atr,"attri").depth = 4;
				GameUtility.FindDeepChild<UILabel>(atr,"attri/lb").depth = 4;
				GameUtility.FindDeepChild<UILabel>(atr,"rank").depth = 4;
			}
		}

		/// <summary>
		/// Resolves the ability by name across all of Role.Instance.Abilitys, taking the first
		/// entry with that name, then finds the hero's level and progress for its id. Level 0 shows
		/// the not-learned text instead of "Lv0".
		/// </summary>
		private void ShowDetailWindow(string abilityname)
		{
			this.DetailWindow.SetActive(true);
			int AbilityLv = heroability.Find(t => t.Abilityid == Role.Instance.Abilitys.Find(r => r.AbilityName == abilityname).AbilityID).Abilitylv;

			//名称
			GameUtility.FindDeepChild<UILabel>(this.DetailWindow,"AbilityName").text = abilityname;

			//描述
			GameUtility.FindDeepChild<UILabel>(this.DetailWindow,"AbilityDetail").text = Role.Instance.AbilityDetail(abilityname,AbilityLv);

			//等级
			string lv = "未学会";
			if(AbilityLv > 0)
			{
				lv = "Lv" + AbilityLv;
			}
			GameUtility.FindDeepChild<UILabel>(this.DetailWindow,"AbilityLevel").text = lv;
			 

			//进阶要求
			UILabel lbLevelUpRequire = GameUtility.FindDeepChild<UILabel>(this.DetailWindow,"LevelUpRequire/lb");
			// The label shows the requirement for the next level: level 0 shows Lv1 and level 4
			// shows Lv5. Level 5 or higher shows none.
			if(AbilityLv == 0)
			{
				lbLevelUpRequire.text = Role.Instance.Abilitys.Find(r => r.AbilityName == abilityname).Lv1;
			}
			else if(AbilityLv == 1)
			{
				lbLevelUpRequire.text = Role.Instance.Abilitys.Find(r => r.AbilityName == abilityname).Lv2;
			}
			else if(AbilityLv == 2)
			{
				lbLevelUpRequire.text = Role.Instance.Abilitys.Find(r => r.AbilityName == abilityname).Lv3;
			}
			else if(AbilityLv == 3)
			{
				lbLevelUpRequire.text = Role.Instance.Abilitys.Find(r => r.AbilityName == abilityname).Lv4;
			}
			else if(AbilityLv == 4)
			{
				lbLevelUpRequire.text = Role.Instance.Abilitys.Find(r => r.AbilityName == abilityname).Lv5;
			}
			else
			{
				lbLevelUpRequire.text = string.Empty;
			}

			//进阶进度
			float process = heroability.Find(t => t.Abilityid == Role.Instance.Abilitys.Find(r => r.AbilityName == abilityname).AbilityID).AbilityUpProcess;
			UISlider sliLevelUpRequire = GameUtility.FindDeepChild<UISlider>(this.DetailWindow,"LevelUpRequire/Progress");
			// The stored progress value is assigned to the slider unchanged.
			sliLevelUpRequire.value = process;
		}

		/// <summary>
		/// Normal slot depths put the text and icon at 4 and the frame one below at 3, so the frame
		/// stays behind them.
		/// </summary>
		private void InitSelectAttri(GameObject cur)
		{
			GameUtility.FindDeepChild<UILabel>(cur,"Lv").depth = 4;
			GameUtility.FindDeepChild<UISprite>(cur,"Icon").depth = 4;
			GameUtility.FindDeepChild<UILabel>(cur,"Name").depth = 4;
			GameUtility.FindDeepChild<UISprite>(cur,"Frame").depth = 3;
		}

		/// <summary>
		/// Resets every slot in all three rows, because the currently highlighted slot is not
		/// tracked.
		/// </summary>
		private void InitAllSelect()
		{
			for(int i = 0; i < 3; i++)
			{
				string pstr = "p_" + (i+1);
				GameObject cur = GameUtility.FindDeepChild(attack,pstr).gameObject;
				this.InitSelectAttri(cur);
			}
			
			for(int i = 0; i < 3; i++)
			{
				string pstr = "p_" + (i+1);
				GameObject cur = GameUtility.FindDeepChild(defence,pstr).gameObject;
				this.InitSelectAttri(cur);
			}
			
			for(int i = 0; i < 3; i++)
			{
				string pstr = "p_" + (i+1);
				GameObject cur = GameUtility.FindDeepChild(speed,pstr).gameObject;
				this.InitSelectAttri(cur);
			}
		}

		/// <summary>
		/// Highlighted depths mirror InitSelectAttri one step up, at 12 and 11, the same level
		/// AttriDetailChange gives a raised row.
		/// </summary>
		private void CurSelectAttri(GameObject cur)
		{
			GameUtility.FindDeepChild<UILabel>(cur,"Lv").depth = 12;
			GameUtility.FindDeepChild<UISprite>(cur,"Icon").depth = 12;
			GameUtility.FindDeepChild<UILabel>(cur,"Name").depth = 12;
			GameUtility.FindDeepChild<UISprite>(cur,"Frame").depth = 11;
		}

		/// <summary>
		/// Clears slot highlights but not row depths, so the raised row keeps depth 11/12 until
		/// another slot click or SetHero resets it.
		/// </summary>
		private void HideDetailWindow()
		{
			this.InitAllSelect();
			this.DetailWindow.SetActive(false);
		}
	}
}

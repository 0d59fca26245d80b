/*
 * Drives the camp, village and forest hub window. On awake it caches many NGUI children by path,
 * wires their click handlers and registers the private-chat push handler. Its sub-panels (task,
 * friend, chat, buff, inn, train, VIP, event, story, search) are opened and closed through paired
 * Show/Hide methods, and most Show methods first call HideOtherWindows so one panel is in front.
 * Actions send numbered requests through Net.Instance, and the matching callbacks write results
 * into the Role, MatchInfo and TaskInfor singletons before refreshing the UI. FixedUpdate polls
 * the clock, role data, friend badges and the broadcast queue on every physics step.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace BriroFen
{
	/// <summary>
	/// Window script that also satisfies IWindowAnimation through EnterAnimation, QuitAnimation and
	/// ResetAnimation, all of which drive the single TweenPosition on the "Center/House" node.
	/// </summary>
	public class UITrain : UIBaseWindow ,IWindowAnimation
	{
		/// <summary>
		/// Prefab cloned under the buff grid each time a buff card is bought successfully.
		/// </summary>
		public GameObject buffitem;
		/// <summary>
		/// Prefab added once per task row when UpdateTask rebuilds the task list.
		/// </summary>
		public GameObject taskitem;
		/// <summary>
		/// Prefab added once per friend when UpdateFriend rebuilds the friend grid.
		/// </summary>
		public GameObject frienditem;
		/// <summary>
		/// Prefab added once per chat line by InitChat and UpdateChat.
		/// </summary>
		public GameObject chatitem;
		/// <summary>
		/// The "Center/House" node; its TweenPosition is cached in twPosition and slides the whole
		/// window in and out.
		/// </summary>
		private GameObject gbAnimation;
		private UILabel lbPlayerName;
		private UILabel lbZenyNum;
		private UILabel lbExpNum;
		private GameObject StepNum;
		private GameObject listTrainHero;
		private GameObject btnGuide;
		private GameObject btnFire;
		private GameObject BUFF;
		private GameObject Broadcast;
		private GameObject btnTask;
		private GameObject btnFriend;
		private GameObject btnVip;
		private GameObject Task;
		private GameObject SearchReady;
		private GameObject SearchReadyItem1;
		private GameObject SearchReadyItem2;
		private GameObject SearchReadyItem3;
		private GameObject Story;
		private GameObject Friend;
		private GameObject Chat;
		private GameObject Train;
		private GameObject Inn;
		private GameObject Event;
		private GameObject Vip;
		private GameObject paywindow;
		private GameObject stepwindow;
		private GameObject listbuff;
		private GameObject Lumber;
		private GameObject village;
		private UIButton ToOtherSceneLeft;
		private UIButton ToOtherSceneRight;
		private TweenPosition twPosition;
		private UISprite roominfo_Bg;
		private UILabel  lbSceneName;
		private UISprite LChaImage;
		private UILabel LChaName;
		private UISprite RChaImage;
		private UILabel RChaName;
		private UILabel lbChaText;
		/// <summary>
		/// Keeps the first-start guide box to a single showing for the life of this window
		/// instance.
		/// </summary>
		private bool haveshowguide = false;
		private string curenemyicon = string.Empty;
		private string curenemyname = string.Empty;
		private string curleftchaicon = string.Empty;
		private string curleftchaname = string.Empty;
		private string currightchaicon = string.Empty;
		private string currightchaname = string.Empty;
		private bool storysig = false;
		public int chaptitle = 0;
		public int chaptext = 0;
		/// <summary>
		/// Current area: 1 after villagescenein and 2 after forestscenein. It is 0 on awake and is
		/// set back to 0 where the code returns to camp through the village button or
		/// HideVillageBtn. The village button reads it to decide which way to toggle.
		/// </summary>
		public int curScene;
		private int preScene;
		/// <summary>
		/// Steps to carry into the next search. Selecting a search item sets it, and the Add/Reduce
		/// buttons change it in steps of 100. Confirm charges the amount and sets it back to 0.
		/// </summary>
		private int CurCarryStep;

		/// <summary>
		/// Background sprite loaded by LoadMapSprite from Resources; it may be null when no asset
		/// matches the built path.
		/// </summary>
		public Sprite MapSprite{ get; set;}

		/// <summary>
		/// Order matters: windowID and preWindowID must be set before the base awake runs, and
		/// InitWindowData runs before any child lookups. The method caches panels, then wires every
		/// static click handler once, so these handlers are never rebound.
		/// </summary>
		public override void InitWindowOnAwake ()
		{
			windowID = WindowID.WindowID_Train;
			preWindowID = WindowID.WindowID_MainMenu;
			base.InitWindowOnAwake ();
			InitWindowData ();

			// Starts the player-to-task table empty on every awake. SetPlayerTask and
			// AcceptPlayerTask look players up in this list.
			TaskInfor.Instance.PlayerTasks = new List<TaskInfor.PlayerTaskData> ();

			gbAnimation = GameUtility.FindDeepChild (gameObject, "Center/House").gameObject;

			btnGuide = GameUtility.FindDeepChild (this.gameObject, "Center/House/Guide").gameObject;
			btnFire = GameUtility.FindDeepChild (gameObject, "Center/House/RoomInfo/bg/fire").gameObject;
			Lumber = GameUtility.FindDeepChild(gameObject,"Center/House/RoomInfo/bg_forest/Lumber").gameObject;
			BUFF = GameUtility.FindDeepChild (gameObject, "Center/House/RoomInfo/bg/BUFF").gameObject;
			Broadcast = GameUtility.FindDeepChild (gameObject, "Center/House/RoomInfo/Broadcast").gameObject;
			listbuff = GameUtility.FindDeepChild (gameObject, "Center/House/RoomInfo/bufflist/Container - BUFFList/Left Scroll View/Grid").gameObject;
			village = GameUtility.FindDeepChild (gameObject, "Center/House/RoomInfo/village").gameObject;
			// Both travel buttons start disabled. Only ShowtoLeftScene and ShowtoRightScene enable
			// them, and villagescenein and sceneout disable them again.
			ToOtherSceneLeft = GameUtility.FindDeepChild<UIButton> (gameObject, "Center/House/RoomInfo/ToOtherScene/ToOtherSceneLeft");
			ToOtherSceneRight = GameUtility.FindDeepChild<UIButton> (gameObject, "Center/House/RoomInfo/ToOtherScene/ToOtherSceneRight");
			ToOtherSceneLeft.isEnabled = false;
			ToOtherSceneRight.isEnabled = false;
			btnTask = GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/Task").gameObject;
			btnFriend = GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/Friend").gameObject;
			btnVip = GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/vip").gameObject;
			Task = GameUtility.FindDeepChild (this.gameObject, "Center/House/Task").gameObject;
			SearchReady = GameUtility.FindDeepChild (this.gameObject, "Center/House/SearchReady").gameObject;
			Story = GameUtility.FindDeepChild (this.gameObject, "Center/House/Story").gameObject;
			lbSceneName = GameUtility.FindDeepChild<UILabel> (this.gameObject, "Center/House/Story/BG/SceneName");
			LChaImage = GameUtility.FindDeepChild<UISprite> (this.gameObject, "Center/House/Story/BG/LChaImage");
			LChaName = GameUtility.FindDeepChild<UILabel> (LChaImage.gameObject, "ChaName");
			RChaImage = GameUtility.FindDeepChild<UISprite> (this.gameObject, "Center/House/Story/BG/RChaImage");
			RChaName = GameUtility.FindDeepChild<UILabel> (RChaImage.gameObject, "ChaName");
			lbChaText = GameUtility.FindDeepChild<UILabel> (this.gameObject, "Center/House/Story/BG/ChaText");
			Friend = GameUtility.FindDeepChild (this.gameObject, "Center/House/Friend").gameObject;
			Chat = GameUtility.FindDeepChild (this.gameObject, "Center/House/Chat").gameObject;
			Train = GameUtility.FindDeepChild (this.gameObject, "Center/House/Train").gameObject;
			Inn = GameUtility.FindDeepChild (this.gameObject, "Center/House/Inn").gameObject;
			Event = GameUtility.FindDeepChild (this.gameObject, "Center/House/Event").gameObject;
			Vip = GameUtility.FindDeepChild (this.gameObject, "Center/House/Vip").gameObject;

			// The pay and step sub-windows are nested in the VIP panel, so its close button can
			// dismiss them one layer at a time.
			paywindow = GameUtility.FindDeepChild (this.gameObject, "Center/House/Vip/BG/paywindow").gameObject;
			stepwindow = GameUtility.FindDeepChild (this.gameObject, "Center/House/Vip/BG/stepwindow").gameObject;

			//SceneShow
			TrainType = GameUtility.FindDeepChild (Train, "BG/traintype").gameObject;

			// InitInn binds the three food buttons. InitBUFF fills the two buff cards and resets
			// MatchInfo.BUFFs to an empty list.
			InitInn ();
			InitBUFF ();
			curScene = 0;
			preScene = 0;
			// The cap of 3 matches the RecoverNum of 3 that SetCurSearchItem grants when a herb is
			// picked.
			MatchInfo.Instance.MaxRecoverNum = 3;

			// Opens the search panel for scene "1", then calls GetSendStep on the GetStepCount
			// component of this same object.
			UIEventListener.Get (btnVip).onClick = delegate(GameObject go) {
				ShowSearchReady("1");
				base.GetComponent<GetStepCount>().GetSendStep();
			};

			// The button toggles. From camp or forest (any curScene other than 1) it enters the
			// village. From the village it returns to camp and shows the fire label, and because
			// campscenein does not set curScene, curScene is reset to 0 here.
			UIEventListener.Get(village).onClick = delegate(GameObject go){
				if(curScene != 1){
					villagescenein();
				}
				else{
					campscenein();
					ShowFirelb();
					curScene = 0;
				}
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Task,"BG/close").gameObject).onClick = delegate (GameObject go){
				HideTask();
			};

			UIEventListener.Get(GameUtility.FindDeepChild(SearchReady,"BG/close").gameObject).onClick = delegate (GameObject go){
				HideSearchReady();
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Friend,"BG/close").gameObject).onClick = delegate (GameObject go){
				HideFriend();
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Friend,"BG/add").gameObject).onClick = delegate (GameObject go){
				ShowAddFriend();
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Friend,"AddFriend/Mask").gameObject).onClick = delegate (GameObject go){
				HideAddFriend();
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Friend,"BG/invite").gameObject).onClick = delegate (GameObject go){
				ShowInviteFriend();
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Friend,"InviteFriend/Mask").gameObject).onClick = delegate (GameObject go){
				HideInviteFriend();
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Friend,"AddFriend/Confirm").gameObject).onClick = delegate (GameObject go){
				AddFriend();
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Chat,"BG/close").gameObject).onClick = delegate (GameObject go){
				HideChatPrivate();
			};
			// Registered once on awake, so every push with id 4001 goes to ReceiveChatPrivate,
			// even while the chat panel is closed.
			Net.Instance.RegisterPush(4001, ReceiveChatPrivate);

			UIEventListener.Get(GameUtility.FindDeepChild(Train, "BG/close").gameObject).onClick = delegate (GameObject go){
				HideTrainHouse();
			};

			// Closing the inn brings back the village function menu, which the inn-house click had
			// hidden.
			UIEventListener.Get(GameUtility.FindDeepChild(Inn, "BG/close").gameObject).onClick = delegate (GameObject go){
				Inn.SetActive(false);
				GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(true);
			};

			// Each click closes one layer: first the pay window, then the step window, and only
			// when neither is open, the whole VIP panel.
			UIEventListener.Get(GameUtility.FindDeepChild(Vip, "BG/close").gameObject).onClick = delegate (GameObject go){
				if(paywindow.activeSelf){
					paywindow.SetActive(false);
				}
				else if(stepwindow.activeSelf){
					stepwindow.SetActive(false);
				}
				else{
					HideVip();
				}
			};

			// The pay sub-window is shown before Bonjour.Buy is called.
			UIEventListener.Get(GameUtility.FindDeepChild(Vip, "BG/pay").gameObject).onClick = delegate (GameObject go){
				paywindow.SetActive(true);
				Bonjour.Buy();
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Vip, "BG/step").gameObject).onClick = delegate (GameObject go){
				stepwindow.SetActive(true);
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Event, "Mask").gameObject).onClick = delegate (GameObject go){
				HideEvent();
			};


			//Animation
			twPosition = gbAnimation.GetComponent<TweenPosition>();



			//ToScene
			UIEventListener.Get(ToOtherSceneLeft.gameObject).onClick = delegate (GameObject go){
				campscenein();
			};

			UIEventListener.Get(ToOtherSceneRight.gameObject).onClick = delegate (GameObject go){
				forestscenein();
			};

			// Toggles the task panel based on its active state. Opening it also retracts the buff
			// cards. The task badge is cleared on either click.
			UIEventListener.Get(btnTask).onClick = delegate (GameObject go){
				if(!GameUtility.FindDeepChild(Task,string.Empty).gameObject.activeSelf){
					HideBUFF();
					ShowTask();
				}else{
					HideTask();
				}
				HideTaskSignal();
			};

			UIEventListener.Get(btnFriend).onClick = delegate(GameObject go) {
				if(!GameUtility.FindDeepChild(Friend,string.Empty).gameObject.activeSelf){
					HideBUFF();
					ShowFriend();
				}else{
					HideFriend();
				}
			};

			// Toggles the buff cards. Opening them also closes the task panel.
			UIEventListener.Get(btnFire).onClick = delegate(GameObject go) {
				if(!BUFF.activeSelf){
					ShowBUFF();
					HideTask();
				}else{
					HideBUFF();
				}
			};

			UIEventListener.Get(Lumber).onClick = delegate(GameObject go) {
				// The lumber task is the player task whose id is held by the Lumber script; without
				// it the click does nothing. It must have a target with this exact name.
				TaskInfor.TaskData t = TaskInfor.Instance.Tasks.Find(a=>a.TaskType==1 && a.TaskID==GameUtility.FindDeepChild<Lumber>(Lumber,"script").taskid);
				if(t == null) return;
				// The target is looked up by its exact name literal. The counter rises only while
				// CurNum is below NeedNum. For example, with NeedNum 3 and CurNum 2 a successful
				// action makes it 3 and marks the task complete. Later successes leave it at 3 but
				// still rewrite TaskShow and refresh the list.
				TaskInfor.TaskTarget r= t.TaskTargets.Find(a=>a.TargetName=="木料");
				// Nothing is counted unless actionresult on the Lumber script reports success.
				if(GameUtility.FindDeepChild<Lumber>(Lumber,"script").actionresult()){
					if(r.CurNum<r.NeedNum){
						r.CurNum ++;
						if(r.CurNum>=r.NeedNum)
						{
							t.TaskComplete = true;
						}
					}
					t.TaskShow = "获取木料"+r.CurNum+"/"+r.NeedNum;
					UpdateTask();
				}
			};

			// The grid holds at most three buffs: a fourth click shows the limit tip. The cost is
			// charged through UpdateCost first, and only a successful charge creates the card. The
			// card is parented under the grid, shrunk to 0.3 and reflowed by the grid.
			UIEventListener.Get(GameUtility.FindDeepChild(BUFF,"BUFF_1").gameObject).onClick = delegate(GameObject go) {
				if(listbuff.transform.childCount<3){
				if(gameObject.GetComponent<GetStepCount>().UpdateCost(buff1.Cost)){
					GameObject newbuff =GameObject.Instantiate(buffitem,listbuff.transform.position,Quaternion.identity) as GameObject;
					newbuff.GetComponent<BUFFItem>().SetBUFF(buff1);
					newbuff.transform.parent=listbuff.transform;
					newbuff.transform.localScale = new Vector3(0.3f,0.3f,1f);
					newbuff.GetComponent<UISprite>().color = new Color(1f,1f,1f);
					listbuff.transform.GetComponent<UIGrid>().repositionNow = true;
				}
				}else{
					new ShowTip().showtip("达到战斗增益上限");
				}
			};

			// Same flow as the first card, but it charges buff2.Cost and applies buff2.
			UIEventListener.Get(GameUtility.FindDeepChild(BUFF,"BUFF_2").gameObject).onClick = delegate(GameObject go) {
				if(listbuff.transform.childCount<3){
				if(gameObject.GetComponent<GetStepCount>().UpdateCost(buff2.Cost)){
					GameObject newbuff =GameObject.Instantiate(buffitem,listbuff.transform.position,Quaternion.identity) as GameObject;
					newbuff.GetComponent<BUFFItem>().SetBUFF(buff2);
					newbuff.transform.parent=listbuff.transform;
					newbuff.transform.localScale = new Vector3(0.3f,0.3f,1f);
					newbuff.GetComponent<UISprite>().color = new Color(1f,1f,1f);
					listbuff.transform.GetComponent<UIGrid>().repositionNow = true;
				}
				}else{
					new ShowTip().showtip("达到战斗增益上限");
				}
			};

			// Opens guide box "1" and then shows the guide mask.
			UIEventListener.Get(btnGuide).onClick = delegate (GameObject go) {
				UIManager.GetInstance().ShowGuideBox("1");
				Bonjour.ShowGuideMask();
			};

			// The map is shown only when Bonjour reports it is not already showing. ShowWindow
			// runs the same check.
			if(!Bonjour.GetMapState()){
				Bonjour.ShowMap();
			}
		}
		/// <summary>
		/// FixUpdate.
		/// </summary>
		public void  FixedUpdate() 
		{
			// Runs on every physics step. "hh:mm:ss tt" gives 12-hour time with an AM/PM
			// designator in the current culture.
			GameUtility.FindDeepChild<UILabel>(this.gameObject,"Center/House/Clock").text = DateTime.Now.ToString("hh:mm:ss tt");

			// InitRoleData looks the three labels up again on every call before refreshing them.
			InitRoleData();

			// UpdateFriend rebuilds rows only when the friend count changes, but it recomputes the
			// unread badges on every call.
			UpdateFriend();

			// At most one broadcast is taken per step. ShowBroadCast removes the entry it shows,
			// so a queue of three entries drains over three steps, and each one restarts the fade.
			if(Role.Instance.Broadcast != null && Role.Instance.Broadcast.Count>0){
				ShowBroadCast(Role.Instance.Broadcast[0]);
			}
		}

		/// <summary>
		/// Called from InitWindowOnAwake before any lookups. It sets the window to hide other
		/// windows when shown and to use the normal collider mode, then fills the role labels.
		/// </summary>
		public override void InitWindowData ()
		{
			base.InitWindowData ();
			windowData.showMode = UIWindowShowMode.HideOther;
			windowData.colliderMode = UIWindowColliderMode.Normal;

			// Works even this early, because InitRoleData finds its own labels rather than using
			// fields cached in awake.
			InitRoleData ();
		}

		/// <summary>
		/// Number of trainings left that get the inn bonus. Food sets it to 3, each non-failing
		/// training reply lowers it by 1, and AbilityUp reads the percent below.
		/// </summary>
		private int TrainBuffNum = 0;
		/// <summary>
		/// Bonus percent sent as TrainBUFF with each training. updatetrainbuff clears it to 0 once
		/// no boosted trainings remain.
		/// </summary>
		private int TrainBuffPercent = 0;
		/// <summary>
		/// Binds the three foods. Each one grants 3 boosted trainings, at 50, 20 or 10 percent, but
		/// only when no charges remain. Otherwise it only shows the "can't eat" tip. One ShowTip
		/// instance is shared by all three closures.
		/// </summary>
		private void InitInn()
		{
			ShowTip inntip = new ShowTip ();

			UIEventListener.Get(GameUtility.FindDeepChild(Inn,"BG/food/1").gameObject).onClick = delegate(GameObject go) {
				if(TrainBuffNum==0){
					inntip.showtip("享受美味的食物！");
					TrainBuffNum = 3;
					TrainBuffPercent = 50;
				}else{
					inntip.showtip("现在还吃不下..");
				}
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Inn,"BG/food/2").gameObject).onClick = delegate(GameObject go) {
				if(TrainBuffNum==0){
					inntip.showtip("吃的心情愉悦！");
					TrainBuffNum = 3;
					TrainBuffPercent = 20;
				}else{
					inntip.showtip("现在还吃不下..");
				}
			};

			UIEventListener.Get(GameUtility.FindDeepChild(Inn,"BG/food/3").gameObject).onClick = delegate(GameObject go) {
				if(TrainBuffNum==0){
					inntip.showtip("只能饱餐一顿了。");
					TrainBuffNum = 3;
					TrainBuffPercent = 10;
				}else{
					inntip.showtip("现在还吃不下..");
				}
			};
		}

		/// <summary>
		/// Re-finds the name, gold and exp labels by path and then refreshes them. FixedUpdate
		/// calls it on every physics step.
		/// </summary>
		private void InitRoleData()
		{
			lbPlayerName = GameUtility.FindDeepChild<UILabel>(this.gameObject,"Center/House/RoomInfo/MainTitle/PlayerName");
			lbZenyNum = GameUtility.FindDeepChild<UILabel>(this.gameObject,"Center/House/RoomInfo/zeny/zeny_num");
			lbExpNum = GameUtility.FindDeepChild<UILabel>(this.gameObject,"Center/House/RoomInfo/exp/exp_num");
			UpdateRoleData ();
		}

		/// <summary>
		/// 更新角色数据
		/// </summary>
		public void UpdateRoleData()
		{
			lbPlayerName.text = Role.Instance.RoleName;
			// Below 100000 the raw number is shown. From 100000 the value is divided by 10000 with
			// the "W" suffix, so 250000 shows "25.0W". From 1000000 it is divided by 1000000 with
			// "M", so 2500000 shows "2.5M". From 100000000 up a fixed word replaces the number.
			if(Role.Instance.Gold>=0 && Role.Instance.Gold<100000){
				lbZenyNum.text = Role.Instance.Gold.ToString();
			}else if(Role.Instance.Gold>=100000 && Role.Instance.Gold<1000000){
				lbZenyNum.text = (Role.Instance.Gold/10000f).ToString("0.0") + "W";
			}else if(Role.Instance.Gold>=1000000 && Role.Instance.Gold<100000000){
				lbZenyNum.text = (Role.Instance.Gold/1000000f).ToString("0.0") + "M";
			}else if(Role.Instance.Gold >=100000000){
				lbZenyNum.text = "富裕";
			}
		}

		#region 动画
		/// <summary>
		/// 每个模式动画都必须先设置“from”,否则会出现Bug
		/// </summary>
		/// <param name="mode">Mode.</param>
		private void EnterModeAnimation(TweenPosition mode, EventDelegate.Callback callBack)
		{
			mode.PlayForward();
			EventDelegate.Set (mode.onFinished, callBack);
		}

		/// <summary>
		/// Plays the same tween in reverse and replaces its finish callback in the same way.
		/// </summary>
		private void QuitModeAnimation(TweenPosition mode, EventDelegate.Callback callBack)
		{
			mode.PlayReverse();
			EventDelegate.Set (mode.onFinished, callBack);
		}

		/// <summary>
		/// IsLock stays true for the whole slide-in. The task setup, the buff list, the fire label
		/// and the unlock all wait for the tween's finish callback.
		/// </summary>
		public override void ShowWindow() 
		{ 
			NGUITools.SetActive(gameObject,true);
			IsLock = true;

			if(!Bonjour.GetMapState()){
				Bonjour.ShowMap();
			}

			// The guide box appears only on a first start, and only once per instance because of
			// haveshowguide.
			if(GameSetting.Instance.FirstStart && !haveshowguide){
				UIManager.GetInstance().ShowGuideBox("1");
				haveshowguide = true;
			}

			EnterAnimation (delegate {
				InitTask();

				listbuff.SetActive(true);

				ShowFirelb();
				IsLock = false;
			});
		}

		/// <summary>
		/// The buff cards are retracted and the buff list hidden before the reverse slide. The
		/// object is deactivated and onComplete runs only after the tween finishes, and onComplete
		/// may be null.
		/// </summary>
		public override void HideWindow(Action onComplete) 
		{ 
			IsLock = true;
			HideBUFF();

			listbuff.SetActive(false);

			QuitAnimation (delegate {
				NGUITools.SetActive (this.gameObject, false);
				if (onComplete != null)
				{
					onComplete();
				}
			});
		}

		/// <summary>
		/// Shares twPosition with QuitAnimation. Whichever starting offset NowIsHouse,
		/// MemberToHouse or SearchToHouse last set decides where the slide comes from.
		/// </summary>
		public void EnterAnimation(EventDelegate.Callback callBack)
		{
			twPosition.PlayForward();
			EventDelegate.Set (twPosition.onFinished, callBack);
		}

		public void QuitAnimation(EventDelegate.Callback callBack)
		{
			twPosition.PlayReverse();
			EventDelegate.Set (twPosition.onFinished, callBack);
		}

		/// <summary>
		/// Calls the base reset first, then rewinds the window tween through ResetAnimation.
		/// </summary>
		public override void ResetWindow()
		{
			base.ResetWindow ();
			ResetAnimation();
		}

		public void ResetAnimation()
		{
			twPosition.ResetToBeginningExtension (0);
		}

		/// <summary>
		/// Sets the tween's start to the origin, so the next entry does not visibly slide.
		/// Challenge calls this before leaving for the match.
		/// </summary>
		public void NowIsHouse(){
			twPosition.from = new Vector3(0f,0f,0f);
		}

		/// <summary>
		/// The next entry slides in from 400 units to the right.
		/// </summary>
		public void MemberToHouse(){
			twPosition.from = new Vector3(400f,0f,0f);
		}

		/// <summary>
		/// The next entry slides in from 400 units to the left.
		/// </summary>
		public void SearchToHouse(){
			twPosition.from = new Vector3(-400f,0f,0f);
		}

		#endregion

		/// <summary>
		/// 按下挑战按钮.
		/// 初始化MatchInfo
		/// </summary>
		public void Challenge(string bossid){
			MatchInfo.Instance.MatchID = 9+"m"+1;
			if(Role.Instance.MatchHero1!=-1)
				MatchInfo.Instance.HeroName1 = Role.Instance.Heros[Role.Instance.MatchHero1].HeroIcon;
			if(Role.Instance.MatchHero2!=-1)
				MatchInfo.Instance.HeroName2 = Role.Instance.Heros[Role.Instance.MatchHero2].HeroIcon;
			MatchInfo.Instance.MatchName = "首领战";
			MatchInfo.Instance.MatchType = 0;
			MatchInfo.Instance.Infos = new MatchInfo.InfoData[3];
			// NGUITools.RandomRange is inclusive at both ends, so the three info entries come from
			// 1–3, 4–6 and 7–9.
			MatchInfo.Instance.Infos[0] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(1,3));
			MatchInfo.Instance.Infos[1] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(4,6));
			MatchInfo.Instance.Infos[2] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(7,9));
			MatchInfo.Instance.Enemy = new MatchInfo.EnemyData[1];
			// Convert.ToInt16 throws on a non-numeric id. Boss id 2 also gets a fixed name and
			// icon; other ids keep whatever the new array element holds.
			MatchInfo.Instance.Enemy[0].EnemyID = Convert.ToInt16(bossid);
			MatchInfo.Instance.Finishs = new MatchInfo.FinishData[1];
			MatchInfo.Instance.Finishs[0] = MatchInfo.Instance.SetFinishDetail();

			if(Convert.ToInt16(bossid) == 2){
				MatchInfo.Instance.Enemy[0].EnemyName = "灰狼王";
				MatchInfo.Instance.Enemy[0].EnemyIcon = "wolfking";
			}
			// The start offset is cleared and the map closed before the matching window opens.
			// SetBoss(true) is applied before ResetMatch, and the background is always scene 1.
			NowIsHouse();
			Bonjour.CloseMap();

			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Matching, null);
			UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).SetBoss(true);

			LoadMapSprite (1);

			UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).ResetMatch();
		}


		/// <summary>
		/// Sets the match label and type and draws three fresh info entries from the same inclusive
		/// ranges as Challenge.
		/// </summary>
		public void SetMatchName_Type(string name,int type){
			MatchInfo.Instance.MatchName = name;
			MatchInfo.Instance.MatchType = type;
			MatchInfo.Instance.Infos = new MatchInfo.InfoData[3];
			MatchInfo.Instance.Infos[0] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(1,3));
			MatchInfo.Instance.Infos[1] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(4,6));
			MatchInfo.Instance.Infos[2] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(7,9));
		}

		/// <summary>
		/// 战斗道具临时效果
		/// </summary>
		public void TemporaryHP(float hp = 0f){
			MatchInfo.Instance.TemporaryHP = hp;
		}

		public void TemporaryAtDamage(float atDamage = 0f){
			MatchInfo.Instance.TemporaryAtDamage = atDamage;
		}

		public void TemporaryPointnum(int num = 0){
			MatchInfo.Instance.TemporaryPointnum = num;
		}

		/// <summary>
		/// 两个按钮的出现和消失
		/// </summary>
		public void ShowtoLeftScene(){
			GameUtility.FindDeepChild<UIButton> (this.gameObject, "Center/House/RoomInfo/ToOtherScene/ToOtherSceneLeft").isEnabled = true;
		}

		public void HidetoLeftScene(){
			GameUtility.FindDeepChild<UIButton> (this.gameObject, "Center/House/RoomInfo/ToOtherScene/ToOtherSceneLeft").isEnabled = false;
		}

		public void ShowtoRightScene(){
			GameUtility.FindDeepChild<UIButton> (this.gameObject, "Center/House/RoomInfo/ToOtherScene/ToOtherSceneRight").isEnabled = true;
		}

		public void HidetoRightScene(){
			GameUtility.FindDeepChild<UIButton> (this.gameObject, "Center/House/RoomInfo/ToOtherScene/ToOtherSceneRight").isEnabled = false;
		}

		public void ShowVillageBtn(){
			GameUtility.FindDeepChild(village,string.Empty).gameObject.SetActive(true);
		}

		/// <summary>
		/// Hiding the village entry also puts the player back in camp and resets curScene to 0, so
		/// the next village click enters the village again.
		/// </summary>
		public void HideVillageBtn(){
			GameUtility.FindDeepChild(village,string.Empty).gameObject.SetActive(false);
			campscenein();
			curScene = 0;
		}



		/// <summary>
		/// 切换场景
		/// </summary>
		public void villagescenein(){
			CheckTask(0,3);
			HideOtherWindows ();
			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_village").gameObject.SetActive (true);
			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive (true);
			Taskhouse = GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_village/function/taskhouse").gameObject;
			Innhouse = GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_village/function/innhouse").gameObject;
			Trainhouse = GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_village/function/trainhouse").gameObject;

			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_forest").gameObject.SetActive (false);

			UIEventListener.Get(Taskhouse).onClick = delegate(GameObject go) {
				EventAppear();
			};
			UIEventListener.Get(Innhouse).onClick = delegate(GameObject go) {
				GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(false);
				Task.SetActive(false);
				Inn.SetActive(true);
			};
			UIEventListener.Get(Trainhouse).onClick = delegate(GameObject go) {
				ShowTrainHouse();
			};

			// Each type button calls SetTrainType with 1, 2 or 3 and marks only itself with the
			// selected sprite.
			UIEventListener.Get(GameUtility.FindDeepChild(TrainType,"attack").gameObject).onClick = delegate(GameObject go) {
				SetTrainType(1);
				GameUtility.FindDeepChild<UISprite>(TrainType,"attack").spriteName = "select_2";
				GameUtility.FindDeepChild<UISprite>(TrainType,"defence").spriteName = "unselect_2";
				GameUtility.FindDeepChild<UISprite>(TrainType,"speed").spriteName = "unselect_2";
			};
			
			UIEventListener.Get(GameUtility.FindDeepChild(TrainType,"defence").gameObject).onClick = delegate(GameObject go) {
				SetTrainType(2);
				GameUtility.FindDeepChild<UISprite>(TrainType,"attack").spriteName = "unselect_2";
				GameUtility.FindDeepChild<UISprite>(TrainType,"defence").spriteName = "select_2";
				GameUtility.FindDeepChild<UISprite>(TrainType,"speed").spriteName = "unselect_2";
			};
			
			UIEventListener.Get(GameUtility.FindDeepChild(TrainType,"speed").gameObject).onClick = delegate(GameObject go) {
				SetTrainType(3);
				GameUtility.FindDeepChild<UISprite>(TrainType,"attack").spriteName = "unselect_2";
				GameUtility.FindDeepChild<UISprite>(TrainType,"defence").spriteName = "unselect_2";
				GameUtility.FindDeepChild<UISprite>(TrainType,"speed").spriteName = "select_2";
			};

			// The camp background is hidden and both travel buttons disabled. The village button
			// is relabelled to lead back to camp, and curScene becomes 1.
			GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg").gameObject.SetActive (false);
			HidetoLeftScene ();
			HidetoRightScene ();
			GameUtility.FindDeepChild<UILabel>(village,"lb").text = "营地";
			GameUtility.FindDeepChild<UISprite>(village,"icon").spriteName = "icon_home";
			curScene = 1;
		}

		/// <summary>
		/// Filled on each village entry from the village function menu.
		/// </summary>
		GameObject Trainhouse;
		GameObject Taskhouse;
		GameObject Innhouse;
		/// <summary>
		/// Cached once in awake; holds the attack, defence and speed choices.
		/// </summary>
		GameObject TrainType;

		/// <summary>
		/// Shows the two training options for a type. Type 1 maps to trainings 1 and 2 (cost 80 and
		/// 160), type 2 to 3 and 4 (50 and 100), and type 3 to 5 and 6 (40 and 80). For example,
		/// type 2 makes option one send AbilityUp(3,50). Any other id shows the panel but leaves
		/// the earlier labels and handlers in place.
		/// </summary>
		private void SetTrainType(int id){
			GameUtility.FindDeepChild (Train, "BG/trainchoose").gameObject.SetActive (true);
			GameObject train1 = GameUtility.FindDeepChild (Train, "BG/trainchoose/train1").gameObject;
			GameObject train2 = GameUtility.FindDeepChild (Train, "BG/trainchoose/train2").gameObject;
			if(id==1){
				GameUtility.FindDeepChild<UILabel>(train1,"lb").text = "初级攻击训练一";
				GameUtility.FindDeepChild<UILabel>(train1,"cost").text = "80";
				UIEventListener.Get(train1).onClick = delegate(GameObject go) {
					AbilityUp(1,80);
				};
				GameUtility.FindDeepChild<UILabel>(train2,"lb").text = "初级攻击训练二";
				GameUtility.FindDeepChild<UILabel>(train2,"cost").text = "160";
				UIEventListener.Get(train2).onClick = delegate(GameObject go) {
					AbilityUp(2,160);
				};
			}else if(id==2){
				GameUtility.FindDeepChild<UILabel>(train1,"lb").text = "初级防御训练一";
				GameUtility.FindDeepChild<UILabel>(train1,"cost").text = "50";
				UIEventListener.Get(train1).onClick = delegate(GameObject go) {
					AbilityUp(3,50);
				};
				GameUtility.FindDeepChild<UILabel>(train2,"lb").text = "初级防御训练二";
				GameUtility.FindDeepChild<UILabel>(train2,"cost").text = "100";
				UIEventListener.Get(train2).onClick = delegate(GameObject go) {
					AbilityUp(4,100);
				};
			}else if(id==3){
				GameUtility.FindDeepChild<UILabel>(train1,"lb").text = "初级行动训练一";
				GameUtility.FindDeepChild<UILabel>(train1,"cost").text = "40";
				UIEventListener.Get(train1).onClick = delegate(GameObject go) {
					AbilityUp(5,40);
				};
				GameUtility.FindDeepChild<UILabel>(train2,"lb").text = "初级行动训练二";
				GameUtility.FindDeepChild<UILabel>(train2,"cost").text = "80";
				UIEventListener.Get(train2).onClick = delegate(GameObject go) {
					AbilityUp(6,80);
				};
			}
		}

		/// <summary>
		/// Sends training request 1019 with hero "2" fixed, the chosen training, the current inn
		/// bonus percent (0 with no food) and the displayed cost, all as strings.
		/// </summary>
		private void AbilityUp(int trainid,int costgold){
			ActionParam param = new ActionParam ();
			param ["HeroID"] =2.ToString();
			param ["TrainID"] = trainid.ToString();
			param ["TrainBUFF"] = TrainBuffPercent.ToString();
			param ["CostGold"] = costgold.ToString();
			
			Net.Instance.Send (1019, LevelUpHeroAbilityCallback, param, true);
		}

		/// <summary>
		/// A Result of -1 only shows the not-enough-gold tip. Any other result looks up the ability
		/// name by the returned AbilityID, shows the tip for result 1, 2 or 0, and uses up one inn
		/// charge. For example, with 1 charge at 20 percent a reply leaves 0 charges, and
		/// updatetrainbuff then resets the percent to 0. CheckTask(0,4) runs for every non-null
		/// reply, including -1.
		/// </summary>
		private void LevelUpHeroAbilityCallback(ActionResult actionResult){
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				if(actionResult.Get<int>("Result")==-1){
					tip.showtip("金币不足");
				}else {
					string abname = Role.Instance.Abilitys.Find (t=> t.AbilityID == actionResult.Get<int>("AbilityID")).AbilityName;
						
					if (actionResult.Get<int> ("Result") == 1) {
							tip.showtipability (abname, 1, actionResult.Get<float> ("AbilityUpProcess"));
						}else if (actionResult.Get<int> ("Result") == 2) {
							tip.showtipability (abname, 2, 0);
						}else if (actionResult.Get<int> ("Result") == 0) {
							tip.showtipability (abname, 0, 0);
						}
					if(TrainBuffNum>0){
						TrainBuffNum--;
						updatetrainbuff();
					}
				}
				CheckTask(0,4);
			} else {
					tip.showtip ("网络异常");
			}
		}

		/// <summary>
		/// Text uses NGUI colour tags. With 3 charges at 50 percent it reads as 3 more trainings at
		/// +50%. With none left it blanks the label and resets the percent.
		/// </summary>
		private void updatetrainbuff(){
			UILabel lb = GameUtility.FindDeepChild<UILabel>(Train,"BG/tip (1)");
			if(TrainBuffNum>0){
				lb.text = "接下来[EEEE00]" + TrainBuffNum + "[-]次训练效率[00FF00]提高"+TrainBuffPercent+"%[-]";
			}else{
				lb.text = string.Empty;
				TrainBuffPercent = 0;
			}
		}

		/// <summary>
		/// Closes the inn, training panel and training choices and shows the forest background. It
		/// sets curScene to 2, sets the role's scene id to 1 and enables searching on the top bar.
		/// </summary>
		public void forestscenein(){
			Inn.SetActive (false);
			Train.SetActive (false);
			GameUtility.FindDeepChild (Train, "BG/trainchoose").gameObject.SetActive (false);
			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_forest").gameObject.SetActive (true);
			preScene = 2;
			if(curScene != 2){
				curScene = 2;
			}
			Role.Instance.curSceneID = 1;

			UIManager.GetInstance().GetGameWindowScript<UITopBar>(WindowID.WindowID_TopBar).AbleSearch();
		}

		/// <summary>
		/// Returns to camp, disables both travel buttons and sets the role's scene id back to 0.
		/// </summary>
		public void sceneout(string sceneid){
			campscenein();
			HidetoRightScene();
			HidetoLeftScene();
			Role.Instance.curSceneID = 0;
		}

		/// <summary>
		/// Restores the camp background, hides the village and forest backgrounds, and relabels the
		/// village button to lead to the village. It does not change curScene.
		/// </summary>
		public void campscenein(){
			Inn.SetActive (false);
			Train.SetActive (false);
			GameUtility.FindDeepChild (Train, "BG/trainchoose").gameObject.SetActive (false);
			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_forest").gameObject.SetActive (false);
			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg").gameObject.SetActive (true);
			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_village").gameObject.SetActive (false);
			GameUtility.FindDeepChild<UILabel>(village,"lb").text = "村庄";
			GameUtility.FindDeepChild<UISprite>(village,"icon").spriteName = "icon_village";
		}

		/// <summary>
		/// Fills the enemy icon and name on the story panel and shows that block; enemyhide blanks
		/// both and hides it.
		/// </summary>
		public void enemyshow(string icon,string name){
			GameUtility.FindDeepChild<UISprite>(this.gameObject, "Center/House/Story/BG/enemy/icon").spriteName = icon;
			GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/House/Story/BG/enemy/name").text = name;
			GameUtility.FindDeepChild(this.gameObject, "Center/House/Story/BG/enemy").gameObject.SetActive(true);
		}

		public void enemyhide(){
			GameUtility.FindDeepChild<UISprite>(this.gameObject, "Center/House/Story/BG/enemy/icon").spriteName = string.Empty;
			GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/House/Story/BG/enemy/name").text = string.Empty;
			GameUtility.FindDeepChild(this.gameObject, "Center/House/Story/BG/enemy").gameObject.SetActive(false);
		}

		/// <summary>
		/// Only one speaker box is visible at a time: showing the left one first clears and hides
		/// the right. Only the name label is written here.
		/// </summary>
		public void leftchashow(string icon,string name){
			rightchahide();

			GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/House/Story/BG/LeftCha/ChaName").text = name;
			GameUtility.FindDeepChild(this.gameObject, "Center/House/Story/BG/LeftCha").gameObject.SetActive(true);
		}

		public void leftchahide(){
			GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/House/Story/BG/LeftCha/ChaName").text = string.Empty;
			GameUtility.FindDeepChild(this.gameObject, "Center/House/Story/BG/LeftCha").gameObject.SetActive(false);
		}

		/// <summary>
		/// Mirror of leftchashow: it clears and hides the left box before showing the right.
		/// </summary>
		public void rightchashow(string icon,string name){
			leftchahide();

			GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/House/Story/BG/RightCha/ChaName").text = name;
			GameUtility.FindDeepChild(this.gameObject, "Center/House/Story/BG/RightCha").gameObject.SetActive(true);
		}

		public void rightchahide(){
			GameUtility.FindDeepChild<UILabel>(this.gameObject, "Center/House/Story/BG/RightCha/ChaName").text = string.Empty;
			GameUtility.FindDeepChild(this.gameObject, "Center/House/Story/BG/RightCha").gameObject.SetActive(false);
		}

		#region BUFF
		/// <summary>
		/// Data for the two buff cards. InitBUFF replaces both, and the card click handlers read
		/// Cost and apply the data from them.
		/// </summary>
		MatchInfo.BUFFData buff1 = new MatchInfo.BUFFData();
		MatchInfo.BUFFData buff2 = new MatchInfo.BUFFData();
		/// <summary>
		/// Fills both cards from MatchInfo buff definitions 1 and 2 and then empties
		/// MatchInfo.BUFFs. The duration text uses only the largest non-zero unit among Hour,
		/// Minute and Second, written with two digits. For example, a duration of 01:30:00 shows
		/// only "01" hours. If all three are zero, only the prefix is shown.
		/// </summary>
		public void InitBUFF()
		{
			buff1 = MatchInfo.Instance.SetBUFFData(1);
			GameUtility.FindDeepChild<UILabel>(BUFF,"BUFF_1/bg/lb").text = buff1.BUFFName;
			GameUtility.FindDeepChild<UILabel>(BUFF,"BUFF_1/bg/lb/de").text = buff1.BUFFDetail;
			GameUtility.FindDeepChild<UILabel>(BUFF,"BUFF_1/bg/cost").text = buff1.Cost.ToString();
			string _duration = "持续";
			if(buff1.Duration.Hour!=0)
				_duration = _duration+ buff1.Duration.Hour.ToString("00")+"小时";
			else if(buff1.Duration.Minute!=0)
				_duration = _duration + buff1.Duration.Minute.ToString("00")+"分";
			else if(buff1.Duration.Second!=0)
				_duration = _duration + buff1.Duration.Second.ToString("00")+"秒";
			GameUtility.FindDeepChild<UILabel>(BUFF,"BUFF_1/bg/time").text = _duration;
			
			buff2 = MatchInfo.Instance.SetBUFFData(2);
			GameUtility.FindDeepChild<UILabel>(BUFF,"BUFF_2/bg/lb").text = buff2.BUFFName;
			GameUtility.FindDeepChild<UILabel>(BUFF,"BUFF_2/bg/lb/de").text = buff2.BUFFDetail;
			GameUtility.FindDeepChild<UILabel>(BUFF,"BUFF_2/bg/cost").text = buff2.Cost.ToString();
			string _duration2 = "持续";
			if(buff2.Duration.Hour!=0)
				_duration2 = _duration2+ buff2.Duration.Hour.ToString("00")+"小时";
			else if(buff2.Duration.Minute!=0)
				_duration2 = _duration2 + buff2.Duration.Minute.ToString("00")+"分";
			else if(buff2.Duration.Second!=0)
				_duration2 = _duration2 + buff2.Duration.Second.ToString("00")+"秒";
			GameUtility.FindDeepChild<UILabel>(BUFF,"BUFF_2/bg/time").text = _duration2;
			
			MatchInfo.Instance.BUFFs = new List<MatchInfo.BUFFData>();
		}

		/// <summary>
		/// Stores the environment buff as a 16-bit number; Convert.ToInt16 throws on text that is
		/// not a number.
		/// </summary>
		public void SetEnBUFF(string id){
			MatchInfo.Instance.MatchEnvironmentBUFF = Convert.ToInt16(id);
		}

		/// <summary>
		/// Activates the cards and plays their entry tweens. Colliders are enabled only when the
		/// tween ends, so the cards cannot be bought mid-animation.
		/// </summary>
		public void ShowBUFF()
		{
			BUFF.SetActive(true);

			EnterBUFFAnimation (delegate {
				GameUtility.FindDeepChild<UIButtonColor>(BUFF,"BUFF_1").defaultColor = new Color(1f,1f,1f);
				GameUtility.FindDeepChild<BoxCollider>(BUFF,"BUFF_1").enabled = true;
				GameUtility.FindDeepChild<UIButtonColor>(BUFF,"BUFF_2").defaultColor = new Color(1f,1f,1f);
				GameUtility.FindDeepChild<BoxCollider>(BUFF,"BUFF_2").enabled = true;
			});
		}
		
		/// <summary>
		/// Colliders are disabled at once so clicks stop immediately. The object is deactivated
		/// only after the reverse tween ends.
		/// </summary>
		public void HideBUFF()
		{
			GameUtility.FindDeepChild<BoxCollider>(BUFF,"BUFF_1").enabled = false;
			GameUtility.FindDeepChild<BoxCollider>(BUFF,"BUFF_2").enabled = false;
			QuitBUFFAnimation (delegate {
				BUFF.SetActive(false);
			});
		}
		/// <summary>
		/// All four tweens start together, but the callback is hooked only to BUFF_1's position
		/// tween, so that tween alone decides when the sequence counts as finished.
		/// </summary>
		public void EnterBUFFAnimation(EventDelegate.Callback callBack)
		{
			GameUtility.FindDeepChild<TweenPosition>(BUFF,"BUFF_1").PlayForward ();
			GameUtility.FindDeepChild<TweenAlpha>(BUFF,"BUFF_1").PlayForward ();
			GameUtility.FindDeepChild<TweenPosition>(BUFF,"BUFF_2").PlayForward ();
			GameUtility.FindDeepChild<TweenAlpha>(BUFF,"BUFF_2").PlayForward ();
			EventDelegate.Set (GameUtility.FindDeepChild<TweenPosition>(BUFF,"BUFF_1").onFinished, callBack);
		}
		
		public void QuitBUFFAnimation(EventDelegate.Callback callBack)
		{
			GameUtility.FindDeepChild<TweenPosition>(BUFF,"BUFF_1").PlayReverse ();
			GameUtility.FindDeepChild<TweenAlpha>(BUFF,"BUFF_1").PlayReverse ();
			GameUtility.FindDeepChild<TweenPosition>(BUFF,"BUFF_2").PlayReverse ();
			GameUtility.FindDeepChild<TweenAlpha>(BUFF,"BUFF_2").PlayReverse ();
			EventDelegate.Set (GameUtility.FindDeepChild<TweenPosition>(BUFF,"BUFF_1").onFinished, callBack);
		}


		/// <summary>
		/// Fades the three task detail entries; the callback follows only the first entry's alpha
		/// tween.
		/// </summary>
		public void EnterTaskAnimation(EventDelegate.Callback callBack)
		{
			GameUtility.FindDeepChild<TweenAlpha>(btnTask,"taskdetail/taskdetail1").PlayForward ();
			GameUtility.FindDeepChild<TweenAlpha>(btnTask,"taskdetail/taskdetail2").PlayForward ();
			GameUtility.FindDeepChild<TweenAlpha>(btnTask,"taskdetail/taskdetail3").PlayForward ();
			EventDelegate.Set (GameUtility.FindDeepChild<TweenAlpha>(btnTask,"taskdetail/taskdetail1").onFinished, callBack);
		}
		
		public void QuitTaskAnimation(EventDelegate.Callback callBack)
		{
			GameUtility.FindDeepChild<TweenAlpha>(btnTask,"taskdetail/taskdetail1").PlayReverse ();
			GameUtility.FindDeepChild<TweenAlpha>(btnTask,"taskdetail/taskdetail2").PlayReverse ();
			GameUtility.FindDeepChild<TweenAlpha>(btnTask,"taskdetail/taskdetail3").PlayReverse ();
			EventDelegate.Set (GameUtility.FindDeepChild<TweenAlpha>(btnTask,"taskdetail/taskdetail1").onFinished, callBack);
		}

		#endregion

		#region WorldSearch

		/// <summary>
		/// Search action 1026 carries an ExecuteID: 0 starts a search, 2 claims a reward and 1
		/// finishes. All three use Process 0 and reply to SearchPlotCallback, which acts only on
		/// Execute 0 and 1.
		/// </summary>
		public void SearchStart(int sceneid,int carrysteps){
			ActionParam param = new ActionParam ();
			param ["Scene"] = sceneid;
			param ["Process"] = 0;
			param ["ExecuteID"] = 0;
			param ["CarrySteps"] = carrysteps;

			Net.Instance.Send (1026, SearchPlotCallback, param, true);
		}

		public void SearchReward(int sceneid,string item,int num){
			ActionParam param = new ActionParam ();
			param ["Scene"] = sceneid;
			param ["Process"] = 0;
			param ["ExecuteID"] = 2;
			param ["Item"] = item;
			param ["Num"] = num;
			
			Net.Instance.Send (1026, SearchPlotCallback, param, true);
		}

		public void SearchFinish(int sceneid){
			ActionParam param = new ActionParam ();
			param ["Scene"] = sceneid;
			param ["Process"] = 0;
			param ["ExecuteID"] = 1;
			
			Net.Instance.Send (1026, SearchPlotCallback, param, true);
		}
		/// <summary>
		/// 进入事件
		/// </summary>
		public void EventAppear(){
			ActionParam param = new ActionParam ();
			param ["Request"] = "1";
			Net.Instance.Send (3002, EventAppearCallback, param, true);
		}

		private void EventAppearCallback(ActionResult actionResult){
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				tip.showtip("获取事件任务！");
			} else {
				tip.showtip("网络异常");
			}
		}

		/// <summary>
		/// Events the info.
		/// </summary>
		/// <param name="eventname">Eventname.</param>
		public void EventInfo(string eventname){
			Bonjour.SetEvent (eventname, Role.Instance.Events.Find (t=>t.EventName == eventname).EventDetail, EventReward (eventname));
		}


		/// <summary>
		/// Joins the event's reward entries with single spaces between them. For example,
		/// ["a","b","c"] gives "a b c", and an empty list gives the empty string. The event is
		/// looked up again on every pass.
		/// </summary>
		public string EventReward(string eventname){
			string tag = string.Empty;
			for(int r=0;r<Role.Instance.Events.Find (t=>t.EventName == eventname).EventReward.Count;r++){
				tag += Role.Instance.Events.Find (t=>t.EventName == eventname).EventReward[r];
				if(r < (Role.Instance.Events.Find (t=>t.EventName == eventname).EventReward.Count - 1) ){
					tag += " ";
				}
			}
			return tag;
		}

		/// <summary>
		/// 玩家玩玩家任务.
		/// </summary>
		/// <param name="playername">Playername.</param>
		public void PlayerTask(string playername){
			Bonjour.SetPlayerTask (playername, TaskInfor.Instance.SetTask (1, SetPlayerTask (playername)).TaskID, TaskInfor.Instance.SetTask (1, SetPlayerTask (playername)).TaskName, TaskInfor.Instance.SetTask (1, SetPlayerTask (playername)).TaskDetail, TaskInfor.Instance.SetTask (1, SetPlayerTask (playername)).TaskReward [0]);
		}

		/// <summary>
		/// Returns the task id stored for the player. When the lookup gives a TaskID of 0, a new
		/// entry with task id 1 is added and 1 is returned.
		/// </summary>
		public int SetPlayerTask(string playername){
			if(TaskInfor.Instance.PlayerTasks.Find(r=>r.PlayerName == playername).TaskID != 0)
				return TaskInfor.Instance.PlayerTasks.Find(r=>r.PlayerName == playername).TaskID;
			TaskInfor.PlayerTaskData t = new TaskInfor.PlayerTaskData();
			t.PlayerName = playername;
			t.TaskID =1;
			TaskInfor.Instance.PlayerTasks.Add(t);
			return t.TaskID;
		}

		/// <summary>
		/// 点名称，如果有任务，就生成任务
		/// </summary>
		/// <param name="playername">Playername.</param>
		public void AcceptPlayerTask(string playername){
			if (TaskInfor.Instance.PlayerTasks.Find (r => r.PlayerName == playername).TaskID != 0) {
				if (TaskInfor.Instance.Tasks.Find(t=>t.TaskType==1 && t.TaskID == TaskInfor.Instance.PlayerTasks.Find (r=>r.PlayerName == playername).TaskID)==null){
					TaskInfor.Instance.Tasks.Add (TaskInfor.Instance.SetTask (1, TaskInfor.Instance.PlayerTasks.Find (r => r.PlayerName == playername).TaskID));
					new ShowTip().showtiptask(TaskInfor.Instance.Tasks.Find(k=>k.TaskType==1 && k.TaskID == TaskInfor.Instance.PlayerTasks.Find (r=>r.PlayerName == playername).TaskID).TaskName, false, 0);
					ShowNewTaskSignal();
					UpdateTask();
				}else{
					new ShowTip().showtip("已经接受该任务");
				}
			}
		}

		/// <summary>
		/// 任务
		/// </summary>
		public void ShowTask()
		{
			HideOtherWindows();
			GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(false);
			GameUtility.FindDeepChild<UIPanel>(Task,"BG/tasklist/taskList_base/Left Scroll View").depth = Task.GetComponent<UIPanel>().depth+1;

			UpdateTask();

			Task.SetActive(true);
		}
		
		/// <summary>
		/// The village menu comes back only when neither the inn nor the training panel is open.
		/// The reward fade is rewound and disabled so it starts fresh on the next open.
		/// </summary>
		public void HideTask()
		{
			ShowFirelb();
			if((!Inn.activeSelf)&&(!Train.activeSelf)){
				GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(true);
			}
			GameUtility.FindDeepChild<TweenAlpha>(Task,"BG/taskdetail/TaskReward").ResetToBeginning();
			GameUtility.FindDeepChild<TweenAlpha>(Task,"BG/taskdetail/TaskReward").enabled = false;
			Task.SetActive(false);
		}


		/// <summary>
		/// 显示SearchReady
		/// </summary>
		public void ShowSearchReady(string sceneid)
		{
			HideOtherWindows();
			ShowTip st = new ShowTip();
			if(Role.Instance.curSceneID != Convert.ToInt32(sceneid)){
				HideOtherWindows();
			}
			GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(false);
			GameUtility.FindDeepChild<UILabel>(SearchReady,"BG/targetscene").text = Role.Instance.GetSceneNameByID(Convert.ToInt32(sceneid));

			SearchItemReady ();

			SearchReady.SetActive(true);
			//CarrySteps;
			UIEventListener.Get(GameUtility.FindDeepChild(SearchReady,"BG/CarrySteps/Add").gameObject).onClick = delegate(GameObject go) {
				UILabel cs = GameUtility.FindDeepChild<UILabel>(SearchReady,"BG/CarrySteps/StepNum");
				if(gameObject.GetComponent<GetStepCount>().CheckCost(CurCarryStep + 100)){
					CurCarryStep += 100;
				}
				cs.text = CurCarryStep.ToString();
			};

			// Takes away 100 while the count is above 0 and sets it to 0 otherwise.
			UIEventListener.Get(GameUtility.FindDeepChild(SearchReady,"BG/CarrySteps/Reduce").gameObject).onClick = delegate(GameObject go) {
				UILabel cs = GameUtility.FindDeepChild<UILabel>(SearchReady,"BG/CarrySteps/StepNum");
				if(CurCarryStep>0){
					CurCarryStep -= 100;
				}else{
					CurCarryStep = 0;
				}
				cs.text = CurCarryStep.ToString();
			};
			// Scene 2 is refused with a tip and the scene id is reset to 0. Scene 1 first
			// completes main task 1 if it is active.
			UIEventListener.Get(GameUtility.FindDeepChild(SearchReady,"BG/Confirm").gameObject).onClick = delegate(GameObject go) {
				Role.Instance.curSceneID = Convert.ToInt32(sceneid);
				if(Role.Instance.curSceneID!=2){
				if(Role.Instance.curSceneID==1){
					CheckTask(0,1);
				}
				UILabel cs = GameUtility.FindDeepChild<UILabel>(SearchReady,"BG/CarrySteps/StepNum");
				// The carried steps are charged locally before the request is sent, and the
				// counter is cleared so the next panel starts from zero. A refused charge starts
				// no search.
				if(!gameObject.GetComponent<GetStepCount>().UpdateCost(CurCarryStep)) return;
				// Example: with 300 carried, 300 is charged, the counter and label go back to 0,
				// the panel closes and SearchStart receives 300.
				int cc = CurCarryStep;
				CurCarryStep = 0;
				cs.text = CurCarryStep.ToString();
				HideSearchReady();
				SearchStart(Role.Instance.curSceneID,cc);
				}else{
					st.showtip("未开放湖泊场景");
					Role.Instance.curSceneID = 0;
				}
			};

		}

		/// <summary>
		/// 设置ItemReady中道具
		/// </summary>
		public void SearchItemReady(){
			CurCarryStep = 0;
			MatchInfo.Instance.RecoverLevel = 0;
			MatchInfo.Instance.RecoverNum = 0;


			Role.Instance.Items = new List<Role.ItemData> ();
			string itemname = "SearchItem_herb_";
			for(int i=0;i<3;i++){
				GameUtility.FindDeepChild<UIToggle>(SearchReady,"SearchItem/Item"+(i+1)).value =false;
				GameUtility.FindDeepChild<UISprite>(SearchReady,"SearchItem/Item"+(i+1)).spriteName = Role.Instance.SearchItem(itemname+(i+1)).ItemImg;
				string name = Role.Instance.SearchItem(itemname+(i+1)).ItemName;
				int cost = Role.Instance.SearchItem(itemname+(i+1)).ItemPrice;
				GameUtility.FindDeepChild<UILabel>(SearchReady,"SearchItem/Item"+(i+1)+"/cost").text = cost.ToString();
				GameUtility.FindDeepChild<UILabel>(SearchReady,"SearchItem/Item"+(i+1)+"/name").text = name;
				// nameLb and costLb are declared inside the loop, so each slot's closure keeps its
				// own labels. EventDelegate.Set replaces the earlier onChange handler, so
				// reopening the panel does not stack them.
				UILabel nameLb = GameUtility.FindDeepChild<UILabel>(SearchReady,"SearchItem/Item"+(i+1)+"/name"), costLb = GameUtility.FindDeepChild<UILabel>(SearchReady,"SearchItem/Item"+(i+1)+"/cost");
				EventDelegate.Set(GameUtility.FindDeepChild<UIToggle>(SearchReady,"SearchItem/Item"+(i+1)).onChange, delegate { SetCurSearchItem(nameLb, costLb); });
			}
		}

		/// <summary>
		/// Sets the current search item.
		/// </summary>
		public void SetCurSearchItem(UILabel name,UILabel cost){
			if (UIToggle.current != null)
			{
				string _name = name.text;
				int _cost = Convert.ToInt32(cost.text);
				if(UIToggle.current.value == true && gameObject.GetComponent<GetStepCount>().CheckCost(_cost))
				{
					if(name.GetComponent<UILabel>().text =="小药草"){
						MatchInfo.Instance.RecoverLevel = 1;
					}else if(name.GetComponent<UILabel>().text =="药草"){
						MatchInfo.Instance.RecoverLevel = 2;
					}else if(name.GetComponent<UILabel>().text =="上级药草"){
						MatchInfo.Instance.RecoverLevel = 3;
					}
					CurCarryStep = _cost;
					MatchInfo.Instance.RecoverNum = 3;
				}else{
					UIToggle.current.value = false;
					CurCarryStep = 0;
					MatchInfo.Instance.RecoverLevel = 0;
					MatchInfo.Instance.RecoverNum = 0;
				}
			}
		}

		/// <summary>
		/// The village menu returns only when neither the inn nor the training panel is open; then
		/// the panel is hidden.
		/// </summary>
		public void HideSearchReady()
		{
			ShowFirelb();
			if((!Inn.activeSelf)&&(!Train.activeSelf)){
				GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(true);
			}
			SearchReady.SetActive(false);
		}
		#endregion

		#region Story
		/// <summary>
		/// Requests story lines for a class and chapter with action 1030. GetStoryInfoCallback
		/// stores them and opens the panel.
		/// </summary>
		public void GetStoryInfo(int classid,int chapter){
			ActionParam param = new ActionParam ();
			param ["Class"] = classid;
			param ["Chapter"] = chapter;
			
			Net.Instance.Send (1030, GetStoryInfoCallback, param, true);
		}

		/// <summary>
		/// show this Story
		/// </summary>
		public void ShowStory()
		{
			HideOtherWindows();
			GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(false);
			UpdateStory(Role.Instance.StoryDatas[0].ID);
			Story.SetActive(true);
		}
		
		public bool StoryShowing()
		{
			if (Story.activeSelf)
						return true;
				else
						return false;
		}

		/// <summary>
		/// hide this Story
		/// </summary>
		public void HideStory()
		{
			ShowFirelb();
			if((!Inn.activeSelf)&&(!Train.activeSelf)){
				GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(true);
			}
			Story.SetActive(false);
		}

		/// <summary>
		/// Shows one story line. Character position 0 uses the left portrait and any other value
		/// the right, and only one portrait is visible. The mask handler is replaced on each line
		/// so it captures the current ID. Clicks follow NextID while it is above 0, for example 5,
		/// then 6, then an entry with NextID 0 that closes the panel.
		/// </summary>
		public void UpdateStory(int ID){
			lbSceneName.text = Role.Instance.StoryDatas.Find(t=>t.ID == ID).SceneName;
			if(Role.Instance.StoryDatas.Find(t=>t.ID == ID).ChaPosition == 0){
				LChaImage.spriteName = Role.Instance.StoryDatas.Find(t=>t.ID == ID).ChaIcon;
				LChaName.text = Role.Instance.StoryDatas.Find(t=>t.ID == ID).ChaName;
				RChaImage.gameObject.SetActive(false);
				LChaImage.gameObject.SetActive(true);
			}else{
				RChaImage.spriteName = Role.Instance.StoryDatas.Find(t=>t.ID == ID).ChaIcon;
				RChaName.text = Role.Instance.StoryDatas.Find(t=>t.ID == ID).ChaName;
				LChaImage.gameObject.SetActive(false);
				RChaImage.gameObject.SetActive(true);
			}
			lbChaText.text = Role.Instance.StoryDatas.Find(t=>t.ID == ID).Text;

			UIEventListener.Get(GameUtility.FindDeepChild(Story,"Mask").gameObject).onClick = delegate (GameObject go) {
				int nextid = Role.Instance.StoryDatas.Find(t=>t.ID == ID).NextID;
			if(nextid>0)
				{
					UpdateStory(nextid);
				}
				else{
					HideStory();
				}
			};
		}
		#endregion

		#region TrainHouse
		/// <summary>
		/// Shows the train house.
		/// </summary>
		public void ShowTrainHouse(){
			HideOtherWindows();
			GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(false);
			updatetrainbuff ();
			Train.SetActive (true);
		}
		
		/// <summary>
		/// Hides the option list and resets all three type sprites to unselected, so the next visit
		/// needs a type to be picked again.
		/// </summary>
		public void HideTrainHouse(){
			GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(true);
			GameUtility.FindDeepChild (Train, "BG/trainchoose").gameObject.SetActive (false);
			GameUtility.FindDeepChild<UISprite> (Train, "BG/traintype/attack").spriteName = "unselect_2";
			GameUtility.FindDeepChild<UISprite> (Train, "BG/traintype/defence").spriteName = "unselect_2";
			GameUtility.FindDeepChild<UISprite> (Train, "BG/traintype/speed").spriteName = "unselect_2";
			Train.SetActive (false);
			
		}
		#endregion
		#region Friend
		/// <summary>
		/// 好友.
		/// </summary>
		public void ShowFriend()
		{
			HideOtherWindows();
			GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(false);
			UpdateFriend();
			Friend.SetActive(true);
		}
		
		public void HideFriend()
		{
			ShowFirelb();
			if((!Inn.activeSelf)&&(!Train.activeSelf)){
				GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(true);
			}
			Friend.SetActive(false);
		}

		/// <summary>
		/// 和好友聊天
		/// </summary>
		/// <param name="TargetName">Target name.</param>
		/// <param name="TargetID">Target I.</param>
		public void ShowChatPrivate(string TargetName,int TargetID){
			HideOtherWindows ();
			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive (false);

			GameUtility.FindDeepChild<UILabel> (this.gameObject, "Center/House/Chat/BG/ChatList/PlayerSelf/Name").text = Role.Instance.RoleName;
			GameUtility.FindDeepChild<UILabel> (this.gameObject, "Center/House/Chat/BG/ChatList/PlayerOther/Name").text = TargetName;
			GameUtility.FindDeepChild<MyChatInput> (this.gameObject, "Center/House/Chat/Chat Input").SetTargetID (TargetID);
			InitChat (TargetID);
			Chat.SetActive(true);
		}
		
		/// <summary>
		/// Setting the target id to 0 makes every later incoming message count as unread.
		/// </summary>
		public void HideChatPrivate(){
			if((!Inn.activeSelf)&&(!Train.activeSelf)){
				GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(true);
			}
			GameUtility.FindDeepChild<MyChatInput> (this.gameObject, "Center/House/Chat/Chat Input").SetTargetID (0);
			Chat.SetActive(false);
			ShowFirelb();
		}
		public void ShowFirelb(){
			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg/lb").gameObject.SetActive (true);
		}
		
		public void HideFirelb(){
			GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg/lb").gameObject.SetActive (false);
		}

		/// <summary>
		/// Shows the new task signal.
		/// </summary>
		public void ShowNewTaskSignal(){
			GameUtility.FindDeepChild(btnTask,"Signal").gameObject.SetActive(true);
			GameUtility.FindDeepChild<UILabel>(btnTask,"Signal").text = "新任务";
		}

		public void ShowCompleteTaskSignal(){
			GameUtility.FindDeepChild(btnTask,"Signal").gameObject.SetActive(true);
			GameUtility.FindDeepChild<UILabel>(btnTask,"Signal").text = "完成任务";
		}

		public void HideTaskSignal(){
			GameUtility.FindDeepChild(btnTask,"Signal").gameObject.SetActive(false);
		}

		/// <summary>
		/// Runs only while the task list is null, so the main task is accepted once. At progress 0,
		/// task 0 is accepted with no badge. Otherwise the stored progress is accepted and the
		/// new-task badge shown.
		/// </summary>
		public void InitTask(){
			if(TaskInfor.Instance.Tasks == null){
				TaskInfor.Instance.Tasks = new List<TaskInfor.TaskData>();
				if(TaskInfor.Instance.MainTaskProcess == 0){
					TaskInfor.Instance.MainTaskAccept(0);
				}else{
					TaskInfor.Instance.MainTaskAccept(TaskInfor.Instance.MainTaskProcess);
					ShowNewTaskSignal();
				}
			}
		}

		/// <summary>
		/// 接受了任务之后,就给予显示在主界面.
		/// 更新子菜单
		/// </summary>
		public void UpdateTask(){
			GameObject taskitemg = GameUtility.FindDeepChild(Task,"BG/tasklist/taskList_base/Left Scroll View/Grid").gameObject;

			while(taskitemg.transform.childCount>0){
				GameObject.DestroyImmediate(taskitemg.transform.GetChild(taskitemg.transform.childCount-1).gameObject);
			}
			// List.Sort relies on the task type's own comparison, and throws
			// InvalidOperationException if that type has none.
			TaskInfor.Instance.Tasks.Sort ();
			HideTaskSignal ();
			for (int r=0; r<TaskInfor.Instance.Tasks.Count; r++) {
				GameObject newtaskitem = NGUITools.AddChild (taskitemg, taskitem);
				GameObject curtaskreward = GameUtility.FindDeepChild(Task,"BG/taskdetail").gameObject;
				newtaskitem.GetComponent<taskitem>().SetTask(curtaskreward,TaskInfor.Instance.Tasks[r]);
				if(TaskInfor.Instance.Tasks[r].TaskComplete == true){
					ShowCompleteTaskSignal();
				}
			}
			taskitemg.GetComponent<UIGrid>().repositionNow = true;
		}

		/// <summary>
		/// 好友列表菜单.
		/// </summary>
		public void UpdateFriend(){

			GameObject friendbase = GameUtility.FindDeepChild (Friend, "BG/FriendList/FriendList_base/Left Scroll View/Grid").gameObject;


			if(Role.Instance.Friends != null && Role.Instance.Friends.Count != friendbase.transform.childCount){
				while(friendbase.transform.childCount>0){
					GameObject.DestroyImmediate(friendbase.transform.GetChild(friendbase.transform.childCount-1).gameObject);
				}
				if(Role.Instance.Friends.Count>0){
					for(int i=0;i<Role.Instance.Friends.Count;i++){
						NGUITools.AddChild(friendbase, frienditem).GetComponent<frienditem>().SetFriendInfo(Role.Instance.Friends[i].UserID,Role.Instance.Friends[i].RoleName,Role.Instance.Friends[i].RoleIcon);
					}
					friendbase.GetComponent<UIGrid>().repositionNow = true;
					GameUtility.FindDeepChild<UILabel>(Friend,"FriendList/Bar/1/lb").text = "我的好友("+Role.Instance.Friends.Count+"/20)";
				}
			}

			// Each row's badge shows that friend's unread count, and the button badge shows the
			// sum. For example, friends with 2 and 3 unread give a total of 5.
			int haveSignal = 0;
			for(int i=0;i<friendbase.transform.childCount;i++){
				int uid = friendbase.transform.GetChild(i).GetComponent<frienditem>().UserID;
				if(Role.Instance.Friends.Find(t=>t.UserID==uid).NewMessageNum>0){
					GameUtility.FindDeepChild(friendbase.transform.GetChild(i).gameObject,"FriendOperate/1/HaveSig").gameObject.SetActive(true);
					haveSignal += Role.Instance.Friends.Find(t=>t.UserID==uid).NewMessageNum;
				}else{
					GameUtility.FindDeepChild(friendbase.transform.GetChild(i).gameObject,"FriendOperate/1/HaveSig").gameObject.SetActive(false);
				}
				GameUtility.FindDeepChild<UILabel>(friendbase.transform.GetChild(i).gameObject,"FriendOperate/1/HaveSig/num").text = Role.Instance.Friends.Find(t=>t.UserID==uid).NewMessageNum+string.Empty;
			}

			if(haveSignal>0){
				GameUtility.FindDeepChild (btnFriend, "HaveSig").gameObject.SetActive (true);
				GameUtility.FindDeepChild<UILabel> (btnFriend, "HaveSig/num").text = haveSignal.ToString ();
			} else{
				GameUtility.FindDeepChild (btnFriend, "HaveSig").gameObject.SetActive (false);
			}

			// The invite button shows the number of pending invites and is hidden when there are
			// none.
			if(Role.Instance.InviteFriends.Count>0){
				GameUtility.FindDeepChild<UILabel>(Friend,"BG/invite").text = Role.Instance.InviteFriends.Count.ToString();
				GameUtility.FindDeepChild(Friend,"BG/invite").gameObject.SetActive(true);
			}else{
				GameUtility.FindDeepChild(Friend,"BG/invite").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Opens the friend panel with the add-friend form over it and shows the player's own id.
		/// </summary>
		public void ShowAddFriend(){
			HideOtherWindows ();
			ShowFriend ();
			GameUtility.FindDeepChild (Friend, "AddFriend").gameObject.SetActive (true);
			GameUtility.FindDeepChild<UILabel> (Friend, "AddFriend/SelfID").text = "ID:" + Role.Instance.UserID;
		}
		
		public void HideAddFriend(){
			GameUtility.FindDeepChild (Friend, "AddFriend").gameObject.SetActive (false);
		}
		

		/// <summary>
		/// Empty input and existing friends are caught locally, by comparing each friend's UserID
		/// as a string with the raw input. Anything else is sent unchanged to action 1028.
		/// </summary>
		public void AddFriend()
		{
			ShowTip tip = new ShowTip ();
			string input = GameUtility.FindDeepChild<UIInput> (Friend, "AddFriend/IDInput").value;
			if(input == string.Empty){
				tip.showtip("不能什么都不输入");
			}else if(Role.Instance.Friends.Exists(t=>t.UserID.ToString() == input)){
				tip.showtip("已经是好友");
			}
			else{
				ActionParam param = new ActionParam();
				param["UserID"] = input;
				Net.Instance.Send(1028,AddFriendCallback,param,true);
			}
		}
		
		/// <summary>
		/// The invite pager opens only when at least one invite is pending.
		/// </summary>
		public void ShowInviteFriend(){
			HideOtherWindows ();
			ShowFriend ();
			if (Role.Instance.InviteFriends.Count > 0) {
				GameUtility.FindDeepChild (Friend, "InviteFriend").gameObject.SetActive (true);
				InitInviteFriend ();
			}
		}
		
		public void HideInviteFriend(){
			GameUtility.FindDeepChild (Friend, "InviteFriend").gameObject.SetActive (false);
		}

		/// <summary>
		/// Pages through pending invites. curid is one local captured by all four handlers, so they
		/// share the current position. Previous is hidden at index 0 and Next at the last index.
		/// For example, with 3 invites, Next moves from 0 to 1 and shows Previous, then to 2 and
		/// hides Next. Confirm and Cancel act on the invite currently shown.
		/// </summary>
		public void InitInviteFriend(){
			GameUtility.FindDeepChild<UILabel> (Friend, "InviteFriend/FriendName").text = Role.Instance.InviteFriends [0].RoleName;
			int curid = 0;
			GameUtility.FindDeepChild (Friend, "InviteFriend/Previous").gameObject.SetActive (false);
			if(Role.Instance.InviteFriends.Count >1)
				GameUtility.FindDeepChild (Friend, "InviteFriend/Next").gameObject.SetActive (true);
			else
				GameUtility.FindDeepChild (Friend, "InviteFriend/Next").gameObject.SetActive (false);

			UIEventListener.Get (GameUtility.FindDeepChild (Friend, "InviteFriend/Previous").gameObject).onClick =delegate (GameObject go){
				if(curid > 0){
					curid--;
					GameUtility.FindDeepChild (Friend, "InviteFriend/Next").gameObject.SetActive (true);
					if(curid == 0){
						GameUtility.FindDeepChild (Friend, "InviteFriend/Previous").gameObject.SetActive (false);
					}
				}
				GameUtility.FindDeepChild<UILabel> (Friend, "InviteFriend/FriendName").text = Role.Instance.InviteFriends [curid].RoleName;
			};

			UIEventListener.Get (GameUtility.FindDeepChild (Friend, "InviteFriend/Next").gameObject).onClick =delegate (GameObject go){
				if(curid < Role.Instance.InviteFriends.Count -1){
					curid++;
					GameUtility.FindDeepChild (Friend, "InviteFriend/Previous").gameObject.SetActive (true);
					if(curid == Role.Instance.InviteFriends.Count -1){
						GameUtility.FindDeepChild (Friend, "InviteFriend/Next").gameObject.SetActive (false);
					}
				}
				GameUtility.FindDeepChild<UILabel> (Friend, "InviteFriend/FriendName").text = Role.Instance.InviteFriends [curid].RoleName;
			};
			UIEventListener.Get (GameUtility.FindDeepChild (Friend, "InviteFriend/Confirm").gameObject).onClick = delegate(GameObject go) {
				AcceptInviteFriend (Role.Instance.InviteFriends [curid], true);
			};
			UIEventListener.Get (GameUtility.FindDeepChild (Friend, "InviteFriend/Cancel").gameObject).onClick = delegate(GameObject go) {
				AcceptInviteFriend (Role.Instance.InviteFriends [curid], false);
			};
		}

		/// <summary>
		/// 传送过来的东西为对方好友请求信息组成的Role.Instance.InviteFriends.添加好友到Role.Instance.Friends.
		/// </summary>
		/// <param name="TargetFD">Target friend data.</param>
		/// <param name="isConfirm">If set to <c>true</c> accept, otherwise refuse.</param>
		public void AcceptInviteFriend(Role.FriendData TargetFD, bool isConfirm){
				ActionParam param = new ActionParam();
				string result = "Refuse";
				if (isConfirm) {
						result = "Accept";

				} else {
						result = "Refuse";
				}
				param ["Type"] = result;
				param ["TargetUserID"] = TargetFD.UserID.ToString();
				Net.Instance.Send(1029,AcceptFriendCallback,param,true);
		}

		/// <summary>
		/// 私聊
		/// </summary>
		/// <param name="actionResult">Action result.</param>
		public void ReceiveChatPrivate(ActionResult actionResult){
			if (actionResult != null) {
			Role.FriendData sender = Role.Instance.Friends.Find(t=>t.UserID == System.Int32.Parse(actionResult.Get<string>("FromUserID")));
						if (sender.ChatTexts == null) {
								sender.ChatTexts = new List<Role.ChatText> ();
						}
						sender.ChatTexts.Add (new Role.ChatText (){ IsSelf = false, Text = actionResult .Get<string> ("Text")});
			// The unread count grows only when the open chat is with someone else. A message from
			// the current partner is shown without a badge, in the chat's rows.
			if(GameUtility.FindDeepChild<MyChatInput> (Chat, "Chat Input").GetTargetID() != (System.Int32.Parse(actionResult.Get<string>("FromUserID")))){
				sender.NewMessageNum += 1;
			}
			else
						UpdateChat (sender.ChatTexts);
				}
		}
		
		/// <summary>
		/// Clears the chat rows, then adds one row per stored message. Setting the scrollbar to 1
		/// moves the view to the newest line.
		/// </summary>
		public void InitChat(int TargetID)
		{
			GameObject chatbase = GameUtility.FindDeepChild (Chat, "BG/ChatList/ChatList_base/Left Scroll View/Grid").gameObject;
			
			Role.FriendData theF = Role.Instance.Friends.Find (t=>t.UserID == TargetID);

			while(chatbase.transform.childCount>0){
				GameObject.DestroyImmediate(chatbase.transform.GetChild(0).gameObject);
			}
			if(theF.ChatTexts != null && theF.ChatTexts.Count >0)
			{
				for(int i=0;i<theF.ChatTexts.Count;i++){
					NGUITools.AddChild(chatbase, chatitem).GetComponent<chatitem>().SetText(theF.ChatTexts[i].IsSelf,theF.ChatTexts[i].Text);
				}
			}
			GameUtility.FindDeepChild<UIScrollBar>(Chat,"BG/ChatList/ChatList_base/ScrollBar").value = 1;
			chatbase.GetComponent<UIGrid>().repositionNow = true;
		}

		/// <summary>
		/// Adds rows only for messages beyond the current row count. If that pushes the rows past
		/// five, the oldest row and the oldest stored message are both removed. For example, 5 rows
		/// and 6 messages become 6 rows, then drop back to 5 and 5. Only one row is removed per
		/// call, and the owning friend is found by reference to the list.
		/// </summary>
		public void UpdateChat(List<Role.ChatText> theChats){
			GameObject chatbase = GameUtility.FindDeepChild (Chat, "BG/ChatList/ChatList_base/Left Scroll View/Grid").gameObject;

			if(theChats != null && chatbase.transform.childCount<theChats.Count){
				for(int i=chatbase.transform.childCount;i<theChats.Count;i++){
					NGUITools.AddChild(chatbase, chatitem).GetComponent<chatitem>().SetText(theChats[i].IsSelf,theChats[i].Text);
				}
				if(chatbase.transform.childCount>5){
					GameObject.DestroyImmediate(chatbase.transform.GetChild(0).gameObject);
					Role.Instance.Friends.Find(t=>t.ChatTexts==theChats).ChatTexts.RemoveAt(0);
				}
			}
			GameUtility.FindDeepChild<UIScrollBar>(Chat,"BG/ChatList/ChatList_base/ScrollBar").value = 1;
			chatbase.GetComponent<UIGrid>().repositionNow = true;
		}

		/// <summary>
		/// Type 0 asks TaskInfor for the next main task. Type 1 shows the completion tip and
		/// removes every matching task. Type 2 takes neither branch. All types then refresh the
		/// list and go through TaskReward.
		/// </summary>
		public void TaskFinish(TaskInfor.TaskData task){
			//完成任务返回，并且创建下一个任务
			ShowTip tip = new ShowTip ();
			//执行主线任务
			if(task.TaskType == 0){
				//执行新任务
				int nextid = TaskInfor.Instance.SetTask(0,task.TaskID+1).TaskID;
			}else if(task.TaskType == 1){
				tip.showtiptask(TaskInfor.Instance.Tasks.Find(r=>r.TaskType==1 && r.TaskID==task.TaskID).TaskName,true,0);
				TaskInfor.Instance.Tasks.RemoveAll(r=>r.TaskType==1 && r.TaskID==task.TaskID);
			}
			UpdateTask ();
			TaskReward (task.TaskType, task.TaskID);
		}

		/// <summary>
		/// 完成任务之后，给予玩家奖励
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="id">Identifier.</param>
		private void TaskReward(int type,int id){
			if (type == 0) {
				ActionParam param = new ActionParam ();
				
				param ["TaskType"] = type;
				param ["TaskID"] = id;
				
				Net.Instance.Send (1011, TaskRewardCallback, param, true);
			}else if(type == 1){
				if(id == 1){
					base.gameObject.GetComponent<GetStepCount>().AddStepNum(1000);
				}
			}
			else if(type == 2){
				ActionParam param = new ActionParam ();
				
				param ["TaskType"] = type;
				param ["TaskID"] = id;
				
				Net.Instance.Send (1011, TaskRewardCallback, param, true);
			}
		}
		#endregion
		#region Callback
		/// <summary>
		/// Execute 0 starts the top-bar search with the echoed steps and scene and enables
		/// searching. Execute 1 resets the scene to 0 and disables searching. In scene 1 it also
		/// shows the wood tip, but only when CheckTask(1,1) completes a pending player task.
		/// </summary>
		private void SearchPlotCallback(ActionResult actionResult){
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				if(actionResult.Get<int>("Execute")==0){
					UIManager.GetInstance().GetGameWindowScript<UITopBar>(WindowID.WindowID_TopBar).Search(actionResult.Get<int>("CarrySteps"),actionResult.Get<int>("Scene"));
					UIManager.GetInstance().GetGameWindowScript<UITopBar>(WindowID.WindowID_TopBar).AbleSearch();
				}else if(actionResult.Get<int>("Execute")==1){
					Role.Instance.curSceneID = 0;
					UIManager.GetInstance().GetGameWindowScript<UITopBar>(WindowID.WindowID_TopBar).DisableSearch();
					if(actionResult.Get<int>("Scene")==1 && CheckTask(1,1)){
						tip.showtip("获得木材");
					}
				}
			} else {
				tip.showtip ("网络异常");
			}
		}

		/// <summary>
		/// Passes the echoed task type and id to FinishAndShowTaskReward.
		/// </summary>
		private void TaskRewardCallback(ActionResult actionResult){
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				FinishAndShowTaskReward(actionResult.Get<int>("TaskType"),actionResult.Get<int>("TaskID"));
			} else {
				tip.showtip ("网络异常");
			}
		}

		/// <summary>
		/// Main task 4 keeps its tip up 1.5 s longer. The next main task is then accepted after 1.5
		/// s plus that extra time, so 3 s after task 4. The finished task is removed and the list
		/// rebuilt.
		/// </summary>
		public void FinishAndShowTaskReward(int tasktype,int taskid){
			TaskInfor.TaskData task = TaskInfor.Instance.Tasks.Find (r=>r.TaskType==tasktype && r.TaskID==taskid);
			ShowTip tip = new ShowTip ();
			float addshowtime = 0f;
			if (tasktype == 0 && taskid == 4) {
				addshowtime = 1.5f;
			} 
			tip.showtiptask (task.TaskName,true,addshowtime);
			if(tasktype == 0 && task.NextTaskID != -1){
				TaskInfor.Instance.NextTaskAccept(tasktype,task.NextTaskID,1.5f+addshowtime);
			}
			TaskInfor.Instance.Tasks.Remove(task);
			UpdateTask();
		}

		/// <summary>
		/// Replaces the stored story lines only when the reply has more than zero. A reply of zero
		/// keeps the old lines and does not open the panel.
		/// </summary>
		private void GetStoryInfoCallback(ActionResult actionResult){
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				int storyNum = actionResult.Get<int>("StoryNum");
				if(storyNum>0){
					Role.Instance.StoryDatas = new List<Role.StoryData>();
					for(int r=0;r<storyNum;r++){
						Role.StoryData story = new Role.StoryData();
						story.ID = actionResult.Get<ActionResult[]>("StoryInfos")[r].Get<int>("ID");
						story.Class = actionResult.Get<ActionResult[]>("StoryInfos")[r].Get<int>("Class");
						story.Chapter = actionResult.Get<ActionResult[]>("StoryInfos")[r].Get<int>("Chapter");
						story.SceneName = actionResult.Get<ActionResult[]>("StoryInfos")[r].Get<string>("SceneName");
						story.ChaIcon = actionResult.Get<ActionResult[]>("StoryInfos")[r].Get<string>("ChaIcon");
						story.ChaName = actionResult.Get<ActionResult[]>("StoryInfos")[r].Get<string>("ChaName");
						story.ChaPosition = actionResult.Get<ActionResult[]>("StoryInfos")[r].Get<int>("ChaPosition");
						story.Text = actionResult.Get<ActionResult[]>("StoryInfos")[r].Get<string>("Text");
						story.NextID = actionResult.Get<ActionResult[]>("StoryInfos")[r].Get<int>("NextID");
						Role.Instance.StoryDatas.Add(story);
					}
					ShowStory();
				}
			} else {
				
				tip.showtip ("网络异常");
			}
		}

		/// <summary>
		/// Refreshes the friend list once the friend-list request sent after an accepted invite has
		/// replied.
		/// </summary>
		private void RoleFriendCallback(ActionResult actionResult)
		{   
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				UpdateFriend();
			} else {
				
				tip.showtip ("网络异常");
			}
		}

		/// <summary>
		/// 成功之后通过Role.Instance.AddFriends添加
		/// </summary>
		/// <param name="actionResult">Action result.</param>
		private void AddFriendCallback(ActionResult actionResult)
		{   
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				if(actionResult.Get<string>("Result") == "success"){
					tip.showtip("发送邀请成功");
				}else if(actionResult.Get<string>("Result") == "fail"){
					tip.showtip("添加好友失败");
				}else if(actionResult.Get<string>("Result") == "already"){
					tip.showtip("已经邀请过了");
				}else if(actionResult.Get<string>("Result") == "self"){
					tip.showtip("不能够是自己");
				}
			} else {
				
				tip.showtip ("网络异常");
			}
		}

		/// <summary>
		/// 接受好友请求
		/// </summary>
		/// <param name="actionResult">Action result.</param>
		private void AcceptFriendCallback(ActionResult actionResult)
		{
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				if(actionResult.Get<string>("Result") == "success"){
					tip.showtip("操作成功");
					HideInviteFriend();
					Net.Instance.Send(1027,RoleFriendCallback,null,true);
				}else if(actionResult.Get<string>("Result") == "fail"){
					tip.showtip("操作失败");
				}
			}else{
				tip.showtip ("网络异常");
			}
		}
		#endregion

		#region My Event part

		/// <summary>
		/// A second event task with the same name is refused. Otherwise the panel opens with a
		/// random direction and SetEvent adds the task.
		/// </summary>
		public void ShowEvent(string pn){
			if (TaskInfor.Instance.Tasks.Find (t => t.TaskType == 2 && t.TaskName == pn) == null) {
				HideOtherWindows ();
				GameUtility.FindDeepChild (this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive (false);
				// Picks a direction from 1 to 8, the range DirectionName names; anything else would
				// read as unknown.
				SetEvent (pn, NGUITools.RandomRange (1, 8));
				Event.SetActive (true);
			} else {
				new ShowTip().showtip("已经接受该任务");
			}
		}
		
		public void HideEvent(){
			ShowFirelb();
			if((!Inn.activeSelf)&&(!Train.activeSelf)){
				GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(true);
			}
			Event.SetActive(false);
		}
		/// <summary>
		/// Closes the other panels and the village menu before showing the VIP panel.
		/// </summary>
		public void ShowVip()
		{
			HideOtherWindows();
			GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(false);
			
			Vip.SetActive(true);
		}
		
		public void HideVip()
		{
			ShowFirelb();
			if((!Inn.activeSelf)&&(!Train.activeSelf)){
				GameUtility.FindDeepChild(this.gameObject, "Center/House/RoomInfo/bg_village/function").gameObject.SetActive(true);
			}
			Vip.SetActive(false);
		}

		/// <summary>
		/// 获取到 TaskData中实例中,然后读取到.
		/// </summary>
		/// <param name="ename">Ename.</param>
		/// <param name="r">Direction.</param>
		public void SetEvent(string ename,int r){
			GameUtility.FindDeepChild<UILabel>(Event,"BG/eventname").text = ename;
			GameUtility.FindDeepChild<UILabel> (Event, "BG/event/eventdetail").text = "你需要往[00FF16]"+DirectionName(r)+"[-]去寻找";
			GameUtility.FindDeepChild<UILabel> (Event, "BG/event/eventtarget").text = Role.Instance.Events.Find(k=>k.EventName==ename).EventTargetName;
			TaskInfor.Instance.Tasks.Add (TaskInfor.Instance.SetTask(2,Role.Instance.Events.Find(k=>k.EventName==ename).EventID));
			Bonjour.EventTarget (ename, r);
		}

		/// <summary>
		/// Finds the task by name only, across all task types, marks it complete and sends it
		/// through TaskFinish.
		/// </summary>
		public void FinishEvent(string eventname){
			TaskInfor.Instance.Tasks.Find (t => t.TaskName == eventname).TaskComplete = true;
			TaskFinish (TaskInfor.Instance.Tasks.Find (t => t.TaskName == eventname));
		}

		/// <summary>
		/// Splits at the first comma, so "31.2,121.5" gives "31.2" and "121.5". The input needs a
		/// comma: with none, IndexOf returns -1 and Substring throws. The parts are sent as strings
		/// with action 3001.
		/// </summary>
		public void WorldFind(string point){
			int cutsp = point.IndexOf (",");
			string la = point.Substring (0, cutsp);
			string lo = point.Substring (cutsp + 1, point.Length - la.Length - 1);

			ActionParam param = new ActionParam ();
			param ["La"] = la;
			param ["Lo"] = lo;
			
			Net.Instance.Send (3001, WorldFindCallback, param, true);
		}

		/// <summary>
		/// A BossFind byte of 1 places the boss point on the map and shows the found tip. Any other
		/// value shows the keep-searching tip.
		/// </summary>
		private void WorldFindCallback(ActionResult actionResult){
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				if (actionResult.Get<byte> ("BossFind") == 1) {
					Bonjour.BossPoint(actionResult.Get<string> ("BossName"),actionResult.Get<float> ("BossLa"),actionResult.Get<float> ("BossLo"));
					tip.showtip ("发现首领踪迹！！");
				} else {
					tip.showtip ("搜索周围");
				}
			} else {
				tip.showtip ("网络异常");
			}
		}
		#endregion
		#region BroadCast

		/// <summary>
		/// Shows the text, restarts the fade from the beginning, then removes the first queued
		/// broadcast. This assumes the caller passed that same first entry, as FixedUpdate does.
		/// </summary>
		public void ShowBroadCast(string content){
			GameUtility.FindDeepChild<UILabel>(Broadcast,"lb").text = content;
			GameUtility.FindDeepChild<TweenAlpha>(Broadcast,string.Empty).ResetToBeginning();
			GameUtility.FindDeepChild<TweenAlpha>(Broadcast,string.Empty).PlayForward();
			Role.Instance.Broadcast.RemoveAt(0);
		}
		#endregion
		#region Tourist

		#region Callback

		/// <summary>
		/// Stores the scene and loads its background before sending request 2001, so the sprite is
		/// ready when the match opens.
		/// </summary>
		public void CreateEnemy(int SceneID, int MatchType, int EnemyNum, string EnemyName = ""){
			MatchInfo.Instance.SceneID = SceneID;
			LoadMapSprite (MatchInfo.Instance.SceneID);
			ActionParam param = new ActionParam ();
			param ["SceneID"] = SceneID;
			param ["MatchType"] = MatchType;
			param ["EnemyNum"] = EnemyNum;
			param ["EnemyName"] = EnemyName;

			Net.Instance.Send (2001, CreateEnemyCallBack, param, true);
		}

		/// <summary>
		/// Scene 0 uses background 1. The path is "BGSprite/1_" plus the id, so scene 3 loads
		/// "BGSprite/1_3". Resources.Load returns null when no sprite matches.
		/// </summary>
		public void LoadMapSprite(int sceneID){
			if(sceneID == 0){
				sceneID = 1;
			}
			MapSprite = Resources.Load<Sprite>("BGSprite/1_" + sceneID);
		}

		/// <summary>
		/// Builds the enemy array only when the reply lists more than zero enemies; zero does
		/// nothing. A match type other than -1 sets the MatchID as type, "m", count, so type 1 with
		/// 3 enemies gives "1m3". Types 0 to 4 get a match name. Only type 0 opens the matching
		/// window in boss mode.
		/// </summary>
		public void CreateEnemyCallBack(ActionResult actionResult)
		{   
			ShowTip tip = new ShowTip ();
			if (actionResult != null) {
				int enemyNum = actionResult.Get<int>("EnemyNum");
				if(enemyNum>0){
					MatchInfo.Instance.Enemy = new MatchInfo.EnemyData[enemyNum];
					for(int t=0;t<enemyNum;t++){
						MatchInfo.Instance.Enemy[t].EnemyID = actionResult.Get<ActionResult[]>("Enemys")[t].Get<int>("ID");
						MatchInfo.Instance.Enemy[t].EnemyName = actionResult.Get<ActionResult[]>("Enemys")[t].Get<string>("Name");
						MatchInfo.Instance.Enemy[t].EnemyIcon = actionResult.Get<ActionResult[]>("Enemys")[t].Get<string>("Icon");
						MatchInfo.Instance.Enemy[t].EnemyType = actionResult.Get<ActionResult[]>("Enemys")[t].Get<int>("Type");
						MatchInfo.Instance.Enemy[t].EnemyAttack = actionResult.Get<ActionResult[]>("Enemys")[t].Get<int>("Attack");
						MatchInfo.Instance.Enemy[t].EnemyDefence = actionResult.Get<ActionResult[]>("Enemys")[t].Get<int>("Defence");
						MatchInfo.Instance.Enemy[t].EnemySpeed = actionResult.Get<ActionResult[]>("Enemys")[t].Get<int>("Speed");
					}

					int matchtype = actionResult.Get<int>("MatchType");
					if(matchtype!=-1){
						MatchInfo.Instance.MatchID = matchtype+"m"+enemyNum;
						MatchInfo.Instance.MatchType = matchtype;
					}


					if(matchtype == 0)
						MatchInfo.Instance.MatchName = "首领战";
					else if(matchtype == 1)
						MatchInfo.Instance.MatchName = "遭遇战";
					else if(matchtype == 2)
						MatchInfo.Instance.MatchName = "特殊战";
					else if(matchtype == 3)
						MatchInfo.Instance.MatchName = "连续战";
					else if(matchtype == 4)
						MatchInfo.Instance.MatchName = "限时战";

					MatchInfo.Instance.Infos = new MatchInfo.InfoData[3];
					//初始化InfoWindow信息
					MatchInfo.Instance.Infos[0] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(1,3));
					MatchInfo.Instance.Infos[1] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(4,6));
					MatchInfo.Instance.Infos[2] = MatchInfo.Instance.SetInfoDetail(NGUITools.RandomRange(7,9));
					//初始化FinishWindow信息
					MatchInfo.Instance.Finishs = new MatchInfo.FinishData[1];
					MatchInfo.Instance.Finishs[0] = MatchInfo.Instance.SetFinishDetail();
					Bonjour.CloseMap();
					UIManager.GetInstance().ShowWindow(WindowID.WindowID_Matching, null);
					if(matchtype == 0)
						UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).SetBoss(true);
					else
						UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).SetBoss(false);
					UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).ResetMatch();
				}
			} else {
				
				tip.showtip ("网络异常");
			}
		}
		#endregion

		/// <summary>
		/// Closes the buff cards, task, training, event, VIP, friend, invite and search panels and
		/// the fire label. Story, chat and inn are not closed here.
		/// </summary>
		public void HideOtherWindows(){
			HideBUFF();
			HideTask();
			HideTrainHouse();
			HideEvent();
			HideVip();
			HideFriend();
			HideInviteFriend();
			HideSearchReady();
			HideFirelb();
		}

		#endregion

		#region Helper
		/// <summary>
		/// 方向名称
		/// </summary>
		public string DirectionName(int r){
			string direction = string.Empty;
			if(r == 1){
				direction = "北方";
			}else if(r == 2){
				direction = "东北方";
			}else if(r == 3){
				direction = "东方";
			}else if(r == 4){
				direction = "东南方";
			}else if(r == 5){
				direction = "南方";
			}else if(r == 6){
				direction = "西南方";
			}else if(r == 7){
				direction = "西方";
			}else if(r == 8){
				direction = "西北方";
			}else{
				direction = "未知";
			}
			return direction;
		}

		/// <summary>
		/// 检测任务是否完成，没有则结束
		/// </summary>
		/// <returns><c>true</c>, if task was checked, <c>false</c> otherwise.</returns>
		/// <param name="tasktype">Tasktype.</param>
		/// <param name="taskid">Taskid.</param>
		public bool CheckTask(int tasktype,int taskid){
			if(TaskInfor.Instance.Tasks.Find(r=>r.TaskType==tasktype && r.TaskID==taskid)!=null && TaskInfor.Instance.Tasks.Find(r=>r.TaskType==tasktype && r.TaskID==taskid).TaskComplete != true){
				new ShowTip().showtiptask(TaskInfor.Instance.Tasks.Find(r=>r.TaskType==tasktype && r.TaskID==taskid).TaskName,true,0);
				TaskInfor.Instance.Tasks.Find(r=>r.TaskType==tasktype && r.TaskID==taskid).TaskComplete = true;
				HideTask();
				UpdateTask ();
				TaskFinish(TaskInfor.Instance.Tasks.Find(t=>t.TaskType==tasktype && t.TaskID==taskid));
				return true;
			}
			return false;
		}
		#endregion


	}
}

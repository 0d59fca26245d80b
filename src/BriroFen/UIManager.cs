using System;
using System.Collections.Generic;
using UnityEngine;

namespace BriroFen
{
	// The game's window manager, on the UI root. Windows are loaded from "UIPrefab/<window class>" under the root,
	// which lives across scene loads and plays the music.
	public class UIManager : UIManagerBase
	{
		private static UIManager instance;

		// What InitWindowManager shows: 0 the start window, 1 the city (top bar and house).
		public int Sceneid;
		public Font baseFont;
		public AudioSource music;

		public static UIManager GetInstance()
		{
			return instance;
		}

		protected void Awake()
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			music = gameObject.AddComponent<AudioSource>();
			music.loop = true;
			windowPaths = new Dictionary<WindowID, string>
			{
				{ WindowID.WindowID_LoginMenu, "UIPrefab/UILoginMenu" },
				{ WindowID.WindowID_Login, "UIPrefab/UILoginwindow" },
				{ WindowID.WindowID_Server, "UIPrefab/UIServer" },
				{ WindowID.WindowID_CreateRole, "UIPrefab/UICreateRole" },
				{ WindowID.WindowID_Story, "UIPrefab/UIStory" },
				{ WindowID.WindowID_TopBar, "UIPrefab/UITopBar" },
				{ WindowID.WindowID_Train, "UIPrefab/UITrain" },
				{ WindowID.WindowID_Member, "UIPrefab/UIMember" },
				{ WindowID.WindowID_Search, "UIPrefab/UISearch" },
				{ WindowID.WindowID_Team, "UIPrefab/UITeam" },
				{ WindowID.WindowID_Bag, "UIPrefab/UIBag" },
				{ WindowID.WindowID_Infor, "UIPrefab/UIInfor" },
				{ WindowID.WindowID_Skill, "UIPrefab/UISkill" },
				{ WindowID.WindowID_Matching, "UIPrefab/UIMatching" },
				{ WindowID.WindowID_MatchResult, "UIPrefab/UIMatchResult" },
				{ WindowID.WindowID_Battle, "UIPrefab/UIBattle" },
				{ WindowID.WindowID_LevelDetail, "UIPrefab/UILevelDetail" },
				{ WindowID.WindowID_SettingBox, "UIPrefab/UISettingBox" },
				{ WindowID.WindowID_GuideBox, "UIPrefab/UIGuideBox" },
				{ WindowID.WindowID_SkillBox, "UIPrefab/UISkillBox" },
				{ WindowID.WindowID_HeroBox, "UIPrefab/UIHeroBox" },
				{ WindowID.WindowID_GrowBox, "UIPrefab/UIGrowBox" },
				{ WindowID.WindowID_MatchResultBox, "UIPrefab/UIMatchResultBox" },
				{ WindowID.WindowID_MessageBox, "UIPrefab/UIMessageBox" },
			};
		}

		private void Start()
		{
			InitWindowManager();
		}

		public void InitWindowManager()
		{
			if (Sceneid == 1)
			{
				// Entering the city: the heroes (then their weapons) and the ability catalogue.
				Net.Instance.Send(1016, delegate { Net.Instance.Send(1020, null, null); }, null);
				Net.Instance.Send(1025, null, null);
				// The friend list and the invites waiting (1027), and the bag (1013).
				Net.Instance.Send(1027, null, null);
				Net.Instance.Send(1013, null, null);
				// The role (a new role has not loaded it yet) comes before the windows that show it.
				Net.Instance.Send(1008, delegate
				{
					ShowWindow(WindowID.WindowID_TopBar);
					ShowWindow(WindowID.WindowID_Train);
				}, null);
				return;
			}
			// The start window is the first in the table whose data says so; the login flow comes first.
			foreach (WindowID id in windowPaths.Keys)
			{
				if (GetGameWindow(id).windowData.isStartWindow)
				{
					ShowWindow(id);
					return;
				}
			}
		}

		public void SoundChange(string clipName)
		{
			if (music.clip != null && music.clip.name == clipName)
				return;
			music.clip = Resources.Load<AudioClip>(clipName);
			music.Play();
		}

		// Returns true when the music is now muted.
		public bool OpenOrMuteMusic()
		{
			music.mute = !music.mute;
			return music.mute;
		}

		// Labels made with other fonts lack the game's characters: every label under the root takes the base font.
		public void FixBrokenWord()
		{
			foreach (UILabel label in GetComponentsInChildren<UILabel>(true))
				label.trueTypeFont = baseFont;
		}

		public void CloseSettingBox(Action onComplete = null)
		{
			HideWindow(WindowID.WindowID_SettingBox, onComplete);
		}

		public void ShowGuideBox(string msg)
		{
			ShowWindow(WindowID.WindowID_GuideBox, w => ((UIGuideBox)w).SetMsg(msg));
		}

		public void CloseGuideBox(Action onComplete = null)
		{
			HideWindow(WindowID.WindowID_GuideBox, onComplete);
		}

		public void ShowSkillBox(string msg, int type, int heroid)
		{
			ShowWindow(WindowID.WindowID_SkillBox, w =>
			{
				UISkillBox box = (UISkillBox)w;
				box.SetMsg(msg);
				box.SetType(type);
				box.SetHeroid(heroid);
			});
		}

		public void CloseSkillBox(Action onComplete = null)
		{
			HideWindow(WindowID.WindowID_SkillBox, onComplete);
		}

		public void ShowGrowBox(int heroid)
		{
			ShowWindow(WindowID.WindowID_GrowBox, w => ((UIGrowBox)w).SetHero(heroid));
		}

		public void CloseGrowBox(Action onComplete = null)
		{
			HideWindow(WindowID.WindowID_GrowBox, onComplete);
		}

		public void ShowHeroBox(int type, GameObject origin, int orid)
		{
			ShowWindow(WindowID.WindowID_HeroBox, w =>
			{
				UIHeroBox box = (UIHeroBox)w;
				box.SetType(type);
				box.SetOrigin(origin);
				box.SetOrid(orid);
			});
		}

		public void CloseHeroBox(Action onComplete = null)
		{
			HideWindow(WindowID.WindowID_HeroBox, onComplete);
		}

		// msg is "Win" or "Failed"; matchID ("<level>m<enemies>") gives the level the result box goes back to.
		public void ShowMatchResultBox(string msg, string matchID)
		{
			ShowWindow(WindowID.WindowID_MatchResultBox, w =>
			{
				UIMatchResultBox box = (UIMatchResultBox)w;
				box.SetMsg(msg);
				box.SetLevel(matchID);
			});
		}

		public void CloseMatchResultBox(Action onComplete = null)
		{
			HideWindow(WindowID.WindowID_MatchResultBox, onComplete);
		}

		public void ShowMessageBox(string msg, string btnText, UIEventListener.VoidDelegate callBack)
		{
			ShowWindow(WindowID.WindowID_MessageBox, w => ((UIMessageBox)w).SetMsg(msg, btnText, callBack, null, null));
		}

		public void CloseMessageBox(Action onComplete = null)
		{
			HideWindow(WindowID.WindowID_MessageBox, onComplete);
		}

		// The one question the game asks: leaving a fight, which then counts as lost.
		public void ShowConfirmBox(string key)
		{
			if (key != "LeaveMatching")
				return;
			ShowWindow(WindowID.WindowID_MessageBox, w => ((UIMessageBox)w).SetMsg("确定离开战斗吗？离开即判负", "确定", a =>
			{
				CloseMessageBox();
				GameUtility.FindDeepChild(GetGameWindow(WindowID.WindowID_Matching).gameObject, "Center/MatchArea/mapwindows").gameObject.SendMessage("Lose");
			}, "取消", a => CloseMessageBox()));
		}
	}
}

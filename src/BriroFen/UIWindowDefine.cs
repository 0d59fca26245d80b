namespace BriroFen
{
	public enum WindowID
	{
		WindowID_Invalid,
		WindowID_LoginMenu,
		WindowID_Login,
		WindowID_Server,
		WindowID_CreateRole,
		WindowID_Story,
		WindowID_MainMenu,
		WindowID_TopBar,
		WindowID_Train,
		WindowID_Member,
		WindowID_Search,
		WindowID_Team,
		WindowID_Bag,
		WindowID_Infor,
		WindowID_Skill,
		WindowID_Skill_Detail,
		WindowID_Skill_OwnDetail,
		WindowID_Level,
		WindowID_LevelDetail,
		WindowID_Matching,
		WindowID_MatchResult,
		WindowID_Battle,
		WindowID_SettingBox,
		WindowID_GuideBox,
		WindowID_SkillBox,
		WindowID_HeroBox,
		WindowID_GrowBox,
		WindowID_MatchResultBox,
		WindowID_MessageBox,
	}

	// Normal windows take the screen and are what ReturnWindow goes back from; Fixed ones (bars) stay when others
	// are hidden; PopUp ones show over the rest.
	public enum UIWindowType { Normal, Fixed, PopUp }

	// DoNothing shows over what is shown; HideOther hides all but the Fixed windows; NeedBack does the same and
	// goes back to the window it covered; NoNeedBack hides every other window, Fixed ones too.
	public enum UIWindowShowMode { DoNothing, HideOther, NeedBack, NoNeedBack }

	public enum UIWindowColliderMode { None, Normal, WithBg }

	public class WindowData
	{
		public bool isStartWindow;
		public UIWindowType windowType = UIWindowType.Normal;
		public UIWindowShowMode showMode = UIWindowShowMode.DoNothing;
		public UIWindowColliderMode colliderMode = UIWindowColliderMode.Normal;
	}

	public interface IWindowAnimation
	{
		void EnterAnimation(EventDelegate.Callback onComplete);
		void QuitAnimation(EventDelegate.Callback onComplete);
		void ResetAnimation();
	}
}

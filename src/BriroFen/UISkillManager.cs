using System.Collections.Generic;

namespace BriroFen
{
	// The skill window's own manager, on that window: its detail and own-detail panels, which slide in and out
	// and stay active.
	public class UISkillManager : UIManagerBase
	{
		private static UISkillManager instance;

		public static UISkillManager GetInstance()
		{
			return instance;
		}

		protected void Awake()
		{
			instance = this;
			hideOnLoad = false;
			windowPaths = new Dictionary<WindowID, string>
			{
				{ WindowID.WindowID_Skill_Detail, "UIPrefab/UISkillDetail" },
				{ WindowID.WindowID_Skill_OwnDetail, "UIPrefab/UISkillOwnDetail" },
			};
		}

		public void InitWindowManager()
		{
			RegisterWindows();
		}
	}
}

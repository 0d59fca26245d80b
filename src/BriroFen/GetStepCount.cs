using UnityEngine;

namespace BriroFen
{
	// The player's walked steps, paid for camp buffs, search items and carried steps. The phone's pedometer keeps the
	// count in the settings ("StepNum"); spending and task rewards change it there.
	public class GetStepCount : MonoBehaviour
	{
		private const string StepKey = "StepNum";

		private int Steps
		{
			get { return PlayerPrefs.GetInt(StepKey, 0); }
			set { PlayerPrefs.SetInt(StepKey, value); PlayerPrefs.Save(); GetSendStep(); }
		}

		// Shows the count the phone has sent on the window's step label.
		public void GetSendStep()
		{
			GameUtility.FindDeepChild<UILabel>(gameObject, "Center/House/RoomInfo/StepNum").text = Steps.ToString();
		}

		public bool CheckCost(int cost)
		{
			return cost <= Steps;
		}

		// Pays cost steps if there are enough; else tells the player and pays nothing.
		public bool UpdateCost(double cost)
		{
			if (cost > Steps)
			{
				new ShowTip().showtip("步数不足");
				return false;
			}
			Steps -= (int)cost;
			return true;
		}

		public void AddStepNum(int num)
		{
			Steps += num;
		}
	}
}

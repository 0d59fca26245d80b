/*
 * Drives one skill button. SetSkillInfo caches its label and sprites, loads name, cost, detail and
 * combo data from Role.Instance.Skills through SkillInfo, then adjusts and shows the MP cost.
 * Pressing a button under the SkillList parent shows a detail popup. SetSkillInfo must run before
 * GetSkillIcon or SetCostLabel, because it finds the components they use.
 */
using UnityEngine;

namespace BriroFen
{
		//比赛技能按钮类
		public class MatchSkillInfo : MonoBehaviour
		{
			#region 成员变量
			//MP
			private UILabel Cost;
			//icon
			private UISprite SkillIcon;        
			//底框
			private UISprite SkillFrame;
			//技能ID
			public int SkillID;
			//技能连击组
			public int Combo;
			//技能连击类型
			public int ComboType;
			//技能名称
			public string SkillName;
			//技能花费
			public int cost;
			//技能描述
			public string SkillDetail;
			//显示技能信息的窗口
			public GameObject ShowSkillInfo;
			#endregion

			#region 按钮回调
			void OnPress (bool isPressed)
			{
					//按住技能显示技能信息，释放技能消失
					if (transform.parent.name == "SkillList" && isPressed == true) {
							NGUITools.SetActive (ShowSkillInfo, true);
							ShowSkillInfo.FindDeepChild<UILabel> ("lb/SkillName").text = SkillName;
							// Turns each '@' into a newline and writes the result back to
							// SkillDetail, so later presses find no '@' left.
							SkillDetail = SkillDetail.Replace ('@', '\n');
							ShowSkillInfo.FindDeepChild<UILabel> ("lb/SkillDetail").text = SkillDetail;
					} else
							NGUITools.SetActive (ShowSkillInfo, false);
			}

			#endregion

			#region 公有函数

			//设置技能信息
			public void SetSkillInfo (int id, int cb, int pos, int wspid, Role.HeroData hero)
			{   //技能显示信息
					Cost = transform.Find ("lb").GetComponent<UILabel> ();
					SkillIcon = transform.Find ("Icon").GetComponent<UISprite> ();
					SkillFrame = transform.GetComponent<UISprite> ();
	 
					//技能信息匹配
					SkillFrame.spriteName = "frame_1_normal";

					// Loads base cost, name and detail before the adjustments below; the Combo it
					// sets is overwritten by cb at the end.
					SkillInfo (id);

			        //技能名称
					if (pos != 0) {
							transform.parent.Find ("Name" + pos + string.Empty).GetComponent<UILabel> ().text = SkillName;
					}

					//消耗MP
					if (id == 3) {
							// Skill 3 ignores ActionCostReduce and costs 10 more when cb is 9.
							if (cb == 9)
									cost += 10;
							Cost.text = cost.ToString ();
					} else if (id == 1 && wspid == 1) {
							// Example: a base cost of 50 becomes 40, then with ActionCostReduce
							// 0.25 becomes (int)(40 × 0.75) = 30, shown wrapped in color markup.
							cost -= 10;
							cost = (int)(cost * (1 - hero.ActionCostReduce));
							Cost.text = "[FFBF36]" + cost + "[-]";
					} else {
							cost = (int)(cost * (1 - hero.ActionCostReduce));
							Cost.text = cost.ToString ();
					}
	 
					//设置技能icon
					SkillIcon.spriteName = "Skill_ID_" + id + string.Empty;
					SkillID = id;
					Combo = cb;
			}

			//得到技能花费
			public int GetCost ()
			{
					return cost;
			}

			//得到技能icon
			public string GetSkillIcon ()
			{
					return SkillIcon.spriteName;
			}

			//得到技能ID
			public int GetSkillID ()
			{
					return SkillID;
			}

			//得到技能连击
			public int GetCombo ()
			{
					return Combo;
			}

			//得到技能名称
			public string GetSkillName ()
			{
					return SkillName;
			}

			//设置技能花费
			public void SetCostLabel (int num)
			{
					cost += num;
					Cost.text = cost.ToString ();
			}

		//根据ID读取技能信息
			public void SkillInfo (int id)
			{
					// Scans every skill; if none matches, cost, name and detail keep their
					// previous values.
					for (int i = 0; i < Role.Instance.Skills.Length; i++) {

							if (Role.Instance.Skills [i].SkillID == id) {
									SkillID = id;
									cost = Role.Instance.Skills [i].MPcost;
									SkillName = Role.Instance.Skills [i].SkillName;
									SkillDetail = Role.Instance.Skills [i].SkillDescrib;
									ComboType = Role.Instance.Skills [i].ComboType;

									if (id == 1)
											Combo = Role.Instance.ComboSkill1;
									else if (id == 2)
											Combo = Role.Instance.ComboSkill2;
									else if (id == 3)
											Combo = Role.Instance.ComboSkill3;
							}
					}
			}
			#endregion
	}
}

/*
 * Holds a skill ID set by SetSkillID and read by GetSkillID.
 */
using UnityEngine;
public class SkillID : MonoBehaviour
{
		
		#region 成员变量
	
		private int skillid;

		#endregion
		
		#region 公有函数
	
		public void SetSkillID (int sid)
		{
				skillid = sid;
		}

		public int GetSkillID ()
		{
				return skillid;
		}
	
		#endregion
}

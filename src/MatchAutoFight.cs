using UnityEngine;

/// <summary>
/// 战斗自动化类
/// </summary>
public class MatchAutoFight : MonoBehaviour {

    /// <summary>
    /// Index 0..2 holds the skill chosen for turns 1..3; 0 means none chosen.
    /// </summary>
    public int[] skilllist;
	// Use this for initialization
	void Start () {
        skilllist = new int[3];
	}

    /// <summary>
    /// 初始化技能选择
    /// </summary>
    public void InitSkillList() {
        // Replaces the array, so arrays already returned by GetSkillList keep the old choices.
        skilllist = new int[3];
    }

    /// <summary>
    /// 设置指定自动化技能选择
    /// </summary>
    /// <param name="sid">技能ID</param>
    /// <param name="tid">技能回合</param>
    public void SetSkillList(int sid, int tid) {
        // Turn numbers are 1-based; a tid outside 1..3 throws IndexOutOfRangeException.
        skilllist[tid-1] = sid;
    }

    /// <summary>
    /// 获取自动化技能选择
    /// </summary>
    /// <returns></returns>
    public int[] GetSkillList() {
        // Returns the live array, so callers' changes alter the stored order.
        return skilllist;
    }
}

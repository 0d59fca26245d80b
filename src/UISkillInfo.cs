/*
 * Per-slot data for the skill screen. At Start it loads the Role.Instance.Skills entry whose index
 * equals skillframeid, sets its sprite to "Skill_ID_" plus that entry's icon, and activates its
 * own mark if the skill is one of Role.Instance.Skill1 to Skill4.
 */
using UnityEngine;

public class UISkillInfo : MonoBehaviour 
{
    /// <summary>
    /// Set to 1 through 12 by UISkill; slot k reads Skills[k], so Skills[0] feeds no slot.
    /// </summary>
    public int skillframeid;///<技能框位置
    /// <summary>
    /// A value of -1 marks a locked slot for UISkill.LockCheck; this field keeps its serialized
    /// value when Skills has no entry at this frame id.
    /// </summary>
    public int skillid;///<技能ID
    public string skillname;///<技能名称
    public string skillicon;///<技能图标

    UISprite icon;///<图标

    void Start()
    {
        icon = GetComponent<UISprite>();

        for (int i = 0; i < 12; i++)
        {
            if (i + 1 < Role.Instance.Skills.Length && skillframeid == i+1)
            {
                skillid = Role.Instance.Skills[i+1].SkillID;
                skillname = Role.Instance.Skills[i+1].SkillName;
                skillicon = "Skill_ID_" + Role.Instance.Skills[i+1].SkillIcon;
                
                InitSkillEquiped();
                ChangeSkillInfo();
            }
        }
    }

    private void ChangeSkillInfo()
    {
        icon.spriteName = skillicon;
    }

    /// <summary>
    /// Marked when the skill is one of Role.Instance.Skill1 to Skill4.
    /// </summary>
    private void InitSkillEquiped()
    {
        if (skillid != -1 && (skillid == Role.Instance.Skill1 || skillid == Role.Instance.Skill2 || skillid == Role.Instance.Skill3 || skillid == Role.Instance.Skill4))
        {
            // This is the same child path that UISkill reads as the slot's mark.
            transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
    }

}

/*
 * Stores a skill id on a game object through a setter and getter; the id starts at 0.
 */
using UnityEngine;

public class SkillChoose : MonoBehaviour
{
    private int skillid;

    public void SetSkillID(int sid)
    {
        skillid = sid;
    }

    public int GetSkillID()
    {
        return skillid;
    }
}

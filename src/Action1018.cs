/*
 * Asks the server to unlock a skill for one hero and, on success, adds that skill to the hero's
 * locally held unlocked-skill list. SendParameter stores the hero and skill ids in fields that
 * DecodePackage reads, so it must run first on the same instance.
 */
using System;
using UnityEngine;

/// <summary>
/// 升级技能返回
/// </summary>
public class Action1018 : BaseAction {

    private ActionResult actionResult = null;
    private int heroid, skillid;

    public Action1018() : base(1018)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Both ids arrive as strings and are parsed with Convert.ToInt32, which throws on text
        // that is not a number.
        heroid = Convert.ToInt32(actionParam.Get<string>("HeroID"));
        skillid = Convert.ToInt32(actionParam.Get<string>("SkillID"));
        writer.writeInt32("HeroID", heroid);
        writer.writeInt32("SkillID", skillid);
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }

        actionResult = new ActionResult();
        actionResult["Result"] = reader.getByte();
        // Only a result byte of 1 changes local state. Every hero entry with a matching id gets
        // the skill appended, with no check for duplicates.
        if (actionResult.Get<byte>("Result") == 1)
        {
            for (int i = 0; i < Role.Instance.Heros.Length; i++)
            {
                if (Role.Instance.Heros[i].HeroID == heroid)
                {
                    Role.Instance.Heros[i].UnLockSkill.Add(skillid);
                }
            }
        }
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

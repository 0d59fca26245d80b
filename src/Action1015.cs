/*
 * Saves skill choices. With a HeroID in the request, it sends that hero and its three combo
 * skills; otherwise it sends the four Role.Skill values. The reply has no fields, so success only
 * leaves an empty actionResult.
 */
using System;
using UnityEngine;
// 装备技能返回: saves the four equipped skills (Role.Skill1-4), or, when the request names a
// hero, that hero's three combo skills.
public class Action1015 : BaseAction {

    private ActionResult actionResult = null;
    public Action1015() : base(1015)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Only the presence of HeroID picks the branch. In the other branch, Role's skills must
        // already hold the new choice, since they are sent as they stand.
        if (actionParam["HeroID"] != null)
        {
            writer.writeInt32("HeroID", actionParam.Get<int>("HeroID"));
            writer.writeInt32("ComboSkill1", actionParam.Get<int>("ComboSkill1"));
            writer.writeInt32("ComboSkill2", actionParam.Get<int>("ComboSkill2"));
            writer.writeInt32("ComboSkill3", actionParam.Get<int>("ComboSkill3"));
        }
        else
        {
            writer.writeInt32("Skill1", Role.Instance.Skill1);
            writer.writeInt32("Skill2", Role.Instance.Skill2);
            writer.writeInt32("Skill3", Role.Instance.Skill3);
            writer.writeInt32("Skill4", Role.Instance.Skill4);
        }
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        // An empty result marks success to the caller; on failure it stays null on a new instance.
        actionResult = new ActionResult();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

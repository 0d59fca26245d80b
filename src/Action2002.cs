using System;
using UnityEngine;
// 战斗结算返回: gold won in a fight (the caller adds it to Role.Gold) and D-rank books won.
public class Action2002 : BaseAction {

    private ActionResult actionResult = null;
    public Action2002() : base(2002)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Result 1 won, 0 lost; GoldRate multiplies the gold.
        writer.writeInt32("Result", Convert.ToInt32(actionParam.Get<string>("Result")));
        writer.writeInt32("GoldRate", Convert.ToInt32(actionParam.Get<string>("GoldRate")));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        actionResult["gold"] = reader.getInt();
        actionResult["book_d_add"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

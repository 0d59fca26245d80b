using System;
using UnityEngine;
// 世界搜索返回: whether a boss is near the given point, and where.
public class Action3001 : BaseAction {

    private ActionResult actionResult = null;
    public Action3001() : base(3001)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("La", actionParam.Get<string>("La"));
        writer.writeString("Lo", actionParam.Get<string>("Lo"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        // BossFind 1: a boss was found; name and position are empty and 0 otherwise.
        actionResult["BossFind"] = reader.getByte();
        actionResult["BossName"] = reader.readString();
        actionResult["BossLa"] = reader.getFloat();
        actionResult["BossLo"] = reader.getFloat();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

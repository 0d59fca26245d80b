/*
 * Logs in with the Pid and Password held in GameSetting and reads one int, GuideID, from the reply
 * into actionResult, which GetResponseData hands to the caller.
 */
using System;
using UnityEngine;
// 登录返回: GuideID 1005 means the account has no role yet.
public class Action1004 : BaseAction {

    private ActionResult actionResult = null;
    public Action1004() : base(1004)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Pid", BriroFen.GameSetting.Instance.Pid);
        writer.writeString("Password", BriroFen.GameSetting.Instance.Password);
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        // A failed reply returns above this line, so actionResult keeps its earlier value (null on
        // a new instance) and GetResponseData returns that.
        actionResult = new ActionResult();
        actionResult["GuideID"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

/*
 * Answers a friend request by sending the caller's type string and the target user id. It stores
 * the server's reply string as the result without changing local friend lists.
 */
using System;
using UnityEngine;
/// <summary>
/// 接受或拒绝好友申请返回
/// </summary>
public class Action1029 : BaseAction {

    private ActionResult actionResult = null;
    public Action1029() : base(1029)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Type",actionParam.Get<string>("Type"));
        // Int32.Parse throws on a missing or non-numeric id, before this field is written.
        writer.writeInt32("TargetUserID", Int32.Parse(actionParam.Get<string>("TargetUserID")));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }

        actionResult = new ActionResult();
        actionResult["Result"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

/*
 * Sends a friend invitation to one user, with the request type fixed as "Send" and the user id
 * passed through as a string. It stores the server's reply string as the result.
 */
using System;
using UnityEngine;
/// <summary>
/// 邀请好友返回
/// </summary>
public class Action1028 : BaseAction {

    private ActionResult actionResult = null;
    public Action1028() : base(1028)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Type","Send");
        writer.writeString("UserID", actionParam.Get<string>("UserID"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }

        actionResult = new ActionResult();
        // The reply is kept as text, and no local state is changed.
        actionResult["Result"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

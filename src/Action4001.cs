/*
 * Sends a private message: the target's id, given as a string in ActionParam and converted to an
 * int, and the text. It reads back two strings.
 */
using System;
using UnityEngine;
// 私聊返回: a private message to a friend; Result "success" (Text echoes the message as sent)
// or "offline".
public class Action4001 : BaseAction {

    private ActionResult actionResult = null;
    public Action4001() : base(4001)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Convert.ToInt32 throws on text that is not a number and gives 0 for a null string.
        writer.writeInt32("TargetID", Convert.ToInt32(actionParam.Get<string>("TargetID")));
        writer.writeString("Text", actionParam.Get<string>("Text"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        // Result is read before Text; the caller tells a sent message from an offline target only
        // by the Result string.
        actionResult["Result"] = reader.readString();
        actionResult["Text"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

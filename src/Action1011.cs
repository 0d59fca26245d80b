/*
 * Asks the server to pay the reward of one task, named by TaskType and TaskID from the caller's
 * ActionParam. It reads back the task's type and id and the role's gold.
 */
using System;
using UnityEngine;
// 任务奖励返回: the server pays a finished task's reward; the reply gives the role's new gold.
public class Action1011 : BaseAction {

    private ActionResult actionResult = null;
    public Action1011() : base(1011)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Both values are written as 32-bit ints, type before id.
        writer.writeInt32("TaskType", actionParam.Get<int>("TaskType"));
        writer.writeInt32("TaskID", actionParam.Get<int>("TaskID"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        actionResult["TaskType"] = reader.getInt();
        actionResult["TaskID"] = reader.getInt();
        actionResult["Gold"] = reader.getInt();
        // The reply's gold is a total, not a gain, so it replaces Role.Gold; a reply of 500 leaves
        // 500 whatever Role.Gold held before.
        Role.Instance.Gold = actionResult.Get<int>("Gold");
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

using System;
using UnityEngine;

/// <summary>
/// Reports progress on a task and decodes the returned task type, task id and progress value into
/// an ActionResult, without updating any local state.
/// </summary>
public class Action1023 : BaseAction {

    private ActionResult actionResult = null;
    public Action1023() : base(1023)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // These three ids are read from actionParam with Get<int>, not parsed from strings as in
        // the neighbouring actions.
        writer.writeInt32("TaskType", actionParam.Get<int>("TaskType"));
        writer.writeInt32("TaskID", actionParam.Get<int>("TaskID"));
        writer.writeInt32("ExecuteID", actionParam.Get<int>("ExecuteID"));

        writer.writeString("Process", actionParam.Get<string>("Process"));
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
        // Progress is sent as a string but read back as a float.
        actionResult["Process"] = reader.getFloat();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

using System;
using UnityEngine;

/// <summary>
/// Reports progress on the main task. It copies the returned main task stage and current progress
/// into TaskInfor.Instance as well as into the ActionResult.
/// </summary>
public class Action1024 : BaseAction {

    private ActionResult actionResult = null;
    public Action1024() : base(1024)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // MainTaskID and ExecuteID are parsed from strings, while Process is passed on as the
        // string it was given.
        writer.writeInt32("MainTaskID", Convert.ToInt32(actionParam.Get<string>("MainTaskID")));
        writer.writeInt32("ExecuteID", Convert.ToInt32(actionParam.Get<string>("ExecuteID")));
        writer.writeString("Process",actionParam.Get<string>("Process"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        actionResult["MainTaskProcess"] = reader.getInt();
        actionResult["Process"] = reader.getFloat();
        // These two values are the only local state changed, and only after a successful response.
        TaskInfor.Instance.MainTaskProcess = actionResult.Get<int>("MainTaskProcess");
        TaskInfor.Instance.MainTaskNowProcess = actionResult.Get<float>("Process");
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

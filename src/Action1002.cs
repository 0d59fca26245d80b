using System;
using UnityEngine;
// 注册返回: the account of this device (guest), or the one bound to the chat-app code.
public class Action1002 : BaseAction {

    private ActionResult actionResult = null;
    public Action1002() : base(1002)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // An empty WeixinCode asks for the guest account of this device.
        writer.writeString("WeixinCode", BriroFen.GameSetting.Instance.WeixinCode);
        writer.writeString("DeviceID", BriroFen.GameSetting.Instance.DeviceID);
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        actionResult["correct"] = reader.getByte() == 1;
        actionResult["passportID"] = reader.readString();
        actionResult["password"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

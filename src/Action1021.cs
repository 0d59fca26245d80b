/*
 * Sends a weapon upgrade request with the weapon id, target level and gold cost parsed from string
 * parameters. It stores the server's integer result, and neither Role.Instance nor the weapon list
 * is changed here.
 */
using System;
using UnityEngine;

/// <summary>
/// 升级武器返回
/// </summary>
public class Action1021 : BaseAction {

    private ActionResult actionResult = null;
    public Action1021() : base(1021)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Convert.ToInt32 throws on text that is not a whole number, before anything is sent.
        writer.writeInt32("WeaponID", Convert.ToInt32(actionParam.Get<string>("WeaponID")));
        writer.writeInt32("WeaponLv", Convert.ToInt32(actionParam.Get<string>("WeaponLv")));
        writer.writeInt32("NeedGold", Convert.ToInt32(actionParam.Get<string>("NeedGold")));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        actionResult["Result"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

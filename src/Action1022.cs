/*
 * Sends a request to equip a weapon on a hero and decodes the reply: a result byte followed by the
 * weapon and hero ids. Local hero and weapon data are not changed here.
 */
using System;
using UnityEngine;

/// <summary>
/// 更换武器返回
/// </summary>
public class Action1022 : BaseAction {

    private ActionResult actionResult = null;
    public Action1022() : base(1022)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Both ids arrive as strings and are parsed, then written in the order WeaponID, HeroID.
        writer.writeInt32("WeaponID", Convert.ToInt32(actionParam.Get<string>("WeaponID")));
        writer.writeInt32("HeroID", Convert.ToInt32(actionParam.Get<string>("HeroID")));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        // The result is read as a byte, and the two ids follow it in the stream.
        actionResult["Result"] = reader.getByte();
        actionResult["WeaponID"] = reader.getInt();
        actionResult["HeroID"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

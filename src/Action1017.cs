/*
 * Sends the player's role id and the two selected hero ids held in Role.Instance, ignoring
 * actionParam. It decodes the server's echo of the same three integers into an ActionResult and
 * does not change Role.Instance.
 */
using System;
using UnityEngine;

/// <summary>
/// 设置上场英雄返回
/// </summary>
public class Action1017 : BaseAction {

    private ActionResult actionResult = null;
    public Action1017() : base(1017)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("RoleID",Role.Instance.RoleID);
        writer.writeInt32("MatchHero1", Role.Instance.MatchHero1);
        writer.writeInt32("MatchHero2", Role.Instance.MatchHero2);
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }

        // Fields are read in the order they were written. On failure actionResult keeps its
        // previous value.
        actionResult = new ActionResult();
        actionResult["RoleID"] = reader.getInt();
        actionResult["MatchHero1"] = reader.getInt();
        actionResult["MatchHero2"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

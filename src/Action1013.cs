/*
 * Fetches the role's bag with no parameters: a count, then that many item records. Each record
 * goes both into an ActionResult array stored under "Items" and, as an ItemData, into a new
 * Role.Instance.Items list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
// 角色背包返回: the bag, into Role.Items.
public class Action1013 : BaseAction {

    private ActionResult actionResult = null;
    public Action1013() : base(1013)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        int itemnum = reader.getInt();
        // A count of 0 gives an empty array and an empty Role.Items list.
        ActionResult[] Items = new ActionResult[itemnum];
        // Items is replaced, not appended to, so after a successful reply the list holds this
        // reply's items only.
        Role.Instance.Items = new List<Role.ItemData>();
        // recordBegin and recordEnd bracket the repeated records; inside, each record's five
        // fields are read in this fixed order: name, type, count, description, image.
        reader.recordBegin();
        for (int i = 0; i < itemnum; i++)
        {
            ActionResult it = new ActionResult();
            it["ItemName"] = reader.readString();
            it["ItemType"] = reader.readString();
            it["Num"] = reader.getInt();
            it["ItemDescrib"] = reader.readString();
            it["ItemImg"] = reader.readString();
            Items[i] = it;
            Role.Instance.Items.Add(new Role.ItemData
            {
                ItemName = it.Get<string>("ItemName"),
                ItemType = it.Get<string>("ItemType"),
                Num = it.Get<int>("Num"),
                ItemDescrib = it.Get<string>("ItemDescrib"),
                ItemImg = it.Get<string>("ItemImg")
            });
        }
        reader.recordEnd();
        actionResult["Items"] = Items;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

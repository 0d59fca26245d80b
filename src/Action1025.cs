/*
 * Loads the ability training group definitions and replaces Role.Instance.Abilitys with one entry
 * per group, in response order. Each record is first read into an ActionResult, then copied field
 * by field into a Role.AbilityData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 获取能力养成组信息返回
/// </summary>
public class Action1025 : BaseAction {

    private ActionResult actionResult = null;
    public Action1025() : base(1025)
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
        // The group count sizes both the record array and the number of entries added below. A
        // count of 0 leaves Abilitys as an empty list.
        int abilitygroup = reader.getInt();
        ActionResult[] AbilityList = new ActionResult[abilitygroup];
        reader.recordBegin();
        for (int i = 0; i < abilitygroup; i++)
        {
            ActionResult us = new ActionResult();
            // The record key "AbilityId" is copied into the AbilityID field below, so the key
            // strings in the read and copy loops must match exactly.
            us["AbilityId"] = reader.getInt();
            us["AbilityJob"] = reader.readString();
            us["AbilityName"] = reader.readString();
            us["AbilityIcon"] = reader.readString();
            us["AbilityType"] = reader.getInt();
            // The five level fields are kept as the raw strings sent by the server; nothing here
            // parses them.
            us["Lv1"] = reader.readString();
            us["Lv2"] = reader.readString();
            us["Lv3"] = reader.readString();
            us["Lv4"] = reader.readString();
            us["Lv5"] = reader.readString();
            AbilityList[i] = us;
        }
        reader.recordEnd();
        actionResult["AbilityList"] = AbilityList;
        // The list is replaced, so earlier definitions are dropped even when this response holds
        // fewer groups.
        Role.Instance.Abilitys = new List<Role.AbilityData>();
        for (int i = 0; i < abilitygroup; i++)
        {
            Role.AbilityData data = new Role.AbilityData();
            data.AbilityID = AbilityList[i].Get<int>("AbilityId");
            data.AbilityJob = AbilityList[i].Get<string>("AbilityJob");
            data.AbilityName = AbilityList[i].Get<string>("AbilityName");
            data.AbilityIcon = AbilityList[i].Get<string>("AbilityIcon");
            data.AbilityType = AbilityList[i].Get<int>("AbilityType");
            data.Lv1 = AbilityList[i].Get<string>("Lv1");
            data.Lv2 = AbilityList[i].Get<string>("Lv2");
            data.Lv3 = AbilityList[i].Get<string>("Lv3");
            data.Lv4 = AbilityList[i].Get<string>("Lv4");
            data.Lv5 = AbilityList[i].Get<string>("Lv5");
            Role.Instance.Abilitys.Add(data);
        }
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

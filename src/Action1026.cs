/*
 * Sends a plot search request for a scene. For a plain search, it turns the returned events into
 * Role.Instance.SearchInfos with icons, label text, two buttons and their costs, then reorders
 * them. SendParameter keeps the scene, execute id and carried steps in fields that DecodePackage
 * reads back, so both must run on the same instance in that order. Other execute ids may send
 * extra item data and decode nothing from the response body. SortSearchInfo moves some events into
 * Role.Instance.SearchInfos_son and shifts others forward.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 搜索剧情返回
/// </summary>
public class Action1026 : BaseAction {

    private ActionResult actionResult = null;
    /// <summary>
    /// Kept from the request so DecodePackage can branch on execute and echo scene without reading
    /// either from the response.
    /// </summary>
    private int scene,execute;
    /// <summary>
    /// Set only when execute is 0. It is never sent, only copied into the result.
    /// </summary>
    private int carrysteps;
    public Action1026() : base(1026)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        scene = actionParam.Get<int>("Scene");
        writer.writeInt32("Scene", scene);
        writer.writeInt32("Process", actionParam.Get<int>("Process"));
        execute = actionParam.Get<int>("ExecuteID");
        writer.writeInt32("ExecuteID", execute);
        // Execute 0 sends nothing more, and execute 2 adds an item string and a count. Any other
        // value sends only the three common fields.
        if (execute == 0)
        {
            carrysteps = actionParam.Get<int>("CarrySteps");
        }
        else if (execute == 2)
        {
            writer.writeString("Item", actionParam.Get<string>("Item"));
            writer.writeInt32("Num", actionParam.Get<int>("Num"));
        }
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        actionResult["Execute"] = execute;
        actionResult["Scene"] = scene;
        // Only execute 0 reads a response body. For other values the result holds just Execute and
        // Scene.
        if (execute == 0)
        {
            int plotnum = reader.getInt();
            ActionResult[] SearchPlotList = new ActionResult[plotnum];
            reader.recordBegin();
            for (int i = 0; i < plotnum; i++)
            {
                ActionResult us = new ActionResult();

                us["ID"] = reader.getInt();
                us["Class"] = reader.getInt();
                us["PlotIcon"] = reader.readString();
                us["IconName"] = reader.readString();
                us["PlotDetail"] = reader.readString();
                us["btnLeftType"] = reader.getInt();
                // Class 1 records carry two extra ints, PrePlotID after btnLeftType and NextPlotID
                // after btnRightType, so the read order depends on Class.
                if (us.Get<int>("Class") == 1)
                    us["PrePlotID"] = reader.getInt();
                us["btnRightType"] = reader.getInt();
                if (us.Get<int>("Class") == 1)
                    us["NextPlotID"] = reader.getInt();
                us["BattleMode"] = reader.getInt();
                us["Num"] = reader.getInt();
                us["Level"] = reader.getInt();
                SearchPlotList[i] = us;
            }
            reader.recordEnd();
            actionResult["SearchPlotList"] = SearchPlotList;
            actionResult["CarrySteps"] = carrysteps;
            Role.Instance.SearchInfos = new List<Role.SearchInfoData>();
            for (int i = 0; i < plotnum; i++)
            {
                Role.SearchInfoData data;
                data = new Role.SearchInfoData();
                // SearchInfoID is the event's position in the received list, taken before sorting
                // changes the order.
                data.SearchInfoID = i;
                data.ID = SearchPlotList[i].Get<int>("ID");
                data.Class = SearchPlotList[i].Get<int>("Class");
                // PlotIcon is split at its first colon into a folder and an icon name, so
                // "item:sword" gives folder "item" and icon "sword". The string must contain a
                // colon: otherwise IndexOf returns -1 and Substring throws.
                int index = SearchPlotList[i].Get<string>("PlotIcon").IndexOf(":");
                string folder = SearchPlotList[i].Get<string>("PlotIcon").Substring(0, index);
                string Icon = SearchPlotList[i].Get<string>("PlotIcon").Substring(index + 1, SearchPlotList[i].Get<string>("PlotIcon").Length - folder.Length - 1);
                // Only the folder "item" selects the item atlas; any other folder uses the
                // character atlas.
                if (folder.Equals("item"))
                {
                    data.SearchInfoIconAtlas = Resources.Load<UIAtlas>("Atlases/ItemAtlas");
                }
                else
                {
                    data.SearchInfoIconAtlas = Resources.Load<UIAtlas>("Atlases/characUI");
                }
                // An empty icon part, as in "item:", replaces the atlas, icon and name with fixed
                // defaults.
                if (Icon == string.Empty)
                {
                    data.SearchInfoIconAtlas = Resources.Load<UIAtlas>("Atlases/characUI");
                    data.SearchInfoIcon = "Jeffrey";
                    data.SearchInfoName = "杰弗里";
                }
                else
                {
                    data.SearchInfoIcon = Icon;
                    data.SearchInfoName = SearchPlotList[i].Get<string>("IconName");
                }

                int start, end;
                string lb= string.Empty;
                string btnLeftFun = string.Empty;
                string btnRightFun = string.Empty;
                // PlotDetail is split at the first 《 and the first 》, so "Open it?《Yes》No" gives
                // label "Open it?", left text "Yes" and right text "No". Both marks must be
                // present with 《 first, or Substring throws.
                start = SearchPlotList[i].Get<string>("PlotDetail").IndexOf("《");
                end = SearchPlotList[i].Get<string>("PlotDetail").IndexOf("》");
                lb = SearchPlotList[i].Get<string>("PlotDetail").Substring(0, start);
                btnLeftFun = SearchPlotList[i].Get<string>("PlotDetail").Substring(start + 1, end - start - 1);
                btnRightFun = SearchPlotList[i].Get<string>("PlotDetail").Substring(end + 1, SearchPlotList[i].Get<string>("PlotDetail").Length - end - 1);

                data.SearchInfoLb = lb;
                data.btnLeft = new Role.SearchButtonFunc();
                data.btnLeft.type = SearchPlotList[i].Get<int>("btnLeftType");
                data.btnLeft.lb = btnLeftFun;
                // Classes below 3 cost (Class + 1) * 10: Class 0 costs 10, 1 costs 20 and 2 costs
                // 30. Class 3 and up costs 10. Only Class 1 sets a target plot id.
                if (data.Class < 3)
                {
                    data.btnLeft.cost = (data.Class + 1) * 10;
                    if (data.Class == 1)
                    {
                        data.btnLeft.plotid = SearchPlotList[i].Get<int>("PrePlotID");
                    }
                }
                else
                {
                    data.btnLeft.cost = 10;
                }
                data.btnRight = new Role.SearchButtonFunc();
                data.btnRight.type = SearchPlotList[i].Get<int>("btnRightType");
                data.btnRight.lb = btnRightFun;
                if(data.Class <3)
                {
                    data.btnRight.cost = (data.Class + 1) * 10;
                    if (data.Class == 1)
                    {
                        data.btnRight.plotid = SearchPlotList[i].Get<int>("NextPlotID");
                    }
                }
                else
                {
                    data.btnRight.cost = 10;
                }

                data.Mode = SearchPlotList[i].Get<int>("BattleMode");
                data.Num = SearchPlotList[i].Get<int>("Num");
                data.Level = SearchPlotList[i].Get<int>("Level");
                Role.Instance.SearchInfos.Add(data);
            }
            // The sort changes and returns the same list object, so this assignment keeps that
            // list.
            Role.Instance.SearchInfos = SortSearchInfo(Role.Instance.SearchInfos);
        }

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

    /// <summary>
    /// Reorders the list in place and refills Role.Instance.SearchInfos_son, discarding whatever it
    /// held before.
    /// </summary>
    List<Role.SearchInfoData> SortSearchInfo(List<Role.SearchInfoData> SInfo)
    {
        // OSInfo refers to the same list as SInfo. No copy is made, so every change below also
        // changes the caller's list.
        List<Role.SearchInfoData> OSInfo = SInfo;
        Role.Instance.SearchInfos_son = new List<Role.SearchInfoData>();
        // A Class 4 event after the last Class 2 event is moved to a random place in front of it;
        // slot i then holds an event already walked past. index is -1 when there is no Class 2
        // event.
        int index = OSInfo.FindLastIndex(t => t.Class == 2);
        for (int i = 0; i < OSInfo.Count; i++)
        {
            if (OSInfo[i].Class == 4 && i > index)
            {
                Role.SearchInfoData tempdata = OSInfo[i];
                OSInfo.Remove(tempdata);
                OSInfo.Insert(NGUITools.RandomRange(0, index), tempdata);
            }
            // The prev and next targets of a Class 1 event are moved out of the main list into
            // SearchInfos_son, in pairs. A target that is not found adds null. A target taken from
            // in front of i moves the events after it back, so i steps back with them.
            else if (OSInfo[i].Class == 1)
            {
                // Targets are looked up by ID among events still in the list, so a target already
                // moved out by an earlier Class 1 event is not found here.
                Role.SearchInfoData tempdata = OSInfo.Find(t => t.ID == OSInfo[i].btnLeft.plotid);
                Role.Instance.SearchInfos_son.Add(tempdata);
                Role.SearchInfoData tempdata2 = OSInfo.Find(t => t.ID == OSInfo[i].btnRight.plotid);
                Role.Instance.SearchInfos_son.Add(tempdata2);
                int pre = OSInfo.IndexOf(tempdata), next = OSInfo.IndexOf(tempdata2);
                OSInfo.Remove(tempdata);
                OSInfo.Remove(tempdata2);
                i -= (pre >= 0 && pre < i ? 1 : 0) + (next >= 0 && next < i && next != pre ? 1 : 0);
            }
        }
        return OSInfo;
    }
}

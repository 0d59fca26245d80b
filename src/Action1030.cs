/*
 * Fetches the story lines for one class and chapter, and decodes them into an ActionResult holding
 * the line count and one record per line. Nothing is copied into Role.Instance, so the lines are
 * available only through GetResponseData.
 */
using System;
using UnityEngine;

/// <summary>
/// 获取剧情信息返回
/// </summary>
public class Action1030 : BaseAction {

    private ActionResult actionResult = null;
    public Action1030() : base(1030)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Both values are read from actionParam with Get<int> and written as 32-bit integers.
        writer.writeInt32("Class",actionParam.Get<int>("Class"));
        writer.writeInt32("Chapter", actionParam.Get<int>("Chapter"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        // The count is stored as StoryNum and also sizes the array, so a count of 0 gives an empty
        // StoryInfos.
        int storynum = reader.getInt();
        actionResult["StoryNum"] = storynum;
        ActionResult[] StoryInfos = new ActionResult[storynum];
        reader.recordBegin();
        for (int i = 0; i < storynum; i++)
        {
            ActionResult us = new ActionResult();

            us["ID"] = reader.getInt();
            us["Class"] = reader.getInt();
            us["Chapter"] = reader.getInt();
            us["SceneName"] = reader.readString();
            us["ChaIcon"] = reader.readString();
            us["ChaName"] = reader.readString();
            us["ChaPosition"] = reader.getInt();
            us["Text"] = reader.readString();
            // NextID is kept as read; the lines are not linked or reordered here.
            us["NextID"] = reader.getInt();
            StoryInfos[i] = us;
        }
        reader.recordEnd();
        actionResult["StoryInfos"] = StoryInfos;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

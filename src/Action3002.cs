/*
 * Sends a Request string and reads a count of events. Each event has an id, name, detail, target
 * name and a counted list of reward strings. Every event goes into the Events array of the result,
 * but only those whose EventID is not yet in Role.Instance.Events are added there.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
// 事件返回: the events now on the map; new ones are added to Role.Events.
public class Action3002 : BaseAction {

    private ActionResult actionResult = null;
    public Action3002() : base(3002)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Request", actionParam.Get<string>("Request"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        int eventnum = reader.getInt();
        ActionResult[] Events = new ActionResult[eventnum];
        reader.recordBegin();
        for (int i = 0; i < eventnum; i++)
        {
            ActionResult ev = new ActionResult();
            ev["EventID"] = reader.getInt();
            ev["EventName"] = reader.readString();
            ev["EventDetail"] = reader.readString();
            ev["EventTargetName"] = reader.readString();
            // Each event carries its own reward count, read right after the target name; 0 gives
            // an empty list.
            int rewardnum = reader.getInt();
            List<string> rewards = new List<string>();
            for (int j = 0; j < rewardnum; j++)
                rewards.Add(reader.readString());
            // The same list object is stored here and in the new EventData, so a change through
            // one shows in the other.
            ev["EventReward"] = rewards;
            Events[i] = ev;
            // Events already known stay as they are, since accepted event tasks refer to them.
            if (!Role.Instance.Events.Exists(e => e.EventID == ev.Get<int>("EventID")))
            {
                // For example, if Role.Events holds id 7 and the reply lists 7 and 8, both go into
                // the result but only 8 is added. A repeated id within one reply is added once,
                // because the check sees the list as it grows.
                Role.Instance.Events.Add(new Role.EventData
                {
                    EventID = ev.Get<int>("EventID"),
                    EventName = ev.Get<string>("EventName"),
                    EventDetail = ev.Get<string>("EventDetail"),
                    EventTargetName = ev.Get<string>("EventTargetName"),
                    EventReward = rewards
                });
            }
        }
        reader.recordEnd();
        actionResult["Events"] = Events;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

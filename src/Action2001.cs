using System;
using UnityEngine;
// 创建敌人返回: the enemies of the fight about to start.
public class Action2001 : BaseAction {

    private ActionResult actionResult = null;
    public Action2001() : base(2001)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // EnemyName names the enemy wanted (the search event's icon); empty lets the server pick
        // from the scene.
        writer.writeInt32("SceneID", actionParam.Get<int>("SceneID"));
        writer.writeInt32("MatchType", actionParam.Get<int>("MatchType"));
        writer.writeInt32("EnemyNum", actionParam.Get<int>("EnemyNum"));
        writer.writeString("EnemyName", actionParam.Get<string>("EnemyName"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }
        actionResult = new ActionResult();
        int enemynum = reader.getInt();
        actionResult["EnemyNum"] = enemynum;
        ActionResult[] Enemys = new ActionResult[enemynum];
        reader.recordBegin();
        for (int i = 0; i < enemynum; i++)
        {
            ActionResult en = new ActionResult();
            en["ID"] = reader.getInt();
            en["Name"] = reader.readString();
            en["Icon"] = reader.readString();
            en["Type"] = reader.getInt();
            en["Attack"] = reader.getInt();
            en["Defence"] = reader.getInt();
            en["Speed"] = reader.getInt();
            Enemys[i] = en;
        }
        reader.recordEnd();
        actionResult["Enemys"] = Enemys;
        // -1 keeps the match id and type of the fight before.
        actionResult["MatchType"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

/*
 * Requests the logged-in role's data with no parameters and reads it in three passes: four ints,
 * four strings, then 23 more ints, each stored in actionResult under its name. The values are then
 * copied onto the Role singleton, the main task step goes to TaskInfor, and GameSetting.FirstStart
 * is set from that step.
 */
using System;
using UnityEngine;
// 角色信息返回: the logged-in role's own data, into Role and TaskInfor.
public class Action1008 : BaseAction {

    private ActionResult actionResult = null;
    public Action1008() : base(1008)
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
        // The reply has no keys, so the order of each array is the order of the fields on the
        // wire; moving a name reads another field's value into it, and a name added here without
        // the server shifts every later field.
        string[] ints = { "RoleID", "UserID", "Gold", "LvNum" };
        string[] strings = { "RoleName", "HeadImg", "Job", "Rank" };
        string[] stats = { "LifeMaxNum", "EnergyMaxNum", "Str", "Dex", "Bod", "Vit", "Wil", "Luc",
            "XiuAddHP", "XiuAddMP", "XiuAddStr", "XiuAddDex", "XiuAddBod", "XiuAddVit", "XiuAddWil", "XiuAddLuc",
            "LevelProcess", "LevelCompleteProcess", "Skill1", "Skill2", "Skill3", "Skill4", "MainTaskProcess" };
        // The loops must run ints, strings, stats in this order, because the string block sits
        // between the two int blocks.
        foreach (string k in ints) actionResult[k] = reader.getInt();
        foreach (string k in strings) actionResult[k] = reader.readString();
        foreach (string k in stats) actionResult[k] = reader.getInt();

        // Each Get key below must match a name in the arrays above; Role is filled only after the
        // whole reply has been read.
        Role r = Role.Instance;
        r.RoleID = actionResult.Get<int>("RoleID");
        r.UserID = actionResult.Get<int>("UserID");
        r.Gold = actionResult.Get<int>("Gold");
        r.LvNum = actionResult.Get<int>("LvNum");
        r.RoleName = actionResult.Get<string>("RoleName");
        r.HeadImg = actionResult.Get<string>("HeadImg");
        r.Job = actionResult.Get<string>("Job");
        r.Rank = actionResult.Get<string>("Rank");
        r.LifeMaxNum = actionResult.Get<int>("LifeMaxNum");
        r.EnergyMaxNum = actionResult.Get<int>("EnergyMaxNum");
        r.Str = actionResult.Get<int>("Str");
        r.Dex = actionResult.Get<int>("Dex");
        r.Bod = actionResult.Get<int>("Bod");
        r.Vit = actionResult.Get<int>("Vit");
        r.Wil = actionResult.Get<int>("Wil");
        r.Luc = actionResult.Get<int>("Luc");
        r.XiuAddHP = actionResult.Get<int>("XiuAddHP");
        r.XiuAddMP = actionResult.Get<int>("XiuAddMP");
        r.XiuAddStr = actionResult.Get<int>("XiuAddStr");
        r.XiuAddDex = actionResult.Get<int>("XiuAddDex");
        r.XiuAddBod = actionResult.Get<int>("XiuAddBod");
        r.XiuAddVit = actionResult.Get<int>("XiuAddVit");
        r.XiuAddWil = actionResult.Get<int>("XiuAddWil");
        r.XiuAddLuc = actionResult.Get<int>("XiuAddLuc");
        r.LevelProcess = actionResult.Get<int>("LevelProcess");
        r.LevelCompleteProcess = actionResult.Get<int>("LevelCompleteProcess");
        r.Skill1 = actionResult.Get<int>("Skill1");
        r.Skill2 = actionResult.Get<int>("Skill2");
        r.Skill3 = actionResult.Get<int>("Skill3");
        r.Skill4 = actionResult.Get<int>("Skill4");
        // A new login starts a new task list from the role's main task step.
        TaskInfor.Instance.MainTaskProcess = actionResult.Get<int>("MainTaskProcess");
        // Dropping the old list here means no tasks from an earlier login stay attached to the new
        // role.
        TaskInfor.Instance.Tasks = null;
        // FirstStart is true only for a main task step of 0; for example 0 gives true and 3 gives
        // false.
        BriroFen.GameSetting.Instance.FirstStart = TaskInfor.Instance.MainTaskProcess == 0;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

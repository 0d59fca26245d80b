using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BriroFen;

// The player's tasks. Types: 0 main tasks (a chain by NextTaskID, MainTaskProcess is the current
// one), 1 tasks given by other players, 2 event tasks (made from Role.Events).
public class TaskInfor
{
    private static TaskInfor instance;
    public static TaskInfor Instance { get { if (instance == null) instance = new TaskInfor(); return instance; } }

    public struct PlayerTaskData
    {
        public string PlayerName;
        public int TaskID;
    }

    public class TaskTarget
    {
        public string TargetName;
        public int CurNum, NeedNum;
    }

    public class TaskData : IComparable<TaskData>
    {
        public int TaskType, TaskID, NextTaskID = -1;
        public string TaskName = "", TaskDetail = "", TaskShow = "";
        public List<string> TaskReward = new List<string>();
        public List<TaskTarget> TaskTargets = new List<TaskTarget>();
        public bool TaskComplete;

        public int CompareTo(TaskData other)
        {
            return TaskType != other.TaskType ? TaskType.CompareTo(other.TaskType) : TaskID.CompareTo(other.TaskID);
        }
    }

    // Null until the train window first lists the tasks.
    public List<TaskData> Tasks;
    public List<PlayerTaskData> PlayerTasks = new List<PlayerTaskData>();
    public int MainTaskProcess;
    public float MainTaskNowProcess;

    // The task table. Main tasks 0-5 are the steps that the windows check with CheckTask(0, id).
    private static readonly TaskData[] table =
    {
        Row(0, 0, 1, "整装待发", "在队员界面为英雄装备一把武器", "金币x100"),
        Row(0, 1, 2, "森林中的邂逅1", "在营地准备探索，前往森林调查", "金币x100"),
        Row(0, 2, 3, "森林中的邂逅2", "完成一次调查", "金币x200"),
        Row(0, 3, 4, "森林中的邂逅3", "前往村庄", "金币x200"),
        Row(0, 4, 5, "初次训练", "在村庄的训练所训练一次本能", "金币x300"),
        Row(0, 5, -1, "技能连携", "为技能设置一个连携技能", "金币x300"),
        Row(1, 1, -1, "木料危机", "帮村民砍下3份木料", "步数x1000", "木料", 3, "获取木料0/3"),
    };

    private static TaskData Row(int type, int id, int next, string name, string detail, string reward, string target = null, int need = 0, string show = null)
    {
        TaskData t = new TaskData { TaskType = type, TaskID = id, NextTaskID = next, TaskName = name, TaskDetail = detail, TaskShow = show ?? detail };
        t.TaskReward.Add(reward);
        if (target != null) t.TaskTargets.Add(new TaskTarget { TargetName = target, NeedNum = need });
        return t;
    }

    // A new, not yet started copy of task (type, id); an unknown task gives an empty one.
    public TaskData SetTask(int type, int id)
    {
        TaskData t = new TaskData { TaskType = type, TaskID = id };
        if (type == 2)
        {
            Role.EventData e = Role.Instance.Events.Find(r => r.EventID == id);
            if (e != null)
            {
                t.TaskName = e.EventName;
                t.TaskDetail = t.TaskShow = e.EventDetail;
                t.TaskReward.AddRange(e.EventReward);
                t.TaskTargets.Add(new TaskTarget { TargetName = e.EventTargetName, NeedNum = 1 });
            }
            return t;
        }
        TaskData p = Array.Find(table, r => r.TaskType == type && r.TaskID == id);
        if (p == null) return t;
        t.NextTaskID = p.NextTaskID; t.TaskName = p.TaskName; t.TaskDetail = p.TaskDetail; t.TaskShow = p.TaskShow;
        t.TaskReward.AddRange(p.TaskReward);
        foreach (TaskTarget g in p.TaskTargets) t.TaskTargets.Add(new TaskTarget { TargetName = g.TargetName, NeedNum = g.NeedNum });
        return t;
    }

    // Takes main task id as the current one (past the end of the chain there is none to take).
    public void MainTaskAccept(int id)
    {
        MainTaskProcess = id;
        if (Array.Exists(table, r => r.TaskType == 0 && r.TaskID == id))
            Tasks.Add(SetTask(0, id));
    }

    // After delay seconds (while the finished task's tip shows) takes the next task, tells the
    // server the new main task step, shows the new task tip and refreshes the task list.
    public void NextTaskAccept(int type, int id, float delay)
    {
        GameMonoHelper.GetInstance().StartCoroutine(AcceptLater(type, id, delay));
    }

    private IEnumerator AcceptLater(int type, int id, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (type == 0)
        {
            MainTaskAccept(id);
            ActionParam param = new ActionParam();
            param["MainTaskID"] = id.ToString();
            param["ExecuteID"] = "0";
            param["Process"] = "0";
            Net.Instance.Send(1024, null, param, false);
        }
        else
            Tasks.Add(SetTask(type, id));
        TaskData t = Tasks.Find(r => r.TaskType == type && r.TaskID == id);
        if (t == null) yield break;
        new ShowTip().showtiptask(t.TaskName, false, 0);
        UITrain train = UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train);
        if (train != null)
        {
            train.UpdateTask();
            train.ShowNewTaskSignal();
        }
    }

    // Reports a task's progress (the share of its targets reached) to the server.
    public void TaskProcessUpdate(TaskData td)
    {
        int cur = 0, need = 0;
        foreach (TaskTarget g in td.TaskTargets) { cur += Math.Min(g.CurNum, g.NeedNum); need += g.NeedNum; }
        ActionParam param = new ActionParam();
        param["TaskType"] = td.TaskType;
        param["TaskID"] = td.TaskID;
        param["ExecuteID"] = td.TaskComplete ? 1 : 0;
        param["Process"] = (need == 0 ? 1f : (float)cur / need).ToString(System.Globalization.CultureInfo.InvariantCulture);
        Net.Instance.Send(1023, null, param, false);
    }
}

/*
 * Sends an ability training request for one hero. When the server reports success, it writes the
 * returned level, type and progress into that hero's matching ability entry, then recomputes the
 * hero's attack, defence and speed totals. The hero id is kept from SendParameter for
 * DecodePackage, so the same instance must send before it decodes.
 */
using System;
using UnityEngine;

/// <summary>
/// 升级本能返回
/// </summary>
public class Action1019 : BaseAction {

    private ActionResult actionResult = null;
    private int heroid;
    public Action1019() : base(1019)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        heroid = Convert.ToInt32(actionParam.Get<string>("HeroID"));
        writer.writeInt32("HeroID", heroid);
        // TrainID and CostGold come in as strings and are parsed with Convert.ToInt32.
        writer.writeInt32("TrainID", Convert.ToInt32(actionParam.Get<string>("TrainID")));
        // TrainBUFF is sent as a float, so a fractional value in the parameter keeps its fraction.
        writer.writeFloat("TrainBUFF", Convert.ToSingle(actionParam.Get<string>("TrainBUFF")));
        writer.writeInt32("CostGold",Convert.ToInt32(actionParam.Get<string>("CostGold")));
    }

    protected override void DecodePackage(NetReader reader)
    {
        if (!reader.Success)
        {
            Debug.LogError(string.Format("Action {0} error {1}-{2}", reader.ActionId, reader.StatusCode, reader.Description));
            return;
        }

        actionResult = new ActionResult();
        actionResult["Result"] = reader.getInt();
        // A result of -1 means no ability fields follow. Any other value, including 0, is followed
        // by id, level, type and progress.
        if (actionResult.Get<int>("Result") != -1)
        {
            actionResult["AbilityID"] = reader.getInt();
            actionResult["AbilityLv"] = reader.getInt();
            actionResult["AbilityType"] = reader.getInt();
            actionResult["AbilityUpProcess"] = reader.getFloat();
            int abilityid = actionResult.Get<int>("AbilityID");
            for (int i = 0; i < Role.Instance.Heros.Length; i++)
            {
                if (Role.Instance.Heros[i].HeroID == heroid)
                {
                    // The entry is looked up by AbilityID three times. The hero must already hold
                    // an entry with that id, as built when the hero list is loaded; otherwise Find
                    // gives null and the assignment throws.
                    Role.Instance.Heros[i].AbilityInfo.Find(t => t.Abilityid == abilityid).Abilitylv = actionResult.Get<int>("AbilityLv");
                    Role.Instance.Heros[i].AbilityInfo.Find(t => t.Abilityid == abilityid).Abilitytype = actionResult.Get<int>("AbilityType");
                    Role.Instance.Heros[i].AbilityInfo.Find(t => t.Abilityid == abilityid).AbilityUpProcess = actionResult.Get<float>("AbilityUpProcess");
                    // Totals are reset, then summed again from the first nine entries by the same
                    // type rule as the hero load. For example, levels 4 and 1 of type 2 give Speed
                    // 5. AbilityInfo must hold at least nine entries.
                    Role.Instance.Heros[i].Attack = 0;
                    Role.Instance.Heros[i].Defence = 0;
                    Role.Instance.Heros[i].Speed = 0;
                    for (int j = 0; j < 9; j++)
                    {
                        if (Role.Instance.Heros[i].AbilityInfo[j].Abilitytype == 0)
                            Role.Instance.Heros[i].Attack += Role.Instance.Heros[i].AbilityInfo[j].Abilitylv;
                        else if (Role.Instance.Heros[i].AbilityInfo[j].Abilitytype == 1)
                            Role.Instance.Heros[i].Defence += Role.Instance.Heros[i].AbilityInfo[j].Abilitylv;
                        else if (Role.Instance.Heros[i].AbilityInfo[j].Abilitytype == 2)
                            Role.Instance.Heros[i].Speed += Role.Instance.Heros[i].AbilityInfo[j].Abilitylv;
                    }
                }
            }
             
        }
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

/*
 * Loads the player's heroes from the server response into Role.Instance, replacing the hero array
 * it held before. DecodePackage first reads every hero record into an ActionResult. It then copies
 * each record into Role.Instance.Heros, totalling attack, defence and speed from the nine
 * abilities and rebuilding each hero's unlocked-skill list. The request writes no fields. Unlocked
 * skills of all heroes are first collected into shared lists, so the second pass must walk the
 * heroes in the same order as the first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 获取英雄信息返回
/// </summary>
public class Action1016 : BaseAction {

    /// <summary>
    /// Stays unassigned when the response failed, so GetResponseData then returns what it held
    /// before: null for a new instance.
    /// </summary>
    private ActionResult actionResult = null;

    public Action1016() : base(1016)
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
        // Skills collects every unlock entry of every hero in read order. UnLockSkills keeps only
        // entries whose flag byte is 1, also across all heroes.
        List<int> Skills = new List<int>();
        List<int> UnLockSkills = new List<int>();
        actionResult = new ActionResult();
        
        actionResult["MatchHero1"] = reader.getInt();
        actionResult["MatchHero2"] = reader.getInt();
        // Each hero record has a fixed part with nine ability entries, then a variable-length
        // unlock list, so fields must be read in exactly this order.
        int heronum = reader.getInt();
        ActionResult[] Heros = new ActionResult[heronum];
        reader.recordBegin();
        for (int i = 0; i < heronum; i++)
        {
            ActionResult ab = new ActionResult();
            ab["HeroID"] = reader.getInt();
            ab["HeroJob"] = reader.readString();
            ab["HeroName"] = reader.readString();
            ab["HeroIcon"] = reader.readString();
            ab["Skill1ID"] = reader.getInt();
            ab["Skill2ID"] = reader.getInt();
            ab["Skill3ID"] = reader.getInt();
            for (int j = 0; j < 9; j++)
            {
                ab["AbilityID" + j] = reader.getInt();
                ab["AbilityLv" + j] = reader.getInt();
                ab["AbilityType" + j] = reader.getInt();
                ab["AbilityUpProcess" + j] = reader.getFloat();
            }
            ab["UnLockCount"] = reader.getInt();
            if (ab.Get<int>("UnLockCount") != 0)
            {
                for (int j = 0; j < ab.Get<int>("UnLockCount"); j++)
                {
                    int unlockskill = reader.getInt();
                    Skills.Add(unlockskill);
                    // The flag byte is read for every entry, so the stream stays aligned for the
                    // next field whatever its value.
                    if (reader.getByte() == 1)
                        UnLockSkills.Add(unlockskill);
                }
            }
            Heros[i] = ab;
        }
        reader.recordEnd();
        actionResult["Heros"] = Heros;
        Role.Instance.Heros = new Role.HeroData[heronum];
        // skilloffset marks where the current hero's entries start in Skills. With unlock counts 2
        // and 3, hero 0 takes Skills[0..1] and hero 1 takes Skills[2..4].
        int skilloffset = 0;
        for (int j = 0; j < heronum; j++)
        {
            Role.Instance.Heros[j].HeroID = Heros[j].Get<int>("HeroID");
            Role.Instance.Heros[j].HeroJob = Heros[j].Get<string>("HeroJob");
            Role.Instance.Heros[j].HeroName = Heros[j].Get<string>("HeroName");
            Role.Instance.Heros[j].HeroIcon = Heros[j].Get<string>("HeroIcon");
            Role.Instance.Heros[j].Skill1ID = Heros[j].Get<int>("Skill1ID");
            Role.Instance.Heros[j].Skill2ID = Heros[j].Get<int>("Skill2ID");
            Role.Instance.Heros[j].Skill3ID = Heros[j].Get<int>("Skill3ID");
            Role.Instance.Heros[j].AbilityInfo = new List<Role.HeroAbilityData>();

            for (int k = 0; k < 9; k++)
            {
                Role.Instance.Heros[j].AbilityInfo.Add(new Role.HeroAbilityData
                {
                    Abilityid = Heros[j].Get<int>("AbilityID"+k),
                    Abilitylv = Heros[j].Get<int>("AbilityLv"+k),
                    Abilitytype = Heros[j].Get<int>("AbilityType"+k),
                    AbilityUpProcess = Heros[j].Get<float>("AbilityUpProcess"+k)
                });
                // Ability levels are summed by type: 0 into Attack, 1 into Defence, 2 into Speed,
                // and other types into none. Levels 2 and 3 of type 0 with level 4 of type 1 give
                // Attack 5 and Defence 4.
                if (Heros[j].Get<int>("AbilityType" + k) == 0)
                    Role.Instance.Heros[j].Attack += Heros[j].Get<int>("AbilityLv" + k);
                else if (Heros[j].Get<int>("AbilityType" + k) == 1)
                    Role.Instance.Heros[j].Defence += Heros[j].Get<int>("AbilityLv" + k);
                else if (Heros[j].Get<int>("AbilityType" + k) == 2)
                    Role.Instance.Heros[j].Speed += Heros[j].Get<int>("AbilityLv" + k);
            }
            int unlockskillnum = Heros[j].Get<int>("UnLockCount");
            Role.Instance.Heros[j].UnLockSkill = new List<int>();
            if (unlockskillnum > 0)
            {
                for (int k = 0; k < unlockskillnum; k++)
                {
                    Role.Instance.Heros[j].UnLockSkill.Add(Skills[skilloffset + k]);
                }
                skilloffset += unlockskillnum;
                // UnLockSkills spans all heroes. The three combo slots therefore take the first
                // three flagged skills across every hero, and get the same values each time a hero
                // with unlocked skills is reached. A slot with no flagged skill gets 0. If no hero
                // has unlocked skills, the slots are left unchanged.
                if (UnLockSkills.Count > 0)
                    Role.Instance.ComboSkill1 = UnLockSkills[0];
                else
                    Role.Instance.ComboSkill1 = 0;
                if (UnLockSkills.Count > 1)
                    Role.Instance.ComboSkill2 = UnLockSkills[1];
                else
                    Role.Instance.ComboSkill2 = 0;
                if (UnLockSkills.Count > 2)
                    Role.Instance.ComboSkill3 = UnLockSkills[2];
                else
                    Role.Instance.ComboSkill3 = 0;
            }

        }
        Role.Instance.MatchHero1 = actionResult.Get<int>("MatchHero1");
        Role.Instance.MatchHero2 = actionResult.Get<int>("MatchHero2");
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

/*
 * Keeps one shared player object, created on first read of Instance, whose fields network code
 * writes and windows read, along with the hero, ability, skill, search, friend, story, item and
 * event record types that those lists hold. Three lookups read fixed or loaded tables:
 * GetSceneNameByID maps a scene id to its name, SearchItem turns a key's numeric suffix into a
 * search item, and AbilityDetail builds an ability's effect text from its name and level.
 * AbilityDetail searches the Abilitys list, so it gives an ability's specific text only once that
 * list has been filled.
 */
using System.Collections.Generic;
using UnityEngine;

// The logged-in player's data: filled by the network actions, read by the windows.
public class Role
{
    private static Role instance;
    /// <summary>
    /// Created on the first read, so every caller gets the same object and no setup call is needed.
    /// </summary>
    public static Role Instance { get { if (instance == null) instance = new Role(); return instance; } }

    /// <summary>
    /// A struct: an element read out of Heros or TrainHeros is a copy, so changes stick only when
    /// written through the array index, as in Heros[i].Attack = v.
    /// </summary>
    public struct HeroData
    {
        public int HeroID;
        public string HeroJob, HeroName, HeroIcon;
        public int Skill1ID, Skill2ID, Skill3ID;
        public List<HeroAbilityData> AbilityInfo;
        public int Attack, Defence, Speed;
        public List<int> UnLockSkill;
        /// <summary>
        /// Also a struct, so the hero keeps its own copy of the weapon's values; later edits to an
        /// entry in Weapons do not reach it.
        /// </summary>
        public Equipment.EquipmentData weapon;
        // Fight bonuses worked out from the abilities when a fight starts (MatchHeroInfo).
        public float DamageUp, IgnoreDefence, InjuryDown, RecoverPerRound, ActionCostReduce;
        public int ActionAdd;
    }

    public class HeroAbilityData
    {
        public int Abilityid, Abilitylv, Abilitytype;
        public float AbilityUpProcess;
    }

    public class AbilityData
    {
        public int AbilityID, AbilityType;
        public string AbilityJob, AbilityName, AbilityIcon;
        public string Lv1, Lv2, Lv3, Lv4, Lv5;
    }

    public class SkillData
    {
        public int SkillID, SkillIcon, ComboType, Combo1, Combo2, MPcost;
        public string SkillName, SkillDescrib;
        public SkillData(int id, string name, int cost, int comboType, int combo1, int combo2, string describ)
        {
            // The icon number is always the skill id, so icon assets are keyed by skill id.
            SkillID = id; SkillIcon = id; SkillName = name; MPcost = cost; ComboType = comboType;
            Combo1 = combo1; Combo2 = combo2; SkillDescrib = describ;
        }
    }

    public class SearchButtonFunc
    {
        public int type, cost, plotid;
        public string lb;
    }

    public class SearchInfoData
    {
        public int SearchInfoID, ID, Class, Mode, Num, Level;
        public UIAtlas SearchInfoIconAtlas;
        public string SearchInfoIcon, SearchInfoName, SearchInfoLb;
        public SearchButtonFunc btnLeft, btnRight;
    }

    public class ChatText
    {
        public bool IsSelf;
        public string Text;
    }

    public class FriendData
    {
        public int UserID, NewMessageNum;
        public string RoleName, RoleIcon;
        /// <summary>
        /// Not created here; whoever builds a FriendData sets this list before adding chat lines.
        /// </summary>
        public List<ChatText> ChatTexts;
    }

    public class StoryData
    {
        public int ID, Class, Chapter, ChaPosition, NextID;
        public string SceneName, ChaIcon, ChaName, Text;
    }

    public class ItemData
    {
        public string ItemName, ItemType, ItemDescrib, ItemImg;
        public int Num, ItemPrice;
    }

    public class EventData
    {
        public int EventID;
        public string EventName, EventDetail, EventTargetName;
        public List<string> EventReward;
    }

    public int RoleID, UserID, Gold, LvNum;
    public string RoleName = "", HeadImg = "", Job = "", Rank = "";
    public int LifeMaxNum, EnergyMaxNum, XiuAddHP, XiuAddMP;
    public int Str, Dex, Bod, Vit, Wil, Luc;
    public int XiuAddStr, XiuAddDex, XiuAddBod, XiuAddVit, XiuAddWil, XiuAddLuc;
    public int curSceneID, LevelProcess, LevelCompleteProcess;
    // -1: no hero in that team slot, no skill in that equipped slot.
    public int MatchHero1 = -1, MatchHero2 = -1;
    public int Skill1 = -1, Skill2 = -1, Skill3 = -1, Skill4 = -1;
    public int ComboSkill1, ComboSkill2, ComboSkill3;
    /// <summary>
    /// Starts as an empty array, not null, so loops over the heroes before any arrive just run zero
    /// times.
    /// </summary>
    public HeroData[] Heros = new HeroData[0];
    public HeroData[] TrainHeros = { new HeroData { HeroID = -1 }, new HeroData { HeroID = -1 } };
    public List<Equipment.EquipmentData> Weapons = new List<Equipment.EquipmentData>();
    public List<AbilityData> Abilitys = new List<AbilityData>();
    public List<SearchInfoData> SearchInfos = new List<SearchInfoData>(), SearchInfos_son = new List<SearchInfoData>();
    public List<FriendData> Friends = new List<FriendData>(), InviteFriends = new List<FriendData>();
    public List<StoryData> StoryDatas = new List<StoryData>();
    public List<ItemData> Items = new List<ItemData>();
    public List<EventData> Events = new List<EventData>();
    public List<string> Broadcast = new List<string>();

    // The skill table, indexed by skill id. Skills 1, 2 and 3 each have two combo skills
    // (Combo1/Combo2) that change how the base skill works in a fight; ComboType 1 shows "=2",
    // 2 shows "=2+".
    public SkillData[] Skills =
    {
        new SkillData(0, "攻击", 20, 0, 0, 0, "对目标造成一次普通攻击"),
        new SkillData(1, "重击", 40, 0, 4, 5, "以武器攻击力对目标造成伤害@附加蓄力伤害"),
        new SkillData(2, "蓄力", 20, 0, 6, 7, "积蓄力量@下次攻击附加武器攻击力20%的伤害"),
        new SkillData(3, "格挡", 15, 0, 8, 9, "蓄力期间受到的伤害减半"),
        new SkillData(4, "顺势斩", 40, 1, 0, 0, "重击后有20%几率追加一次80%伤害的斩击"),
        new SkillData(5, "破甲", 40, 2, 0, 0, "重击伤害提高20%"),
        new SkillData(6, "强效蓄力", 20, 1, 0, 0, "蓄力有20%几率积蓄30%的伤害"),
        new SkillData(7, "持续蓄力", 20, 2, 0, 0, "蓄力有20%几率使蓄力上限提高到1.5倍"),
        new SkillData(8, "招架反击", 15, 1, 0, 0, "格挡期间受到攻击时进行反击"),
        new SkillData(9, "狂暴攻击", 15, 2, 0, 0, "格挡时间延长"),
        new SkillData(10, "横扫", 50, 0, 0, 0, "以武器攻击力对目标造成伤害"),
        new SkillData(11, "旋风斩", 50, 0, 0, 0, "以武器攻击力对所有敌人造成伤害"),
        new SkillData(12, "闪避", 15, 0, 0, 0, "蓄力期间闪避敌人的攻击"),
    };

    private static readonly string[] sceneNames = { "营地", "森林", "湖泊", "沙漠" };

    public string GetSceneNameByID(int id)
    {
        // Ids 0 to 3 index the table; any other id, negative or 4 and up, gives the unknown-area
        // text instead of throwing.
        return id >= 0 && id < sceneNames.Length ? sceneNames[id] : "未知区域";
    }

    // Items that can be carried on a search; the price is paid in steps.
    private static readonly ItemData[] searchItems =
    {
        new ItemData { ItemName = "小药草", ItemType = "药品", ItemImg = "herb1", ItemPrice = 100, ItemDescrib = "恢复少量生命" },
        new ItemData { ItemName = "药草", ItemType = "药品", ItemImg = "herb2", ItemPrice = 200, ItemDescrib = "恢复生命" },
        new ItemData { ItemName = "上级药草", ItemType = "药品", ItemImg = "herb3", ItemPrice = 300, ItemDescrib = "恢复大量生命" },
    };

    public ItemData SearchItem(string key)
    {
        // The number after the last underscore is a 1-based item number: "herb_2" gives n = 2 and
        // returns searchItems[1]. With no underscore, LastIndexOf gives -1, so the whole key is
        // parsed.
        int n = int.Parse(key.Substring(key.LastIndexOf('_') + 1));
        // A key that is not a number makes int.Parse throw, and n outside 1 to 3 makes the array
        // index throw.
        return searchItems[n - 1];
    }

    // What one level of each ability does in a fight (see MatchHeroInfo), by ability id.
    public string AbilityDetail(string name, int lv)
    {
        // The first ability with that name wins. If the name is unknown, id stays 0 and the text
        // falls to the default case.
        AbilityData a = Abilitys.Find(r => r.AbilityName == name);
        int id = a == null ? 0 : a.AbilityID;
        // The text scales with the level. For example, ability id 1 at level 3 gives 2 * 3 = 6
        // percent, and id 7 at level 2 gives 5 * 2 = 10 speed. Ids without a case here, such as 3
        // and 6, use the default.
        switch (id)
        {
            case 1: return "伤害提高" + 2 * lv + "%";
            case 2: return "无视敌人" + lv + "%的防御";
            case 4: return "受到的伤害降低" + 2 * lv + "%";
            case 5: return "每回合恢复" + lv + "%的生命";
            case 7: return "行动速度提高" + 5 * lv;
            case 8: return "技能消耗降低" + 5 * lv + "%";
            // The default case names the stat by AbilityType: 0 or a missing ability gives attack,
            // 1 gives defence, and any other value gives speed.
            default: return "提高英雄的" + (a == null || a.AbilityType == 0 ? "攻击" : a.AbilityType == 1 ? "防御" : "速度") + lv + "点";
        }
    }
}

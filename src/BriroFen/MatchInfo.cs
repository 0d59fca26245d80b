using System;
using System.Collections.Generic;

namespace BriroFen
{
    // The fight being prepared or fought: its enemies, intel, goal, buffs and carried items.
    public class MatchInfo
    {
        private static MatchInfo instance;
        public static MatchInfo Instance { get { if (instance == null) instance = new MatchInfo(); return instance; } }

        public struct EnemyData
        {
            public int EnemyID, EnemyType, EnemyAttack, EnemyDefence, EnemySpeed;
            public string EnemyName, EnemyIcon;
        }

        // Intel on the enemy: ids 1-3 its opening moves, 4-6 its extra skill, 7-9 its HP (UIMatching).
        public class InfoData
        {
            public int InfoID;
            public string InfoDetail;
        }

        // The goal of the fight: 1 beat every enemy, 2 beat them with HP at 30% or more (MatchAction).
        public class FinishData
        {
            public int FinishID;
            public string FinishDetail;
        }

        public class BUFFData
        {
            public int BUFFID, Cost;
            public string BUFFName, BUFFDetail, BUFFIcon;
            // Only the time of day counts: how long the buff lasts.
            public DateTime Duration;
        }

        public string MatchID, MatchName, HeroName1, HeroName2, MatchLevelInfo;
        // Text of the intel and of the goal, built as they are drawn; emptied after a won fight.
        public string MatchEnemyInfo = string.Empty, MatchFinishInfo = string.Empty;
        public int MatchType, SceneID;
        public bool MatchComplete;
        public EnemyData[] Enemy = new EnemyData[0];
        public InfoData[] Infos;
        public FinishData[] Finishs = { new FinishData { FinishID = 1, FinishDetail = finishDetails[0] } };
        public List<BUFFData> BUFFs = new List<BUFFData>();
        // Herbs carried into a fight: their level (1-3), uses left and the most that can be carried.
        public int RecoverLevel, RecoverNum, MaxRecoverNum = 3;
        // One-fight effects of search events, reset after each fight.
        public float TemporaryHP, TemporaryAtDamage;
        public int TemporaryPointnum;
        // 1: +10% damage and damage reduction in fights (set from the map side).
        public int MatchEnvironmentBUFF;
        public float EnvironmentDamage, EnvironmentDefence;

        private static readonly string[] infoDetails =
        {
            "敌人会先发起攻击", "敌人会先观察再攻击", "敌人会积蓄力量后攻击",
            "敌人会蓄力", "敌人会格挡", "敌人会观察时机",
            "敌人体格强壮", "敌人体格瘦弱", "敌人体格普通",
        };

        private static readonly string[] finishDetails = { "击败所有敌人", "击败所有敌人，且生命不低于30%" };

        // Intel entry id (1-9); an opening-move entry (1-3) starts a new intel text.
        public InfoData SetInfoDetail(int id)
        {
            InfoData info = new InfoData { InfoID = id, InfoDetail = infoDetails[id - 1] };
            MatchEnemyInfo = id <= 3 ? info.InfoDetail : MatchEnemyInfo + "\n" + info.InfoDetail;
            return info;
        }

        // Draws the goal of the next fight.
        public FinishData SetFinishDetail()
        {
            int id = UnityEngine.Random.Range(1, 3);
            MatchFinishInfo = finishDetails[id - 1];
            return new FinishData { FinishID = id, FinishDetail = MatchFinishInfo };
        }

        // Buffs bought at the camp fire, paid in steps.
        public BUFFData SetBUFFData(int id)
        {
            if (id == 1)
                return new BUFFData { BUFFID = 1, BUFFName = "烤肉", BUFFDetail = "攻击伤害+3", BUFFIcon = "buff_1", Cost = 200, Duration = new DateTime(1, 1, 1, 0, 30, 0) };
            return new BUFFData { BUFFID = 2, BUFFName = "热汤", BUFFDetail = "受到伤害-2", BUFFIcon = "buff_2", Cost = 200, Duration = new DateTime(1, 1, 1, 0, 30, 0) };
        }
    }
}

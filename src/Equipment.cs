// Weapons: the weapon table, and a weapon's values worked out from its id and level.
public class Equipment
{
    private static Equipment instance;
    public static Equipment Instance { get { if (instance == null) instance = new Equipment(); return instance; } }

    // default(EquipmentData) (WeaponID 0) means no weapon.
    public struct EquipmentData
    {
        public long WeaponID;
        public int WeaponLevel, WeaponNeedGold, WeaponEquipHeroID, WeaponOtherAttack;
        public string WeaponName, WeaponIcon;
        public int Attack, AttackG;
        public int Attri1ID, Attri2ID, Attri3ID, SpecialAttriID;
        public float Attri1ValueS, Attri1ValueG, Attri2ValueS, Attri2ValueG, Attri3ValueS, Attri3ValueG;
    }

    // Attribute ids: 1 extra damage, 2 critical rate (x1000 = per thousand), 4 HP. Special 1: special skill costs 10 less.
    // Attribute 1 is shown from level 1, attribute 2 from level 3, attribute 3 from level 7.
    private static readonly EquipmentData[] table =
    {
        new EquipmentData { WeaponID = 1, WeaponName = "铁剑", WeaponIcon = "sword_1", Attack = 10, AttackG = 2,
            Attri1ID = 1, Attri1ValueS = 2, Attri1ValueG = 1, Attri2ID = 2, Attri2ValueS = 0.02f, Attri2ValueG = 0.005f,
            Attri3ID = 4, Attri3ValueS = 10, Attri3ValueG = 5, SpecialAttriID = 1 },
        new EquipmentData { WeaponID = 2, WeaponName = "猎弓", WeaponIcon = "bow_1", Attack = 8, AttackG = 2,
            Attri1ID = 1, Attri1ValueS = 1, Attri1ValueG = 1, Attri2ID = 2, Attri2ValueS = 0.03f, Attri2ValueG = 0.005f,
            Attri3ID = 4, Attri3ValueS = 6, Attri3ValueG = 3, SpecialAttriID = 0 },
        new EquipmentData { WeaponID = 3, WeaponName = "法杖", WeaponIcon = "staff_1", Attack = 9, AttackG = 2,
            Attri1ID = 1, Attri1ValueS = 3, Attri1ValueG = 1, Attri2ID = 2, Attri2ValueS = 0.01f, Attri2ValueG = 0.005f,
            Attri3ID = 4, Attri3ValueS = 8, Attri3ValueG = 4, SpecialAttriID = 0 },
    };

    public EquipmentData CreateEquipment(long weaponID, short weaponLv, int equipHeroID)
    {
        EquipmentData e = System.Array.Find(table, r => r.WeaponID == weaponID);
        e.WeaponLevel = weaponLv;
        e.Attack += (weaponLv - 1) * e.AttackG;
        e.WeaponNeedGold = WeaponGoldCalc(weaponLv);
        e.WeaponEquipHeroID = equipHeroID;
        return e;
    }

    // Gold needed to raise a weapon from this level to the next.
    public int WeaponGoldCalc(int level)
    {
        return 100 * level * level;
    }

    // Four characters of name, then the value as a plain integer (callers read Substring(4)).
    public string WeaponOtherAttri(int id, float valueS, float valueG, int level)
    {
        float v = valueS + (level - 1) * valueG;
        switch (id)
        {
            case 1: return "额外伤害" + (int)v;
            case 2: return "暴击几率" + (int)System.Math.Round(v * 1000);
            case 4: return "生命提升" + (int)v;
            default: return "无附加值0";
        }
    }

    public string WeaponSpecialAttri(int id)
    {
        switch (id)
        {
            case 1: return "重击消耗降低10";
            default: return "无";
        }
    }
}

/*
 * Loads the player's weapon list into Role.Instance.Weapons, then gives each hero the weapon whose
 * equip id matches its hero id. Role.Instance.Heros must already be set, because heroes are looked
 * up from it and not created here.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 获取武器列表返回
/// </summary>
public class Action1020 : BaseAction {

    private ActionResult actionResult = null;
    public Action1020() : base(1020)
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
        actionResult["RoleID"] = reader.getInt();
        int weaponnum = reader.getInt();
        ActionResult[] Weapons = new ActionResult[weaponnum];
        reader.recordBegin();
        for (int i = 0; i < weaponnum; i++)
        {
            ActionResult us = new ActionResult();
            // The weapon id is read as a long and the level as a short, and both are read back
            // with the same types below.
            us["WeaponID"] = reader.getLong();
            us["WeaponLv"] = reader.getShort();
            us["WeaponEquipHeroID"] = reader.getInt();
            Weapons[i] = us;
        }
        reader.recordEnd();
        actionResult["Weapons"] = Weapons;
        // The list is replaced rather than appended to, so it holds only this response's weapons,
        // in response order.
        Role.Instance.Weapons = new List<Equipment.EquipmentData>();
        for (int i = 0; i < weaponnum; i++)
        {
            Role.Instance.Weapons.Add(Equipment.Instance.CreateEquipment(Weapons[i].Get<long>("WeaponID"), Weapons[i].Get<short>("WeaponLv"), Weapons[i].Get<int>("WeaponEquipHeroID")));
        }
        for (int i = 0; i < Role.Instance.Heros.Length; i++)
        {
            // Every hero starts from a fresh empty weapon, so a weapon set in an earlier load does
            // not carry over.
            Role.Instance.Heros[i].weapon = new Equipment.EquipmentData();
            for (int j = 0; j < weaponnum; j++)
            {
                // When several weapons name the same hero, the last one in the list wins. A hero
                // with no match has no weapon.
                if (Role.Instance.Weapons[j].WeaponEquipHeroID == Role.Instance.Heros[i].HeroID)
                {
                    Role.Instance.Heros[i].weapon = Role.Instance.Weapons[j];
                }
            }
        }
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

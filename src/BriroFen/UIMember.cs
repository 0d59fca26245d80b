/*
 * Drives the hero roster screen: it lists the player's heroes from Role.Instance.Heros, shows the
 * selected hero's job, name, animated icon, three skill icons and three attribute ranks, and
 * manages that hero's weapon slot. ShowWindow calls InitHeroList on every opening, which looks up
 * the widgets, resets the weapon flags, wires the click handlers and shows the first hero;
 * WeaponTest then finds the weapon whose equip-hero id matches the shared heroid. The weapon slot
 * either toggles a list built by UpdateWeaponList or opens a detail panel, and equip, unequip and
 * level-up requests go through Net.Instance as requests 1022 and 1021, whose callbacks update
 * Role.Instance.Weapons and redraw the panel. The listid held by the WeaponItem component on the
 * slot object is the shared index into Role.Instance.Weapons that most weapon methods read
 * through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BriroFen
{
    public class UIMember : UIBaseWindow, IWindowAnimation
    {

        private GameObject gbAnimation = null;
        /// <summary>
        /// Position tween on gbAnimation, played forward to show the window and in reverse to hide
        /// it.
        /// </summary>
        private TweenPosition twPosition = null;
        private GameObject listHero = null;
        private GameObject listWeapon = null;
        /// <summary>
        /// Template cloned once per hero by UpdateHeroList; it needs a HeroItem component and a
        /// child named Icon holding a UISprite.
        /// </summary>
        public GameObject heroitem = null;
        /// <summary>
        /// Template cloned once per weapon by UpdateWeaponList; it needs a WeaponItem component and
        /// children named Name and Icon.
        /// </summary>
        public GameObject weaponitem = null;
        private GameObject heroinfo = null;
        private UILabel lbJob = null;
        private UILabel lbName = null;
        private UISprite sprIcon = null;
        private GameObject[] Skill;   //技能栏
        private GameObject btnSkill = null;  //技能按钮
        private GameObject btnGrow = null;   //成长属性按钮
        private GameObject btnGuide = null;
        /// <summary>
        /// HeroID of the hero on show; set to the first hero in InitHeroList and changed by hero
        /// item clicks, it is the key that the weapon and skill lookups match against.
        /// </summary>
        private int heroid = 0;
        /// <summary>
        /// Limits the first-start guide to one showing per window instance, even though ShowWindow
        /// runs on every opening.
        /// </summary>
        private bool haveshowguide = false;
        //---------------------------------------------------------------
        private GameObject power = null;
        /// <summary>
        /// Like power, a row whose child named rank is written by Rank.
        /// </summary>
        private GameObject defence = null;
        private GameObject speed = null;
        //---------------------------------------------------------------
        private GameObject Weapon = null;  //武器
        private UISprite WeaponIcon = null; //武器图标
        private UILabel WeaponName = null; //武器名
        private UILabel WeaponLevel = null; //武器等级
        private UILabel WeaponAttack = null; //武器攻击力
        private UILabel WeaponAttackAdd = null; //武器攻击力
        private UILabel WeaponAttri1 = null;//武器属性1
        private UILabel WeaponAttri2 = null;//武器属性2
        private UILabel WeaponAttri3 = null;//武器属性3
        private UILabel WeaponType = null; //武器按钮
        private UILabel WeaponLevelUpType = null; //武器升级突破类型
        private UILabel WeaponSpecialAttri = null;  //武器特殊属性
        private GameObject WeaponLevelUP = null; //武器升级按钮
        private GameObject WeaponUnEquip = null; //武器卸下按钮
        private UISlider WeaponGold = null; //武器升级所需金币进度
        private UILabel WeaponGoldNeedNum = null; //武器升级所需金币进度
        private GameObject WeaponDetailClose = null; //关闭按钮
        /// <summary>
        /// True when the detail panel was opened from the weapon list, so the close button reopens
        /// the list; false when it was opened from an equipped weapon on the slot.
        /// </summary>
        private bool IsOpenWeapons; //是否显示武器界面
        /// <summary>
        /// Cleared when a list entry is picked, which makes clicks on the weapon slot do nothing
        /// until the detail panel is closed or an equip request is sent.
        /// </summary>
        private bool IsUse; //武器界面是否可操作
        /// <summary>
        /// Parameters for the equip request, filled with WeaponID and HeroID when a list entry is
        /// picked and sent as they are by the equip button.
        /// </summary>
        private ActionParam ChooseWeapon;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Member;
            preWindowID = WindowID.WindowID_Train;
            //基本初始化
            base.InitWindowOnAwake();

            InitWindowData();

            // Looked up once on Awake; the other widgets are looked up again on each opening by
            // InitHeroList.
            gbAnimation = GameUtility.FindDeepChild(gameObject, "Center/Sprite").gameObject;
            btnGuide = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Guide").gameObject;
            twPosition = gbAnimation.GetComponent<TweenPosition>();
            // As the prefab has them: the weapon list and details hidden, the gold bar empty.
            GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Weapon/wlist").gameObject.SetActive(false);
            GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Weapon/WeaponDetail").gameObject.SetActive(false);
            GameUtility.FindDeepChild<UISlider>(gameObject, "Center/Sprite/HeroInfo/Weapon/WeaponDetail/Info/WeaponGold/Gold").value = 0;
            // Shows guide box "3", the same one ShowWindow shows by itself on a first start.
            UIEventListener.Get(btnGuide).onClick = (GameObject go) =>
            {
                UIManager.GetInstance().ShowGuideBox("3");
            };

        }

        public override void InitWindowData()
        {
            base.InitWindowData();

            windowData.showMode = UIWindowShowMode.HideOther;
            windowData.colliderMode = UIWindowColliderMode.Normal;
        }


        /// <summary>
        /// Runs on every opening, not only once: it looks up all hero and weapon widgets, resets
        /// IsUse, IsOpenWeapons and ChooseWeapon, and reassigns every click handler. Because
        /// onClick is assigned with = rather than +=, repeating this replaces the handlers instead
        /// of stacking them. It then shows Role.Instance.Heros[0], so at least one hero must exist
        /// or the indexing throws.
        /// </summary>
        public void InitHeroList()
        {
            listHero = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Container - HeroList/Left Scroll View/Grid").gameObject;
            heroinfo = GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo").gameObject;
            lbJob = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/HeroInfo/Hero_Job");
            lbName = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/HeroInfo/Hero_Name");
            sprIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Sprite/HeroInfo/Hero_Icon");
            btnSkill = GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Hero_Detail_bg/Skill").gameObject;
            btnGrow = GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Hero_Detail_bg/Grow").gameObject;
            power = GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Hero_Attribute_bg/Power").gameObject;
            defence = GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Hero_Attribute_bg/Defence").gameObject;
            speed = GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Hero_Attribute_bg/Speed").gameObject;
            //---------------------------------------------------------------------------------------------------------
            Weapon = GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Weapon").gameObject;
            WeaponIcon = GameUtility.FindDeepChild<UISprite>(Weapon, "WeaponIcon");
            WeaponName = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/WeaponName");
            WeaponAttack = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/WeaponAttack");
            WeaponAttackAdd = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/WeaponAttack/add");
            WeaponLevel = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/Weaponlevel");
            WeaponAttri1 = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/WeaponAttri/WeaponAttri1");
            WeaponAttri2 = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/WeaponAttri/WeaponAttri2");
            WeaponAttri3 = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/WeaponAttri/WeaponAttri3");
            WeaponSpecialAttri = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/WeaponAttri/WeaponSpecialAttri");
            WeaponGold = GameUtility.FindDeepChild<UISlider>(Weapon, "WeaponDetail/Info/WeaponGold/Gold");
            WeaponGoldNeedNum = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/Menu/WeaponLevelUP/cost");
            WeaponLevelUP = GameUtility.FindDeepChild(Weapon, "WeaponDetail/Info/Menu/WeaponLevelUP").gameObject;
            WeaponType = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/Menu/WeaponUnEquip/lb");
            WeaponLevelUpType = GameUtility.FindDeepChild<UILabel>(Weapon, "WeaponDetail/Info/Menu/WeaponLevelUP/lb");
            WeaponUnEquip = GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Weapon/WeaponDetail/Info/Menu/WeaponUnEquip").gameObject;
            WeaponDetailClose = GameUtility.FindDeepChild(Weapon, "WeaponDetail/Info/Close").gameObject;
            listWeapon = GameUtility.FindDeepChild(Weapon, "wlist/Container - WeaponList/Left Scroll View/Grid").gameObject;
            // A fresh opening starts with the slot clickable and an empty equip request.
            IsUse = true;
            IsOpenWeapons = true;
            ChooseWeapon = new ActionParam();
            // Three slots, matching Skill1ID to Skill3ID; their objects are the children named 1,
            // 2 and 3 under Hero_skill.
            Skill = new GameObject[3];


            for (int i = 0; i < 3; i++)
            {
                Skill[i] = GameUtility.FindDeepChild(gameObject, "Center/Sprite/HeroInfo/Skill_Equiped_bg/Hero_skill/" + (i + 1) + "").gameObject;
            }

            UIEventListener.Get(btnSkill).onClick = (GameObject a) =>
            {
                UIManager.GetInstance().ShowSkillBox("", 0, heroid);
            };
            UIEventListener.Get(btnGrow).onClick = (GameObject a) =>
            {
                UIManager.GetInstance().ShowGrowBox(heroid);
            };
            // With a cleared icon, which WeaponTest leaves when the hero's weapon has WeaponID 0,
            // the slot toggles the weapon list and rebuilds it each time it opens. With an icon it
            // opens the detail panel for the equipped weapon and sets IsOpenWeapons to false, so
            // closing the panel does not bring the list back.
            UIEventListener.Get(Weapon).onClick = (GameObject a) =>
            {
                if (IsUse)
                {
                    if (GameUtility.FindDeepChild<UISprite>(Weapon, "WeaponIcon").spriteName == "")
                    {
                        if (!GameUtility.FindDeepChild(Weapon, "wlist").gameObject.activeSelf)
                        {
                            GameUtility.FindDeepChild(Weapon, "wlist").gameObject.SetActive(true);
                            UpdateWeaponList();
                        }
                        else
                        {
                            GameUtility.FindDeepChild(Weapon, "wlist").gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        IsOpenWeapons = false;
                        GameUtility.FindDeepChild(Weapon, "WeaponDetail").gameObject.SetActive(true);
                        EnterWeaponDetailAnimation(GameUtility.FindDeepChild<TweenAlpha>(Weapon, "WeaponDetail"),
                            () =>
                            {

                            });
                    }
                }
               
            };

            // Closing the panel makes the slot clickable again; if the panel came from the list,
            // the list is reopened and rebuilt so it reflects any change made meanwhile.
            UIEventListener.Get(WeaponDetailClose).onClick = (GameObject a) =>
            {
                HideWeaponDetail();
                IsUse = true;
                if (IsOpenWeapons)
                {
                    GameUtility.FindDeepChild(Weapon, "wlist").gameObject.SetActive(true);
                    UpdateWeaponList();
                }

            };

            // Sends the weapon's id, current level and gold cost as this client holds them, all
            // read from the Role.Instance.Weapons entry at the slot's listid, so that index must
            // already be set by WeaponTest or a list click. The reply goes to
            // LevelUpWeaponCallback.
            UIEventListener.Get(WeaponLevelUP).onClick = (GameObject a) =>
            {
                ActionParam p = new ActionParam();
                p["WeaponID"] = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponID.ToString();
                p["WeaponLv"] = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel.ToString();
                p["NeedGold"] = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponNeedGold.ToString();
                Net.Instance.Send(1021, LevelUpWeaponCallback, p, true);
            };

            // The button's label picks the action: SelectWeapon sets it to 装备 when a list entry is
            // picked, so the click sends ChooseWeapon to equip that weapon on the current hero;
            // with any other label the click sends the slot's weapon with HeroID -1, which
            // EquipWeaponCallback stores as that weapon's equip-hero id.
            UIEventListener.Get(WeaponUnEquip).onClick = (GameObject a) =>
            {
                //装备
                if (WeaponType.text.Equals("装备"))
                {
                    // IsUse is restored and the label switched to 卸下 as soon as the request is
                    // sent, before any reply; EquipWeaponCallback then redraws the slot from the
                    // reply.
                    Net.Instance.Send(1022, EquipWeaponCallback, ChooseWeapon, true);
                    IsUse = true;
                    WeaponType.text = "卸下";
                }
                else   //卸下
                {
                    ActionParam p = new ActionParam();
                    p["WeaponID"] = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponID.ToString();
                    p["HeroID"] = (-1).ToString();
                    Net.Instance.Send(1022, EquipWeaponCallback, p, true);
                }
            };



            //------------------------------Init Role--------------------
            heroid = Role.Instance.Heros[0].HeroID;
            // The default selection on opening is the first hero in the array; heroid was taken
            // from it just above.
            lbJob.text = Role.Instance.Heros[0].HeroJob;
            lbName.text = Role.Instance.Heros[0].HeroName;
            sprIcon.GetComponent<HeroAnimationControl>().InitHero(Role.Instance.Heros[0].HeroIcon);
            Skill[0].transform.Find("Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Heros[0].Skill1ID + "";
            Skill[1].transform.Find("Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Heros[0].Skill2ID + "";
            Skill[2].transform.Find("Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Heros[0].Skill3ID + "";

            // Hero items are built after the default hero is drawn; their click handlers repeat
            // the same steps for the clicked hero.
            UpdateHeroList();
            Rank(power, Role.Instance.Heros[0].Attack);
            Rank(defence, Role.Instance.Heros[0].Defence);
            Rank(speed, Role.Instance.Heros[0].Speed);

        }

        /// <summary>
        /// Fills the detail panel from the Role.Instance.Weapons entry at the slot's listid, which
        /// a list click sets just before calling this, and hands that weapon to the current hero.
        /// It also relabels the action button 装备, which makes the next click on it send an equip
        /// request rather than an unequip.
        /// </summary>
        public void SelectWeapon()
        {
            WeaponType.text = "装备";
            // The new instance is replaced at once by the list entry; e is the record that
            // receives WeaponOtherAttack and is written back at the same index.
            Equipment.EquipmentData e = new Equipment.EquipmentData(); //临时储存武器数据
            e = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid];
            WeaponName.text = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponName;
            WeaponAttack.text = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attack.ToString();
            WeaponAttackAdd.text = "+" + Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].AttackG.ToString();
            WeaponLevel.text = "Lv" + Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel.ToString();
            WeaponAttri1.text = Equipment.Instance.WeaponOtherAttri(Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri1ID,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri1ValueS,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri1ValueG,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel);
            // WeaponOtherAttack is parsed back from the text WeaponOtherAttri built: everything
            // after the first four characters must be a plain integer, or Convert.ToInt32 throws.
            // For a text whose first four characters are a label and whose rest is 25, the stored
            // value is 25.
            e.WeaponOtherAttack = Convert.ToInt32(WeaponAttri1.text.Substring(4));
            // Writing e back at the same index is what keeps the parsed value in the list for
            // later reads.
            Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid] = e;
            // The second attribute line is written only from weapon level 3, and the third only
            // from level 7; below those levels this method does not write those labels.
            if (Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel >= 3)
            {
                WeaponAttri2.text = Equipment.Instance.WeaponOtherAttri(Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri2ID,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri2ValueS,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri2ValueG,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel);
            }

            if (Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel >= 7)
            {
                WeaponAttri3.text = Equipment.Instance.WeaponOtherAttri(Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri3ID,
                                                                                Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri3ValueS,
                                                                                Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri3ValueG,
                                                                                Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel);
            }
            // The special attribute and the gold cost are written at every level.
            WeaponSpecialAttri.text = Equipment.Instance.WeaponSpecialAttri(Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].SpecialAttriID);
            WeaponGoldNeedNum.text = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponNeedGold.ToString();

            // Every hero whose HeroID equals heroid gets the record; this loop does not stop at
            // the first match.
            for (int i = 0; i < Role.Instance.Heros.Length; i++)
            {
                if (Role.Instance.Heros[i].HeroID == heroid)
                {
                    Role.Instance.Heros[i].weapon = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid];
                }
            }
        }

        /// <summary>
        /// 更新武器列表
        /// </summary>
        public void UpdateWeaponList()
        {
            // Clears the grid before refilling it. Destroy is deferred to the end of the frame, so
            // childCount stays the same during the loop and every old child is reached.
            if (listWeapon.transform.childCount > 0)
            {
                for (int i = 0; i < listWeapon.transform.childCount; i++)
                {
                    GameObject.Destroy(listWeapon.transform.GetChild(i).gameObject);
                }
            }
            // One item per entry of Role.Instance.Weapons, in list order, including weapons
            // another hero has equipped; an item's listid is its index in that list.
            for (int j = 0; j < Role.Instance.Weapons.Count; j++)
            {
                GameObject weaponItemObj = (GameObject)GameObject.Instantiate(weaponitem, listWeapon.transform.position, Quaternion.identity);
                GameUtility.FindDeepChild<UILabel>(weaponItemObj, "Name").text = Role.Instance.Weapons[j].WeaponName;
                GameUtility.FindDeepChild<UISprite>(weaponItemObj, "Icon").spriteName = Role.Instance.Weapons[j].WeaponIcon;
                weaponItemObj.transform.GetComponent<WeaponItem>().listid = j;
                // weaponItemObj is declared inside the loop, so each handler captures its own item
                // and reads its own listid. A click hides the list, opens the detail panel, clears
                // IsUse so the slot ignores clicks, and sets IsOpenWeapons so closing the panel
                // returns to the list. The slot's listid is set to the picked item before
                // SelectWeapon, which reads the weapon through that index; ChooseWeapon is filled
                // last for the equip button.
                UIEventListener.Get(weaponItemObj).onClick = (GameObject a) =>
                   {
                       GameUtility.FindDeepChild(Weapon, "WeaponDetail").gameObject.SetActive(true);
                       EnterWeaponDetailAnimation(GameUtility.FindDeepChild<TweenAlpha>(Weapon, "WeaponDetail"), () =>
                       {

                       });
                       GameUtility.FindDeepChild(Weapon, "wlist").gameObject.SetActive(false);
                       IsUse = false;
                       IsOpenWeapons = true;
                       for (int i = 0; i < Role.Instance.Heros.Length; i++)
                       {
                           if (Role.Instance.Heros[i].HeroID == heroid)
                           {
                               Role.Instance.Heros[i].weapon = Role.Instance.Weapons[weaponItemObj.GetComponent<WeaponItem>().listid];
                               Weapon.GetComponent<WeaponItem>().listid = weaponItemObj.GetComponent<WeaponItem>().listid;
                               break;
                           }
                       }
                       SelectWeapon();
                       ChooseWeapon["WeaponID"] = Role.Instance.Weapons[weaponItemObj.GetComponent<WeaponItem>().listid].WeaponID.ToString();
                       ChooseWeapon["HeroID"] = heroid.ToString();
                   };
                // Reparenting keeps the world scale, so the local scale is reset to 1 afterwards;
                // the grid is then told to lay out its children again.
                weaponItemObj.transform.parent = listWeapon.transform;
                weaponItemObj.transform.localScale = new Vector3(1, 1, 1);
                listWeapon.transform.GetComponent<UIGrid>().repositionNow = true;
            }
        }

        public void UpdateHeroList()
        {
            // The items of an earlier opening go first (Destroy takes effect at the end of the frame).
            for (int i = 0; i < listHero.transform.childCount; i++) GameObject.Destroy(listHero.transform.GetChild(i).gameObject);
            // One item per hero, cloned at the window's position and moved under the grid; each
            // item's listid is its index in Role.Instance.Heros.
            for (int i = 0; i < Role.Instance.Heros.Length; i++)
            {
                GameObject heroItemObj = (GameObject)GameObject.Instantiate(heroitem, this.transform.position, Quaternion.identity);
                heroItemObj.transform.Find("Icon").GetComponent<UISprite>().spriteName = Role.Instance.Heros[i].HeroIcon;
                heroItemObj.transform.GetComponent<HeroItem>().listid = i;
                // The clicked hero's id goes into heroid first, because UpdateSkill and WeaponTest
                // look the hero up by that id; then the labels, icon, three ranks, skill icons and
                // weapon slot are refreshed.
                UIEventListener.Get(heroItemObj).onClick = (GameObject a) =>
                    {
                        heroid = Role.Instance.Heros[heroItemObj.transform.GetComponent<HeroItem>().listid].HeroID;
                        lbJob.text = Role.Instance.Heros[heroItemObj.transform.GetComponent<HeroItem>().listid].HeroJob;
                        lbName.text = Role.Instance.Heros[heroItemObj.transform.GetComponent<HeroItem>().listid].HeroName;
                        sprIcon.GetComponent<HeroAnimationControl>().InitHero(Role.Instance.Heros[heroItemObj.transform.GetComponent<HeroItem>().listid].HeroIcon);
                        Rank(power, Role.Instance.Heros[heroItemObj.transform.GetComponent<HeroItem>().listid].Attack);
                        Rank(defence, Role.Instance.Heros[heroItemObj.transform.GetComponent<HeroItem>().listid].Defence);
                        Rank(speed, Role.Instance.Heros[heroItemObj.transform.GetComponent<HeroItem>().listid].Speed);

                        UpdateSkill(heroid);
                        WeaponTest();
                    };
                heroItemObj.transform.parent = listHero.transform;
                heroItemObj.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        /// <summary>
        /// Redraws the three rank rows for the hero whose HeroID equals heroid; with no such hero
        /// nothing changes.
        /// </summary>
        public void UpdateHeroAbility()
        {
            for (int i = 0; i < Role.Instance.Heros.Length; i++)
            {
                if (Role.Instance.Heros[i].HeroID == heroid)
                {
                    Rank(power, Role.Instance.Heros[i].Attack);
                    Rank(defence, Role.Instance.Heros[i].Defence);
                    Rank(speed, Role.Instance.Heros[i].Speed);
                }
            }
        }

        /// <summary>
        /// Finds the current hero's weapon from the equip-hero ids in Role.Instance.Weapons and
        /// draws it into the slot and the detail panel. The scan stops at the first weapon whose
        /// WeaponEquipHeroID equals heroid, and each weapon with -1 met before that resets the hero
        /// to an empty record and the slot's listid to -1. Example: ids [-1, 5, 7] with heroid 5
        /// clear the hero at index 0, then take index 1 and stop. If no weapon matches and none is
        /// -1, the hero keeps the weapon it had.
        /// </summary>
        public void WeaponTest()
        {
            for (int i = 0; i < Role.Instance.Heros.Length; i++)
            {
                if (Role.Instance.Heros[i].HeroID == heroid)
                {
                    for (int j = 0; j < Role.Instance.Weapons.Count; j++)
                    {
                        if (Role.Instance.Weapons[j].WeaponEquipHeroID == heroid)
                        {
                            Role.Instance.Heros[i].weapon = Role.Instance.Weapons[j];
                            Weapon.GetComponent<WeaponItem>().listid = j;
                            break;
                        }
                        else if (Role.Instance.Weapons[j].WeaponEquipHeroID == -1)
                        {
                            Role.Instance.Heros[i].weapon = new Equipment.EquipmentData();
                            Weapon.GetComponent<WeaponItem>().listid = -1;
                        }
                    }
                    // A hero weapon with WeaponID 0 is drawn as no weapon: the icon is cleared,
                    // and the slot click checks that to choose between the list and the details.
                    if (Role.Instance.Heros[i].weapon.WeaponID == 0)
                    {
                        WeaponIcon.spriteName = "";
                    }
                    else
                    {
                        // The level-up label starts as 强化 and becomes 突破 only at weapon level 10,
                        // further down.
                        WeaponLevelUpType.text = "强化";
                        // While the button reads 装备, a picked weapon that is not yet equipped is
                        // on show, and the slot icon is left unchanged.
                        if (!WeaponType.text.Equals("装备"))
                        {
                            WeaponIcon.spriteName = Role.Instance.Heros[i].weapon.WeaponIcon;
                        }

                        // tmpWeapons is the list entry at the slot's listid, which the scan above
                        // set when a weapon matched; the parsed first-attribute value is written
                        // back into the list at that index.
                        Equipment.EquipmentData tmpWeapons = new Equipment.EquipmentData();  //临时储存武器数据
                        tmpWeapons = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid];
                        WeaponName.text = Role.Instance.Heros[i].weapon.WeaponName;
                        WeaponAttack.text = Role.Instance.Heros[i].weapon.Attack.ToString();
                        WeaponAttackAdd.text = "+" + Role.Instance.Heros[i].weapon.AttackG.ToString();
                        WeaponLevel.text = "Lv" + Role.Instance.Heros[i].weapon.WeaponLevel.ToString();
                        WeaponAttri1.text = Equipment.Instance.WeaponOtherAttri(Role.Instance.Heros[i].weapon.Attri1ID,
                                                                                        Role.Instance.Heros[i].weapon.Attri1ValueS,
                                                                                        Role.Instance.Heros[i].weapon.Attri1ValueG,
                                                                                        Role.Instance.Heros[i].weapon.WeaponLevel);
                        // Same parse as in SelectWeapon: the text after its first four characters
                        // must be an integer.
                        tmpWeapons.WeaponOtherAttack = Convert.ToInt32(WeaponAttri1.text.Substring(4));
                        Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid] = tmpWeapons;
                        // The level thresholds read the list entry, while the texts come from the
                        // hero's record; both hold the same level when the hero's weapon was taken
                        // from that index.
                        if (Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel >= 3)
                        {
                            WeaponAttri2.text = Equipment.Instance.WeaponOtherAttri(Role.Instance.Heros[i].weapon.Attri2ID,
                                                                                        Role.Instance.Heros[i].weapon.Attri2ValueS,
                                                                                        Role.Instance.Heros[i].weapon.Attri2ValueG,
                                                                                        Role.Instance.Heros[i].weapon.WeaponLevel);
                        }

                        if (Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel >= 7)
                        {
                            WeaponAttri3.text = Equipment.Instance.WeaponOtherAttri(Role.Instance.Heros[i].weapon.Attri3ID,
                                                                                        Role.Instance.Heros[i].weapon.Attri3ValueS,
                                                                                        Role.Instance.Heros[i].weapon.Attri3ValueG,
                                                                                        Role.Instance.Heros[i].weapon.WeaponLevel);
                        }
                        WeaponSpecialAttri.text = Equipment.Instance.WeaponSpecialAttri(Role.Instance.Heros[i].weapon.SpecialAttriID);
                        WeaponGoldNeedNum.text = Role.Instance.Heros[i].weapon.WeaponNeedGold.ToString();
                        if (Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel == 10)
                        {
                            WeaponLevelUpType.text = "突破";
                        }
                    }


                    // Only the first hero with a matching HeroID is processed.
                    break;
                }
            }
        }
        /// <summary>
        /// Redraws the detail panel straight from Role.Instance.Weapons at the slot's listid,
        /// without WeaponTest's equip-id scan, then copies that entry into the current hero. It
        /// runs after the list entry has changed, from expchange after a level-up and from
        /// LevelUpWeaponCallback after an icon change, so the hero and the panel pick up the new
        /// values.
        /// </summary>
        private void UpdateWeaponTest()
        {
            WeaponLevelUpType.text = "强化";
            if (!WeaponType.text.Equals("装备"))
            {
                WeaponIcon.spriteName = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponIcon;
            }

            Equipment.EquipmentData tmpWeapons = new Equipment.EquipmentData();  //临时储存武器数据
            tmpWeapons = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid];
            WeaponName.text = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponName;
            WeaponAttack.text = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attack.ToString();
            WeaponAttackAdd.text = "+" + Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].AttackG.ToString();
            WeaponLevel.text = "Lv" + Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel.ToString();
            WeaponAttri1.text = Equipment.Instance.WeaponOtherAttri(Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri1ID,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri1ValueS,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri1ValueG,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel);
            // Same parse and write-back as in SelectWeapon; they come before the hero copy at the
            // end, so the hero receives the parsed value too.
            tmpWeapons.WeaponOtherAttack = Convert.ToInt32(WeaponAttri1.text.Substring(4));
            Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid] = tmpWeapons;
            if (Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel >= 3)
            {
                WeaponAttri2.text = Equipment.Instance.WeaponOtherAttri(Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri2ID,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri2ValueS,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri2ValueG,
                                                                             Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel);
            }

            if (Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel >= 7)
            {
                WeaponAttri3.text = Equipment.Instance.WeaponOtherAttri(Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri3ID,
                                                                                Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri3ValueS,
                                                                                Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].Attri3ValueG,
                                                                                Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel);
            }
            WeaponSpecialAttri.text = Equipment.Instance.WeaponSpecialAttri(Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].SpecialAttriID);
            WeaponGoldNeedNum.text = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponNeedGold.ToString();
            if (Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel == 10)
            {
                WeaponLevelUpType.text = "突破";
            }
            for (int i = 0; i < Role.Instance.Heros.Length; i++)
            {
                if (Role.Instance.Heros[i].HeroID == heroid)
                {
                    Role.Instance.Heros[i].weapon = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid];
                }
            }
        }


        /// <summary>
        /// Writes "Lv" plus the level into the row's rank label and colours it by band: up to 2, 3
        /// to 4, 5 to 6, 7 to 8 and 9 to 10 each get their own colour, so a level of 5 falls in the
        /// third band. Above 10 the text changes but the colour stays as it was. Channel values are
        /// written on a 0 to 255 scale and divided by 255 because Unity's Color takes floats from 0
        /// to 1.
        /// </summary>
        private void Rank(GameObject Obj, int level)
        {
            GameUtility.FindDeepChild<UILabel>(Obj, "rank").text = "Lv" + level;
            if (level <= 2)
            {
                GameUtility.FindDeepChild<UILabel>(Obj, "rank").color = new Color(255 / 255f, 215 / 255f, 128 / 255f);
            }
            else if (level > 2 && level <= 4)
            {
                GameUtility.FindDeepChild<UILabel>(Obj, "rank").color = new Color(132 / 255f, 255 / 255f, 128 / 255f);
            }
            else if (level > 4 && level <= 6)
            {
                GameUtility.FindDeepChild<UILabel>(Obj, "rank").color = new Color(137 / 255f, 191 / 255f, 255 / 255f);
            }
            else if (level > 6 && level <= 8)
            {
                GameUtility.FindDeepChild<UILabel>(Obj, "rank").color = new Color(255 / 255f, 128 / 255f, 241 / 255f);
            }
            else if (level > 8 && level <= 10)
            {
                GameUtility.FindDeepChild<UILabel>(Obj, "rank").color = new Color(255 / 255f, 128 / 255f, 128 / 255f);
            }
        }

        /// <summary>
        /// Sets the three skill icons to sprites named Skill_ID_ followed by the hero's skill ids,
        /// so a skill id of 12 selects sprite Skill_ID_12; the atlas needs a sprite of that name
        /// for each id.
        /// </summary>
        public void UpdateSkill(int Heroid)
        {
            for (int i = 0; i < Role.Instance.Heros.Length; i++)
            {
                if (Role.Instance.Heros[i].HeroID == Heroid)
                {
                    Skill[0].transform.Find("Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Heros[i].Skill1ID + "";
                    Skill[1].transform.Find("Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Heros[i].Skill2ID + "";
                    Skill[2].transform.Find("Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Heros[i].Skill3ID + "";
                }
            }
        }

        #region 打开和关闭窗口时的流程


        /// <summary>
        /// Rebuilds the window state through InitHeroList before activating it, redraws hero 0's
        /// ranks and runs WeaponTest for heroid, which InitHeroList has just set to hero 0. IsLock
        /// stays true until the position tween finishes and the enter callback clears it.
        /// </summary>
        public override void ShowWindow()
        {
            InitHeroList();
            NGUITools.SetActive(gameObject, true);
            Rank(power, Role.Instance.Heros[0].Attack);
            Rank(defence, Role.Instance.Heros[0].Defence);
            Rank(speed, Role.Instance.Heros[0].Speed);
            WeaponTest();
            // haveshowguide is only ever set to true in this class, so the automatic guide appears
            // at most once per window instance.
            if (GameSetting.Instance.FirstStart&&!haveshowguide)
            {
                UIManager.GetInstance().ShowGuideBox("3");
                haveshowguide = true;
            }
            IsLock = true;
            EnterAnimation(() => { IsLock = false; });
        }

        /// <summary>
        /// Hides the weapon list at once, locks the window and plays the position tween in reverse;
        /// only when the tween finishes is the object deactivated and onComplete called, so callers
        /// learn of completion after the animation.
        /// </summary>
        public override void HideWindow(Action onComplete)
        {
            GameUtility.FindDeepChild(Weapon, "wlist").gameObject.SetActive(false);
            IsLock = true;
            QuitAnimation(() =>
            {
                NGUITools.SetActive(this.gameObject, false);
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }
        //------------------------------------------
        public void EnterAnimation(EventDelegate.Callback callBack)
        {
            // EventDelegate.Set replaces every callback already on onFinished; since the same
            // tween opens and closes the window, starting a close drops a pending open callback
            // and the reverse.
            twPosition.PlayForward();
            EventDelegate.Set(twPosition.onFinished, callBack);
        }

        public void QuitAnimation(EventDelegate.Callback callBack)
        {
            twPosition.PlayReverse();
            EventDelegate.Set(twPosition.onFinished, callBack);
        }

        #endregion

        public override void ResetWindow()
        {
            base.ResetWindow();
            ResetAnimation();
        }

        /// <summary>
        /// 重置动画状态
        /// </summary>
        public void ResetAnimation()
        {
            // Applied to the same position tween that EnterAnimation plays forward, after the base
            // reset in ResetWindow.
            twPosition.ResetToBeginningExtension(0);
        }

        //# 武器详细题框开关动画
        public void EnterWeaponDetailAnimation(TweenAlpha wd, EventDelegate.Callback callBack)
        {
            // The alpha tween is on the WeaponDetail object, which callers activate before fading
            // in; because Set replaces the finish callback, an opening started during a fade-out
            // also drops HideWeaponDetail's deactivation.
            wd.PlayForward();
            EventDelegate.Set(wd.onFinished, callBack);
        }
        public void QuitWeaponDetailAnimation(TweenAlpha wd, EventDelegate.Callback callBack)
        {
            // HideWeaponDetail relies on this callback to deactivate WeaponDetail once the
            // fade-out ends.
            wd.PlayReverse();
            EventDelegate.Set(wd.onFinished, callBack);
        }
        //# 武器升级动画
        public void EnterWeaponUpAnimation(TweenScale wu, EventDelegate.Callback callBack)
        {
            // Same pattern as the detail fade, for a TweenScale the caller supplies.
            wu.PlayForward();
            EventDelegate.Set(wu.onFinished, callBack);
        }
        public void QuitWeaponUpAnimation(TweenScale wu, EventDelegate.Callback callBack)
        {
            wu.PlayReverse();
            EventDelegate.Set(wu.onFinished, callBack);
        }


        /// <summary>
        /// Handles the reply to request 1022, for both equipping and unequipping. On Result 1 it
        /// copies the returned HeroID into every weapon whose WeaponID matches, so -1 marks the
        /// weapon free, then lets WeaponTest redraw the slot from those ids and closes the detail
        /// panel and the list. On Result 0 it clears the current hero's weapon and shows 装备失败;
        /// other Result values change nothing, and a null reply shows 网络异常.
        /// </summary>
        private void EquipWeaponCallback(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                if (actionResult.Get<byte>("Result") == 1)
                {
                    for (int i = 0; i < Role.Instance.Weapons.Count; i++)
                    {
                        if (Role.Instance.Weapons[i].WeaponID == actionResult.Get<int>("WeaponID"))
                        {
                            Equipment.EquipmentData e = new Equipment.EquipmentData();
                            e = Role.Instance.Weapons[i];
                            e.WeaponEquipHeroID = actionResult.Get<int>("HeroID");
                            // Written back at the same index so the list entry, which WeaponTest
                            // scans, holds the new owner.
                            Role.Instance.Weapons[i] = e;
                        }
                    }
                    WeaponTest();
                    HideWeaponDetail();
                    GameUtility.FindDeepChild(Weapon, "wlist").gameObject.SetActive(false);
                    // Only an equip, not an unequip, calls CheckTask(0, 0) on the training
                    // window's script.
                    if (actionResult.Get<int>("HeroID") != -1)
                    {
                        UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).CheckTask(0, 0);
                    }
                
                }
                else if (actionResult.Get<byte>("Result") == 0)
                {
                    for (int i = 0; i < Role.Instance.Heros.Length; i++)
                    {
                        if (Role.Instance.Heros[i].HeroID == heroid)
                        {
                            Role.Instance.Heros[i].weapon = new Equipment.EquipmentData();
                            Weapon.GetComponent<WeaponItem>().listid = -1;
                            WeaponTest();

                            break;
                        }
                    }
                    new ShowTip().showtip("装备失败");
                }

            }
            else
            {
                new ShowTip().showtip("网络异常");
            }
        }

        /// <summary>
        /// Handles the reply to request 1021. Result 1 starts the gold bar coroutine, and the level
        /// is raised only when that bar fills; 0 and -1 only show a tip. Result 2 shows a tip too,
        /// and when the slot's weapon has WeaponID 1 it first sets that weapon's icon to the sprite
        /// sword and redraws the panel. Any other Result does nothing, and a null reply shows 网络异常.
        /// </summary>
        private void LevelUpWeaponCallback(ActionResult actionResult)
        {
            ShowTip sw = new ShowTip();
            if (actionResult != null)
            {
                if (actionResult.Get<int>("Result") == 1) //返回1
                {
                    // The cost is read now, before expchange raises the level and replaces the
                    // cost with the one for the next level.
                    StartCoroutine(expchange(Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponNeedGold));
                }
                else if (actionResult.Get<int>("Result") == 0) //返回0
                {
                    //升级失败 
                    sw.showtip("升级失败");
                }
                else if (actionResult.Get<int>("Result") == -1)//返回-1
                {
                    //金币不足
                    sw.showtip("金币不足");
                }
                else if (actionResult.Get<int>("Result") == 2)//返回2
                {
                    //达到强化上限    
                    if (Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponID == 1)
                    {
                        Equipment.EquipmentData e = new Equipment.EquipmentData();
                        e = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid];
                        e.WeaponIcon = "sword";
                        Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid] = e;
                        UpdateWeaponTest();
                    }
                    sw.showtip("达到强化上限");
                }
            }
            else
            {
                sw.showtip("网络异常");
            }

        }

        //恢复武器节点
        private void HideWeaponDetail()
        {
            // The panel stays active until the fade-out finishes and is then deactivated; the slot
            // click and list click activate it again before fading in.
            QuitWeaponDetailAnimation(GameUtility.FindDeepChild<TweenAlpha>(Weapon, "WeaponDetail"), () =>
            {
                GameUtility.FindDeepChild(Weapon, "WeaponDetail").gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Animates the gold bar, then applies the level-up. Each frame adds (useexp / 50) /
        /// useexp, which is 1/50, so for any nonzero cost the bar fills in about 50 frames, and the
        /// label shows the gold still left. Example with useexp 500: after the first frame the
        /// value is 0.02 and the label reads 500 - 10 = 490.
        /// </summary>
        IEnumerator expchange(int useexp)
        {
            while (WeaponGold.value < 1)
            {
                WeaponGold.value += (useexp / 50f) / (float)(useexp);
                WeaponGoldNeedNum.text = (useexp - (int)(useexp * WeaponGold.value)).ToString();
                yield return new WaitForEndOfFrame();
            }
            // The level-up runs only when the bar value equals 1 exactly after the loop. The level
            // and cost labels set before the write-back read the list entry, which still holds the
            // old values; the final UpdateWeaponTest redraws all labels from the updated entry.
            if (WeaponGold.value == 1)
            {
                Equipment.EquipmentData e = new Equipment.EquipmentData();
                e = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid];
                // The copy goes up one level, gets the cost WeaponGoldCalc returns for the new
                // level, and gains AttackG on its Attack: Attack 100 with AttackG 12 becomes 112.
                e.WeaponLevel++;
                WeaponLevel.text = "Lv" + Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponLevel.ToString();
                // The bar is emptied for the next level-up.
                WeaponGold.value = 0;
                e.WeaponNeedGold = Equipment.Instance.WeaponGoldCalc(e.WeaponLevel);
                WeaponGoldNeedNum.text = Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid].WeaponNeedGold.ToString();
                e.Attack += e.AttackG;
                Role.Instance.Weapons[Weapon.GetComponent<WeaponItem>().listid] = e;
                UpdateWeaponTest();
            }
        }
    }
}

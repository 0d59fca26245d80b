/*
 * Builds and runs a popup for one hero's skills: it lists the hero's three base skills and each
 * one's two combo follow-ups, lets the player bind one follow-up per base skill, and lets locked
 * follow-ups be unlocked for gold. ShowWindow rebuilds the lists from the shared Role.Instance
 * data through InitSkillList, which calls SetSkillChoose once for each base skill and slot.
 * Clicking a base entry opens the ComboSkill panel through SetComboSkill. The panel's click
 * handlers write the chosen ID into Role.Instance.ComboSkill1..3 and raise ModifySig, and closing
 * the panel sends all three values to the server only when that flag is raised. The unlock dialog
 * sends heroid and nowskillid, and UnLockSkillCallback clears the lock on nowsk, so SetHeroid must
 * run before ShowWindow.
 */
using BriroFen;
using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// Popup window with a TweenScale enter and quit animation on the "Center" child; it implements
    /// IWindowAnimation so the animations can be played, reversed and reset.
    /// </summary>
    public class UISkillBox : UIBaseWindow, IWindowAnimation
    {
        //objprefab
        public GameObject SkillChoose;
        // Private Components
        private UILabel lbMsg;

        /// <summary>
        /// Button captions, set by the SetXxxBtnCallBack methods together with each button's click
        /// handler.
        /// </summary>
        private UILabel lbCenter;
        private UILabel lbRight;
        private UILabel lbLeft;

        /// <summary>
        /// Generic buttons that stay as they are until a SetXxxBtnCallBack call activates one and
        /// gives it a handler.
        /// </summary>
        private GameObject btnLeft;
        private GameObject btnRight;
        private GameObject btnCenter;

        /// <summary>
        /// Closes the combo panel first if it is open, and otherwise closes the whole box.
        /// </summary>
        private GameObject btnClose;

        /// <summary>
        /// Holds the TweenScale that both EnterAnimation and QuitAnimation play.
        /// </summary>
        private GameObject objAnimation;

        /// <summary>
        /// Receives one clickable entry per base skill; an entry's sibling index (0..2) picks which
        /// ComboSkill slot it edits.
        /// </summary>
        private GameObject skillListGrid_base;

        /// <summary>
        /// Receives the combo follow-up entries; they get no click handler.
        /// </summary>
        private GameObject skillListGrid_combo;

        private TweenScale twScale;

        /// <summary>
        /// Object whose UITeam is refreshed by MatchHeroChangeCallback after a successful hero
        /// swap.
        /// </summary>
        private GameObject origin;
        /// <summary>
        /// Confirmation dialog for unlocking a locked combo skill; it starts hidden and is hidden
        /// again on Yes, on No and on HideWindow.
        /// </summary>
        private GameObject UnLockSkill;
        private GameObject UnLockSkillYes;
        private GameObject UnLockSkillNo;

        /// <summary>
        /// Combo slot whose lock was last clicked; UnLockSkillCallback clears its lock when the
        /// server replies.
        /// </summary>
        private GameObject nowsk;
        /// <summary>
        /// Combo detail panel, shown when a base entry is clicked and filled by SetComboSkill.
        /// </summary>
        private GameObject ComboChoose;
        private GameObject ComboSkill;

        /// <summary>
        /// First combo slot in ComboSkill: the skill object, its lock overlay, and its "choose"
        /// frame, which toggles selection when clicked.
        /// </summary>
        private GameObject combo1skill;
        private GameObject combo1lock;
        private GameObject combo1choose;

        /// <summary>
        /// Second combo slot, with the same three parts as the first.
        /// </summary>
        private GameObject combo2skill;
        private GameObject combo2lock;
        private GameObject combo2choose;

        private int orid;
        /// <summary>
        /// HeroID, not an array index, of the hero whose skills are shown; every lookup in this
        /// class keys on it.
        /// </summary>
        private int heroid;
        /// <summary>
        /// Skill ID the unlock dialog's Yes button sends, set when a lock is clicked.
        /// </summary>
        private int nowskillid;

        private int boxtype;
        /// <summary>
        /// Raised by any combo toggle and cleared after the combo IDs are sent, so the close button
        /// only sends a request when something changed.
        /// </summary>
        private bool ModifySig;

        /// <summary>
        /// windowID and windowData are set before base.InitWindowOnAwake runs; all child lookups
        /// and click handlers are wired once here.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_SkillBox;
            InitWindowData();

            base.InitWindowOnAwake();

            lbMsg = FindDeepChild<UILabel>(gameObject, "Message");

            btnCenter = FindDeepChild(gameObject, "Center/Btns/CenterBtn").gameObject;
            btnRight = FindDeepChild(gameObject, "Center/Btns/RightBtn").gameObject;
            btnLeft = FindDeepChild(gameObject, "Center/Btns/LeftBtn").gameObject;
            btnClose = FindDeepChild(gameObject, "Btns/Close").gameObject;
            objAnimation = FindDeepChild(gameObject, "Center").gameObject;

            lbCenter = FindDeepChild<UILabel>(gameObject, "Btns/CenterBtn/Label");
            lbLeft = FindDeepChild<UILabel>(gameObject, "Btns/LeftBtn/Label");
            lbRight = FindDeepChild<UILabel>(gameObject, "Btns/RightBtn/Label");

            skillListGrid_base = FindDeepChild(gameObject, "Center/skillList_base/Left Scroll View/Grid").gameObject;
            skillListGrid_combo = FindDeepChild(gameObject, "Center/skillList_combo/Left Scroll View/Grid").gameObject;

            UnLockSkill = FindDeepChild(gameObject, "Center/UnLockSkill").gameObject;
            ComboSkill = FindDeepChild(gameObject, "Center/ComboSkill").gameObject;

            // The combo slot paths are searched under ComboSkill, and the lock and choose parts
            // under each slot's skill object.
            combo1skill = FindDeepChild(ComboSkill, "GreenSkill/SkillList/SubPanel/Table/Combo1/Skill").gameObject;
            combo1lock = FindDeepChild(combo1skill, "Skill_Lock").gameObject;
            combo1choose = FindDeepChild(combo1skill, "choose").gameObject;
            combo2skill = FindDeepChild(ComboSkill, "GreenSkill/SkillList/SubPanel/Table/Combo2/Skill").gameObject;
            combo2lock = FindDeepChild(combo2skill, "Skill_Lock").gameObject;
            combo2choose = FindDeepChild(combo2skill, "choose").gameObject;

            // Both overlays start hidden so the window first shows only the base list.
            NGUITools.SetActive(UnLockSkill, false);
            NGUITools.SetActive(ComboSkill, false); // hidden in the prefab too, until a skill is clicked
            UnLockSkillYes = FindDeepChild(UnLockSkill, "btnYes").gameObject;
            UnLockSkillNo = FindDeepChild(UnLockSkill, "btnNo").gameObject;
            UIEventListener.Get(UnLockSkillNo).onClick = delegate (GameObject obj) {
                NGUITools.SetActive(UnLockSkill, false);
            };
            // The gold check is made on the client against Role.Instance.Gold before the request
            // is sent. The dialog closes straight away in both branches, and the server's answer
            // is handled later in UnLockSkillCallback.
            UIEventListener.Get(UnLockSkillYes).onClick = delegate (GameObject obj) {
                if (Role.Instance.Gold >= 500)
                {
                    ActionParam param = new ActionParam();
                    // Both values are sent as strings; nowskillid comes from the last lock clicked
                    // in SetComboSkill.
                    param["HeroID"] = heroid.ToString();
                    param["SkillID"] = nowskillid.ToString();
                    Net.Instance.Send(1018, UnLockSkillCallback, param);
                }
                else
                {

                    new ShowTip().showtip("金币不足");
                }
                NGUITools.SetActive(UnLockSkill, false);
            };

            // Two-level close: the first click only folds the combo panel and flushes pending
            // combo choices, and a second click closes the box through UIManager.
            UIEventListener.Get(btnClose).onClick = delegate (GameObject obj) {
                if (ComboSkill.activeSelf)
                {
                    NGUITools.SetActive(ComboSkill, false);
                    if (ModifySig)
                    {
                        // Sends all three current combo slots at once, not just the changed one.
                        ActionParam param = new ActionParam();
                        param["HeroID"] = heroid;
                        param["ComboSkill1"] = Role.Instance.ComboSkill1;
                        param["ComboSkill2"] = Role.Instance.ComboSkill2;
                        param["ComboSkill3"] = Role.Instance.ComboSkill3;
                        // No callback is given, so the reply to this request is not handled here.
                        Net.Instance.Send(1015, null, param);
                        // Cleared right after sending so a later close with no new toggles sends
                        // nothing.
                        ModifySig = false;
                    }
                }
                else
                {
                    UIManager.GetInstance().CloseSkillBox();
                }
            };

        }

        public override void InitWindowData()
        {
            base.InitWindowData();

            // A popup with a background collider; showMode DoNothing.
            windowData.windowType = UIWindowType.PopUp;
            windowData.showMode = UIWindowShowMode.DoNothing;
            windowData.colliderMode = UIWindowColliderMode.WithBg;
        }

        /// <summary>
        /// Rebuilds both grids from scratch each time the window is shown. If Role.Instance.Skills
        /// is null nothing happens, and entries from the last build stay.
        /// </summary>
        public void InitSkillList()//技能选择界面
        {
            if (Role.Instance.Skills != null)
            {
                // DestroyImmediate removes the child at once, so childCount drops every pass; a
                // deferred Destroy would leave childCount unchanged and the loop would never end.
                while (skillListGrid_base.transform.childCount > 0)
                {
                    DestroyImmediate(skillListGrid_base.transform.GetChild(0).gameObject);
                }
                while (skillListGrid_combo.transform.childCount > 0)
                {
                    DestroyImmediate(skillListGrid_combo.transform.GetChild(0).gameObject);
                }

                // Index into Role.Instance.Heros for heroid; it falls back to 0 when no hero has
                // that ID.
                int idnum = FindIndexOfHeroByID(heroid);
                // A rebuild drops any unsent combo change flag.
                ModifySig = false;
                // Each pass i adds base skill i to the base grid (cbid 0), then its Combo1 and
                // Combo2 to the combo grid. For example, with Skill1ID 3, Combo1 4 and Combo2 5,
                // the base grid gets 3 and the combo grid gets 4 then 5. Because base entries are
                // added in order, their sibling indexes are 0, 1 and 2, matching i.
                for (int i = 0; i < 3; i++)
                {
                    if (i == 0)
                    {
                        SetSkillChoose(Role.Instance.Heros[idnum].Skill1ID, 0);
                        SetSkillChoose(Role.Instance.Heros[idnum].Skill1ID, 1);
                        SetSkillChoose(Role.Instance.Heros[idnum].Skill1ID, 2);
                    }
                    else if (i == 1)
                    {
                        SetSkillChoose(Role.Instance.Heros[idnum].Skill2ID, 0);
                        SetSkillChoose(Role.Instance.Heros[idnum].Skill2ID, 1);
                        SetSkillChoose(Role.Instance.Heros[idnum].Skill2ID, 2);
                    }
                    else if (i == 2)
                    {
                        SetSkillChoose(Role.Instance.Heros[idnum].Skill3ID, 0);
                        SetSkillChoose(Role.Instance.Heros[idnum].Skill3ID, 1);
                        SetSkillChoose(Role.Instance.Heros[idnum].Skill3ID, 2);
                    }
                }
                // Only the base grid is told to lay out again here.
                skillListGrid_base.GetComponent<UIGrid>().repositionNow = true;
            }
        }

        /// <summary>
        /// Linear scan over Heros by HeroID that returns the array index of the first match, or 0
        /// when none matches.
        /// </summary>
        private int FindIndexOfHeroByID(int hid)//查找hero主键是否存在
        {
            int count = Role.Instance.Heros.Length;
            int hindex = 0;
            for (int i = 0; i < count; i++)
            {
                if (hid == Role.Instance.Heros[i].HeroID)
                {
                    hindex = i;
                    break;
                }
            }
            return hindex;
        }

        /// <summary>
        /// Adds one entry for skill sid. With cbid 0 it is a base entry in the base grid, always
        /// shown unlocked and clickable; with cbid 1 or 2 it is that skill's Combo1 or Combo2 in
        /// the combo grid, with its lock hidden only when the hero has unlocked it.
        /// </summary>
        private void SetSkillChoose(int sid, int cbid)//初始化技能选择面板,cbid 0,1,2 ,为技能选择指示
        {
            GameObject sk;
            if (cbid == 0)
            {
                sk = NGUITools.AddChild(skillListGrid_base, this.SkillChoose);
                FindDeepChild(sk, "Skill_Lock").gameObject.SetActive(false);//默认技能解锁
                // The handler reads the entry's sibling index at click time, and SetComboSkill
                // uses it as the slot (0..2) to edit.
                UIEventListener.Get(sk).onClick = delegate (GameObject a)
                {
                    NGUITools.SetActive(ComboSkill, true);
                    SetComboSkill(sk.GetComponent<SkillChoose>().GetSkillID(), sk.transform.GetSiblingIndex());
                };
            }
            else
            {
                sk = NGUITools.AddChild(skillListGrid_combo, this.SkillChoose);
            }
            // Looks up the entry's target ID (sid itself, or its combo ID) in Skills. When nothing
            // matches, the entry stays a bare copy of the prefab with no ID or text.
            for (int i = 0; i < Role.Instance.Skills.Length; i++)
            {
                if (Role.Instance.Skills[i].SkillID == GetComboID(sid, cbid))
                {
                    sk.transform.GetComponent<SkillChoose>().SetSkillID(Role.Instance.Skills[i].SkillID);
                    // GetUnLockSkill expects the hero's array index, not its HeroID, hence the
                    // FindIndexOfHeroByID call.
                    if (GetUnLockSkill(FindIndexOfHeroByID(heroid), Role.Instance.Skills[i].SkillID))//解锁判定
                    {
                        FindDeepChild(sk, "Skill_Lock").gameObject.SetActive(false);//解锁技能
                    }
                    // Icon sprite names are "Skill_ID_" followed by the skill's SkillIcon value.
                    sk.transform.Find("Skill_Icon").GetComponent<UISprite>().spriteName = "Skill_ID_" + Role.Instance.Skills[i].SkillIcon;
                    sk.transform.Find("Skill_Name").GetComponent<UILabel>().text = Role.Instance.Skills[i].SkillName;
                    sk.transform.Find("Skill_ComboType").GetComponent<UILabel>().text = ComboType(Role.Instance.Skills[i].ComboType);
                    // '@' in stored descriptions marks a line break.
                    sk.transform.Find("Skill_Describ").GetComponent<UILabel>().text = Role.Instance.Skills[i].SkillDescrib.Replace('@', '\n');
                    break;
                }
            }
        }

        private void UpdateComboSkill()
        {
            Debug.Log(Role.Instance.ComboSkill1 + " " + Role.Instance.ComboSkill2 + " " + Role.Instance.ComboSkill3);
        }

        /// <summary>
        /// hid is an index into Heros, not a HeroID. Returns true only when sid appears in that
        /// hero's UnLockSkill list; the loop stops at the first match, so i &lt; Count means it was
        /// found.
        /// </summary>
        private bool GetUnLockSkill(int hid, int sid)
        {
            int i = 0;
            for (; i < Role.Instance.Heros[hid].UnLockSkill.Count; i++)
            {
                if (Role.Instance.Heros[hid].UnLockSkill[i] == sid)
                {
                    break;
                }
            }
            if (i < Role.Instance.Heros[hid].UnLockSkill.Count)//找到
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a base skill and slot to the skill to show: cbid 0 returns sid unchanged, 1 returns
        /// its Combo1, and 2 or any other value returns its Combo2.
        /// </summary>
        private int GetComboID(int sid, int cbid)//获取技能组合连携ID
        {
            int i = 0;
            for (; i < Role.Instance.Skills.Length; i++)
            {
                if (Role.Instance.Skills[i].SkillID == sid)
                {
                    break;
                }
            }
            if (cbid == 0)
            {
                return sid;
            }
            else if (cbid == 1)
            {
                return Role.Instance.Skills[i].Combo1;
            }
            else
            {
                return Role.Instance.Skills[i].Combo2;
            }
        }

        /// <summary>
        /// reset window
        /// </summary>
        public override void ResetWindow()
        {
            base.ResetWindow();
        }

        public void SetMsg(string msg)
        {
            lbMsg.text = msg;
        }

        public void SetType(int type)
        {
            boxtype = type;
        }


        public void SetOrigin(GameObject ori)
        {
            origin = ori;
        }

        public void SetOrid(int id)
        {
            orid = id;
        }

        public void SetHeroid(int hid)
        {
            heroid = hid;
        }


        /// <summary>
        /// Sets the caption, activates the button and replaces any earlier click handler with
        /// callBack; the same applies to the left and right variants.
        /// </summary>
        public void SetCenterBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
        {
            lbCenter.text = msg;
            NGUITools.SetActive(btnCenter, true);
            UIEventListener.Get(btnCenter).onClick = callBack;
        }

        public void SetLeftBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
        {
            lbLeft.text = msg;
            NGUITools.SetActive(btnLeft, true);
            UIEventListener.Get(btnLeft).onClick = callBack;
        }

        public void SetRightBtnCallBack(string msg, UIEventListener.VoidDelegate callBack)
        {
            lbRight.text = msg;
            NGUITools.SetActive(btnRight, true);
            UIEventListener.Get(btnRight).onClick = callBack;
        }

        /// <summary>
        /// The list is rebuilt before the window activates, and IsLock stays true until the enter
        /// tween finishes.
        /// </summary>
        public override void ShowWindow()
        {
            InitSkillList();
            NGUITools.SetActive(gameObject, true);
            IsLock = true;
            EnterAnimation(delegate ()
            {
                IsLock = false;
            });
        }

        /// <summary>
        /// After the reverse tween ends, the window, the unlock dialog and the combo panel are all
        /// hidden, so the next show starts with only the base list visible.
        /// </summary>
        public override void HideWindow(System.Action onComplete)
        {
            IsLock = true;
            QuitAnimation(delegate ()
            {
                IsLock = false;
                NGUITools.SetActive(gameObject, false);
                NGUITools.SetActive(UnLockSkill, false);
                NGUITools.SetActive(ComboSkill, false);
                if (onComplete != null)
                    onComplete();
            });

        }

        /// <summary>
        /// The tween is fetched on first use. EventDelegate.Set replaces any earlier onFinished
        /// handler, so only the latest enter or quit callback runs.
        /// </summary>
        public void EnterAnimation(global::EventDelegate.Callback onComplete)
        {
            if (twScale == null)
                twScale = objAnimation.GetComponent<TweenScale>();

            twScale.PlayForward();
            EventDelegate.Set(twScale.onFinished, onComplete);
        }

        public void QuitAnimation(global::EventDelegate.Callback onComplete)
        {
            if (twScale == null)
                twScale = objAnimation.GetComponent<TweenScale>();

            twScale.PlayReverse();
            EventDelegate.Set(twScale.onFinished, onComplete);
        }

        /// <summary>
        /// Does nothing until an enter or quit animation has fetched the tween.
        /// </summary>
        public void ResetAnimation()
        {
            if (twScale != null)
                twScale.ResetToBeginningExtension();
        }

        //服务器返回
        private void MatchHeroChangeCallback(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                origin.GetComponent<UITeam>().UpdateTeamHero();
                Debug.Log(origin.name);
                new ShowTip().showtip("替换队员成功");
            }
            else
            {
                new ShowTip().showtip("替换队员失败");
            }

        }

        /// <summary>
        /// A null result counts as failure. On success only the slot recorded in nowsk is redrawn,
        /// with its lock hidden and its frame switched to the normal sprite.
        /// </summary>
        private void UnLockSkillCallback(ActionResult actionResult)
        {
            if (actionResult != null)
            {
                if (nowsk != null)
                {
                    FindDeepChild(nowsk, "Skill_Lock").gameObject.SetActive(false);
                    FindDeepChild<UISprite>(nowsk, "choose").spriteName = "frame_skillc_normal";
                }
                new ShowTip().showtip("解锁技能");
            }
            else
            {
                new ShowTip().showtip("失败");
            }
        }

        /// <summary>
        /// Maps a combo type code to its label: 1 gives "2", 2 gives "2+", and 0 or any other value
        /// gives an empty string.
        /// </summary>
        private string ComboType(int ct)//类型转换
        {
            if (ct == 0)
            {
                return string.Empty;
            }
            else if (ct == 1)
            {
                return "2";
            }
            else if (ct == 2)
            {
                return "2+";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shows a slot's "choose/c" marker only when the stored combo for base slot iid
        /// (ComboSkill1, 2 or 3) equals comid; an iid outside 0..2 leaves the marker as it is.
        /// </summary>
        private void InitComboSkill(int iid, int comid, GameObject csk)
        {
            if (iid == 0)
            {
                if (Role.Instance.ComboSkill1 != comid)
                {
                    GameUtility.FindDeepChild<UISprite>(csk, "choose/c").gameObject.SetActive(false);
                }
                else
                {
                    GameUtility.FindDeepChild<UISprite>(csk, "choose/c").gameObject.SetActive(true);
                }
            }
            else if (iid == 1)
            {
                if (Role.Instance.ComboSkill2 != comid)
                {
                    GameUtility.FindDeepChild<UISprite>(csk, "choose/c").gameObject.SetActive(false);
                }
                else
                {
                    GameUtility.FindDeepChild<UISprite>(csk, "choose/c").gameObject.SetActive(true);
                }
            }
            else if (iid == 2)
            {
                if (Role.Instance.ComboSkill3 != comid)
                {
                    GameUtility.FindDeepChild<UISprite>(csk, "choose/c").gameObject.SetActive(false);
                }
                else
                {
                    GameUtility.FindDeepChild<UISprite>(csk, "choose/c").gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Fills the combo panel for base skill sid, whose position in the base grid is iid. Both
        /// click handlers are reassigned on every call so they capture the current iid.
        /// </summary>
        private void SetComboSkill(int sid, int iid)
        {
            // Toggle: if the marker is off, this slot's skill ID goes into ComboSkill(iid+1), its
            // marker turns on and the other slot's turns off, so at most one combo is bound per
            // base skill. If the marker is on, the stored combo is set to 0. Either way ModifySig
            // is raised. For example, with iid 1, a first click stores combo1's ID in ComboSkill2
            // and a second click resets ComboSkill2 to 0.
            UIEventListener.Get(combo1choose).onClick = delegate (GameObject a)
            {
                if (!GameUtility.FindDeepChild<UISprite>(combo1skill, "choose/c").gameObject.activeSelf)
                {
                    if (iid == 0)
                    {
                        Role.Instance.ComboSkill1 = combo1skill.transform.GetComponent<SkillCombo>().GetSkillID();
                    }
                    else if (iid == 1)
                    {
                        Role.Instance.ComboSkill2 = combo1skill.transform.GetComponent<SkillCombo>().GetSkillID();
                    }
                    else if (iid == 2)
                    {
                        Role.Instance.ComboSkill3 = combo1skill.transform.GetComponent<SkillCombo>().GetSkillID();
                    }
                    GameUtility.FindDeepChild<UISprite>(combo1skill, "choose/c").gameObject.SetActive(true);
                    GameUtility.FindDeepChild<UISprite>(combo2skill, "choose/c").gameObject.SetActive(false);
                    // CheckTask on the train window is called only when a combo is selected, not
                    // when one is cleared.
                    UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).CheckTask(0, 5);
                }
                else
                {
                    if (iid == 0)
                    {
                        Role.Instance.ComboSkill1 = 0;
                    }
                    else if (iid == 1)
                    {
                        Role.Instance.ComboSkill2 = 0;
                    }
                    else if (iid == 2)
                    {
                        Role.Instance.ComboSkill3 = 0;
                    }
                    GameUtility.FindDeepChild<UISprite>(combo1skill, "choose/c").gameObject.SetActive(false);
                }
                ModifySig = true;
            };
            UIEventListener.Get(combo2choose).onClick = delegate (GameObject a)
            {
                if (!GameUtility.FindDeepChild<UISprite>(combo2skill, "choose/c").gameObject.activeSelf)
                {
                    if (iid == 0)
                    {
                        Role.Instance.ComboSkill1 = combo2skill.transform.GetComponent<SkillCombo>().GetSkillID();
                    }
                    else if (iid == 1)
                    {
                        Role.Instance.ComboSkill2 = combo2skill.transform.GetComponent<SkillCombo>().GetSkillID();
                    }
                    else if (iid == 2)
                    {
                        Role.Instance.ComboSkill3 = combo2skill.transform.GetComponent<SkillCombo>().GetSkillID();
                    }
                    GameUtility.FindDeepChild<UISprite>(combo1skill, "choose/c").gameObject.SetActive(false);
                    GameUtility.FindDeepChild<UISprite>(combo2skill, "choose/c").gameObject.SetActive(true);
                    UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).CheckTask(0, 5);
                }
                else
                {
                    if (iid == 0)
                    {
                        Role.Instance.ComboSkill1 = 0;
                    }
                    else if (iid == 1)
                    {
                        Role.Instance.ComboSkill2 = 0;
                    }
                    else if (iid == 2)
                    {
                        Role.Instance.ComboSkill3 = 0;
                    }
                    GameUtility.FindDeepChild<UISprite>(combo2skill, "choose/c").gameObject.SetActive(false);
                }
                ModifySig = true;
            };

            // Finds the base skill by ID to fill the panel header, then scans all skills again for
            // its two combo IDs.
            for (int i = 0; i < Role.Instance.Skills.Length; i++)
            {
                if (Role.Instance.Skills[i].SkillID == sid)
                {
                    GameUtility.FindDeepChild<UILabel>(ComboSkill, "Skill_Describ").text = Role.Instance.Skills[i].SkillDescrib.Replace('@', '\n');
                    GameUtility.FindDeepChild<UILabel>(ComboSkill, "Skill_Name").text = Role.Instance.Skills[i].SkillName;
                    GameUtility.FindDeepChild<UISprite>(ComboSkill, "Skill_Icon").spriteName = "Skill_ID_" + Role.Instance.Skills[i].SkillIcon;

                    // The else-if means a skill matching Combo1 is never also tested against
                    // Combo2.
                    for (int j = 0; j < Role.Instance.Skills.Length; j++)//初始化EX技能
                    {
                        if (Role.Instance.Skills[j].SkillID == Role.Instance.Skills[i].Combo1)
                        {
                            combo1skill.GetComponent<SkillCombo>().SetSkillID(Role.Instance.Skills[i].Combo1);
                            // Here the hero is found by scanning for its HeroID, and the loop
                            // index k is passed to GetUnLockSkill as the array index.
                            for (int k = 0; k < Role.Instance.Heros.Length; k++)
                            {
                                if (Role.Instance.Heros[k].HeroID == heroid)
                                {
                                    if (GetUnLockSkill(k, Role.Instance.Skills[i].Combo1))
                                    {
                                        // Unlocked: the lock is removed, the normal frame is set
                                        // and the marker is synced with the stored combo for iid.
                                        combo1lock.SetActive(false);
                                        combo1choose.GetComponent<UISprite>().spriteName = "frame_skillc_normal";
                                        InitComboSkill(iid, Role.Instance.Skills[i].Combo1, combo1skill);
                                    }
                                    else
                                    {
                                        // Locked: the lock frame is set, the marker is forced off,
                                        // and clicking the lock opens the unlock dialog for this
                                        // slot.
                                        combo1lock.SetActive(true);
                                        combo1choose.GetComponent<UISprite>().spriteName = "frame_skillc_lock";
                                        GameUtility.FindDeepChild<UISprite>(combo1skill, "choose/c").gameObject.SetActive(false);
                                        UIEventListener.Get(combo1lock).onClick = delegate (GameObject a)
                                        {
                                            NGUITools.SetActive(UnLockSkill, true);
                                            GameUtility.FindDeepChild<GetRoleResource>(UnLockSkill, "gold/gold_num").GetGold();
                                            // These two fields are what the dialog's Yes button
                                            // and UnLockSkillCallback act on.
                                            nowskillid = combo1skill.GetComponent<SkillCombo>().GetSkillID();
                                            nowsk = combo1skill;

                                            // The hint text depends on the skill ID; any ID other
                                            // than 4, 6 or 8 gets an empty hint.
                                            string tip_lock = string.Empty;
                                            if (nowskillid == 4)
                                            {
                                                tip_lock = "完成任务[00FF00]森林中的邂逅3[-]";
                                            }
                                            else if (nowskillid == 6)
                                            {
                                                tip_lock = "完成任务[FFFF00]木料危机[-]";
                                            }
                                            else if (nowskillid == 8)
                                            {
                                                tip_lock = "完成任务[00FF00]群狼之王：奥兰特[-]";
                                            }
                                            GameUtility.FindDeepChild<UILabel>(UnLockSkill, "lbUnLock").text = tip_lock;
                                        };
                                    }
                                }
                            }
                            // Name, icon and description come from the combo skill j, not the base
                            // skill i.
                            GameUtility.FindDeepChild<UILabel>(ComboSkill, "GreenSkill/SkillList/SubPanel/Table/Combo1/Skill/name").text = Role.Instance.Skills[j].SkillName;
                            GameUtility.FindDeepChild<UISprite>(ComboSkill, "GreenSkill/SkillList/SubPanel/Table/Combo1/Skill/icon").spriteName = "Skill_ID_" + Role.Instance.Skills[j].SkillIcon;
                            GameUtility.FindDeepChild<UILabel>(ComboSkill, "GreenSkill/SkillList/SubPanel/Table/Combo1/Tween/Label - Description").text = Role.Instance.Skills[j].SkillDescrib;
                        }
                        else if (Role.Instance.Skills[j].SkillID == Role.Instance.Skills[i].Combo2)
                        {
                            // Same flow as the Combo1 branch, applied to the second slot's
                            // objects.
                            combo2skill.GetComponent<SkillCombo>().SetSkillID(Role.Instance.Skills[i].Combo2);
                            for (int k = 0; k < Role.Instance.Heros.Length; k++)
                            {
                                if (Role.Instance.Heros[k].HeroID == heroid)
                                {
                                    if (GetUnLockSkill(k, Role.Instance.Skills[i].Combo2))
                                    {
                                        combo2lock.SetActive(false);
                                        combo2choose.GetComponent<UISprite>().spriteName = "frame_skillc_normal";
                                        InitComboSkill(iid, Role.Instance.Skills[i].Combo2, combo2skill);
                                    }
                                    else
                                    {
                                        combo2lock.SetActive(true);
                                        combo2choose.GetComponent<UISprite>().spriteName = "frame_skillc_lock";
                                        GameUtility.FindDeepChild<UISprite>(combo2skill, "choose/c").gameObject.SetActive(false);
                                        UIEventListener.Get(combo2lock).onClick = delegate (GameObject a)
                                        {
                                            NGUITools.SetActive(UnLockSkill, true);
                                            GameUtility.FindDeepChild<GetRoleResource>(UnLockSkill, "gold/gold_num").GetGold();
                                            nowskillid = combo2skill.GetComponent<SkillCombo>().GetSkillID();
                                            nowsk = combo2skill;
                                            // No second combo has an unlock hint.
                                            GameUtility.FindDeepChild<UILabel>(UnLockSkill, "lbUnLock").text = string.Empty;
                                        };
                                    }
                                }
                            }
                            GameUtility.FindDeepChild<UILabel>(ComboSkill, "GreenSkill/SkillList/SubPanel/Table/Combo2/Skill/name").text = Role.Instance.Skills[j].SkillName;
                            GameUtility.FindDeepChild<UISprite>(ComboSkill, "GreenSkill/SkillList/SubPanel/Table/Combo2/Skill/icon").spriteName = "Skill_ID_" + Role.Instance.Skills[j].SkillIcon;
                            GameUtility.FindDeepChild<UILabel>(ComboSkill, "GreenSkill/SkillList/SubPanel/Table/Combo2/Tween/Label - Description").text = Role.Instance.Skills[j].SkillDescrib;
                        }
                    }
                    break;
                }
            }
        }

    }

}

/*
 * Drives the skill screen: a scrolling list of five skill items plus twelve equip slots in three
 * frames of four, each slot carrying a UISkillInfo and a child mark whose active state means
 * "chosen". Showing the window plays a position tween, marks the slots matching
 * Role.Instance.Skill1 to Skill4 and rebuilds the list. The select button sets opmode to 1, where
 * slot clicks toggle marks under three limits: four in total, two per frame, unlocked slots only.
 * The finish button copies the marked skill ids into Role.Instance, returns to opmode 0 and sends
 * an equip request whose reply only shows a tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BriroFen
{
    /// <summary>
    /// UI技能界面
    /// </summary>
    public class UISkill : UIBaseWindow, IWindowAnimation
    {

        /// <summary>
        /// Five tiers in list order; each entry becomes an item's name and, with a "frame-" prefix,
        /// its frame sprite, and UISkillDetail.Skilldetail keys its stats on the same five strings.
        /// </summary>
        private string[] headIcons = {"gray" , "green" , "blue" , "purple" , "orange" };///<技能图标


        public GameObject itemTemplate;///<技能克隆模板

        /// <summary>
        /// 0 is browse mode and 1 is choose mode; SelectSkill sets it, show and hide reset it to 0,
        /// and BtnSkill reads it to decide what a slot click does.
        /// </summary>
        private int opmode;
        /// <summary>
        /// Count of marked slots, refreshed by SelectNum after each slot click, on each show and when
        /// choosing starts. BtnSkill refuses a new mark while it is 4.
        /// </summary>
        private int skillNum;

        private Transform objEffect;///<特效
        
        private UISkillManager SkillWindowManager;///< UISkill内置窗口管理

        private Transform itemsGrid;///<技能列表父物体

        
        private UIScrollView scrollView;///<技能列表滚动视图

        private GameObject btnSelectSkill;///<选择技能
        private GameObject btnSelectSkillFni;///<选择技能完成
        private UILabel lbSelectedNum;

        /// <summary>
        /// Twelve slots: indices 0-3 are the left frame, 4-7 the centre and 8-11 the right, so
        /// index / 4 is the frame number PreCheck takes. A slot is marked when child 0 of its child
        /// 0 is active.
        /// </summary>
        private GameObject[] btnSkill;///<技能图标

        private GameObject btnGoToMatch;
        private GameObject btnGoToLevel;
        private Transform trsAnimation;///<动画

        private TweenPosition twPosition;

        private GameObject Highlight;///<技能栏

        /// <summary>
        /// Scratch buffer for the finish handler: ids of the marked slots in slot order, with -1
        /// where fewer than four are marked.
        /// </summary>
        private int[] skillchoose;///<选择的技能


        ///<summary>
        /// 启动窗口
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Skill;
            preWindowID = WindowID.WindowID_MainMenu;

            InitWindowData();

            base.InitWindowOnAwake();///<调用父类

            skillchoose = new int[4];///技能选择

            objEffect = GameUtility.FindDeepChild(gameObject, "EffectParent");///<特效

            itemsGrid = GameUtility.FindDeepChild(gameObject, "LeftAnchor/LeftMain/Container - Left/Scroll View/Grid");///<技能物品列表父物体
            Debug.Log(itemsGrid.childCount.ToString());
            trsAnimation = GameUtility.FindDeepChild(gameObject, "Center/Sprite");///<动画

            btnSelectSkill = GameUtility.FindDeepChild(gameObject, "Center/Sprite/SelectSkill").gameObject;
            btnSelectSkillFni = GameUtility.FindDeepChild(gameObject, "Center/Sprite/SelectSkillFni").gameObject;

            Highlight = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Highlight").gameObject;

            lbSelectedNum = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/SelectedNum");


            // The three loops map frame-local names Skill_1 to Skill_4 to global indices; for
            // example, RightFrame/Skill_2 lands at 8 + 2 - 1 = 9.
            btnSkill = new GameObject[12];///<初始化

            for (int i = 0; i < 4; i++)
            {
                btnSkill[i] = GameUtility.FindDeepChild(gameObject, "Center/Sprite/LeftFrame/Skill_" + (i + 1).ToString() ).gameObject;
            }

            for (int i = 4; i < 8; i++)
            {
                btnSkill[i] = GameUtility.FindDeepChild(gameObject, "Center/Sprite/CenterFrame/Skill_" + (i - 3).ToString()).gameObject;
            }

            for (int i = 8; i < 12; i++)
            {
                btnSkill[i] = GameUtility.FindDeepChild(gameObject, "Center/Sprite/RightFrame/Skill_" + (i - 7).ToString()).gameObject;
            }
            // Editor wiring: the prefab numbers the slots 1..12 in their UISkillInfo.
            for (int i = 0; i < 12; i++) btnSkill[i].GetComponent<UISkillInfo>().skillframeid = i + 1;

            scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "LeftAnchor/LeftMain/Container - Left/Scroll View");

            btnGoToMatch = GameUtility.FindDeepChild(gameObject, "LeftAnchor/LeftMain/Btn_GotoMatch").gameObject;
            btnGoToLevel = GameUtility.FindDeepChild(gameObject, "LeftAnchor/LeftMain/Btn_GotoLevel").gameObject;

            SkillWindowManager = gameObject.GetComponent<UISkillManager>();///<实例化技能界面管理类


            // A manager added here is initialised here; an existing component is used as found.
            if (SkillWindowManager == null)///<动态添加实例
            {
                SkillWindowManager = gameObject.AddComponent<UISkillManager>();
                SkillWindowManager.InitWindowManager();
            }

            btnSelectSkillFni.SetActive(false);

            // The scene loads first, and only its completion callback shows the matching window
            // and passes it this window's id.
            UIEventListener.Get(btnGoToMatch).onClick = (GameObject go) =>
            {
                GameMonoHelper.GetInstance().LoadGameScene("AnimationCurve", () =>
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Matching);
                    UIManager.GetInstance().GetGameWindowScript<UIMatching>(WindowID.WindowID_Matching).SetMatchingData(windowID);
                }
                );
            };

            UIEventListener.Get(btnGoToLevel).onClick = (GameObject go) =>
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Level);

            };

            // Binding through BtnSkill gives each handler its own copy of the index. A lambda
            // written in this loop would capture the one shared i and see 12 in every handler.
            for (int i = 0; i < 12; i++)
            {
                BtnSkill(i);
            }

            // Enters choose mode. The select label is greyed and its collider disabled so it
            // cannot be pressed again, and the finish button appears.
            UIEventListener.Get(btnSelectSkill).onClick = (GameObject a) =>
            {
                btnSelectSkill.transform.GetChild(0).GetComponent<UILabel>().color = new Color(143.0f / 255.0f, 143.0f / 255.0f, 143.0f / 255.0f);
                btnSelectSkill.GetComponent<BoxCollider>().enabled = false;

                SelectSkill(0);

                btnSelectSkillFni.SetActive(true);
            };

            UIEventListener.Get(btnSelectSkillFni).onClick = (GameObject a) => 
            {
                // Cleared first so entries beyond the marked count hold -1 rather than ids from an
                // earlier run.
                for (int i = 0; i < 4; i++)
                {
                    skillchoose[i] = -1;
                }

                int j = 0;

                // Slots are scanned in order, so Skill1 to Skill4 follow slot position, not click
                // order. Marks in slots 2 and 9 give {id of slot 2, id of slot 9, -1, -1}.
                for (int i = 0; i < 12; i++)
                {
                    if (btnSkill[i].transform.GetChild(0).GetChild(0).gameObject.activeSelf == true)
                    {
                        skillchoose[j] = btnSkill[i].GetComponent<UISkillInfo>().skillid;
                        j++;
                    }
                }

                Debug.Log(skillchoose[0] + " " + skillchoose[1] + " " + skillchoose[2] + " " + skillchoose[3]);

                Role.Instance.Skill1 = skillchoose[0];
                Role.Instance.Skill2 = skillchoose[1];
                Role.Instance.Skill3 = skillchoose[2];
                Role.Instance.Skill4 = skillchoose[3];//全局定义玩家已装备的4个技能ID

                // Puts the select button back to its browse-mode colour and makes it clickable
                // again, as InitSkillEquiped does on show.
                btnSelectSkill.transform.GetChild(0).GetComponent<UILabel>().color = new Color(255 / 255.0f, 227 / 255.0f, 0);
                btnSelectSkill.GetComponent<BoxCollider>().enabled = true;

                SelectSkill(1);

                btnSelectSkillFni.SetActive(false);

                ActionParam param = new ActionParam();

                // The request carries an empty ActionParam. The Role fields are already written
                // before the reply, whatever EquipSkillCallback later reports.
                Net.Instance.Send(1015, EquipSkillCallback, param, true);//发送网络请求装备技能
            };


        }
        #region 重置窗口
        public override void ResetWindow()
        {
            scrollView.ResetPosition();
            GetWindowManager.ResetAllInControlWindows();
            ResetAnimation();///<重置动画位置
            //注意：不要调用base.ResetWindow() ，里面会SetActive,导致不能播放动画
        }
        #endregion
        #region 初始化窗口数据
        /// <summary>
        /// 初始化窗口数据
        /// </summary>
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.HideOther;
            windowData.windowType = UIWindowType.Normal;
            windowData.colliderMode = UIWindowColliderMode.Normal;

        }
        #endregion

        #region 显示窗口
        /// <summary>
        /// 显示窗口
        /// </summary>
        public override void ShowWindow()
        {
            NGUITools.SetActive(gameObject, true);
            EnterAnimation(() =>
            {
                Debug.Log("UISkill window's enter animation is over.");
            });
            // Every show starts in browse mode, even if the window was hidden during a choice.
            opmode = 0;

            // Marks are rebuilt from Role.Instance before the list is refilled; the refill runs as
            // a coroutine and finishes on a later frame.
            InitSkillEquiped();
        
            FillSkillItem();
        }
        #endregion

        /// <summary>
        /// Restores the browse-mode buttons and clears all twelve marks. It then marks the slots
        /// whose skill is one of Role.Instance.Skill1 to Skill4; -1 marks nothing.
        /// </summary>
        private void InitSkillEquiped()
        {
            Highlight.SetActive(false);
            btnSelectSkill.transform.GetChild(0).GetComponent<UILabel>().color = new Color(255 / 255.0f, 227 / 255.0f, 0);
            btnSelectSkill.GetComponent<BoxCollider>().enabled = true;
            btnSelectSkillFni.SetActive(false);

            for (int i = 0; i < 12; i++)
            {
                btnSkill[i].transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            }

            Debug.Log(Role.Instance.Skill1 + " " + Role.Instance.Skill2+ " " + Role.Instance.Skill3+ " " + Role.Instance.Skill4);

            // Only Skill1 is tested here. When it is -1, the loop is skipped and no slot is
            // marked, whatever Skill2 to Skill4 hold.
            if (Role.Instance.Skill1 != -1)
            {
                for (int i = 0; i < 12; i++)
                {
                    int id = btnSkill[i].GetComponent<UISkillInfo>().skillid;
                    // The Skills.Length test mirrors UISkillInfo.Start, which fills slot i from
                    // Skills[i + 1]. An id of -1 means a locked slot and is not marked here.
                    if (i + 1 < Role.Instance.Skills.Length && id != -1 && (id == Role.Instance.Skill1 || id == Role.Instance.Skill2 || id == Role.Instance.Skill3 || id == Role.Instance.Skill4))
                    {
                        btnSkill[i].transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    }
                }
            }   
            // Refreshes the counter and skillNum so the first choose-mode click sees the restored
            // count.
            SelectNum();
        }
        ///<summary>
        ///HideWindow
        ///</summary>
        public override void HideWindow(System.Action onComplete)
        {
            // The detail window is closed through the manager's singleton before the quit tween
            // starts.
            UISkillManager.GetInstance().HideWindow(WindowID.WindowID_Skill_OwnDetail, null);
            QuitAnimation(() =>
            {
                Debug.Log("UISkill window's Hide animation is over");
                NGUITools.SetActive(gameObject, false);

                if (onComplete != null)
                {
                    onComplete();
                }
            });

            // Mode and highlight reset at once, not when the tween ends.
            opmode = 0;
            Highlight.SetActive(false);
        }

        /// <summary>
        /// 入场动画
        /// </summary>
        public void EnterAnimation(EventDelegate.Callback onComplete)
        {

            // The tween is looked up on first use and cached. Enter plays it forward and Quit
            // plays the same tween in reverse.
            if (twPosition == null)
            {
                twPosition = trsAnimation.GetComponent<TweenPosition>();
            }

            twPosition.PlayForward();///<用TWPosition的目的是便于恢复动画状态
            // EventDelegate.Set replaces any earlier finish callback, so only the callback from
            // the latest Enter or Quit call runs.
            EventDelegate.Set(twPosition.onFinished, onComplete);


        }


        /// <summary>
        /// 退场动画
        /// </summary>        
        public void QuitAnimation(EventDelegate.Callback onComplete)
        {
            if (twPosition == null)
            {
                twPosition = trsAnimation.GetComponent<TweenPosition>();
            }

            twPosition.PlayReverse();
            EventDelegate.Set(twPosition.onFinished, onComplete);
        }
        /// <summary>
        /// 重设动画
        /// </summary>
        public void ResetAnimation()
        {
            // There is nothing to reset until an Enter or Quit call has cached the tween.
            if (twPosition != null)
            {
                twPosition.ResetToBeginningExtension();
            }

        }

        /// <summary>
        /// 填充技能列表
        /// </summary>
        private void FillSkillItem()
        {
            StartCoroutine(_FillSkillItem());
        }

        /// <summary>
        /// 协程填充技能列表
        /// </summary>
        private IEnumerator _FillSkillItem()
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during this
            // loop and every old item is removed.
            for (int i = 0; i < itemsGrid.childCount; i++)
            {
                Destroy(itemsGrid.GetChild(i).gameObject);

            }

            // Waiting for the frame end lets the destroyed items leave the hierarchy before the
            // grid lays out.
            yield return new WaitForEndOfFrame();

            itemsGrid.GetComponent<UIGrid>().Reposition();

            // Builds one item per headIcons entry; for i = 2, the item gets name "blue", frame
            // "frame-blue" and icon "Fencer_ID_2".
            for (int i = 0; i < 5; i++)///<一个类型的有5个技能
            {
                GameObject go = NGUITools.AddChild(itemsGrid.gameObject, itemTemplate);
                UISkillItem itemScript = go.GetComponent<UISkillItem>();

                string skillType = headIcons[i];


                string skillName = skillType;//技能名

                string skillFrame = "frame-" + skillType;//技能框
                string skillIcon = "Fencer_ID_" + i;

                itemScript.InitItem(skillName , skillFrame , skillIcon);
                
            }

            // This second layout pass places the new items.
            itemsGrid.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// An id of 0 enters choose mode with the highlight shown, and 1 returns to browse mode;
        /// any other id changes nothing.
        /// </summary>
        private void SelectSkill(int id)
        {
            if (id == 0)
            {
                Highlight.SetActive(true);
                opmode = 1;
                // The marks may have changed since the last count (a new show, the slots' own start).
                SelectNum();
            }
            else if (id == 1)
            {
                Highlight.SetActive(false);
                opmode = 0;
            }
        }

        /// <summary>
        /// Counts the active marks over all twelve slots and writes "n/4", with the number in NGUI
        /// colour markup: one colour below four and another at four. Above four, the label keeps
        /// its old text, but skillNum still takes the count.
        /// </summary>
        private void SelectNum()
        {
            int num = 0;

            for (int i = 0; i < 12; i++)
            {
                if (btnSkill[i].transform.GetChild(0).GetChild(0).gameObject.activeSelf == true)
                {
                    num++;
                }
            }

            if (num < 4)
            {
                lbSelectedNum.text = "[4EEE94]" + num + "[-]/4";
            }
            else if (num == 4)
            {
                lbSelectedNum.text = "[FF6A6A]" + num + "[-]/4";
            }

            skillNum = num;
        }

        /// <summary>
        /// Allows a new mark in frame treeid only while that frame has fewer than two; for treeid 1
        /// it counts slots 4 to 7. A refusal shows a tip that only two skills of one series may be
        /// chosen.
        /// </summary>
        private bool PreCheck(int treeid)
        {
            int num = 0;

            for (int i = treeid*4; i <  treeid*4 + 4; i++)
            {
                if (btnSkill[i].transform.GetChild(0).GetChild(0).gameObject.activeSelf == true)
                {
                    num++;
                }
            }

            if (num < 2)
            {
                return true;
            }
            else
            {
                new ShowTip().showtip("同系技能只能选择2个");
                return false;
            }
        }

        /// <summary>
        /// A slot whose skillid is -1 counts as locked. UISkillInfo.Start leaves skillid at its
        /// serialized value when Role.Instance.Skills has no entry for the slot.
        /// </summary>
        private bool LockCheck(int frameid)
        {
            if (btnSkill[frameid].GetComponent<UISkillInfo>().skillid == -1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// In choose mode, a click marks an unmarked slot only when fewer than four are marked, its
        /// frame holds under two marks and it is unlocked; any other choose-mode click clears the
        /// mark. In browse mode, a click on an unlocked slot only logs its index.
        /// </summary>
        private void BtnSkill(int id)
        {
            UIEventListener.Get(btnSkill[id]).onClick = (GameObject a) =>
            {
                if (opmode == 1)//选择模式
                {
                    // The && chain stops at the first false test, so PreCheck's tip appears only
                    // for an unmarked slot while fewer than four are marked.
                    if (btnSkill[id].transform.GetChild(0).GetChild(0).gameObject.activeSelf == false && skillNum < 4 && PreCheck(id / 4) == true && LockCheck(id) == true)
                    {
                        btnSkill[id].transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    }
                    else
                    {
                        btnSkill[id].transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                    }
                }
                else if (opmode == 0 && LockCheck(id) == true)
                {
                    Debug.Log(id + "_choose");
                }

                // Recounting after every click, in either mode, keeps skillNum current for the
                // next click.
                SelectNum();
            };
        }

        /// <summary>
        /// A null result is shown as failure and anything else as success; the tip is the only
        /// response either way.
        /// </summary>
        private void EquipSkillCallback(ActionResult actionResult)
        {
            if (actionResult != null)///<发送成功
            {
                new ShowTip().showtip("装备技能成功");

            }
            else
            {
                new ShowTip().showtip("装备技能失败");
            }
        }


    }
}

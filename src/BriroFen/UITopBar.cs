/*
 * Top-bar window whose four buttons switch the main screen between the member, search and train
 * windows through UIManager, and toggle music. InitWindowOnAwake locates the buttons under
 * Bottom/Btns and wires their click handlers, so it must run before any other method here uses
 * those button fields. The house, member and search handlers each hide the other two windows
 * before showing their own. DisableButton and AbleButton pick a button by a small index, and the
 * HaveSig child of the search button acts as a flag that AbleSearch, DisableSearch and SearchState
 * set and read.
 */
using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// 主界面顶部按钮层
    /// </summary>
    public class UITopBar : UIBaseWindow
    {
        GameObject btnMember;
        GameObject btnSearch;
        GameObject btnHouse;
        GameObject btnMute;

        public UITopBar() { }

        public override void InitWindowOnAwake()
        {
            // Assigned before base.InitWindowOnAwake so that call runs with this window's ID and
            // Fixed type already set.
            windowID = WindowID.WindowID_TopBar;
            windowData.windowType = UIWindowType.Fixed;
            base.InitWindowOnAwake();
            btnMember = GameUtility.FindDeepChild(gameObject, "Bottom/Btns/Btn_Member").gameObject;
            btnSearch = GameUtility.FindDeepChild(gameObject, "Bottom/Btns/Btn_Search").gameObject;
            btnHouse = GameUtility.FindDeepChild(gameObject, "Bottom/Btns/Btn_House").gameObject;
            btnMute = GameUtility.FindDeepChild(gameObject, "Bottom/Btns/Btn_Mute").gameObject;
            UIEventListener.Get(btnHouse).onClick = delegate (GameObject a)
            {
                UIManager.GetInstance().HideWindow(WindowID.WindowID_Member);
                UIManager.GetInstance().HideWindow(WindowID.WindowID_Search);
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Train);
            };
            UIEventListener.Get(btnMember).onClick = delegate (GameObject a)
            {
                UIManager.GetInstance().HideWindow(WindowID.WindowID_Search);
                // The train window's script is used to hide its other windows and run
                // MemberToHouse before the train window itself is hidden.
                UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).HideOtherWindows();
                UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).MemberToHouse();
                UIManager.GetInstance().HideWindow(WindowID.WindowID_Train);
                Bonjour.CloseMap();
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Member);
            };
            UIEventListener.Get(btnSearch).onClick = delegate (GameObject a)
            {
                Search();
            };

            UIEventListener.Get(btnMute).onClick = delegate (GameObject a)
            {
                // OpenOrMuteMusic returning false shows the MusicOpen sprite; any true result
                // shows MusicOff.
                if (!UIManager.GetInstance().OpenOrMuteMusic())
                {
                    btnMute.GetComponent<UISprite>().spriteName = "MusicOpen";
                }
                else
                {
                    btnMute.GetComponent<UISprite>().spriteName = "MusicOff";
                }
            };
        }

        /// <summary>
        /// Every show switches the background sound to BGM_House and activates the object, without
        /// calling the base ShowWindow.
        /// </summary>
        public override void ShowWindow()
        {
            UIManager.GetInstance().SoundChange("BGM_House");
            gameObject.SetActive(true);
        }



        /// <summary>
        /// 禁用对应按钮
        /// </summary>
        /// <param name="btnid">0为小屋，1为成员，2为调查</param>
        public void DisableButton(int btnid)
        {
            // Any index other than 1 or 2 keeps the house button, so 0, -1 or 5 all act on the
            // house button.
            GameObject btn = btnHouse;
            if (btnid == 1)
            {
                btn = btnMember;
            }
            else if (btnid == 2)
            {
                btn = btnSearch;
            }
            btn.GetComponent<UIButton>().isEnabled = false;
            // Child 0 must be the label, greyed to half brightness; child 1 is hidden.
            btn.transform.GetChild(0).GetComponent<UILabel>().color = new Color(0.5f, 0.5f, 0.5f);
            btn.transform.GetChild(1).gameObject.SetActive(false);
        }

        /// <summary>
        /// 启用对应按钮
        /// </summary>
        /// <param name="btnid">0为小屋，1为成员，2为调查</param>
        public void AbleButton(int btnid)
        {
            GameObject btn = btnHouse;
            if (btnid == 1)
            {
                btn = btnMember;
            }
            else if (btnid == 2)
            {
                btn = btnSearch;
            }
            btn.GetComponent<UIButton>().isEnabled = true;
            // Restores the label to white; child 1 keeps whatever active state it has.
            btn.transform.GetChild(0).GetComponent<UILabel>().color = new Color(1.0f, 1.0f, 1.0f);

        }

        public void AbleSearch()
        {
            GameUtility.FindDeepChild(btnSearch, "HaveSig").gameObject.SetActive(true);
        }

        public void DisableSearch()
        {
            GameUtility.FindDeepChild(btnSearch, "HaveSig").gameObject.SetActive(false);
        }

        public bool SearchState()
        {
            // Reads activeSelf, so this reports HaveSig's own flag even when a parent is inactive.
            return GameUtility.FindDeepChild(btnSearch, "HaveSig").gameObject.activeSelf;
        }



        /// <summary>
        /// Investigation needs a scene: a nonzero cursceneid becomes the current scene, and with
        /// curSceneID still 0 a tip is shown and nothing else changes.
        /// </summary>
        public void Search(int curcarrystep = 0, int cursceneid=0)
        {
            // A cursceneid of 0 keeps the stored scene, so Search() from the button uses
            // Role.Instance.curSceneID as is.
            if (cursceneid!=0)
            {
                Role.Instance.curSceneID = cursceneid;
            }
            if (Role.Instance.curSceneID==0)
            {
                new ShowTip().showtip("没有可调查的场景");
                return;
            }
            // Same window switch as the member button, but ending on the search window via
            // SearchToHouse.
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Member);
            UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).HideOtherWindows();
            UIManager.GetInstance().GetGameWindowScript<UITrain>(WindowID.WindowID_Train).SearchToHouse();
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Train);
            Bonjour.CloseMap();
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Search);
            // Only a positive step is passed on; for example Search(3, 7) stores scene 7, shows
            // the search window, then sets its maze step to 3.
            if (curcarrystep > 0)
            {
                UIManager.GetInstance().GetGameWindowScript<UISearch>(WindowID.WindowID_Search).SetMazeStep(curcarrystep);
            }
            // Runs after ShowWindow and SetMazeStep, copying the scene ID into the search window's
            // curSceneId.
            UIManager.GetInstance().GetGameWindowScript<UISearch>(WindowID.WindowID_Search).curSceneId = Role.Instance.curSceneID;
        }

        public void SearchToTrain()
        {
            // Only swaps search for train; the member window and map are left as they are.
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Search);
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Train);
        }
    }
}

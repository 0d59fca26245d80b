/*
 * Shows a character sheet from Role.Instance: name, level, id, head icon, max HP and MP, and six
 * attributes, on a main card, plus a detail card. The two LeftAnchor grid entries switch between
 * the cards. Awake setup caches the cards, the tweened panel and every label, fills them once, and
 * wires a button to the bag window. ShowWindow refills from Role.Instance before the forward
 * tween, and HideWindow deactivates after the reverse tween. StateChange formats each attribute
 * and toggles a marker by the sign of its bonus.
 */
using UnityEngine;
using BriroFen;
using System;

namespace BriroFen
{
    /// <summary>
    /// 信息界面
    /// </summary>
    public class UIInfor : UIBaseWindow, IWindowAnimation
    {
        #region 成员变量

        private GameObject gbAnimation;
        private GameObject btnGoToBag;
        private GameObject characinfomain;
        private GameObject characinfodetail;
        private TweenPosition twPosition;

        private GameObject infomain;
        private UILabel charac_name, charac_level, charac_id;
        private UISprite charac_headicon;
        private UILabel attri_hp, attri_mp, attri_str, attri_dex, attri_bod, attri_vit, attri_wil, attri_luc;
        private UILabel infor_job, infor_rank;

        private GameObject infodetail;

        #endregion 成员变量

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Infor;
            preWindowID = WindowID.WindowID_MainMenu;
            base.InitWindowOnAwake();
            // InitWindowData runs before the cards are looked up. Through InitRoleData it also
            // resolves and fills every label, so they hold Role.Instance values before the first
            // ShowWindow.
            InitWindowData();

            gbAnimation = GameUtility.FindDeepChild(gameObject, "Center/Sprite").gameObject;
            btnGoToBag = GameUtility.FindDeepChild(gameObject, "RightAnchor/BtnBag").gameObject;
            characinfomain = GameUtility.FindDeepChild(gameObject, "LeftAnchor/Grid/Main").gameObject;
            characinfodetail = GameUtility.FindDeepChild(gameObject, "LeftAnchor/Grid/Detail").gameObject;
            infomain = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Maincard").gameObject;
            infodetail = GameUtility.FindDeepChild(gameObject, "Center/Sprite/Detailcard").gameObject;

            // The window always starts on the main card with the detail card hidden, whatever
            // their saved active state.
            infomain.SetActive(true);
            infodetail.SetActive(false);

            twPosition = gbAnimation.GetComponent<TweenPosition>();

            UIEventListener.Get(btnGoToBag).onClick = (GameObject a) =>
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Bag, null);
            };

            // Clicking the detail entry swaps cards only when the detail card is hidden; clicking
            // again while it is shown does nothing.
            UIEventListener.Get(characinfodetail).onClick = (GameObject a) =>
            {
                if (!infodetail.activeSelf)
                {
                    infodetail.SetActive(true);
                    infomain.SetActive(false);
                }
            };
            // Unlike the detail handler, this always hides the detail card, so it restores the
            // main-only view even if both cards were active.
            UIEventListener.Get(characinfomain).onClick = (GameObject a) =>
            {
                if (!infomain.activeSelf)
                {
                    infomain.SetActive(true);
                }
                infodetail.SetActive(false);
            };
        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.HideOther;
            windowData.colliderMode = UIWindowColliderMode.Normal;
            // InitRoleData both resolves the label references and writes their first values. It
            // must run before any UpdateRoleData call, or those fields are still null.
            InitRoleData();
        }

        /// <summary>
        /// 初始化信息界面的角色数据,装备数据,装备提高的属性
        /// </summary>
        private void InitRoleData()
        {
            charac_name = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Charac/charac_name");
            charac_level = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Charac/charac_level");
            charac_id = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Charac/charac_id");
            charac_headicon = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Sprite/Maincard/Charac/charac_headicon");

            attri_hp = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Attri/Attri_hp");
            attri_mp = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Attri/Attri_mp");
            attri_str = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Attri/Attri_str");
            attri_dex = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Attri/Attri_dex");
            attri_bod = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Attri/Attri_bod");
            attri_vit = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Attri/Attri_vit");
            attri_wil = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Attri/Attri_wil");
            attri_luc = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Attri/Attri_luc");

            infor_job = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Infor/Infor_job");
            infor_rank = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Sprite/Maincard/Infor/Infor_rank");

            UpdateRoleData();
        }

        /// <summary>
        /// 更新角色数据
        /// </summary>
        public void UpdateRoleData()
        {
            // Reads Role.Instance on every call, so calling it again after the role changes
            // refreshes the main card. The id label is prefixed, e.g. RoleID 42 becomes "RID:42".
            charac_name.text = Role.Instance.RoleName;
            charac_level.text = Role.Instance.LvNum.ToString();
            charac_id.text = "RID:" + Role.Instance.RoleID.ToString();
            charac_headicon.spriteName = Role.Instance.HeadImg;

            // HP and MP are shown as the max value plus its XiuAdd bonus, with no marker and the
            // default ToString format, unlike the six attributes below.
            attri_hp.text = (Role.Instance.LifeMaxNum + Role.Instance.XiuAddHP).ToString();
            attri_mp.text = (Role.Instance.EnergyMaxNum + Role.Instance.XiuAddMP).ToString();
            StateChange(attri_str, Role.Instance.Str, Role.Instance.XiuAddStr);
            StateChange(attri_dex, Role.Instance.Dex, Role.Instance.XiuAddDex);
            StateChange(attri_bod, Role.Instance.Bod, Role.Instance.XiuAddBod);
            StateChange(attri_vit, Role.Instance.Vit, Role.Instance.XiuAddVit);
            StateChange(attri_wil, Role.Instance.Wil, Role.Instance.XiuAddWil);
            StateChange(attri_luc, Role.Instance.Luc, Role.Instance.XiuAddLuc);

            infor_job.text = Role.Instance.Job;
            infor_rank.text = Role.Instance.Rank;
        }

        public override void ShowWindow()
        {
            // Refreshing before activation means the tween opens on current values, not on
            // whatever was shown last time.
            UpdateRoleData();
            NGUITools.SetActive(gameObject, true);
            IsLock = true;
            EnterAnimation(
                 callBack: new EventDelegate.Callback(() =>
                 {
                     IsLock = false;
                 }));
        }

        public override void HideWindow(Action onComplete)
        {
            IsLock = true;
            QuitAnimation(
                 callBack: new EventDelegate.Callback(() =>
                 {
                     // Deactivation waits for the reverse tween, and onComplete runs after the
                     // object is inactive; a null onComplete is skipped.
                     NGUITools.SetActive(this.gameObject, false);
                     if (onComplete != null)
                         onComplete();
                 })
            );
        }

        #region 动画

        /// <summary>
        /// 进入动画
        /// </summary>
        /// <param name="callBack"></param>
        public void EnterAnimation(EventDelegate.Callback callBack)
        {
            this.twPosition.PlayForward();
            // EventDelegate.Set clears onFinished before adding, so a later Enter or Quit call
            // replaces this callback instead of stacking with it.
            EventDelegate.Set(this.twPosition.onFinished, callBack);
        }

        /// <summary>
        /// 退出动画
        /// </summary>
        /// <param name="callBack"></param>
        public void QuitAnimation(EventDelegate.Callback callBack)
        {
            this.twPosition.PlayReverse();
            EventDelegate.Set(this.twPosition.onFinished, callBack);
        }

        public override void ResetWindow()
        {
            base.ResetWindow();
            ResetAnimation();
        }

        public void ResetAnimation()
        {
            this.twPosition.ResetToBeginningExtension(0f);
        }

        #endregion 动画

        /// <summary>
        /// 属性比较方法
        /// </summary>
        /// <param name="finalattri">最终属性</param>
        /// <param name="baseattri">角色属性</param>
        /// <param name="addattri">装备叠加属性</param>
        private void StateChange(UILabel finalattri, float baseattri, float addattri)
        {
            // The first child of each attribute label is a marker sprite, shown and tinted only
            // for a positive bonus and hidden for zero or negative. With base 10 and bonus 2.5 the
            // marker shows and the text is "12.5". Bonus 0 gives "10.0", and bonus -1 hides the
            // marker and gives "9.0". The "0.0" format always prints one decimal place.
            if (addattri == 0f)
            {
                finalattri.transform.GetChild(0).gameObject.SetActive(false);
                finalattri.text = baseattri.ToString("0.0");
            }
            else if (addattri > 0f)
            {
                finalattri.transform.GetChild(0).gameObject.SetActive(true);
                // The tint is RGB 139, 255, 144 scaled to 0–1, a light green; the three-argument
                // Color leaves alpha at 1.
                finalattri.transform.GetChild(0).GetComponent<UISprite>().color = new Color(139f / 255f, 1, 144f / 255f);
                finalattri.text = (baseattri + addattri).ToString("0.0");
            }
            else
            {
                finalattri.transform.GetChild(0).gameObject.SetActive(false);
                finalattri.text = (baseattri + addattri).ToString("0.0");
            }
        }
    }
}

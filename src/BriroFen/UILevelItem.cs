/*
 * Binds one level entry. It caches its label and icon in Awake, opens the level detail window on
 * an icon click, and sets the shown name through SetData.
 */
using UnityEngine;
using BriroFen;

namespace BriroFen
{
    /// <summary>
    /// 关卡展示界面的每个关卡实例的挂载脚本
    /// </summary>
    public class UILevelItem : MonoBehaviour
    {
        #region 成员变量

        private UILabel lbLevelName;
        private GameObject btnLevelItem;

        #endregion 成员变量

        private void Awake()
        {
            lbLevelName = GameUtility.FindDeepChild<UILabel>(gameObject, "Label");
            btnLevelItem = GameUtility.FindDeepChild(gameObject, "Icon").gameObject;
            UIEventListener.Get(btnLevelItem).onClick = (GameObject a) =>
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_LevelDetail, null);
            };
        }

        /// <summary>
        /// Writes into the label cached in Awake, so it must be called after Awake.
        /// </summary>
        public void SetData(string levelName)
        {
            lbLevelName.text = levelName;
        }
    }
}

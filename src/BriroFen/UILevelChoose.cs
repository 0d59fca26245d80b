/*
 * Enables a SpringPanel on the level list's scroll view at startup, adding one if it is absent.
 */
using UnityEngine;
using BriroFen;
using Newtonsoft.Json;

namespace BriroFen
{
    /// <summary>
    /// 关卡选择的主脚本，和LevelChoose绑定
    /// </summary>
    public class UILevelChoose : MonoBehaviour
    {
        #region 成员变量

        /// <summary>
        /// Static, so all instances share one reference and the last Start to run overwrites it.
        /// </summary>
        public static GameObject sv;

        #endregion 成员变量

        private void Start()
        {
            sv = GameUtility.FindDeepChild(gameObject, "Window Panel/Scroll View").gameObject;
            InitChooseWindows();
        }

        /// <summary>
        /// 初始化选择关卡界面
        /// </summary>
        public void InitChooseWindows()
        {
            // Depends on Start having assigned sv first.
            var springpanel = sv.transform.GetComponent<SpringPanel>();
            if (springpanel == null)
            {
                springpanel = sv.AddComponent<SpringPanel>();
            }
            springpanel.enabled = true;
        }
    }
}

/*
 * One entry of the skill list. InitItem fills its name label and its frame and icon sprites, and a
 * click hands those same three values to the detail window through UISkillManager so that window
 * describes this skill.
 */
using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// UI技能栏物品脚本
    /// </summary>
    public class UISkillItem : MonoBehaviour
    {

        private UILabel lbItemName;///<物品名字
        private UISprite spFrame;
        private UISprite spIcon;

        private GameObject btnBg;///<物品背景

        void Awake()
        {
            //从当前对象下寻找物体和挂载脚本
            lbItemName = GameUtility.FindDeepChild<UILabel>(gameObject, "Label");
            spFrame = GameUtility.FindDeepChild<UISprite>(gameObject, "Skill_frame");
            spIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Skill_frame/Skill_icon");
            btnBg = gameObject;
            
            //按钮点击事件
            UIEventListener.Get(btnBg).onClick = OnBtnClick;

            // A GameObject named EquipedSkill hides itself as soon as it wakes.
            if (gameObject.name == "EquipedSkill")///<禁止显示被克隆的对象
            {
                gameObject.SetActive(false);
            }
        }

        #region 初始化物品
        public void InitItem(string skillName ,string FrameName, string IconName)
        {
            lbItemName.text = skillName;
            spFrame.spriteName = FrameName;
            spIcon.spriteName  = IconName;
        }
        #endregion

        #region 当物品点击后的回调
        /// <summary>
        /// 当物品点击后的回调
        /// </summary>
        public void OnBtnClick(GameObject obj)
        {
            // The window registered under WindowID_Skill_Detail is cast to UISkillDetail; this
            // call refills it but does not itself show it.
            UISkillDetail skillDetailWindow = (UISkillDetail)UISkillManager.GetInstance().GetGameWindow(WindowID.WindowID_Skill_Detail);
            skillDetailWindow.UpdateDetailData(lbItemName.text ,spFrame.spriteName , spIcon.spriteName);
            Debug.Log("Item clicked.");
        }





        #endregion


    }
}

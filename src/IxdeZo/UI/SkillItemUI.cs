using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One row of the choose-skill popup: an unequipped skill with its level and description, and
    /// a button that puts it into the slot the popup was opened for.
    /// </summary>
    public class SkillItemUI : MonoBehaviour
    {
        /// <summary>
        /// Wraps a skill for the loop list's item data.
        /// </summary>
        public class SkillItemUIData : LoopItemData
        {
            public SkillInfo SkillData;

            public SkillItemUIData(SkillInfo skill)
            {
                SkillData = skill;
            }
        }

        UILabel label_name;
        UILabel label_level;
        UILabel label_des;
        GameObject btn_equip;

        SkillInfo thisSkill;
        int slotId;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(btn_equip).onClick = EquipSkill;
        }

        void LoadContent()
        {
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            btn_equip = MMUIHelper.FindDeepChild(gameObject, "btn_equip").gameObject;
        }

        public void SetSkillData(SkillInfo skill, int slot)
        {
            thisSkill = skill;
            slotId = slot;
            RefreshUI();
        }

        void RefreshUI()
        {
            label_name.text = thisSkill.SkillName;
            label_level.text = MMUIHelper.BuildString(thisSkill.CurrentLevel, Localization.Get("lv"));
            label_des.text = thisSkill.SkillDesDisplay;
        }

        /// <summary>
        /// The popup rebuilds its list on the hero's "EquipSkill" event, which drops this skill
        /// from it.
        /// </summary>
        void EquipSkill(GameObject button)
        {
            User.Me.CurHero.EquipSkill(slotId, thisSkill);
        }
    }
}

using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One row of the skill window's locked skills: the skill, the total honour it needs and a
    /// button that unlocks it once the hero has that much.
    /// </summary>
    public class SkillUnlockItemUI : MonoBehaviour
    {
        UILabel label_name;
        UILabel label_des;
        UILabel label_honour;
        GameObject btn_unlock;

        SkillInfo thisSkill;

        void Awake()
        {
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            label_honour = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_honour");
            btn_unlock = MMUIHelper.FindDeepChild(gameObject, "btn_unlock").gameObject;
            UIEventListener.Get(btn_unlock).onClick = Unlock;
        }

        public void SetSkillData(SkillInfo skill)
        {
            thisSkill = skill;
            label_name.text = skill.SkillName;
            label_des.text = skill.SkillDesDisplay;
            label_honour.text = skill.UnlockHonourNum.ToString();
            btn_unlock.SetActive(skill.CanUnlock);
        }

        /// <summary>
        /// The hero gets a copy at level 1, not the table's entry; the window drops the row on
        /// the hero's "GainSkill" event.
        /// </summary>
        void Unlock(GameObject button)
        {
            if (thisSkill.CanUnlock)
            {
                User.Me.CurHero.GainSkill(thisSkill.GetCopy());
            }
        }
    }
}

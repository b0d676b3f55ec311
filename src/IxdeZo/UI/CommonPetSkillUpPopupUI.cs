/*
 * Compares one pet skill before and after a star rise. OnWindowOpen reads two PetSkillInfo values,
 * OldSkill and NewSkill, from the open hash and sets their stars and effect texts side by side.
 * The icon and name come from the new skill only. The confirm button closes the window under its
 * own key, so the popup keeps no state between opens.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Shown after a pet's skill star rose (PetUIUtil.ShowPetSkillUp): the skill's star and effect
    /// before and after.
    /// </summary>
    public class CommonPetSkillUpPopupUI : MMUIBaseWindow
    {
        GameObject btn_confirm;
        UISprite skillIcon;
        UILabel label_skillName;
        UILabel label_oldStar;
        UILabel label_newStar;
        UILabel label_oldEffect;
        UILabel label_newEffect;

        public override void LoadContent()
        {
            btn_confirm = MMUIHelper.FindDeepChild(gameObject, "btn_confirm").gameObject;
            skillIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "skillIcon");
            label_skillName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_skillName");
            label_oldStar = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_oldStar");
            label_newStar = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_newStar");
            label_oldEffect = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_oldEffect");
            label_newEffect = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_newEffect");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_confirm).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Both keys are cast directly, so each must hold a PetSkillInfo. A missing key yields
            // null, and the reads below would then throw.
            PetSkillInfo oldSkill = (PetSkillInfo)hash["OldSkill"];
            PetSkillInfo newSkill = (PetSkillInfo)hash["NewSkill"];
            // The old skill supplies only its star and effect; the icon sprite and the name always
            // follow the new skill.
            skillIcon.spriteName = PetUIUtil.GetPetSkillName(newSkill);
            label_skillName.text = newSkill.SkillName;
            // Stars print with the 星 suffix, so star 2 becomes "2星".
            label_oldStar.text = oldSkill.CurrentStar + "星";
            label_newStar.text = newSkill.CurrentStar + "星";
            label_oldEffect.text = oldSkill.ShowDescribe;
            label_newEffect.text = newSkill.ShowDescribe;
        }
    }
}

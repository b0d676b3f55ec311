/*
 * Compares a pet before and after a star rise, using the OldPet and NewPet entries of the open
 * hash. The name and the newly unlocked assist attribute come from the new pet. Star, attack and
 * life are shown as old and new pairs. The confirm button closes the window by its own key, and
 * nothing is kept between opens.
 */
using System.Collections;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// Shown after a pet's star rose (PetUIUtil.ShowPetStarUp): the star, attack and life before
    /// and after, and the assist attribute the new star unlocked.
    /// </summary>
    public class CommonPetStarUpPopupUI : MMUIBaseWindow
    {
        GameObject btn_confirm;
        UILabel label_name;
        UILabel label_oldStar;
        UILabel label_newStar;
        UILabel label_oldAttack;
        UILabel label_newAttack;
        UILabel label_oldLife;
        UILabel label_newLife;
        UILabel label_newAttri;

        public override void LoadContent()
        {
            btn_confirm = MMUIHelper.FindDeepChild(gameObject, "btn_confirm").gameObject;
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_oldStar = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_oldStar");
            label_newStar = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_newStar");
            label_oldAttack = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_oldAttack");
            label_newAttack = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_newAttack");
            label_oldLife = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_oldLife");
            label_newLife = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_newLife");
            label_newAttri = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_newAttri");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_confirm).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            PetInfo oldPet = (PetInfo)hash["OldPet"];
            PetInfo newPet = (PetInfo)hash["NewPet"];
            label_name.text = newPet.PetName;
            label_oldStar.text = oldPet.CurrentStar + "星";
            label_newStar.text = newPet.CurrentStar + "星";
            // Casting FinalAttack and FinalHp to int drops the fraction rather than rounding it,
            // so 152.9 shows as 152.
            label_oldAttack.text = ((int)oldPet.FinalAttack).ToString();
            label_newAttack.text = ((int)newPet.FinalAttack).ToString();
            label_oldLife.text = ((int)oldPet.FinalHp).ToString();
            label_newLife.text = ((int)newPet.FinalHp).ToString();
            // Star n fills assist slot n - 1 (PetInfo.StarUp).
            PetAssistAttriInfo attri = newPet.AssistAttriInfoSlot[newPet.CurrentStar - 1];
            // CurrentStar must lie between 1 and the slot count. Star 3 reads slot 2, while a star
            // of 0 would index -1 and throw.
            label_newAttri.text = attri.ShowDescribe;
            // The colour is picked by PetUIUtil from the same attribute, so the text and its
            // colour always describe one slot.
            label_newAttri.color = PetUIUtil.GetPetAttriColor(attri);
        }
    }
}

using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One assist slot at the top of the pet window: locked, empty, or showing the deployed pet.
    /// Clicking a deployed pet recalls it from its slot.
    /// </summary>
    public class PetDicItemUI : MonoBehaviour
    {
        /// <summary>
        /// Set by the window from the number of unlocked slots; RefreshUI shows it.
        /// </summary>
        public bool isLocked;

        UISprite petIcon;
        UISprite petFrame;
        GameObject lockSign;
        GameObject empty;

        PetInfo thisPet;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(gameObject).onClick = RecallPet;
        }

        void LoadContent()
        {
            petIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petIcon");
            petFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petFrame");
            lockSign = MMUIHelper.FindDeepChild(gameObject, "lock").gameObject;
            empty = MMUIHelper.FindDeepChild(gameObject, "empty").gameObject;
        }

        /// <summary>
        /// A null pet marks an empty slot.
        /// </summary>
        public void SetPet(PetInfo pet)
        {
            thisPet = pet;
            RefreshUI();
        }

        public void RefreshUI()
        {
            bool showPet = !isLocked && thisPet != null;
            lockSign.SetActive(isLocked);
            empty.SetActive(!isLocked && thisPet == null);
            petIcon.gameObject.SetActive(showPet);
            petFrame.gameObject.SetActive(showPet);
            if (showPet)
            {
                petIcon.spriteName = PetUIUtil.GetPetIconName(thisPet);
                petFrame.spriteName = PetUIUtil.GetPetFrameName(thisPet);
            }
        }

        /// <summary>
        /// The window redraws on the manager's "BackPet" event.
        /// </summary>
        void RecallPet(GameObject button)
        {
            if (isLocked || thisPet == null)
            {
                return;
            }
            foreach (KeyValuePair<ObscuredInt, PetInfo> slot in Singleton<PetManager>.Instance.CurrentPetSlot)
            {
                if (slot.Value == thisPet)
                {
                    Singleton<PetManager>.Instance.BackPet(slot.Key);
                    return;
                }
            }
        }
    }
}

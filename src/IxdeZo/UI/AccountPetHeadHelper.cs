using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One pet slot head on the account detail popup: the pet's icon and quality frame, or nothing
    /// but the empty background when the slot holds no pet.
    /// </summary>
    public class AccountPetHeadHelper : MonoBehaviour
    {
        UISprite petIcon;
        UISprite petFrame;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            petIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petIcon");
            petFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petFrame");
        }

        /// <summary>
        /// A null pet clears the slot.
        /// </summary>
        public void Refresh(PetInfo pet)
        {
            petIcon.gameObject.SetActive(pet != null);
            petFrame.gameObject.SetActive(pet != null);
            if (pet != null)
            {
                petIcon.spriteName = PetUIUtil.GetPetIconName(pet);
                petFrame.spriteName = PetUIUtil.GetPetFrameName(pet);
            }
        }
    }
}

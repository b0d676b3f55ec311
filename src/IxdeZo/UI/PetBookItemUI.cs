using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One pet in the pet window's grid: icon, name, stars and fragment progress. Clicking a pet
    /// not yet made synthesises it when enough fragments are held (otherwise its detail popup
    /// shows where fragments come from); clicking an available pet deploys it.
    /// </summary>
    public class PetBookItemUI : MonoBehaviour
    {
        UISprite petIcon;
        UISprite petFrame;
        UILabel label_name;
        PetStarHelper stars;
        UISprite fillContent;
        UILabel label_fill;
        GameObject mask;
        GameObject assist;
        GameObject haveNew;

        PetInfo thisPet;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(gameObject).onClick = OnClickPet;
        }

        void LoadContent()
        {
            petIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petIcon");
            petFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petFrame");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            stars = MMUIHelper.FindDeepChild<PetStarHelper>(gameObject, "stars");
            fillContent = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fillContent");
            label_fill = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fill");
            mask = MMUIHelper.FindDeepChild(gameObject, "mask").gameObject;
            assist = MMUIHelper.FindDeepChild(gameObject, "assist").gameObject;
            haveNew = MMUIHelper.FindDeepChild(gameObject, "haveNew").gameObject;
        }

        public void SetPet(PetInfo pet)
        {
            thisPet = pet;
            RefreshUI();
        }

        void RefreshUI()
        {
            petIcon.spriteName = PetUIUtil.GetPetIconName(thisPet);
            petFrame.spriteName = PetUIUtil.GetPetFrameName(thisPet);
            label_name.text = thisPet.PetName;
            stars.CreateStar(thisPet.CurrentStar);
            // A pet not yet made (star 0) is greyed out; a deployed one is marked.
            mask.SetActive(thisPet.CurrentStar < 1);
            assist.SetActive(thisPet.CurrentPetState == PetState.Assist);
            haveNew.SetActive(thisPet.IsPetStarAvailable);

            int fragNum = Singleton<PetManager>.Instance.GetPetFragNum(thisPet.PetID);
            // NextStarUnlockNum of -1 marks a pet already at maximum stars.
            if (thisPet.NextStarUnlockNum == -1)
            {
                fillContent.fillAmount = 1;
                label_fill.text = "满星";
            }
            else
            {
                // e.g. 15 of 30 fragments fills half the bar.
                fillContent.fillAmount = fragNum * 1f / thisPet.NextStarUnlockNum;
                label_fill.text = string.Format("{0}/{1}", fragNum.ToString(), thisPet.NextStarUnlockNum.ToString());
            }
        }

        /// <summary>
        /// The window redraws on the manager's "GeneratePet" and "UpPet" events.
        /// </summary>
        void OnClickPet(GameObject button)
        {
            if (thisPet.CurrentStar < 1)
            {
                if (thisPet.IsPetStarAvailable)
                {
                    thisPet.StarUp();
                }
                else
                {
                    Singleton<MMUIManager>.Instance.OpenWindow("PetDetailPopup", MMUIHelper.Hash("PetInfo", thisPet));
                }
            }
            else if (thisPet.CurrentPetState == PetState.Available)
            {
                Singleton<PetManager>.Instance.UpPet(thisPet);
            }
        }
    }
}

/*
 * Shows a pet's star-up panel: final attack and HP, a fragment progress bar toward the next star,
 * and up to four assist attribute lines, and handles the star-up button. LoadContent finds the
 * child widgets and maps the attribute labels to slot keys 1 to 4. RefreshUI fills them from
 * ThisPetInfo and the fragment counts kept in PetManager. StarUp checks the same fragment count:
 * with too few it opens the PetDetailPopup window for this pet, otherwise it calls StarUp on the
 * pet. In both methods a NextStarUnlockNum of -1 marks a pet that is already at full stars.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
using FensaVel;
using System.Collections.Generic;

namespace IxdeZo.UI
{
    public class DetailLevelUpPage : BasePetDetailPage
    {
        UILabel label_attriLife;
        UILabel label_attriattack;

        UISprite fullFillSprite;
        UILabel label_fill;

        GameObject btn_starUp;
        GameObject haveNew;

        UILabel attri1;
        UILabel attri2;
        UILabel attri3;
        UILabel attri4;

        /// <summary>
        /// Maps slot keys 1 to 4 to the attribute labels, matching the keys of AssistAttriInfoSlot
        /// that RefreshUI reads.
        /// </summary>
        Dictionary<int, UILabel> AttriDeslabel = new Dictionary<int, UILabel>();

        protected override void Awake()
        {
            base.Awake();
            // btn_starUp must already be assigned by LoadContent at this point; the listener is
            // attached only after base.Awake.
            UIEventListener.Get(btn_starUp).onClick = StarUp;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            label_attriLife = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_attriLife");
            label_attriattack = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_attriattack");
            fullFillSprite = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fullFillSprite");
            label_fill = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fill");
            btn_starUp = MMUIHelper.FindDeepChild(gameObject, "btn_starUp").gameObject;
            haveNew = MMUIHelper.FindDeepChild(btn_starUp, "haveNew").gameObject;

            attri1 = MMUIHelper.FindDeepChild<UILabel>(gameObject, "attri1");
            attri2 = MMUIHelper.FindDeepChild<UILabel>(gameObject, "attri2");
            attri3 = MMUIHelper.FindDeepChild<UILabel>(gameObject, "attri3");
            attri4 = MMUIHelper.FindDeepChild<UILabel>(gameObject, "attri4");

            // Clearing first keeps a second LoadContent call from throwing on keys that Add
            // already inserted.
            AttriDeslabel.Clear();
            AttriDeslabel.Add(1, attri1);
            AttriDeslabel.Add(2, attri2);
            AttriDeslabel.Add(3, attri3);
            AttriDeslabel.Add(4, attri4);
        }

        public void StarUp(GameObject btn)
        {
            // -1 means no further star exists; the message tells the player the pet is already at
            // full stars.
            if (ThisPetInfo.NextStarUnlockNum == -1)
            {
                MessageHelper.ShowShortMessage("已经满星");
                return;
            }
            // Example: 20 fragments against 30 needed opens the popup, and 30 or more calls StarUp
            // on the pet.
            if (Singleton<PetManager>.Instance.PetFragDic[ThisPetInfo] < ThisPetInfo.NextStarUnlockNum)
            {
                Singleton<MMUIManager>.Instance.OpenWindow("PetDetailPopup", MMUIHelper.Hash("PetInfo", ThisPetInfo));
            }
            else
            {
                ThisPetInfo.StarUp();
            }
        }

        public override void RefreshUI()
        {
            label_attriattack.text = ((int)ThisPetInfo.FinalAttack).ToString();
            label_attriLife.text = ((int)ThisPetInfo.FinalHp).ToString();

            if (ThisPetInfo.IsPetStarAvailable)
            {
                haveNew.SetActive(true);
            }
            else
            {
                haveNew.SetActive(false);
            }

            if (ThisPetInfo.NextStarUnlockNum == -1)
            {
                fullFillSprite.fillAmount = 1;
                label_fill.text = "满星";
            }
            else
            {
                // Multiplying by 1f makes this a float division: 30 fragments of 50 gives 0.6 and
                // the label "30/50", while integer division would give 0.
                fullFillSprite.fillAmount = Singleton<PetManager>.Instance.PetFragDic[ThisPetInfo] * 1f / ThisPetInfo.NextStarUnlockNum;
                label_fill.text = string.Format("{0}/{1}", Singleton<PetManager>.Instance.PetFragDic[ThisPetInfo].ToString(),ThisPetInfo.NextStarUnlockNum.ToString());
            }

            Dictionary<int, PetAssistAttriInfo> AttriToShowDic = ThisPetInfo.AssistAttriInfoSlot;

            // Walks slot keys 1 to Count, and each key needs a label in AttriDeslabel. An empty
            // slot shows the star level that unlocks it, one above its key (slot 2 shows "after 3
            // stars"), in a fixed muted colour. A filled slot shows its description in the colour
            // PetUIUtil picks.
            for (int i = 1; i <= AttriToShowDic.Count; i++)
            {
                if (AttriToShowDic[i] == null)
                {
                    AttriDeslabel[i].text = string.Format("{0}星之后解锁",(i + 1).ToString());
                    AttriDeslabel[i].color = new Color(0.5764706f, 0.5764706f, 0.7764706f);
                }
                else
                {
                    AttriDeslabel[i].text = AttriToShowDic[i].ShowDescribe;
                    AttriDeslabel[i].color = PetUIUtil.GetPetAttriColor(AttriToShowDic[i]);
                }
            }
        }
    }
}

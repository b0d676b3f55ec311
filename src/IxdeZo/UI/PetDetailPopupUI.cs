/*
 * Fills a popup for the one pet passed under "PetInfo" in the open hash: its icon, name,
 * description and a held/needed fragment count. OnWindowOpen then rebuilds the list of sources. It
 * destroys the earlier rows and clones the hidden tipsItem template once per entry of PetComeFrom,
 * handing each clone its source through PetTipsItemUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// A pet without enough fragments for its next star (PetInfo): its name, description and
    /// fragment count, and a row per place the pet comes from, each jumping there (PetTipsItemUI).
    /// </summary>
    public class PetDetailPopupUI : MMUIBaseWindow
    {
        GameObject btn_back;
        UISprite petIcon;
        UILabel label_name;
        UILabel label_describe;
        UILabel label_fill;
        GameObject tipsItem;

        /// <summary>
        /// Rows from the last opening, kept so the next opening can destroy them.
        /// </summary>
        List<GameObject> TipsList = new List<GameObject>();

        public override void LoadContent()
        {
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            petIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petIcon");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_describe = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_describe");
            label_fill = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fill");
            tipsItem = MMUIHelper.FindDeepChild(gameObject, "tipsItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The template stays hidden; only its clones are shown.
            tipsItem.SetActive(false);
            UIEventListener.Get(btn_back).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            PetInfo pet = (PetInfo)hash["PetInfo"];
            petIcon.spriteName = PetUIUtil.GetPetIconName(pet);
            label_name.text = pet.PetName;
            label_describe.text = pet.PetDescribe;
            // Fragments held, from PetManager, over NextStarUnlockNum; for example, 12 held of 30
            // needed shows "12/30".
            label_fill.text = string.Format("{0}/{1}", Singleton<PetManager>.Instance.GetPetFragNum(pet.PetID).ToString(), pet.NextStarUnlockNum.ToString());

            for (int i = 0; i < TipsList.Count; i++)
            {
                GameObject.Destroy(TipsList[i]);
            }
            TipsList.Clear();
            // An empty PetComeFrom leaves the source list empty.
            for (int i = 0; i < pet.PetComeFrom.Count; i++)
            {
                GameObject tips = GameObject.Instantiate(tipsItem) as GameObject;
                tips.transform.parent = tipsItem.transform.parent;
                tips.transform.localScale = Vector3.one;
                // Rows step 80 units down; for example, the third source (i = 2) sits 160 below
                // the template.
                tips.transform.localPosition = tipsItem.transform.localPosition + new Vector3(0, -80 * i, 0);
                tips.SetActive(true);
                // Each clone must carry a PetTipsItemUI, since this call hands its source to that
                // component.
                tips.GetComponent<PetTipsItemUI>().SetThisPetSource(pet.PetComeFrom[i]);
                TipsList.Add(tips);
            }
        }
    }
}

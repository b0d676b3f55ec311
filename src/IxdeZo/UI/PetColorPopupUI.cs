/*
 * Lists each owned pet with its current colour and lets the player spend dye item 34 to turn a pet
 * gold. OnWindowOpen destroys the rows left from the last opening and clones the hidden petItem
 * template once per pet in PetManager.CurrentPetList. Each row's click is bound to Dye for that
 * pet. RefreshUI rewrites the dye count and every row's name and colour, and Dye calls it after
 * each use so the labels show the change.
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
    /// Opened by the pet dye (item 34) in the bag: a row per owned pet with its colour; clicking a
    /// row spends one dye and turns that pet gold (PetManager.GoldenPet).
    /// </summary>
    public class PetColorPopupUI : MMUIBaseWindow
    {
        GameObject btn_back;
        UILabel label_num;
        GameObject petItem;

        /// <summary>
        /// Rows built by the last OnWindowOpen, in CurrentPetList order. RefreshUI pairs row i with
        /// pet i, so the two lists must keep the same order and length between openings.
        /// </summary>
        List<GameObject> PetItemList = new List<GameObject>();

        public override void LoadContent()
        {
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            label_num = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num");
            petItem = MMUIHelper.FindDeepChild(gameObject, "petItem").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The template stays hidden; only its clones are shown.
            petItem.SetActive(false);
            UIEventListener.Get(btn_back).onClick = a => MMUIManager.Instance.CloseWindow(WindowInfo.WindowKeyName);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Rows from an earlier opening are destroyed first, so reopening does not stack
            // duplicate rows.
            for (int i = 0; i < PetItemList.Count; i++)
            {
                GameObject.Destroy(PetItemList[i]);
            }
            PetItemList.Clear();
            // One row per owned pet, named by its id, e.g. "petItem1".
            List<PetInfo> pets = Singleton<PetManager>.Instance.CurrentPetList;
            for (int i = 0; i < pets.Count; i++)
            {
                PetInfo pet = pets[i];
                GameObject item = GameObject.Instantiate(petItem) as GameObject;
                item.name = "petItem" + pet.PetID;
                item.transform.parent = petItem.transform.parent;
                item.transform.localScale = Vector3.one;
                // Rows step 120 units down from the template; for example, the third pet (i = 2)
                // sits 240 below it.
                item.transform.localPosition = petItem.transform.localPosition + new Vector3(0, -120 * i, 0);
                // pet is declared inside the loop body, so each lambda captures its own pet rather
                // than the last one in the list.
                UIEventListener.Get(item).onClick = (GameObject go) => Dye(pet);
                item.SetActive(true);
                PetItemList.Add(item);
            }
            RefreshUI();
        }

        void RefreshUI()
        {
            label_num.text = "x" + Singleton<ItemManager>.Instance.GetItemNumById(34);
            List<PetInfo> pets = Singleton<PetManager>.Instance.CurrentPetList;
            for (int i = 0; i < PetItemList.Count; i++)
            {
                MMUIHelper.FindDeepChild<UILabel>(PetItemList[i], "label_name").text = pets[i].PetName;
                // ColorType 1 gets the gold label; every other value gets the white label.
                MMUIHelper.FindDeepChild<UILabel>(PetItemList[i], "label_color").text = pets[i].ColorType == 1 ? "金色" : "白色";
            }
        }

        void Dye(PetInfo pet)
        {
            // With no dye left, a message is shown and nothing is spent or changed.
            if (Singleton<ItemManager>.Instance.GetItemNumById(34) <= 0)
            {
                MessageHelper.ShowShortMessage("数量不足");
                return;
            }
            Singleton<ItemManager>.Instance.UseItem(34, 1);
            Singleton<PetManager>.Instance.GoldenPet(pet);
            RefreshUI();
        }
    }
}

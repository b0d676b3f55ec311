/*
 * Hosts the cultivation screen for one pet, picked from tabs built once per owned pet. LoadContent
 * maps five tab-button names to their detail pages in PageDic, and clicking a tab shows only the
 * page whose key equals the clicked button's name. SetPet stores the chosen pet in thisPet and
 * hands it to every page, and the skill, wash and refine buttons act on thisPet through
 * PetManager. The window subscribes to UserDataEventManager in OnInitialize and unsubscribes in
 * OnDestroy. On the pet-related event keys it refreshes every page and the header.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// Cultivates one owned pet: a tab per pet on the left, and the level, star, skill, wash and
    /// refine pages. The level and star pages act through their own buttons; the skill, wash and
    /// refine buttons belong to this window and act on the selected pet (wash and refine on the
    /// slots picked on their page).
    /// </summary>
    public class PetCultivateWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;
        UILabel label_petName;
        UILabel label_star;

        GameObject petTab;
        List<GameObject> PetTabList = new List<GameObject>();

        GameObject btn_skillUp;
        GameObject btn_wash;
        GameObject btn_refine;
        UILabel label_skillCost;
        UILabel label_washCost;
        UILabel label_refineCost;

        // Tab button name to its page; the pages all show the selected pet.
        Dictionary<string, BasePetDetailPage> PageDic = new Dictionary<string, BasePetDetailPage>();

        /// <summary>
        /// The pet that every button acts on. SetPet sets it, and each opening first sets it to the
        /// first owned pet.
        /// </summary>
        PetInfo thisPet;

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Events that arrive while the window is hidden, or before any pet was chosen, are
            // ignored, because RefreshHead reads thisPet.
            if (!gameObject.activeSelf || thisPet == null)
            {
                return;
            }
            // Star-up and skill-up events carry the old and new objects so PetUIUtil can show the
            // change. The refresh below still runs for these keys as well.
            if (key == "PetStarUp")
            {
                PetUIUtil.ShowPetStarUp((PetInfo)oldValue, (PetInfo)newValue);
            }
            else if (key == "PetSkillUp")
            {
                PetUIUtil.ShowPetSkillUp((PetSkillInfo)oldValue, (PetSkillInfo)newValue);
            }
            // Only these keys cause a redraw; any other event passing through the shared manager
            // is ignored here.
            if (key == "PetStarUp" || key == "PetSkillUp" || key == "PetLevelUp" || key == "PetLevelUpOne" || key == "UsePetFrag"
                || key == "WashPetAttribute" || key == "RefinePetAttribute")
            {
                RefreshUI();
            }
        }

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_petName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_petName");
            label_star = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_star");
            petTab = MMUIHelper.FindDeepChild(gameObject, "petTab").gameObject;
            btn_skillUp = MMUIHelper.FindDeepChild(gameObject, "btn_skillUp").gameObject;
            btn_wash = MMUIHelper.FindDeepChild(gameObject, "btn_wash").gameObject;
            btn_refine = MMUIHelper.FindDeepChild(gameObject, "btn_refine").gameObject;
            label_skillCost = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_skillCost");
            label_washCost = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_washCost");
            label_refineCost = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refineCost");

            // Each key must match the name of a tab button. OnInitialize finds the buttons by
            // these keys, and ShowPage compares the clicked button's name with them.
            PageDic.Add("tab_level", MMUIHelper.FindDeepChild<ItemLevelUpPage>(gameObject, "page_level"));
            PageDic.Add("tab_star", MMUIHelper.FindDeepChild<DetailLevelUpPage>(gameObject, "page_star"));
            PageDic.Add("tab_skill", MMUIHelper.FindDeepChild<DetailSkillUpPage>(gameObject, "page_skill"));
            PageDic.Add("tab_wash", MMUIHelper.FindDeepChild<DetailPetWashPage>(gameObject, "page_wash"));
            PageDic.Add("tab_refine", MMUIHelper.FindDeepChild<DetailPetRefinePage>(gameObject, "page_refine"));
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The template tab stays hidden; only its clones are shown.
            petTab.SetActive(false);
            UIEventListener.Get(btn_close).onClick = ClosePage;
            foreach (var item in PageDic)
            {
                // Every tab button shares ShowPage, which tells the tabs apart only by the clicked
                // object's name.
                UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, item.Key).gameObject).onClick = ShowPage;
            }
            // thisPet is read at click time, so skill-up acts on whichever pet is selected at that
            // moment.
            UIEventListener.Get(btn_skillUp).onClick = (GameObject go) => Singleton<PetManager>.Instance.PetSkillUp(thisPet);
            // The slots picked on the wash or refine page; a copy, as the page clears its list.
            UIEventListener.Get(btn_wash).onClick = (GameObject go) =>
                Singleton<PetManager>.Instance.WashAttriButes(new List<int>(DetailPetWashPage.TempAssistAttri), thisPet);
            UIEventListener.Get(btn_refine).onClick = (GameObject go) =>
                Singleton<PetManager>.Instance.RefineAttributes(new List<int>(DetailPetRefinePage.TempAssistAttri), thisPet);
            // A material's cost shows where the material comes from.
            UILabel[] costs = { label_skillCost, label_washCost, label_refineCost };
            int[] materials = { 25, 23, 24 };
            for (int i = 0; i < costs.Length; i++)
            {
                // material is a new local on each pass, so each label's lambda opens the source
                // popup for its own item. The lookup happens once, here, and the dictionary
                // indexer throws if an id is absent from AllItemDic.
                ItemInfo material = Singleton<ItemManager>.Instance.AllItemDic[materials[i]];
                UIEventListener.Get(costs[i].gameObject).onClick = (GameObject go) =>
                    Singleton<MMUIManager>.Instance.OpenWindow("ItemFromDetailPopup", MMUIHelper.Hash("ItemInfo", material));
            }
            // Subscribed once in OnInitialize and removed in OnDestroy, so no events reach the
            // window after it is destroyed.
            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Tabs from the previous opening are destroyed before new ones are built, so the tabs
            // follow the current pet list.
            for (int i = 0; i < PetTabList.Count; i++)
            {
                GameObject.Destroy(PetTabList[i]);
            }
            PetTabList.Clear();
            // One tab per owned pet, named by its id, e.g. "petTab1".
            List<PetInfo> pets = Singleton<PetManager>.Instance.CurrentPetList;
            for (int i = 0; i < pets.Count; i++)
            {
                PetInfo pet = pets[i];
                GameObject tab = GameObject.Instantiate(petTab) as GameObject;
                tab.name = "petTab" + pet.PetID;
                tab.transform.parent = petTab.transform.parent;
                tab.transform.localScale = Vector3.one;
                // Tabs step 120 units down from the template; for example, the second pet's tab (i
                // = 1) sits 120 below it.
                tab.transform.localPosition = petTab.transform.localPosition + new Vector3(0, -120 * i, 0);
                MMUIHelper.FindDeepChild<UILabel>(tab, "label_name").text = pet.PetName;
                UIEventListener.Get(tab).onClick = (GameObject go) => SetPet(pet);
                tab.SetActive(true);
                PetTabList.Add(tab);
            }
            // Every opening starts on the first pet in the list and on the level page.
            SetPet(pets[0]);
            ShowPage(MMUIHelper.FindDeepChild(gameObject, "tab_level").gameObject);
        }

        void SetPet(PetInfo pet)
        {
            thisPet = pet;
            foreach (var item in PageDic)
            {
                // Every page receives the pet even while hidden, so switching tabs needs no
                // further update.
                item.Value.SetPet(pet);
            }
            RefreshHead();
        }

        void ShowPage(GameObject tab)
        {
            foreach (var item in PageDic)
            {
                // Only the page whose key equals the clicked tab's name stays active; a name that
                // matches no key hides every page.
                item.Value.gameObject.SetActive(item.Key == tab.name);
            }
        }

        void RefreshUI()
        {
            foreach (var item in PageDic)
            {
                item.Value.RefreshUI();
            }
            RefreshHead();
        }

        /// <summary>
        /// The pet's name and star, and what the skill, wash and refine buttons cost: skill stones
        /// (item 25), holy water (item 23) per washed slot and refine stones (item 24) per slot.
        /// </summary>
        void RefreshHead()
        {
            ItemManager items = Singleton<ItemManager>.Instance;
            label_petName.text = thisPet.PetName;
            label_star.text = thisPet.CurrentStar + "星";
            // The skill cost comes from the first entry of PetSkillList. A value of -1 shows the
            // max-level text instead of the held/needed count.
            int skillCost = thisPet.PetSkillList[0].UnLockNextStarNum;
            label_skillCost.text = skillCost == -1 ? "已经满级" : string.Format("宠物晶石 {0}/{1}", items.GetItemNumById(25), skillCost);
            // Shows the holy water held and the per-slot amount taken from
            // PetDrawingManager.PetWashNum.
            label_washCost.text = string.Format("宠物圣水 {0} (每条{1})", items.GetItemNumById(23), PetDrawingManager.Instance.PetWashNum);
            label_refineCost.text = string.Format("宠物精炼石 {0} (每条1)", items.GetItemNumById(24));
        }

        void ClosePage(GameObject btn)
        {
            // Closing goes back to the pet window rather than only hiding this one.
            Singleton<MMUIManager>.Instance.CloseWindow("PetCultivateWindow");
            Singleton<MMUIManager>.Instance.OpenWindow("PetWindow");
        }
    }
}

/*
 * Main pet window: three equipped pet slots plus a grid of every pet, with buttons to open the
 * cultivate window and the pet page of the store. OnInitialize builds one grid item per pet in
 * AllPetList, attaches the button handlers and subscribes to UserDataEventManager. OnWindowOpen
 * fills and locks the slots, then calls RefreshPet. RefreshPet reassigns the slot pets, sorts all
 * pets with PetWindowComparer and hands them to the grid items in order. It also runs on
 * "GeneratePet", "BackPet" and "UpPet" events while the window is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FensaVel;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class PetWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_petDrawing;
        GameObject btn_petCultivate;

        GameObject Pet1;
        GameObject Pet2;
        GameObject Pet3;

        Transform petPanel;

        [SerializeField]
        GameObject PetItemPrefab;

        /// <summary>
        /// Grid items in creation order; RefreshPet assigns the sorted pets by position in this
        /// list.
        /// </summary>
        List<GameObject> PetItemList = new List<GameObject>();
        /// <summary>
        /// Slot keys 1 to 3 to slot objects; every key of CurrentPetSlot must be one of these.
        /// </summary>
        Dictionary<int, GameObject> PetSlotDic = new Dictionary<int, GameObject>();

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
            if (gameObject.activeSelf)
            {
                if (key == "GeneratePet" || key == "BackPet" || key == "UpPet")
                {
                    RefreshPet();
                }
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            GenerateAllPet();

            UIEventListener.Get(btn_petCultivate).onClick = (GameObject go) =>
                {
                    // An empty CurrentPetList shows a "no pets yet" message instead of opening the
                    // cultivate window.
                    if (Singleton<PetManager>.Instance.CurrentPetList.Count == 0)
                    {
                        MessageHelper.ShowShortMessage("还没有宠物！");
                        return;
                    }
                    Singleton<MMUIManager>.Instance.OpenWindow("PetCultivateWindow");
                };

            UIEventListener.Get(btn_petDrawing).onClick = (GameObject go) =>
                {
                    // Opens the store on its Pet page, with PetWindow given as the source.
                    Singleton<MMUIManager>.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Pet","Source","PetWindow"));
                };

            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void LoadContent()
        {
            btn_petDrawing = MMUIHelper.FindDeepChild(gameObject, "btn_petDrawing").gameObject;
            btn_petCultivate = MMUIHelper.FindDeepChild(gameObject, "btn_petCultivate").gameObject;

            Pet1 = MMUIHelper.FindDeepChild(gameObject, "pet1").gameObject;
            Pet2 = MMUIHelper.FindDeepChild(gameObject, "pet2").gameObject;
            Pet3 = MMUIHelper.FindDeepChild(gameObject, "pet3").gameObject;

            petPanel = MMUIHelper.FindDeepChild(gameObject, "petPanel");

            PetSlotDic.Add(1, Pet1);
            PetSlotDic.Add(2, Pet2);
            PetSlotDic.Add(3, Pet3);
        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            foreach (var item in Singleton<PetManager>.Instance.CurrentPetSlot)
            {
                PetSlotDic[item.Key].GetComponent<PetDicItemUI>().SetPet(item.Value);
            }
            foreach (var item in PetSlotDic)
            {
                // Slot keys up to the CurrentPetSlot count are unlocked. With 2 entries, pet1 and
                // pet2 unlock and pet3 stays locked.
                if (item.Key <= Singleton<PetManager>.Instance.CurrentPetSlot.Count)
                {
                    item.Value.GetComponent<PetDicItemUI>().isLocked = false;
                }
                else
                {
                    item.Value.GetComponent<PetDicItemUI>().isLocked = true;
                }
                item.Value.GetComponent<PetDicItemUI>().RefreshUI();
            }

            RefreshPet();
        }

        public void GenerateAllPet()
        {
            if (PetItemList.Count > 0)
            {
                for (int i = 0; i < PetItemList.Count; i++)
                {
                    GameObject.Destroy(PetItemList[i]);
                }
            }

            for (int i = 0; i < Singleton<PetManager>.Instance.AllPetList.Count; i++)
            {
                GameObject petItem = GameObject.Instantiate(PetItemPrefab) as GameObject;
                petItem.transform.parent = petPanel;
                petItem.transform.localScale = Vector3.one;
                // Two columns 340 apart, with rows 170 lower each time. i = 0 goes to (-170,
                // -273), i = 1 to (170, -273) and i = 2 to (-170, -443).
                petItem.transform.localPosition = new Vector3(-170, -273, 0) + new Vector3((i % 2 * 340), -(i / 2 * 170), 0);
                // UIDragScrollView lets a drag that starts on an item scroll the panel behind it.
                petItem.AddComponent<UIDragScrollView>();

                PetItemList.Add(petItem);
            }
        }

        /// <summary>
        /// Orders pets with star-up available first, then those with level-up available, then
        /// higher CurrentPetState, then lower ThisQuality. For bools false sorts below true, so the
        /// negation puts true first.
        /// </summary>
        public class PetWindowComparer : IComparer<PetInfo>
        {
            public int Compare(PetInfo x, PetInfo y)
            {
                if (x.IsPetStarAvailable.CompareTo(y.IsPetStarAvailable) != 0)
                {
                    return -x.IsPetStarAvailable.CompareTo(y.IsPetStarAvailable);
                }
                if (x.IsPetLevelAvailable.CompareTo(y.IsPetLevelAvailable) != 0)
                {
                    return -x.IsPetLevelAvailable.CompareTo(y.IsPetLevelAvailable);
                }
                if (x.CurrentPetState.CompareTo(y.CurrentPetState) != 0)
                {
                    return -x.CurrentPetState.CompareTo(y.CurrentPetState);
                }
                // Quality is compared without negation, so it sorts ascending.
                return x.ThisQuality.CompareTo(y.ThisQuality);
            }
        }

        public void RefreshPet()
        {
            foreach (var item in Singleton<PetManager>.Instance.CurrentPetSlot)
            {
                PetSlotDic[item.Key].GetComponent<PetDicItemUI>().SetPet(item.Value);
            }

            List<PetInfo> refreshList = new List<PetInfo>();
            // Reads AllPetList by keys 1 through its count.
            for (int i = 1; i <= Singleton<PetManager>.Instance.AllPetList.Count; i++)
            {
                refreshList.Add(Singleton<PetManager>.Instance.AllPetList[i]);
            }

            refreshList.Sort(new PetWindowComparer());

            // refreshList needs at least as many entries as PetItemList; both take their size from
            // the AllPetList count.
            for (int i = 0; i < PetItemList.Count; i++)
            {
                PetItemList[i].GetComponent<PetBookItemUI>().SetPet(refreshList[i]);
            }
        }

        public void ClosePage(GameObject btn)
        {
            // Closes the pet window and opens CastleWindow in its place.
            Singleton<MMUIManager>.Instance.CloseWindow("PetWindow");
            Singleton<MMUIManager>.Instance.OpenWindow("CastleWindow");
        }
    }
}

/*
 * Shows the current hero's bag as a window with four tabbed pages: equipment, items, fashion and
 * jewels. Equipment, item and fashion data are turned into grid cells for recycling scroll views.
 * Jewels are laid out by hand from a shared pool of JewelItemUI objects. The window subscribes to
 * user data change events in OnInitialize and refreshes only the visible page, tracked by
 * curSelect. OnWindowOpen clears curSelect and then selects the equipment page, so that page is
 * rebuilt every time the window opens.
 */
namespace IxdeZo.UI
{
    using IxdeZo.Data;
    using FensaVel;
    using FensaVel.UI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class BagWindowUI : MMUIBaseWindow, FensaVel.IValueChangeEventListener
    {
        /// <summary>
        /// Shows "bag equipment count/capacity"; written by RefreshWindowUI and by the
        /// EnlargeBagCap event.
        /// </summary>
        private UILabel bagCapacity;
        private GridLoopScrollView equipGridLoopScroll;
        /// <summary>
        /// Prefab cloned by RefreshDic when the pool has no spare jewel cell.
        /// </summary>
        public GameObject jewelItem;
        /// <summary>
        /// Jewel cells shown in the upper, bag section, kept sorted by JewelItemUI.JewelComparer
        /// after each RefreshDic.
        /// </summary>
        private List<JewelItemUI> JewelBagsGameobjects = new List<JewelItemUI>();
        /// <summary>
        /// Jewel cells shown in the lower, equipped section, under label_line.
        /// </summary>
        private List<JewelItemUI> JewelEquipedGameobjects = new List<JewelItemUI>();
        /// <summary>
        /// Jewel cells whose count dropped to zero; shared by both sections, so a cell freed in one
        /// can be reused in the other.
        /// </summary>
        private List<JewelItemUI> JewelPool = new List<JewelItemUI>();
        private GridLoopScrollView itemGridLoopScroll;
        private GridLoopScrollView fashionGridLoopScroll;
        private Transform jewelList;
        private GameObject btn_equipPage;
        private GameObject btn_itemPage;
        private GameObject btn_fashionPage;
        private GameObject btn_Jewel;
        private GameObject btn_jewelUp;
        private GameObject page_equip;
        private GameObject page_item;
        private GameObject page_fashion;
        private GameObject page_jewel;
        private GameObject label_line;
        private GameObject btn_meltPage;
        private GameObject btn_jewelDes;
        private GameObject btn_enlargeCapacity;
        /// <summary>
        /// One placeholder shared by all pages; each Refresh method sets it for the page it
        /// rebuilds.
        /// </summary>
        private GameObject bag_empty;
        /// <summary>
        /// Name of the active page ("Equip", "Item", "Fashion", "Jewel"), or empty right after
        /// OnWindowOpen so the next SelectPage always rebuilds.
        /// </summary>
        private string curSelect;

        public BagWindowUI()
        {
        }

        /// <summary>
        /// Rebuilds the equipment grid from the bag list and shows the empty placeholder when there
        /// is nothing to show.
        /// </summary>
        public void RefreshEquipList()
        {
            List<EquipInfo> bagEquipList = User.Me.CurHero.BagEquipList;
            Dictionary<GridLoopScrollView.GridIndex, LoopItemData> itemDatas = new Dictionary<GridLoopScrollView.GridIndex, LoopItemData>();
            // Places entries row by row: with MaxColumn 4, index 5 goes to cell x=1, y=1.
            for (int i = 0; i < bagEquipList.Count; i++)
            {
                int x = i % this.equipGridLoopScroll.MaxColumn;
                int y = i / this.equipGridLoopScroll.MaxColumn;
                EquipInfo equipData = bagEquipList[i];
                EquipItemUI.BagEquipItemData itemData = new EquipItemUI.BagEquipItemData(equipData);
                itemDatas.Add(new GridLoopScrollView.GridIndex(x, y), itemData);
            }
            if (itemDatas.Count == 0)
            {
                this.bag_empty.SetActive(true);
            }
            else
            {
                this.bag_empty.SetActive(false);
            }
            // Fashion uses the same no-op remove callback as equipment.
            this.equipGridLoopScroll.InitOrReset(itemDatas, new GridLoopScrollView.ItemInitDelegate(this.OnInitEquipData), new GridLoopScrollView.ItemRemoveDelegate(this.OnRemoveEquipItem));
        }

        public void RefreshFashionList()
        {
            // Mirrors RefreshEquipList, but for fashion entries and the fashion grid.
            List<FashionInfo> bagFashionList = User.Me.CurHero.BagFashionList;
            Dictionary<GridLoopScrollView.GridIndex, LoopItemData> itemDatas = new Dictionary<GridLoopScrollView.GridIndex, LoopItemData>();
            for (int i = 0; i < bagFashionList.Count; i++)
            {
                int x = i % this.fashionGridLoopScroll.MaxColumn;
                int y = i / this.fashionGridLoopScroll.MaxColumn;
                FashionInfo fashionData = bagFashionList[i];
                FashionItemUI.BagFashionItemData itemData = new FashionItemUI.BagFashionItemData(fashionData);
                itemDatas.Add(new GridLoopScrollView.GridIndex(x, y), itemData);
            }
            if (itemDatas.Count == 0)
            {
                this.bag_empty.SetActive(true);
            }
            else
            {
                this.bag_empty.SetActive(false);
            }
            this.fashionGridLoopScroll.InitOrReset(itemDatas, new GridLoopScrollView.ItemInitDelegate(this.OnInitFashionData), new GridLoopScrollView.ItemRemoveDelegate(this.OnRemoveEquipItem));
        }

        /// <summary>
        /// Builds the item grid from the hero's item-to-count map, leaving out items whose count is
        /// zero or below.
        /// </summary>
        public void RefreshItemList()
        {
            Dictionary<GridLoopScrollView.GridIndex, LoopItemData> itemDatas = new Dictionary<GridLoopScrollView.GridIndex, LoopItemData>();
            // Cell order follows the key order of the map.
            List<ItemInfo> list = User.Me.CurHero.ItemInfoList.Keys.ToList<ItemInfo>();
            // Counts only shown items, so skipped items leave no gap. With counts 3, 0, 5 and
            // MaxColumn 4, the shown items land at (0,0) and (1,0).
            int indexOfShow = 0;
            for (int i = 0; i < list.Count; i++)
            {
                ItemInfo itemData = list[i];
                if (User.Me.CurHero.ItemInfoList[itemData] > 0)
                {
                    int x = indexOfShow % this.itemGridLoopScroll.MaxColumn;
                    int y = indexOfShow / this.itemGridLoopScroll.MaxColumn;
                    ItemUI.BagItemData data = new ItemUI.BagItemData(itemData);
                    itemDatas.Add(new GridLoopScrollView.GridIndex(x, y), data);
                    indexOfShow++;
                }
            }
            if (itemDatas.Count == 0)
            {
                this.bag_empty.SetActive(true);
            }
            else
            {
                this.bag_empty.SetActive(false);
            }
            this.itemGridLoopScroll.InitOrReset(itemDatas, new GridLoopScrollView.ItemInitDelegate(this.OnInitItemData), new GridLoopScrollView.ItemRemoveDelegate(this.OnRemoveItem));
        }

        /// <summary>
        /// Shows the jewel page only if the bag or the equipped list holds a jewel with a positive
        /// count. It then syncs both sections through RefreshDic and places the cells on a
        /// six-column grid.
        /// </summary>
        public void RefreshJewelList()
        {
            // Despite its name, this becomes true when a positive count is found, meaning there is
            // something to show.
            bool isEmpty = false;
            foreach (KeyValuePair<int, int> kvp in Singleton<JewelManager>.Instance.JewelsBag)
            {
                if (kvp.Value > 0)
                {
                    isEmpty = true;
                    break;
                }
            }
            // The equipped list is checked only when the bag had no positive count.
            if (!isEmpty)
            {
                foreach (KeyValuePair<int, int> kvp in Singleton<JewelManager>.Instance.EquipedJewelList)
                {
                    if (kvp.Value > 0)
                    {
                        isEmpty = true;
                        break;
                    }
                }
            }
            if (!isEmpty)
            {
                this.bag_empty.SetActive(true);
                this.page_jewel.SetActive(false);
            }
            else
            {
                this.bag_empty.SetActive(false);
                this.page_jewel.SetActive(true);
                Dictionary<JewelBaseInfo, int> dic = new Dictionary<JewelBaseInfo, int>();
                foreach (KeyValuePair<int, int> kvp in Singleton<JewelManager>.Instance.JewelsBag)
                {
                    // Maps each jewel id to its info, so both sections are keyed by JewelBaseInfo.
                    JewelBaseInfo info = Singleton<JewelManager>.Instance.AllJewelList[kvp.Key];
                    dic.Add(info, kvp.Value);
                }
                this.RefreshDic(dic, this.JewelBagsGameobjects);
                Vector3 valuePos = new Vector3(-287f, 260f, 0f);
                // Cells are 115 units apart across and 135 down from (-287, 260). For example,
                // index 7 sits at column 1, row 1, which is (-172, 125).
                for (int i = 0; i < this.JewelBagsGameobjects.Count; i++)
                {
                    this.JewelBagsGameobjects[i].transform.localPosition = valuePos + new Vector3((float) (0x73 * (i % 6)), (float) (-135 * (i / 6)), 0f);
                    // The variable is declared inside the loop, so each click delegate captures
                    // its own jewel rather than the last one.
                    JewelBaseInfo jewel = this.JewelBagsGameobjects[i].thisJewelInfo;
                    Action action = delegate {
                        Singleton<MMUIManager>.Instance.OpenWindow("JewelDetailPopup", MMUIHelper.Hash(new object[] { "Type", "Generate", "JewelInfo", jewel }));
                    };
                    this.JewelBagsGameobjects[i].SetClickDelegate(action);
                }
                // Row count of the bag section, rounded up. Seven jewels give (6/6)+1 = 2 rows,
                // and zero jewels give 0.
                int Num = 0;
                if (this.JewelBagsGameobjects.Count > 0)
                {
                    Num = ((this.JewelBagsGameobjects.Count - 1) / 6) + 1;
                }
                // The divider moves down one row height per bag row. With 2 rows it sits at y =
                // 280 - 270 = 10.
                this.label_line.transform.localPosition = new Vector3(0f, 280f - (Num * 135));
                Dictionary<JewelBaseInfo, int> dic2 = new Dictionary<JewelBaseInfo, int>();
                foreach (KeyValuePair<int, int> kvp in Singleton<JewelManager>.Instance.EquipedJewelList)
                {
                    JewelBaseInfo info = Singleton<JewelManager>.Instance.AllJewelList[kvp.Key];
                    dic2.Add(info, kvp.Value);
                }
                this.RefreshDic(dic2, this.JewelEquipedGameobjects);
                // Equipped cells start 70 below the divider's row math. With 2 bag rows they start
                // at y = 190 - 270 = -80.
                Vector3 bagJewelPos = new Vector3(-287f, 190 - (Num * 0x87), 0f);
                for (int j = 0; j < this.JewelEquipedGameobjects.Count; j++)
                {
                    this.JewelEquipedGameobjects[j].transform.localPosition = bagJewelPos + new Vector3((float) (0x73 * (j % 6)), (float) (-135 * (j / 6)), 0f);
                    JewelBaseInfo jewel = this.JewelEquipedGameobjects[j].thisJewelInfo;
                    Action action = delegate {
                        // Equipped jewels open the detail popup with Type "Other", while bag
                        // jewels use "Generate".
                        Singleton<MMUIManager>.Instance.OpenWindow("JewelDetailPopup", MMUIHelper.Hash(new object[] { "Type", "Other", "JewelInfo", jewel }));
                    };
                    this.JewelEquipedGameobjects[j].SetClickDelegate(action);
                }
                // Cells returned to the pool by either RefreshDic call are still active at this
                // point. This loop hides them, so it must run after both sections have been
                // synced.
                for (int i = 0; i < this.JewelPool.Count; i++)
                {
                    this.JewelPool[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Syncs targetList with a jewel-to-count map. A cell with the same jewel Id gets its count
        /// updated and moves to the pool at zero or below. A new jewel with a positive count takes
        /// a pooled cell, or a fresh clone of jewelItem if the pool is empty. The list is sorted at
        /// the end.
        /// </summary>
        private void RefreshDic(Dictionary<JewelBaseInfo, int> BagJewelDic, List<JewelItemUI> targetList)
        {
            foreach (KeyValuePair<JewelBaseInfo, int> item in BagJewelDic)
            {
                // Matching is by Id, not by reference, so a new JewelBaseInfo object for the same
                // jewel still finds its cell.
                JewelItemUI jewelGameObject = targetList.Find(t => t.thisJewelInfo.Id == item.Key.Id);
                if (jewelGameObject != null)
                {
                    jewelGameObject.SetJewelNum(item.Value);
                    if (item.Value <= 0)
                    {
                        targetList.Remove(jewelGameObject);
                        this.JewelPool.Add(jewelGameObject);
                    }
                    // A matched entry is finished here, so a zero count never creates a cell.
                    continue;
                }
                if (item.Value > 0)
                {
                    if (this.JewelPool.Count > 0)
                    {
                        JewelItemUI thisJewelItem = this.JewelPool[0];
                        this.JewelPool.Remove(thisJewelItem);
                        // Pooled cells were hidden at the end of RefreshJewelList and must be
                        // shown again.
                        thisJewelItem.gameObject.SetActive(true);
                        thisJewelItem.SetItemInfo(item.Key, item.Value);
                        targetList.Add(thisJewelItem);
                    }
                    else
                    {
                        // New cells are parented under jewelList at 0.9 scale. UIDragScrollView is
                        // added if the prefab lacks it, so dragging over a jewel scrolls the list.
                        GameObject bagJewel = UnityEngine.Object.Instantiate<GameObject>(this.jewelItem);
                        bagJewel.transform.parent = this.jewelList;
                        bagJewel.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                        bagJewel.GetComponent<JewelItemUI>().SetItemInfo(item.Key, item.Value);
                        if (bagJewel.GetComponent<UIDragScrollView>() == null)
                        {
                            bagJewel.AddComponent<UIDragScrollView>();
                        }
                        targetList.Add(bagJewel.GetComponent<JewelItemUI>());
                    }
                }
            }
            // Sorting only reorders the list; RefreshJewelList then places cells by their new
            // index.
            targetList.Sort(new JewelItemUI.JewelComparer());
        }

        private void RefreshWindowUI()
        {
            // Counts only bag equipment against capacity; items, fashion and jewels do not count.
            this.bagCapacity.text = User.Me.CurHero.BagEquipList.Count.ToString() + "/" + User.Me.CurHero.BagCapacity;
        }

        /// <summary>
        /// Paired with UnRegister, which removes the same method. Delegates built from the same
        /// target and method compare equal, so the removal matches.
        /// </summary>
        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(this.UIResponceOnValueChange);
        }

        /// <summary>
        /// Switches to the page that belongs to the clicked button, sets its tab visuals and
        /// rebuilds only that page. Clicking the current tab changes nothing except the tool
        /// buttons at the end.
        /// </summary>
        private void SelectPage(GameObject button)
        {
            if (button == this.btn_equipPage)
            {
                if (this.curSelect != "Equip")
                {
                    this.curSelect = "Equip";
                    this.SetButtonState(this.btn_equipPage, true);
                    this.SetButtonState(this.btn_itemPage, false);
                    this.SetButtonState(this.btn_fashionPage, false);
                    this.SetButtonState(this.btn_Jewel, false);
                    this.page_jewel.SetActive(false);
                    this.page_equip.SetActive(true);
                    this.page_item.SetActive(false);
                    this.page_fashion.SetActive(false);
                    this.RefreshEquipList();
                }
            }
            else if (button == this.btn_itemPage)
            {
                if (this.curSelect != "Item")
                {
                    this.curSelect = "Item";
                    this.SetButtonState(this.btn_equipPage, false);
                    this.SetButtonState(this.btn_itemPage, true);
                    this.SetButtonState(this.btn_fashionPage, false);
                    this.SetButtonState(this.btn_Jewel, false);
                    this.page_jewel.SetActive(false);
                    this.page_equip.SetActive(false);
                    this.page_item.SetActive(true);
                    this.page_fashion.SetActive(false);
                    this.RefreshItemList();
                }
            }
            else if (button == this.btn_Jewel)
            {
                if (this.curSelect != "Jewel")
                {
                    this.curSelect = "Jewel";
                    this.SetButtonState(this.btn_equipPage, false);
                    this.SetButtonState(this.btn_itemPage, false);
                    this.SetButtonState(this.btn_fashionPage, false);
                    this.SetButtonState(this.btn_Jewel, true);
                    this.page_equip.SetActive(false);
                    this.page_item.SetActive(false);
                    this.page_fashion.SetActive(false);
                    this.page_jewel.SetActive(true);
                    this.RefreshJewelList();
                }
            }
            else if (this.curSelect != "Fashion")
            {
                this.curSelect = "Fashion";
                this.SetButtonState(this.btn_equipPage, false);
                this.SetButtonState(this.btn_itemPage, false);
                this.SetButtonState(this.btn_fashionPage, true);
                this.SetButtonState(this.btn_Jewel, false);
                this.page_jewel.SetActive(false);
                this.page_equip.SetActive(false);
                this.page_item.SetActive(false);
                this.page_fashion.SetActive(true);
                this.RefreshFashionList();
            }
            // Jewel upgrade and rules buttons show only on the jewel page; the melt button shows
            // on the other three.
            if (this.curSelect == "Jewel")
            {
                this.btn_jewelUp.SetActive(true);
                this.btn_meltPage.SetActive(false);
                this.btn_jewelDes.SetActive(true);
            }
            else
            {
                this.btn_jewelUp.SetActive(false);
                this.btn_meltPage.SetActive(true);
                this.btn_jewelDes.SetActive(false);
            }
        }

        /// <summary>
        /// Grid callback that fills a recycled cell; itemData is the BagEquipItemData built in
        /// RefreshEquipList.
        /// </summary>
        private void OnInitEquipData(GridLoopItemObject equipObj, LoopItemData itemData)
        {
            EquipItemUI.BagEquipItemData data = itemData as EquipItemUI.BagEquipItemData;
            EquipItemUI item = equipObj.Widget.GetComponent<EquipItemUI>();
            item.SetEquipItemInfo(data.EquipData);
        }

        private void OnInitFashionData(GridLoopItemObject fashionObj, LoopItemData itemData)
        {
            FashionItemUI.BagFashionItemData data = itemData as FashionItemUI.BagFashionItemData;
            FashionItemUI item = fashionObj.Widget.GetComponent<FashionItemUI>();
            item.SetFashionItemInfo(data.FashionData);
        }

        /// <summary>
        /// itemData is the BagItemData built in RefreshItemList.
        /// </summary>
        private void OnInitItemData(GridLoopItemObject itemObj, LoopItemData itemData)
        {
            ItemUI.BagItemData data = itemData as ItemUI.BagItemData;
            ItemUI item = itemObj.Widget.GetComponent<ItemUI>();
            item.SetItemInfo(data.ItemData);
        }

        private void OnRemoveEquipItem(GridLoopItemObject equipObj, LoopItemData itemData)
        {
        }

        private void OnRemoveFashionItem(GridLoopItemObject fashionObj, LoopItemData itemData)
        {
        }

        private void OnRemoveItem(GridLoopItemObject itemObj, LoopItemData itemData)
        {
        }

        /// <summary>
        /// EnlargeBagCost is keyed by the current capacity. With no entry for it, the bag is
        /// treated as at maximum size and a short message is shown instead of the popup.
        /// </summary>
        private void OpenEnlargePage(GameObject button)
        {
            if (Singleton<CommonData>.Instance.EnlargeBagCost.ContainsKey((int) User.Me.CurHero.BagCapacity))
            {
                Singleton<MMUIManager>.Instance.OpenWindow("EnlargeBagPopup", MMUIHelper.Hash(new object[0]));
            }
            else
            {
                MessageHelper.ShowShortMessage(new string[] { Localization.Get("reachMaxBagCap") });
            }
        }

        /// <summary>
        /// Shows a fixed rules text and title in a normal text message.
        /// </summary>
        private void OpenJewelIntro(GameObject btn)
        {
            string content = "1.珠宝来源主要为公会BOSS.\r\n2.传奇宝石只能装备在武器中，且只能装备一颗.\r\n3.三个相同的宝石可以升级为更高级的宝石，顶级宝石无法升级.\r\n4.升级宝石需要消耗一定的金钱.";
            MessageHelper.ShowNormalText(content, "宝石规则");
        }

        /// <summary>
        /// Swaps the sprite and label color between the selected and normal tab looks. The button
        /// must have UISprite, UIButton and a child named "Label".
        /// </summary>
        private void SetButtonState(GameObject button, bool isSelect)
        {
            if (isSelect)
            {
                button.GetComponent<UISprite>().spriteName = "5.7_button_1";
                button.GetComponent<UIButton>().normalSprite = "5.7_button_1";
                button.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
            }
            else
            {
                button.GetComponent<UISprite>().spriteName = "5.7_button_2";
                button.GetComponent<UIButton>().normalSprite = "5.7_button_2";
                button.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.5254902f, 0.6196079f, 0.7921569f);
            }
        }

        /// <summary>
        /// Ignores events while the window is inactive. Each page refreshes only if it is the
        /// current page, because OnWindowOpen and SelectPage rebuild a page when it is shown.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (base.gameObject.activeSelf)
            {
                if ((key == "ItemChange") && (this.curSelect == "Item"))
                {
                    this.RefreshItemList();
                }
                // Equipment changes also update the capacity label, since the bag count is part of
                // it.
                if (((key == "ChangeEquip") || (key == "GetEquip")) && (this.curSelect == "Equip"))
                {
                    this.RefreshEquipList();
                    this.RefreshWindowUI();
                }
                // Capacity changes refresh the label on every page.
                if (key == "EnlargeBagCap")
                {
                    this.bagCapacity.text = User.Me.CurHero.BagEquipList.Count.ToString() + "/" + User.Me.CurHero.BagCapacity;
                }
                if ((key == "JewelChange") && (this.curSelect == "Jewel"))
                {
                    this.RefreshJewelList();
                }
            }
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(this.UIResponceOnValueChange);
        }

        /// <summary>
        /// Finds all child widgets by name. OnInitialize attaches click handlers to these buttons,
        /// so it must run after this.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            this.equipGridLoopScroll = MMUIHelper.FindDeepChild<GridLoopScrollView>(base.gameObject, "equipList");
            this.itemGridLoopScroll = MMUIHelper.FindDeepChild<GridLoopScrollView>(base.gameObject, "itemList");
            this.fashionGridLoopScroll = MMUIHelper.FindDeepChild<GridLoopScrollView>(base.gameObject, "fashionList");
            GameObject topButton = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "topButton").gameObject;
            this.btn_itemPage = MMUIHelper.FindDeepChild<Transform>(topButton, "btn_Item").gameObject;
            this.btn_equipPage = MMUIHelper.FindDeepChild<Transform>(topButton, "btn_Equip").gameObject;
            this.btn_Jewel = MMUIHelper.FindDeepChild<Transform>(topButton, "btn_Jewel").gameObject;
            this.btn_fashionPage = MMUIHelper.FindDeepChild<Transform>(topButton, "btn_Fashion").gameObject;
            this.page_equip = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "equipPage").gameObject;
            this.bag_empty = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "des_noEquip").gameObject;
            this.page_item = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "itemPage").gameObject;
            this.btn_meltPage = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "btn_melt").gameObject;
            this.page_fashion = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "fashionPage").gameObject;
            this.page_jewel = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "jewelPage").gameObject;
            // Newly cloned jewel cells are parented here by RefreshDic.
            this.jewelList = MMUIHelper.FindDeepChild(this.page_jewel, "jewelList");
            this.label_line = MMUIHelper.FindDeepChild<Transform>(this.page_jewel, "label_line").gameObject;
            GameObject capacity = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "bagCapacity").gameObject;
            this.btn_enlargeCapacity = MMUIHelper.FindDeepChild<Transform>(capacity, "enlargeButton").gameObject;
            this.btn_jewelUp = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "btn_jewelUp").gameObject;
            this.btn_jewelDes = MMUIHelper.FindDeepChild<Transform>(base.gameObject, "btn_jewelDes").gameObject;
            this.bagCapacity = MMUIHelper.FindDeepChild<UILabel>(capacity, "valueLabel");
        }

        /// <summary>
        /// Unsubscribes from the same singleton that OnInitialize subscribed to.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            this.UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        /// <summary>
        /// Subscribes to data changes and wires the tab, enlarge, rules, melt and jewel upgrade
        /// buttons.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            this.Register(Singleton<UserDataEventManager>.Instance);
            // Melt opens with "From" set to "Bag", the same as the full-bag prompt in
            // OnWindowOpen.
            UIEventListener.VoidDelegate onClick = delegate (GameObject button) {
                Singleton<MMUIManager>.Instance.OpenWindow("MeltWindow", MMUIHelper.Hash(new object[] { "From", "Bag" }));
            };
            UIEventListener.VoidDelegate delegate3 = delegate (GameObject go) {
                Singleton<MMUIManager>.Instance.OpenWindow("JewelGeneratePopup", MMUIHelper.Hash(new object[0]));
            };
            UIEventListener.Get(this.btn_equipPage).onClick = new UIEventListener.VoidDelegate(this.SelectPage);
            UIEventListener.Get(this.btn_itemPage).onClick = new UIEventListener.VoidDelegate(this.SelectPage);
            UIEventListener.Get(this.btn_fashionPage).onClick = new UIEventListener.VoidDelegate(this.SelectPage);
            UIEventListener.Get(this.btn_Jewel).onClick = new UIEventListener.VoidDelegate(this.SelectPage);
            UIEventListener.Get(this.btn_enlargeCapacity).onClick = new UIEventListener.VoidDelegate(this.OpenEnlargePage);
            UIEventListener.Get(this.btn_jewelDes).onClick = new UIEventListener.VoidDelegate(this.OpenJewelIntro);
            UIEventListener.Get(this.btn_meltPage).onClick = onClick;
            UIEventListener.Get(this.btn_jewelUp).onClick = delegate3;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Clearing curSelect stops SelectPage from treating the equipment tab as already
            // active, so the page is rebuilt.
            this.curSelect = string.Empty;
            this.SelectPage(this.btn_equipPage);
            this.RefreshWindowUI();
            // A full bag prompts right away with a confirm popup whose yes action opens the melt
            // window.
            if (User.Me.CurHero.IsBagFull)
            {
                Action action = delegate {
                    Singleton<MMUIManager>.Instance.OpenWindow("MeltWindow", MMUIHelper.Hash(new object[] { "From", "Bag" }));
                };
                Singleton<MMUIManager>.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash(new object[] { "action_yes", action, "content", "背包已满，是否进行装备熔炼？" }));
            }
        }
    }
}

/*
 * Shows the jewels a player can put into one equipment slot, next to what the slot holds now. On
 * open, the window reads the position, slot index and jewel from the hash. It fills `curJewel`
 * with the current slot. It then fills a loop scroll view with bag jewels, filtered by position
 * and sorted. `OnInitialize` subscribes to `UserDataEventManager` and `OnDestroy` unsubscribes.
 * While the window is active, "EquipJewel" and "UnEquipJewel" changes rebuild both parts.
 */
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace IxdeZo.UI
{
    public class ChooseJewelPopup:MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;
        LoopScrollView jewelLoop;
        ChangeJewelItem curJewel;
        JewelBaseInfo thisJewel;
        EquipPos thisPos;
        /// <summary>
        /// Slot index within `thisPos`. It is passed unchanged to `curJewel` and to every list row.
        /// </summary>
        int PosId;

		public override void LoadContent()
		{
			base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            jewelLoop = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
            curJewel = MMUIHelper.FindDeepChild<ChangeJewelItem>(gameObject , "curJewel");
        }

        #region IValueChangeEventListener interface
        //注册数据监听方法
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(UIResponceOnValueChange);
        }
        //取消注册数据监听方法
        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            // A newly built delegate still detaches the handler, because delegate equality
            // compares target and method.
            valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(UIResponceOnValueChange);
        }

        //将所有对数据的相应方法放在这个方法里面
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // A hidden window skips the rebuild. Its contents are rebuilt on the next
            // `OnWindowOpen` that carries "Jewel".
            if (gameObject.activeSelf)
            {
                if (key == "EquipJewel" || key == "UnEquipJewel")
                {
                    RefreshCurJewel();
                    RefreshAvailableJewels();
                }
            }
        }
        #endregion

        /// <summary>
        /// 打开界面
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            if (hash.Contains("EquipPos"))
            {
                thisPos = (EquipPos)hash["EquipPos"];
            }
            if (hash.Contains("PosId"))
            {
                PosId = (int)hash["PosId"];
            }
            // Both refreshes run only when "Jewel" is present. Without it, the current-slot view
            // and the list keep what they showed last time.
            if (hash.ContainsKey("Jewel"))
            {
                thisJewel = hash["Jewel"] as JewelBaseInfo;
                RefreshCurJewel();
                RefreshAvailableJewels();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Pairs with the `Register` call in `OnInitialize`, so the singleton event stops
            // calling this destroyed window.
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        void RefreshCurJewel()
        {
            curJewel.SetGeniusInfo(thisPos, PosId);
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = ClosePage;
            Register(Singleton<UserDataEventManager>.Instance);
        }

        void ClosePage(GameObject button)
        {
            MMUIManager.Instance.CloseWindow("ChooseJewelPopup");
        }

        //更新可选item
        void RefreshAvailableJewels()
        {
            List<LoopItemData> dataList = new List<LoopItemData>();
            List<JewelBaseInfo> items = new List<JewelBaseInfo>();
            //背包所有宝石
            foreach (var item in Singleton<JewelManager>.Instance.JewelsBag)
            {
                // Only ids with a positive bag count are kept. For example, a bag of {5:2, 7:0}
                // yields only the definition of jewel 5 from `AllJewelList`.
                if (item.Value > 0)
                {
                    items.Add(Singleton<JewelManager>.Instance.AllJewelList[item.Key]);
                }
            }
            // Every position except Weapon keeps only Common jewels. Weapon keeps jewels of every
            // type.
            if (thisPos != EquipPos.Weapon)
            {
                items = items.FindAll(t => t.ThisJewelType == JewelType.Common);
            }

            items.Sort(new JewelBaseInfo.JewelComparer());
            for (int j = 0; j < items.Count; ++j)
            {
                JewelBaseInfo item = items[j];
                LoopItemData data = new ChangeJewelItem.ChangeJewelItemData(item);
                dataList.Add(data);
            }

            // `OnInitGeniusData` is the callback that binds each visible row to its
            // `ChangeJewelItemData`.
            jewelLoop.CommonInitOrReset(dataList, OnInitGeniusData);
        }
        void OnInitGeniusData(LoopItemObject jewelObj, LoopItemData itemData)
        {
            // The cast relies on rows built in `RefreshAvailableJewels`. `thisPos` and `PosId` are
            // read at bind time, so rows use the values from the latest open.
            ChangeJewelItem.ChangeJewelItemData data = itemData as ChangeJewelItem.ChangeJewelItemData;
            ChangeJewelItem view = jewelObj.widget.GetComponent<ChangeJewelItem>();
            view.SetGeniusInfo(data.JewelData, thisPos, PosId);
        }
    }
}

/*
 * Popup for choosing which genius fills one hero slot. OnWindowOpen reads the slot id from the
 * "SlotId" hash entry. It then shows the slot's current genius in the curGenius item and fills the
 * loop scroll view with every unequipped genius of the current hero. OnInitialize subscribes to
 * UserDataEventManager, and OnDestroy unsubscribes. While the window is active, "EquipGenius" and
 * "UnEquipGenius" events redraw both the current slot and the list.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using System.Collections.Generic;
namespace IxdeZo.UI
{
    public class ChooseGeniusPopupUI :MMUIBaseWindow
        , FensaVel.IValueChangeEventListener
    {

        UnityEngine.GameObject btn_close;
        LoopScrollView geniusLoop;
        ChangeGeniusItemUI curGenius;
        int slotId;
        public override void OnInitialize()
        {
            base.OnInitialize();
            // btn_close is filled by LoadContent, so LoadContent has to run before OnInitialize or
            // this line fails.
            UIEventListener.Get(btn_close).onClick = ClosePage;
            Register(UserDataEventManager.Instance);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            geniusLoop = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
            curGenius = MMUIHelper.FindDeepChild<ChangeGeniusItemUI>(gameObject, "curGenius");
           

        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(UserDataEventManager.Instance);
        }

        
        #region mvc

        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue,string key)
        {
            
            // Events that arrive while the window object is inactive are dropped. A later open
            // with a SlotId redraws everything anyway.
            if (this.gameObject.activeSelf)
            {
                switch (key)
                {
                    case "EquipGenius":
                    case "UnEquipGenius":
                        RefreshCurGenius();
                        RefreshAvailableGenius();
                        break;
                  

                    default:
                        break;
                }
            }
        }
        #endregion
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Without a "SlotId" entry nothing is refreshed, and slotId keeps its previous value.
            if (hash.ContainsKey("SlotId"))
            {
                //检索当前天赋
                slotId = (int)hash["SlotId"];
                RefreshCurGenius();
                RefreshAvailableGenius();
            }
        }


        void RefreshCurGenius()
        {
            // An empty slot gives null here, which SetGeniusInfo shows as the empty placeholder.
            GeniusInfo curGeniusInfo = User.Me.CurHero.GeniusSlotInfo[slotId];
            curGenius.SetGeniusInfo(curGeniusInfo,slotId);
        }
        void ClosePage(UnityEngine.GameObject button)
        {
            FensaVel.UI.MMUIManager.Instance.CloseWindow("ChooseGeniusPopup");
        }


        void RefreshAvailableGenius()
        {
            List<FensaVel.UI.LoopItemData> itemDataList = new List<FensaVel.UI.LoopItemData>();

            // Keeps only geniuses not currently equipped. For example, a hero with 5 geniuses and
            // 2 equipped gets 3 list items.
            List<GeniusInfo> list = User.Me.CurHero.GeniusList.FindAll(
                (GeniusInfo genius) => { return !genius.IsEquiped; }
                );
            for (int i = 0; i < list.Count; ++i)
            {
                GeniusInfo info = list[i];
                LoopItemData itemData = new ChangeGeniusItemUI.ChangeGeniusItemData(info);
                itemDataList.Add(itemData);
            }
            // OnInitGeniusData is passed as the per-item callback that binds a widget to its data.
            geniusLoop.CommonInitOrReset(itemDataList, OnInitGeniusData);
        }

        void OnInitGeniusData(FensaVel.UI.LoopItemObject geniusObj, FensaVel.UI.LoopItemData itemData)
        {
            // The as cast yields null for any other data type, and the next line's access would
            // then throw.
            ChangeGeniusItemUI.ChangeGeniusItemData realItemData = (itemData as ChangeGeniusItemUI.ChangeGeniusItemData);
            ChangeGeniusItemUI geScript = geniusObj.widget.GetComponent<ChangeGeniusItemUI>();
            // Every list item gets this popup's slotId, so its button equips into this slot.
            geScript.SetGeniusInfo(realItemData.GeniusData,slotId);
        }
    }
}

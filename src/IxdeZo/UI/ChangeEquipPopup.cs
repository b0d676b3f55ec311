/*
 * Lists the current hero's bag equipment that fits one equip position and matches the hero, next
 * to whatever is already equipped there. OnWindowOpen parses the "EquipPosition" string into an
 * EquipPos, then fills the scrolling list and the current-slot widget. A "ChangeEquip" event
 * refreshes both while the window is active. The loop scroll view calls OnInitEquipData to bind
 * each item object to its data.
 */
namespace IxdeZo.UI
{
    using UnityEngine;
    using System.Collections;
    using IxdeZo.Data;
    using FensaVel;
    using System.Collections.Generic;
    using FensaVel.UI;
    using System;

    public class ChangeEquipPopup : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;
        LoopScrollView changeEquipLoopScrollView;

        ChangeEquipItemUI myCurEquiped;
        GameObject notEquiped;
        GameObject des_noEquiped;

        GameObject changeEquipPrefab;

        EquipPos thisEquipPos;

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            changeEquipLoopScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "availableEquipList");
            myCurEquiped = MMUIHelper.FindDeepChild<ChangeEquipItemUI>(gameObject, "curEquip");
            notEquiped = MMUIHelper.FindDeepChild(gameObject, "noCurEquip").gameObject;
            des_noEquiped = MMUIHelper.FindDeepChild(gameObject, "des_noEquip").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            Register(Singleton<UserDataEventManager>.Instance);

            UIEventListener.Get(btn_close).onClick = a => { Singleton<MMUIManager>.Instance.CloseWindow("ChangeEquipPopup"); };
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            if (hash.ContainsKey("EquipPosition"))
            {
                string equipPosStr = hash["EquipPosition"] as string;
                // The string must exactly match an EquipPos member name, because Enum.Parse
                // without the ignore-case flag throws on anything else.
                thisEquipPos = (EquipPos)Enum.Parse(typeof(EquipPos), equipPosStr);
                RefreshChangeEquipList();
                RefreshMyCurEquip();
            }
            else
            {
                Debug.LogError("必须指定换装部位");
            }
        }

        public override void OnWindowClose(Hashtable hash)
        { 
            base.OnWindowClose(hash);
        }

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
            // Ignored while the window is hidden, because OnWindowOpen refreshes both parts on the
            // next open.
            if (key == "ChangeEquip"&&gameObject.activeSelf)
            {
                RefreshChangeEquipList();
                RefreshMyCurEquip();
            }
        }

        public void RefreshMyCurEquip()
        {
            // A null entry for this position means nothing is equipped there, so the placeholder
            // shows instead of the item widget.
            if (User.Me.CurHero.EquipedList[thisEquipPos] == null)
            {
                notEquiped.SetActive(true);
                myCurEquiped.gameObject.SetActive(false);
            }
            else
            {
                notEquiped.SetActive(false);
                myCurEquiped.gameObject.SetActive(true);
                myCurEquiped.SetEquipToChange(User.Me.CurHero.EquipedList[thisEquipPos]);
            }
        }

        public void RefreshChangeEquipList()
        {
            List<LoopItemData> myChangeEquipLoopItemDataList = new List<LoopItemData>();
            // Keeps only bag items for this position that MatchCurHero allows; Sort then uses
            // EquipInfo's own comparison, which decides the list order.
            List<EquipInfo> myAvailableEquipList = User.Me.CurHero.BagEquipList.FindAll(equip =>
            {
                return equip.EquipPosition == thisEquipPos && equip.MatchCurHero;
            });
            myAvailableEquipList.Sort();
            for (int i = 0; i < myAvailableEquipList.Count; i++)
            {
                EquipInfo tInfo = myAvailableEquipList[i];
                LoopItemData thisItemData = new ChangeEquipItemUI.ChangeEquipItemData(tInfo);
           
                    myChangeEquipLoopItemDataList.Add(thisItemData);
            
              
            }
            // The no-equipment text shows only when no item passed the filter; the scroll view is
            // still initialised, with the empty list.
            if (myChangeEquipLoopItemDataList.Count == 0)
            {
                des_noEquiped.SetActive(true);
            }
            else
            {
                des_noEquiped.SetActive(false);
            }
            changeEquipLoopScrollView.CommonInitOrReset(myChangeEquipLoopItemDataList, OnInitEquipData);
        }

        /// <summary>
        /// itemData is the ChangeEquipItemData made in RefreshChangeEquipList, and the item
        /// object's widget must carry a ChangeEquipItemUI.
        /// </summary>
        void OnInitEquipData(LoopItemObject equipObj, LoopItemData itemData)
        {
            ChangeEquipItemUI.ChangeEquipItemData data = itemData as ChangeEquipItemUI.ChangeEquipItemData;
            ChangeEquipItemUI item = equipObj.widget.GetComponent<ChangeEquipItemUI>();
            item.SetEquipToChange(data.EquipData);
        }


    }
}

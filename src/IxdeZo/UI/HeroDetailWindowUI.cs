using System.Collections;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The hero's detail window: one WearedEquipItemUI slot per equipment position and one
    /// WearedFashionItemUI slot per fashion position, shown again whenever what is worn changes.
    /// </summary>
    public class HeroDetailWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        WearedEquipItemUI[] equipSlots;
        WearedFashionItemUI[] fashionSlots;

        public override void LoadContent()
        {
            base.LoadContent();
            equipSlots = gameObject.GetComponentsInChildren<WearedEquipItemUI>(true);
            fashionSlots = gameObject.GetComponentsInChildren<WearedFashionItemUI>(true);
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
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
            RefreshEquipSlots();
            RefreshFashionSlots();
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
            if (key == "ChangeEquip" && gameObject.activeSelf)
            {
                RefreshEquipSlots();
            }
            if (key == "ChangeFashion" && gameObject.activeSelf)
            {
                RefreshFashionSlots();
            }
        }

        void RefreshEquipSlots()
        {
            foreach (WearedEquipItemUI slot in equipSlots)
            {
                slot.SetEquipInfo();
            }
        }

        void RefreshFashionSlots()
        {
            foreach (WearedFashionItemUI slot in fashionSlots)
            {
                slot.SetFashionInfo();
            }
        }
    }
}

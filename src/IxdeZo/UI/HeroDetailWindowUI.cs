using System.Collections;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// The hero's detail window: one WearedEquipItemUI slot per equipment position and one
    /// WearedFashionItemUI slot per fashion position, shown again whenever what is worn changes;
    /// and the tasks of the hero's next upgrade or rebirth, with the button that takes it
    /// (UpgradeManager.GoUpgrade).
    /// </summary>
    public class HeroDetailWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        WearedEquipItemUI[] equipSlots;
        WearedFashionItemUI[] fashionSlots;
        UILabel label_upgradeTask;
        GameObject btn_goUpgrade;

        public override void LoadContent()
        {
            base.LoadContent();
            equipSlots = gameObject.GetComponentsInChildren<WearedEquipItemUI>(true);
            fashionSlots = gameObject.GetComponentsInChildren<WearedFashionItemUI>(true);
            label_upgradeTask = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_upgradeTask");
            btn_goUpgrade = MMUIHelper.FindDeepChild(gameObject, "btn_goUpgrade").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_goUpgrade).onClick = go => Singleton<UpgradeManager>.Instance.GoUpgrade();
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
            RefreshUpgradeTask();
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
            if ((key == "ChangeEquip" || key == "Refine" || key == "OneKeyRefine" || key == "QuickRefine") && gameObject.activeSelf)
            {
                RefreshEquipSlots();
            }
            if (key == "ChangeFashion" && gameObject.activeSelf)
            {
                RefreshFashionSlots();
            }
            if ((key == "Upgrade_hero" || key == "Reborn_hero") && gameObject.activeSelf)
            {
                RefreshUpgradeTask();
            }
        }

        /// <summary>
        /// One line per task of the next tier: its name and its progress, e.g. "等级达到20级 12/20".
        /// </summary>
        void RefreshUpgradeTask()
        {
            UpgradeManager upgrade = Singleton<UpgradeManager>.Instance;
            upgrade.RefreshData();
            List<string> lines = new List<string>();
            foreach (UpgradeTaskInfo task in upgrade.CurrentUpgradeTaskList)
            {
                lines.Add(MMUIHelper.BuildString(task.TaskName, " ", task.CurrentValue, "/", task.TargetValue));
            }
            label_upgradeTask.text = string.Join("\n", lines);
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

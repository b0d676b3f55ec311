/*
 * Shows a tab per SevenDayButtonHelper set in the inspector, lists the chosen day's tasks from
 * HappySevenDayManager in a LoopScrollView, and shows how many tasks were received. Opening
 * selects the manager's OpenDay clamped to the tab range; a tab click changes the day only when
 * that day is already open. RefreshUI redraws the tabs, the list and the count together, on open,
 * on a day change and on a "ReceiveSevenDay" event while active. The subscription made in
 * OnInitialize is dropped in OnDestroy.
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
    /// "Happy Seven Days": a tab for each of the seven days, the chosen day's tasks, and the final
    /// reward for every task received.
    /// </summary>
    public class HappySevenDayWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        private GameObject btn_close;
        private GameObject btn_getAll;
        private UILabel label_receiveNum;
        private LoopScrollView contentPanel;

        [SerializeField]
        private SevenDayButtonHelper[] dayButtons;

        /// <summary>
        /// The 1-based day whose tasks are listed and whose tab is shown selected.
        /// </summary>
        private int currentDay = 1;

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
            if (key == "ReceiveSevenDay" && gameObject.activeSelf)
            {
                RefreshUI();
            }
        }

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_getAll = MMUIHelper.FindDeepChild(gameObject, "btn_getAll").gameObject;
            label_receiveNum = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_receiveNum");
            contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(Singleton<UserDataEventManager>.Instance);
            for (int i = 0; i < dayButtons.Length; i++)
            {
                dayButtons[i].ButtonDay = i + 1;
                // The day is read back from the clicked tab's helper, so no loop variable is
                // captured.
                UIEventListener.Get(dayButtons[i].gameObject).onClick = go => ChooseDay(go.GetComponent<SevenDayButtonHelper>().ButtonDay);
            }
            // The list redraws only through the "ReceiveSevenDay" key handled in
            // UIResponceOnValueChange.
            UIEventListener.Get(btn_getAll).onClick = go => Singleton<HappySevenDayManager>.Instance.GetAllReward();
            UIEventListener.Get(btn_close).onClick = go => Singleton<MMUIManager>.Instance.CloseWindow("HappySevenDayWindow");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Clamps to the tabs that exist: an OpenDay of 9 with seven tabs selects day 7, and 0
            // selects day 1.
            currentDay = System.Math.Max(1, System.Math.Min(Singleton<HappySevenDayManager>.Instance.OpenDay, dayButtons.Length));
            RefreshUI();
        }

        public override void OnDestroy()
        {
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        /// <summary>A day's tasks show from the day it opens.</summary>
        public void ChooseDay(int day)
        {
            // A day not yet open keeps the current selection, e.g. day 5 with OpenDay 3 shows
            // "第5天开启".
            if (day > Singleton<HappySevenDayManager>.Instance.OpenDay)
            {
                MessageHelper.ShowShortMessage("第" + day + "天开启");
                return;
            }
            currentDay = day;
            RefreshUI();
        }

        public void RefreshUI()
        {
            foreach (SevenDayButtonHelper button in dayButtons)
            {
                // Only the tab whose day equals currentDay is set selected; all the others are
                // cleared.
                button.SetButton(button.ButtonDay == currentDay);
            }

            var taskList = new List<LoopItemData>();
            foreach (HappySevenActivityInfo task in Singleton<HappySevenDayManager>.Instance.AllHappySevenActivityInfo)
            {
                // Keeps the activities whose OpenDay equals the chosen day; a day with none gives
                // an empty list.
                if (task.OpenDay == currentDay)
                {
                    taskList.Add(new SingleSevenDayItemUI.SevenDayActivityItemData(task));
                }
            }
            // The scroll view calls OnInitItemData to fill each item it shows from this list.
            contentPanel.CommonInitOrReset(taskList, OnInitItemData);

            label_receiveNum.text = Singleton<HappySevenDayManager>.Instance.TaskReceiveNum.ToString();
        }

        private void OnInitItemData(LoopItemObject item, LoopItemData itemData)
        {
            // Every entry built in RefreshUI is a SevenDayActivityItemData, so this cast gets a
            // value for each of them.
            var data = itemData as SingleSevenDayItemUI.SevenDayActivityItemData;
            item.widget.GetComponent<SingleSevenDayItemUI>().SetThisActivity(data.thisActivity);
        }
    }
}

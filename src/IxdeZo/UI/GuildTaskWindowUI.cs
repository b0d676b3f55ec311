/*
 * Shows the three current guild tasks from GuildTaskManager with progress and rewards, the count
 * finished against GuildDailyTimes and the refresh price, and hands refresh, auto refresh and
 * finish clicks to the manager. LoadContent finds each slot's widgets under the children "task1"
 * to "task3", and OnInitialize subscribes to UserDataEventManager and wires the buttons. On open
 * the manager recomputes progress first, then the window redraws; any of four task keys arriving
 * while it is active redraws it again. A finish click is checked against the task's complete type
 * before FinishTask is called.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The day's guild tasks: the three current tasks of GuildTaskManager with their progress and
    /// rewards, how many were finished today, and the diamond refreshes.
    /// </summary>
    public class GuildTaskWindowUI : MMUIBaseWindow, FensaVel.IValueChangeEventListener
    {
        /// <summary>
        /// Slots are numbered 1 to 3; array index i holds slot i + 1, which is also the key read
        /// from CurrentGuildTaskDic.
        /// </summary>
        const int SlotCount = 3;

        GameObject btn_back;
        GameObject btn_refresh;
        GameObject btn_autoRefresh;
        UILabel label_finished;
        UILabel label_refreshPrice;
        UILabel[] label_name = new UILabel[SlotCount];
        UILabel[] label_des = new UILabel[SlotCount];
        UILabel[] label_level = new UILabel[SlotCount];
        UILabel[] label_progress = new UILabel[SlotCount];
        UILabel[] label_reward = new UILabel[SlotCount];
        GameObject[] btn_finish = new GameObject[SlotCount];

        public override void LoadContent()
        {
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            btn_refresh = MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject;
            btn_autoRefresh = MMUIHelper.FindDeepChild(gameObject, "btn_autoRefresh").gameObject;
            label_finished = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_finished");
            label_refreshPrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refreshPrice");
            for (int i = 0; i < SlotCount; i++)
            {
                Transform slot = MMUIHelper.FindDeepChild(gameObject, "task" + (i + 1));
                label_name[i] = slot.FindChild("label_name").GetComponent<UILabel>();
                label_des[i] = slot.FindChild("label_des").GetComponent<UILabel>();
                label_level[i] = slot.FindChild("label_level").GetComponent<UILabel>();
                label_progress[i] = slot.FindChild("label_progress").GetComponent<UILabel>();
                label_reward[i] = slot.FindChild("label_reward").GetComponent<UILabel>();
                btn_finish[i] = slot.FindChild("btn_finish" + (i + 1)).gameObject;
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_back).onClick = OnBackButtonClick;
            // Both refresh buttons go straight to the manager; the window only redraws when an
            // event with one of the keys checked in UIResponceOnValueChange arrives.
            UIEventListener.Get(btn_refresh).onClick = btn => GuildTaskManager.Instance.RefreshAllTask();
            UIEventListener.Get(btn_autoRefresh).onClick = btn => GuildTaskManager.Instance.AutoRefreshTask();
            for (int i = 0; i < SlotCount; i++)
            {
                // A new local on each pass so each lambda keeps its own slot; capturing the shared
                // loop variable i would give every button the same value.
                int slot = i + 1;
                UIEventListener.Get(btn_finish[i]).onClick = btn => OnFinishButtonClick(slot);
            }
        }

        /// <summary>Re-reads every task's progress from the manager's counters before drawing.</summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // RefreshData must run before InitWindow, or the labels would show progress from
            // before this open.
            GuildTaskManager.Instance.RefreshData();
            InitWindow();
        }

        #region IValueChangeEventListener implementation
        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Four keys trigger the same full redraw; other keys, and any event while the window
            // is inactive, are ignored.
            if (gameObject.activeSelf && (key == "SetGuildTaskValue" || key == "ReceiveGuildTask"
                || key == "RefreshGuildTask" || key == "AutoRefreshGuildTask"))
            {
                InitWindow();
            }
        }
        #endregion

        void InitWindow()
        {
            // Count of finished tasks over the daily times, e.g. "2/5" with two finished tasks and
            // a GuildDailyTimes of 5.
            label_finished.text = GuildTaskManager.Instance.FinishedGuildTaskList.Count + "/" + GuildTaskManager.Instance.GuildDailyTimes;
            label_refreshPrice.text = GuildTaskManager.Instance.GuildRefreshPrice.ToString();
            for (int i = 0; i < SlotCount; i++)
            {
                // Reads keys 1 to 3, so the manager's dictionary must hold a task for each slot.
                GuildTaskInfo task = GuildTaskManager.Instance.CurrentGuildTaskDic[i + 1];
                label_name[i].text = task.TaskName;
                label_des[i].text = task.TaskDescribe;
                label_level[i].text = task.Level.ToString();
                // Progress is capped at the target: CurrentValue 12 with TargetValue 10 shows
                // "10/10".
                label_progress[i].text = System.Math.Min((int)task.CurrentValue, (int)task.TargetValue) + "/" + task.TargetValue;
                StringBuilder reward = new StringBuilder();
                foreach (CommonRewardData data in task.RewardList)
                {
                    // CommonRewardData.ToString names no guild gold.
                    reward.Append(data.RewardType == CommonRewardType.GuildGold ? "公会币*" + data.Value : data.ToString()).Append(" ");
                }
                // TrimEnd removes the space left after the last reward; a task with no rewards
                // gets an empty label.
                label_reward[i].text = reward.ToString().TrimEnd();
            }
        }

        void OnFinishButtonClick(int slot)
        {
            GuildTaskInfo task = GuildTaskManager.Instance.CurrentGuildTaskDic[slot];
            // Only a task whose state is Complete is sent to FinishTask; any other state shows the
            // message and sends nothing.
            if (task.ThisTaskCompleteType != TaskCompleteType.Complete)
            {
                MessageHelper.ShowShortMessage(new string[] { "任务尚未完成" });
                return;
            }
            GuildTaskManager.Instance.FinishTask(task);
        }

        void OnBackButtonClick(GameObject btn)
        {
            // Closes this window and returns to the guild main window, both addressed by name.
            MMUIManager.Instance.CloseWindow("GuildTaskWindow");
            MMUIManager.Instance.OpenWindow("GuildMainWindow");
        }
    }
}

/*
 * Daily task page with four parts: a sorted looped list of daily tasks, a liveness bar capped at
 * 100, a claim button for the first ready chest, and a row of chest widgets bound to
 * EDTaskManager's chest list. RefreshUI rebuilds all of them from the manager each time it runs.
 * EDTaskPopup.Refresh calls it while the daily tab is chosen.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
using System.Collections.Generic;

namespace IxdeZo.UI
{
	public class DailyTaskPageUI : MonoBehaviour 
	{
		private LoopScrollView	dailyTaskScrollView;
		private UISprite fullfill;
		private GameObject btn_chestGet;
        private UILabel label_complete;
        /// <summary>
        /// Chest widgets are assigned in the Inspector, not found by name, and each one takes the
        /// CurrentChestTaskList entry at its own index.
        /// </summary>
        [SerializeField]
        private GameObject[] chestArray;

		private void Awake()
		{
			LoadContent();
		}

		// Use this for initialization
		private void Start () 
		{
		}
		
		// Update is called once per frame
		private void Update () 
		{
		}

		private void LoadContent()
		{
			dailyTaskScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
			btn_chestGet 		= MMUIHelper.FindDeepChild(gameObject, "btn_chestGet").gameObject;
			fullfill =  MMUIHelper.FindDeepChild<UISprite>(gameObject, "fullfill");
			label_complete = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_complete");
		
		}

		public void RefreshUI()
		{
			RefreshDailyTask();
            // Liveness is clamped to 100 for the label: 130 shows 100/100 with a full bar, while
            // 45 shows 45/100 with fill 0.45.
            int complete = (Singleton<EDTaskManager>.Instance.TotalLiveness >= 100)?100: Singleton<EDTaskManager>.Instance.TotalLiveness;
            if (Singleton<EDTaskManager>.Instance.TotalLiveness >= 100)
            {
                fullfill.fillAmount = 1;
            }
            else
            {
                // Dividing by 100f keeps the division in floating point; integer division would
                // give 0 for any value under 100.
                fullfill.fillAmount = Singleton<EDTaskManager>.Instance.TotalLiveness / 100f;
            }
			    btn_chestGet.GetComponent<btnChestUI>().RefreshUI();
                
				label_complete.text = MMUIHelper.BuildString(complete,
				                                             "/","100" );
                for (int i = 0; i < chestArray.Length; i++)
                {
                    // CurrentChestTaskList needs at least chestArray.Length entries, or the index
                    // goes out of range.
                    chestArray[i].GetComponent<ChestItemUI>().SetTaskInfo(Singleton<EDTaskManager>.Instance.CurrentChestTaskList[i]);
                }
			}

		public void RefreshDailyTask()
		{
			List<LoopItemData> dailyTaskItemData = new List<LoopItemData>();
			List<DailyTaskInfo> dailyTaskList = Singleton<EDTaskManager>.Instance.CurrentDailyTaskList;

			dailyTaskList.Sort(new TaskStateComparator<DailyTaskInfo>());

			for (int i = 0; i < dailyTaskList.Count; i++)
			{
                DailyTaskItem.TaskItemData data = new DailyTaskItem.TaskItemData(dailyTaskList[i]);
				dailyTaskItemData.Add(data);
			}
			
			dailyTaskScrollView.CommonInitOrReset(dailyTaskItemData, OnInitDailyTasklData);
		}

		private void OnInitDailyTasklData(LoopItemObject dailytask, LoopItemData itemData)
		{
            DailyTaskItem.TaskItemData data = itemData as DailyTaskItem.TaskItemData;
            DailyTaskItem itemUI = dailytask.widget.GetComponent<DailyTaskItem>();
			itemUI.SetThisDailyTaskInfo(data.DailyTaskData);
		}
	}
}

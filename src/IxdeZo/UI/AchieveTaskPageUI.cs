/*
 * Fills the achievement page's looped scroll view from EDTaskManager's current achievement list,
 * which it first sorts with TaskStateComparator. Each task is wrapped in an
 * AchieveTaskItem.TaskItemData, and the scroll view calls OnInitDailyTasklData to bind one data
 * entry to one item widget.
 */
using UnityEngine;
using IxdeZo.Data;
using System.Collections.Generic;
using FensaVel.UI;

namespace IxdeZo.UI
{
	public class AchieveTaskPageUI : MonoBehaviour 
	{
		private LoopScrollView	achievementTaskScrollView;

		private void Awake()
		{
			LoadContent();
		}

		private void LoadContent()
		{
			achievementTaskScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
		}

		public void RefreshUI()
		{
			RefreshDailyTask();
		}

		public void RefreshDailyTask()
		{
			List<LoopItemData> achievementTaskItemData = new List<LoopItemData>();
			List<AchievementTaskInfo> achievementTaskList = Singleton<EDTaskManager>.Instance.CurrentAchivementTaskInfo;

			// List.Sort reorders the list instance the manager returns in place, so any other
			// reader of that same instance sees the new order.
			achievementTaskList.Sort(new TaskStateComparator<AchievementTaskInfo>());

			for (int i = 0; i < achievementTaskList.Count; i++)
			{
				AchieveTaskItem.TaskItemData data = new AchieveTaskItem.TaskItemData(achievementTaskList[i]);
				achievementTaskItemData.Add(data);
			}
			
			achievementTaskScrollView.CommonInitOrReset(achievementTaskItemData, OnInitDailyTasklData);
		}

		private void OnInitDailyTasklData(LoopItemObject dailytask, LoopItemData itemData)
		{
			AchieveTaskItem.TaskItemData data = itemData as AchieveTaskItem.TaskItemData;
			AchieveTaskItem Item = dailytask.widget.GetComponent<AchieveTaskItem>();
			Item.SetThisTaskInfo(data.AchievementTaskData);
		}
	}
}

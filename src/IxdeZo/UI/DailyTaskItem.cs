/*
 * Shows one daily task row: icon, name, description, first reward with its liveness points, and
 * one of three states from the completion and receipt flags. Awake caches the child widgets by
 * name. The page binds a task through SetThisDailyTaskInfo, which stores it and redraws. Claiming
 * goes to EDTaskManager.ReceiveTask, and the go button passes the task's jump key to
 * JumpHelper.JumpTo.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class DailyTaskItem : MonoBehaviour 
	{
		private UILabel label_taskName;
		private UILabel label_des;
		private UILabel label_reward;
		private UISprite icon_dailyTask;
		private GameObject btn_go;
		private UILabel label_go;
		private GameObject btn_get;
		private GameObject bg_finish;

		private DailyTaskInfo thisDailyTaskInfo;

		public class TaskItemData : LoopItemData
		{
			public DailyTaskInfo DailyTaskData;

			public TaskItemData(DailyTaskInfo task) 
			{
				this.DailyTaskData = task;
			}
		}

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
			label_taskName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_taskName");
			label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
			label_reward = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_reward");
			icon_dailyTask = MMUIHelper.FindDeepChild<UISprite>(gameObject, "icon_dailyTask");
			btn_go 		= MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
			btn_get 	= MMUIHelper.FindDeepChild(gameObject, "btn_Get").gameObject;
			label_go = MMUIHelper.FindDeepChild<UILabel>(btn_go, "label_go");
			bg_finish = MMUIHelper.FindDeepChild(gameObject, "bg_finish").gameObject;
		}

		public void SetThisDailyTaskInfo(DailyTaskInfo task)
		{
			this.thisDailyTaskInfo = task;

			RefreshUI();
		}

		public void RefreshUI()
		{
			icon_dailyTask.spriteName = thisDailyTaskInfo.TaskIconString;
			label_taskName.text = thisDailyTaskInfo.TaskName;
			label_des.text = thisDailyTaskInfo.TaskDescribe;
			// Only RewardList[0] is shown, so the list must not be empty. The liveness amount
			// follows after two spaces and a label.
			label_reward.text = MMUIHelper.BuildString(thisDailyTaskInfo.RewardList[0].ToString(),
			                                           "  ", "活跃度", thisDailyTaskInfo.LivenessNum);
			// Every flag combination lands in exactly one branch: completed and unclaimed, any
			// received, or not yet completed.
			if (thisDailyTaskInfo.IsCompleted && !thisDailyTaskInfo.IsReceived)
			{
				btn_go.gameObject.SetActive(false);
				btn_get.gameObject.SetActive(true);
				bg_finish.gameObject.SetActive(false);
				// Assigning onClick replaces the previous handler on a recycled row, and the
				// lambda reads the field when clicked, not when set.
				UIEventListener.Get(btn_get).onClick = (go) => 
				{
					Singleton<EDTaskManager>.Instance.ReceiveTask
					(
						thisDailyTaskInfo
					);
				};
			}
			else if(thisDailyTaskInfo.IsReceived)
			{
				btn_go.gameObject.SetActive(false);
				btn_get.gameObject.SetActive(false);
				bg_finish.gameObject.SetActive(true);
			}
			else if(!thisDailyTaskInfo.IsCompleted)
			{
				btn_go.gameObject.SetActive(true);
				bg_finish.gameObject.SetActive(false);
				btn_get.gameObject.SetActive(false);
				label_go.text = MMUIHelper.BuildString
					(
						thisDailyTaskInfo.CurrentValue,
						"/",
						thisDailyTaskInfo.TargetValue
					);
			}

			// This handler is set on every redraw whatever the state, though the go button is only
			// visible in the not-completed branch.
			UIEventListener.Get(btn_go).onClick = (go) => 
			{
				JumpHelper.JumpTo(thisDailyTaskInfo.TaskJumpKey);
			};
		}
	}
}

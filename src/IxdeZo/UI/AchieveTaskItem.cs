/*
 * Shows one achievement task as a row of a looped scroll list, in one of three states chosen from
 * the task's completion and receipt flags. Awake caches the child widgets by name, so
 * SetThisTaskInfo (which stores the task and redraws) may only run after Awake. Claims go to
 * EDTaskManager.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

namespace IxdeZo.UI
{
	public class AchieveTaskItem : MonoBehaviour
	{
		private UILabel label_taskName;
		private UILabel label_des;
		private UILabel label_reward;
		private UISprite icon_achivementTask;
		private GameObject btn_go;
		private UILabel label_go;
		private GameObject btn_get;
		private GameObject bg_finish;

		private AchievementTaskInfo thisAchievementTaskInfo;

		public class TaskItemData : LoopItemData
		{
			public AchievementTaskInfo AchievementTaskData;

			public TaskItemData(AchievementTaskInfo task) 
			{
				this.AchievementTaskData = task;
			}
		}

		private void LoadContent()
		{
			label_taskName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_taskName");
			label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
			label_reward = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_reward");
			icon_achivementTask = MMUIHelper.FindDeepChild<UISprite>(gameObject, "icon_achivementTask");

			btn_go 		= MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
			btn_get 	= MMUIHelper.FindDeepChild(gameObject, "btn_Get").gameObject;

			// label_go is searched only under btn_go, so it must sit inside that button.
			label_go = MMUIHelper.FindDeepChild<UILabel>(btn_go, "label_go");
			bg_finish = MMUIHelper.FindDeepChild(gameObject, "bg_finish").gameObject;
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

		public void SetThisTaskInfo(AchievementTaskInfo task)
		{
			this.thisAchievementTaskInfo = task;

			RefreshUI();
		}

		public void RefreshUI()
		{
			icon_achivementTask.spriteName 	= thisAchievementTaskInfo.TaskIconString;
			label_taskName.text = thisAchievementTaskInfo.TaskName;
			label_des.text = thisAchievementTaskInfo.TaskDescribe;
			// Only the first reward is shown, so RewardList must not be empty.
			label_reward.text = MMUIHelper.BuildString(thisAchievementTaskInfo.RewardList[0].ToString());
			// Every flag combination lands in exactly one branch: completed and unclaimed shows
			// the claim button, any received task shows the finished background, and the rest show
			// progress on the go button.
			if (thisAchievementTaskInfo.IsCompleted && !thisAchievementTaskInfo.IsReceived)
			{
				btn_go.gameObject.SetActive(false);
				btn_get.gameObject.SetActive(true);
				// Assigning onClick replaces any earlier handler, so a recycled row never stacks
				// them, and the lambda reads the field at click time, so it claims whatever task
				// the row holds then.
				UIEventListener.Get(btn_get).onClick = (go) => 
				{
					Singleton<EDTaskManager>.Instance.ReceiveTask
					(
						thisAchievementTaskInfo
					);
				};
				bg_finish.gameObject.SetActive(false);
			}
			else if(thisAchievementTaskInfo.IsReceived)
			{
				btn_go.gameObject.SetActive(false);
				btn_get.gameObject.SetActive(false);
				bg_finish.gameObject.SetActive(true);
			}
			else if(!thisAchievementTaskInfo.IsCompleted)
			{
				btn_go.gameObject.SetActive(true);
				bg_finish.gameObject.SetActive(false);
				btn_get.gameObject.SetActive(false);
				// Rank tasks show only the current value after a prefix. Other types show
				// current/target, each passed through TaskDataHelper after an int cast.
				if(thisAchievementTaskInfo.TaskTypeKey == TaskType.PvpRank)
				{
					label_go.text = "排名: " + thisAchievementTaskInfo.CurrentValue.ToString();
				}
				else
				{
					label_go.text = MMUIHelper.BuildString
						(
							TaskDataHelper.TaskValueStringHelper((int)thisAchievementTaskInfo.CurrentValue),
							"/",
							TaskDataHelper.TaskValueStringHelper((int)thisAchievementTaskInfo.TargetValue)
						);
				}
			}
		}
	}
}

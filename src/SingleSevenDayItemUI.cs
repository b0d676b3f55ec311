/*
 * One row of the seven-day task list, bound to a BaseTaskInfo. RefreshUI rebuilds the rewards and
 * picks a layout. Shop tasks show a price and a buy button wired to the task's FinishTask, while
 * other tasks show progress and a go, get or finish button. Claiming goes to
 * HappySevenDayManager.ReceiveTask.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

public class SingleSevenDayItemUI : MonoBehaviour {
	
	private UILabel label_name = null;
	private GameObject btn_get = null;
	private GameObject btn_go = null;
	private GameObject btn_buy = null;
	private UILabel label_price = null;
	private UILabel label_process = null;
	private GameObject btn_finish = null;
	
	private RewardPanelHelper rewardPanel;
	
	private BaseTaskInfo thisActivity;
	
	public class SevenDayActivityItemData : LoopItemData
	{
		public BaseTaskInfo thisActivity;
		
		public SevenDayActivityItemData(BaseTaskInfo activity)
		{
			thisActivity = activity;
		}
	}
	
	private void LoadContent()
	{
		label_name = MMUIHelper.FindDeepChild<UILabel>(this.gameObject,"label_name");
		btn_get = MMUIHelper.FindDeepChild(this.gameObject,"btn_get").gameObject;
		btn_go = MMUIHelper.FindDeepChild(this.gameObject,"btn_go").gameObject;
		label_process = MMUIHelper.FindDeepChild<UILabel>(this.gameObject,"label_process");
		btn_finish = MMUIHelper.FindDeepChild(this.gameObject,"btn_finish").gameObject;
		btn_buy = MMUIHelper.FindDeepChild(this.gameObject,"btn_buy").gameObject;
		// The price label is searched only under the buy button.
		label_price = MMUIHelper.FindDeepChild<UILabel>(btn_buy,"label_price");
		rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(this.gameObject,"rewardPanel");
	}
	
	private void Awake()
	{
		LoadContent();

		UIEventListener.Get(btn_get).onClick = GetReward;
	}
	
	public void SetThisActivity(BaseTaskInfo activity)
	{
		thisActivity = activity;
		RefreshUI();
	}
	
	public void RefreshUI()
	{
        rewardPanel.SetCurrentReward(thisActivity.RewardList);
		label_name.text = thisActivity.TaskDescribe;

		if(thisActivity.TaskTypeKey == TaskType.Shop)
		{
			btn_go.SetActive(false);
			btn_get.SetActive(false);
			
			// Shop tasks are handled as SevenDayDiamondActivityInfo, which supplies the price,
			// FinishTask and the received state used below.
			var dTask = thisActivity as SevenDayDiamondActivityInfo;
			
			label_price.text = dTask.Price.ToString();
			
			RewardHelper.AddButtonEvent(btn_buy);
			
			// Assigning with = replaces any earlier handler, so when the row is rebound to another
			// task, the button fires only the current task's FinishTask.
			UIEventListener.Get(btn_buy).onClick = delegate(GameObject go) 
			{
				dTask.FinishTask();
			};
			
			// Buy and finish are exclusive: the buy button shows until the task is received, and
			// the finish marker afterwards.
			btn_finish.SetActive(dTask.IsReceived);
			btn_buy.SetActive(!dTask.IsReceived);
		}
		else
		{
			btn_buy.SetActive(false);
			
			label_process.text = MMUIHelper.BuildString(thisActivity.CurrentValue,"/",thisActivity.TargetValue);
			
			// Rank tasks overwrite the current/target text with the bare current value, for
			// example 15 instead of 15/1.
			if(thisActivity.TaskTypeKey == TaskType.PvpRank)
			{
				label_process.text = thisActivity.CurrentValue.ToString();
			}
			
			// Same rule as activity rows: received shows only finish, otherwise completed shows
			// get and unfinished shows go.
			if(thisActivity.IsReceived)
			{
				btn_finish.gameObject.SetActive(true);
				btn_go.SetActive(false);
				btn_get.SetActive(false);
				btn_buy.SetActive(false);
			}
			else
			{
				var v = thisActivity.IsCompleted;
				btn_go.SetActive(!v);
				btn_get.SetActive(v);
				btn_finish.SetActive(false);
			}
		}
	}
	
	public void GetReward(GameObject btn)
	{
		Singleton<HappySevenDayManager>.Instance.ReceiveTask(thisActivity);
	}
}

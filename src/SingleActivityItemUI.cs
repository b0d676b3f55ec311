/*
 * One row of an activity list, showing a BaseActivityInfo's name, rewards, progress and one of
 * three buttons. SetThisActivity stores the activity, sets its source and calls RefreshUI. The get
 * button forwards the claim to EDActivityManager. ActivityItemData is the list entry that the page
 * classes hand to their scroll views.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

public class SingleActivityItemUI : MonoBehaviour {
	
	private UILabel label_name = null;
	private GameObject btn_get = null;
	private GameObject btn_go = null;
	private UILabel label_process = null;
	private GameObject btn_finish = null;
	
	private RewardPanelHelper rewardPanel;
	
	private BaseActivityInfo thisActivity;
	
	public class ActivityItemData : LoopItemData
	{
		public BaseActivityInfo thisActivity;
		
		public ActivityItemData(BaseActivityInfo activity)
		{
			thisActivity = activity;
		}
	}
	
	private void LoadContent()
	{
		// Children are looked up by fixed names, so the row prefab must contain them.
		// label_process is the only one that RefreshUI checks for null.
		label_name = MMUIHelper.FindDeepChild<UILabel>(this.gameObject,"label_name");
		btn_get = MMUIHelper.FindDeepChild(this.gameObject,"btn_get").gameObject;
		btn_go = MMUIHelper.FindDeepChild(this.gameObject,"btn_go").gameObject;
		label_process = MMUIHelper.FindDeepChild<UILabel>(this.gameObject,"label_process");
		btn_finish = MMUIHelper.FindDeepChild(this.gameObject,"btn_finish").gameObject;
		rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(this.gameObject,"rewardPanel");
	}
	
	private void Awake()
	{
		LoadContent();

		UIEventListener.Get(btn_get).onClick = GetReward;
	}
	
	public void SetThisActivity(BaseActivityInfo activity, string activitySource)
	{
		thisActivity = activity;
        thisActivity.SetActivitySource(activitySource);
		RefreshUI();
	}
	
	public void RefreshUI()
	{
		label_name.text = thisActivity.ActivityName;
		rewardPanel.SetCurrentReward(thisActivity.RewardList);
        if (label_process != null)
        {
            // Progress reads as current/target, for example 3/7.
            label_process.text = MMUIHelper.BuildString(thisActivity.CurrentValue, "/", thisActivity.TargetValue);
        }
		
		// A received activity shows only the finish marker. Otherwise a completed one offers the
		// get button and an unfinished one the go button, so exactly one of the three is visible.
		if(thisActivity.IsReceived)
		{
			btn_finish.gameObject.SetActive(true);
			btn_go.SetActive(false);
			btn_get.SetActive(false);
		}
		else
		{
			var v = thisActivity.IsCompleted;
			btn_go.SetActive(!v);
			btn_get.SetActive(v);
			btn_finish.SetActive(false);
		}
	}
	
	public void GetReward(GameObject btn)
	{
		Singleton<EDActivityManager>.Instance.GetReward(thisActivity);
	}
}

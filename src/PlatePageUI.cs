/*
 * Drives a prize wheel page. RefreshUI rebuilds the reward icon in each wheel slot from the wheel
 * manager's reward list, and shows the remaining spins and the boss-challenge progress. The go
 * button draws a reward, marks its slot, starts the wheel animation and then opens the reward
 * popup. A block object is shown while the wheel turns and is hidden by the animation callback, by
 * a timed fallback, or in OnEnable. The page also refreshes itself when the user data event
 * manager raises the GetPlateReward key while the page is active.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo.UI;

public class PlatePageUI : BaseSecondPage
{ 
	GameObject btn_go;

	GameObject plate; 

	UILabel label_times;

	UILabel label_boss; 

	GameObject block;

	[SerializeField]
	GameObject[] rewards;

	[SerializeField]
	GameObject common;

	[SerializeField]
	GameObject item;

	[SerializeField]
	GameObject genius;

	[SerializeField]
	GameObject tips;

	/// <summary>
	/// The marker from the latest draw. It is kept so that the next draw or refresh can destroy it,
	/// leaving at most one marker at a time.
	/// </summary>
	GameObject tipsObject;

	#region Event Listener

	public void Register(IValueChangeEvent valueChangeEvent) {
		valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
	}

	public void UnRegister(IValueChangeEvent valueChangeEvent){
		valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
	}
	
	public void UIResponceOnValueChange(object oldValue, object newValue, string key) {
		if(key == "GetPlateReward")
		{
			// An inactive page skips the rebuild.
			if(gameObject.activeSelf == false)
			{
				return;
			}
			RefreshUI();
		}
	}
	
	#endregion
	
	void Awake () {
		LoadContent();
		Register(Singleton<UserDataEventManager>.Instance);
		
		UIEventListener.Get(btn_go).onClick = GetReward; 

		ActivityTips = 
"1.活动期间，每天登陆即可获得一次转盘次数，每日完成挑战首领10次（无论成败，扫荡也计入次数），即可获得一次转盘次数，每日不超过3次。\r\n2.活动每天重置。";
	}

	void OnEnable()
	{
		// Clears the input block in case the page was closed in the middle of a spin, before
		// either callback hid it.
		block.SetActive(false);
	}
	
	void OnDestroy()
	{
		UnRegister(Singleton<UserDataEventManager>.Instance);
	}

	public void LoadContent()
	{
		btn_go = MMUIHelper.FindDeepChild(gameObject,"btn_go").gameObject;

		plate = MMUIHelper.FindDeepChild(gameObject,"plate").gameObject;

		label_times = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_times");

		label_boss = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_boss");

		label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_timecount");

		block = MMUIHelper.FindDeepChild(gameObject,"block").gameObject;
	}
	
	
	public override void RefreshUI (){ 
		if(tipsObject != null)
		{
			Destroy(tipsObject);
		}
		RefreshReward();
		label_times.text = string.Format("你有[FFF088FF]{0}[-]次抽取机会，每天最多3次",Singleton<TurnPlateManager>.Instance.AvailableTimes.ToString());
		label_boss.text = string.Format("已挑战首领[FFF088FF]({0}/10)[-]次",Singleton<TurnPlateManager>.Instance.BossKillTimes.ToString());
	}

	public void RefreshReward()
	{
		// Old icons are removed first, so repeated refreshes do not stack several icons in one
		// slot.
		foreach(GameObject go in rewards)
		{
			MMUIHelper.DestroyAllChildren(go.transform);
		}
		// rewards must have at least as many slots as AllRewardInfo has entries.
		for(int i = 0; i < Singleton<TurnPlateManager>.Instance.AllRewardInfo.Count; i ++)
		{
			var reward = Singleton<TurnPlateManager>.Instance.AllRewardInfo[i].Reward;
			GameObject obj = GenerateReward(reward);
			obj.transform.parent = rewards[i].transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localEulerAngles = Vector3.zero;
			// reward is declared inside the loop, so each slot's handler captures its own reward
			// rather than the last one.
			UIEventListener.Get(rewards[i]).onClick = (GameObject btn) => {
				RewardHelper.ShowCommonRewardTips(reward);
			};
		}
	}

	public void GetReward(GameObject btn)
	{
		// With zero or fewer spins left, a short message is shown and nothing is drawn.
		if(Singleton<TurnPlateManager>.Instance.AvailableTimes <= 0)
		{
			MessageHelper.ShowShortMessage("次数不足！");
			return;
		}
		if(tipsObject != null)
		{
			Destroy(tipsObject);
		}
		// The reward is drawn here, before the animation starts, and the already drawn result is
		// passed to the wheel.
		var reward = Singleton<TurnPlateManager>.Instance.GetPlateReward();
		GameObject tipsInstance = GameObject.Instantiate(tips) as GameObject;
		// Ids are 1-based: Id 1 marks rewards[0], and Id 3 marks rewards[2].
		tipsInstance.transform.parent = rewards[reward.Id -1].transform;
		tipsInstance.transform.localScale = new Vector3(2,2,2);
		tipsInstance.transform.localEulerAngles = Vector3.zero;
		tipsInstance.transform.localPosition = new Vector3(5,-35,0);
		tipsInstance.gameObject.SetActive(false);
		tipsInstance.name = "tips";
		tipsObject = tipsInstance;
		block.gameObject.SetActive(true);
		// Runs when the wheel reports completion. It shows the drawn reward in the popup and
		// releases the input block.
		System.Action action = delegate {
			RewardHelper.ShowCommonRewardPopup(new CommonRewardData[]{reward.Reward});
			block.SetActive(false);
		};
		plate.GetComponent<SceneTurntable>().ClickUIButton(reward,action);
		// Fallback that releases the block after the delay of 6, even if the completion callback
		// never runs.
		TimeHelper.StartDelayAction(()=>{
			block.SetActive(false);
		},6);
	}
	
	/// <summary>
	/// Picks the prefab by reward type. Gold, diamond and honour share the common widget, while
	/// item and genius types each have their own; any other type returns null.
	/// </summary>
	public GameObject GenerateReward(CommonRewardData reward)
	{
		switch(reward.RewardType)
		{
		case CommonRewardType.Gold:
		case CommonRewardType.Diamond:
		case CommonRewardType.Honour:
		{
			GameObject cur = GameObject.Instantiate(common) as GameObject;
			cur.GetComponent<CommonRewardItemUI>().SetThisRewardInfo(reward);
			return cur;
		}
		case CommonRewardType.Item:
		{
			GameObject cur = GameObject.Instantiate(item) as GameObject;
			cur.GetComponent<RewardItemUI> ().SetThisRewardInfo (reward);
			return cur;
		}
		case CommonRewardType.GeniusFrag:
		case CommonRewardType.Genius:
		{
			GameObject cur = GameObject.Instantiate(genius) as GameObject;
			cur.GetComponent<RewardGeniusItemUI> ().SetThisRewardInfo (reward);
			return cur;
		}
		}
		return null;
	}
}

/*
 * Lists time-limited gift packs in a loop scroll view. PrivilegeGiftPageUI copies all gifts from
 * the gift manager, sorts them with ActivityComparator and wraps each one in a
 * TimeLimitedItemData. It then hands the list to the LoopScrollView, whose per-widget callback
 * passes each gift to that widget's PriGiftItemUI. Each PriGiftItemUI shows the gift's name,
 * discount, price, remaining purchases and rewards. Its get button passes the gift to the activity
 * manager. The page rebuilds the list when the GetActivityReward key is raised while the page is
 * active.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

public class PriGiftItemUI : MonoBehaviour
{ 
	UILabel label_name;
	
	GameObject btn_get;
	
	UILabel label_price;
	
	GameObject btn_finish;
	
	RewardPanelHelper rewardPanel;
	
	UILabel label_discount;
	
	UILabel label_leftTime;
	
	TimeLimitedGift thisActivity;
	
	/// <summary>
	/// The data item the loop scroll view receives for each entry; it carries the gift that a
	/// widget is bound to.
	/// </summary>
	public class TimeLimitedItemData : LoopItemData
	{
		public TimeLimitedGift thisActivity;
		public TimeLimitedItemData(TimeLimitedGift activity)
		{
			this.thisActivity = activity;
		}
	}
	
	private void LoadContent()
	{	
		label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_name");
		
		btn_get = MMUIHelper.FindDeepChild(gameObject,"btn_get").gameObject;
		
		label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_price");
		
		btn_finish = MMUIHelper.FindDeepChild(gameObject,"btn_finish").gameObject;
		
		rewardPanel = MMUIHelper.FindDeepChild<RewardPanelHelper>(gameObject,"rewardPanel");
		
		label_discount = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_discount");
		
		label_leftTime = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_leftTime");
	}
	void Awake () {
		LoadContent();
		// The handler is assigned once, in Awake. It reads thisActivity at click time, so it acts
		// on whichever gift was bound most recently.
		UIEventListener.Get(btn_get).onClick = GetReward;
	}
	
	public void SetThisActivity(TimeLimitedGift activity)
	{
		thisActivity = activity;
		// Called from the page's init callback for each entry the scroll view binds to this
		// widget.
		RefreshUI();
	}
	
	public void RefreshUI()
	{
		label_name.text = thisActivity.ActivityName;
		
		label_discount.text = thisActivity.Discount;
		
		// Remaining purchases are MaxPurchaseNum minus CurrentPurchaseNum; for example, 5 - 2
		// shows 3.
		label_leftTime.text = string.Format("剩余购买次数：{0}",(thisActivity.MaxPurchaseNum - thisActivity.CurrentPurchaseNum).ToString());
		
		rewardPanel.SetCurrentReward(thisActivity.RewardList);
		
		label_price.text = thisActivity.Price.ToString();
		
		// Exactly one of the two buttons is visible: the finish button once IsReceived is true,
		// and the get button otherwise.
		if(thisActivity.IsReceived)
		{
			btn_finish.gameObject.SetActive(true);
			btn_get.SetActive(false);
		}
		
		else
		{
			btn_get.SetActive(true);
			btn_finish.SetActive(false);
		}
	}
	
	public void GetReward(GameObject btn)
	{ 
		// This widget changes nothing itself. The page rebuilds the list when the
		// GetActivityReward key is raised.
		Singleton<EDActivityManager>.Instance.GetReward(thisActivity);
	}
	
}

public class PrivilegeGiftPageUI : BaseSecondPage
{ 
	UITexture announcement; 
	
	LoopScrollView contentPanel; 

	#region Event Listener
	
	public void Register(IValueChangeEvent valueChangeEvent) {
		valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
	}
	
	public void UnRegister(IValueChangeEvent valueChangeEvent){
		valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
	}

	public void UIResponceOnValueChange(object oldValue, object newValue, string key) {
		if(key == "GetActivityReward")
		{
			if(gameObject.activeSelf == false)
			{
				return;
			}
			RefreshUI();
		}
	}
	
	#endregion
	
	private void LoadContent()
	{	
		announcement = MMUIHelper.FindDeepChild<UITexture>(gameObject,"announcement");	
		
		contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject,"contentPanel");
		
		label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_timecount");
	}
	
	public void Awake()
	{
		LoadContent(); 
		
		Register(Singleton<UserDataEventManager>.Instance); 
		
		ActivityTips = 
"1.活动期间，特价礼包将限时出售，数量有限。\r\n2.商品购买次数不重置。";
	}
	
	public void OnDestroy()
	{
		UnRegister(Singleton<UserDataEventManager>.Instance); 
	}
	
	public override void RefreshUI ()
	{ 
		RefreshActivity();
	}
	
	public void RefreshActivity()
	{
		List<LoopItemData> actList = new List<LoopItemData>();
		
		List<TimeLimitedGift> allGiftsList = new List<TimeLimitedGift>();
		
		// The values are copied into a list so they can be sorted; the comparator decides the
		// display order.
		foreach(TimeLimitedGift activity in Singleton<TimeLimitedGiftManager>.Instance.AllTimeLimitedGiftDic.Values)
		{
			allGiftsList.Add(activity);
		}
		
		allGiftsList.Sort(new ActivityComparator<TimeLimitedGift>());
		
		for(int i = 0; i < allGiftsList.Count; i ++ )
		{ 
			PriGiftItemUI.TimeLimitedItemData actInfo = new PriGiftItemUI.TimeLimitedItemData(allGiftsList[i]);
			
			actList.Add(actInfo);
		}
		
		// Passes the whole list together with the binding callback, which the scroll view calls
		// with a widget and its data item.
		contentPanel.CommonInitOrReset(actList,OnInitFriendslData);
	}
	
	private void OnInitFriendslData(LoopItemObject activity,LoopItemData itemData) {
		// as returns null for any item that is not a TimeLimitedItemData, and the next access to
		// info.thisActivity then fails.
		PriGiftItemUI.TimeLimitedItemData info = itemData as PriGiftItemUI.TimeLimitedItemData;
		
		PriGiftItemUI cur = activity.widget.GetComponent<PriGiftItemUI>();
		
		cur.SetThisActivity(info.thisActivity);
	}
}

/*
 * Lists the cumulative-recharge activities from PurchaseActivityManager and keeps the list
 * current. Awake subscribes to UserDataEventManager's value-change event, and OnDestroy
 * unsubscribes. The handler rebuilds the list for reward and purchase keys. RefreshActivity sorts
 * the activities and hands them to the scroll view, binding each row's SingleActivityItemUI with
 * this page's source string.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

public class SumDiamondPageUI : BaseSecondPage
{
	private UITexture announcement = null;
	private LoopScrollView contentPanel = null;
	
	public void Register(IValueChangeEvent valueChangeEvent)
	{
		valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
	}
	
	public void UnRegister(IValueChangeEvent valueChangeEvent)
	{
		// Removal works because the same method on the same instance is passed as in Register, so
		// the two delegates compare equal.
		valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
	}
	
	public void UIResponceOnValueChange(object oldValue, object newValue, string key)
	{
		// Only claiming a reward and the three purchase keys trigger a refresh. All other keys are
		// ignored.
		if(key == "GetActivityReward"
           || key == "purchaseDiamond"
           || key == "purchaseMonthCard"
           || key == "purchaseUltraCard")
		{
            // activeSelf checks only this object's own flag, so the popup check is what stops a
            // refresh while the window is closed.
            if (this.gameObject.activeSelf && Singleton<MMUIManager>.Instance.IsWindowOpen("EDActivityPopup"))
            {
                RefreshUI();
            }
		}
	}
	
	private void LoadContent()
	{
        announcement = FensaVel.UI.MMUIHelper.FindDeepChild<UITexture>(this.gameObject, "announcement");
        contentPanel = FensaVel.UI.MMUIHelper.FindDeepChild<FensaVel.UI.LoopScrollView>(this.gameObject, "contentPanel");
        label_timecount = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
	}
	
	public void Awake()
	{
		LoadContent();
		Register(Singleton<UserDataEventManager>.Instance);
        ActivityTips = "1.活动期间，累积充值达到指定要求即可获得对应的奖励。\r\n2.本活动为累积类活动，活动不会重置。";
	}
	
	public void OnDestroy()
	{
		// Unsubscribing here keeps the singleton from calling into a destroyed page.
		UnRegister(Singleton<UserDataEventManager>.Instance);
	}
	
	public override void RefreshUI()
	{
		RefreshActivity();
	}
	
	public void RefreshActivity()
	{
		var activityList = new List<LoopItemData>();
		
		var sumUpActivityList = new List<BaseActivityInfo>();
		foreach(var t in Singleton<PurchaseActivityManager>.Instance.SumUpAcitvityList.Values)
		{
			sumUpActivityList.Add(t);
		}
		// A fresh list is sorted on each refresh, so row order follows ActivityComparator rather
		// than dictionary order.
		sumUpActivityList.Sort(new ActivityComparator<BaseActivityInfo>());
		
		for(int i=0;i<sumUpActivityList.Count;i++)
		{
			SingleActivityItemUI.ActivityItemData itemData = new SingleActivityItemUI.ActivityItemData(sumUpActivityList[i]);
			activityList.Add(itemData);
		}
		
		contentPanel.CommonInitOrReset(activityList,OnInitFriendslData);
	}
	
	private void OnInitFriendslData(LoopItemObject activity,LoopItemData itemData)
	{
		SingleActivityItemUI.ActivityItemData mydata = itemData as SingleActivityItemUI.ActivityItemData;
		
		var sctw = activity.widget.GetComponent<SingleActivityItemUI>();
		sctw.SetThisActivity(mydata.thisActivity,"累计充值");
	}
}

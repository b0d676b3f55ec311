/*
 * Shows TimeLimitedGiftManager's purchase activities in a LoopScrollView as SingleActivityItemUI
 * rows, sorted by ActivityComparator. It listens to UserDataEventManager from Awake until
 * OnDestroy. It rebuilds after a reward claim or a diamond, month-card or ultra-card purchase, but
 * only while the page is active and EDActivityPopup is open.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

/// <summary>
/// Page listing total purchase activities, refreshed after reward claims and purchases.
/// </summary>
public class TotalPurchasePageUI : BaseSecondPage
{
	private LoopScrollView contentPanel = null;

	public void Register(IValueChangeEvent valueChangeEvent)
	{
		valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
	}

	public void UnRegister(IValueChangeEvent valueChangeEvent)
	{
		valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
	}

	public void UIResponceOnValueChange(object oldValue, object newValue, string key)
	{
		if(key == "GetActivityReward"
           || key == "purchaseDiamond"
           || key == "purchaseMonthCard"
           || key == "purchaseUltraCard")
		{
            // When either check fails the event is dropped, and the list changes only at a later
            // RefreshUI.
            if (this.gameObject.activeSelf && Singleton<MMUIManager>.Instance.IsWindowOpen("EDActivityPopup"))
            {
                RefreshUI();
            }
		}
	}

	private void LoadContent()
	{
        contentPanel = FensaVel.UI.MMUIHelper.FindDeepChild<FensaVel.UI.LoopScrollView>(this.gameObject, "contentPanel");
        label_timecount = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
	}

	public void Awake()
	{
		LoadContent();
		Register(Singleton<UserDataEventManager>.Instance);
        ActivityTips = "1.活动期间，累积购买达到指定要求即可获得对应的奖励。\r\n2.本活动为累积类活动，活动不会重置。";
	}

	public void OnDestroy()
	{
		UnRegister(Singleton<UserDataEventManager>.Instance);
	}

	public override void RefreshUI()
	{
		var activityList = new List<LoopItemData>();

		var allPurchaseInfo = new List<BaseActivityInfo>();
		// Sorting a separate list leaves the manager's own collection in its original order.
		foreach(var t in Singleton<TimeLimitedGiftManager>.Instance.AllPurchaseInfo.Values)
		{
			allPurchaseInfo.Add(t);
		}
		allPurchaseInfo.Sort(new ActivityComparator<BaseActivityInfo>());

		for(int i=0;i<allPurchaseInfo.Count;i++)
		{
			activityList.Add(new SingleActivityItemUI.ActivityItemData(allPurchaseInfo[i]));
		}

		// OnInitItemData is passed as the callback that fills a row widget from its
		// ActivityItemData.
		contentPanel.CommonInitOrReset(activityList,OnInitItemData);
	}

	private void OnInitItemData(LoopItemObject activity,LoopItemData itemData)
	{
		SingleActivityItemUI.ActivityItemData mydata = itemData as SingleActivityItemUI.ActivityItemData;
		// Every row gets the same fixed text as the second argument.
		activity.widget.GetComponent<SingleActivityItemUI>().SetThisActivity(mydata.thisActivity,"累计购买");
	}
}

/*
 * Lists the seven-day login activities on a scroll view. RefreshActivity copies the activities
 * from EDActivityManager into a list, sorts it with ActivityComparator, and wraps each one in an
 * ActivityItemData. It passes that list to the scroll view, whose callback binds each row's
 * SingleActivityItemUI.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel.UI;
using FensaVel;
using IxdeZo.Data;


public class SevenDayPageUI : BaseSecondPage
{
	private UITexture announcement = null;
	private LoopScrollView contentPanel = null;
	
	private void LoadContent()
	{
        announcement = FensaVel.UI.MMUIHelper.FindDeepChild<UITexture>(this.gameObject, "announcement");
        contentPanel = FensaVel.UI.MMUIHelper.FindDeepChild<FensaVel.UI.LoopScrollView>(this.gameObject, "contentPanel");
        // label_timecount, and ActivityTips set in Awake, are not declared in this class and come
        // from BaseSecondPage.
        label_timecount = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
	}
	
	public void Awake()
	{
		LoadContent();
        ActivityTips = "1.活动期间，累积登陆即可获得对应的奖励。\r\n2.本活动为累积类活动，活动不会重置。";
	}
	
	public override void RefreshUI()
	{
		RefreshActivity();
	}
	
	public void RefreshActivity()
	{
		var TaskList = new List<LoopItemData>();
		var activityList = new List<EDActivityInfo>();
		// Dictionary values have no defined order, so they are copied into a list that can be
		// sorted.
		foreach(var t in Singleton<EDActivityManager>.Instance.SevenDayLogInActivityDic.Values)
		{
			activityList.Add(t);
		}
		activityList.Sort(new ActivityComparator<EDActivityInfo>());
		for(int i=0;i<activityList.Count;i++)
		{
			SingleActivityItemUI.ActivityItemData itemData = new SingleActivityItemUI.ActivityItemData(activityList[i]);
			TaskList.Add(itemData);
		}
		
		contentPanel.CommonInitOrReset(TaskList,OnInitFriendslData);
	}
	
	private void OnInitFriendslData(LoopItemObject activity,LoopItemData itemData)
	{
		SingleActivityItemUI.ActivityItemData mydata = itemData as SingleActivityItemUI.ActivityItemData;
		
		// Each row widget must carry a SingleActivityItemUI. The string passed is recorded on the
		// activity as its source.
		var sctw = activity.widget.GetComponent<SingleActivityItemUI>();
		sctw.SetThisActivity(mydata.thisActivity,"七日登陆");
	}
}

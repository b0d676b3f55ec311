/*
 * Lists the rank chests in a recycled scroll view and claims a chest when its get button is
 * pressed. RefreshUI copies EDTotalRankManager.AllRankChestInfo, sorts the copy with
 * ActivityComparator, wraps each chest in an ActivityItemData and hands the list to the
 * LoopScrollView. OnInitChest binds each row to its chest. The page subscribes to
 * UserDataEventManager in Awake, unsubscribes in OnDestroy, and redraws on "GetRankChestReward"
 * while it is active.
 */
using System.Collections.Generic;
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	/// <summary>
	/// The power-rank chests: each chest with its fight-power target, progress and state, claimed through
	/// EDTotalRankManager.
	/// </summary>
	public class PowerRankPageUI : BaseSecondPage, IValueChangeEventListener
	{
		LoopScrollView contentPanel;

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
			// Only the claim event causes a redraw, and only while the page is shown.
			if (key == "GetRankChestReward" && gameObject.activeSelf)
			{
				RefreshUI();
			}
		}

		void Awake()
		{
			label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");
			contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
			Register(Singleton<UserDataEventManager>.Instance);
			ActivityTips = "1.活动期间，历史最高战力达到要求即可领取对应的宝箱。\r\n2.每个宝箱只能领取一次。";
		}

		void OnDestroy()
		{
			UnRegister(Singleton<UserDataEventManager>.Instance);
		}

		public override void RefreshUI()
		{
			// Copied into a new list, so sorting does not reorder the manager's own collection.
			var chests = new List<RankChestInfo>(Singleton<EDTotalRankManager>.Instance.AllRankChestInfo.Values);
			chests.Sort(new ActivityComparator<RankChestInfo>());
			var items = new List<LoopItemData>();
			chests.ForEach(chest => items.Add(new SingleActivityItemUI.ActivityItemData(chest)));
			contentPanel.CommonInitOrReset(items, OnInitChest);
		}

		void OnInitChest(LoopItemObject item, LoopItemData itemData)
		{
			var chest = (RankChestInfo)((SingleActivityItemUI.ActivityItemData)itemData).thisActivity;
			item.widget.GetComponent<SingleActivityItemUI>().SetThisActivity(chest, chest.ActivitySource);
			// The click handler is replaced each time a row is set up, so a reused row claims the
			// chest it currently shows.
			UIEventListener.Get(MMUIHelper.FindDeepChild(item.widget.gameObject, "btn_get").gameObject).onClick =
				(GameObject go) => Singleton<EDTotalRankManager>.Instance.GetChestReward(chest);
		}
	}
}

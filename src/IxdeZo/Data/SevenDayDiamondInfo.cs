/*
 * A one-time diamond purchase offer gated by a requirement: a month card, an ultra card or a
 * minimum VIP level. FinishTask checks the gate, refuses repeats, charges the price, grants the
 * reward and saves through PurchaseActivityManager.SaveSevenDayData. IsCompleted reports the same
 * gate for display.
 */
using FensaVel.UI;

namespace IxdeZo.Data
{
	public class SevenDayDiamondActivityInfo : BaseTaskInfo
	{
		public int Price;
		public int NeedNum;
		/// <summary>
		/// NeedType and RewardType must both name members of their enums, or Enum.Parse throws.
		/// Each table row yields one reward here, and PurchaseActivityManager appends further rows
		/// that share the ID.
		/// </summary>
		public SevenDayDiamondActivityInfo(SevenDayActivity data)
		{
			this.RewardList = new System.Collections.Generic.List<CommonRewardData>();
			this.ID = data.ID;
			this.TaskDescribe = data.ActivityName;
			this.Price = data.Price;
			this.NeedNum = data.NeededNum;
			this.TheNeededType = (ActivityNeededType)System.Enum.Parse(typeof(ActivityNeededType), data.NeedType);
			CommonRewardData commonReward = new CommonRewardData((CommonRewardType)System.Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
			this.RewardList.Add(commonReward);
		}

		public override string TaskSource => "七日消费";

		public ActivityNeededType TheNeededType { get; private set; }

		public override void FinishTask()
		{
			// A failed gate shows a confirm dialog whose OK action opens the window where the
			// requirement can be met, and returns before any charge. Need types other than these
			// three pass with no gate.
			switch (this.TheNeededType)
			{
				case ActivityNeededType.MonthCard:
					if (!Singleton<MonthCardManager>.Instance.IsMonthCardUser)
					{
						System.Action oKEvent = () =>
						{
							Singleton<MMUIManager>.Instance.OpenWindow("MonthCardPopup");
						};
						MessageHelper.ShowNormalMessage("非月卡用户，是否前往购买？", oKEvent);
						return;
					}
					break;
				case ActivityNeededType.UltraCard:
					if (!Singleton<MonthCardManager>.Instance.IsUltraCardUser)
					{
						System.Action oKEvent = () =>
						{
							Singleton<MMUIManager>.Instance.OpenWindow("MonthCardPopup");
						};
						MessageHelper.ShowNormalMessage("非至尊卡用户，是否前往购买？", oKEvent);
						return;
					}
					break;
				case ActivityNeededType.Privilege:
					if (Singleton<PrivilegeManager>.Instance.UserPrivilege < this.NeedNum)
					{
						System.Action oKEvent = () =>
						{
							Singleton<MMUIManager>.Instance.OpenWindow("EDPurchasePopup");
						};
						MessageHelper.ShowNormalMessage("VIP等级不足，是否前往充值？", oKEvent);
						return;
					}
					break;
			}

			if (this.IsReceived)
			{
				MessageHelper.ShowShortMessage("已经购买过了！");
				return;
			}
			// The received flag is set right after the diamond check and before the rewards are
			// granted and saved, so the saved state already records the purchase.
			if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, this.Price, "七日购买福利"))
			{
				this.isReceived = true;

				RewardHelper.GetReward(this.RewardList);
				RewardHelper.RewardFigureOut("七日购买福利", this.RewardList);
				RewardHelper.ShowCommonRewardPopup(RewardList);

				Singleton<PurchaseActivityManager>.Instance.SaveSevenDayData();

				Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "PurchaseSevenDaily");
			}
		}

		/// <summary>
		/// Only the three gated types can report completion; any other type returns false.
		/// </summary>
		public override bool IsCompleted
		{
			get
			{
                switch (this.TheNeededType)
                {
                    case ActivityNeededType.MonthCard:
                        return Singleton<MonthCardManager>.Instance.IsMonthCardUser;
                    case ActivityNeededType.UltraCard:
						return Singleton<MonthCardManager>.Instance.IsUltraCardUser;
                    case ActivityNeededType.Privilege:
						return Singleton<PrivilegeManager>.Instance.UserPrivilege >= this.NeedNum;
                    default:
                        break;
                }
                return false;
			}
		}

		public SevenDayActivitySaveData GetSaveData()
		{
			return new SevenDayActivitySaveData
			{
				ID = this.ID,
				IsReceived = this.IsReceived,
			};
		}

		/// <summary>
		/// Restores only the received flag.
		/// </summary>
		public void RefreshSaveData(SevenDayActivitySaveData data)
		{
			this.isReceived = data.IsReceived;
		}
	}

	public class SevenDayActivitySaveData
	{
		public int ID;
		public bool IsReceived;

		public SevenDayActivitySaveData()
		{

		}

	}
}

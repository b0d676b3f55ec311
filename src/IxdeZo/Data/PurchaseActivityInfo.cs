/*
 * Three activity entries built from EDActivityData. The plain one relies entirely on its base. The
 * first-purchase one keeps its reward list, completion and received state in other managers. The
 * daily-diamond one is completed by PurchaseActivityManager's daily flag.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
	public class PurchaseActivityInfo : BaseActivityInfo
	{
		public PurchaseActivityInfo(EDActivityData data) : base(data)
		{

		}
	}

	public class FirstBuyActivityInfo : BaseActivityInfo
	{
		public FirstBuyActivityInfo(EDActivityData data) : base(data)
		{
			this.ID = data.ID;
			this.ActivityName = data.ActivityName;
			this.TargetValue = (ObscuredInt)data.TargetValue;
		}

		public override List<CommonRewardData> RewardList
		{
			get
			{
				return Singleton<EDActivityManager>.Instance.FirstBuyRewardList;
			}
		}

		/// <summary>
		/// Read live from the payment manager, so it follows that manager's purchase state and this
		/// object holds none of its own.
		/// </summary>
		public override bool IsCompleted
		{
			get
			{
				return Singleton<SDKPayMentManager>.Instance.HavePurchase;
			}
		}

		public override bool IsReceived
		{
			get
			{
				return Singleton<EDActivityManager>.Instance.IsFirstBuyGet;
			}
		}

		public override void GetReward()
		{
			Singleton<EDActivityManager>.Instance.GetFristBuyReward();
		}
	}
	public class DailyDiamondActivityInfo : BaseActivityInfo
	{
		public DailyDiamondActivityInfo(EDActivityData data) : base(data)
		{

		}

		public override bool IsCompleted
		{
			get
			{
				return Singleton<PurchaseActivityManager>.Instance.DailyDiamondIsCompleted;
			}
		}
	}
}

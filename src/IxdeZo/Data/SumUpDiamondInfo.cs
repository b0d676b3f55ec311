/*
 * Two activity entries that store their version numbers on TimeLimitedGiftManager; the sum-up
 * entry also decides whether it has ended from PurchaseActivityManager's sum-up entries.
 */
using System.Collections.Generic;

namespace IxdeZo.Data
{
	public class SumUpDiamondInfo : ActivityInfo
	{
		public SumUpDiamondInfo()
		{

		}

		/// <summary>
		/// Ends once every sum-up entry has been received; an empty dictionary also counts as
		/// ended.
		/// </summary>
		public override bool IsEnd
		{
			get
			{
				foreach(KeyValuePair<int, PurchaseActivityInfo> item in Singleton<PurchaseActivityManager>.Instance.SumUpAcitvityList)
				{
					if (!item.Value.IsReceived)
					{
						return false;
					}
				}
				return true;
			}
		}

		public override int ActivityVersion
		{
			get
			{
				return Singleton<TimeLimitedGiftManager>.Instance.SumupDiamondVersion;
			}
			set
			{
				Singleton<TimeLimitedGiftManager>.Instance.SumupDiamondVersion = value;
			}
		}

	}

	public class DiamondPlateInfo : ActivityInfo
	{
		public DiamondPlateInfo()
		{

		}

		public override int ActivityVersion
		{
			get
			{
				return Singleton<TimeLimitedGiftManager>.Instance.DiamondPlateVersion;
			}
			set
			{
				Singleton<TimeLimitedGiftManager>.Instance.DiamondPlateVersion = value;
			}
		}
	}
}

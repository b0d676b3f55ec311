/*
 * Sells gold for diamonds, up to a daily number of times. Prices come from a price table indexed
 * by today's purchase count, and the gold per buy comes from the offline-bonus table. Each
 * successful buy adds gold, advances the daily count, raises a value-change event and shows a
 * reward popup.
 */
using XLua;

namespace IxdeZo.Data
{
	[LuaCallCSharp]
	[Hotfix]
	public class PurchaseGoldManager : Singleton<PurchaseGoldManager>
	{
		public int BuyOncePrice
		{
			get
			{
				return Singleton<CommonData>.Instance.GetTimesDiamondPrice(Singleton<CommonData>.Instance.GoldPurchaseTimesPriceDic, (int)Singleton<DailyDataManager>.Instance.PurchaseGoldTime_Num);
			}
		}

		public float RewardGoldOnce
		{
			get
			{
				// Gold is the offline bonus for BaseMin (180) plus the lifetime PurchaseGoldNum.
				OfflineBonusInfo info = Singleton<OfflineBonusManager>.Instance.GetOfflineBonus(this.BaseMin + (int)Singleton<GameStatisticsData>.Instance.PurchaseGoldNum);
				return info.Gold;
			}
		}

		/// <summary>
		/// Sums five consecutive prices starting at today's count; with 2 buys already made, it
		/// adds the prices for counts 2 through 6.
		/// </summary>
		public int Buy5Price
		{
			get
			{
				int result = 0;
				int curTime = (int)Singleton<DailyDataManager>.Instance.PurchaseGoldTime_Num;
				for (int i = 0; i < 5; i++)
				{
					result += Singleton<CommonData>.Instance.GetTimesDiamondPrice(Singleton<CommonData>.Instance.GoldPurchaseTimesPriceDic, curTime);
					curTime++;
				}
				return result;
			}
		}

		public double BaseMin
		{
			get
			{
				return 180;
			}
		}

		public void BuyOnce()
		{
			if (Singleton<DailyDataManager>.Instance.LeftPurchaseGoldTime <= 0)
			{
				MessageHelper.ShowTimesUsedUpMessage(PurchaseTimesType.PurchaseGold);
			}
			else if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, this.BuyOncePrice, "购买一次金币"))
			{
				int gold = (int)this.RewardGoldOnce;

				HeroInfo gd = User.Me.CurHero;
				gd.Gold = gd.Gold + gold;
				Singleton<DailyDataManager>.Instance.PurchaseGoldTime_Num++;
				Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "buyGoldOnce");
				CommonRewardData smallGoldReward = new CommonRewardData(CommonRewardType.Gold, gold);
				RewardHelper.ShowCommonRewardPopup(new CommonRewardData[]
				{
					smallGoldReward
				});
			}
		}

		public void BuyFive()
		{
			// All five buys must fit in the remaining daily count, so 4 left refuses the whole
			// batch.
			if (Singleton<DailyDataManager>.Instance.LeftPurchaseGoldTime < 5)
			{
				MessageHelper.ShowTimesUsedUpMessage(PurchaseTimesType.PurchaseGold);
			}
			else if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, this.Buy5Price, "购买五次金币"))
			{
				int allGold = 0;
				for (int i = 0; i < 5; i++)
				{
					// Each pass reads the gold value and advances the daily count once; the popup
					// total adds the truncated integer amounts.
					float gold = this.RewardGoldOnce;
					allGold += (int)gold;
					HeroInfo gd = User.Me.CurHero;
					gd.Gold = gd.Gold + gold;
					Singleton<DailyDataManager>.Instance.PurchaseGoldTime_Num++;
				}

				Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "buyGoldFive");
				CommonRewardData smallGoldReward = new CommonRewardData(CommonRewardType.Gold, allGold);
				RewardHelper.ShowCommonRewardPopup(new CommonRewardData[]
				{
					smallGoldReward
				});
			}
		}
	}

}

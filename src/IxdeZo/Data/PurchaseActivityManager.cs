/*
 * Runs the diamond-spending activities: cumulative sum-up rewards, a daily purchase reward, a
 * diamond plate limited per VIP level, and seven-day diamond buys. InitLocalData builds the
 * activity dictionaries from LocalData tables, and Load and the server loaders then overwrite
 * state per ID, so the tables must be built first. Purchase events from UserDataEventManager add
 * to the running spend total, push it into every sum-up entry and mark the daily reward done. Save
 * writes the sum-up and daily lists; seven-day state is saved separately by SaveSevenDayData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using FensaVel;
using XLua;

namespace IxdeZo.Data
{
	[LuaCallCSharp]
	[Hotfix]
	public class PurchaseActivityManager : Singleton<PurchaseActivityManager>
	{
		public Dictionary<int, PurchaseActivityInfo> SumUpAcitvityList = new Dictionary<int, PurchaseActivityInfo>();
		public Dictionary<int, DailyDiamondActivityInfo> DailyDiamondList = new Dictionary<int, DailyDiamondActivityInfo>();
		/// <summary>
		/// Plate rewards grouped by the GetTime of each PrivilegeDiamondData row;
		/// CurrentRewardInfoList reads keys up to 8 from here.
		/// </summary>
		public Dictionary<int, List<PlateRewardInfo>> AllRewardInfoDic = new Dictionary<int, List<PlateRewardInfo>>();
		public Dictionary<int, SevenDayDiamondActivityInfo> AllSevenDayDic = new Dictionary<int, SevenDayDiamondActivityInfo>();
		/// <summary>
		/// Registers the sum-up and plate activities with EDActivityManager under their button
		/// names, each with its reset method as the callback. Dictionary.Add throws on an existing
		/// key, so a second instance would fail here.
		/// </summary>
		public PurchaseActivityManager()
		{
			var sumDiamond = new SumUpDiamondInfo
			{
				ButtonName = "btn_sumDiamond",
				ResetDataCallBack = ResetSumUpDiamond,
			};
			Singleton<EDActivityManager>.Instance.AllActivityDic.Add(sumDiamond.ButtonName, sumDiamond);

			var privilegePlate = new DiamondPlateInfo
			{
				ButtonName = "btn_privilegePlate",
				ResetDataCallBack = ResetDiamondPlate,
			};
			Singleton<EDActivityManager>.Instance.AllActivityDic.Add(privilegePlate.ButtonName, privilegePlate);
		}

		public void Register(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent += this.UIResponceOnValueChange;
		}

		public void UnRegister(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent -= this.UIResponceOnValueChange;
		}

		/// <summary>
		/// Both blocks match the same three purchase keys, so one purchase runs them in order. The
		/// price is added to the total first, and SetSumUpValue then copies that updated total into
		/// every sum-up entry: a total of 30 plus a purchase priced 6 leaves every entry at 36. The
		/// daily flag is set for any of these purchases, whether or not the sum-up activity is
		/// running.
		/// </summary>
		public void UIResponceOnValueChange(object oldValue, object newValue, string key)
		{
			if (key == "purchaseMonthCard" || key == "purchaseUltraCard" || key == "purchaseDiamond")
			{
				// newValue must be the purchased PurchaseBaseInfo; PurchaseInfo passes itself for
				// purchaseDiamond.
				var prInfo = (PurchaseBaseInfo)newValue;
				// Spending only accumulates while the sum-up button key is among
				// EDActivityManager's active activity keys.
				if (this.IsInSumUpDiamond)
				{
					this.PurchaseActivitySumValue += prInfo.Price;
				}
				Singleton<EDActivityManager>.Instance.Save();
			}

			if (key == "purchaseDiamond" || key == "purchaseMonthCard" || key == "purchaseUltraCard")
			{
				this.SetSumUpValue(this.PurchaseActivitySumValue);
				this.DailyDiamondIsCompleted = true;
				Singleton<EDActivityManager>.Instance.Save();
			}
		}

		public bool HasNewSumUp
		{
			get
			{
				foreach (PurchaseActivityInfo item in this.SumUpAcitvityList.Values)
				{
					if (item.IsCompleted && !item.IsReceived)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsInSumUpDiamond
		{
			get
			{
				return Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_sumDiamond");
			}
		}

		public int PurchaseActivitySumValue { get; set; }

		public bool HasNewDailyDiamond
		{
			get
			{
				foreach(var item in this.DailyDiamondList.Values)
				{
					if (item.IsCompleted && !item.IsReceived)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool DailyDiamondIsCompleted { get; set; }

		/// <summary>
		/// True when plays remain and the hero holds at least the cost of the next play.
		/// </summary>
		public bool HasNewPrivilegePlate
		{
			get
			{
				if (this.LeftTime > 0 && User.Me.CurHero.Diamond >= this.CurrentCost)
				{
					return true;
				}
				return false;
			}
		}

		public override void InitEventListener()
		{
			this.Register(Singleton<UserDataEventManager>.Instance);
		}

		public int MaxTimes
		{
			get
			{
				return Singleton<PrivilegeManager>.Instance.Privilege.DiamondPlateTime;
			}
		}

		/// <summary>
		/// Plays left under the current privilege; for example, MaxTimes 5 with CurrentPlateTime 3
		/// gives 2.
		/// </summary>
		public int LeftTime
		{
			get
			{
				return this.MaxTimes - this.CurrentPlateTime;
			}
		}

		/// <summary>
		/// Walks PrivilegeDataList in order and returns the ID of the first entry whose
		/// DiamondPlateTime exceeds the plays already used. If no entry does, it returns the last
		/// entry's ID, and on an empty list it returns 0. With 3 plays used and DiamondPlateTime
		/// values 2, 2, 5, 10, it returns the third entry's ID.
		/// </summary>
		public int NextAvailablePrivilege
		{
			get
			{
				int result = 0;
				foreach(PrivilegeDataInfo item in MonoSingleton<LocalData>.Instance.PrivilegeDataList)
				{
					result = item.ID;
					if (item.DiamondPlateTime - this.CurrentPlateTime > 0)
					{
						break;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Cost of the next play comes from the row whose GetTime equals plays used plus one. When
		/// no such row exists, it falls back to the row with GetTime 8. With 2 plays used it takes
		/// the GetTime 3 row; with 10 used and no GetTime 11 row, the GetTime 8 cost applies.
		/// </summary>
		public int CurrentCost
		{
			get
			{

				var dp = MonoSingleton<LocalData>.Instance.diamondPlateList.Find((PrivilegeDiamondData t) =>
				{
					return t.GetTime == this.CurrentPlateTime + 1;
				});
				if(dp == null)
				{
					return MonoSingleton<LocalData>.Instance.diamondPlateList.Find((PrivilegeDiamondData t) =>
					{
						return t.GetTime == 8;
					}).DiamondCost;
				}
				return dp.DiamondCost;
			}
		}

		public int CurrentPlateTime { get; set; }

		/// <summary>
		/// The key is plays used plus one, capped at 8 once more than 7 plays are used: 0 gives 1,
		/// 7 gives 8 and 12 gives 8. A key absent from AllRewardInfoDic throws
		/// KeyNotFoundException.
		/// </summary>
		public List<PlateRewardInfo> CurrentRewardInfoList
		{
			get
			{
				int key = 1;
				key = this.CurrentPlateTime + 1;
				if (this.CurrentPlateTime > 7)
				{
					key = 8;
				}
				return this.AllRewardInfoDic[key];
			}
		}

		/// <summary>
		/// Persists through EDActivityManager.Save, because this class's own Save writes only the
		/// sum-up and daily lists.
		/// </summary>
		public void ResetDiamondPlate()
		{
			this.CurrentPlateTime = 0;
			Singleton<EDActivityManager>.Instance.Save();
		}

		/// <summary>
		/// Clears each of the four dictionaries before refilling it from its LocalData table, so
		/// the AddDataToDic merges start from empty.
		/// </summary>
		public override void InitLocalData()
		{
			this.SumUpAcitvityList.Clear();
			MonoSingleton<LocalData>.Instance.SumupDataList.ForEach(delegate(EDActivityData t)
			{
				this.AddDataToDic(t, this.SumUpAcitvityList);
			});

			this.DailyDiamondList.Clear();
			MonoSingleton<LocalData>.Instance.dailyDiamondDataList.ForEach(delegate (EDActivityData t)
			{
				this.AddDataToDic(t, this.DailyDiamondList);
			});

			this.AllRewardInfoDic.Clear();
			MonoSingleton<LocalData>.Instance.diamondPlateList.ForEach(delegate (PrivilegeDiamondData t)
			{
				this.AddDataToDic(t);
			});

			this.AllSevenDayDic.Clear();
			MonoSingleton<LocalData>.Instance.SevenDayDiamondActivityList.ForEach(delegate(SevenDayActivity t)
			{
				this.AddDataToDic(t);
			});
		}

		/// <summary>
		/// Sets up a fresh hero by zeroing plate plays and the daily flag and rebuilding the
		/// sum-up, daily and seven-day entries. AllRewardInfoDic and PurchaseActivitySumValue are
		/// left as they are.
		/// </summary>
		public override void InitNewHeroData()
		{
			this.CurrentPlateTime = 0;
			this.DailyDiamondIsCompleted = false;
			this.SumUpAcitvityList.Clear();
			MonoSingleton<LocalData>.Instance.SumupDataList.ForEach(delegate (EDActivityData t)
			{
				this.AddDataToDic(t, this.SumUpAcitvityList);
			});

			this.DailyDiamondList.Clear();
			MonoSingleton<LocalData>.Instance.dailyDiamondDataList.ForEach(delegate (EDActivityData t)
			{
				this.AddDataToDic(t, this.DailyDiamondList);
			});

			this.AllSevenDayDic.Clear();
			MonoSingleton<LocalData>.Instance.SevenDayDiamondActivityList.ForEach(delegate (SevenDayActivity t)
			{
				this.AddDataToDic(t);
			});
		}

		/// <summary>
		/// Rebuilding from the table replaces every daily entry with a newly built one, discarding
		/// per-entry state loaded earlier, before saving.
		/// </summary>
		public void ResetDailyData()
		{
			this.DailyDiamondIsCompleted = false;

			DailyDiamondList.Clear();
			MonoSingleton<LocalData>.Instance.dailyDiamondDataList.ForEach(delegate (EDActivityData t)
			{
				this.AddDataToDic(t, this.DailyDiamondList);
			});
			this.Save();
		}

		/// <summary>
		/// Zeroes the total and rebuilds the sum-up entries, then saves both this manager's lists
		/// and EDActivityManager's data.
		/// </summary>
		public void ResetSumUpDiamond()
		{
			this.PurchaseActivitySumValue = 0;

			SumUpAcitvityList.Clear();
			MonoSingleton<LocalData>.Instance.SumupDataList.ForEach(delegate (EDActivityData t)
			{
				this.AddDataToDic(t, this.SumUpAcitvityList);
			});
			this.Save();
			Singleton<EDActivityManager>.Instance.Save();
		}


		/// <summary>
		/// The first row for an ID creates the entry, and later rows with the same ID append their
		/// reward to it. RewardType must name a CommonRewardType member, otherwise Enum.Parse
		/// throws.
		/// </summary>
		private void AddDataToDic(EDActivityData data, Dictionary<int, PurchaseActivityInfo> theDic)
		{
			if (theDic.ContainsKey(data.ID))
			{
				theDic[data.ID].RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
			}
			else
			{
				theDic.Add(data.ID, new PurchaseActivityInfo(data));
			}
		}

		private void AddDataToDic(EDActivityData data, Dictionary<int, DailyDiamondActivityInfo> theDic)
		{
			if (theDic.ContainsKey(data.ID))
			{
				theDic[data.ID].RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
			}
			else
			{
				theDic.Add(data.ID, new DailyDiamondActivityInfo(data));
			}
		}

		private void AddDataToDic(PrivilegeDiamondData data)
		{
			if (this.AllRewardInfoDic.ContainsKey(data.GetTime))
			{
				this.AllRewardInfoDic[data.GetTime].Add(new PlateRewardInfo(data));
			}
			else
			{
				List<PlateRewardInfo> newA = new List<PlateRewardInfo>();
				PlateRewardInfo newInfo = new PlateRewardInfo(data);
				newA.Add(newInfo);
				this.AllRewardInfoDic.Add(data.GetTime, newA);
			}

		}

		/// <summary>
		/// The constructor adds the first row's reward, and later rows sharing the ID append
		/// theirs.
		/// </summary>
		private void AddDataToDic(SevenDayActivity data)
		{
			if (this.AllSevenDayDic.ContainsKey(data.ID))
			{
				this.AllSevenDayDic[data.ID].RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
			}
			else
			{
				this.AllSevenDayDic.Add(data.ID, new SevenDayDiamondActivityInfo(data));
			}
		}

		public void SetSumUpValue(int value)
		{
			foreach (PurchaseActivityInfo item in this.SumUpAcitvityList.Values)
			{
				item.CurrentValue = value;
			}
		}

		/// <summary>
		/// Builds save lists from both dictionaries, stores them under the hero's local keys, then
		/// sends the same lists to the server.
		/// </summary>
		public void Save()
		{
			var sumUpA = new List<EDActivitySaveData>();
			var dailyA = new List<EDActivitySaveData>();

			foreach (var item in this.SumUpAcitvityList)
			{
				sumUpA.Add(item.Value.GetSaveData());
			}
			foreach (var item in this.DailyDiamondList)
			{
				dailyA.Add(item.Value.GetSaveData());
			}
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("SumDiamondActivityInfo", sumUpA);
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("DailyDiamondActivity", dailyA);
			Singleton<ServerDataManager>.Instance.SavePurchaseActivityData(sumUpA, dailyA);
		}

		public void SaveSevenDayData()
		{
			List<SevenDayActivitySaveData> saveList = new List<SevenDayActivitySaveData>();
			foreach (var pair in AllSevenDayDic)
			{
				saveList.Add(pair.Value.GetSaveData());
			}
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("SevenDayPurchaseSaveData", saveList);
			Singleton<ServerDataManager>.Instance.SaveSevenDayDiamondData(saveList);
		}

		/// <summary>
		/// Reads the same local keys that Save and SaveSevenDayData write. This must run after
		/// InitLocalData, because a saved ID missing from its dictionary throws
		/// KeyNotFoundException.
		/// </summary>
		public void Load()
		{
			var sumupInfo = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>("SumDiamondActivityInfo");
			var dailyInfo = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>("DailyDiamondActivity");
			var sevendayInfo = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<SevenDayActivitySaveData>("SevenDayPurchaseSaveData");

			if (sumupInfo != null)
			{
				var sumupList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>("SumDiamondActivityInfo");
				sumupList.ForEach((EDActivitySaveData t) =>
				{
					this.SumUpAcitvityList[t.ID].RefreshActivity(t);
				});
			}

			if (dailyInfo != null)
			{
				var dailyList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>("DailyDiamondActivity");
				dailyList.ForEach((EDActivitySaveData t) =>
				{
					this.DailyDiamondList[t.ID].RefreshActivity(t);
				});
			}

			if (sevendayInfo != null)
			{
				sevendayInfo.ForEach((SevenDayActivitySaveData t) =>
				{
					this.AllSevenDayDic[t.ID].RefreshSaveData(t);
				});
			}
		}

		/// <summary>
		/// Reads the purchaseActivityData object from a server payload and applies its SumUpDiamond
		/// and DailyDiamond lists per ID, as Load does. A payload without that key changes nothing.
		/// </summary>
		public void LoadServerData(JsonData data)
		{
			JsonData actData = ((IDictionary)data).Contains("purchaseActivityData") ? data["purchaseActivityData"] : null;
			if (actData != null)
			{
				List<EDActivitySaveData> sumupList = JsonHelper.JsonToClasses<EDActivitySaveData>(actData["SumUpDiamond"].ToString());
				sumupList.ForEach((EDActivitySaveData t) =>
				{
					this.SumUpAcitvityList[t.ID].RefreshActivity(t);
				});
				List<EDActivitySaveData> dailyList = JsonHelper.JsonToClasses<EDActivitySaveData>(actData["DailyDiamond"].ToString());
				dailyList.ForEach((EDActivitySaveData t) =>
				{
					this.DailyDiamondList[t.ID].RefreshActivity(t);
				});
			}
		}

		/// <summary>
		/// Applies the seven-day list found under purchaseSevenDaily, restoring each saved ID's
		/// received flag.
		/// </summary>
		public void LoadSevenDayData(JsonData data)
		{
			JsonData actData = ((IDictionary)data).Contains("purchaseSevenDaily") ? data["purchaseSevenDaily"] : null;
			if (actData != null)
			{
				List<SevenDayActivitySaveData> dataList = JsonHelper.JsonToClasses<SevenDayActivitySaveData>(actData["PurchaseSevenDaily"].ToString());
				dataList.ForEach((SevenDayActivitySaveData t) => 
				{
					this.AllSevenDayDic[t.ID].RefreshSaveData(t);
				});
			}
		}
	}
}

/*
 * Tracks time-limited reward activities: a gift set, plus cumulative login days, diamonds spent
 * and money spent, each with reward tiers built from LocalData tables into four dictionaries keyed
 * by ID. The constructor registers six activity entries with EDActivityManager, and each entry
 * carries a reset callback back into this manager. Counters grow from value-change events, time
 * events and server messages, are pushed to every tier's CurrentValue, and are written by Save
 * both to local hero data and to ServerDataManager. Load and LoadFromServer only refresh entries
 * already in the dictionaries, so InitLocalData or InitNewHeroData must run first. PlateRewardInfo
 * turns a weighted reward row into a numeric window derived from its Id.
 */
using FensaVel;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace IxdeZo.Data
{
	/// <summary>
	/// 限时礼包数据类
	/// </summary>
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class TimeLimitedGiftManager : Singleton<TimeLimitedGiftManager>, IValueChangeEventListener
	{
        /// <summary>
        /// 累计登陆天数
        /// </summary>
        public ObscuredInt TotalLoginDays;
        /// <summary>
        /// 累计消耗钻石数量
        /// </summary>
        public ObscuredInt TotalCostDiamond;
        /// <summary>
        /// 累计消耗现实货币数量
        /// </summary>
        public ObscuredInt TotalMoney;


		#region 数据版本变量
		/// <summary>
		/// Version counters are copied into CommonTimeLimitedSaveClass by Save, restored by Load
		/// and LoadFromServer, and zeroed by InitNewHeroData. Within this class, nothing else reads
		/// them.
		/// </summary>
		public ObscuredInt PvpAccountVersion;
        public ObscuredInt LoginVersion;
        public ObscuredInt CostDiamondVersion;
        public ObscuredInt MoneyVersion;
        public ObscuredInt PowerRankVersion;
		public ObscuredInt SumupDiamondVersion;
        public ObscuredInt DiamondPlateVersion;
		public ObscuredInt SevenDayLoginVersion;
		public ObscuredInt PrivilegeGiftVersion;
		#endregion

		#region 活动数据
		/// <summary>
		/// 所有限时礼包数据
		/// </summary>
		public Dictionary<int, TimeLimitedGift> AllTimeLimitedGiftDic = new Dictionary<int, TimeLimitedGift>();

		/// <summary>
		/// 所有登陆礼包数据
        /// </summary>
		public Dictionary<int, TimeLimitedLoginInfo> AllLoginInfo = new Dictionary<int, TimeLimitedLoginInfo>();

		/// <summary>
		/// 所有消耗礼包数据
        /// </summary>
		public Dictionary<int, TimeLimitedConsumeInfo> AllConsumeInfo = new Dictionary<int, TimeLimitedConsumeInfo>();

		/// <summary>
		/// 所有购买礼包数据
        /// </summary>
		public Dictionary<int, TimeLimitedPurchaseInfo> AllPurchaseInfo = new Dictionary<int, TimeLimitedPurchaseInfo>();


		#endregion

		/// <summary>
		/// Dictionary.Add throws ArgumentException when a key is already present. The six button
		/// names must therefore be unique in AllActivityDic, and this constructor can run only once
		/// against a given EDActivityManager instance.
		/// </summary>
		public TimeLimitedGiftManager()
		{
			//限时礼包
			PrivilegeGiftInfo giftInfo = new PrivilegeGiftInfo();
			giftInfo.ButtonName = "btn_priGift";
			giftInfo.ResetDataCallBack = ResetPrivilegeGift;
			// The button name is both the AllActivityDic key and the string the Is… properties
			// look for in ActivityKeyList. Changing it in one place breaks the open check.
			Singleton<EDActivityManager>.Instance.AllActivityDic.Add(giftInfo.ButtonName, giftInfo);

			//累计登录
			TimeLimitedLoginActivity loginActivity = new TimeLimitedLoginActivity();
			loginActivity.ButtonName = "btn_totalLogin";
			loginActivity.ResetDataCallBack = ResetLogin;
			Singleton<EDActivityManager>.Instance.AllActivityDic.Add(loginActivity.ButtonName, loginActivity);



			//累计消耗钻石
			TimeLimitedCostActivity costActivity = new TimeLimitedCostActivity();
			costActivity.ButtonName = "btn_totalCost";
			costActivity.ResetDataCallBack = ResetDiamondCost;
			Singleton<EDActivityManager>.Instance.AllActivityDic.Add(costActivity.ButtonName, costActivity);


			//累计购买
			TimeLimitedPurchaseActivity purchaseActivity = new TimeLimitedPurchaseActivity();
			purchaseActivity.ButtonName = "btn_purchaseBack";
			purchaseActivity.ResetDataCallBack = ResetMoneyUse;
			Singleton<EDActivityManager>.Instance.AllActivityDic.Add(purchaseActivity.ButtonName, purchaseActivity);

			//名人堂排行榜
			TimeLimitedPvpAccoutActivity pvpAccoutActi = new TimeLimitedPvpAccoutActivity();
			pvpAccoutActi.ButtonName = "btn_pvpAccount";
			pvpAccoutActi.ResetDataCallBack = ResetPvpAccount;
			Singleton<EDActivityManager>.Instance.AllActivityDic.Add(pvpAccoutActi.ButtonName, pvpAccoutActi);

			//战力排行榜
			PowerRankAcitvity powerRankActi = new PowerRankAcitvity();
			powerRankActi.ButtonName = "btn_powerRank";
			powerRankActi.ResetDataCallBack = ResetPowerRank;
			Singleton<EDActivityManager>.Instance.AllActivityDic.Add(powerRankActi.ButtonName, powerRankActi);

		}


		#region 数据监听
		/// <summary>
		/// This relies on multicast delegate semantics: registering twice adds the handler twice.
		/// Every diamond change or purchase would then be counted twice, until a matching
		/// UnRegister call.
		/// </summary>
		public void Register(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
		}

		public void UnRegister(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
		}


		/// <summary>
		/// Dispatches on the key string. Keys other than "Diamond" and the three purchase keys are
		/// ignored. A key can only match one branch, so a single call updates at most one counter.
		/// </summary>
		public void UIResponceOnValueChange(object oldValue, object newValue, string key)
		{
			//累计消耗钻石
			if (key == "Diamond" && IsInTotalCost)
			{
				// Both values go through ToString and Int32.Parse, so any boxed number works. Text
				// that is not an integer throws FormatException.
				int oldTotalDiamond = Int32.Parse(oldValue.ToString());
				int newTotalDiamond = Int32.Parse(newValue.ToString());
				// Only a drop in the balance counts as spending. For example, old 500 and new 320
				// add 180 to TotalCostDiamond. A rise adds nothing, but the code below still saves
				// and pushes the unchanged total.
				if (oldTotalDiamond > newTotalDiamond)
				{
					TotalCostDiamond += (oldTotalDiamond - newTotalDiamond);
				}
				Save();
				SetTotalCostValue(TotalCostDiamond);
			}

			//累计购买现实货币
			if (key == "purchaseMonthCard" || key == "purchaseUltraCard" || key == "purchaseDiamond")
			{
				// newValue must be a PurchaseBaseInfo for these keys, or the cast throws
				// InvalidCastException. This branch does not check IsInTotalPurchase, so purchases
				// are added whether or not that activity is open.
				PurchaseBaseInfo purchaseInfo = (PurchaseBaseInfo)newValue;

				// Price is added as-is. Two purchases priced 30 and 6 raise TotalMoney by 36, and
				// SetTotalMoneyValue then gives every purchase tier 36.
				TotalMoney += purchaseInfo.Price;
				Save();
				SetTotalMoneyValue(TotalMoney);
			}
		}

		#endregion



		#region 活动开启判断 角标判断
		/// <summary>
		/// 累计购买开启
		/// </summary>
		public bool IsInTotalPurchase
		{
			get
			{
				// Each read queries EDActivityManager's ActivityKeyList afresh; nothing is cached
				// here.
				return Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_purchaseBack");
			}
		}

		/// <summary>
		/// 累计消耗开启
		/// </summary>
		public bool IsInTotalCost
		{
			get
			{
				return Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_totalCost");
			}
		}

		/// <summary>
		/// 累计登录开启
		/// </summary>
		public bool IsInTotalLogin
		{
			get
			{
				return Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_totalLogin");
			}
		}


		/// <summary>
		/// 名人堂排名开启
		/// </summary>
		public bool IsInTotalPvpAccount
		{
			get
			{
				// This checks the button name the constructor registered for this activity.
				return Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_pvpAccount");
			}
		}


		/// <summary>
		/// 累计登陆可领取
		/// </summary>
		public bool HasNewTotalLogin
		{
			get
			{
				// Returns true at the first tier that is completed but not yet received. An empty
				// dictionary gives false. Used as a badge check, it says nothing about which tier
				// is claimable.
				foreach (KeyValuePair<int, TimeLimitedLoginInfo> kv in AllLoginInfo)
				{
					if (kv.Value.IsCompleted && !kv.Value.IsReceived)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// 累计购买可领取
		/// </summary>
		public bool HasNewTotalPurchase
		{
			get
			{
				foreach (KeyValuePair<int, TimeLimitedPurchaseInfo> kv in AllPurchaseInfo)
				{
					if (kv.Value.IsCompleted && !kv.Value.IsReceived)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// 累计消耗可领取
		/// </summary>
		public bool HasNewTotalConsume
		{
			get
			{
				foreach (KeyValuePair<int, TimeLimitedConsumeInfo> kv in AllConsumeInfo)
				{
					if (kv.Value.IsCompleted && !kv.Value.IsReceived)
						return true;
				}
				return false;
			}
		}
		#endregion

		#region 存档相关
		/// <summary>
		/// Starts a fresh save. InitLocalData already clears and fills the four dictionaries; they
		/// are then cleared again and rebuilt from the same LocalData lists, so the end content is
		/// the same. Counters and versions are zeroed, but nothing here calls Save or pushes
		/// CurrentValue to the tiers.
		/// </summary>
		public override void InitNewHeroData()
		{
			InitLocalData();
			TotalLoginDays = 0;
			TotalCostDiamond = 0;
			TotalMoney = 0;
			AllTimeLimitedGiftDic.Clear();
			AllLoginInfo.Clear();
			AllConsumeInfo.Clear();
			AllPurchaseInfo.Clear();
			PvpAccountVersion = 0;
			LoginVersion = 0;
			CostDiamondVersion = 0;
			MoneyVersion = 0;
			PowerRankVersion = 0;
			SumupDiamondVersion = 0;
			DiamondPlateVersion = 0;
			SevenDayLoginVersion = 0;
			PrivilegeGiftVersion = 0;

            //限时礼包
            MonoSingleton<LocalData>.Instance.PrivilegeGiftList.ForEach(t =>
            {
                // Rows that share an ID collapse into one entry, and their rewards accumulate in
                // that entry's RewardList.
                AddDataToDic(t, AllTimeLimitedGiftDic);
            });
            //累计登录
            MonoSingleton<LocalData>.Instance.TimeLimitedLoginData.ForEach(t =>
            {
                AddDataToDic(t, AllLoginInfo);
            });
            //累计消耗
            MonoSingleton<LocalData>.Instance.TimeLimitedSumData.ForEach(t =>
            {
                AddDataToDic(t, AllConsumeInfo);
            });
            //累计购买
            MonoSingleton<LocalData>.Instance.TimeLimitedPurchaseData.ForEach(t =>
            {
                AddDataToDic(t, AllPurchaseInfo);
            });

        }
        /// <summary>
        /// Subscribes to three sources. Like Register, calling this twice doubles every increment,
        /// because each handler would run twice per event.
        /// </summary>
        public override void InitEventListener()
		{
			Register(Singleton<UserDataEventManager>.Instance);
			Singleton<AccountManager>.Instance.TimeRelateEvent += HandleTimeRelateEvent;
			MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += HandleOnServerMessageEvent;

		}

		/// <summary>
		/// A "needRefreshSignUp" server message adds one login day, but only while btn_totalLogin
		/// is in ActivityKeyList. HandleTimeRelateEvent has its own increment, so the two paths add
		/// independently.
		/// </summary>
		private void HandleOnServerMessageEvent(string eventName, JsonData data)
		{
			if (eventName == "needRefreshSignUp" && IsInTotalLogin)
			{
				// The new day count goes to every login tier first, then Save persists both the
				// counter and the tiers' save data.
				TotalLoginDays += 1;
				SetLoginDaysValue(TotalLoginDays);
				Save();
			}
		}
		/// <summary>
		/// Reads the needRefreshSignUp flag from the time payload through LitJson's explicit bool
		/// conversion. A false flag, or a closed login activity, leaves the count unchanged.
		/// </summary>
		private void HandleTimeRelateEvent(JsonData data)
		{
			bool needRefreshSignUp = (bool)data["needRefreshSignUp"];
			if (needRefreshSignUp && IsInTotalLogin)
			{
				TotalLoginDays += 1;
				SetLoginDaysValue(TotalLoginDays);
				Save();
			}
		}

        /// <summary>
        /// Rebuilds the four dictionaries from LocalData's static tables. Progress is not restored
        /// here; Load or LoadFromServer layers saved state onto these fresh entries afterwards.
        /// </summary>
        public override void InitLocalData()
        {
            AllTimeLimitedGiftDic.Clear();
            AllLoginInfo.Clear();
            AllConsumeInfo.Clear();
            AllPurchaseInfo.Clear();

            //限时礼包
            MonoSingleton<LocalData>.Instance.PrivilegeGiftList.ForEach(t =>
            {
                AddDataToDic(t, AllTimeLimitedGiftDic);
            });
            //累计登录
            MonoSingleton<LocalData>.Instance.TimeLimitedLoginData.ForEach(t =>
            {
                AddDataToDic(t, AllLoginInfo);
            });
            //累计消耗
            MonoSingleton<LocalData>.Instance.TimeLimitedSumData.ForEach(t =>
			{
				AddDataToDic(t, AllConsumeInfo);
            });
            //累计购买
            MonoSingleton<LocalData>.Instance.TimeLimitedPurchaseData.ForEach(t =>
			{
				AddDataToDic(t, AllPurchaseInfo);
            });

        }

        #region 各种活动重置接口

        /// <summary>
        /// 限时礼包重置
        /// </summary>
        public void ResetPrivilegeGift()
        {
            // Resets each gift entry and then saves. The gift dictionary has no shared counter to
            // zero.
            foreach (KeyValuePair<int, TimeLimitedGift> kv in AllTimeLimitedGiftDic)
            {
                kv.Value.Reset();
            }
            Save();
        }

        /// <summary>
        /// Only re-saves this manager's state. No PvP data is held or cleared in this class.
        /// </summary>
        public void ResetPvpAccount()
        {
            Save();
        }

        /// <summary>
        /// 累计登录重置
        /// </summary>
        public void ResetLogin()
        {
            // Zeroes the counter, resets each tier, pushes 0 to every tier's CurrentValue, and
            // then persists, in that order.
            TotalLoginDays = 0;
            foreach (KeyValuePair<int, TimeLimitedLoginInfo> kv in AllLoginInfo)
            {
                kv.Value.Reset();
            }
            SetLoginDaysValue(TotalLoginDays);
            Save();
        }

        /// <summary>
        /// 累计消耗重置
        /// </summary>
        public void ResetDiamondCost()
        {
            // Zeroes TotalCostDiamond and calls ResetCost on each consume tier before saving. No
            // SetTotalCostValue push happens here.
            TotalCostDiamond = 0;
            foreach (KeyValuePair<int, TimeLimitedConsumeInfo> kv in AllConsumeInfo)
            {
                kv.Value.ResetCost();
            }
            Save();
        }

        /// <summary>
        /// 累计购买重置
        /// </summary>
        public void ResetMoneyUse()
        {
            // The reset follows the same order as ResetLogin: zero the counter, reset each tier,
            // push 0, then save.
            TotalMoney = 0;
            foreach (KeyValuePair<int, TimeLimitedPurchaseInfo> kv in AllPurchaseInfo)
            {
                kv.Value.Reset();
            }
            SetTotalMoneyValue(TotalMoney);
            Save();
        }


		/// <summary>
		/// The power-rank reset goes entirely to EDTotalRankManager, which saves its own data. No
		/// state in this manager changes.
		/// </summary>
		public void ResetPowerRank()
		{
			Singleton<EDTotalRankManager>.Instance.ResetPowerRankData();
			Singleton<EDTotalRankManager>.Instance.Save();
		}

		#endregion


		/// <summary>
		///设置累计登陆
		/// </summary>
		public void SetLoginDaysValue(int value)
        {
            // Every login tier receives the same total. Each tier holds its own reward data, and
            // an empty dictionary makes this a no-op.
            foreach (KeyValuePair<int, TimeLimitedLoginInfo> kv in AllLoginInfo)
            {
                kv.Value.CurrentValue = value;
            }
        }

        /// <summary>
        /// 设置累计购买
        /// </summary>
        public void SetTotalMoneyValue(int value)
        {
            // As with SetLoginDaysValue, every purchase tier receives the same cumulative money
            // total.
            foreach (KeyValuePair<int, TimeLimitedPurchaseInfo> kv in AllPurchaseInfo)
            {
                kv.Value.CurrentValue = value;
            }
        }

        /// <summary>
        /// 设置累计消耗钻石
        /// </summary>
        public void SetTotalCostValue(int value)
        {
            // As with SetLoginDaysValue, every consume tier receives the same cumulative diamond
            // total.
            foreach (KeyValuePair<int, TimeLimitedConsumeInfo> kv in AllConsumeInfo)
            {
                kv.Value.CurrentValue = value;
            }
        }


        /// <summary>
        /// Writes five records under fixed keys: "CommonTimeLimitedActivity", "PrivilegeGift",
        /// "TotalLogin", "TotalConsume" and "TotalPurchase". Load and LoadFromServer read the same
        /// names, so renaming a key here breaks restoring. Each call rebuilds every list from the
        /// dictionaries, so its cost grows with the number of tiers.
        /// </summary>
        public void Save()
        {
            CommonTimeLimitedSaveClass info = new CommonTimeLimitedSaveClass();
            info.PrivilegeGiftVersion = PrivilegeGiftVersion;
            info.LoginVersion = LoginVersion;
            info.MoneyVersion = MoneyVersion;
            info.CostDiamondVersion = CostDiamondVersion;
            info.PvpAccountVersion = PvpAccountVersion;
            info.TotalLoginDays = TotalLoginDays;
            info.TotalCostDiamond = TotalCostDiamond;
            info.TotalMoney = TotalMoney;
            info.PowerRankVersion = PowerRankVersion;
            info.SumupDiamondVersion = SumupDiamondVersion;
            info.DiamondPlateVersion = DiamondPlateVersion;
			info.SevenDayLoginVersion = SevenDayLoginVersion;
			// The shared counters and versions go into a single record, separate from the per-tier
			// lists below.
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("CommonTimeLimitedActivity", info);

            //限时礼包
            List<TimeLimitedGiftSaveData> limitList = new List<TimeLimitedGiftSaveData>();
            foreach (KeyValuePair<int, TimeLimitedGift> kv in AllTimeLimitedGiftDic)
            {
                // Each entry supplies its own snapshot through GetSaveData. List order follows
                // dictionary enumeration order, and Load matches entries by ID, not by position.
                limitList.Add(kv.Value.GetSaveData());
            }
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("PrivilegeGift", limitList);


            //累计登录
            List<EDActivitySaveData> loginList = new List<EDActivitySaveData>();
            foreach (KeyValuePair<int, TimeLimitedLoginInfo> kv in AllLoginInfo)
            {
                loginList.Add(kv.Value.GetSaveData());
            }
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("TotalLogin", loginList);


            //累计消耗
            List<EDActivitySaveData> consumeList = new List<EDActivitySaveData>();
            foreach (KeyValuePair<int, TimeLimitedConsumeInfo> kv in AllConsumeInfo)
            {
                consumeList.Add(kv.Value.GetSaveData());
            }
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("TotalConsume", consumeList);


            //累计购买
            List<EDActivitySaveData> purchaseList = new List<EDActivitySaveData>();
            foreach (KeyValuePair<int, TimeLimitedPurchaseInfo> kv in AllPurchaseInfo)
            {
                purchaseList.Add(kv.Value.GetSaveData());
            }
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("TotalPurchase", purchaseList);

            //主动保存数据
            Singleton<ServerDataManager>.Instance.SaveTimeLimitedGiftData(info, limitList, loginList, consumeList, purchaseList);
		}


		/// <summary>
		/// 从本地加载
		/// </summary>
		public void Load()
        {
            //普通
            CommonTimeLimitedSaveClass info = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<CommonTimeLimitedSaveClass>("CommonTimeLimitedActivity");
            // When no record exists, the counters and versions keep their current values; after
            // InitNewHeroData those are zero.
            if (info != null)
            {
                PrivilegeGiftVersion = info.PrivilegeGiftVersion;
                LoginVersion = info.LoginVersion;
                MoneyVersion = info.MoneyVersion;
                CostDiamondVersion = info.CostDiamondVersion;
                PvpAccountVersion = info.PvpAccountVersion;
                TotalLoginDays = info.TotalLoginDays;
                TotalCostDiamond = info.TotalCostDiamond;
                TotalMoney = info.TotalMoney;
                PowerRankVersion = info.PowerRankVersion;
                SumupDiamondVersion = info.SumupDiamondVersion;
                DiamondPlateVersion = info.DiamondPlateVersion;
				SevenDayLoginVersion = info.SevenDayLoginVersion;
			}

            //限时礼包
            var limitInfo = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<TimeLimitedGiftSaveData>("PrivilegeGift");
            if (limitInfo != null)
            {
                foreach (TimeLimitedGiftSaveData t in limitInfo)
                {
                    // Saved entries whose ID is not in the freshly built dictionary are dropped,
                    // for example a tier removed from the LocalData tables. Tiers with no saved
                    // entry keep their initial state.
                    if(AllTimeLimitedGiftDic.ContainsKey(t.ID))
                    {
                        AllTimeLimitedGiftDic[t.ID].RefreshSaveData(t);
                    }
                }
            }
            //累计登录
            var loginInfo = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>("TotalLogin");
            if (loginInfo != null)
            {
                foreach (EDActivitySaveData t in loginInfo)
                {
                    if (AllLoginInfo.ContainsKey(t.ID))
                    {
                        AllLoginInfo[t.ID].RefreshActivity(t);
                    }
                }
            }
            //累计消耗
            var consumeInfo = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>("TotalConsume");
            if (consumeInfo != null)
            {
                foreach (EDActivitySaveData t in consumeInfo)
                {
                    if (AllConsumeInfo.ContainsKey(t.ID))
                    {
                        AllConsumeInfo[t.ID].RefreshActivity(t);
                    }
                }
            }
            //累计购买
            var purchaseInfo = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>("TotalPurchase");
            if (purchaseInfo != null)
            {
                foreach (EDActivitySaveData t in purchaseInfo)
                {
                    if (AllPurchaseInfo.ContainsKey(t.ID))
                    {
                        AllPurchaseInfo[t.ID].RefreshActivity(t);
                    }
                }
            }

            //各种活动初始化
            SetLoginDaysValue(TotalLoginDays);
            SetTotalCostValue(TotalCostDiamond);
            SetTotalMoneyValue(TotalMoney);
        }

        /// <summary>
        /// 从服务器加载
        /// </summary>
        public void
            LoadFromServer(JsonData data)
        {
            // Reads the "timeLimitedGift" object from the server payload. Only a null value is
            // guarded here; the five sub-keys below are read without checks.
            JsonData timeLimitedData = data["timeLimitedGift"];
            if (timeLimitedData != null)
            {
                //普通
                CommonTimeLimitedSaveClass info = JsonHelper.Deserialize<CommonTimeLimitedSaveClass>(timeLimitedData["CommonTimeLimitedActivity"].ToString());
                PrivilegeGiftVersion = info.PrivilegeGiftVersion;
                LoginVersion = info.LoginVersion;
                MoneyVersion = info.MoneyVersion;
                CostDiamondVersion = info.CostDiamondVersion;
                PvpAccountVersion = info.PvpAccountVersion;
                TotalLoginDays = info.TotalLoginDays;
                TotalCostDiamond = info.TotalCostDiamond;
                TotalMoney = info.TotalMoney;
                PowerRankVersion = info.PowerRankVersion;
                SumupDiamondVersion = info.SumupDiamondVersion;
                DiamondPlateVersion = info.DiamondPlateVersion;
				SevenDayLoginVersion = info.SevenDayLoginVersion;

				//限时礼包
				var limitInfo = JsonHelper.JsonToClasses<TimeLimitedGiftSaveData>(timeLimitedData["PrivilegeGift"].ToString());
                if (limitInfo != null)
                {
                    foreach (TimeLimitedGiftSaveData t in limitInfo)
                    {
                        // As in Load, server entries with unknown IDs are ignored, and only
                        // existing entries are refreshed.
                        if (AllTimeLimitedGiftDic.ContainsKey(t.ID))
                        {
                            AllTimeLimitedGiftDic[t.ID].RefreshSaveData(t);
                        }
                    }
                }
                //累计登录
                var loginInfo = JsonHelper.JsonToClasses<EDActivitySaveData>(timeLimitedData["TotalLogin"].ToString());
                if (loginInfo != null)
                {
                    foreach (EDActivitySaveData t in loginInfo)
                    {
                        if (AllLoginInfo.ContainsKey(t.ID))
                        {
                            AllLoginInfo[t.ID].RefreshActivity(t);
                        }
                    }
                }
                //累计消耗
                var consumeInfo = JsonHelper.JsonToClasses<EDActivitySaveData>(timeLimitedData["TotalConsume"].ToString());
                if (consumeInfo != null)
                {
                    foreach (EDActivitySaveData t in consumeInfo)
                    {
                        if (AllConsumeInfo.ContainsKey(t.ID))
                        {
                            AllConsumeInfo[t.ID].RefreshActivity(t);
                        }
                    }
                }
                //累计购买
                var purchaseInfo = JsonHelper.JsonToClasses<EDActivitySaveData>(timeLimitedData["TotalPurchase"].ToString());
                if (purchaseInfo != null)
                {
                    foreach (EDActivitySaveData t in purchaseInfo)
                    {
                        if (AllPurchaseInfo.ContainsKey(t.ID))
                        {
                            AllPurchaseInfo[t.ID].RefreshActivity(t);
                        }
                    }
                }

                //各种活动初始化
                SetLoginDaysValue(TotalLoginDays);
                SetTotalCostValue(TotalCostDiamond);
                SetTotalMoneyValue(TotalMoney);
            }
        }



        #endregion


        /// <summary>
        /// The first row for an ID constructs the entry from that row. Each later row with the same
        /// ID only appends its reward. For example, rows (ID 3, gold) then (ID 3, gem) produce one
        /// entry for ID 3, and the gem reward is appended to its RewardList. Enum.Parse throws
        /// ArgumentException if RewardType is not a CommonRewardType name.
        /// </summary>
        private void AddDataToDic(TimeLimitedGiftData data, Dictionary<int, TimeLimitedGift> theDic)
        {
            if (theDic.ContainsKey(data.ID))
            {
                theDic[data.ID].RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
            }
            else
            {
                theDic.Add(data.ID, new TimeLimitedGift(data));
            }
        }

        /// <summary>
        /// Same merge rule as the gift overload, applied to login tiers built from EDActivityData
        /// rows.
        /// </summary>
        private void AddDataToDic(EDActivityData data, Dictionary<int, TimeLimitedLoginInfo> theDic)
        {
            if (theDic.ContainsKey(data.ID))
            {
                theDic[data.ID].RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
            }
            else
            {
                theDic.Add(data.ID, new TimeLimitedLoginInfo(data));
            }
        }
        /// <summary>
        /// Same merge rule, producing consume tiers.
        /// </summary>
        private void AddDataToDic(EDActivityData data, Dictionary<int, TimeLimitedConsumeInfo> theDic)
        {
            if (theDic.ContainsKey(data.ID))
            {
                theDic[data.ID].RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
            }
            else
            {
                theDic.Add(data.ID, new TimeLimitedConsumeInfo(data));
            }
        }
        /// <summary>
        /// Same merge rule, producing purchase tiers.
        /// </summary>
        private void AddDataToDic(EDActivityData data, Dictionary<int, TimeLimitedPurchaseInfo> theDic)
        {
            if (theDic.ContainsKey(data.ID))
            {
                theDic[data.ID].RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
            }
            else
            {
                theDic.Add(data.ID, new TimeLimitedPurchaseInfo(data));
            }
        }
    }


    /// <summary>
    /// A raw weighted reward row. RewardType is a CommonRewardType name that is parsed when a
    /// PlateRewardInfo is built.
    /// </summary>
    public class PlateRewardData
    {
        public int Id;
        public int Weight;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }

    /// <summary>
    /// Sets Id and Weight on the RandomObject base and resolves the reward through
    /// RewardHelper.GetCommonReward.
    /// </summary>
    public class PlateRewardInfo:RandomObject
    {
        public CommonRewardData Reward;

        /// <summary>
        /// The parameterless constructor leaves Reward null and Id and Weight at their defaults.
        /// </summary>
        public PlateRewardInfo()
        {

        }

        public PlateRewardInfo(PlateRewardData data)
        {
            Id = data.Id;
            Weight = data.Weight;
            Reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
        }

        /// <summary>
        /// Same mapping as the PlateRewardData constructor, taking a PrivilegeDiamondData row
        /// instead. An unknown RewardType name throws here as well.
        /// </summary>
        public PlateRewardInfo(PrivilegeDiamondData data)
        {
            Id = data.Id;
            Weight = data.Weight;
            Reward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum);
        }

        /// <summary>
        /// 这个奖励区间的最小范围
        /// </summary>
        public int min
        {
            get
            {
                // The window is 40 wide, centred on 60*(Id-1). Id 1 gives -20 to 20, Id 2 gives 40
                // to 80, and Id 3 gives 100 to 140. Neighbouring windows leave a 20-wide gap
                // between them.
                return (60 * (Id - 1) - 20);
            }
        }
        /// <summary>
        /// 这个奖励区间的最大范围
        /// </summary>
        public int max
        {
            get
            {
                // Pairs with min. Id 2 gives 60+20=80, and an Id of 0 gives a negative window of
                // -80 to -40.
                return (60 * (Id - 1) + 20);
            }
        }

    }


    public class PlateRewardSaveData
    {
        /// <summary>
        /// Plain int fields, unlike the ObscuredInt counters in TimeLimitedGiftManager.
        /// </summary>
        public int TurnPlateAvailableTimes;
        public int TurnPlateTimes;
        public int BossKillTimes;
    }
}

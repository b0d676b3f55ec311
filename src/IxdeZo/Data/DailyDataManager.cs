/*
 * Tracks per-hero daily allowances and purchase counters, holding each value in an ObscuredInt and
 * persisting the full set both locally and to the server. InitLocalData seeds the fields from the
 * base daily configuration, then Load or LoadServerData overwrite them with saved values.
 * ResetDailyData runs when the account's time event or a server message reports that a refresh is
 * needed. Setters save on every change, while the bulk loaders and resetters write backing fields
 * directly. PurchaseTimes and IsRefreshTimeAvailable compare each "_Num" counter against the
 * privilege allowance and charge diamonds or consumable items through shared helpers.
 */
using System.Collections;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;
using FensaVel;

namespace IxdeZo.Data
{
	/// <summary>
	/// Singleton holding all daily counters; every public mutation goes through property setters
	/// that call Save, so the local save and the server copy stay in step with memory.
	/// </summary>
	[Hotfix(HotfixFlag.Stateless)]
	[LuaCallCSharp(GenFlag.No)]
	public class DailyDataManager : Singleton<DailyDataManager>
	{
        /// <summary>
        /// Base daily allowances, taken from the first LocalData entry in InitLocalData;
        /// ResetDailyData and InitNewHeroData read it, so InitLocalData must run before either of
        /// them.
        /// </summary>
        public DailyCommonData DailyCommonData;

		/// <summary>
		/// Fetched from PrivilegeManager on every access, so each derived "Left" value follows the
		/// current privilege level without any caching here.
		/// </summary>
		public PrivilegeDataInfo PrivilegeData
		{
			get
			{
                return Singleton<PrivilegeManager>.Instance.Privilege;
            }
		}

        //好友仙豆剩余收送时间
        public ObscuredInt LeftFriCoinReceiveTime;
        /// <summary>
        /// These two have no setter logic and are not in the save record; they are only filled from
        /// the server's time event in LoadResetData.
        /// </summary>
        public ObscuredInt LeftFriCoinSendTime;

        //每日扫荡剩余可用时间
        private ObscuredInt leftStageRushTime;
        /// <summary>
        /// Assigning this property, including with ++, triggers a full Save; code that changes many
        /// fields at once writes the backing field and calls Save once instead.
        /// </summary>
        public ObscuredInt LeftStageRushTime
        {
            get
            {
                return leftStageRushTime;
            }
            set
            {
                leftStageRushTime = value;
                Save();
            }
        }
        //每日地牢扫荡剩余可用时间
        private ObscuredInt leftDungeonStageRushTime;
        public ObscuredInt LeftDungeonStageRushTime
        {
            get
            {
                return leftDungeonStageRushTime;
            }
            set
            {
                leftDungeonStageRushTime = value;
                Save();
            }
        }

        //竞技场剩余挑战次数
        private ObscuredInt leftPvpRushTime;
        public ObscuredInt LeftPvpRushTime
        {
            get
            {
                return leftPvpRushTime;
            }
            set
            {
                leftPvpRushTime = value;
                Save();
            }
        }

		private ObscuredInt stageRushBuyTime_num;
        /// <summary>
        /// Purchase counters start at 1, not 0, so the value is the index of the next purchase; it
        /// is also the key used to look up that purchase's price tier.
        /// </summary>
        public ObscuredInt StageRushBuyTime_Num
        {
            get
            {
                return stageRushBuyTime_num;
            }
            set
            {
                stageRushBuyTime_num = value;
                Save();
            }
        }

		//剩余每日可购买次数
		public ObscuredInt LeftStageRushBuyTime
		{
			// Remaining buys equal allowance minus counter plus one; with an allowance of 5 the
			// counter starts at 1 giving 5, and after five purchases it is 6 giving 0, which the
			// purchase code treats as used up.
			get { return (ObscuredInt)(PrivilegeData.StageRushBuyTime - (int)StageRushBuyTime_Num + 1); }
		}

		private ObscuredInt dungeonStageRushBuyTime_num;
        public ObscuredInt DungeonStageRushBuyTime_Num
        {
            get
            {
                return dungeonStageRushBuyTime_num;
            }
            set
            {
                dungeonStageRushBuyTime_num = value;
                Save();
            }
        }


		public ObscuredInt LeftDungeonStageRushBuyTime
		{
			// Same allowance-minus-counter-plus-one scheme as the stage version, driven by the
			// dungeon purchase counter.
			get { return (ObscuredInt)(PrivilegeData.DungeonStageRushBuyTime - (int)DungeonStageRushBuyTime_Num + 1); }
		}

		private ObscuredInt pvpBuyTimes_Num;
        public ObscuredInt PvpBuyTimes_Num
        {
            get
            {
                return pvpBuyTimes_Num;
            }
            set
            {
                pvpBuyTimes_Num = value;
                Save();
            }
        }

		public ObscuredInt LeftPvpBuyTime
		{
			// Checked inside the PvP purchase callback before diamonds are charged.
			get { return (ObscuredInt)(PrivilegeData.PvpBuyTime - (int)PvpBuyTimes_Num + 1); }
		}

		private ObscuredInt blackStoreTimes_Num;
        public ObscuredInt BlackStoreTimes_Num
        {
            get
            {
                return blackStoreTimes_Num;
            }
            set
            {
                blackStoreTimes_Num = value;
                Save();
            }
        }


		public ObscuredInt LeftBlackStoreTime
		{
			// This class never advances BlackStoreTimes_Num; IsRefreshTimeAvailable only reads it,
			// so the caller that performs the refresh must increment the counter.
			get { return (ObscuredInt)(PrivilegeData.BlackStoreRefreshTime - (int)BlackStoreTimes_Num + 1); }
		}

		private ObscuredInt buildTime_num;
        public ObscuredInt BuildTime_Num
        {
            get
            {
                return buildTime_num;
            }
            set
            {
                buildTime_num = value;
                Save();
            }
        }
		public ObscuredInt LeftBuildTime
		{
			// Read by IsRefreshTimeAvailable for the Build type; BuildTime_Num is also the key for
			// its price tier.
			get { return (ObscuredInt)(PrivilegeData.BuildTime - (int)BuildTime_Num + 1); }
		}

		private ObscuredInt fastFight_num;
        public ObscuredInt FastFightTime_Num
        {
            get
            {
                return fastFight_num;
            }
            set
            {
                fastFight_num = value;
                Save();
            }
        }


		public ObscuredInt LeftFastFightTime
		{
			// A value of 0 or below makes IsRefreshTimeAvailable report the uses as spent without
			// checking the cost.
			get { return (ObscuredInt)(PrivilegeData.FastFightTime - (int)FastFightTime_Num + 1); }
		}

		private ObscuredInt purchaseGoldTime_num;
        public ObscuredInt PurchaseGoldTime_Num
        {
            get
            {
                return purchaseGoldTime_num;
            }
            set
            {
                purchaseGoldTime_num = value;
                Save();
            }
        }
		public ObscuredInt LeftPurchaseGoldTime
		{
			// Same +1 offset as the other counters, so a freshly reset day yields exactly the
			// privilege's PurchaseGoldTime.
			get { return (ObscuredInt)(PrivilegeData.PurchaseGoldTime - (int)PurchaseGoldTime_Num + 1); }
		}

		private ObscuredInt refreshPetTime_num;
        /// <summary>
        /// This counter has no derived remaining value here; it is only saved, loaded and reset to
        /// 1.
        /// </summary>
        public ObscuredInt RefreshPetTime_num
        {
            get
            {
                return refreshPetTime_num;
            }
            set
            {
                refreshPetTime_num = value;
                Save();
            }
        }

		private ObscuredInt petDrawingOnceTimes;
        public ObscuredInt PetDrawingOnceTimes
        {
            get
            {
                return petDrawingOnceTimes;
            }
            set
            {
                petDrawingOnceTimes = value;
                Save();
            }
        }

        private ObscuredInt guildTaskRefreshTimes;
        /// <summary>
        /// Saved, loaded and reset alongside the other counters; nothing in this class compares it
        /// to a limit.
        /// </summary>
        public ObscuredInt GuildTaskRefreshTimes
        {
            get
            {
                return guildTaskRefreshTimes;
            }
            set
            {
                guildTaskRefreshTimes = value;
                Save();
            }
        }


		public ObscuredInt LeftGuildStoreRefresh
		{
			// Uses the GuildStoreRefreshTime counter declared below, with the same +1 offset as
			// the other remaining-count properties.
			get { return (ObscuredInt)(PrivilegeData.GuildStoreRefreshTime - (int)GuildStoreRefreshTime + 1); }
		}

        private ObscuredInt guildStoreRefreshTime;
		public ObscuredInt GuildStoreRefreshTime 
        { 
            get
            {
                return guildStoreRefreshTime;
            }
            set
            {
                guildStoreRefreshTime = value;
                Save();
            }
        }


		/// <summary>
		/// Writes backing fields only, so no Save happens during initialisation; saved values are
		/// expected to be applied afterwards by Load or LoadServerData.
		/// </summary>
		public override void InitLocalData()
		{
			DailyCommonData = MonoSingleton<LocalData>.Instance.DailyCommonData[0];

            leftStageRushTime = (ObscuredInt)DailyCommonData.LeftStageRushTime;
            leftDungeonStageRushTime = (ObscuredInt)DailyCommonData.LeftDungeonStageRushTime;
            leftPvpRushTime = (ObscuredInt)DailyCommonData.PvpTime;

            // Each counter set to 1 makes every derived remaining count equal its full privilege
            // allowance.
            stageRushBuyTime_num = (ObscuredInt)1;
            dungeonStageRushBuyTime_num = (ObscuredInt)1;
            pvpBuyTimes_Num = (ObscuredInt)1;
            blackStoreTimes_Num = (ObscuredInt)1;
            buildTime_num = (ObscuredInt)1;
            fastFight_num = (ObscuredInt)1;
            purchaseGoldTime_num = (ObscuredInt)1;
            refreshPetTime_num = (ObscuredInt)1;
            petDrawingOnceTimes = (ObscuredInt)1;
            guildTaskRefreshTimes = (ObscuredInt)1;
            guildStoreRefreshTime = (ObscuredInt)1;
		}

		/// <summary>
		/// Daily refresh that restores the three attempt pools to their base amounts without taking
		/// away a surplus, and sets every purchase counter back to 1.
		/// </summary>
		public void ResetDailyData()
		{
            // Only tops the pool up: with a base of 10, a current value of 3 becomes 10, while a
            // current value of 15 (from purchases) is kept at 15.
            leftStageRushTime = (int)LeftStageRushTime <= DailyCommonData.LeftStageRushTime
                                ? (ObscuredInt)DailyCommonData.LeftStageRushTime : LeftStageRushTime;

            // When the dungeon double event is active the refill is twice the base, but the
            // comparison still uses the single base; with base 5 and current 4 the result is 10,
            // and with current 7 it stays 7.
            var leftDungeonRush = Singleton<EDActivityManager>.Instance.IsDungeonRewardDouble ? (ObscuredInt)(DailyCommonData.LeftDungeonStageRushTime * 2) : (ObscuredInt)DailyCommonData.LeftDungeonStageRushTime;
            leftDungeonStageRushTime = (int)LeftDungeonStageRushTime <= DailyCommonData.LeftDungeonStageRushTime
                ? leftDungeonRush : LeftDungeonStageRushTime;

            stageRushBuyTime_num = (ObscuredInt)1;
            dungeonStageRushBuyTime_num = (ObscuredInt)1;

            // PvP follows the same rule, refilling to double the base during its double event only
            // when the current count is at or below the plain base.
            var leftPvpRush = Singleton<EDActivityManager>.Instance.IsPvpRewardDouble ? (ObscuredInt)(DailyCommonData.PvpTime * 2) : (ObscuredInt)DailyCommonData.PvpTime;
            leftPvpRushTime = (int)LeftPvpRushTime <= DailyCommonData.PvpTime
                ? leftPvpRush : LeftPvpRushTime;

            pvpBuyTimes_Num = (ObscuredInt)1;
            blackStoreTimes_Num = (ObscuredInt)1;

            buildTime_num = (ObscuredInt)1;
            fastFight_num = (ObscuredInt)1;
            purchaseGoldTime_num = (ObscuredInt)1;

            refreshPetTime_num = (ObscuredInt)1;
            petDrawingOnceTimes = (ObscuredInt)1;

            guildTaskRefreshTimes = (ObscuredInt)1;
            guildStoreRefreshTime = (ObscuredInt)1;

			// One Save after all backing fields change, instead of one per field as the setters
			// would cause.
			Save();
		}

		/// <summary>
		/// Sets a new hero's values from the already loaded base data and restarts every counter at
		/// 1; it writes no save itself.
		/// </summary>
		public override void InitNewHeroData()
		{
            leftStageRushTime = (ObscuredInt)DailyCommonData.LeftStageRushTime;
            leftDungeonStageRushTime = (ObscuredInt)DailyCommonData.LeftDungeonStageRushTime;
            leftPvpRushTime = (ObscuredInt)DailyCommonData.PvpTime;

            stageRushBuyTime_num = (ObscuredInt)1;
            dungeonStageRushBuyTime_num = (ObscuredInt)1;
            pvpBuyTimes_Num = (ObscuredInt)1;
            blackStoreTimes_Num = (ObscuredInt)1;

            buildTime_num = (ObscuredInt)1;
            fastFight_num = (ObscuredInt)1;
            purchaseGoldTime_num = (ObscuredInt)1;

            refreshPetTime_num = (ObscuredInt)1;
            petDrawingOnceTimes = (ObscuredInt)1;
            guildTaskRefreshTimes = (ObscuredInt)1;

            guildStoreRefreshTime = (ObscuredInt)1;
		}

		/// <summary>
		/// Both handlers can reach ResetDailyData, one through the time event's refresh flag and
		/// one through a named server message.
		/// </summary>
		public override void InitEventListener()
		{
			Singleton<AccountManager>.Instance.TimeRelateEvent += LoadResetData;
			MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
		}

		/// <summary>
		/// Builds a fresh save record from the current values; the derived remaining-purchase
		/// properties are not stored because they are recomputed from counters and privilege.
		/// </summary>
		public void Save()
		{
			DailyCommonSaveData save = new DailyCommonSaveData();
			save.LeftStageRushTime = (int)LeftStageRushTime;
			save.LeftDungeonStageRushTime = (int)LeftDungeonStageRushTime;
			save.StageRushBuyTime_Num = (int)StageRushBuyTime_Num;
			save.DungeonStageRushBuyTime_Num = (int)DungeonStageRushBuyTime_Num;
			save.LeftPvpRushTime = (int)LeftPvpRushTime;
			save.PvpBuyTimes_Num = (int)PvpBuyTimes_Num;
			save.BlackStoreTimes_Num = (int)BlackStoreTimes_Num;
			save.BuildTime_Num = (int)BuildTime_Num;
			save.FastFightTime_Num = (int)FastFightTime_Num;
			save.PurchaseGoldTime_Num = (int)PurchaseGoldTime_Num;
			save.RefreshPetTime_num = (int)RefreshPetTime_num;
            save.PetDrawingOnceTimes = (int)PetDrawingOnceTimes;
		    save.GuildTaskRefreshTimes = (int)guildTaskRefreshTimes;
		    save.GuildStoreRefreshTime = (int)guildStoreRefreshTime;

			// Stored per hero under the "DailyResetData" key, the same key Load reads back.
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("DailyResetData", save);

			// The same record is also sent to the server, so every setter change causes a local
			// write and a server save call.
			Singleton<ServerDataManager>.Instance.SaveDailyResetData(save);
		}

		/// <summary>
		/// Restores fields from the local hero save; backing fields are used so loading does not
		/// trigger Save again.
		/// </summary>
		public void Load()
		{
			var save = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<DailyCommonSaveData>("DailyResetData");

			// With no local save the values from InitLocalData or InitNewHeroData stay in place.
			if (save != null)
			{
                leftStageRushTime = (ObscuredInt)save.LeftStageRushTime;
                leftDungeonStageRushTime = (ObscuredInt)save.LeftDungeonStageRushTime;
                stageRushBuyTime_num = (ObscuredInt)save.StageRushBuyTime_Num;
                dungeonStageRushBuyTime_num = (ObscuredInt)save.DungeonStageRushBuyTime_Num;
                leftPvpRushTime = (ObscuredInt)save.LeftPvpRushTime;
                pvpBuyTimes_Num = (ObscuredInt)save.PvpBuyTimes_Num;
                blackStoreTimes_Num = (ObscuredInt)save.BlackStoreTimes_Num;
                buildTime_num = (ObscuredInt)save.BuildTime_Num;
                fastFight_num = (ObscuredInt)save.FastFightTime_Num;
				purchaseGoldTime_num = (ObscuredInt)save.PurchaseGoldTime_Num;

                refreshPetTime_num = (ObscuredInt)save.RefreshPetTime_num;
                petDrawingOnceTimes = (ObscuredInt)save.PetDrawingOnceTimes;
                guildTaskRefreshTimes = (ObscuredInt)save.GuildTaskRefreshTimes;

                guildStoreRefreshTime = (ObscuredInt)save.GuildStoreRefreshTime;
			}
		}

		/// <summary>
		/// Applies the server copy of the daily record: it reads the "dailyResetData" object, takes
		/// its "DailyResetData" entry as JSON text and deserialises it into the same record type
		/// that Save produces.
		/// </summary>
		public void LoadServerData(JsonData data)
		{
			var dailyResetData = data["dailyResetData"];
			// The key check goes through JsonData's IDictionary view so that a missing entry
			// yields null and the early return below, instead of a direct index.
			var saveStr = ((IDictionary)dailyResetData).Contains("DailyResetData") ? dailyResetData["DailyResetData"] : null;

			if( saveStr == null )
			{
				return;
			}

			// The entry is converted back to a string before deserialising, since the helper takes
			// JSON text.
			var save = JsonHelper.Deserialize<DailyCommonSaveData>(saveStr.ToString());

			if (save != null)
			{
                leftStageRushTime = (ObscuredInt)save.LeftStageRushTime;
                leftDungeonStageRushTime = (ObscuredInt)save.LeftDungeonStageRushTime;
                stageRushBuyTime_num = (ObscuredInt)save.StageRushBuyTime_Num;
                dungeonStageRushBuyTime_num = (ObscuredInt)save.DungeonStageRushBuyTime_Num;
                leftPvpRushTime = (ObscuredInt)save.LeftPvpRushTime;
                pvpBuyTimes_Num = (ObscuredInt)save.PvpBuyTimes_Num;
                blackStoreTimes_Num = (ObscuredInt)save.BlackStoreTimes_Num;
                buildTime_num = (ObscuredInt)save.BuildTime_Num;
                fastFight_num = (ObscuredInt)save.FastFightTime_Num;
                purchaseGoldTime_num = (ObscuredInt)save.PurchaseGoldTime_Num;

                refreshPetTime_num = (ObscuredInt)save.RefreshPetTime_num;
                petDrawingOnceTimes = (ObscuredInt)save.PetDrawingOnceTimes;

                guildTaskRefreshTimes = (ObscuredInt)save.GuildTaskRefreshTimes;
                guildStoreRefreshTime = (ObscuredInt)save.GuildStoreRefreshTime;
			}
		}

		/// <summary>
		/// Handler for the account's time event: it stores the friend coin counts and runs the
		/// daily reset only when the server marks common data as needing a refresh.
		/// </summary>
		void LoadResetData(JsonData data)
		{
            // int.Parse throws if either field is not a plain integer, which stops the handler
            // before the refresh flag is read.
            LeftFriCoinReceiveTime = (ObscuredInt)int.Parse(data["FCReceiveTime"].ToString());
            LeftFriCoinSendTime = (ObscuredInt)int.Parse(data["FCSendTime"].ToString());

			bool refresh =(bool)(data["needRefreshCommonData"]);
			if (refresh)
			{
				ResetDailyData();
			}
		}

        /// <summary>
        /// Any server message with this exact event name forces the daily reset; the payload is
        /// ignored.
        /// </summary>
        void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "needRefreshCommonData")
            {
                ResetDailyData();
            }
        }

		/// <summary>
		/// Shows a purchase dialog for extra dungeon, stage or PvP attempts; after each successful
		/// buy the method calls itself so the dialog reopens with the updated counter, remaining
		/// buys and next price.
		/// </summary>
		public void PurchaseTimes(PurchaseTimesType type)
		{
			// Stays 0 for the types that have no branch body below.
			int price = 0;

			switch (type)
			{
			case PurchaseTimesType.Dungeon:
				// The price tier is looked up by the next purchase index, so with counter 2 the
				// price is the table entry at key 2.
				if (Singleton<CommonData>.Instance.DungeonTimesPriceDic.ContainsKey((int)(DungeonStageRushBuyTime_Num)))
				{
					price = Singleton<CommonData>.Instance.DungeonTimesPriceDic[(int)(DungeonStageRushBuyTime_Num)];
				}
				else
				{
					// Past the table's end, the entry whose key equals the table's size is used,
					// which is the last tier when keys run from 1 upward; for example, with tiers
					// 1 to 4 the fifth and later buys cost the price at key 4.
					price = Singleton<CommonData>.Instance.DungeonTimesPriceDic[Singleton<CommonData>.Instance.DungeonTimesPriceDic.Keys.Count];
				}

				// Shows the purchase number, the buys left and the price; the callback below runs
				// when the player confirms.
				MessageHelper.ShowPurchaseTimesMessage(type, (int)DungeonStageRushBuyTime_Num, (int)LeftDungeonStageRushBuyTime, price, () =>
                    {
                        // A held item with key 21 is spent first, granting one attempt without
                        // charging diamonds or advancing the purchase counter.
                        if (User.Me.CurHero.ItemInfoList[Singleton<ItemManager>.Instance.AllItemDic[21]] > 0)
                        {
                            User.Me.CurHero.RemoveItem(Singleton<ItemManager>.Instance.AllItemDic[21], 1);
                            LeftDungeonStageRushTime++;
                            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "purchaseTimeSuccess");
                            // Re-entering reopens the dialog with the new counter and the price
                            // recomputed from it.
                            PurchaseTimes(type);
                            MessageHelper.ShowShortMessage("购买成功！");
                        }
					    else if (LeftDungeonStageRushBuyTime <= 0)
					    {
                            // Reached only when no such item is held and the daily buys are spent.
                            MessageHelper.ShowTimesUsedUpMessage(type);
					    }
                        else if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, price, "购买每日地牢挑战次数"))
                        {
                            // Counter is advanced before the attempt is added, and each setter
                            // saves, so a confirmed buy persists two saves.
                            DungeonStageRushBuyTime_Num++;
                            LeftDungeonStageRushTime++;
                            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "purchaseTimeSuccess");
                            PurchaseTimes(type);
                            MessageHelper.ShowShortMessage("购买成功！");
                        }
                    });

					break;
				case PurchaseTimesType.Stage:
					if (Singleton<CommonData>.Instance.StageTimesPriceDic.ContainsKey((int)(StageRushBuyTime_Num)))
					{
						price = Singleton<CommonData>.Instance.StageTimesPriceDic[(int)(StageRushBuyTime_Num)];
					}
					else
					{
						price = Singleton<CommonData>.Instance.StageTimesPriceDic[Singleton<CommonData>.Instance.StageTimesPriceDic.Keys.Count];
					}

					MessageHelper.ShowPurchaseTimesMessage(type, (int)StageRushBuyTime_Num, (int)LeftStageRushBuyTime, price, () =>
                    {
                        // Stage attempts follow the same order as the dungeon ones, using the item
                        // keyed 20 before diamonds.
                        if (User.Me.CurHero.ItemInfoList[Singleton<ItemManager>.Instance.AllItemDic[20]] > 0)
                        {
                            User.Me.CurHero.RemoveItem(Singleton<ItemManager>.Instance.AllItemDic[20], 1);
                            LeftStageRushTime++;
                            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "purchaseTimeSuccess");
                            PurchaseTimes(type);
                            MessageHelper.ShowShortMessage("购买成功！");
                        }
					    else if (LeftStageRushBuyTime <= 0)
					    {
                            MessageHelper.ShowTimesUsedUpMessage(type);
					    }
                        else if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, price, "购买每日扫荡次数"))
                        {
                            // Advancing the counter moves the next lookup to the next price tier
                            // and lowers LeftStageRushBuyTime by one.
                            StageRushBuyTime_Num++;
                            LeftStageRushTime++;
                            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "purchaseTimeSuccess");
                            PurchaseTimes(type);
                            MessageHelper.ShowShortMessage("购买成功！");
                        }
                    });
					break;
				
				case PurchaseTimesType.Pvp:
					if (Singleton<CommonData>.Instance.PvpTimesPriceDic.ContainsKey((int)(PvpBuyTimes_Num)))
					{
						price = Singleton<CommonData>.Instance.PvpTimesPriceDic[(int)(PvpBuyTimes_Num)];
					}
					else
					{
						price = Singleton<CommonData>.Instance.PvpTimesPriceDic[Singleton<CommonData>.Instance.PvpTimesPriceDic.Keys.Count];
					}

					MessageHelper.ShowPurchaseTimesMessage(type, (int)PvpBuyTimes_Num, (int)LeftPvpBuyTime, price, () =>
                    {
					    // PvP has no item path; only the remaining buy count and the diamond cost
					    // are checked.
					    if (LeftPvpBuyTime <= 0)
					    {
                            MessageHelper.ShowTimesUsedUpMessage(type);
					    }
                        else if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, price, "购买每日竞技场挑战次数"))
                        {
                            PvpBuyTimes_Num++;
                            // One paid purchase adds exactly one arena attempt.
                            LeftPvpRushTime++;
                            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "purchaseTimeSuccess");
                            PurchaseTimes(type);
                            MessageHelper.ShowShortMessage("购买成功！");
                        }
                    });
					break;
				
				case PurchaseTimesType.BlackStore:
					break;
				
				case PurchaseTimesType.Build:
					break;

				case PurchaseTimesType.FastFight:
					break;

				case PurchaseTimesType.PurchaseGold:
					break;

			}
		}

		//检查刷新某件事情的次数和钻石
		public bool IsRefreshTimeAvailable(PurchaseTimesType type)
		{
			// Checks one refresh or purchase of the given kind: it shows the used-up message and
			// returns false when none remain, otherwise returns the cost check; no counter is
			// changed here.
			switch (type)
			{
			case PurchaseTimesType.BlackStore:
				if (LeftBlackStoreTime <= 0)
				{
					MessageHelper.ShowTimesUsedUpMessage(type);
					return false;
				}
				// The diamond price comes from the type's price table keyed by the current counter
				// through CommonData.GetTimesDiamondPrice.
				return RewardHelper.IsCostAvailable(UsedItemType.Diamond, Singleton<CommonData>.Instance.GetTimesDiamondPrice(
						Singleton<CommonData>.Instance.BlackStoreTimesPriceDic, BlackStoreTimes_Num), "刷新黑店");
			case PurchaseTimesType.GuildStore:
			    if (LeftGuildStoreRefresh <= 0)
			    {
			        MessageHelper.ShowTimesUsedUpMessage(type);
			        return false;
			    }
                // Guild store refreshes take their price from GuildStoreManager instead of a
                // counter-keyed table, though the remaining count still comes from
                // GuildStoreRefreshTime.
                return RewardHelper.IsCostAvailable(UsedItemType.Diamond, 
                    Singleton<GuildStoreManager>.Instance.GuildRefreshPrice, "刷新公会商店");
				
            case PurchaseTimesType.FastFight:
				if( LeftFastFightTime <= 0 )
				{
					MessageHelper.ShowTimesUsedUpMessage(type);
					return false;
				}

                return RewardHelper.IsCostAvailable(UsedItemType.Diamond, Singleton<CommonData>.Instance.GetTimesDiamondPrice(
						Singleton<CommonData>.Instance.FastFightTimesPriceDic, FastFightTime_Num), "快速战斗");

            case PurchaseTimesType.Build:
 				if( LeftBuildTime <= 0 )
				{
					MessageHelper.ShowTimesUsedUpMessage(type);
					return false;
				}

                return RewardHelper.IsCostAvailable(UsedItemType.Diamond, Singleton<CommonData>.Instance.GetTimesDiamondPrice(
						Singleton<CommonData>.Instance.BuildTimesPriceDic, BuildTime_Num), "刷新打造装备");

            case PurchaseTimesType.PurchaseGold:
 				if( LeftPurchaseGoldTime <= 0 )
				{
					MessageHelper.ShowTimesUsedUpMessage(type);
					return false;
				}

                return RewardHelper.IsCostAvailable(UsedItemType.Diamond, Singleton<CommonData>.Instance.GetTimesDiamondPrice(
						Singleton<CommonData>.Instance.GoldPurchaseTimesPriceDic, PurchaseGoldTime_Num), "购买金币");
			}

			// Any type without a case here, such as Stage, Dungeon or Pvp, is reported as
			// unavailable.
			return false;
		}

		}
}

/*
 * Counts player actions such as melting, refining, building equipment, fast fights, duels and gold
 * purchases, and keeps high-water marks for stage and fight power. It subscribes to the user and
 * stage event managers and dispatches each event by key to a property setter. Each setter persists
 * through Save, which writes the snapshot locally and to the server, and several setters also
 * raise their own value-change event. Load and LoadServerSaveData restore the snapshot into
 * backing fields without saving, and ResetWhenUpgradeOrRevive clears the per-life counters.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using FensaVel;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// 游戏数值的统计
    /// 1.商人出售装备次数
    /// 2.快速战斗次数
    /// 3.决斗次数
    /// 4.精炼/一键精炼次数
    /// 5.制造装备次数
    /// 6.购买金币次数
    /// </summary>
	[Hotfix]
	[LuaCallCSharp]
	public class GameStatisticsData : Singleton<GameStatisticsData>, IValueChangeEventListener
	{
		//出售装备次数
		private ObscuredInt melEquipNum = 0;

		public ObscuredInt MeltEquipNum
		{
			get { return melEquipNum; }
			set
			{
				melEquipNum = value;
				// Reports 0 as the old value and uses the key TotalMeltNum, which the handler
				// below does not act on, so this change is not counted again even if it reaches
				// the handler.
				UserDataEventManager.Instance.OnValueChange(0, melEquipNum, "TotalMeltNum");
                Save();
			}
		}

		//快速战斗次数
		private ObscuredInt fastFightNum = 0;
        /// <summary>
        /// Has a private setter without Save. ResetWhenUpgradeOrRevive leaves it untouched, so it
        /// keeps counting across resets while FastFightNum returns to 0.
        /// </summary>
        public ObscuredInt TotalFastFightNum { get; private set; }
        public ObscuredInt FastFightNum
        {
            get { return fastFightNum; }
            set
            {
                fastFightNum = value;
                UserDataEventManager.Instance.OnValueChange(0, fastFightNum, "FastFightNum");
                Save();
            }
        }

		//决斗次数
		private ObscuredInt duelNum = 0;
        public ObscuredInt DuelNum
		{
			get { return duelNum; }
			set
			{
				duelNum = value;
                UserDataEventManager.Instance.OnValueChange(0, duelNum, "DuelNum");
                Save();
			}
		}

		//精炼次数
		private ObscuredInt refineNum = 0;
        public ObscuredInt RefineNum
		{
			get { return refineNum; }
			set
			{
				refineNum = value;
                UserDataEventManager.Instance.OnValueChange(0, refineNum, "RefineNum");
                Save();
			}
		}

        //制造装备的次数
        private ObscuredInt buildEquipNum = 0;
        public ObscuredInt BuildEquipNum
        {
            get { return buildEquipNum; }
            set
            {
                buildEquipNum = value;
                UserDataEventManager.Instance.OnValueChange(0, buildEquipNum, "BuildEquipNum");
                Save();
            }
        }

        //购买金币次数
        private ObscuredInt purchaseGoldNum = 0;
        /// <summary>
        /// Unlike most counters, this one raises no event and survives ResetWhenUpgradeOrRevive.
        /// </summary>
        public ObscuredInt PurchaseGoldNum
        {
            get { return purchaseGoldNum; }
            set
            {
                purchaseGoldNum = value;
                Save();
            }
        }

        //玩家历史到达的最高图数
        private ObscuredInt maxStage;
        /// <summary>
        /// Raised only by the SetCurMaxStage handler; InitNewHeroData starts it at 1 rather than 0.
        /// </summary>
        public ObscuredInt MaxStage
        {
            get { return maxStage; }
            set
            {
                maxStage = value;
                Save();
            }
        }

        //玩家历史到达的最高战力
        private ObscuredInt maxFight = 0;
        public ObscuredInt MaxFight
        {
            get { return maxFight; }
            set
            {
                maxFight = value;
                Save();
            }
        }

        // 玩家打不过BOSS的次数
        private ObscuredInt killBossFailTimes = 0;
        public ObscuredInt KillBossFailTimes
        {
            get { return killBossFailTimes; }
            set
            {
                killBossFailTimes = value;
                Save();
            }
        }



        //新建角色时初始化数据
        public override void InitNewHeroData()
        {
            // Writes the backing fields and FastFightState without calling Save, so the stored
            // snapshot keeps the old values until a setter or Save runs.
            melEquipNum = 0;
            fastFightNum = 0;
            duelNum = 0;
            refineNum = 0;
            buildEquipNum = 0;
            purchaseGoldNum = 0;
            TotalFastFightNum = 0;
            maxStage = 1;
            killBossFailTimes = 0;
            maxFight = 0;

            FastFightState = 0;
        }

		#region 监听关注的数据

		/// <summary>
		/// 注册监听
		/// </summary>
		/// <param name="valueChangeEvent"></param>
		public void Register(IValueChangeEvent valueChangeEvent)
		{
			// Each call adds another subscription, so registering twice on one source makes every
			// event count twice; UnRegister removes one subscription.
			valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
		}

		/// <summary>
		/// 取消监听
		/// </summary>
		/// <param name="valueChangeEvent"></param>
		public void UnRegister(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
		}

		/// <summary>
		/// 处理监听数据的改变事件
		/// </summary>
		public void UIResponceOnValueChange(object oldValue, object newValue, string key)
		{
			// Keys are matched by exact string, and unknown keys are ignored. A compound
			// assignment such as MeltEquipNum += n calls the getter and then the setter, so each
			// matched event saves. newValue is unboxed with an int cast, which throws
			// InvalidCastException if the sender passed another type.
			if (key == "Melt_EquipNum")
			{
				MeltEquipNum += (int)newValue;
			}
			else if (key == "OneKeyRefine" || key == "Refine")
			{
				// Refine and OneKeyRefine each count as one refine whatever newValue holds, while
				// QuickRefine adds the number it reports.
				RefineNum += 1;
			}
            else if(key == "QuickRefine")
            {
                int addValue = (int)newValue;
                RefineNum += addValue; 
            }
            else if (key == "BuildAEquip")
            {
                BuildEquipNum += 1;
            }
            else if (key == "FastFight")
            {
                FastFightNum++;
                TotalFastFightNum++;
            }
            else if (key == "buyGoldOnce")
            {
                PurchaseGoldNum++;
            }
            else if(key == "buyGoldFive")
            {
                PurchaseGoldNum += 5;
            }
            else if (key == "endPvp")
            {
                DuelNum += 1;
            }
            else if (key == "SetCurMaxStage")
            {
                //如果设置了当前玩家的最大通关关卡，并且比原先的要高,重新赋值，否则不变
                if (User.Me.CurHero.CurMaxStage > MaxStage)
                {
                    // Keeps a high-water mark: with MaxStage at 12, a CurMaxStage of 10 changes
                    // nothing, while 15 sets 15 and saves. TotalPowerChange applies the same rule
                    // to MaxFight.
                    MaxStage = User.Me.CurHero.CurMaxStage;
                }
            }
            else if (key == "TotalPowerChange")
            {
                if (User.Me.CurHero.TotalPower > MaxFight)
                {
                    MaxFight = User.Me.CurHero.TotalPower;
                }
            }
		}

		#endregion

		/// <summary>
		/// 需求变化，添加监听数据
		/// </summary>
		public override void InitEventListener()
		{
			// Calling this more than once subscribes again on both sources and doubles the
			// counting.
			Register(UserDataEventManager.Instance);
			Register(StageDataEventManager.Instance);
		}

		/// <summary>
		/// 玩家死亡，精炼重置
		/// </summary>
		public void ResetWhenUpgradeOrRevive()
		{
			// Clears only the five per-life counters. The gold purchase count, total fast fights,
			// both maxima, boss fail count and FastFightState carry over. Fields are set directly,
			// so no value-change events fire, and a single Save persists the result.
			melEquipNum = 0;
			fastFightNum = 0;
			duelNum = 0;
			refineNum = 0;
			buildEquipNum = 0;

			Save();
		}





        public int FastFightState { get; set; }




        #region 存储读取数据

		//存储顺序按照关卡数据
		public GameStatisticsSaveData Save()
		{
			// Builds a fresh snapshot from the current properties, converting each ObscuredInt to
			// int, and writes it under _GameSystemData locally and to the server. Every setter
			// calls this, so each counter change costs both writes.
			GameStatisticsSaveData saveData = new GameStatisticsSaveData();

			saveData.MeltEquipNum = MeltEquipNum;
			saveData.FastFightNum = FastFightNum;
			saveData.DuelNum = DuelNum;
			saveData.RefineNum = RefineNum;
			saveData.BuildEquipNum = BuildEquipNum;
            saveData.TotalFastFightNum = TotalFastFightNum;
            saveData.PurchaseGoldNum = PurchaseGoldNum;
            saveData.MaxStage = MaxStage;
            saveData.MaxFight = MaxFight;
            saveData.KillBossFailTimes = KillBossFailTimes;
            saveData.FastFightState = FastFightState;

			SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_GameSystemData", saveData);
			Singleton<ServerDataManager>.Instance.SaveServerGameStatistics(saveData);

			return saveData;
		}

		public void Load()
		{
			// Restores the snapshot saved under _GameSystemData into the backing fields, so no
			// Save or event runs.
			var dataSaved = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<GameStatisticsSaveData>("_GameSystemData");

			melEquipNum = dataSaved.MeltEquipNum;
			fastFightNum = dataSaved.FastFightNum;
			duelNum = dataSaved.DuelNum;
			refineNum = dataSaved.RefineNum;
			buildEquipNum = dataSaved.BuildEquipNum;
            purchaseGoldNum = dataSaved.PurchaseGoldNum;
            TotalFastFightNum = dataSaved.TotalFastFightNum;
            maxStage = dataSaved.MaxStage;
            maxFight = dataSaved.MaxFight;
            killBossFailTimes = dataSaved.KillBossFailTimes;
		    FastFightState = dataSaved.FastFightState;
		}

		public void LoadServerSaveData(LitJson.JsonData data)
		{
			// The server payload nests the statistics as a JSON string under gameStatisticData,
			// then GameStatisticData, which is deserialized into the same snapshot type Save
			// produces.
			var gameSystemData = data["gameStatisticData"];
			var dataSaved = JsonHelper.Deserialize<GameStatisticsSaveData>(gameSystemData["GameStatisticData"].ToString());

			buildEquipNum = dataSaved.BuildEquipNum;
            duelNum = dataSaved.DuelNum;
            fastFightNum = dataSaved.FastFightNum;
            melEquipNum = dataSaved.MeltEquipNum;
            refineNum = dataSaved.RefineNum;
            purchaseGoldNum = dataSaved.PurchaseGoldNum;
            TotalFastFightNum = dataSaved.TotalFastFightNum;
            maxStage = dataSaved.MaxStage;
            maxFight = dataSaved.MaxFight;
		    killBossFailTimes = dataSaved.KillBossFailTimes;
			FastFightState = dataSaved.FastFightState;
		}

		#endregion
	}

	/// <summary>
	/// Plain int mirror of the counters, used for both local and server persistence.
	/// </summary>
	[System.Serializable]
	public class GameStatisticsSaveData
	{
		public int MeltEquipNum;
		public int FastFightNum;
		public int DuelNum;
		public int RefineNum;
		public int BuildEquipNum;
		public int PurchaseGoldNum;
		public int TotalFastFightNum;
		public int MaxStage;
		public int MaxFight;
		public int KillBossFailTimes;
		public int FastFightState;
	}
}

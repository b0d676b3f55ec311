/*
 * Tracks wheel spins with three counters: spins granted, spins used, and a kill counter that earns
 * more spins. It listens to stage and user events and grants a spin for every ten clears while
 * fewer than three spins have been granted. The reward pool is rebuilt from time-related server
 * data, and the plate resets when the server signals needRefreshCommonData. Every change of the
 * counters is saved locally under _PlateData and sent to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using XLua;
using FensaVel;

namespace IxdeZo.Data
{
    [LuaCallCSharp, Hotfix(HotfixFlag.Stateless)]
    public class TurnPlateManager : Singleton <TurnPlateManager>,IValueChangeEventListener 
    {
        /// <summary>
        /// Spins granted since the last reset, not spins left.
        /// </summary>
        public int TurnPlateAvailableTimes { get; set; }
        /// <summary>
        /// Spins left: 2 granted and 1 used give 1.
        /// </summary>
        public int AvailableTimes 
        {
            get
            {
                return TurnPlateAvailableTimes - TurnPlateTimes;
            }
        }
        /// <summary>
        /// 当前已经抛盘子的次数
        /// </summary>
        public int TurnPlateTimes;
        public bool IsActivityOpen;
        /// <summary>
        /// 击败关卡计数
        /// </summary>
        public int BossKillTimes { get; set; }
        /// <summary>
        /// Reward pool, replaced whenever time-related server data arrives.
        /// </summary>
        public List<PlateRewardInfo> AllRewardInfo = new List<PlateRewardInfo>();
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }
        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }


        /// <summary>
        /// Every StageClear or RushStage event adds one to the kill counter while fewer than 3
        /// spins have been granted; the tenth clear resets the counter and grants a spin. After a
        /// reset grants 1, twenty clears bring the total to 3, and further clears count nothing
        /// even if spins were used.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            switch (key)
            {
                case "StageClear":
                case "RushStage":
                    if (TurnPlateAvailableTimes < 3)
                    {
                        BossKillTimes++;
                        if (BossKillTimes == 10)
                        {
                            BossKillTimes = 0;
                            TurnPlateAvailableTimes++;
                        }
                        // Saved on every counted clear, so the stored counter matches each step.
                        Save();
                    }
                    break;
            }
            
        }
        /// <summary>
        /// Subscribes to stage and user events, time-related data and server messages.
        /// </summary>
        public override void InitEventListener()
        {
            Register(StageDataEventManager.Instance);
            Register(UserDataEventManager.Instance);
            AccountManager.Instance.TimeRelateEvent += HandleTimeRelateEvent;
            ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
        }

        /// <summary>
        /// Rebuilds the reward pool from data["plateReward"]["plateReward"] and resets the plate
        /// when needRefreshCommonData is present and true.
        /// </summary>
        void HandleTimeRelateEvent(JsonData data)
        {
            AllRewardInfo.Clear();
            JsonData jsonDataSign = data["plateReward"];
            string jsonListSignIn = jsonDataSign["plateReward"].ToString();
            List<PlateRewardData> plateRewardInfoList =
                JsonHelper.JsonToClasses<PlateRewardData>(jsonListSignIn);
            foreach (PlateRewardData plateRewardData in plateRewardInfoList)
            {
                AllRewardInfo.Add(new PlateRewardInfo(plateRewardData));
            }
            // JsonData is cast to IDictionary to test for the key before reading it.
            if (((IDictionary)data).Contains("needRefreshCommonData"))
            {
                var needRefresh= (bool)data["needRefreshCommonData"];
                if (needRefresh)
                {
                    ResetPlate();
                }

            }
        }

        void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "needRefreshCommonData")
            {
                ResetPlate();
            }
        }

        /// <summary>
        /// A new hero starts with no spins; nothing is saved here.
        /// </summary>
        public override void InitNewHeroData()
        {
            TurnPlateAvailableTimes = 0;
            BossKillTimes = 0;
            TurnPlateTimes = 0;
        }
/// <summary>
        /// 重置抽奖机会
        /// </summary>
        public void ResetPlate()
        {
            // A reset grants exactly one spin and clears both the usage count and the kill
            // counter.
            TurnPlateAvailableTimes = 1;
            TurnPlateTimes = 0;
            BossKillTimes = 0;
            Save();
        }
        /// <summary>
        /// Draws one reward from the pool with RandomHelper, grants and reports it, counts the
        /// spin, raises GetPlateReward and saves; spins left are not checked here.
        /// </summary>
        public PlateRewardInfo GetPlateReward()
        {
            PlateRewardInfo reward = RandomHelper.GetRandomList(AllRewardInfo, 1)[0];
            RewardHelper.GetReward(reward.Reward);
            RewardHelper.RewardFigureOut("钻石转盘", new CommonRewardData[] { reward.Reward });
            TurnPlateTimes++;
            UserDataEventManager.Instance.OnValueChange(null, null, "GetPlateReward");
            Save();
            return reward;
        }
        /// <summary>
        /// Only draws from the given list; nothing is granted, counted or saved.
        /// </summary>
        public PlateRewardInfo GetPlateReward(List<PlateRewardInfo>theList)
        {
            PlateRewardInfo reward = RandomHelper.GetRandomList(theList, 1)[0];
            return reward;
        }

        public void Save()
        {
            PlateRewardSaveData saveData = new PlateRewardSaveData();
            saveData.BossKillTimes = BossKillTimes;
            saveData.TurnPlateAvailableTimes = TurnPlateAvailableTimes;
            saveData.TurnPlateTimes = TurnPlateTimes;
            // The same three counters go to the local key _PlateData and to the server.
            LocalSaveDataManager.Instance.SaveHeroData("_PlateData", saveData);
            ServerDataManager.Instance.SaveTurnPlateData(saveData);
        }

        public void Load()
        {
            PlateRewardSaveData saveData = LocalSaveDataManager.Instance.LoadHeroData<PlateRewardSaveData>("_PlateData");
            // Without a local record, the current counters are kept.
            if(saveData!= null)
            {
                BossKillTimes = saveData.BossKillTimes;
                TurnPlateAvailableTimes = saveData.TurnPlateAvailableTimes;
                TurnPlateTimes = saveData.TurnPlateTimes;
            }
        }

        /// <summary>
        /// Reads data["plateData"]["plateReward"] as JSON text and overwrites all three counters.
        /// </summary>
        public void LoadFromServer(JsonData data)
        {
            JsonData jsonDataSerializeHPData = data["plateData"];
            string jsonStrTurnPlateData =   jsonDataSerializeHPData["plateReward"].ToString();
            PlateRewardSaveData saveData = JsonHelper.Deserialize<PlateRewardSaveData>(jsonStrTurnPlateData);

            BossKillTimes = saveData.BossKillTimes;
            TurnPlateAvailableTimes = saveData.TurnPlateAvailableTimes;
            TurnPlateTimes = saveData.TurnPlateTimes;
        }


    }
}

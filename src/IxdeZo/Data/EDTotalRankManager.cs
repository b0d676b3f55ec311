/*
 * Caches five leaderboards fetched from the server, along with the local power-rank chest rewards,
 * and tells listeners through UserDataEventManager when either changes. The UI calls a Get method.
 * If that board was fetched less than timeLimit minutes ago, the method only re-raises the event;
 * otherwise it sends a request, and OnServerMessage routes the reply to a handler that rebuilds
 * the list, stamps the refresh time and raises the same event key. InitLocalData or
 * InitNewHeroData build chest state from LocalData, and must run before Load or LoadFromServer,
 * since those only update chests already present. InitEventListener wires up server replies and
 * total-power changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using FensaVel;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp]
    [Hotfix]
    public class EDTotalRankManager : Singleton<EDTotalRankManager>
    {
        /// <summary>
        /// Set from the myRank object of the guild rank reply; stays null until the first reply.
        /// </summary>
        public GuildTotalPowerInfo MyGuild;
        /// <summary>
        /// Minutes a fetched board counts as fresh before a Get method asks the server again.
        /// </summary>
        private int timeLimit = 1;
        public List<RankRewardInfo> PowerRankRewardInfo = new List<RankRewardInfo>();
        /// <summary>
        /// Chests keyed by ID; several LocalData rows with one ID merge into one chest (see
        /// AddDataToDic).
        /// </summary>
        public Dictionary<int, RankChestInfo> AllRankChestInfo = new Dictionary<int, RankChestInfo>();
        public List<RankRewardInfo> PvpDamageRewardInfo = new List<RankRewardInfo>();

        /// <summary>
        /// Server time of the last reply for each board; the default value is DateTime.MinValue,
        /// which is what the 1900 check in each Get method catches.
        /// </summary>
        public DateTime TotalPowerRefreshTime { get; set; }
        public DateTime TotalStageRefreshTime { get; set; }
        public DateTime TotalBonusRefreshTime { get; set; }
        public DateTime TotalPvpDamageRefreshTime { get; set; }
        public DateTime GuildTotalPowerRefreshTime { get; set; }

        /// <summary>
        /// Each list is cleared and refilled only when a reply with an array arrives, so between
        /// replies it holds the last good result.
        /// </summary>
        public List<PvpSimpleInfo> PowerRank = new List<PvpSimpleInfo>();
        public List<PvpSimpleInfo> StageRank = new List<PvpSimpleInfo>();
        public List<PvpSimpleInfo> BonusRank = new List<PvpSimpleInfo>();
        public List<PvpDamageAccountInfo> PvpDamageRank = new List<PvpDamageAccountInfo>();
        public List<GuildTotalPowerInfo> GuildTotalPowerRank = new List<GuildTotalPowerInfo>();

        /// <summary>
        /// True when any chest is completed but not yet received; false for an empty dictionary.
        /// </summary>
        public bool HasPowerRankPrice
        {
            get
            {
                foreach (var value in AllRankChestInfo)
                {
                    if (value.Value.IsCompleted == true && value.Value.IsReceived == false)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// Only power changes matter here: they push the latest max fight value into every
        /// chest.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "TotalPowerChange")
            {
                RefreshPowerFight();
            }
        }

        /// <summary>
        /// Rebuilds the reward tables and chests from LocalData, clearing first so a repeated call
        /// does not duplicate entries.
        /// </summary>
        public override void InitLocalData()
        {
            PowerRankRewardInfo.Clear();
            AllRankChestInfo.Clear();
            PvpDamageRewardInfo.Clear();
            MonoSingleton<LocalData>.Instance.PowerRankRewardList.ForEach(t => PowerRankRewardInfo.Add(new RankRewardInfo(t)));
            MonoSingleton<LocalData>.Instance.PvpDamageRewardList.ForEach(t => PvpDamageRewardInfo.Add(new RankRewardInfo(t)));
            MonoSingleton<LocalData>.Instance.RankChestList.ForEach(t => AddDataToDic(t, AllRankChestInfo));
        }

        public override void InitEventListener()
        {
            // Calling this more than once subscribes the handlers again, so each reply and each
            // power change is then handled once per call.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Register(Singleton<UserDataEventManager>.Instance);
        }

        /// <summary>
        /// The keys are distinct, so at most one handler runs per message; other keys are ignored.
        /// </summary>
        public void OnServerMessage(string key, JsonData json)
        {
            if (key == "getPowerRank")
            {
                HandlerPowerRank(json);
            }

            if (key == "getStageRank")
            {
                HandlerStageRank(json);
            }

            if (key == "getBonusRank")
            {
                HandlerBonusRank(json);
            }

            if (key == "getPvpDamageRank")
            {
                HandlerPvpDamageRank(json);
            }

            if (key == "getGuildTotalPowerRank")
            {
                HandlerGuildTotalPowerRank(json);
            }
        }

        public void GetPowerRank()
        {
            // Requests when the board was never fetched or is stale. With a last refresh at
            // 10:00:00 and server time 10:00:40, 0.67 minutes is under 1, so no request is sent
            // and the event is raised at once for the cached list; at 10:01:00 the difference
            // reaches 1 and a new request goes out.
            if (TotalPowerRefreshTime < new DateTime(1900, 1, 1) ||
                (MonoSingleton<ServerManager>.Instance.CurrentServerTime - TotalPowerRefreshTime).TotalMinutes >= timeLimit)
            {
                var sendData = new JsonData();
                sendData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                // The reply comes back through OnServerMessage under the same key and is handled
                // by HandlerPowerRank.
                MonoSingleton<ServerManager>.Instance.Send("getPowerRank", sendData, "getPowerRank");
            }
            else
            {
                // Null old and new values: the key alone tells listeners which cached list is
                // current.
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getPowerRank");
            }
        }

        /// <summary>
        /// Same freshness rule as GetPowerRank, using TotalStageRefreshTime.
        /// </summary>
        public void GetStageRank()
        {
            if (TotalStageRefreshTime < new DateTime(1900, 1, 1) ||
                (MonoSingleton<ServerManager>.Instance.CurrentServerTime - TotalStageRefreshTime).TotalMinutes >= timeLimit)
            {
                var sendData = new JsonData();
                sendData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getStageRank", sendData, "getStageRank");
            }
            else
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getStageRank");
            }
        }

        /// <summary>
        /// Same freshness rule as GetPowerRank, using TotalBonusRefreshTime.
        /// </summary>
        public void GetBonusRank()
        {
            if (TotalBonusRefreshTime < new DateTime(1900, 1, 1) ||
                (MonoSingleton<ServerManager>.Instance.CurrentServerTime - TotalBonusRefreshTime).TotalMinutes >= timeLimit)
            {
                var sendData = new JsonData();
                sendData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getBonusRank", sendData, "getBonusRank");
            }
            else
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getBonusRank");
            }
        }

        /// <summary>
        /// Same rule, using TotalPvpDamageRefreshTime; the reply is parsed by HandlerPvpDamageRank.
        /// </summary>
        public void GetPvpDamageRank()
        {
            if (TotalPvpDamageRefreshTime < new DateTime(1900, 1, 1) ||
                (MonoSingleton<ServerManager>.Instance.CurrentServerTime - TotalPvpDamageRefreshTime).TotalMinutes >= timeLimit)
            {
                var sendData = new JsonData();
                sendData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getPvpDamageRank", sendData, "getPvpDamageRank");
            }
            else
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getPvpDamageRank");
            }
        }

        /// <summary>
        /// Same rule, but the request and event key are getGuildTotalPowerRank, which the handler
        /// and the popup match.
        /// </summary>
        public void GetGuildPowerRank()
        {
            if (GuildTotalPowerRefreshTime < new DateTime(1900, 1, 1) ||
                (MonoSingleton<ServerManager>.Instance.CurrentServerTime - GuildTotalPowerRefreshTime).TotalMinutes >= timeLimit)
            {
                var sendData = new JsonData();
                sendData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getGuildTotalPowerRank", sendData, "getGuildTotalPowerRank");
            }
            else
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getGuildTotalPowerRank");
            }
        }
        
        /// <summary>
        /// Reads the player's own rank and stamps the refresh time before checking the list type. A
        /// reply whose pvpRank is not an array therefore still updates the player's rank and counts
        /// as fresh for timeLimit minutes, while PowerRank keeps its old entries and no event is
        /// raised.
        /// </summary>
        private void HandlerPowerRank(JsonData data)
        {
            var jsonArray = data["pvpRank"];
            // myRank must parse as an int; a missing or non-numeric value throws before anything
            // is stored.
            User.Me.CurHero.PowerRank = int.Parse(data["myRank"].ToString());
            TotalPowerRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (jsonArray.GetJsonType() == JsonType.Array)
            {
                PowerRank.Clear();
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    // Each entry is parsed with type power, so its CurrentRank lands in PowerRank.
                    var item = CreateSimplePvpInfo(jsonArray[i], "power");
                    PowerRank.Add(item);
                }

                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getPowerRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend power rank request");
            }
        }
        /// <summary>
        /// Same steps as HandlerPowerRank, filling StageRank with entries parsed as stage.
        /// </summary>
        private void HandlerStageRank(JsonData data)
        {
            var jsonArray = data["pvpRank"];
            var myRank = int.Parse(data["myRank"].ToString());
            User.Me.CurHero.StageRank = myRank;
            TotalStageRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (jsonArray.GetJsonType() == JsonType.Array)
            {
                StageRank.Clear();
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    var item = CreateSimplePvpInfo(jsonArray[i], "stage");
                    StageRank.Add(item);
                }

                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getStageRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }
        /// <summary>
        /// Same steps as HandlerPowerRank, filling BonusRank with entries parsed as bonus.
        /// </summary>
        private void HandlerBonusRank(JsonData data)
        {
            var jsonArray = data["pvpRank"];
            User.Me.CurHero.BonusRank = int.Parse(data["myRank"].ToString());
            TotalBonusRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (jsonArray.GetJsonType() == JsonType.Array)
            {
                BonusRank.Clear();
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    var item = CreateSimplePvpInfo(jsonArray[i], "bonus");
                    BonusRank.Add(item);
                }

                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getBonusRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }

        /// <summary>
        /// Unlike the other handlers, myRank here is a whole guild object, and the list lives under
        /// guildTotalPowerRank; both are deserialized by round-tripping through JSON text into
        /// GuildTotalPowerInfo.
        /// </summary>
        private void HandlerGuildTotalPowerRank(JsonData data)
        {
            var jsonArray = data["guildTotalPowerRank"];
            MyGuild = JsonHelper.Deserialize<GuildTotalPowerInfo>(data["myRank"].ToJson());
            GuildTotalPowerRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (jsonArray.GetJsonType() == JsonType.Array)
            {
                GuildTotalPowerRank.Clear();
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    var item = JsonHelper.Deserialize<GuildTotalPowerInfo>(jsonArray[i].ToJson());
                    GuildTotalPowerRank.Add(item);
                }

                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getGuildTotalPowerRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }

        /// <summary>
        /// Same steps as HandlerPowerRank, but entries are built by CreatePvpDamageInfo.
        /// </summary>
        private void HandlerPvpDamageRank(JsonData data)
        {
            var jsonArray = data["pvpRank"];
            User.Me.CurHero.PvpDamageRank = int.Parse(data["myRank"].ToString());
            TotalPvpDamageRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            if (jsonArray.GetJsonType() == JsonType.Array)
            {
                PvpDamageRank.Clear();
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    var item = CreatePvpDamageInfo(jsonArray[i]);
                    PvpDamageRank.Add(item);
                }

                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getPvpDamageRank");
            }
            else
            {
                Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }

        /// <summary>
        /// Builds one leaderboard row from a JSON object. UpgradeLevel, CardType and Privilege are
        /// optional and default to 0; the other keys are read without a presence check, and
        /// HeroType must name a HeroType member. type picks which rank field gets CurrentRank: for
        /// type stage and CurrentRank 7, StageRank becomes 7; any other type leaves all three
        /// unset.
        /// </summary>
        private PvpSimpleInfo CreateSimplePvpInfo(JsonData data, string type)
        {
            var heroUUid = data["HeroUUID"].ToString();
            var name = data["Name"].ToString();
            var level = int.Parse(data["CurLevel"].ToString());
            var heroType = (HeroType) Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
            var power = int.Parse(data["Power"].ToString());
            var pvpRank = int.Parse(data["PvpRank"].ToString());
            var upGrade = 0;
            // The cast to IDictionary exposes Contains, which checks for the key without throwing.
            if (((IDictionary) data).Contains("UpgradeLevel"))
            {
                upGrade = int.Parse(data["UpgradeLevel"].ToString());
            }
            var cardType = 0;
            if (((IDictionary) data).Contains("CardType"))
            {
                cardType = int.Parse(data["CardType"].ToString());
            }

            var vipLevel = 0;
            if (((IDictionary) data).Contains("Privilege"))
            {
                vipLevel = int.Parse(data["Privilege"].ToString());
            }
            var curMaxStage = int.Parse(data["CurMaxStage"].ToString());
            var bonusScore = int.Parse(data["BonusScore"].ToString());

            var info = new PvpSimpleInfo(heroUUid, power, name, heroType, level, pvpRank, cardType, vipLevel, upGrade, curMaxStage, bonusScore);

            switch (type)
            {
                case "bonus":
                    info.BonusRank = int.Parse(data["CurrentRank"].ToString());
                    break;
                case "power":
                    info.PowerRank = int.Parse(data["CurrentRank"].ToString());
                    break;
                case "stage":
                    info.StageRank = int.Parse(data["CurrentRank"].ToString());
                    break;
            }

            return info;
        }

        /// <summary>
        /// All four keys are required, and PvpDamage must fit in an int.
        /// </summary>
        private PvpDamageAccountInfo CreatePvpDamageInfo(JsonData data)
        {
            var heroUUid = data["HeroUUID"].ToString();
            var name = data["Name"].ToString();
            var damage = int.Parse(data["PvpDamage"].ToString());
            var pvpRank = int.Parse(data["PvpRank"].ToString());

            var info = new PvpDamageAccountInfo(heroUUid, name, pvpRank, damage);

            return info;
        }

        /// <summary>
        /// Rows sharing an ID merge: the first builds the chest through the RankChestInfo
        /// constructor, and each later row appends its reward. With three rows for ID 3, the
        /// dictionary gets one entry, and the second and third rows each add one reward to that
        /// chest's RewardList.
        /// </summary>
        private void AddDataToDic(EDActivityData data, Dictionary<int, RankChestInfo> theDic)
        {
            if (theDic.ContainsKey(data.ID) == true)
            {
                // RewardType must be a CommonRewardType name, or Enum.Parse throws.
                theDic[data.ID].RewardList.Add(new CommonRewardData(
                    (CommonRewardType) Enum.Parse(typeof(CommonRewardType), data.RewardType),
                    data.RewardID,
                    data.RewardNum));
            }
            else
            {
                theDic.Add(data.ID, new RankChestInfo(data));
            }
        }

        /// <summary>
        /// Rebuilds only the chests from LocalData, leaving both reward tables from InitLocalData
        /// as they were.
        /// </summary>
        public override void InitNewHeroData()
        {
            AllRankChestInfo.Clear();
            MonoSingleton<LocalData>.Instance.RankChestList.ForEach(t => AddDataToDic(t, AllRankChestInfo));
        }

        /// <summary>
        /// Copies the same MaxFight value into every chest; runs on each TotalPowerChange event.
        /// </summary>
        public void RefreshPowerFight()
        {
            foreach (var value in AllRankChestInfo)
            {
                value.Value.CurrentValue = Singleton<GameStatisticsData>.Instance.MaxFight;
            }
        }
        /// <summary>
        /// Sets IsReceived to false on each chest and changes nothing else; it neither saves nor
        /// raises an event.
        /// </summary>
        public void ResetPowerRankData()
        {
            foreach (var value in AllRankChestInfo)
            {
                value.Value.IsReceived = false;
            }
        }
        /// <summary>
        /// Order: claim the chest, save all chests, then raise GetRankChestReward.
        /// </summary>
        public void GetChestReward(RankChestInfo chest)
        {
            chest.GetReward();
            Save();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "GetRankChestReward");
        }

        /// <summary>
        /// Writes every chest's state, not only the changed ones, under PowerRankReward to local
        /// hero data and to the server.
        /// </summary>
        public void Save()
        {
            var saveDatas = new List<EDActivitySaveData>();

            foreach (var value in AllRankChestInfo)
            {
                saveDatas.Add(value.Value.GetSaveData());
            }

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("PowerRankReward", saveDatas);
            Singleton<ServerDataManager>.Instance.SavePowerRankReward(saveDatas);
        }

        /// <summary>
        /// Applies saved state only to chests whose ID is currently in AllRankChestInfo. Saved IDs
        /// with no chest are skipped, and nothing happens when no local data exists.
        /// </summary>
        public void Load()
        {
            var loadDatas = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>("PowerRankReward");
            if (loadDatas != null)
            {
                foreach (var value in loadDatas)
                {
                    if (AllRankChestInfo.ContainsKey(value.ID))
                    {
                        AllRankChestInfo[value.ID].RefreshActivity(value);
                    }
                }
            }
        }

        /// <summary>
        /// Expects data.powerRankReward.PowerRankReward to be a JSON string. Its ToString text is
        /// parsed into save records, which update matching chests as Load does. A missing key at
        /// either level leaves the chests unchanged.
        /// </summary>
        public void LoadFromServer(JsonData data)
        {
            var powerRankRewards = ((IDictionary) data).Contains("powerRankReward") ? data["powerRankReward"] : null;
            if (powerRankRewards != null && ((IDictionary) powerRankRewards).Contains("PowerRankReward") && powerRankRewards["PowerRankReward"] != null)
            {
                var loadDatas = JsonHelper.JsonToClasses<EDActivitySaveData>(powerRankRewards["PowerRankReward"].ToString());
                foreach (var value in loadDatas)
                {
                    if (AllRankChestInfo.ContainsKey(value.ID))
                    {
                        AllRankChestInfo[value.ID].RefreshActivity(value);
                    }
                }
            }
        }
    }
}

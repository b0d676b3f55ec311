/*
 * Drives the client side of an arena mode: request methods send JSON tagged with the current
 * hero's UUID through ServerManager, and OnServerMessage routes each reply by key to a private
 * handler. The handlers parse replies into OpponentList, RankList, RecordList, CurrentOpponent and
 * the hero's rank fields, then raise a key on UserDataEventManager and open the matching window.
 * InitEventListener must run before any reply or login data can arrive. Between a fight's start
 * reply and its end reply, a damage total builds up from value-change events and is sent with the
 * end request. PvpSimpleInfo and PvpRecordInfo hold opponent, ranking and history entries.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using FensaVel;
using FensaVel.UI;
using System;
using IxdeZo.Stage;
using IxdeZo.Utils;

namespace IxdeZo.Data
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PvpManager : Singleton<PvpManager>, IValueChangeEventListener
    {
        /// <summary>
        /// OpponentList is rebuilt by the enter and refresh replies, RankList by the rank reply and
        /// RecordList by the record reply; each handler clears its list before adding.
        /// </summary>
        public List<PvpSimpleInfo> OpponentList = new List<PvpSimpleInfo>();
        public List<PvpSimpleInfo> RankList = new List<PvpSimpleInfo>();
        public List<PvpRecordInfo> RecordList = new List<PvpRecordInfo>();

        private delegate void HandleServerCallBackDelegate(JsonData data);

        private HandleServerCallBackDelegate HandleServerCallBack;

        public DateTime PvpRankTime { get; set; }

        /// <summary>
        /// Running sum of "PvpDamageAccount" values, reset to 0 when a fight starts and again when
        /// the end reply arrives.
        /// </summary>
        private float tempPvpAccount = 0;

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }


        /// <summary>
        /// newValue must be a boxed float, because the (float) cast is an unboxing conversion and
        /// throws InvalidCastException for a boxed int or double. Example: events of 12.7 and 30.6
        /// leave tempPvpAccount at 43.3.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if(key == "PvpDamageAccount")
            {
                this.tempPvpAccount += (float)newValue;

                UnityEngine.Debug.Log((tempPvpAccount.ToString()));;
            }
        }

        public PvpHeroInfo CurrentOpponent { get; private set; }

        /// <summary>
        /// Clears cached lists, the current opponent and the stored reward amounts so the next hero
        /// starts with no arena data.
        /// </summary>
        public override void InitNewHeroData()
        {
            OpponentList.Clear();
            RankList.Clear();
            CurrentOpponent = null;
            RecordList.Clear();

            RankRewardDiamond = 0;
            RankReawerdHonour = 0;
        }

        public int RankRewardDiamond { get; set; }
        public int RankReawerdHonour { get; set; }

        /// <summary>
        /// Each call adds another handler to each event, so calling this twice would handle every
        /// server message twice.
        /// </summary>
        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<AccountManager>.Instance.TimeRelateEvent += HandleLoginOrRefreshEvent;
            Register(Singleton<UserDataEventManager>.Instance);
        }

        /// <summary>
        /// Each key is compared on its own; at most one branch matches, and any other key is
        /// ignored.
        /// </summary>
        public void OnServerMessage(string key, JsonData json)
        {
            if (key == "enterPvp")
            {
                HandlerEnterPvp(json);
            }
            if (key == "refreshBattleList")
            {
                HandlerRefreshPvpList(json);
            }
            if (key == "chooseOpponent")
            {
                HandlerStartPvp(json);
            }
            if (key == "endPvp")
            {
                HandlerEndPvp(json);
            }
            if (key == "getPvpRank")
            {
                HandlerPvpRank(json);
            }
            if (key == "getBattleRecord")
            {
                HandlerPvpRecord(json);
            }
        }

        /// <summary>
        /// Only the rank fields of the login or refresh payload are read here.
        /// </summary>
        public void HandleLoginOrRefreshEvent(JsonData json)
        {
            MyPvpInfoHandler(json);
        }

        /// <summary>
        /// 发送进入竞技场事件给服务器
        /// </summary>
        public void EnterPvp()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("enterPvp", data, "enterPvp");
        }

        /// <summary>
        /// 手动刷新竞技场事件给服务器
        /// </summary>
        public void RefreshPvpList()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("refreshBattleList", data, "refreshBattleList");
        }

        /// <summary>
        /// Checks the locally kept attempt count before asking the server; the count is decremented
        /// in EndPvp, not here.
        /// </summary>
        public void StartPvp(PvpSimpleInfo opponentInfo)
        {
            if (Singleton<DailyDataManager>.Instance.LeftPvpRushTime > 0)
            {
                JsonData data = new JsonData();
                data["myUUID"] = User.Me.CurHero.HeroUUID;
                data["opponentUUID"] = opponentInfo.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("chooseOpponent", data, "chooseOpponent");
            }
            else
            {
                MessageHelper.ShowShortMessage("挑战次数不足！");
            }
            
        }

        /// <summary>
        /// One attempt is used up locally before the end request is sent. The damage sum is
        /// truncated to int, so 43.3 is sent as 43, and 0 is sent whenever IsInTotalPvpAccount is
        /// false.
        /// </summary>
        public void EndPvp(PvpHeroInfo opponent, bool isWin)
        {
            Singleton<DailyDataManager>.Instance.LeftPvpRushTime--;
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["opponentUUID"] = opponent.HeroUUID;
            data["isWin"] = isWin;
            if (Singleton<TimeLimitedGiftManager>.Instance.IsInTotalPvpAccount)
            {
                data["PvpAccount"] = (int)tempPvpAccount;
            }
            else
            {
                data["PvpAccount"] = 0;
            }
            MonoSingleton<ServerManager>.Instance.Send("endPvp", data, "endPvp");
        }

        public void GetPvpRecord()
        {
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            MonoSingleton<ServerManager>.Instance.Send("getBattleRecord", data, "getBattleRecord");
        }

        public void GetPvpRank()
        {
            // Throttles rank requests. PvpRankTime earlier than 1900 means no rank reply has
            // arrived yet, because DateTime defaults to MinValue. Example: a reply stamped at
            // 10:00:20 and a call at 10:00:50 gives 0.5 minutes, so no request is sent.
            if(PvpRankTime < new DateTime(1900,1,1) || (MonoSingleton<ServerManager>.Instance.CurrentServerTime - PvpRankTime).TotalMinutes >= 1.0f)
            {
                JsonData data = new JsonData();
                data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                MonoSingleton<ServerManager>.Instance.Send("getPvpRank", data, "getPvpRank");
            }
            else
            {
                // Raising the key locally lets listeners redraw from the cached RankList without a
                // server round trip.
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getPvpRank");
            }
        }

        #region 服务器回馈

        /// <summary>
        /// Values are converted via ToString and int.Parse, so a missing key or non-numeric value
        /// throws before the window opens.
        /// </summary>
        private void HandlerEnterPvp(JsonData data)
        {
            OpponentList.Clear();

            // Daily reward amounts are stored in the two reward properties for the arena window to
            // read.
            JsonData dailyReward = data["dailyReward"];

            RankRewardDiamond =int.Parse(dailyReward["rewardDiamond"].ToString());
            RankReawerdHonour = int.Parse(dailyReward["rewardHonour"].ToString());

            User.Me.CurHero.CurrentPvpRank = int.Parse(data["currentPvpRank"].ToString());
            User.Me.CurHero.TopPvpRank = int.Parse(data["topPvpRank"].ToString());

            JsonData battleList = data["battleList"];
            for (int i = 0; i < battleList.Count; i++)
            {
                PvpSimpleInfo simpleData = new PvpSimpleInfo(battleList[i]);
                OpponentList.Add(simpleData);
            }

            // The event is raised before the window opens, so the list and ranks are already set
            // when it opens.
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "enterPvp");

            MMUIManager.Instance.OpenWindow("PvpWindow");
        }

        /// <summary>
        /// Same list parsing as the enter reply but without rewards or ranks; listeners are told
        /// with "refreshPvpList".
        /// </summary>
        private void HandlerRefreshPvpList(JsonData data)
        {
            OpponentList.Clear();
            JsonData battleList = data["battleList"];
            for (int i = 0; i < battleList.Count; i++)
            {
                PvpSimpleInfo simpleData = new PvpSimpleInfo(battleList[i]);
                OpponentList.Add(simpleData);
            }
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "refreshPvpList");
        }

        /// <summary>
        /// Shared by the login/refresh path; updates only current and top rank.
        /// </summary>
        private void MyPvpInfoHandler(JsonData data)
        {
            User.Me.CurHero.CurrentPvpRank = int.Parse(data["currentPvpRank"].ToString());
            User.Me.CurHero.TopPvpRank = int.Parse(data["topPvpRank"].ToString());
        }

        /// <summary>
        /// Success is read from the string form of isSuccess; on failure the server's error text is
        /// shown and no state changes.
        /// </summary>
        private void HandlerStartPvp(JsonData data)
        {
            bool isSuccess = bool.Parse(data["isSuccess"].ToString());
            if (isSuccess)
            {
                JsonData opponentData = data["opponent"];
                // Enum.Parse throws ArgumentException if the type name is not a HeroType member.
                HeroType targetType = (HeroType)Enum.Parse(typeof(HeroType), opponentData["HeroType"].ToString());
                // The HeroTypeDic indexer throws KeyNotFoundException for a type with no entry;
                // the GetCopy result for that type is wrapped and then overwritten with the
                // opponent's PVP data.
                PvpHeroInfo opponentInfo = new PvpHeroInfo(Singleton<HeroManager>.Instance.HeroTypeDic[targetType].GetCopy());
                opponentInfo.RefreshPVPData(opponentData);

                // CurrentOpponent is set before the fight stage starts, and the damage sum is
                // reset before the fight window opens.
                CurrentOpponent = opponentInfo;

                IxdeZo.Utils.Singleton<StageShell>.Instance.StartPVPFight();

                tempPvpAccount = 0;

                MMUIManager.Instance.OpenWindow("FightWindow");

                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "startPvp");
            }
            else
            {
                MessageHelper.ShowShortMessage(data["error"].ToString());
            }
        }

        /// <summary>
        /// Parses rank and rewards, builds the data for the result popup, and updates only the
        /// current rank; TopPvpRank is not changed here.
        /// </summary>
        private void HandlerEndPvp(JsonData data)
        {
            int currentRank = int.Parse(data["currentRank"].ToString());
            int topRankReward = int.Parse(data["topRankDiamond"].ToString());
            bool isWin = bool.Parse(data["isWin"].ToString());
            int oldRank = User.Me.CurHero.TopPvpRank;
            // Measured against the stored top rank, not the previous current rank. Example: top
            // rank 50 and new rank 30 give RankDelta 20 and OldRank 50.
            var deltaRank = User.Me.CurHero.TopPvpRank - currentRank;

            RankReawerdHonour = int.Parse(data["rewardHonour"].ToString());
            RankRewardDiamond = int.Parse(data["rewardDiamond"].ToString());
           
            var tData = new topRankData()
            {
                CurrentRank = currentRank,
                RewardDiamond = topRankReward,
                OldRank = oldRank,
                RankDelta = deltaRank,
            };
            
            User.Me.CurHero.CurrentPvpRank = currentRank;

            this.tempPvpAccount = 0;
            // A win that pays a top-rank diamond reward shows TopPvpRankPopup; every other outcome
            // shows PvpResultPopup with isWin. Both open after a 0.5 second delay.
            if (isWin && topRankReward > 0)
            {
                TimeHelper.StartDelayAction(delegate { MMUIManager.Instance.OpenWindow("TopPvpRankPopup", MMUIHelper.Hash("topRankData", tData)); }, 0.5f);
            }
            else
            {
                TimeHelper.StartDelayAction(delegate { MMUIManager.Instance.OpenWindow("PvpResultPopup", MMUIHelper.Hash("topRankData", tData, "isWin", isWin)); }, 0.5f);
            }

            // The win or loss is reported to analytics separately from the popup choice.
            if (isWin)
            {
                DataAnalysisManager.SharedInstance.OnPVPCompleted();
            }
            else
            {
                DataAnalysisManager.SharedInstance.OnPVPFailed();
            }
            
            // Both user-data and stage-data listeners are told the fight is over.
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "endPvp");
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "PvpClear");
        }

        /// <summary>
        /// The record list is replaced only when pvpRecord is a JSON array; otherwise the old
        /// records stay and an error is logged.
        /// </summary>
        private void HandlerPvpRecord(JsonData data)
        {
            JsonData jsonArray = data["pvpRecord"];

            if (jsonArray.GetJsonType() == JsonType.Array)
            {
                RecordList.Clear();
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    JsonData requestInfo = jsonArray[i];
                    // Built with CreatePvpRecordInfo, which treats the optional keys as 0 when
                    // absent.
                    PvpRecordInfo record = CreatePvpRecordInfo(requestInfo);
                    RecordList.Add(record);
                }
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getPvpRecord");

                MMUIManager.Instance.OpenWindow("PvpRecordPopup");
            }
            else
            {
                UnityEngine.Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }

        private void HandlerPvpRank(JsonData data)
        {
            JsonData jsonArray = data["pvpRank"];
            // The player's rank is updated and PvpRankTime is stamped before the array check, so
            // the one-minute throttle in GetPvpRank starts even when the array is rejected.
            User.Me.CurHero.CurrentPvpRank = int.Parse(data["myRank"].ToString());

            PvpRankTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;

            if (jsonArray.GetJsonType() == JsonType.Array)
            {
                RankList.Clear();
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    // Rank entries go through CreateSimplePvpInfo rather than the JSON
                    // constructor, so UpgradeLevel, CardType and Privilege may be missing here.
                    PvpSimpleInfo simpleData = CreateSimplePvpInfo(jsonArray[i]);
                    RankList.Add(simpleData);
                }
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "getPvpRank");

                
            }
            else
            {
                UnityEngine.Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
            }
        }

        #endregion

        /// <summary>
        /// Keys other than UpgradeLevel, CardType and Privilege are required, and a missing one
        /// throws. The three optional keys default to 0 via the IDictionary Contains check.
        /// </summary>
        private PvpSimpleInfo CreateSimplePvpInfo(JsonData data)
        {
            var uuid = data["HeroUUID"].ToString();
            var name = data["Name"].ToString();
            int curLevel = int.Parse(data["CurLevel"].ToString());
            HeroType type = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
            int fightPower = int.Parse(data["Power"].ToString());
            int curRank = int.Parse(data["PvpRank"].ToString());
            // Raw combined value; PvpSimpleInfo splits it into UpgradeLevel and RebornLevel.
            int upgradeLevel = 0;
            if(((IDictionary)data).Contains("UpgradeLevel"))
            {
                upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
            }
            int cardType = 0;
            int privage = 0;
            if(((IDictionary)data).Contains("CardType"))
            {
                cardType = int.Parse(data["CardType"].ToString());
            }
            if(((IDictionary)data).Contains("Privilege"))
            {
                privage = int.Parse(data["Privilege"].ToString());
            }
            int stageIndex = int.Parse(data["CurMaxStage"].ToString());
            int bonusScore = int.Parse(data["BonusScore"].ToString());

            PvpSimpleInfo pvpSimpleInfo = new PvpSimpleInfo(uuid, fightPower, name, type, curLevel, curRank, cardType, privage, upgradeLevel, stageIndex, bonusScore);
            return pvpSimpleInfo;
        }

        /// <summary>
        /// Same optional-key handling as CreateSimplePvpInfo. PvpMeetTime is parsed with
        /// DateTime.Parse, which uses the current culture's date format.
        /// </summary>
        private PvpRecordInfo CreatePvpRecordInfo(JsonData data)
        {
            var uuid = data["HeroUUID"].ToString();
            var name = data["Name"].ToString();
            int curLevel = int.Parse(data["CurLevel"].ToString());
            HeroType type = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
            int fightPower = int.Parse(data["Power"].ToString());
            bool isWin = bool.Parse(data["IsWin"].ToString());
            DateTime pvpMeetTime = DateTime.Parse(data["PvpMeetTime"].ToString());
            int rankDelta = int.Parse(data["RankDelta"].ToString());
            int upgradeLevel = 0;
            if(((IDictionary)data).Contains("UpgradeLevel"))
            {
                upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
            }
            int cardType = 0;
            int privage = 0;
            if(((IDictionary)data).Contains("CardType"))
            {
                cardType = int.Parse(data["CardType"].ToString());
            }
            if(((IDictionary)data).Contains("Privilege"))
            {
                privage = int.Parse(data["Privilege"].ToString());
            }
            
            PvpRecordInfo pvpRecordInfo = new PvpRecordInfo(uuid, fightPower, name,type, curLevel,pvpMeetTime ,isWin,rankDelta,cardType,privage,upgradeLevel);
            return pvpRecordInfo;
        }

    }

    /// <summary>
    /// A HeroInfo built from another player's server data, used for opponents and ranking rows.
    /// </summary>
    public class PvpSimpleInfo : HeroInfo
    {
        /// <summary>
        /// Unlike CreateSimplePvpInfo, this requires every key, including CardType, Privilege and
        /// UpgradeLevel, and throws when one is absent.
        /// </summary>
        public PvpSimpleInfo(JsonData data)
        {
            HeroUUID = data["HeroUUID"].ToString();
            FightPower = int.Parse(data["Power"].ToString());
            UserHeroName = data["Name"].ToString();
            HeroType = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
            CurLevel = int.Parse(data["CurLevel"].ToString());
            CurrentPvpRank = int.Parse(data["PvpRank"].ToString());
            CardType = int.Parse(data["CardType"].ToString());
            Privilege = int.Parse(data["Privilege"].ToString());

            upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
            CurMaxStage = int.Parse(data["CurMaxStage"].ToString());
            BonusScore = int.Parse(data["BonusScore"].ToString());
        }

        public PvpSimpleInfo(string uuId, int fightPower, string name, HeroType heroType, int curLevel, int pvpRank, int cardType, int privilege,int upgradeLevel, int curMaxStage, int bonusScore)
        {
            HeroUUID = uuId;
            FightPower = fightPower;
            UserHeroName = name;
            HeroType = heroType;
            CurLevel = curLevel;
            CurrentPvpRank = pvpRank;
            this.CardType = cardType;
            this.Privilege = privilege;
            this.upgradeLevel = upgradeLevel;
            this.CurMaxStage = curMaxStage;
            this.BonusScore = bonusScore;
        }

        /// <summary>
        /// Parameterless constructor that leaves all fields at their defaults.
        /// </summary>
        public PvpSimpleInfo()
        {

        }


        public int FightPower { get; set; }

        public int CardType;      //vip 等级

        public int Privilege;    //月卡是否有特权

        /// <summary>
        /// Stays null until RefreshPetData creates it, so CurrentPetSlot returns null before then.
        /// </summary>
        private Dictionary<ObscuredInt, PetInfo> currentPetSlot;
        public override Dictionary<ObscuredInt, PetInfo> CurrentPetSlot
        {
            get
            {
                return this.currentPetSlot;
            }
        }

        protected int upgradeLevel;
        /// <summary>
        /// Splits the raw value into halves, rounding up. Example: raw 5 gives 5/2 + 5%2 = 3, and
        /// raw 4 gives 2.
        /// </summary>
        public override int UpgradeLevel
        {
            get
            {
                return this.upgradeLevel / 2 + this.upgradeLevel % 2;
            }
        }

        /// <summary>
        /// Rounds down, so raw 5 gives 2 and raw 4 gives 2.
        /// </summary>
        public int RebornLevel
        {
            get
            {
                return this.upgradeLevel / 2;
            }
        }

        /// <summary>
        /// Reads and writes the inherited curMaxStage field directly.
        /// </summary>
        public override ObscuredInt CurMaxStage
        {
            get
            {
                return curMaxStage;
            }
            set
            {
                this.curMaxStage = value;
            }
        }

        public void RefreshDetail(int curStage, int pvpRank, int Bonus)
        {
            this.CurMaxStage = curStage;
            this.CurrentPvpRank = pvpRank;
            this.BonusScore = Bonus;
        }

        /// <summary>
        /// Rebuilds the genius list from "GeniusData", then resets slots 1 through 6 to null and
        /// fills them from "GeniusSlotData".
        /// </summary>
        public void RefreshGeniusSlot(JsonData data)
        {
            GeniusList.Clear();
            List<GeniusSaveData> geniusSaveDataList = ServerDataHelper.LoadServerDataList<GeniusSaveData>(data, "GeniusData");
            if (geniusSaveDataList != null && geniusSaveDataList.Count > 0)
            {
                geniusSaveDataList.ForEach(delegate (GeniusSaveData geSaveData)
                {
                    GeniusList.Add(new GeniusInfo(geSaveData));
                });
            }

            GeniusSlotInfo.Clear();
            for (int i = 1; i <= 6; i++)
            {
                GeniusSlotInfo.Add(i, null);
            }
            List<GeniusSlotSaveData> slotDatas = ServerDataHelper.LoadServerDataList<GeniusSlotSaveData>(data, "GeniusSlotData");
            if (slotDatas != null && slotDatas.Count > 0)
            {
                foreach (GeniusSlotSaveData item in slotDatas)
                {
                    // Slot IDs outside 1 to 6 are ignored; a GeniusID with no match in GeniusList
                    // makes Find return null, leaving the slot empty.
                    if (GeniusSlotInfo.ContainsKey(item.SlotID))
                    {
                        GeniusSlotInfo[item.SlotID] = GeniusList.Find(t => { return t.Id == item.GeniusID; });
                    }
                }

            }
        }
        /// <summary>
        /// Adds all six fashion positions with null before loading, so every position exists as a
        /// key even when the save data has none for it.
        /// </summary>
        public void RefreshFashionData(JsonData data)
        {
            BodyFashionList.Clear();
            BodyFashionList.Add(FashionPos.Belt, null);
            BodyFashionList.Add(FashionPos.Bracer, null);
            BodyFashionList.Add(FashionPos.Helmet, null);
            BodyFashionList.Add(FashionPos.Mask, null);
            BodyFashionList.Add(FashionPos.Weapon, null);
            BodyFashionList.Add(FashionPos.Wing, null);

            List<FashionSaveData> fashionSaveDataList = ServerDataHelper.LoadServerDataList<FashionSaveData>(data, "FashionData");
            LoadFashionData(null, fashionSaveDataList);
        }

        /// <summary>
        /// Creates new PetInfo objects from all local pet definitions, then puts the saved pets
        /// into slots numbered from 1 in save-data order.
        /// </summary>
        public void RefreshPetData(JsonData data)
        {
            JsonData petData = data["HeroPetSlotData"];
            List<PetInfo> tempList = new List<PetInfo>();
            List<PetSaveData> PetSaveDatas = JsonHelper.JsonToClasses<PetSaveData>(petData.ToString());
            MonoSingleton<LocalData>.Instance.AllPetData.ForEach(delegate(PetData t)
            {
                tempList.Add(new PetInfo(t));
            });

            // The slot dictionary is created once and then cleared on each refresh.
            if(currentPetSlot == null)
            {
                currentPetSlot = new Dictionary<ObscuredInt, PetInfo>();
            }
            currentPetSlot.Clear();

            int count = 1;
            foreach (var item in PetSaveDatas)
            {
                PetInfo temp = tempList.Find(t => t.PetID == item.PetId);
                temp.ResolveData(item);
                currentPetSlot.Add(count, temp);
                count++;
            }
        }

        /// <summary>
        /// IsInGuild is read first; the icon, level and name are read only when it is true, so for
        /// a player not in a guild they keep their earlier values.
        /// </summary>
        public void RefreshGuildData(JsonData data)
        {
            JsonData guildData = data["GuildData"];

            if(MySimpleGuildData == null)
            {
                MySimpleGuildData = new SimpleGuildData();
            }

            MySimpleGuildData.IsInGuild = bool.Parse(guildData["IsInGuild"].ToString());

            if(MySimpleGuildData.IsInGuild == true)
            {
                MySimpleGuildData.GuildIconID = int.Parse(guildData["GuildIconID"].ToString());
                MySimpleGuildData.GuildLevel = int.Parse(guildData["GuildLevel"].ToString());
                MySimpleGuildData.GuildName = guildData["GuildName"].ToString();
                MySimpleGuildData.IsInGuild = bool.Parse(guildData["IsInGuild"].ToString());
            }
        }

    }

    /// <summary>
    /// An immutable-identity history entry; win flag, rank change and meet time are public fields
    /// set once by the constructor.
    /// </summary>
    public class PvpRecordInfo
    {
        public string UUID { get; private set; }
        public int FightPower { get; private set; }
        public string Name { get; private set; }
        public HeroType HeroType { get; private set; }
        public int FrameId { get; set; }          //头像框
        public int CurLevel { get; private set; }
        /// <summary>
        /// Same split of the raw value as PvpSimpleInfo: raw 5 gives UpgradeLevel 3 and RebornLevel
        /// 2.
        /// </summary>
        public int UpgradeLevel { get { return upgradeLevel / 2 + upgradeLevel % 2; } }
        public int RebornLevel { get { return upgradeLevel / 2; } }

        public DateTime PvpMeetTime;
        public bool IsWin;
        public int RankDelta;

        public int CardType;      //vip 等级

        public int Privilege;    //月卡是否有特权

        private int upgradeLevel;

        public PvpRecordInfo(string uuId, int fightPower, string name, HeroType heroType, int curLevel, DateTime pvpMeetTime, bool isWin, int rankDelta, int cardType, int privilege,int upgradeLevel)
        {
            UUID = uuId;
            FightPower = fightPower;
            Name = name;
            HeroType = heroType;
            CurLevel = curLevel;
            PvpMeetTime = pvpMeetTime;
            IsWin = isWin;
            RankDelta = rankDelta;
            CardType = cardType;
            Privilege = privilege;
            this.upgradeLevel = upgradeLevel;
        }
    }

}

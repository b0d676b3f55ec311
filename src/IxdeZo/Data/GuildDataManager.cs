/*
 * Keeps the client's copy of the player's guild state and carries every guild exchange with the
 * server. Public request methods each build a JsonData holding the current hero's UUID plus any
 * arguments and pass it to ServerManager.Send. OnServerMessage receives replies and pushes by
 * event name and routes them to the private Deal* parsers. Those parsers rewrite
 * MyCurrentGuildStatus or CurShowDataList, then raise named UserDataEventManager events so open
 * windows redraw. Some replies change hero currencies, guild gold or tech flags using values a
 * caller staged earlier in donatingInfo or LearningTech, so those must be set before sending the
 * matching request. Guild gold and the guild boss reward records are saved both locally and
 * through ServerDataManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using FensaVel.UI;
using FensaVel;
using XLua;
using IxdeZo.Stage;
using IxdeZo.Utils;

namespace IxdeZo.Data
{
    /// <summary>
    /// A singleton exposed to XLua and marked for hotfix. Its state lives in public fields that
    /// windows read directly after each refresh event, so replacing or clearing those fields is
    /// visible to every open view.
    /// </summary>
    [Hotfix]
    [LuaCallCSharp]
    public class GuildDataManager: Singleton<GuildDataManager>
    {
        /// <summary>
        /// Hooks this manager to all server messages and to the login-time data event. Delegates
        /// added with += are not de-duplicated, so calling this twice would make every reply run
        /// its handler twice.
        /// </summary>
        public override void InitEventListener()
        {
            ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
            AccountManager.Instance.TimeRelateEvent += DealInitGuildData;
        }

        #region GuildInfo
        /// <summary>
        /// The whole object is replaced by ResetModule and DealGuildMainData. Code that keeps a
        /// reference to an older instance will not see later updates, so it should be read through
        /// this field each time.
        /// </summary>
        public GuildStatusInfo MyCurrentGuildStatus = new GuildStatusInfo();
        /// <summary>
        /// Rows for the guild list screen. Both the search reply and the recommended-list reply
        /// fill it through DealSearchGuildResult, and an empty search result clears it.
        /// </summary>
        public List<GuildShowData> CurShowDataList = new List<GuildShowData>();
        /// <summary>
        /// Backing value for the player's guild currency, starting at zero until one of the load
        /// methods assigns it.
        /// </summary>
        private int myGuildGoldNumber = 0;
        /// <summary>
        /// Every assignment, including the += and -= in the reply handlers and the load methods,
        /// raises "GuildGold" with the old and new value and saves through SaveGuildCommonData. For
        /// example, going from 100 to 130 fires OnValueChange(100, 130, "GuildGold") and then
        /// writes 130 locally and to the server.
        /// </summary>
        public int MyGuildGoldNumber
        {
            set
            {
                // The old value is captured before the overwrite so listeners get the previous
                // amount as the first argument.
                int i = myGuildGoldNumber;
                myGuildGoldNumber = value;
                UserDataEventManager.Instance.OnValueChange(i, myGuildGoldNumber, "GuildGold");
                SaveGuildCommonData();
            }
            get
            {
                return myGuildGoldNumber;
            }
        }
        /// <summary>
        /// Donation tier staged by the caller before GuildDonate. The guildDonate reply reads its
        /// ValueDescribe, CostValue and GetValue1 to charge the hero and credit guild gold, then
        /// sets it back to null.
        /// </summary>
        public GuildCommonSetting donatingInfo = null;
        public int SendingGeniusFragID = 0;
        /// <summary>
        /// Tech entry staged by the caller before LearnNewGuildTech. The learnGuildTech reply uses
        /// its techLevel, bonusType and costGold to mark purchases and spend guild gold.
        /// </summary>
        public GuildTechItemData LearningTech = null;
        /// <summary>
        /// Drops all guild state except TechInfo and marks the player as not in a guild. Keeping
        /// TechInfo means its HP and damage item lists stay filled, so DealInitGuildData will not
        /// rebuild them after a reset.
        /// </summary>
        public void ResetModule()
        {
            GuildTechInfo tempdata = MyCurrentGuildStatus.TechInfo;
            MyCurrentGuildStatus = new GuildStatusInfo();
            MyCurrentGuildStatus.TechInfo = tempdata;
            MyCurrentGuildStatus.IsInGuild = false;
        }
        /// <summary>
        /// Handles the login-time payload under guildSimpleData. Unlike DealGuildMainData it writes
        /// into the existing status object field by field instead of replacing it. int.Parse and
        /// bool.Parse throw FormatException if a value's text is not a number or boolean.
        /// </summary>
        void DealInitGuildData(LitJson.JsonData data)
        {
            LitJson.JsonData basicGuildData = data["guildSimpleData"];

            bool isInGuild = bool.Parse(basicGuildData["isInGuild"].ToString());
            int guilctIconID = int.Parse(basicGuildData["iconID"].ToString());
            string guildName = basicGuildData["guildName"].ToString();

            int myHPLevel = int.Parse(basicGuildData["HPLevel"].ToString());
            int myDMGLevel = int.Parse(basicGuildData["DMGLevel"].ToString());
            int guildLevel = int.Parse(basicGuildData["GuildLevel"].ToString());

            int remainDonateChance = int.Parse(basicGuildData["remainDonateChance"].ToString());
            int myDonateLevelToday = int.Parse(basicGuildData["myDonateLevelToday"].ToString());


            // Stored tech levels are updated from every init payload, even when the item lists
            // below are not rebuilt.
            MyCurrentGuildStatus.TechInfo.myHPTechLevel = myHPLevel;
            MyCurrentGuildStatus.TechInfo.myDMGTechLevel = myDMGLevel;

            MyCurrentGuildStatus.IsInGuild = isInGuild;
            MyCurrentGuildStatus.BasicGuildData.GuildIconID = guilctIconID;
            MyCurrentGuildStatus.BasicGuildData.GuildName = guildName;
            MyCurrentGuildStatus.BasicGuildData.GuildLevel = guildLevel;

            MyCurrentGuildStatus.DonateInfo.RemainChance = remainDonateChance;
            MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday = myDonateLevelToday;

            // The item lists are rebuilt only when at least one of them is empty, so purchase
            // flags set later by learnGuildTech survive further init payloads. When both lists
            // already have items, new HPLevel or DMGLevel values change only the stored levels,
            // not the items' flags.
            if (MyCurrentGuildStatus.TechInfo.HPTechDataList.Count == 0 || MyCurrentGuildStatus.TechInfo.DMGTechDataList.Count == 0)
            {
                MyCurrentGuildStatus.TechInfo.HPTechDataList.Clear();
                MyCurrentGuildStatus.TechInfo.DMGTechDataList.Clear();
                // One HP item and one damage item are created per GuildTechSettingList entry, so
                // both lists end with the same length and positions, which the learnGuildTech
                // handler relies on when it matches by techLevel.
                for (int i = 0; i < MonoSingleton<LocalData>.Instance.GuildTechSettingList.Count; i++)
                {
                    // The flag passed is true only when the index is below both the tech level and
                    // the guild level. With HPLevel 3 and GuildLevel 2, indexes 0 and 1 get true
                    // and every later index gets false.
                    GuildTechItemData tempHp = new GuildTechItemData(MonoSingleton<LocalData>.Instance.GuildTechSettingList[i],
                        i < myHPLevel && i < MyCurrentGuildStatus.BasicGuildData.GuildLevel, GuildTechBonusType.HP);
                    GuildTechItemData tempDmg = new GuildTechItemData(MonoSingleton<LocalData>.Instance.GuildTechSettingList[i],
                        i < myDMGLevel && i < MyCurrentGuildStatus.BasicGuildData.GuildLevel, GuildTechBonusType.Damage);
                    MyCurrentGuildStatus.TechInfo.HPTechDataList.Add(tempHp);
                    MyCurrentGuildStatus.TechInfo.DMGTechDataList.Add(tempDmg);
                }
            }

            // Sends TechInfo's current HP and damage bonus values to the server once the levels
            // above have been written.
            SaveMyTechBonus();

            // Builds the boss info list from local tables the first time data arrives; later calls
            // leave a filled list alone.
            PrepareLocalData();
        }
        /// <summary>
        /// Parses the main guild payload into a brand-new GuildStatusInfo that replaces the current
        /// one. TechInfo goes into the constructor, and the two donate counters and BossInfo are
        /// copied over explicitly, so those survive a main-data refresh while everything else comes
        /// from this payload.
        /// </summary>
        void DealGuildMainData(LitJson.JsonData data)
        {
            bool isInGuild = bool.Parse(data["isInGuild"].ToString());
            int curExp = int.Parse(data["curExp"].ToString());
            int needExp = int.Parse(data["needExp"].ToString());
            string leaderName = data["leaderName"].ToString();
            string des = data["guildDes"].ToString();
            // Enum.Parse accepts a member name or its numeric text and throws ArgumentException
            // for any other string.
            GuildAuthor author = (GuildAuthor)System.Enum.Parse(typeof(GuildAuthor), data["guildAuthor"].ToString());

            // The guildShowData sub-object holds the same fields as a row in the search result,
            // parsed the same way into a GuildShowData.
            LitJson.JsonData showData = data["guildShowData"];
            string guildName = showData["guildName"].ToString();
            int guildicon = int.Parse(showData["guildIconID"].ToString());
            int guildLevel = int.Parse(showData["guildLevel"].ToString());
            int guildRank = int.Parse(showData["guildRank"].ToString());
            int totalPower = int.Parse(showData["guildTotalPower"].ToString());
            int entryPower = int.Parse(showData["entryPower"].ToString());
            int curMember = int.Parse(showData["curMember"].ToString());
            TermsOfEntry entryTerm = (TermsOfEntry)System.Enum.Parse(typeof(TermsOfEntry), showData["entryTerm"].ToString());
            int maxNumber = int.Parse(showData["curMaxMember"].ToString());
            int guildID = int.Parse(showData["guildID"].ToString());
            GuildShowData datal = new GuildShowData(guildName, guildicon, guildLevel, guildRank, totalPower, entryPower, curMember, maxNumber, entryTerm, guildID);

            // Taken before the replacement below, since the new status object would otherwise lose
            // the tech lists, today's donate counters and the boss state.
            GuildTechInfo temp = MyCurrentGuildStatus.TechInfo;
            int tempmyDonateLevelToday = MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday;
            int tempremainDonateChance = MyCurrentGuildStatus.DonateInfo.RemainChance;
            GuildBossModuleInfo bossinfo = MyCurrentGuildStatus.BossInfo;

            // Only the two donate counters are copied back afterwards, not the donate log list, so
            // that list needs a donate payload to refill it, as DealAllGuildData provides.
            GuildStatusInfo tempStatus = new GuildStatusInfo(datal, curExp, needExp, leaderName, author, des, temp);
            MyCurrentGuildStatus = tempStatus;
            MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday = tempmyDonateLevelToday;
            MyCurrentGuildStatus.DonateInfo.RemainChance = tempremainDonateChance;
            MyCurrentGuildStatus.BossInfo = bossinfo;

            // Cleared before filling so the member list holds exactly the members in this payload,
            // whatever the constructor left in it.
            MyCurrentGuildStatus.GuildMemberList.Clear();
            LitJson.JsonData rankData = data["guildMemberList"];
            for (int i = 0; i < rankData.Count; i++)
            {
                LitJson.JsonData tempdata = rankData[i];
                // Each member row is handed whole to GuildMemberInfo, which does its own parsing.
                GuildMemberInfo memberData = new GuildMemberInfo(tempdata);
                MyCurrentGuildStatus.GuildMemberList.Add(memberData);
            }

            // The log list is cleared and rebuilt in payload order, like the member list.
            MyCurrentGuildStatus.GuildLogList.Clear();
            LitJson.JsonData logData = data["guildLogList"];
            for (int m = 0; m < logData.Count; m++)
            {
                LitJson.JsonData tempdata = logData[m];
                GuildCommonLogData logItemInfo = new GuildCommonLogData();
                logItemInfo.Name = tempdata["name"].ToString();
                // Log actions are parsed from text into GuildCommonAction; unknown action text
                // makes Enum.Parse throw and stops the rest of this method.
                logItemInfo.Action = (GuildCommonAction)System.Enum.Parse(typeof(GuildCommonAction), tempdata["action"].ToString());
                MyCurrentGuildStatus.GuildLogList.Add(logItemInfo);
            }

            // The bonus values are sent again because TechInfo now hangs off the new status
            // object. The two events carry dummy values; listeners use only the event name.
            SaveMyTechBonus();
            UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshGuildData");
            UserDataEventManager.Instance.OnValueChange(1, 1, "refreshGuildBossRankPopup");
        }
        /// <summary>
        /// Replaces the donate log and today's donate counters from a donate payload. The log is
        /// cleared first, so a payload with an empty list leaves it empty.
        /// </summary>
        void DealGuildDonateData(LitJson.JsonData data)
        {
            MyCurrentGuildStatus.DonateInfo.DonateLogDataList.Clear();
            int remainDonateChance = int.Parse(data["remainDonateChance"].ToString());
            int myDonateLevelToday = int.Parse(data["myDonateLevelToday"].ToString());

            LitJson.JsonData donateLogData = data["guildDonateLogList"];
            for (int n = 0; n < donateLogData.Count; n++)
            {
                LitJson.JsonData tempdata = donateLogData[n];
                GuildDonateLogData logItemInfo = new GuildDonateLogData();
                logItemInfo.Name = tempdata["name"].ToString();
                logItemInfo.DonateLevel = int.Parse(tempdata["level"].ToString());
                MyCurrentGuildStatus.DonateInfo.DonateLogDataList.Add(logItemInfo);
            }
            // The counters are written after the log loop, so if a log row fails to parse they
            // keep their old values.
            MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday = myDonateLevelToday;
            MyCurrentGuildStatus.DonateInfo.RemainChance = remainDonateChance;
            UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshGuildDonateData");
        }
        /// <summary>
        /// The task payload is not read; this only tells task views to refresh.
        /// </summary>
        void DealGuildTaskData(LitJson.JsonData data)
        {
            UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshGuildTaskData");
        }
        /// <summary>
        /// Reads guildBossData from the object passed in. The boss replies pass data["guildData"],
        /// and DealAllGuildData passes the same kind of object, so the path is
        /// guildData.guildBossData either way. Damage totals are parsed as double.
        /// </summary>
        void DealGuildBossData(LitJson.JsonData data)
        {
            LitJson.JsonData bossData = data["guildBossData"];
            MyCurrentGuildStatus.BossInfo.MyGuildTotalDamage = double.Parse(bossData["myGuildTotalDMG"].ToString());
            MyCurrentGuildStatus.BossInfo.ChallengeChanceRemain = int.Parse(bossData["chanceRemain"].ToString());
            MyCurrentGuildStatus.BossInfo.TotalDamage = double.Parse(bossData["myTotalDMG"].ToString());
            MyCurrentGuildStatus.BossInfo.EncourageCount = int.Parse(bossData["encourageCount"].ToString());
            MyCurrentGuildStatus.BossInfo.IsGuildBossFightAvailable = bool.Parse(bossData["fightAvailable"].ToString());

            LitJson.JsonData bossDataLit = bossData["guildBossSimpleDataList"];
            // The boss list is cleared and rebuilt in payload order; GetAttendReward reads it by
            // LevelID - 1, so position i must hold the boss with LevelID i + 1.
            MyCurrentGuildStatus.BossInfo.GuildBossDataList.Clear();
            for (int n = 0; n < bossDataLit.Count; n++)
            {
                LitJson.JsonData tempdata = bossDataLit[n];
                GuildBossSimpleData bossInfo = new GuildBossSimpleData();
                bossInfo.BossID = int.Parse(tempdata["bossID"].ToString());
                // HPRemain is read later as the previous progress value shown in the attend reward
                // popup.
                bossInfo.HPRemain = float.Parse(tempdata["hpRemain"].ToString());
                bossInfo.IsDefeated = bool.Parse(tempdata["isDefeated"].ToString());
                MyCurrentGuildStatus.BossInfo.GuildBossDataList.Add(bossInfo);
            }

            UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshGuildBossData");
        }

        /// <summary>
        /// Takes the rank array itself rather than a wrapper object. No refresh event is raised
        /// here; the getGuildBossRankData reply opens the damage popup right after this returns.
        /// </summary>
        void DealGuildBossRankData(LitJson.JsonData rankList)
        {
            MyCurrentGuildStatus.BossInfo.GuildRankDataList.Clear();
            for (int n = 0; n < rankList.Count; n++)
            {
                LitJson.JsonData tempdata = rankList[n];
                GuildBossGuildRankShowData rankInfo = new GuildBossGuildRankShowData();
                rankInfo.GuildIconID = int.Parse(tempdata["iconID"].ToString());
                rankInfo.GuildRank = int.Parse(tempdata["rank"].ToString());
                rankInfo.GuildName = tempdata["name"].ToString();
                rankInfo.GuildLevel = int.Parse(tempdata["level"].ToString());
                rankInfo.TotalPower = int.Parse(tempdata["totalPower"].ToString());
                rankInfo.TotalDMG = double.Parse(tempdata["totalDamage"].ToString());
                MyCurrentGuildStatus.BossInfo.GuildRankDataList.Add(rankInfo);
            }
        }

        /// <summary>
        /// Reads guildGiftData from whatever object it is given. The gift replies pass the whole
        /// message, while DealAllGuildData passes the guildData object, so the key must sit at the
        /// top of each.
        /// </summary>
        void DealGuildGiftData(LitJson.JsonData data)
        {
            // The request list is cleared before the chance count is read, so a parse failure
            // below leaves it partly filled.
            MyCurrentGuildStatus.GiftInfo.RequestList.Clear();
            LitJson.JsonData giftData = data["guildGiftData"];

            int chanceRemain = int.Parse(giftData["chanceRemain"].ToString());
            MyCurrentGuildStatus.GiftInfo.RequestChanceRemain = chanceRemain;

            LitJson.JsonData requestData = giftData["guildRequestList"];
            for (int n = 0; n < requestData.Count; n++)
            {
                LitJson.JsonData tempdata = requestData[n];
                GeniusGiftRequestData requestInfo = new GeniusGiftRequestData();
                requestInfo.RequestID = int.Parse(tempdata["requestID"].ToString());
                requestInfo.GeniusID = int.Parse(tempdata["geniusID"].ToString());
                requestInfo.CurNumber = int.Parse(tempdata["curNumber"].ToString());
                requestInfo.TotalNeedNumber = int.Parse(tempdata["totalNumber"].ToString());
                requestInfo.MemberName = tempdata["memberName"].ToString();
                requestInfo.MemberUUID = tempdata["memberUUID"].ToString();

                // Despite its name, geniusID here holds the mySendCount value from the row.
                int geniusID = int.Parse(tempdata["mySendCount"].ToString());
                // Remaining sends are the genius's GiftNum minus what this player already sent,
                // floored at zero. With GiftNum 5 and mySendCount 2 this gives 3; with mySendCount
                // 7 it gives -2, which the check below turns into 0.
                requestInfo.MyGiftTimeRemain = GeniusManager.Instance.GetGeniusInfoById(requestInfo.GeniusID).GiftNum - geniusID;
                if (requestInfo.MyGiftTimeRemain < 0)
                {
                    requestInfo.MyGiftTimeRemain = 0;
                }
                MyCurrentGuildStatus.GiftInfo.RequestList.Add(requestInfo);
            }

            UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshGuildGiftData");
        }
        /// <summary>
        /// Full refresh for getMyGuildData. ResetModule runs first, then DealGuildMainData replaces
        /// the status object, and only after that do the donate, task, boss and gift parsers write
        /// into the new object; running them before the main parser would lose their data. The last
        /// event passes the same gold value twice so gold displays redraw.
        /// </summary>
        void DealAllGuildData(LitJson.JsonData data)
        {
            ResetModule();
            DealGuildMainData(data);
            DealGuildDonateData(data);
            DealGuildTaskData(data);
            DealGuildBossData(data);
            DealGuildGiftData(data);
            UserDataEventManager.Instance.OnValueChange(MyGuildGoldNumber, MyGuildGoldNumber, "GuildGold");
        }
        /// <summary>
        /// Rebuilds CurShowDataList from guildDataList for both search results and the recommended
        /// list, then raises RefreshGuildList once after the loop.
        /// </summary>
        void DealSearchGuildResult(LitJson.JsonData datal)
        {
            LitJson.JsonData rankData = datal["guildDataList"];
            CurShowDataList.Clear();
            for (int i = 0; i < rankData.Count; i++)
            {
                LitJson.JsonData tempdata = rankData[i];
                string guildName = tempdata["guildName"].ToString();
                int guildicon = int.Parse(tempdata["guildIconID"].ToString());
                int guildLevel = int.Parse(tempdata["guildLevel"].ToString());
                int guildRank = int.Parse(tempdata["guildRank"].ToString());
                int totalPower = int.Parse(tempdata["guildTotalPower"].ToString());
                int entryPower = int.Parse(tempdata["entryPower"].ToString());
                int curMember = int.Parse(tempdata["curMember"].ToString());
                // An entryTerm that is neither a TermsOfEntry name nor a number throws here and
                // leaves the list partly rebuilt.
                TermsOfEntry entryTerm = (TermsOfEntry)System.Enum.Parse(typeof(TermsOfEntry), tempdata["entryTerm"].ToString());
                int maxNumber = int.Parse(tempdata["curMaxMember"].ToString());
                int guildID = int.Parse(tempdata["guildID"].ToString());
                GuildShowData temp = new GuildShowData(guildName, guildicon, guildLevel, guildRank, totalPower, entryPower, curMember, maxNumber, entryTerm, guildID);
                CurShowDataList.Add(temp);
            }
            UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshGuildList");
        }

        /// <summary>
        /// Requests the full guild bundle; the reply runs DealAllGuildData.
        /// </summary>
        public void GetMyGuildData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getMyGuildData", tosend, "getMyGuildData");
        }

        /// <summary>
        /// The Init* requests get the same data as the Get* ones, but their replies also switch
        /// windows. This reply parses main data and opens GuildMainWindow.
        /// </summary>
        public void InitGuildMainData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("initGuildMainData", tosend, "initGuildMainData");
        }

        /// <summary>
        /// The reply only parses main data and raises the Attri total-power event, leaving windows
        /// as they are.
        /// </summary>
        public void GetGuildMainData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getGuildMainData", tosend, "getGuildMainData");
        }

        /// <summary>
        /// The reply refreshes the donate log and counters without changing windows.
        /// </summary>
        public void GetGuildDonateData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getGuildDonateData", tosend, "getGuildDonateData");
        }

        /// <summary>
        /// The reply parses donate data, then closes GuildMainWindow and opens GuildDonateWindow.
        /// </summary>
        public void InitGuildDonateData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("initGuildDonateData", tosend, "initGuildDonateData");
        }

        /// <summary>
        /// The reply updates BossInfo and raises RefreshGuildBossData.
        /// </summary>
        public void GetGuildBossData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getGuildBossData", tosend, "getGuildBossData");
        }

        /// <summary>
        /// The reply parses boss data, then swaps GuildMainWindow for GuildBossWindow.
        /// </summary>
        public void InitGuildBossData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("initGuildBossData", tosend, "initGuildBossData");
        }

        /// <summary>
        /// The reply carries no parsed content; it only raises RefreshGuildTaskData.
        /// </summary>
        public void GetGuildTaskData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getGuildTaskData", tosend, "getGuildTaskData");
        }

        /// <summary>
        /// The reply swaps GuildMainWindow for GuildTaskWindow after raising the task refresh
        /// event.
        /// </summary>
        public void InitGuildTaskData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("initGuildTaskData", tosend, "initGuildTaskData");
        }

        public void GetGuildTechData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getGuildTechData", tosend, "getGuildTechData");
        }

        public void InitGuildTechData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("initGuildTechData", tosend, "initGuildTechData");
        }

        /// <summary>
        /// The reply rebuilds the gift request list; this is also re-sent after every fragment send
        /// and every new request.
        /// </summary>
        public void GetGuildGiftData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getGuildGiftData", tosend, "getGuildGiftData");
        }

        /// <summary>
        /// The reply rebuilds gift data, then swaps GuildMainWindow for GuildGiftWindow.
        /// </summary>
        public void InitGuildGiftData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("initGuildGiftData", tosend, "initGuildGiftData");
        }

        /// <summary>
        /// The ID is sent as text, like every number in these payloads. On success the reply resets
        /// local state, parses the new guild's main data and opens GuildMainWindow.
        /// </summary>
        public void AskToJoinGuild(int GuildID)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["targetGuildID"] = (GuildID).ToString();
            ServerManager.Instance.Send("joinAGuild", tosend, "joinAGuild");
        }

        /// <summary>
        /// The reply is parsed by the same method as search results, so it replaces whatever the
        /// last search showed.
        /// </summary>
        public void RefreshJoinGuildList()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getRecomGuildList", tosend, "getRecomGuildList");
        }

        /// <summary>
        /// The search text is sent as given, with no trimming or length check here.
        /// </summary>
        public void SearchGuild(string name)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["searchString"] = name;
            ServerManager.Instance.Send("searchGuild", tosend, "searchGuild");
        }

        /// <summary>
        /// The entry mode is sent as its enum name through ToString. On success the creation cost
        /// is taken from the hero's diamonds locally before the new guild's data is parsed.
        /// </summary>
        public void AskToCreateGuild(string name, int badgeID, TermsOfEntry entry, int needpower, string des)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["guildName"] = name;
            tosend["badgeID"] = badgeID.ToString();
            tosend["entryMode"] = entry.ToString();
            tosend["needPower"] = needpower.ToString();
            tosend["guildDes"] = des;
            ServerManager.Instance.Send("createAGuild", tosend, "createAGuild");
        }

        /// <summary>
        /// On success the reply clears local guild state and closes every guild window.
        /// </summary>
        public void ExitGuild()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("exitGuild", tosend, "exitGuild");
        }

        /// <summary>
        /// Sends the editable settings; the guild name cannot be changed through this request. A
        /// success reply under this event name re-parses main data.
        /// </summary>
        public void ChangeGuildSetting(int badgeID, TermsOfEntry entry, int needpower, string des)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["badgeID"] = badgeID.ToString();
            tosend["entryMode"] = entry.ToString();
            tosend["needPower"] = needpower.ToString();
            tosend["guildDes"] = des;
            ServerManager.Instance.Send("changeGuildSetting", tosend);
        }

        /// <summary>
        /// The guild ID comes from the current status, so main data must have been loaded first, or
        /// the ID left after a reset is sent.
        /// </summary>
        public void DissolveGuild()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["guildID"] = Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BasicGuildData.GuildID.ToString();
            ServerManager.Instance.Send("dissolveGuild", tosend, "dissolveGuild");
        }

        /// <summary>
        /// Hands leadership to the member with this UUID; on success the reply re-parses main data
        /// and closes GuildMemberInfoPopup.
        /// </summary>
        public void ChangeLeader(string UUID)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["memberUUID"] = UUID;
            ServerManager.Instance.Send("changeGuildLeader", tosend, "changeGuildLeader");
        }

        /// <summary>
        /// On success the reply re-parses main data so the member list drops the kicked member.
        /// </summary>
        public void KickMember(string UUID)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["memberUUID"] = UUID;
            ServerManager.Instance.Send("kickGuildMember", tosend, "kickGuildMember");
        }

        /// <summary>
        /// Raises a member's rank; the affected member receives an authorImproved push.
        /// </summary>
        public void ImproveMember(string UUID)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["memberUUID"] = UUID;
            ServerManager.Instance.Send("authorImprove", tosend, "authorImprove");
        }

        /// <summary>
        /// Lowers a member's rank; the affected member receives an authorDemoted push.
        /// </summary>
        public void DemoteMember(string UUID)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["memberUUID"] = UUID;
            ServerManager.Instance.Send("authorDemote", tosend, "authorDemote");
        }

        /// <summary>
        /// Set donatingInfo to the chosen tier before calling, because the reply charges the hero
        /// and credits guild gold from that staged entry rather than from these arguments.
        /// </summary>
        public void GuildDonate(int lvl, int goldBonus, int expBonus)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["donateLvl"] = lvl.ToString();
            tosend["getGold"] = goldBonus.ToString();
            tosend["getExp"] = expBonus.ToString();
            ServerManager.Instance.Send("guildDonate", tosend, "guildDonate");
        }

        /// <summary>
        /// The fragment is spent only when the server confirms, using the genius ID echoed in the
        /// reply.
        /// </summary>
        public void TrySendAGeniusFrag(int requestID, int geniusID, string memberUUID, int upperLimitTime)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["requestID"] = requestID.ToString();
            tosend["geniusID"] = geniusID.ToString();
            tosend["memberUUID"] = memberUUID;
            tosend["upperLimit"] = upperLimitTime.ToString();
            ServerManager.Instance.Send("sendAGeniusFrag", tosend, "sendAGeniusFrag");
        }

        /// <summary>
        /// Posts a request for totalNeed fragments of one genius; on success the gift list is
        /// fetched again and GuildGeniusRequestPopup closes.
        /// </summary>
        public void SendGeniusRequest(int geniusID, int totalNeed)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["geniusID"] = geniusID.ToString();
            tosend["totalNeed"] = totalNeed.ToString();
            ServerManager.Instance.Send("sendGeniusRequest", tosend, "sendGeniusRequest");
        }

        /// <summary>
        /// The reply fills the guild rank list and opens GuildBossDamagePopup; a failed reply shows
        /// nothing.
        /// </summary>
        public void AskForGuildBossRankData()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getGuildBossRankData", tosend, "getGuildBossRankData");
        }

        /// <summary>
        /// Called from EndGuildBossFight with the damage total for the fight and the selected
        /// boss's LevelID.
        /// </summary>
        public void UploadGuildBossFightDamage(int damage, int ID)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["damage"] = damage.ToString();
            tosend["bossID"] = ID.ToString();
            ServerManager.Instance.Send("guildBossFightDamageData", tosend);
        }

        /// <summary>
        /// The reply starts the stage fight and swaps GuildBossWindow for FightWindow.
        /// </summary>
        public void StartGuildBossFight(int ID)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["bossID"] = ID.ToString();
            ServerManager.Instance.Send("guildBossFightStart", tosend, "guildBossFightStart");
        }

        /// <summary>
        /// On success the reply charges diamonds by the current encourage count and then increments
        /// it.
        /// </summary>
        public void EncourageGuildBossFight()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("encourageGuildBossFight", tosend, "encourageGuildBossFight");
        }

        /// <summary>
        /// On success the reply only shows a message; no local reward record changes here.
        /// </summary>
        public void TryGetGuildBossRankReward()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getGuildBossRankReward", tosend, "getGuildBossRankReward");
        }

        /// <summary>
        /// Sends TechInfo's HP and damage bonus values. It runs after init data, after each
        /// main-data parse and after a tech is learned, so the server stays in step with the local
        /// tech state.
        /// </summary>
        public void SaveMyTechBonus()
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["HPBonus"] = MyCurrentGuildStatus.TechInfo.HPbonusValue.ToString();
            tosend["DMGBonus"] = MyCurrentGuildStatus.TechInfo.DMGbonusValue.ToString();
            ServerManager.Instance.Send("saveTechBonus", tosend);
        }

        /// <summary>
        /// Set LearningTech to the entry being bought before calling; the reply uses that entry,
        /// not these arguments, to update local state.
        /// </summary>
        public void LearnNewGuildTech(int techLevel, string type)
        {
            LitJson.JsonData tosend = new LitJson.JsonData();
            tosend["myUUID"] = User.Me.CurHero.HeroUUID;
            tosend["level"] = techLevel.ToString();
            tosend["type"] = type;
            ServerManager.Instance.Send("learnGuildTech", tosend, "learnGuildTech");
        }


        /// <summary>
        /// Each branch is a separate if; the event names are distinct, so one message runs at most
        /// one branch. Request replies read isSuccess and, on failure, usually show the server's
        /// error text, while push events such as becomeGuildLeader and kickedFromGuild act without
        /// checking it.
        /// </summary>
        private void OnServerMessage(string eventName, JsonData data)
        {
            // A server push that clears every guild boss reward claim flag and saves the cleared
            // records.
            if (eventName == "needRefreshGuildBossReward")
            {
                RefreshGuildBossReward();
            }
            if (eventName == "getMyGuildData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealAllGuildData(data["guildData"]);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            // Besides refreshing main data, this raises the Attri total-power event so stats that
            // depend on guild data are recalculated.
            if (eventName == "getGuildMainData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildMainData(data["guildData"]);
                    TotalPowerChangeEvent.Instance.OnValueChange(null, null, "Attri");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            if (eventName == "initGuildMainData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildMainData(data["guildData"]);
                    MMUIManager.Instance.OpenWindow("GuildMainWindow");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }

            // Donate replies pass data["guildData"]; the donate parser then reads its keys
            // directly from that object.
            if (eventName == "getGuildDonateData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildDonateData(data["guildData"]);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            // The main window is closed before the sub-window opens, so only one guild page is
            // shown at a time.
            if (eventName == "initGuildDonateData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildDonateData(data["guildData"]);
                    MMUIManager.Instance.CloseWindow("GuildMainWindow");
                    MMUIManager.Instance.OpenWindow("GuildDonateWindow");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }

            if (eventName == "getGuildTaskData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildTaskData(data["guildData"]);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            if (eventName == "initGuildTaskData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildTaskData(data["guildData"]);
                    MMUIManager.Instance.CloseWindow("GuildMainWindow");
                    MMUIManager.Instance.OpenWindow("GuildTaskWindow");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }

            // Gift replies pass the whole message, because the gift parser looks up guildGiftData
            // itself.
            if (eventName == "getGuildGiftData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildGiftData(data);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            if (eventName == "initGuildGiftData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildGiftData(data); 
                    MMUIManager.Instance.CloseWindow("GuildMainWindow");
                    MMUIManager.Instance.OpenWindow("GuildGiftWindow");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }

            if (eventName == "getGuildBossData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildBossData(data["guildData"]);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            if (eventName == "initGuildBossData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildBossData(data["guildData"]);
                    MMUIManager.Instance.CloseWindow("GuildMainWindow");
                    MMUIManager.Instance.OpenWindow("GuildBossWindow");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            // On failure the error code is compared as text. Code "1" empties the list and still
            // raises RefreshGuildList so the screen clears; code "0" shows a fixed network
            // message; any other code shows nothing.
            if (eventName == "searchGuild")
            {
                if ((bool)data["isSuccess"])
                {
                    DealSearchGuildResult(data);
                }
                else
                {
                    if (data["errorCode"].ToString() == "1")
                    {
                        //搜索到的公会为空
                        CurShowDataList.Clear();
                        UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshGuildList");
                    }
                    if (data["errorCode"].ToString() == "0")
                    {
                        MessageHelper.ShowShortMessage(new string[] { "服务器或网络错误" });
                    }
                }
            }

            // ResetModule runs before parsing so no member, log or boss data from an earlier guild
            // remains.
            if (eventName == "joinAGuild")
            {
                if ((bool)data["isSuccess"])
                {
                    ResetModule();

                    DealGuildMainData(data["guildData"]);
                    MessageHelper.ShowShortMessage(new string[] { "成功加入公会" });
                    MMUIManager.Instance.OpenWindow("GuildMainWindow");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }

            }
            if (eventName == "getRecomGuildList")
            {
                if ((bool)data["isSuccess"])
                {
                    DealSearchGuildResult(data);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            // The cost defaults to 1000 unless a GuildCommonSetting has ValueDescribe
            // "CreateGuildCost"; if several match, the last one wins. With a CostValue of 500 and
            // 2000 diamonds, the hero is left with 1500.
            if (eventName == "createAGuild")
            {
                if ((bool)data["isSuccess"])
                {
                    float cost = 1000;
                    foreach (GuildCommonSetting setting in MonoSingleton<LocalData>.Instance.GuildCommonSettingList)
                    {
                        if (setting.ValueDescribe == "CreateGuildCost")
                        {
                            cost = setting.CostValue;
                        }
                    }
                    // Both sides are cast to int, so a fractional cost is truncated before
                    // subtraction.
                    User.Me.CurHero.Diamond = (int)User.Me.CurHero.Diamond - (int)cost;
                    ResetModule();
                    DealGuildMainData(data["guildData"]);
                    MessageHelper.ShowShortMessage(new string[] { "公会已经成功创建" });
                    MMUIManager.Instance.OpenWindow("GuildMainWindow");
                }
                else
                {

                    // Each error code gets its own fixed message; any other code shows nothing.
                    if (data["errorCode"].ToString() == "1")
                    {
                        //公会名重复
                        MessageHelper.ShowShortMessage(new string[] { "该公会名已经使用" });
                    }
                    if (data["errorCode"].ToString() == "0")
                    {
                        //服务器或网络错误
                        MessageHelper.ShowShortMessage(new string[] { "服务器或网络错误" });
                    }
                    if (data["errorCode"].ToString() == "2")
                    {
                        //你刚刚退出了公会
                        MessageHelper.ShowShortMessage(new string[] { "你在短期内刚刚离开了一个公会，暂时无法创建" });
                    }
                }
            }

            // RefreshGuildData is raised before the windows close so listeners see the empty
            // state.
            if (eventName == "exitGuild")
            {
                if ((bool)data["isSuccess"])
                {
                    ResetModule();
                    MyCurrentGuildStatus.IsInGuild = false;
                    UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshGuildData");
                    BackToSearchPage();
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }

            // A success reply here re-parses main data so the new badge, entry rule and
            // description show.
            if (eventName == "changeGuildSetting")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildMainData(data["guildData"]);
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }

            // Same local cleanup as leaving, followed by a fixed notice.
            if (eventName == "dissolveGuild")
            {
                if ((bool)data["isSuccess"])
                {
                    ResetModule();
                    MyCurrentGuildStatus.IsInGuild = false;
                    BackToSearchPage();
                    MessageHelper.ShowShortMessage(new string[] { "你的公会已经被解散" });
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }

            if (eventName == "changeGuildLeader")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildMainData(data["guildData"]);
                    MessageHelper.ShowShortMessage(new string[] { "会长权限已经成功移交" });
                    MMUIManager.Instance.CloseWindow("GuildMemberInfoPopup");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            // Push sent to the member who receives leadership; there is no isSuccess field to
            // check.
            if (eventName == "becomeGuildLeader")
            {
                DealGuildMainData(data["guildData"]);
                MessageHelper.ShowShortMessage(new string[] { "你成为了新的公会会长" });
            }

            if (eventName == "kickGuildMember")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildMainData(data["guildData"]);
                    MessageHelper.ShowShortMessage(new string[] { "已经成功踢出玩家" });
                    MMUIManager.Instance.CloseWindow("GuildMemberInfoPopup");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            // Push sent to a removed member; it clears local state and returns to the castle view.
            if (eventName == "kickedFromGuild")
            {
                ResetModule();
                MyCurrentGuildStatus.IsInGuild = false;
                BackToSearchPage();
                MessageHelper.ShowShortMessage(new string[] { "你已经被从公会中踢出" });
            }

            if (eventName == "authorImprove")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildMainData(data["guildData"]);
                    MMUIManager.Instance.CloseWindow("GuildMemberInfoPopup");
                    MessageHelper.ShowShortMessage(new string[] { "操作成功" });
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            // Push to a promoted member; GuildMemberInfoPopup is closed in case it is open.
            if (eventName == "authorImproved")
            {
                DealGuildMainData(data["guildData"]);
                MMUIManager.Instance.CloseWindow("GuildMemberInfoPopup");
                MessageHelper.ShowShortMessage(new string[] { "你被提升为公会副会长" });
            }

            if (eventName == "authorDemote")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildMainData(data["guildData"]);
                    MMUIManager.Instance.CloseWindow("GuildMemberInfoPopup");
                    MessageHelper.ShowShortMessage(new string[] { "操作成功" });
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            // Push to a demoted member, handled like the promotion push.
            if (eventName == "authorDemoted")
            {
                DealGuildMainData(data["guildData"]);
                MMUIManager.Instance.CloseWindow("GuildMemberInfoPopup");
                MessageHelper.ShowShortMessage(new string[] { "你被降职为公会成员" });
            }

            // On success the main and donate data are fetched again from the server, then the
            // staged tier is charged locally and its reward credited. errorCode "1" also discards
            // the staged tier, while other errors keep it.
            if (eventName == "guildDonate")
            {
                if ((bool)data["isSuccess"])
                {
                    MessageHelper.ShowShortMessage(new string[] { "捐献成功,公会感谢您!" });
                    GetGuildMainData();
                    GetGuildDonateData();
                    // Tier "Donate1" costs gold; every other tier costs diamonds.
                    if (donatingInfo.ValueDescribe == "Donate1")
                    {
                        User.Me.CurHero.Gold = (float)User.Me.CurHero.Gold - (int)donatingInfo.CostValue;
                    }
                    else
                    {
                        User.Me.CurHero.Diamond = (int)User.Me.CurHero.Diamond - (int)donatingInfo.CostValue;
                    }

                    // Each += goes through the MyGuildGoldNumber setter, so the credit raises
                    // GuildGold and saves once per line.
                    MyGuildGoldNumber += (int)donatingInfo.GetValue1;
                    // At guild level 10 a further half of GetValue1 is added, with integer
                    // division. GetValue1 25 gives 25 + 12 = 37 guild gold.
                    if (MyCurrentGuildStatus.BasicGuildData.GuildLevel == 10)
                    {
                        MyGuildGoldNumber += (int)donatingInfo.GetValue1 / 2;
                    }
                    // ValueDescribe goes in the new-value slot so listeners know which tier was
                    // donated; the staged tier is cleared only after this.
                    UserDataEventManager.Instance.OnValueChange(1, donatingInfo.ValueDescribe, "successfulDonate");
                    donatingInfo = null;
                }
                else
                {
                    if (data["errorCode"].ToString() == "1")
                    {
                        MessageHelper.ShowShortMessage(new string[] { "今日已经进行过捐献" });
                        donatingInfo = null;
                    }
                    else
                    {
                        MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                    }
                }
            }

            if (eventName == "sendAGeniusFrag")
            {
                if ((bool)data["isSuccess"])
                {
                    // The genius ID is taken from the reply, so the local fragment count drops by
                    // one for the genius the server confirmed.
                    int geniusID = int.Parse(data["sendGeniusID"].ToString());
                    User.Me.CurHero.ExpendGeniusFrag(geniusID, 1);
                    // The guild gold reward is the genius's GuildGoldGet, added through the setter
                    // so it is saved at once.
                    int geniusFragGold = GeniusManager.Instance.GetGeniusInfoById(geniusID).GuildGoldGet;
                    MyGuildGoldNumber += geniusFragGold;
                    MessageHelper.ShowShortMessage(new string[] { "捐赠成功，获得了公会币*" + geniusFragGold.ToString() });
                    GetGuildGiftData();
                    UserDataEventManager.Instance.OnValueChange(1, geniusID, "successfulGuildGift");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                    // The gift list is fetched again on failure as well, so remaining counts come
                    // back in step with the server.
                    GetGuildGiftData();
                }
            }


            if (eventName == "sendGeniusRequest")
            {
                if ((bool)data["isSuccess"])
                {
                    MessageHelper.ShowShortMessage(new string[] { "您的捐赠请求已经成功提交" });
                    GetGuildGiftData();
                    MMUIManager.Instance.CloseWindow("GuildGeniusRequestPopup");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }

            if (eventName == "learnGuildTech")
            {
                if ((bool)data["isSuccess"])
                {
                    MessageHelper.ShowShortMessage(new string[] { "科技提升！" });
                    // Every item in the matching list whose techLevel equals the learned level is
                    // flagged, so duplicate levels would all be marked.
                    int techLevel = LearningTech.techLevel;
                    GuildTechBonusType type = LearningTech.bonusType;
                    if (type == GuildTechBonusType.HP)
                    {
                        foreach (GuildTechItemData item in MyCurrentGuildStatus.TechInfo.HPTechDataList)
                        {
                            if (item.techLevel == techLevel)
                            {
                                item.isPurchased = true;
                            }
                        }
                    }
                    else
                    {
                        foreach (GuildTechItemData item in MyCurrentGuildStatus.TechInfo.DMGTechDataList)
                        {
                            if (item.techLevel == techLevel)
                            {
                                item.isPurchased = true;
                            }
                        }
                    }
                    // The cost is spent through the setter after the flags change, then the bonus
                    // is sent again and total power recalculated with the new tech.
                    MyGuildGoldNumber -= LearningTech.costGold;
                    UserDataEventManager.Instance.OnValueChange(1, 1, "learnNewGuildTech");
                    SaveMyTechBonus();
                    TotalPowerChangeEvent.Instance.OnValueChange(null, null, "Attri");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }


            if (eventName == "getGuildBossRankData")
            {
                if ((bool)data["isSuccess"])
                {
                    DealGuildBossRankData(data["guildBossRankList"]);
                    MMUIManager.Instance.OpenWindow("GuildBossDamagePopup");
                }
            }

            if (eventName == "encourageGuildBossFight")
            {
                if ((bool)data["isSuccess"])
                {
                    // The cost is looked up with the count before it increases, so the first
                    // encourage reads entry 0. With EncourageCount 2, entry 2's CurCost is charged
                    // and the count becomes 3.
                    int cost = MonoSingleton<LocalData>.Instance.GuildBossEncourageCostDataList[MyCurrentGuildStatus.BossInfo.EncourageCount].CurCost;
                    User.Me.CurHero.Diamond = (int)User.Me.CurHero.Diamond - cost;
                    MyCurrentGuildStatus.BossInfo.EncourageCount++;
                    UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshGuildBossData");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }

            if (eventName == "guildBossFightStart")
            {
                if ((bool)data["isSuccess"])
                {
                    // The stage shell starts the fight before the windows swap.
                    IxdeZo.Utils.Singleton<StageShell>.Instance.StartGuildBossFight();
                    MMUIManager.Instance.CloseWindow("GuildBossWindow");
                    MMUIManager.Instance.OpenWindow("FightWindow");
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
            if (eventName == "getGuildBossRankReward")
            {
                if ((bool)data["isSuccess"])
                {
                    MessageHelper.ShowShortMessage(new string[] { "成功领取！排行榜奖励将稍后发送至邮箱。" });
                }
                else
                {
                    MessageHelper.ShowShortMessage(new string[] { data["error"].ToString() });
                }
            }
        }
        /// <summary>
        /// Despite the name, this closes every guild window and opens CastleWindow.
        /// </summary>
        void BackToSearchPage()
        {
            MMUIManager.Instance.CloseWindow("GuildGiftWindow");
            MMUIManager.Instance.CloseWindow("GuildBossWindow");
            MMUIManager.Instance.CloseWindow("GuildTechWindow");
            MMUIManager.Instance.CloseWindow("GuildTaskWindow");
            MMUIManager.Instance.CloseWindow("GuildDonateWindow");
            MMUIManager.Instance.CloseWindow("GuildMainWindow");
            MMUIManager.Instance.CloseWindow("GuildHallWindow");
            MMUIManager.Instance.OpenWindow("CastleWindow");
        }
        /// <summary>
        /// Saves guild gold under the "_GuildSaveData" key locally and sends the same object to the
        /// server save. It runs on every assignment to MyGuildGoldNumber.
        /// </summary>
        public void SaveGuildCommonData()
        {
            GuildCommonSaveData temp = new GuildCommonSaveData();
            temp.MyGuildGold = MyGuildGoldNumber;
            LocalSaveDataManager.Instance.SaveHeroData("_GuildSaveData", temp);
            ServerDataManager.Instance.SaveGuildData(temp);
        }
        /// <summary>
        /// Assigns through the setter, so loading also raises GuildGold and writes the value back
        /// locally and to the server.
        /// </summary>
        public void LoadGuildCommonData()
        {
            GuildCommonSaveData temp = LocalSaveDataManager.Instance.LoadHeroData<GuildCommonSaveData>("_GuildSaveData");
            MyGuildGoldNumber = temp.MyGuildGold;
        }
        /// <summary>
        /// Reads guildGold from guildSaveData and assigns it through the setter, which saves it
        /// again.
        /// </summary>
        public void LoadGuildCommonDataFromServer(LitJson.JsonData data)
        {
            LitJson.JsonData signMainData = data["guildSaveData"];
            MyGuildGoldNumber = int.Parse(signMainData["guildGold"].ToString());
        }

        #endregion
        #region BossData
        /// <summary>
        /// One entry per row of GuildBossDataList, built by PrepareLocalData.
        /// </summary>
        public List<GuildBossInfo> AllGuildBossInfoList = new List<GuildBossInfo>();
        /// <summary>
        /// Whether this period's guild rank prize has been claimed; cleared by
        /// RefreshGuildBossReward.
        /// </summary>
        public bool IsGuildBossRankPrizeReceived = false;
        /// <summary>
        /// Claim flags for total-damage rewards, indexed by position in the reward table.
        /// </summary>
        public List<bool> BossTotalDamagePrizeRecordList = new List<bool>();
        
        /// <summary>
        /// Claim flags for boss-kill rewards, indexed by position in GuildBossDataList.
        /// </summary>
        public List<bool> BossKillPrizeRecordList = new List<bool>();
        private GuildBossInfo curSelectGuildBoss = null;
        /// <summary>
        /// The boss chosen for the fight; EndGuildBossFight and GetAttendReward read its LevelID
        /// and must not run while it is null.
        /// </summary>
        public GuildBossInfo CurSelectGuildBoss
        {
            get { return curSelectGuildBoss; }
            set { curSelectGuildBoss = value; }
        }

        /// <summary>
        /// Damage dealt in the current fight; EndGuildBossFight reads it for upload and rewards and
        /// then resets it.
        /// </summary>
        public int FightDamageCount = 0;

        /// <summary>
        /// Both record fields arrive as JSON text and are turned into RewardSaveData lists. Only
        /// IsGet is kept, so list order alone decides which reward each flag belongs to, and
        /// PriceId is not read.
        /// </summary>
        public void LoadGuildBossRewardDataFromServer(LitJson.JsonData data)
        {
            LitJson.JsonData signMainData = data["guildBossSaveData"];
            IsGuildBossRankPrizeReceived = bool.Parse(signMainData["guildRankRewardRecord"].ToString());
            List<RewardSaveData> stageSaveData = JsonHelper.JsonToClasses<RewardSaveData>(signMainData["totalDamageRewardRecord"].ToString());
            BossTotalDamagePrizeRecordList.Clear();
            foreach (RewardSaveData data0 in stageSaveData)
            {
                BossTotalDamagePrizeRecordList.Add(data0.IsGet);
            }
            List<RewardSaveData> stageSaveData2 = JsonHelper.JsonToClasses<RewardSaveData>(signMainData["killRewardRecord"].ToString());
            BossKillPrizeRecordList.Clear();
            foreach (RewardSaveData data0 in stageSaveData2)
            {
                BossKillPrizeRecordList.Add(data0.IsGet);
            }
        }

        /// <summary>
        /// Writes the flags with a one-based PriceId taken from list position. Flags [true, false]
        /// become {IsGet true, PriceId 1} and {IsGet false, PriceId 2}. The same object is saved
        /// locally and sent to the server.
        /// </summary>
        public void SaveGuildBossRewardData()
        {
            GuildBossRewardSaveData temp = new GuildBossRewardSaveData();
            temp.GuildRankPrizeRecord = IsGuildBossRankPrizeReceived;
            temp.BossKillPrizeRecordList.Clear();
            for (int i = 0; i < BossKillPrizeRecordList.Count; i++)
            {
                RewardSaveData stageClear = new RewardSaveData();
                stageClear.IsGet = BossKillPrizeRecordList[i];
                stageClear.PriceId = i + 1;
                temp.BossKillPrizeRecordList.Add(stageClear);
            }
            temp.BossTotalDamagePrizeRecordList.Clear();
            for (int i = 0; i < BossTotalDamagePrizeRecordList.Count; i++)
            {
                RewardSaveData stageStar = new RewardSaveData();
                stageStar.IsGet = BossTotalDamagePrizeRecordList[i];
                stageStar.PriceId = i + 1;
                temp.BossTotalDamagePrizeRecordList.Add(stageStar);
            }
            LocalSaveDataManager.Instance.SaveHeroData("_GuildBossRewardSaveData", temp);
            ServerDataManager.Instance.SaveGuildBossRewardData(temp);
        }

        /// <summary>
        /// A missing local save returns early and leaves the current flags unchanged.
        /// </summary>
        public void LoadGuildBossRewardData()
        {
            GuildBossRewardSaveData temp = LocalSaveDataManager.Instance.LoadHeroData<GuildBossRewardSaveData>("_GuildBossRewardSaveData");
            if (temp == null)
            {
                return;
            }
            IsGuildBossRankPrizeReceived = temp.GuildRankPrizeRecord;
            BossKillPrizeRecordList.Clear();
            foreach (RewardSaveData stageClear in temp.BossKillPrizeRecordList)
            {
                BossKillPrizeRecordList.Add(stageClear.IsGet);
            }
            BossTotalDamagePrizeRecordList.Clear();
            foreach (RewardSaveData stageStar in temp.BossTotalDamagePrizeRecordList)
            {
                BossTotalDamagePrizeRecordList.Add(stageStar.IsGet);
            }
        }

        /// <summary>
        /// The list is rebuilt whenever it has one entry or none, so a single leftover entry is
        /// also replaced. Once it holds two or more, calls leave it alone.
        /// </summary>
        public void PrepareLocalData()
        {
            if(AllGuildBossInfoList.Count <= 1)
            {
                AllGuildBossInfoList.Clear();
                for(int i = 0; i < MonoSingleton<LocalData>.Instance.GuildBossDataList.Count; i++)
                {
                    GuildBossInfo temp = new GuildBossInfo(MonoSingleton<LocalData>.Instance.GuildBossDataList[i]);
                    AllGuildBossInfoList.Add(temp);
                }
            }
        }
        /// <summary>
        /// The damage is uploaded and rewards worked out while FightDamageCount still holds the
        /// fight's total; it is zeroed only after both, then GuildBossClear is raised.
        /// </summary>
        public void EndGuildBossFight()
        {
            UploadGuildBossFightDamage(FightDamageCount, CurSelectGuildBoss.LevelID);
            GetAttendReward();
            FightDamageCount = 0;
            StageDataEventManager.Instance.OnValueChange(null, null, "GuildBossClear");
        }

        /// <summary>
        /// Picks the last table entry whose NeedValue is at or below the fight damage. With
        /// NeedValue 0, 1000 and 5000 in that order and 3200 damage, the 1000 entry is chosen. If
        /// none qualifies, nothing is granted and no popup opens.
        /// </summary>
        public void GetAttendReward()
        {
            GuildBossAttendRewardData temp = null;
            foreach(GuildBossAttendRewardData d in MonoSingleton<LocalData>.Instance.GuildBossAttendRewardDataList)
            {
                if(FightDamageCount >= d.NeedValue)
                {
                    temp = d;
                }
            }
            List<CommonRewardData> dataList = new List<CommonRewardData>();
            if (temp != null)
            {
                // Each of the three prize slots counts only when its value is non-zero; it is
                // granted at once through RewardHelper and also added to the list shown in the
                // popup.
                if (temp.PrizeValue1 != 0)
                {
                    CommonRewardData temp1 = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), temp.PrizeType1), temp.PrizeID1, temp.PrizeValue1);
                    dataList.Add(temp1);
                    RewardHelper.GetReward(temp1);
                }
                if (temp.PrizeValue2 != 0)
                {
                    CommonRewardData temp2 = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), temp.PrizeType2), temp.PrizeID2, temp.PrizeValue2);
                    dataList.Add(temp2);
                    RewardHelper.GetReward(temp2);
                }
                if (temp.PrizeValue3 != 0)
                {
                    CommonRewardData temp3 = new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), temp.PrizeType3), temp.PrizeID3, temp.PrizeValue3);
                    dataList.Add(temp3);
                    RewardHelper.GetReward(temp3);
                }
                if(dataList.Count > 0)
                {
                    // LevelID is one-based, so boss N's remaining HP sits at index N - 1 of
                    // GuildBossDataList.
                    int index = CurSelectGuildBoss.LevelID;
                    float lastProgress = (MyCurrentGuildStatus.BossInfo.GuildBossDataList[index - 1]).HPRemain;
                    // Current progress is this fight's damage divided by the boss's MaxHP times
                    // the global guild boss HP scale.
                    float curProgress = FightDamageCount/ (CurSelectGuildBoss.GetGuildBoss().MaxHP * MonoSingleton<UniData>.Instance.GuildBossHPScale);
                    MMUIManager.Instance.OpenWindow("GuildBossAttendRewardPopup", MMUIHelper.Hash(new object[]{"RewardList", dataList, "progress", lastProgress, "curProgress", curProgress, "totalDamage", FightDamageCount}));
                }
            }
        }
        /// <summary>
        /// Resets every claim flag to false, sizing the damage list by the damage reward table and
        /// the kill list by the boss table, then saves the result locally and to the server.
        /// </summary>
        public void RefreshGuildBossReward()
        {
            IsGuildBossRankPrizeReceived = false;
            BossTotalDamagePrizeRecordList.Clear();
            for (int i = 0; i < MonoSingleton<LocalData>.Instance.GuildBossTotalDamageRewardDataList.Count; i++)
            {
                BossTotalDamagePrizeRecordList.Add(false);
            }
            BossKillPrizeRecordList.Clear();
            for (int i = 0; i < MonoSingleton<LocalData>.Instance.GuildBossDataList.Count; i++)
            {
                BossKillPrizeRecordList.Add(false);
            }
            SaveGuildBossRewardData();
        }
        #endregion
    }
}

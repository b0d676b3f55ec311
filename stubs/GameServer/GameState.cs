// The stand-in game server: accounts, heroes and their saves, kept in memory for the life of the process.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    public partial class Account
    {
        public string UserId;
        public string UserName;
        public List<Hero> Heroes = new List<Hero>();
    }

    public partial class Hero
    {
        public Account Account;
        public string HeroUUID;
        public string UserHeroId;
        public string HeroType;
        public string Name;
        public DateTime CreatedTime;
        /// <summary>Last logout or disconnect; the client's offline time runs from here.</summary>
        public DateTime LastTime;
        /// <summary>The game day (starting 05:00) whose daily reset the hero has had.</summary>
        public DateTime GameDay;
        public int FCReceiveTime;
        public int FCSendTime;
        public int CurrentPvpRank;
        public int TopPvpRank;
        public int BonusScore;
        public int WinCount;
        public int LoseCount;
        /// <summary>The latest data of each save event, by event name.</summary>
        public Dictionary<string, JsonData> Saves = new Dictionary<string, JsonData>();
        /// <summary>The connection playing this hero, or null when offline.</summary>
        public Session Session;
    }

    public partial class GameState
    {
        /// <summary>Friend coins a hero may send and receive each game day.</summary>
        public const int FriendCoinTimesPerDay = 10;

        /// <summary>The clock every reply reads; a test may set another.</summary>
        public Func<DateTime> Clock = () => DateTime.Now;

        public readonly object Lock = new object();
        public Dictionary<string, Account> AccountsByName = new Dictionary<string, Account>();
        public Dictionary<string, Account> AccountsById = new Dictionary<string, Account>();
        public Dictionary<string, Hero> Heroes = new Dictionary<string, Hero>();

        /// <summary>The running activities, a JSON list of SingleActivity.</summary>
        public string Activities = RunningActivities;

        /// <summary>The wheel's pool, a JSON list of PlateRewardData: six slots, Id 1..6.</summary>
        public string PlatePool = "[{\"Id\":1,\"Weight\":1,\"RewardType\":\"Gold\",\"RewardID\":0,\"RewardNum\":1000}," +
            "{\"Id\":2,\"Weight\":1,\"RewardType\":\"Diamond\",\"RewardID\":0,\"RewardNum\":10}," +
            "{\"Id\":3,\"Weight\":1,\"RewardType\":\"Honour\",\"RewardID\":0,\"RewardNum\":100}," +
            "{\"Id\":4,\"Weight\":1,\"RewardType\":\"Gold\",\"RewardID\":0,\"RewardNum\":2000}," +
            "{\"Id\":5,\"Weight\":1,\"RewardType\":\"Diamond\",\"RewardID\":0,\"RewardNum\":20}," +
            "{\"Id\":6,\"Weight\":1,\"RewardType\":\"Honour\",\"RewardID\":0,\"RewardNum\":200}]";

        public int ChatRoomId = 1;
        public string ChatRoomName = "聊天室1";

        int nextUserId = 1;
        int nextHeroUUID = 100001;

        /// <summary>
        /// Each save event with the recoveryData key it goes under and that key's shape with the
        /// defaults used while the hero has not sent it. Several events share one key (pets,
        /// jewels); an array shape means the event's data is the array itself; a null key is
        /// stored only.
        /// </summary>
        public static readonly (string Event, string Key, string Shape)[] SaveEvents =
        {
            ("heroCommonData", "heroCommonData", """{"BagCapacity":50,"CurMaxStage":1,"LeftAttribute":0,"CurLevel":1,"CurExp":0,"Gold":0,"MeltValue":0,"CurrentHonour":0,"TotalHonour":0,"FriendCoin":0,"Diamond":0,"CurrentPower":0,"StageChestData":""}"""),
            ("heroEquipData", "heroEquipData", """{"BagEquipData":"[]","WearEquipData":"[]","ForgeEquipData":"[]","ForgeCostData":""}"""),
            ("heroFashionData", "heroFashionData", """{"BagFashionData":"[]","WearFashionData":"[]"}"""),
            ("heroGeniusData", "heroGeniusData", """{"GeniusData":"[]","GeniusSlotData":"[]","GeniusFragData":"[]","GeniusChestData":"[]"}"""),
            ("heroSkillData", "heroSkillData", """{"SkillData":"[]","SkillSlotData":"[]"}"""),
            ("heroRefineData", "heroRefineData", "[]"),
            ("heroItemData", "heroItemData", """{"ItemData":""}"""),
            ("heroAttriData", "heroAttriData", """{"Strength":0,"Spirit":0,"Intelligence":0,"Agility":0,"Stamina":0,"Luck":0}"""),
            ("heroArtifactData", "heroArtifactData", "[]"),
            ("heroDungeonData", "heroDungeonData", "[]"),
            ("commonStoreData", "commonStoreData", """{"StoreItemData":"[]"}"""),
            ("dressStoreData", "dressStoreData", """{"DressStoreData":"[]","LastRefreshTime":""}"""),
            ("geniusStoreData", "geniusStoreData", """{"GeniusStoreData":"{}"}"""),
            ("guildStoreData", "guildStoreData", """{"GuildStoreData":"[]"}"""),
            ("taskData", "taskData", """{"Achievement":"[]","Daily":"[]","Chest":"[]"}"""),
            ("guildTaskCommonData", "guildTaskCommonData", """{"GuildCommonData":"{}"}"""),
            ("guildTaskListData", "guildTaskListData", """{"CurrentData":"[]","FinishData":"[]"}"""),
            ("gameStatisticData", "gameStatisticData", """{"GameStatisticData":"{}"}"""),
            ("dailyResetData", "dailyResetData", """{"DailyResetData":"{}"}"""),
            ("signUpSaveData", "signUpSaveData", """{"SignUpSaveData":"{}"}"""),
            ("upgradeData", "upgradeData", """{"UpgradeData":"{}"}"""),
            ("activityData", "activityData", """{"SevenDayActivity":"{}","SevenDayActivityInfo":"[]"}"""),
            ("teamSecretData", "teamSecretData", """{"TeamSecretData":"{}","AllTeamSecretData":"[]"}"""),
            ("privilegeRewardData", "privilegeRewardData", """{"PrivilegeRewardData":"[]"}"""),
            ("magicCardData", "magicCardData", """{"MagicCardData":"[]"}"""),
            ("guiderData", "guiderData", """{"GuiderData":"[]"}"""),
            ("heroTotalAttri", null, null),
            ("offlineRewardData", "offlineRewardData", """{"OfflineRewardData":"{}"}"""),
            ("plateData", "plateData", """{"PlateData":"{}"}"""),
            ("edStageChestData", "edStageChestData", """{"EDStageChestData":"[]"}"""),
            ("happySeven", "happySevenData", """{"CommonHappyData":"{}","HappySevenData":"[]"}"""),
            ("petData", "petData", """{"PetData":"[]"}"""),
            ("petFrag", "petData", """{"PetFragData":"[]"}"""),
            ("petSlot", "petData", """{"PetSlotData":"[]"}"""),
            ("petDrawing", "petData", """{"PetDrawingData":"[]"}"""),
            ("petEgg", "petData", """{"PetEggData":"[]"}"""),
            ("petGift", "petData", """{"PetGiftData":"[]"}"""),
            ("purchaseActivityData", "purchaseActivityData", """{"SumUpDiamond":"[]","DailyDiamond":"[]"}"""),
            ("purchaseSevenDaily", "purchaseSevenDaily", """{"PurchaseSevenDaily":"[]"}"""),
            ("developFund", "developFund", """{"CommonFundData":"{}","CommonFundDataList":"[]"}"""),
            ("timeLimitedGift", "timeLimitedGift", """{"CommonTimeLimitedActivity":"{}","PrivilegeGift":"[]","TotalLogin":"[]","TotalConsume":"[]","TotalPurchase":"[]"}"""),
            ("powerRankReward", "powerRankReward", """{"PowerRankReward":"[]"}"""),
            ("saveGuildCommonData", "guildSaveData", """{"guildGold":"0"}"""),
            ("saveGuildBossRewardData", "guildBossSaveData", """{"guildRankRewardRecord":"False","totalDamageRewardRecord":"[]","killRewardRecord":"[]"}"""),
            ("saveEquipedJewelData", "heroJewelData", """{"EquipedJewelData":"[]"}"""),
            ("saveBagJewelData", "heroJewelData", """{"BagJewelData":"{}"}"""),
            ("jewelTaskData", "heroJewelData", """{"CommonJewelDic":"{}","SuperJewelDic":"{}"}"""),
        };

        public DateTime Now
        {
            get { return Clock(); }
        }

        /// <summary>The game day starts at 05:00.</summary>
        public static DateTime GameDayOf(DateTime time)
        {
            return time.AddHours(-5).Date;
        }

        /// <summary>Unix seconds, as the client's timestamp strings.</summary>
        public static string TimeStamp(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
        }

        public Account FindOrCreateAccount(string userName, out bool isRegister)
        {
            Account account;
            isRegister = !AccountsByName.TryGetValue(userName, out account);
            if (isRegister)
            {
                account = new Account { UserId = (nextUserId++).ToString(CultureInfo.InvariantCulture), UserName = userName };
                AccountsByName[userName] = account;
                AccountsById[account.UserId] = account;
            }
            return account;
        }

        public Hero CreateHero(Account account, string heroType, string name, string userHeroId)
        {
            var now = Now;
            var hero = new Hero
            {
                Account = account,
                HeroUUID = (nextHeroUUID++).ToString(CultureInfo.InvariantCulture),
                UserHeroId = userHeroId,
                HeroType = heroType,
                Name = name,
                CreatedTime = now,
                LastTime = now,
                GameDay = GameDayOf(now),
                FCReceiveTime = FriendCoinTimesPerDay,
                FCSendTime = FriendCoinTimesPerDay,
            };
            // A new hero joins the arena at the bottom.
            hero.CurrentPvpRank = Heroes.Count + 1;
            hero.TopPvpRank = hero.CurrentPvpRank;
            account.Heroes.Add(hero);
            Heroes[hero.HeroUUID] = hero;
            return hero;
        }

        public Hero FindHero(JsonData id)
        {
            Hero hero;
            if (id != null && Heroes.TryGetValue(id.ToString(), out hero))
            {
                return hero;
            }
            return null;
        }

        public bool IsNameTaken(string name)
        {
            foreach (var hero in Heroes.Values)
            {
                if (hero.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the hero's new game day if the clock has passed 05:00 since its last one: the
        /// daily counters are reset and the arena's reward of the hero's rank comes by mail.
        /// Returns whether a new day began.
        /// </summary>
        public bool StartNewDay(Hero hero)
        {
            var today = GameDayOf(Now);
            if (hero.GameDay == today)
            {
                return false;
            }
            hero.GameDay = today;
            hero.FCReceiveTime = FriendCoinTimesPerDay;
            hero.FCSendTime = FriendCoinTimesPerDay;
            SendMail(hero, "竞技场每日排名奖励", "您的竞技场排名为第" + hero.CurrentPvpRank + "名。", "竞技场", "Normal",
                ("Diamond", PvpDailyDiamond(hero.CurrentPvpRank), 0), ("Honour", PvpDailyHonour(hero.CurrentPvpRank), 0));
            return true;
        }

        /// <summary>A stored string field of a save, or the fallback.</summary>
        public static string SavedString(Hero hero, string saveEvent, string field, string fallback)
        {
            JsonData save;
            if (hero.Saves.TryGetValue(saveEvent, out save) && save.IsObject && save.ContainsKey(field) && save[field] != null)
            {
                return save[field].ToString();
            }
            return fallback;
        }

        /// <summary>The hero's reborn level, read from the saved UpgradeData JSON.</summary>
        public static int UpgradeLevel(Hero hero)
        {
            var text = SavedString(hero, "upgradeData", "UpgradeData", "{}");
            var upgrade = JsonMapper.ToObject(text);
            return upgrade.IsObject && upgrade.ContainsKey("currentLevel") ? int.Parse(upgrade["currentLevel"].ToString()) : 0;
        }

        /// <summary>The hero's summary on the login reply (the client's HeroBaseData).</summary>
        public JsonData HeroBaseData(Hero hero)
        {
            var upgrade = UpgradeLevel(hero);
            var data = new JsonData();
            data["HeroUUID"] = hero.HeroUUID;
            data["HeroType"] = hero.HeroType;
            data["UserHeroId"] = hero.UserHeroId;
            data["UserHeroLevel"] = SavedString(hero, "heroCommonData", "CurLevel", "1");
            data["UserHeroPower"] = SavedString(hero, "heroCommonData", "CurrentPower", "0");
            data["UserHeroName"] = hero.Name;
            foreach (var attribute in new[] { "Strength", "Agility", "Intelligence", "Spirit", "Stamina", "Luck" })
            {
                data[attribute] = double.Parse(SavedString(hero, "heroTotalAttri", attribute, "0"), CultureInfo.InvariantCulture);
            }
            data["IsUpgrade"] = upgrade >= 1;
            data["IsRevival"] = upgrade >= 2;
            data["FSData"] = SavedString(hero, "heroFashionData", "WearFashionData", "[]");
            data["BodyId"] = upgrade / 2 + upgrade % 2;
            return data;
        }

        /// <summary>Stores the latest data of a save event.</summary>
        public void Save(Hero hero, string saveEvent, JsonData data)
        {
            hero.Saves[saveEvent] = data;
        }

        /// <summary>The selectHero reply's recoveryData: every stored save under its key.</summary>
        public JsonData RecoveryData(Hero hero)
        {
            var recovery = new JsonData();
            foreach (var entry in SaveEvents)
            {
                if (entry.Key == null)
                {
                    continue;
                }
                JsonData saved;
                hero.Saves.TryGetValue(entry.Event, out saved);
                var shape = JsonMapper.ToObject(entry.Shape);
                if (shape.IsArray)
                {
                    recovery[entry.Key] = saved != null && saved.IsArray ? saved : shape;
                    continue;
                }
                if (!recovery.ContainsKey(entry.Key))
                {
                    recovery[entry.Key] = new JsonData();
                }
                foreach (var field in shape.Keys)
                {
                    var value = saved != null && saved.ContainsKey(field) ? saved[field] : shape[field];
                    // The wheel's loader reads the PlateData string under the name plateReward.
                    recovery[entry.Key][field == "PlateData" ? "plateReward" : field] = value;
                }
            }
            return recovery;
        }
    }
}

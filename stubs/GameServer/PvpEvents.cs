// The stand-in game server: the arena (enterPvp, refreshBattleList, chooseOpponent, endPvp,
// getBattleRecord, getPvpRank). Every hero holds a rank; beating a better-ranked hero swaps ranks.
// While the arena holds too few heroes, robot heroes rank below them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>One arena fight as the hero saw it.</summary>
    public class PvpRecord
    {
        public Hero Opponent;
        public bool IsWin;
        public DateTime MeetTime;
        public int RankDelta;
    }

    public partial class Hero
    {
        public List<PvpRecord> PvpRecords = new List<PvpRecord>();
    }

    public partial class GameState
    {
        /// <summary>How many opponents the arena offers, and how many rows its rank board shows.</summary>
        public const int PvpOpponentCount = 3;
        public const int PvpRankBoardSize = 50;
        public const int PvpRecordCount = 20;
        /// <summary>Diamonds for each place gained on the hero's best rank.</summary>
        public const int TopRankDiamondPerPlace = 10;

        /// <summary>The daily arena reward of a rank: better ranks get more.</summary>
        public static int PvpDailyDiamond(int rank)
        {
            return Math.Max(10, 110 - 10 * rank);
        }

        public static int PvpDailyHonour(int rank)
        {
            return Math.Max(100, 1100 - 100 * rank);
        }

        List<Hero> pvpRobots;

        /// <summary>One table of the game's own data (its localdata bundle, copied beside the server).</summary>
        public static JsonData GameTable(string name)
        {
            var localData = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AssetBundles", "data", "localdata.prefab")));
            return localData["components"][0]["fields"][name];
        }

        /// <summary>
        /// The robots, as many as the arena offers opponents: level-1 heroes of the game's hero types
        /// in turn, with their growth as attributes and western names from the name table, ranked
        /// after every hero.
        /// </summary>
        public List<Hero> PvpRobots
        {
            get
            {
                if (pvpRobots == null)
                {
                    pvpRobots = new List<Hero>();
                    var heroData = GameTable("HeroDataList");
                    var names = GameTable("RandomNameDataList").Cast<JsonData>().Where(row => (int)row["Type"] == 1).ToList();
                    for (int i = 0; i < PvpOpponentCount; i++)
                    {
                        var growth = heroData[i % heroData.Count];
                        var robot = new Hero { HeroUUID = (nextHeroUUID++).ToString(CultureInfo.InvariantCulture), HeroType = growth["HeroType"].ToString(), Name = names[i]["Name"].ToString() };
                        var attri = new JsonData();
                        foreach (var (attribute, growthName) in new[] { ("Strength", "StrGrowth"), ("Agility", "AgiGrowth"), ("Intelligence", "IntGrowth"), ("Spirit", "SpiGrowth"), ("Stamina", "StaGrowth"), ("Luck", "LuckGrowth") })
                        {
                            attri[attribute] = (double)growth[growthName];
                        }
                        robot.Saves["heroAttriData"] = attri;
                        pvpRobots.Add(robot);
                    }
                }
                for (int i = 0; i < pvpRobots.Count; i++)
                {
                    pvpRobots[i].CurrentPvpRank = pvpRobots[i].TopPvpRank = Heroes.Count + i + 1;
                }
                return pvpRobots;
            }
        }

        /// <summary>A hero or robot of the arena by its HeroUUID, or null.</summary>
        public Hero FindPvpHero(JsonData id)
        {
            return FindHero(id) ?? PvpRobots.Find(robot => robot.HeroUUID == id.ToString());
        }

        /// <summary>
        /// The hero's opponents: the nearest better-ranked heroes, then, if too few, the nearest
        /// worse-ranked ones, robots last.
        /// </summary>
        public List<Hero> PvpOpponents(Hero hero)
        {
            var others = Heroes.Values.Where(h => h != hero).Concat(PvpRobots).ToList();
            var above = others.Where(h => h.CurrentPvpRank < hero.CurrentPvpRank).OrderByDescending(h => h.CurrentPvpRank);
            var below = others.Where(h => h.CurrentPvpRank > hero.CurrentPvpRank).OrderBy(h => h.CurrentPvpRank);
            return above.Concat(below).Take(PvpOpponentCount).OrderBy(h => h.CurrentPvpRank).ToList();
        }

        /// <summary>A hero as the client's PvpSimpleInfo row.</summary>
        public static JsonData PvpSimpleData(Hero hero)
        {
            var data = new JsonData();
            data["HeroUUID"] = hero.HeroUUID;
            data["Power"] = HeroPower(hero);
            data["Name"] = hero.Name;
            data["HeroType"] = hero.HeroType;
            data["CurLevel"] = int.Parse(SavedString(hero, "heroCommonData", "CurLevel", "1"), CultureInfo.InvariantCulture);
            data["PvpRank"] = hero.CurrentPvpRank;
            data["CardType"] = 0;
            data["Privilege"] = 0;
            data["UpgradeLevel"] = UpgradeLevel(hero);
            data["CurMaxStage"] = int.Parse(SavedString(hero, "heroCommonData", "CurMaxStage", "1"), CultureInfo.InvariantCulture);
            data["BonusScore"] = hero.BonusScore;
            return data;
        }

        static JsonData SavedArray(Hero hero, string saveEvent)
        {
            JsonData save;
            if (hero.Saves.TryGetValue(saveEvent, out save) && save.IsArray)
            {
                return save;
            }
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            return list;
        }

        static JsonData SavedObject(Hero hero, string saveEvent, params string[] fields)
        {
            var data = new JsonData();
            data.SetJsonType(JsonType.Object);
            foreach (var field in fields)
            {
                data[field] = SavedString(hero, saveEvent, field, "[]");
            }
            return data;
        }

        /// <summary>The full copy of a hero that the client fights (its PvpHeroInfo.RefreshPVPData).</summary>
        public static JsonData FightCopy(Hero hero)
        {
            var data = new JsonData();
            data["HeroUUID"] = hero.HeroUUID;
            data["Name"] = hero.Name;
            data["HeroType"] = hero.HeroType;
            data["CurLevel"] = int.Parse(SavedString(hero, "heroCommonData", "CurLevel", "1"), CultureInfo.InvariantCulture);
            data["UpgradeLevel"] = UpgradeLevel(hero);
            data["GeniusData"] = SavedObject(hero, "heroGeniusData", "GeniusData", "GeniusSlotData");
            var attri = new JsonData();
            foreach (var attribute in new[] { "Strength", "Spirit", "Intelligence", "Agility", "Stamina", "Luck" })
            {
                attri[attribute] = double.Parse(SavedString(hero, "heroAttriData", attribute, "0"), CultureInfo.InvariantCulture);
            }
            data["AttriData"] = attri;
            data["EquipData"] = SavedString(hero, "heroEquipData", "WearEquipData", "[]");
            data["SkillData"] = SavedObject(hero, "heroSkillData", "SkillData", "SkillSlotData");
            data["RefineData"] = SavedArray(hero, "heroRefineData");
            data["FashionData"] = SavedString(hero, "heroFashionData", "WearFashionData", "[]");
            data["ArtifactData"] = SavedArray(hero, "heroArtifactData");
            data["HeroDungeonData"] = SavedArray(hero, "heroDungeonData");
            data["HeroPetSlotData"] = SavedString(hero, "petSlot", "PetSlotData", "[]");
            var guild = new JsonData();
            guild["HPbonusValue"] = 0.0;
            guild["DMGbonusValue"] = 0.0;
            data["GuildData"] = guild;
            data["JewelData"] = SavedString(hero, "saveEquipedJewelData", "EquipedJewelData", "[]");
            data["CurRankLevel"] = hero.CurrentPvpRank;
            return data;
        }

        /// <summary>
        /// Ends a fight: a win over a better-ranked hero swaps the two ranks; both heroes get a
        /// record. Returns the diamonds for a new best rank (0 if none), also sent by mail.
        /// </summary>
        public int EndPvp(Hero hero, Hero opponent, bool isWin)
        {
            var oldRank = hero.CurrentPvpRank;
            if (isWin && opponent.CurrentPvpRank < hero.CurrentPvpRank)
            {
                hero.CurrentPvpRank = opponent.CurrentPvpRank;
                opponent.CurrentPvpRank = oldRank;
            }
            var delta = oldRank - hero.CurrentPvpRank;
            AddPvpRecord(hero, opponent, isWin, delta);
            AddPvpRecord(opponent, hero, !isWin, -delta);

            var topRankDiamond = 0;
            if (hero.CurrentPvpRank < hero.TopPvpRank)
            {
                topRankDiamond = (hero.TopPvpRank - hero.CurrentPvpRank) * TopRankDiamondPerPlace;
                hero.TopPvpRank = hero.CurrentPvpRank;
                SendMail(hero, "竞技场最高排名奖励", "您的竞技场最高排名提升到第" + hero.TopPvpRank + "名。", "竞技场", "Normal", ("Diamond", topRankDiamond, 0));
            }
            if (opponent.CurrentPvpRank < opponent.TopPvpRank)
            {
                opponent.TopPvpRank = opponent.CurrentPvpRank;
            }
            return topRankDiamond;
        }

        void AddPvpRecord(Hero hero, Hero opponent, bool isWin, int rankDelta)
        {
            hero.PvpRecords.Insert(0, new PvpRecord { Opponent = opponent, IsWin = isWin, MeetTime = Now, RankDelta = rankDelta });
            if (hero.PvpRecords.Count > PvpRecordCount)
            {
                hero.PvpRecords.RemoveAt(hero.PvpRecords.Count - 1);
            }
        }
    }

    public partial class GameEvents
    {
        void RegisterPvp()
        {
            Handlers["enterPvp"] = EnterPvp;
            Handlers["refreshBattleList"] = RefreshBattleList;
            Handlers["chooseOpponent"] = ChooseOpponent;
            Handlers["endPvp"] = EndPvp;
            Handlers["getBattleRecord"] = GetBattleRecord;
            Handlers["getPvpRank"] = GetPvpRank;
        }

        JsonData BattleList(Hero hero)
        {
            var list = EmptyList();
            foreach (var opponent in state.PvpOpponents(hero))
            {
                list.Add(GameState.PvpSimpleData(opponent));
            }
            return list;
        }

        void EnterPvp(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var reward = new JsonData();
            reward["rewardDiamond"] = GameState.PvpDailyDiamond(hero.CurrentPvpRank);
            reward["rewardHonour"] = GameState.PvpDailyHonour(hero.CurrentPvpRank);
            var reply = new JsonData();
            reply["dailyReward"] = reward;
            reply["currentPvpRank"] = hero.CurrentPvpRank;
            reply["topPvpRank"] = hero.TopPvpRank;
            reply["battleList"] = BattleList(hero);
            session.Send("enterPvp", reply);
        }

        void RefreshBattleList(Session session, JsonData data)
        {
            var reply = new JsonData();
            reply["battleList"] = BattleList(HeroOf(session, data, "myUUID"));
            session.Send("refreshBattleList", reply);
        }

        void ChooseOpponent(Session session, JsonData data)
        {
            var opponent = state.FindPvpHero(data["opponentUUID"]);
            var reply = Reply(opponent != null);
            if (opponent != null)
            {
                reply["opponent"] = GameState.FightCopy(opponent);
            }
            else
            {
                reply["error"] = "对手不存在！";
            }
            session.Send("chooseOpponent", reply);
        }

        void EndPvp(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var opponent = state.FindPvpHero(data["opponentUUID"]);
            var isWin = (bool)data["isWin"];
            var topRankDiamond = state.EndPvp(hero, opponent, isWin);
            var reply = new JsonData();
            reply["currentRank"] = hero.CurrentPvpRank;
            reply["topRankDiamond"] = topRankDiamond;
            reply["rewardHonour"] = GameState.PvpDailyHonour(hero.CurrentPvpRank);
            reply["rewardDiamond"] = GameState.PvpDailyDiamond(hero.CurrentPvpRank);
            reply["isWin"] = isWin;
            session.Send("endPvp", reply);
        }

        void GetBattleRecord(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var list = EmptyList();
            foreach (var record in hero.PvpRecords)
            {
                var row = new JsonData();
                row["HeroUUID"] = record.Opponent.HeroUUID;
                row["Name"] = record.Opponent.Name;
                row["CurLevel"] = int.Parse(GameState.SavedString(record.Opponent, "heroCommonData", "CurLevel", "1"), CultureInfo.InvariantCulture);
                row["HeroType"] = record.Opponent.HeroType;
                row["Power"] = GameState.HeroPower(record.Opponent);
                row["IsWin"] = record.IsWin;
                row["PvpMeetTime"] = record.MeetTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                row["RankDelta"] = record.RankDelta;
                row["UpgradeLevel"] = GameState.UpgradeLevel(record.Opponent);
                list.Add(row);
            }
            var reply = new JsonData();
            reply["pvpRecord"] = list;
            session.Send("getBattleRecord", reply);
        }

        void GetPvpRank(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            var list = EmptyList();
            foreach (var ranked in state.Heroes.Values.OrderBy(h => h.CurrentPvpRank).Take(GameState.PvpRankBoardSize))
            {
                list.Add(GameState.PvpSimpleData(ranked));
            }
            var reply = new JsonData();
            reply["pvpRank"] = list;
            reply["myRank"] = hero.CurrentPvpRank;
            session.Send("getPvpRank", reply);
        }
    }
}

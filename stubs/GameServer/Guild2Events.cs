// The stand-in game server: guild donations and tech, tasks, talent-fragment gifts and bosses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LitJson;

namespace GameServer
{
    public partial class Guild
    {
        /// <summary>Today's donations: who gave at which donate level, newest last.</summary>
        public List<KeyValuePair<string, int>> DonateLog = new List<KeyValuePair<string, int>>();
        /// <summary>The game day DonateLog belongs to.</summary>
        public DateTime DonateDay;
        /// <summary>Damage each guild boss (by LevelID) has taken this round; a boss is down at its max HP.</summary>
        public Dictionary<int, double> BossDamage = new Dictionary<int, double>();
        /// <summary>Damage the guild has dealt to its bosses, all rounds.</summary>
        public double BossTotalDamage;
        /// <summary>Members' requests for talent fragments, oldest first.</summary>
        public List<GiftRequest> GiftRequests = new List<GiftRequest>();
    }

    /// <summary>A member's request for fragments of one talent, and who has sent how many.</summary>
    public class GiftRequest
    {
        public int RequestID;
        public Hero Requester;
        public int GeniusID;
        public int CurNumber;
        public int TotalNumber;
        public DateTime Time;
        public Dictionary<Hero, int> Sent = new Dictionary<Hero, int>();
    }

    public partial class Hero
    {
        /// <summary>The hero's learned guild tech levels; they stay with the hero.</summary>
        public int GuildHPLevel;
        public int GuildDMGLevel;
        /// <summary>The game day of the hero's last donation, and its donate level.</summary>
        public DateTime DonateDay;
        public int DonateLevel;
        /// <summary>The game day the boss counters below belong to.</summary>
        public DateTime BossDay;
        public int BossFightsToday;
        public int BossEncourageToday;
        public double BossTotalDamage;
        /// <summary>The game week (from Monday 05:00) whose boss rewards the hero's client has started.</summary>
        public DateTime BossRewardWeek;
        /// <summary>The game week whose guild boss rank prize the hero has been mailed.</summary>
        public DateTime BossRankPrizeWeek;
        /// <summary>The game day of the hero's last talent request.</summary>
        public DateTime GiftRequestDay;
    }

    public partial class GameState
    {
        /// <summary>Guild boss fights a hero has each game day, and encourages.</summary>
        public const int GuildBossFightsPerDay = 3;
        public const int GuildBossEncouragesPerDay = 10;

        /// <summary>
        /// The guild bosses' health in damage points, by LevelID of the client's GuildBossDataList rows: the goblin
        /// chief's health as the client reckons it (MaxHP times GuildBossHPScale).
        /// </summary>
        public static readonly int[] GuildBossMaxHP = { 0, 1500, 1500 };

        /// <summary>
        /// The guild boss rank prizes (the client's GuildBossRankRewardDataList rows): a guild placed up to
        /// UpToRank in the damage rank gets these rewards.
        /// </summary>
        public static readonly (int UpToRank, (string Type, int Value, int ID)[] Rewards)[] GuildBossRankPrizes =
        {
            (1, new[] { ("Diamond", 300, 0), ("GuildGold", 200, 0) }),
            (2, new[] { ("Diamond", 200, 0), ("GuildGold", 150, 0) }),
            (3, new[] { ("Diamond", 150, 0), ("GuildGold", 100, 0) }),
            (10, new[] { ("Diamond", 100, 0), ("GuildGold", 50, 0) }),
            (int.MaxValue, new[] { ("Gold", 20000, 0), ("GuildGold", 20, 0) }),
        };

        /// <summary>The game week (from Monday 05:00) of a time.</summary>
        public static DateTime GameWeekOf(DateTime time)
        {
            var day = GameDayOf(time);
            return day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
        }

        /// <summary>Every guild by the damage it has dealt to its bosses, most first.</summary>
        public List<Guild> GuildBossRank()
        {
            return Guilds.OrderByDescending(g => g.BossTotalDamage).ToList();
        }

        /// <summary>Starts the hero's boss counters afresh on a new game day.</summary>
        public void CheckBossDay(Hero hero)
        {
            if (hero.BossDay != GameDayOf(Now))
            {
                hero.BossDay = GameDayOf(Now);
                hero.BossFightsToday = 0;
                hero.BossEncourageToday = 0;
            }
        }

        static double BossDamageOf(Guild guild, int levelID)
        {
            double damage;
            return guild.BossDamage.TryGetValue(levelID, out damage) ? damage : 0;
        }

        /// <summary>The guild's bosses as the hero sees them (the client's guildBossData).</summary>
        public JsonData GuildBossData(Hero hero)
        {
            CheckBossDay(hero);
            var guild = hero.Guild;
            var data = new JsonData();
            data["myGuildTotalDMG"] = guild.BossTotalDamage;
            data["chanceRemain"] = GuildBossFightsPerDay - hero.BossFightsToday;
            data["myTotalDMG"] = hero.BossTotalDamage;
            data["encourageCount"] = hero.BossEncourageToday;
            data["fightAvailable"] = true;
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            for (int id = 1; id < GuildBossMaxHP.Length; id++)
            {
                var left = Math.Max(0, 1 - BossDamageOf(guild, id) / GuildBossMaxHP[id]);
                var line = new JsonData();
                line["bossID"] = id;
                line["hpRemain"] = left;
                line["isDefeated"] = left <= 0;
                list.Add(line);
            }
            data["guildBossSimpleDataList"] = list;
            return data;
        }

        /// <summary>Adds a fight's damage to a boss; when every boss is down they all stand up again.</summary>
        public void AddBossDamage(Hero hero, int levelID, double damage)
        {
            var guild = hero.Guild;
            guild.BossDamage[levelID] = Math.Min(GuildBossMaxHP[levelID], BossDamageOf(guild, levelID) + damage);
            guild.BossTotalDamage += damage;
            hero.BossTotalDamage += damage;
            for (int id = 1; id < GuildBossMaxHP.Length; id++)
            {
                if (BossDamageOf(guild, id) < GuildBossMaxHP[id])
                {
                    return;
                }
            }
            guild.BossDamage.Clear();
        }

        /// <summary>Hours a talent request stays open.</summary>
        public const int GiftRequestHours = 24;
        int nextGiftRequestID = 1;

        /// <summary>The guild's open requests as the hero sees them (the client's guildGiftData).</summary>
        public JsonData GuildGiftData(Hero hero)
        {
            var guild = hero.Guild;
            guild.GiftRequests.RemoveAll(r => r.Time.AddHours(GiftRequestHours) <= Now || r.Requester.Guild != guild);
            var data = new JsonData();
            data["chanceRemain"] = hero.GiftRequestDay == GameDayOf(Now) ? 0 : 1;
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (var request in guild.GiftRequests)
            {
                var line = new JsonData();
                line["requestID"] = request.RequestID;
                line["geniusID"] = request.GeniusID;
                line["curNumber"] = request.CurNumber;
                line["totalNumber"] = request.TotalNumber;
                int sent;
                line["mySendCount"] = request.Sent.TryGetValue(hero, out sent) ? sent : 0;
                line["memberName"] = request.Requester.Name;
                line["memberUUID"] = request.Requester.HeroUUID;
                list.Add(line);
            }
            data["guildRequestList"] = list;
            return data;
        }

        public GiftRequest AddGiftRequest(Hero hero, int geniusID, int totalNumber)
        {
            var request = new GiftRequest { RequestID = nextGiftRequestID++, Requester = hero, GeniusID = geniusID, TotalNumber = totalNumber, Time = Now };
            hero.Guild.GiftRequests.Add(request);
            hero.GiftRequestDay = GameDayOf(Now);
            return request;
        }

        public bool HasDonatedToday(Hero hero)
        {
            return hero.DonateDay == GameDayOf(Now);
        }

        /// <summary>Adds experience to a guild and raises its level while it has enough.</summary>
        public static void AddGuildExp(Guild guild, int exp)
        {
            guild.Exp += exp;
            while (guild.Level < GuildMaxLevel && guild.Exp >= GuildNeedExp(guild.Level))
            {
                guild.Exp -= GuildNeedExp(guild.Level);
                guild.Level++;
            }
        }

        /// <summary>The guild's donate block as the hero sees it (the client's DealGuildDonateData).</summary>
        public JsonData GuildDonateData(Hero hero)
        {
            var guild = hero.Guild;
            if (guild.DonateDay != GameDayOf(Now))
            {
                guild.DonateLog.Clear();
                guild.DonateDay = GameDayOf(Now);
            }
            var data = new JsonData();
            data["remainDonateChance"] = HasDonatedToday(hero) ? 0 : 1;
            data["myDonateLevelToday"] = HasDonatedToday(hero) ? hero.DonateLevel : 0;
            var log = new JsonData();
            log.SetJsonType(JsonType.Array);
            for (int i = guild.DonateLog.Count - 1; i >= 0; i--)
            {
                var line = new JsonData();
                line["name"] = guild.DonateLog[i].Key;
                line["level"] = guild.DonateLog[i].Value;
                log.Add(line);
            }
            data["guildDonateLogList"] = log;
            return data;
        }
    }

    public partial class GameEvents
    {
        void RegisterGuild2()
        {
            Handlers["initGuildDonateData"] = (session, data) => SendGuildData(session, data, "initGuildDonateData", "guildData", state.GuildDonateData);
            Handlers["getGuildDonateData"] = (session, data) => SendGuildData(session, data, "getGuildDonateData", "guildData", state.GuildDonateData);
            Handlers["guildDonate"] = GuildDonate;
            Handlers["learnGuildTech"] = LearnGuildTech;
            // Nothing reads their replies but the waiting spinner.
            Handlers["initGuildTechData"] = (session, data) => session.Send("initGuildTechData", Reply(true));
            Handlers["getGuildTechData"] = (session, data) => session.Send("getGuildTechData", Reply(true));
            // The client keeps the guild tasks; the reply's guildData is not read.
            Handlers["initGuildTaskData"] = (session, data) => SendGuildData(session, data, "initGuildTaskData", "guildData", hero => EmptyObject());
            Handlers["getGuildTaskData"] = (session, data) => SendGuildData(session, data, "getGuildTaskData", "guildData", hero => EmptyObject());
            Handlers["initGuildGiftData"] = (session, data) => SendGuildData(session, data, "initGuildGiftData", "guildGiftData", state.GuildGiftData);
            Handlers["getGuildGiftData"] = (session, data) => SendGuildData(session, data, "getGuildGiftData", "guildGiftData", state.GuildGiftData);
            Handlers["sendGeniusRequest"] = SendGeniusRequest;
            Handlers["sendAGeniusFrag"] = SendAGeniusFrag;
            Handlers["initGuildBossData"] = (session, data) => SendGuildData(session, data, "initGuildBossData", "guildData", hero => GuildBossData(session, hero));
            Handlers["getGuildBossData"] = (session, data) => SendGuildData(session, data, "getGuildBossData", "guildData", hero => GuildBossData(session, hero));
            Handlers["encourageGuildBossFight"] = EncourageGuildBossFight;
            Handlers["guildBossFightStart"] = GuildBossFightStart;
            Handlers["guildBossFightDamageData"] = GuildBossFightDamageData;
            Handlers["getGuildBossRankData"] = GetGuildBossRankData;
            Handlers["getGuildBossRankReward"] = GetGuildBossRankReward;
            Handlers["saveTechBonus"] = (session, data) => state.Save(HeroOf(session, data, "myUUID"), "saveTechBonus", data);
        }

        /// <summary>One donation a game day: the guild gets the experience, the donate log the hero.</summary>
        void GuildDonate(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero.Guild == null)
            {
                session.Send("guildDonate", GuildFail("你还没有加入公会"));
                return;
            }
            if (state.HasDonatedToday(hero))
            {
                var fail = Reply(false);
                fail["errorCode"] = "1";
                session.Send("guildDonate", fail);
                return;
            }
            var level = int.Parse(data["donateLvl"].ToString());
            state.GuildDonateData(hero);
            hero.DonateDay = GameState.GameDayOf(state.Now);
            hero.DonateLevel = level;
            hero.Guild.DonateLog.Add(new KeyValuePair<string, int>(hero.Name, level));
            GameState.AddGuildExp(hero.Guild, int.Parse(data["getExp"].ToString()));
            session.Send("guildDonate", Reply(true));
        }

        /// <summary>Tech is learned a level at a time, up to the guild's level.</summary>
        void LearnGuildTech(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var level = int.Parse(data["level"].ToString());
            var isHP = data["type"].ToString() == "HP";
            var current = isHP ? hero.GuildHPLevel : hero.GuildDMGLevel;
            if (hero.Guild == null || level != current + 1 || level > hero.Guild.Level)
            {
                session.Send("learnGuildTech", GuildFail(hero.Guild == null ? "你还没有加入公会" : "无法学习该科技"));
                return;
            }
            if (isHP)
            {
                hero.GuildHPLevel = level;
            }
            else
            {
                hero.GuildDMGLevel = level;
            }
            session.Send("learnGuildTech", Reply(true));
        }
    
        /// <summary>One request a game day.</summary>
        void SendGeniusRequest(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero.Guild == null || hero.GiftRequestDay == GameState.GameDayOf(state.Now))
            {
                session.Send("sendGeniusRequest", GuildFail(hero.Guild == null ? "你还没有加入公会" : "你今天的请求机会已经用尽"));
                return;
            }
            state.AddGiftRequest(hero, int.Parse(data["geniusID"].ToString()), int.Parse(data["totalNeed"].ToString()));
            session.Send("sendGeniusRequest", Reply(true));
        }

        /// <summary>
        /// A member gives one fragment to another's open request, at most upperLimit times; the
        /// fragment reaches the requester by mail.
        /// </summary>
        void SendAGeniusFrag(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var id = int.Parse(data["requestID"].ToString());
            var request = hero.Guild == null ? null : hero.Guild.GiftRequests.Find(r => r.RequestID == id);
            int sent = 0;
            string error = null;
            if (request == null)
            {
                error = "该请求已失效";
            }
            else if (request.Requester == hero)
            {
                error = "不能赠送给自己";
            }
            else if (request.CurNumber >= request.TotalNumber)
            {
                error = "该请求已完成";
            }
            else if (request.Sent.TryGetValue(hero, out sent) && sent >= int.Parse(data["upperLimit"].ToString()))
            {
                error = "今日捐赠次数已用完";
            }
            if (error != null)
            {
                session.Send("sendAGeniusFrag", GuildFail(error));
                return;
            }
            request.CurNumber++;
            request.Sent[hero] = sent + 1;
            state.SendMail(request.Requester, "公会赠礼", hero.Name + "赠送了你一个天赋碎片", hero.Name, "Normal", ("GeniusFrag", 1, request.GeniusID));
            var reply = Reply(true);
            reply["sendGeniusID"] = request.GeniusID;
            session.Send("sendAGeniusFrag", reply);
        }
    
        /// <summary>The guild boss part of the guild data; the first ask of a game week also pushes the reward reset.</summary>
        JsonData GuildBossData(Session session, Hero hero)
        {
            // A new week starts the client's boss reward records afresh.
            var week = GameState.GameWeekOf(state.Now);
            if (hero.BossRewardWeek != week)
            {
                hero.BossRewardWeek = week;
                session.Send("needRefreshGuildBossReward", EmptyObject());
            }
            var guildData = new JsonData();
            guildData["guildBossData"] = state.GuildBossData(hero);
            return guildData;
        }

        void EncourageGuildBossFight(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            state.CheckBossDay(hero);
            if (hero.Guild == null || hero.BossEncourageToday >= GameState.GuildBossEncouragesPerDay)
            {
                session.Send("encourageGuildBossFight", GuildFail(hero.Guild == null ? "你还没有加入公会" : "已达今天激励上限！"));
                return;
            }
            hero.BossEncourageToday++;
            session.Send("encourageGuildBossFight", Reply(true));
        }

        /// <summary>A fight takes one of the day's chances, on a boss still standing.</summary>
        void GuildBossFightStart(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var id = int.Parse(data["bossID"].ToString());
            state.CheckBossDay(hero);
            string error = null;
            if (hero.Guild == null)
            {
                error = "你还没有加入公会";
            }
            else if (hero.BossFightsToday >= GameState.GuildBossFightsPerDay)
            {
                error = "今日挑战次数已用完";
            }
            else if (id < 1 || id >= GameState.GuildBossMaxHP.Length || (hero.Guild.BossDamage.ContainsKey(id) && hero.Guild.BossDamage[id] >= GameState.GuildBossMaxHP[id]))
            {
                error = "该首领已被击败";
            }
            if (error != null)
            {
                session.Send("guildBossFightStart", GuildFail(error));
                return;
            }
            hero.BossFightsToday++;
            session.Send("guildBossFightStart", Reply(true));
        }

        void GuildBossFightDamageData(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var id = int.Parse(data["bossID"].ToString());
            if (hero.Guild != null && id >= 1 && id < GameState.GuildBossMaxHP.Length)
            {
                state.AddBossDamage(hero, id, double.Parse(data["damage"].ToString(), CultureInfo.InvariantCulture));
            }
        }

        /// <summary>Every guild by the damage it has dealt to its bosses.</summary>
        void GetGuildBossRankData(Session session, JsonData data)
        {
            var guilds = state.GuildBossRank();
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            for (int i = 0; i < guilds.Count; i++)
            {
                var line = new JsonData();
                line["iconID"] = guilds[i].IconID;
                line["rank"] = i + 1;
                line["level"] = guilds[i].Level;
                line["totalPower"] = GameState.GuildTotalPower(guilds[i]);
                line["name"] = guilds[i].Name;
                line["totalDamage"] = guilds[i].BossTotalDamage;
                list.Add(line);
            }
            var reply = Reply(true);
            reply["guildBossRankList"] = list;
            session.Send("getGuildBossRankData", reply);
        }

        /// <summary>Mails the prize of the guild's place in the boss damage rank, once a game week.</summary>
        void GetGuildBossRankReward(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var week = GameState.GameWeekOf(state.Now);
            string error = null;
            if (hero.Guild == null)
            {
                error = "你还没有加入公会";
            }
            else if (hero.Guild.BossTotalDamage <= 0)
            {
                error = "公会还没有对首领造成伤害";
            }
            else if (hero.BossRankPrizeWeek == week)
            {
                error = "本周的排名奖励已经领取";
            }
            if (error != null)
            {
                session.Send("getGuildBossRankReward", GuildFail(error));
                return;
            }
            hero.BossRankPrizeWeek = week;
            var rank = state.GuildBossRank().IndexOf(hero.Guild) + 1;
            var prize = Array.Find(GameState.GuildBossRankPrizes, p => rank <= p.UpToRank);
            state.SendMail(hero, "公会首领排名奖励", "你的公会在首领伤害排行中位列第" + rank + "名，这是本周的排名奖励。", "系统", "Normal", prize.Rewards);
            session.Send("getGuildBossRankReward", Reply(true));
        }
    }
}

// The stand-in game server: guild donations and tech, tasks, talent-fragment gifts and bosses.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    public partial class Guild
    {
        /// <summary>Today's donations: who gave at which donate level, newest last.</summary>
        public List<KeyValuePair<string, int>> DonateLog = new List<KeyValuePair<string, int>>();
        /// <summary>The game day DonateLog belongs to.</summary>
        public DateTime DonateDay;
    }

    public partial class Hero
    {
        /// <summary>The hero's learned guild tech levels; they stay with the hero.</summary>
        public int GuildHPLevel;
        public int GuildDMGLevel;
        /// <summary>The game day of the hero's last donation, and its donate level.</summary>
        public DateTime DonateDay;
        public int DonateLevel;
    }

    public partial class GameState
    {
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
            Handlers["initGuildDonateData"] = (session, data) => SendGuildDonateData(session, data, "initGuildDonateData");
            Handlers["getGuildDonateData"] = (session, data) => SendGuildDonateData(session, data, "getGuildDonateData");
            Handlers["guildDonate"] = GuildDonate;
            Handlers["learnGuildTech"] = LearnGuildTech;
            // Nothing reads their replies but the waiting spinner.
            Handlers["initGuildTechData"] = (session, data) => session.Send("initGuildTechData", Reply(true));
            Handlers["getGuildTechData"] = (session, data) => session.Send("getGuildTechData", Reply(true));
            // The client keeps the guild tasks; the reply's guildData is not read.
            Handlers["initGuildTaskData"] = (session, data) => SendGuildTaskData(session, data, "initGuildTaskData");
            Handlers["getGuildTaskData"] = (session, data) => SendGuildTaskData(session, data, "getGuildTaskData");
            Handlers["saveTechBonus"] = (session, data) => state.Save(HeroOf(session, data, "myUUID"), "saveTechBonus", data);
        }

        void SendGuildDonateData(Session session, JsonData data, string eventName)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero.Guild == null)
            {
                session.Send(eventName, GuildFail("你还没有加入公会"));
                return;
            }
            var reply = Reply(true);
            reply["guildData"] = state.GuildDonateData(hero);
            session.Send(eventName, reply);
        }

        void SendGuildTaskData(Session session, JsonData data, string eventName)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero.Guild == null)
            {
                session.Send(eventName, GuildFail("你还没有加入公会"));
                return;
            }
            var reply = Reply(true);
            reply["guildData"] = EmptyObject();
            session.Send(eventName, reply);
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
    }
}

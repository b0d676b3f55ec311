// The stand-in game server: guilds (create, search, join, the guild hall and its members).
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    public partial class Guild
    {
        public int GuildID;
        public string Name;
        public int IconID;
        /// <summary>The client's TermsOfEntry name.</summary>
        public string EntryTerm;
        /// <summary>The power a joiner needs, in units of ten thousand.</summary>
        public int EntryPower;
        public string Des;
        public int Level = 1;
        public int Exp;
        /// <summary>Members in joining order, each with its GuildAuthor name.</summary>
        public List<Hero> Members = new List<Hero>();
        /// <summary>The hall's log: who did which GuildCommonAction, newest last.</summary>
        public List<KeyValuePair<string, string>> Log = new List<KeyValuePair<string, string>>();
    }

    public partial class Hero
    {
        public Guild Guild;
        /// <summary>The hero's GuildAuthor name in its guild.</summary>
        public string GuildAuthor;
        /// <summary>The game day on which the hero last left a guild; it may not join or create one again that day.</summary>
        public DateTime GuildLeftDay;
    }

    public partial class GameState
    {
        public const int GuildMaxLevel = 10;
        public const int GuildLogSize = 20;

        public List<Guild> Guilds = new List<Guild>();
        int nextGuildID = 1;

        /// <summary>Members a guild of that level holds.</summary>
        public static int GuildMaxMember(int level)
        {
            return 20 + 2 * (level - 1);
        }

        /// <summary>Experience a guild of that level needs for the next one.</summary>
        public static int GuildNeedExp(int level)
        {
            return 1000 * level;
        }

        public Guild CreateGuild(Hero leader, string name, int iconID, string entryTerm, int entryPower, string des)
        {
            var guild = new Guild { GuildID = nextGuildID++, Name = name, IconID = iconID, EntryTerm = entryTerm, EntryPower = entryPower, Des = des };
            Guilds.Add(guild);
            AddGuildMember(guild, leader, "Leader");
            AddGuildLog(guild, leader.Name, "Create");
            return guild;
        }

        public void AddGuildMember(Guild guild, Hero hero, string author)
        {
            guild.Members.Add(hero);
            hero.Guild = guild;
            hero.GuildAuthor = author;
        }

        /// <summary>
        /// Takes the hero out of its guild, and out of the guild's channel back to its chat room; it may
        /// not join or create another until the next game day.
        /// </summary>
        public void RemoveGuildMember(Hero hero)
        {
            if (hero.InGuildRoom && hero.Session != null)
            {
                var exit = new JsonData();
                exit["isSuccess"] = true;
                hero.Session.Send("exitGuildRoom", exit);
            }
            hero.InGuildRoom = false;
            hero.Guild.Members.Remove(hero);
            hero.Guild = null;
            hero.GuildAuthor = null;
            hero.GuildLeftDay = GameDayOf(Now);
        }

        public void AddGuildLog(Guild guild, string name, string action)
        {
            guild.Log.Add(new KeyValuePair<string, string>(name, action));
            if (guild.Log.Count > GuildLogSize)
            {
                guild.Log.RemoveAt(0);
            }
        }

        public bool HasLeftGuildToday(Hero hero)
        {
            return hero.GuildLeftDay == GameDayOf(Now);
        }

        public Guild FindGuild(JsonData id)
        {
            foreach (var guild in Guilds)
            {
                if (guild.GuildID.ToString(CultureInfo.InvariantCulture) == id.ToString())
                {
                    return guild;
                }
            }
            return null;
        }

        public static int HeroPower(Hero hero)
        {
            return (int)double.Parse(SavedString(hero, "heroCommonData", "CurrentPower", "0"), CultureInfo.InvariantCulture);
        }

        public static int GuildTotalPower(Guild guild)
        {
            var power = 0;
            foreach (var member in guild.Members)
            {
                power += HeroPower(member);
            }
            return power;
        }

        /// <summary>The guild's place among all guilds by level, then total power.</summary>
        public int GuildRank(Guild guild)
        {
            var rank = 1;
            foreach (var other in Guilds)
            {
                if (other.Level > guild.Level || (other.Level == guild.Level && GuildTotalPower(other) > GuildTotalPower(guild)))
                {
                    rank++;
                }
            }
            return rank;
        }

        /// <summary>A guild as the client's GuildShowData.</summary>
        public JsonData GuildShowData(Guild guild)
        {
            var show = new JsonData();
            show["guildName"] = guild.Name;
            show["guildIconID"] = guild.IconID;
            show["guildLevel"] = guild.Level;
            show["guildRank"] = GuildRank(guild);
            show["guildTotalPower"] = GuildTotalPower(guild);
            show["entryPower"] = guild.EntryPower;
            show["curMember"] = guild.Members.Count;
            show["entryTerm"] = guild.EntryTerm;
            show["curMaxMember"] = GuildMaxMember(guild.Level);
            show["guildID"] = guild.GuildID;
            return show;
        }

        /// <summary>One member as the client's GuildMemberInfo.</summary>
        public JsonData GuildMemberData(Hero hero)
        {
            var member = new JsonData();
            member["HeroUUID"] = hero.HeroUUID;
            member["Power"] = HeroPower(hero);
            member["Name"] = hero.Name;
            member["HeroType"] = hero.HeroType;
            member["CurLevel"] = int.Parse(SavedString(hero, "heroCommonData", "CurLevel", "1"), CultureInfo.InvariantCulture);
            member["CardType"] = 0;
            member["Privilege"] = 0;
            member["UpgradeLevel"] = UpgradeLevel(hero);
            member["GeniusData"] = SavedString(hero, "heroGeniusData", "GeniusData", "[]");
            member["GeniusSlotData"] = SavedString(hero, "heroGeniusData", "GeniusSlotData", "[]");
            member["MemberAuthor"] = hero.GuildAuthor;
            member["OfflineTime"] = TimeStamp(hero.Session != null ? Now : hero.LastTime);
            member["GuildBossDamage"] = (int)hero.BossTotalDamage;
            return member;
        }

        /// <summary>The guild's main block as the hero sees it (the client's DealGuildMainData).</summary>
        public JsonData GuildMainData(Hero hero)
        {
            var guild = hero.Guild;
            var data = new JsonData();
            data["isInGuild"] = true;
            data["curExp"] = guild.Exp;
            data["needExp"] = GuildNeedExp(guild.Level);
            data["leaderName"] = guild.Members.Find(m => m.GuildAuthor == "Leader").Name;
            data["guildDes"] = guild.Des;
            data["guildAuthor"] = hero.GuildAuthor;
            data["guildShowData"] = GuildShowData(guild);
            var members = new JsonData();
            members.SetJsonType(JsonType.Array);
            foreach (var member in guild.Members)
            {
                members.Add(GuildMemberData(member));
            }
            data["guildMemberList"] = members;
            var log = new JsonData();
            log.SetJsonType(JsonType.Array);
            for (int i = guild.Log.Count - 1; i >= 0; i--)
            {
                var line = new JsonData();
                line["name"] = guild.Log[i].Key;
                line["action"] = guild.Log[i].Value;
                log.Add(line);
            }
            data["guildLogList"] = log;
            return data;
        }
    }

    public partial class GameEvents
    {
        void RegisterGuild()
        {
            Handlers["createAGuild"] = CreateAGuild;
            Handlers["searchGuild"] = SearchGuild;
            Handlers["getRecomGuildList"] = GetRecomGuildList;
            Handlers["joinAGuild"] = JoinAGuild;
            Handlers["getMyGuildData"] = GetMyGuildData;
            Handlers["initGuildMainData"] = (session, data) => SendGuildData(session, data, "initGuildMainData", "guildData", state.GuildMainData);
            Handlers["getGuildMainData"] = (session, data) => SendGuildData(session, data, "getGuildMainData", "guildData", state.GuildMainData);
            Handlers["changeGuildSetting"] = ChangeGuildSetting;
            Handlers["exitGuild"] = ExitGuild;
            Handlers["dissolveGuild"] = DissolveGuild;
            Handlers["changeGuildLeader"] = ChangeGuildLeader;
            Handlers["kickGuildMember"] = KickGuildMember;
            Handlers["authorImprove"] = (session, data) => ChangeAuthor(session, data, "authorImprove", "Member", "ViceLeader", "Promoted", "authorImproved");
            Handlers["authorDemote"] = (session, data) => ChangeAuthor(session, data, "authorDemote", "ViceLeader", "Member", "Demoted", "authorDemoted");
        }

        /// <summary>The login payload's guildSimpleData: the hero's guild in brief.</summary>
        JsonData GuildSimpleData(Hero hero)
        {
            var guild = new JsonData();
            guild["isInGuild"] = hero.Guild != null;
            guild["iconID"] = hero.Guild != null ? hero.Guild.IconID : 0;
            guild["guildName"] = hero.Guild != null ? hero.Guild.Name : "";
            guild["HPLevel"] = hero.GuildHPLevel;
            guild["DMGLevel"] = hero.GuildDMGLevel;
            guild["GuildLevel"] = hero.Guild != null ? hero.Guild.Level : 0;
            guild["remainDonateChance"] = state.HasDonatedToday(hero) ? 0 : 1;
            guild["myDonateLevelToday"] = state.HasDonatedToday(hero) ? hero.DonateLevel : 0;
            return guild;
        }

        static JsonData EmptyObject()
        {
            var data = new JsonData();
            data.SetJsonType(JsonType.Object);
            return data;
        }

        static JsonData GuildFail(string error)
        {
            var fail = Reply(false);
            fail["error"] = error;
            return fail;
        }

        void CreateAGuild(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var name = data["guildName"].ToString().Trim();
            string errorCode = null;
            if (hero == null || hero.Guild != null || name.Length == 0)
            {
                errorCode = "0";
            }
            else if (state.Guilds.Exists(g => g.Name == name))
            {
                errorCode = "1";
            }
            else if (state.HasLeftGuildToday(hero))
            {
                errorCode = "2";
            }
            if (errorCode != null)
            {
                var fail = Reply(false);
                fail["errorCode"] = errorCode;
                session.Send("createAGuild", fail);
                return;
            }
            state.CreateGuild(hero, name, int.Parse(data["badgeID"].ToString()), data["entryMode"].ToString(),
                int.Parse(data["needPower"].ToString()), data["guildDes"].ToString());
            var reply = Reply(true);
            reply["guildData"] = state.GuildMainData(hero);
            session.Send("createAGuild", reply);
        }

        JsonData GuildList(IEnumerable<Guild> guilds)
        {
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (var guild in guilds)
            {
                list.Add(state.GuildShowData(guild));
            }
            return list;
        }

        /// <summary>Guilds whose name holds the search string, or whose ID it is.</summary>
        void SearchGuild(Session session, JsonData data)
        {
            var search = data["searchString"].ToString().Trim();
            var found = state.Guilds.FindAll(g => g.Name.Contains(search) || g.GuildID.ToString(CultureInfo.InvariantCulture) == search);
            if (found.Count == 0)
            {
                var fail = Reply(false);
                fail["errorCode"] = "1";
                session.Send("searchGuild", fail);
                return;
            }
            var reply = Reply(true);
            reply["guildDataList"] = GuildList(found);
            session.Send("searchGuild", reply);
        }

        /// <summary>Up to ten guilds that have room and take new members, the best ranked first.</summary>
        void GetRecomGuildList(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var found = state.Guilds.FindAll(g => g != hero.Guild && g.EntryTerm != "ReceiveNone" && g.Members.Count < GameState.GuildMaxMember(g.Level));
            found.Sort((a, b) => state.GuildRank(a).CompareTo(state.GuildRank(b)));
            if (found.Count > 10)
            {
                found.RemoveRange(10, found.Count - 10);
            }
            var reply = Reply(true);
            reply["guildDataList"] = GuildList(found);
            session.Send("getRecomGuildList", reply);
        }

        void JoinAGuild(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var guild = state.FindGuild(data["targetGuildID"]);
            string error = null;
            if (hero.Guild != null)
            {
                error = "你已经在公会中了";
            }
            else if (guild == null)
            {
                error = "公会不存在";
            }
            else if (state.HasLeftGuildToday(hero))
            {
                error = "你在短期内刚刚离开了一个公会，暂时无法加入";
            }
            else if (guild.EntryTerm == "ReceiveNone")
            {
                error = "该公会不接受加入";
            }
            else if (guild.EntryTerm == "NeedPower" && GameState.HeroPower(hero) < guild.EntryPower * 10000)
            {
                error = "战力不足";
            }
            else if (guild.Members.Count >= GameState.GuildMaxMember(guild.Level))
            {
                error = "公会人数已满";
            }
            if (error != null)
            {
                session.Send("joinAGuild", GuildFail(error));
                return;
            }
            state.AddGuildMember(guild, hero, "Member");
            state.AddGuildLog(guild, hero.Name, "Join");
            var reply = Reply(true);
            reply["guildData"] = state.GuildMainData(hero);
            session.Send("joinAGuild", reply);
        }

        /// <summary>The hero's whole guild: the main block with the donate, boss and gift blocks.</summary>
        void GetMyGuildData(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero.Guild == null)
            {
                session.Send("getMyGuildData", GuildFail("你还没有加入公会"));
                return;
            }
            var guildData = state.GuildMainData(hero);
            var donate = state.GuildDonateData(hero);
            guildData["remainDonateChance"] = donate["remainDonateChance"];
            guildData["myDonateLevelToday"] = donate["myDonateLevelToday"];
            guildData["guildDonateLogList"] = donate["guildDonateLogList"];
            var boss = new JsonData();
            boss["myGuildTotalDMG"] = 0;
            boss["chanceRemain"] = 0;
            boss["myTotalDMG"] = 0;
            boss["encourageCount"] = 0;
            boss["fightAvailable"] = false;
            boss["guildBossSimpleDataList"] = EmptyList();
            guildData["guildBossData"] = boss;
            var gift = new JsonData();
            gift["chanceRemain"] = 0;
            gift["guildRequestList"] = EmptyList();
            guildData["guildGiftData"] = gift;
            var reply = Reply(true);
            reply["guildData"] = guildData;
            session.Send("getMyGuildData", reply);
        }

        /// <summary>Answers with one part of the hero's guild data under the key, or a failure while the hero has no guild.</summary>
        void SendGuildData(Session session, JsonData data, string eventName, string key, Func<Hero, JsonData> guildData)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero.Guild == null)
            {
                session.Send(eventName, GuildFail("你还没有加入公会"));
                return;
            }
            var reply = Reply(true);
            reply[key] = guildData(hero);
            session.Send(eventName, reply);
        }

        /// <summary>The leader or a vice leader sets the badge, entry term, power needed and description.</summary>
        void ChangeGuildSetting(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero.Guild == null || hero.GuildAuthor == "Member")
            {
                session.Send("changeGuildSetting", GuildFail("权限不足"));
                return;
            }
            var guild = hero.Guild;
            guild.IconID = int.Parse(data["badgeID"].ToString());
            guild.EntryTerm = data["entryMode"].ToString();
            guild.EntryPower = int.Parse(data["needPower"].ToString());
            guild.Des = data["guildDes"].ToString();
            var reply = Reply(true);
            reply["guildData"] = state.GuildMainData(hero);
            session.Send("changeGuildSetting", reply);
        }

        /// <summary>A member leaves; the leader dissolves the guild instead.</summary>
        void ExitGuild(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero.Guild == null || hero.GuildAuthor == "Leader")
            {
                session.Send("exitGuild", GuildFail(hero.Guild == null ? "你还没有加入公会" : "会长无法离开公会"));
                return;
            }
            var guild = hero.Guild;
            state.RemoveGuildMember(hero);
            state.AddGuildLog(guild, hero.Name, "Exit");
            session.Send("exitGuild", Reply(true));
        }

        /// <summary>The leader ends the guild; every member is out of it.</summary>
        void DissolveGuild(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var guild = hero.Guild;
            if (guild == null || hero.GuildAuthor != "Leader" || guild.GuildID.ToString(CultureInfo.InvariantCulture) != data["guildID"].ToString())
            {
                session.Send("dissolveGuild", GuildFail("权限不足"));
                return;
            }
            foreach (var member in guild.Members.ToArray())
            {
                state.RemoveGuildMember(member);
                if (member != hero && member.Session != null)
                {
                    member.Session.Send("kickedFromGuild", EmptyObject());
                }
            }
            state.Guilds.Remove(guild);
            session.Send("dissolveGuild", Reply(true));
        }

        /// <summary>The member named by memberUUID, if it is in the hero's guild.</summary>
        Hero GuildMemberOf(Hero hero, JsonData data)
        {
            var member = state.FindHero(data["memberUUID"]);
            return member != null && hero.Guild != null && member.Guild == hero.Guild && member != hero ? member : null;
        }

        void ChangeGuildLeader(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var member = GuildMemberOf(hero, data);
            if (member == null || hero.GuildAuthor != "Leader")
            {
                session.Send("changeGuildLeader", GuildFail("权限不足"));
                return;
            }
            member.GuildAuthor = "Leader";
            hero.GuildAuthor = "ViceLeader";
            var reply = Reply(true);
            reply["guildData"] = state.GuildMainData(hero);
            session.Send("changeGuildLeader", reply);
            if (member.Session != null)
            {
                var push = new JsonData();
                push["guildData"] = state.GuildMainData(member);
                member.Session.Send("becomeGuildLeader", push);
            }
        }

        /// <summary>The leader kicks anyone; a vice leader kicks plain members.</summary>
        void KickGuildMember(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            var member = GuildMemberOf(hero, data);
            if (member == null || member.GuildAuthor == "Leader" || hero.GuildAuthor == "Member"
                || (hero.GuildAuthor == "ViceLeader" && member.GuildAuthor != "Member"))
            {
                session.Send("kickGuildMember", GuildFail("权限不足"));
                return;
            }
            var guild = hero.Guild;
            state.RemoveGuildMember(member);
            state.AddGuildLog(guild, member.Name, "Kicked");
            var reply = Reply(true);
            reply["guildData"] = state.GuildMainData(hero);
            session.Send("kickGuildMember", reply);
            if (member.Session != null)
            {
                member.Session.Send("kickedFromGuild", EmptyObject());
            }
        }

        /// <summary>The leader moves a member from one author to the other; the member is told by a push.</summary>
        void ChangeAuthor(Session session, JsonData data, string eventName, string from, string to, string action, string pushName)
        {
            var hero = HeroOf(session, data, "myUUID");
            var member = GuildMemberOf(hero, data);
            if (member == null || hero.GuildAuthor != "Leader" || member.GuildAuthor != from)
            {
                session.Send(eventName, GuildFail("权限不足"));
                return;
            }
            member.GuildAuthor = to;
            state.AddGuildLog(hero.Guild, member.Name, action);
            var reply = Reply(true);
            reply["guildData"] = state.GuildMainData(hero);
            session.Send(eventName, reply);
            if (member.Session != null)
            {
                var push = new JsonData();
                push["guildData"] = state.GuildMainData(member);
                member.Session.Send(pushName, push);
            }
        }
    }
}

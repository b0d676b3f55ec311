// The stand-in game server: the rank boards (getPowerRank, getStageRank, getBonusRank,
// getGuildTotalPowerRank); the arena board getPvpRank is in PvpEvents.cs.
using System;
using System.Linq;
using LitJson;

namespace GameServer
{
    public partial class GameEvents
    {
        void RegisterRank()
        {
            Handlers["getPowerRank"] = (session, data) => PlayerRank(session, data, "getPowerRank", GameState.HeroPower);
            Handlers["getStageRank"] = (session, data) => PlayerRank(session, data, "getStageRank", hero => int.Parse(GameState.SavedString(hero, "heroCommonData", "CurMaxStage", "1")));
            Handlers["getBonusRank"] = (session, data) => PlayerRank(session, data, "getBonusRank", hero => hero.BonusScore);
            Handlers["getGuildTotalPowerRank"] = GuildTotalPowerRank;
        }

        /// <summary>A player board: the best heroes by the score, each with its place, and the asker's place.</summary>
        void PlayerRank(Session session, JsonData data, string eventName, Func<Hero, int> score)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            var ranked = state.Heroes.Values.OrderByDescending(score).ToList();
            var list = EmptyList();
            foreach (var other in ranked.Take(GameState.PvpRankBoardSize))
            {
                var row = GameState.PvpSimpleData(other);
                row["CurrentRank"] = ranked.IndexOf(other) + 1;
                list.Add(row);
            }
            var reply = new JsonData();
            reply["pvpRank"] = list;
            reply["myRank"] = ranked.IndexOf(hero) + 1;
            session.Send(eventName, reply);
        }

        JsonData GuildRankRow(Guild guild, int rank)
        {
            var row = new JsonData();
            row["Rank"] = rank;
            row["GuildId"] = guild != null ? guild.GuildID : 0;
            row["GuildIcon"] = guild != null ? guild.IconID : 0;
            row["GuildLevel"] = guild != null ? guild.Level : 0;
            row["Power"] = guild != null ? GameState.GuildTotalPower(guild) : 0;
            row["GuildName"] = guild != null ? guild.Name : "";
            row["GuildMember"] = guild != null ? guild.Members.Count + "/" + GameState.GuildMaxMember(guild.Level) : "";
            return row;
        }

        /// <summary>The guilds by total power; myRank is the asker's guild row (rank 0 without a guild).</summary>
        void GuildTotalPowerRank(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            var ranked = state.Guilds.OrderByDescending(GameState.GuildTotalPower).ToList();
            var list = EmptyList();
            foreach (var guild in ranked.Take(GameState.PvpRankBoardSize))
            {
                list.Add(GuildRankRow(guild, ranked.IndexOf(guild) + 1));
            }
            var reply = new JsonData();
            reply["guildTotalPowerRank"] = list;
            reply["myRank"] = GuildRankRow(hero.Guild, hero.Guild != null ? ranked.IndexOf(hero.Guild) + 1 : 0);
            session.Send("getGuildTotalPowerRank", reply);
        }
    }
}

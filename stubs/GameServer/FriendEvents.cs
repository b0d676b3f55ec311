// The stand-in game server: friends, friend requests, recommendations and friend coins.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    /// <summary>One side of a friendship: what the owner sees of the friend.</summary>
    public class FriendLink
    {
        public Hero Friend;
        public int Likability;
        /// <summary>The game day the owner last sent this friend a coin.</summary>
        public DateTime SentDay;
        /// <summary>The coin from this friend: 0 none, 1 to receive, 2 received (the client's ReceiveState).</summary>
        public int ReceiveState;
    }

    /// <summary>A request waiting for its target's answer.</summary>
    public class FriendRequest
    {
        public string RequestId;
        public Hero From;
    }

    public partial class Hero
    {
        /// <summary>The hero's friends by their HeroUUID.</summary>
        public Dictionary<string, FriendLink> Friends = new Dictionary<string, FriendLink>();
        /// <summary>The requests other heroes sent to this one.</summary>
        public List<FriendRequest> FriendRequests = new List<FriendRequest>();
    }

    public partial class GameState
    {
        /// <summary>Players offered in the recommended list at most.</summary>
        public const int RecomFriendCount = 5;

        int nextFriendRequestId = 1;

        /// <summary>A hero by HeroUUID, else by name.</summary>
        public Hero FindHeroByIdOrName(string text)
        {
            Hero hero;
            if (Heroes.TryGetValue(text, out hero))
            {
                return hero;
            }
            foreach (var each in Heroes.Values)
            {
                if (each.Name == text)
                {
                    return each;
                }
            }
            return null;
        }

        /// <summary>Sends a request from one hero to another unless they are friends or one is pending.</summary>
        public FriendRequest AddFriendRequest(Hero from, Hero to)
        {
            if (from == to || to.Friends.ContainsKey(from.HeroUUID) || HasRequest(from, to))
            {
                return null;
            }
            var request = new FriendRequest { RequestId = (nextFriendRequestId++).ToString(CultureInfo.InvariantCulture), From = from };
            to.FriendRequests.Add(request);
            return request;
        }

        public static bool HasRequest(Hero from, Hero to)
        {
            return to.FriendRequests.Exists(r => r.From == from);
        }

        /// <summary>Links two heroes as friends, each side with no coin yet.</summary>
        public static void LinkFriends(Hero a, Hero b)
        {
            a.Friends[b.HeroUUID] = new FriendLink { Friend = b };
            b.Friends[a.HeroUUID] = new FriendLink { Friend = a };
        }

        public static int SavedInt(Hero hero, string saveEvent, string field, string fallback)
        {
            return (int)double.Parse(SavedString(hero, saveEvent, field, fallback), CultureInfo.InvariantCulture);
        }

        /// <summary>The player fields every friend row starts with.</summary>
        public JsonData PlayerRow(Hero hero)
        {
            var row = new JsonData();
            row["HeroUUID"] = hero.HeroUUID;
            row["Name"] = hero.Name;
            row["HeroType"] = hero.HeroType;
            row["Power"] = SavedInt(hero, "heroCommonData", "CurrentPower", "0");
            row["CurLevel"] = SavedInt(hero, "heroCommonData", "CurLevel", "1");
            row["OfflineTime"] = TimeStamp(hero.Session != null ? Now : hero.LastTime);
            row["UpgradeLevel"] = UpgradeLevel(hero);
            return row;
        }

        /// <summary>The owner's friend as the client's FriendInfo reads it.</summary>
        public JsonData FriendRow(Hero owner, FriendLink link)
        {
            var row = PlayerRow(link.Friend);
            row["IsSendToday"] = link.SentDay == owner.GameDay;
            row["ReceiveState"] = link.ReceiveState;
            row["Likability"] = link.Likability;
            return row;
        }

        public JsonData RequestRow(FriendRequest request)
        {
            var row = PlayerRow(request.From);
            row["RequestId"] = request.RequestId;
            return row;
        }

        /// <summary>A player offered to the viewer; isApply tells whether the viewer has asked already.</summary>
        public JsonData RecomRow(Hero viewer, Hero hero)
        {
            var row = PlayerRow(hero);
            row["isApply"] = HasRequest(viewer, hero);
            return row;
        }

        public JsonData FriendList(Hero hero)
        {
            var list = NewList();
            foreach (var link in hero.Friends.Values)
            {
                list.Add(FriendRow(hero, link));
            }
            return list;
        }

        public JsonData FriendRequestList(Hero hero)
        {
            var list = NewList();
            foreach (var request in hero.FriendRequests)
            {
                list.Add(RequestRow(request));
            }
            return list;
        }

        /// <summary>Other heroes that are not friends yet, the latest created first.</summary>
        public JsonData RecomFriendList(Hero hero)
        {
            var list = NewList();
            var others = new List<Hero>(Heroes.Values);
            others.Reverse();
            foreach (var other in others)
            {
                if (list.Count == RecomFriendCount)
                {
                    break;
                }
                if (other != hero && !hero.Friends.ContainsKey(other.HeroUUID))
                {
                    list.Add(RecomRow(hero, other));
                }
            }
            return list;
        }

        static JsonData NewList()
        {
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            return list;
        }
    }

    public partial class GameEvents
    {
        void RegisterFriends()
        {
            Handlers["searchFriend"] = SearchFriend;
            Handlers["sendFriendRequest"] = SendFriendRequest;
            Handlers["addFriend"] = AddFriend;
            Handlers["ignoreFriend"] = IgnoreFriend;
            Handlers["deleteFriend"] = DeleteFriend;
            Handlers["sendFriendCoin"] = SendFriendCoin;
            Handlers["receiveFriendCoin"] = ReceiveFriendCoin;
            Handlers["refreshRecomFriend"] = RefreshRecomFriend;
            Handlers["getSimpleInfo"] = GetSimpleInfo;
        }

        static void FriendFail(Session session, string eventName, string error)
        {
            var fail = Reply(false);
            fail["error"] = error;
            session.Send(eventName, fail);
        }

        /// <summary>Finds a player by HeroUUID or name.</summary>
        void SearchFriend(Session session, JsonData data)
        {
            var found = state.FindHeroByIdOrName(data["HeroUUID"].ToString().Trim());
            if (found == null)
            {
                FriendFail(session, "searchFriend", "没有找到该玩家");
                return;
            }
            var reply = state.RecomRow(session.Hero, found);
            reply["isSuccess"] = true;
            session.Send("searchFriend", reply);
        }

        /// <summary>Sends a request to each listed hero and tells those online.</summary>
        void SendFriendRequest(Session session, JsonData data)
        {
            var me = HeroOf(session, data, "myUUID");
            var sent = new JsonData();
            sent.SetJsonType(JsonType.Array);
            foreach (JsonData each in data["heroUUIDList"])
            {
                var target = state.FindHero(each["HeroUUID"]);
                if (target == null)
                {
                    continue;
                }
                var request = state.AddFriendRequest(me, target);
                if (request != null && target.Session != null)
                {
                    target.Session.Send("newFriendRequest", state.RequestRow(request));
                }
                var row = new JsonData();
                row["HeroUUID"] = target.HeroUUID;
                sent.Add(row);
            }
            var reply = Reply(true);
            reply["HeroUUIDList"] = sent;
            session.Send("sendFriendRequest", reply);
        }

        /// <summary>Accepts a request: both become friends, and the requester hears of it if online.</summary>
        void AddFriend(Session session, JsonData data)
        {
            var me = HeroOf(session, data, "myUUID");
            var requestId = data["friendRequestId"].ToString();
            var target = state.FindHero(data["targetUUID"]);
            if (target == null)
            {
                FriendFail(session, "addFriend", "该玩家不存在");
                return;
            }
            me.FriendRequests.RemoveAll(r => r.RequestId == requestId);
            if (!me.Friends.ContainsKey(target.HeroUUID))
            {
                GameState.LinkFriends(me, target);
            }
            var reply = state.FriendRow(me, me.Friends[target.HeroUUID]);
            reply["isSuccess"] = true;
            reply["friendRequestId"] = requestId;
            session.Send("addFriend", reply);
            if (target.Session != null)
            {
                target.Session.Send("newFriend", state.FriendRow(target, target.Friends[me.HeroUUID]));
            }
        }

        void IgnoreFriend(Session session, JsonData data)
        {
            var me = HeroOf(session, data, "myUUID");
            var requestId = data["friendRequestId"].ToString();
            me.FriendRequests.RemoveAll(r => r.RequestId == requestId);
            var reply = Reply(true);
            reply["friendRequestId"] = requestId;
            session.Send("ignoreFriend", reply);
        }

        /// <summary>Ends each listed friendship on both sides.</summary>
        void DeleteFriend(Session session, JsonData data)
        {
            var me = HeroOf(session, data, "myUUID");
            foreach (JsonData each in data["heroUUIDList"])
            {
                var uuid = each["HeroUUID"].ToString();
                FriendLink link;
                if (me.Friends.TryGetValue(uuid, out link))
                {
                    me.Friends.Remove(uuid);
                    link.Friend.Friends.Remove(me.HeroUUID);
                }
            }
            var reply = Reply(true);
            reply["HeroUUIDList"] = data["heroUUIDList"];
            session.Send("deleteFriend", reply);
        }

        /// <summary>One coin a day to each friend, within the daily sends; the friend may then receive it.</summary>
        void SendFriendCoin(Session session, JsonData data)
        {
            var me = HeroOf(session, data, "myUUID");
            FriendLink link;
            if (!me.Friends.TryGetValue(data["HeroUUID"].ToString(), out link))
            {
                FriendFail(session, "sendFriendCoin", "对方不是你的好友");
                return;
            }
            if (me.FCSendTime <= 0 || link.SentDay == me.GameDay)
            {
                FriendFail(session, "sendFriendCoin", "今天不能再赠送了");
                return;
            }
            me.FCSendTime--;
            link.SentDay = me.GameDay;
            var back = link.Friend.Friends[me.HeroUUID];
            link.Likability++;
            back.Likability = link.Likability;
            back.ReceiveState = 1;
            var reply = Reply(true);
            reply["HeroUUID"] = link.Friend.HeroUUID;
            reply["Likability"] = link.Likability;
            session.Send("sendFriendCoin", reply);
        }

        /// <summary>Takes the coin a friend sent, within the daily receives; the client adds the coins.</summary>
        void ReceiveFriendCoin(Session session, JsonData data)
        {
            var me = HeroOf(session, data, "myUUID");
            FriendLink link;
            if (!me.Friends.TryGetValue(data["HeroUUID"].ToString(), out link) || link.ReceiveState != 1 || me.FCReceiveTime <= 0)
            {
                FriendFail(session, "receiveFriendCoin", "没有可领取的友情币");
                return;
            }
            me.FCReceiveTime--;
            link.ReceiveState = 2;
            var reply = Reply(true);
            reply["HeroUUID"] = link.Friend.HeroUUID;
            session.Send("receiveFriendCoin", reply);
        }

        void RefreshRecomFriend(Session session, JsonData data)
        {
            var me = HeroOf(session, data, "myUUID");
            var reply = Reply(true);
            reply["RecomFriendList"] = state.RecomFriendList(me);
            session.Send("refreshRecomFriend", reply);
        }

        /// <summary>A player's card for the info popup, from the player's saves.</summary>
        void GetSimpleInfo(Session session, JsonData data)
        {
            var hero = state.FindHero(data["HeroUUID"]);
            if (hero == null)
            {
                FriendFail(session, "getSimpleInfo", "该玩家不存在");
                return;
            }
            var info = state.PlayerRow(hero);
            info["PvpRank"] = hero.CurrentPvpRank;
            info["CardType"] = 0;
            info["Privilege"] = 0;
            info["CurMaxStage"] = GameState.SavedInt(hero, "heroCommonData", "CurMaxStage", "1");
            info["BonusScore"] = hero.BonusScore;
            info["GeniusData"] = GameState.SavedString(hero, "heroGeniusData", "GeniusData", "[]");
            info["GeniusSlotData"] = GameState.SavedString(hero, "heroGeniusData", "GeniusSlotData", "[]");
            info["FashionData"] = GameState.SavedString(hero, "heroFashionData", "WearFashionData", "[]");
            info["HeroPetSlotData"] = GameState.SavedString(hero, "petSlot", "PetSlotData", "[]");
            var guild = new JsonData();
            guild["IsInGuild"] = false;
            info["GuildData"] = guild;
            info["IsRankData"] = data.ContainsKey("IsRankData") && (bool)data["IsRankData"];
            var reply = Reply(true);
            reply["simpleInfo"] = info;
            session.Send("getSimpleInfo", reply);
        }
    }
}

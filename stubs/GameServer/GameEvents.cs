// The stand-in game server: the game's events, one handler per event name.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    public partial class GameEvents
    {
        readonly GameState state;

        /// <summary>Handlers by event name; each gets the sending connection and the event's data.</summary>
        public Dictionary<string, Action<Session, JsonData>> Handlers = new Dictionary<string, Action<Session, JsonData>>();

        public GameEvents(GameState state)
        {
            this.state = state;
            Handlers["login"] = Login;
            Handlers["createHero"] = CreateHero;
            Handlers["selectHero"] = SelectHero;
            Handlers["refresh"] = Refresh;
            Handlers["reConnect"] = ReConnect;
            Handlers["logout"] = Logout;
            Handlers["changeName"] = ChangeName;
            // The client's answer to a server heartBeat, and its behaviour log: nothing to reply.
            Handlers["heartBeat"] = (session, data) => { };
            Handlers["userBehavior"] = (session, data) => { };
            foreach (var entry in GameState.SaveEvents)
            {
                var saveEvent = entry.Event;
                Handlers[saveEvent] = (session, data) => Save(session, saveEvent, data);
            }
            RegisterMail();
            RegisterChat();
            RegisterGuild();
            RegisterFriends();
            RegisterUpgrade();
            RegisterPets();
            RegisterPvp();
            RegisterRank();
            RegisterVip();
            RegisterGuild2();
            RegisterActivity();
            RegisterInvade();
            RegisterTeam();
        }

        /// <summary>Parses one client message and runs its handler under the state lock.</summary>
        public void Handle(Session session, string message)
        {
            if (session.Dropped)
            {
                return;
            }
            try
            {
                var json = JsonMapper.ToObject(message);
                var eventName = json["eventName"].ToString();
                Action<Session, JsonData> handler;
                if (!Handlers.TryGetValue(eventName, out handler))
                {
                    Console.Error.WriteLine("unhandled event: " + eventName);
                    return;
                }
                lock (state.Lock)
                {
                    handler(session, json["data"]);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("event failed: " + e.Message + " in " + message);
            }
        }

        /// <summary>A closed connection leaves its hero offline from now.</summary>
        public void OnClosed(Session session)
        {
            lock (state.Lock)
            {
                if (session.Hero != null && session.Hero.Session == session)
                {
                    session.Hero.LastTime = state.Now;
                    session.Hero.Session = null;
                }
            }
        }

        /// <summary>
        /// At the 05:00 day boundary the heroes online get the daily pushes; those offline get the
        /// flags on their next selectHero or refresh instead.
        /// </summary>
        public void CheckNewDay()
        {
            lock (state.Lock)
            {
                foreach (var hero in state.Heroes.Values)
                {
                    if (hero.Session != null && state.StartNewDay(hero))
                    {
                        var common = new JsonData();
                        common["activityKey"] = ActivityKey();
                        hero.Session.Send("needRefreshCommonData", common);
                        var signUp = new JsonData();
                        signUp.SetJsonType(JsonType.Object);
                        hero.Session.Send("needRefreshSignUp", signUp);
                    }
                }
            }
        }

        static JsonData Reply(bool isSuccess)
        {
            var reply = new JsonData();
            reply["isSuccess"] = isSuccess;
            return reply;
        }

        void Bind(Session session, Hero hero)
        {
            if (session.Hero != null && session.Hero != hero && session.Hero.Session == session)
            {
                session.Hero.LastTime = state.Now;
                session.Hero.Session = null;
            }
            // A session that this one replaces (a rebind after a silent drop) has ended.
            if (hero.Session != null && hero.Session != session)
            {
                hero.LastTime = state.Now;
            }
            session.Hero = hero;
            hero.Session = session;
        }

        /// <summary>The hero named by the data's key, else the one this connection plays.</summary>
        Hero HeroOf(Session session, JsonData data, string key)
        {
            if (data != null && data.IsObject && data.ContainsKey(key))
            {
                return state.FindHero(data[key]);
            }
            return session.Hero;
        }

        void Login(Session session, JsonData data)
        {
            bool isRegister;
            var account = state.FindOrCreateAccount(data["userName"].ToString(), out isRegister);
            session.Account = account;
            var heroes = new JsonData();
            heroes.SetJsonType(JsonType.Array);
            foreach (var hero in account.Heroes)
            {
                heroes.Add(state.HeroBaseData(hero));
            }
            var reply = Reply(true);
            reply["userHeroInfo"] = heroes;
            reply["userId"] = account.UserId;
            reply["isRegister"] = isRegister;
            session.Send("login", reply);
        }

        void CreateHero(Session session, JsonData data)
        {
            Account account;
            if (!state.AccountsById.TryGetValue(data["userId"].ToString(), out account))
            {
                account = session.Account;
            }
            var heroType = data["heroType"].ToString();
            var name = data["userHeroName"].ToString().Trim();
            string error = null;
            if (account == null)
            {
                error = "请先登录";
            }
            else if (Array.IndexOf(new[] { "Warrior", "Knight", "Mage", "Archer" }, heroType) < 0)
            {
                error = "职业不存在";
            }
            else if (name.Length == 0)
            {
                error = "名字不能为空";
            }
            else if (state.IsNameTaken(name))
            {
                error = "名字已被使用";
            }
            if (error != null)
            {
                var fail = Reply(false);
                fail["error"] = error;
                session.Send("createHero", fail);
                return;
            }
            var hero = state.CreateHero(account, heroType, name, data["userHeroId"].ToString());
            Bind(session, hero);
            var reply = Reply(true);
            reply["HeroType"] = hero.HeroType;
            reply["UserHeroName"] = hero.Name;
            reply["HeroUUID"] = hero.HeroUUID;
            reply["curTime"] = GameState.TimeStamp(state.Now);
            AddTimeRelate(reply, hero, false);
            session.Send("createHero", reply);
        }

        void SelectHero(Session session, JsonData data)
        {
            var hero = state.FindHero(data["HeroUUID"]);
            if (hero == null)
            {
                var fail = Reply(false);
                fail["errorCode"] = 0;
                session.Send("selectHero", fail);
                return;
            }
            Bind(session, hero);
            var needAllData = (bool)data["NeedAllData"];
            var reply = Reply(true);
            reply["HeroType"] = hero.HeroType;
            reply["UserHeroName"] = hero.Name;
            reply["HeroUUID"] = hero.HeroUUID;
            reply["NeedAllData"] = needAllData;
            if (needAllData)
            {
                reply["recoveryData"] = state.RecoveryData(hero);
            }
            reply["lastTime"] = GameState.TimeStamp(hero.LastTime);
            reply["curTime"] = GameState.TimeStamp(state.Now);
            AddTimeRelate(reply, hero, state.StartNewDay(hero));
            reply["announcement"] = state.Announcement();
            session.Send("selectHero", reply);
        }

        void Refresh(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero == null)
            {
                var fail = Reply(false);
                fail["errorCode"] = 0;
                session.Send("refresh", fail);
                return;
            }
            Bind(session, hero);
            var reply = Reply(true);
            reply["lastTime"] = GameState.TimeStamp(hero.LastTime);
            reply["curTime"] = GameState.TimeStamp(state.Now);
            AddTimeRelate(reply, hero, state.StartNewDay(hero));
            session.Send("refresh", reply);
        }

        void ReConnect(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero == null)
            {
                var fail = Reply(false);
                fail["errorCode"] = 0;
                session.Send("reConnect", fail);
                return;
            }
            session.Account = hero.Account;
            Bind(session, hero);
            session.Send("reConnect", Reply(true));
        }

        void Logout(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "myUUID");
            if (hero != null)
            {
                hero.LastTime = state.Now;
                if (hero.Session == session)
                {
                    hero.Session = null;
                }
            }
            session.Hero = null;
            session.Send("logout", Reply(true));
        }

        void ChangeName(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            var name = data["NewName"].ToString().Trim();
            if (hero == null || name.Length == 0 || state.IsNameTaken(name))
            {
                var fail = Reply(false);
                fail["error"] = name.Length == 0 ? "名字不能为空" : "名字已被使用";
                session.Send("changeName", fail);
                return;
            }
            hero.Name = name;
            var reply = Reply(true);
            reply["newName"] = name;
            session.Send("changeName", reply);
        }

        /// <summary>Stores a save event's data as the hero's latest copy; no reply.</summary>
        void Save(Session session, string saveEvent, JsonData data)
        {
            // Three saves send an array of rows, each with HeroUUID; an empty one names nobody.
            var first = data.IsArray ? (data.Count > 0 ? data[0] : null) : data;
            var hero = HeroOf(session, first, "HeroUUID");
            if (hero != null)
            {
                state.Save(hero, saveEvent, data);
            }
        }

        JsonData ActivityKey()
        {
            var activityKey = new JsonData();
            activityKey["activityKey"] = state.Activities;
            return activityKey;
        }

        static JsonData EmptyList()
        {
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            return list;
        }

        /// <summary>
        /// The daily block that createHero, selectHero and refresh carry; every handler of
        /// AccountManager.TimeRelateEvent reads its part.
        /// </summary>
        void AddTimeRelate(JsonData reply, Hero hero, bool newDay)
        {
            reply["activityKey"] = ActivityKey();
            reply["needRefreshSignUp"] = newDay;
            reply["needRefreshCommonData"] = newDay;
            reply["FriendList"] = state.FriendList(hero);
            reply["FriendRequestList"] = state.FriendRequestList(hero);
            reply["RecomFriendList"] = state.RecomFriendList(hero);
            reply["needRefreshStore"] = state.StartNewStoreSlot(hero);
            reply["FCReceiveTime"] = hero.FCReceiveTime;
            reply["FCSendTime"] = hero.FCSendTime;
            reply["emailData"] = GameState.MailList(hero);

            reply["userCardInfo"] = CardInfo(hero);
            reply["isCardOpen"] = true;

            reply["currentPvpRank"] = hero.CurrentPvpRank;
            reply["topPvpRank"] = hero.TopPvpRank;
            reply["purchaseData"] = "[]";
            var chatRoom = state.ChatRoomOf(hero);
            reply["RoomId"] = chatRoom.Id;
            reply["RoomName"] = chatRoom.Name;
            reply["isInGuildRoom"] = state.SpeakingRoom(hero) != chatRoom;

            reply["privilegeInfo"] = PrivilegeInfo(hero);

            var invade = new JsonData();
            invade["BonusScore"] = hero.BonusScore;
            invade["WinCount"] = hero.WinCount;
            invade["LoseCount"] = hero.LoseCount;
            reply["invadeInfo"] = invade;

            reply["DressLastRefreshTime"] = GameState.SavedString(hero, "dressStoreData", "LastRefreshTime", "");
            var plate = new JsonData();
            plate["plateReward"] = state.PlatePool;
            reply["plateReward"] = plate;
            reply["createdTime"] = hero.CreatedTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

            reply["guildSimpleData"] = GuildSimpleData(hero);
        }
    }
}

// The stand-in game server: chat rooms (room list, entering a room, its recent lines, chat) and each
// guild's channel.
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace GameServer
{
    public class ChatRoom
    {
        public int Id;
        public string Name;
        /// <summary>The room's recent lines, oldest first, as the client reads a chat line.</summary>
        public List<JsonData> Lines = new List<JsonData>();
    }

    public partial class Hero
    {
        /// <summary>The chat room the hero is in; 0 until it enters one (it is then in the default room).</summary>
        public int ChatRoomId;
        /// <summary>Whether the hero talks in its guild's channel instead of its chat room.</summary>
        public bool InGuildRoom;
    }

    public partial class Guild
    {
        /// <summary>The guild's channel: its recent lines.</summary>
        public ChatRoom Room = new ChatRoom();
    }

    public partial class GameState
    {
        /// <summary>Heroes online in one room at most; a full room refuses to be entered.</summary>
        public const int ChatRoomCapacity = 30;
        /// <summary>Recent lines a room keeps and sends to a hero entering it.</summary>
        public const int ChatCacheLines = 20;

        List<ChatRoom> chatRooms;

        /// <summary>The rooms: the default room (ChatRoomId, ChatRoomName) and three more after it.</summary>
        public List<ChatRoom> ChatRooms
        {
            get
            {
                if (chatRooms == null)
                {
                    chatRooms = new List<ChatRoom> { new ChatRoom { Id = ChatRoomId, Name = ChatRoomName } };
                    for (int i = 1; i <= 3; i++)
                    {
                        chatRooms.Add(new ChatRoom { Id = ChatRoomId + i, Name = "聊天室" + (ChatRoomId + i).ToString(CultureInfo.InvariantCulture) });
                    }
                }
                return chatRooms;
            }
        }

        public ChatRoom FindChatRoom(int id)
        {
            return ChatRooms.Find(room => room.Id == id);
        }

        /// <summary>The room the hero is in, the default room until it enters another.</summary>
        public ChatRoom ChatRoomOf(Hero hero)
        {
            return FindChatRoom(hero.ChatRoomId) ?? FindChatRoom(ChatRoomId);
        }

        /// <summary>Where the hero's lines go: its guild's channel while it is in there, else its chat room.</summary>
        public ChatRoom SpeakingRoom(Hero hero)
        {
            return hero.InGuildRoom && hero.Guild != null ? hero.Guild.Room : ChatRoomOf(hero);
        }

        /// <summary>The heroes online in the room (or in the guild's channel).</summary>
        public List<Hero> ChatRoomMembers(ChatRoom room)
        {
            var members = new List<Hero>();
            foreach (var hero in Heroes.Values)
            {
                if (hero.Session != null && SpeakingRoom(hero) == room)
                {
                    members.Add(hero);
                }
            }
            return members;
        }
    }

    public partial class GameEvents
    {
        void RegisterChat()
        {
            Handlers["getRoomDataList"] = GetRoomDataList;
            Handlers["enterRoom"] = EnterRoom;
            Handlers["enterGuildRoom"] = EnterGuildRoom;
            Handlers["roomChat"] = RoomChat;
        }

        /// <summary>Every room with how full it is: 1 low, 2 medium, 3 high.</summary>
        void GetRoomDataList(Session session, JsonData data)
        {
            var list = EmptyList();
            foreach (var room in state.ChatRooms)
            {
                var count = state.ChatRoomMembers(room).Count;
                var item = new JsonData();
                item["RoomId"] = room.Id;
                item["RoomName"] = room.Name;
                item["RoomStatus"] = count * 3 < GameState.ChatRoomCapacity ? 1 : count * 3 < GameState.ChatRoomCapacity * 2 ? 2 : 3;
                list.Add(item);
            }
            var reply = Reply(true);
            reply["roomDataList"] = list;
            session.Send("getRoomDataList", reply);
        }

        /// <summary>Moves the hero into the room, then sends it the room's recent lines.</summary>
        void EnterRoom(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            int id;
            var room = int.TryParse(data["RoomId"].ToString(), out id) ? state.FindChatRoom(id) : null;
            if (hero == null || room == null)
            {
                var fail = Reply(false);
                fail["errorCode"] = 0;
                session.Send("enterRoom", fail);
                return;
            }
            if (state.ChatRoomOf(hero) != room && state.ChatRoomMembers(room).Count >= GameState.ChatRoomCapacity)
            {
                var full = Reply(false);
                full["errorCode"] = 1;
                session.Send("enterRoom", full);
                return;
            }
            hero.ChatRoomId = room.Id;
            hero.InGuildRoom = false;
            session.Send("enterRoom", Reply(true));
            SendChatCache(session, room);
        }

        /// <summary>Moves a guild member into its guild's channel, then sends it the channel's recent lines.</summary>
        void EnterGuildRoom(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            if (hero == null || hero.Guild == null)
            {
                session.Send("enterGuildRoom", Reply(false));
                return;
            }
            hero.InGuildRoom = true;
            session.Send("enterGuildRoom", Reply(true));
            SendChatCache(session, hero.Guild.Room);
        }

        void SendChatCache(Session session, ChatRoom room)
        {
            var cache = EmptyList();
            foreach (var line in room.Lines)
            {
                cache.Add(line);
            }
            var cacheReply = Reply(true);
            cacheReply["cacheList"] = cache;
            session.Send("roomChatCache", cacheReply);
        }

        /// <summary>Keeps the line in the sender's room or guild channel and sends it to everyone there, the sender too.</summary>
        void RoomChat(Session session, JsonData data)
        {
            var hero = HeroOf(session, data, "HeroUUID");
            if (hero == null)
            {
                return;
            }
            var room = state.SpeakingRoom(hero);
            var line = new JsonData();
            line["senderName"] = hero.Name;
            line["senderVipLevel"] = 0;
            line["content"] = data["Content"].ToString();
            line["heroUUID"] = int.Parse(hero.HeroUUID, CultureInfo.InvariantCulture);
            line["isRecord"] = false;
            room.Lines.Add(line);
            if (room.Lines.Count > GameState.ChatCacheLines)
            {
                room.Lines.RemoveAt(0);
            }
            foreach (var member in state.ChatRoomMembers(room))
            {
                var push = Reply(true);
                push["chatLineData"] = line;
                member.Session.Send("roomChat", push);
            }
        }
    }
}

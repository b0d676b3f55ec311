/*
 * Keeps the client-side state of the multi-room chat: the room list, the current room, the visible
 * chat lines and a cache of recent messages. InitEventListener subscribes to server replies and to
 * the account's initial room data. Replies named getRoomDataList, roomChat, enterRoom,
 * roomChatCache, enterGuildRoom and exitGuildRoom are parsed into state changes. The UI is then
 * told to redraw through UserDataEventManager keys such as RefreshChatRoom. The outgoing request
 * methods only build and send JSON, and state changes only when the matching reply arrives.
 * isInChatRoom decides whether a new line also triggers a room redraw.
 */
using System.Collections.Generic;

using LitJson;
using IxdeZo;
using IxdeZo.Data;

namespace IxdeZo.Data
{
    //多人聊天室相关操作管理类
    [XLua.Hotfix]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class ChatRoomDataManager:Singleton<ChatRoomDataManager>
    {
        public ChatRoomData CurrentRoomData = null;
        public List<ChatLineData> CurrentChatLineDataList = new List<ChatLineData>();
        public List<ChatRoomData> CurrentChatRoomDataList = new List<ChatRoomData>();

        /// <summary>
        /// False while the room list is open (set by GetRoomListDataFromServer); AddANewChatLine
        /// raises RefreshChatRoom only while this is true.
        /// </summary>
        public bool isInChatRoom = true;
        public bool isInGuildRoom = false;

        /// <summary>
        /// Copied into CurrentRoomData by EnterRoomSuccess when not null; the enter request itself
        /// sends only the room ID.
        /// </summary>
        public ChatRoomData waitingRoomData = null;

        /// <summary>
        /// Every parsed chat line is added here; a line marked as a record first removes the
        /// record-flagged lines already present, see DealChatLineJsonArray.
        /// </summary>
        public List<ChatLineData> CachedChatMsgList = new List<ChatLineData>();
                  
        public ChatRoomDataManager()
        {
            
        }

        public override void InitEventListener()
        {
            // Each += adds another subscription, so a second call would handle every message and
            // init event twice.
            ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
            AccountManager.Instance.TimeRelateEvent += DealInitRoomJsonArray;
        }

        void OnServerMessage(string eventName, JsonData data)
        {    
            //返回房间信息
            if (eventName == "getRoomDataList")
            {
                // Failed list replies are ignored and the previous room list stays as it is.
                if ((bool)data["isSuccess"])
                {
                    DealRoomListJsonArray(data["roomDataList"]);
                }
            }
            //有新消息
            if (eventName == "roomChat")
            {
                if ((bool)data["isSuccess"])
                {
                    DealChatLineJsonArray(data["chatLineData"]);
                }
            }
            //进入房间消息
            if (eventName == "enterRoom")
            {
                if ((bool)data["isSuccess"])
                {
                    EnterRoomSuccess();
                    //当回到自己的房间时，可以显示工会聊天室（如果工会不是0）
                    Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "ExitGuildRoom");
                }
                else
                {
                    // Only codes 1 and 0 produce a message; any other code fails silently.
                    int errorcode = int.Parse(data["errorCode"].ToString());
                    if(errorcode == 1)
                    {
                        MessageHelper.ShowShortMessage(new string[1] { "该房间当前人数较满，请选择其他聊天室进入喔~" });
                    }
                    else if(errorcode == 0)
                    {
                        MessageHelper.ShowShortMessage(new string[1] { "网络遇上了一些小故障，请稍后再试" });
                    }
                }
            }
            //缓存聊天记录返回
            if(eventName == "roomChatCache")
            {
                // A failed cache reply leaves the current lines untouched.
                if (!(bool)data["isSuccess"])
                    return;
                DealRoomChatCacheJsonArray(data["cacheList"]);
            }
            //进入工会房间返回
            if(eventName == "enterGuildRoom")
            {
                if (!(bool)data["isSuccess"])
                    return;
                // Clears lines and cache like EnterRoomSuccess, but sets isInGuildRoom to true and
                // keeps CurrentRoomData unchanged.
                isInChatRoom = true;
                isInGuildRoom = true;
                CachedChatMsgList.Clear();
                ResetCurrentChatLineData();
                Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "JoinGuildRoom");
                Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "RefreshChatRoom");
            }
            //退出工会房间返回
            if(eventName == "exitGuildRoom")
            {
                if ((bool)data["isSuccess"])
                {
                    // Leaving the guild room is handled like entering a normal room, which also
                    // resets isInGuildRoom to false.
                    EnterRoomSuccess();
                    //当回到自己的房间时，可以显示工会聊天室（如果工会不是0）
                    Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "ExitGuildRoom");
                }
                else
                {
                    int errorcode = int.Parse(data["errorCode"].ToString());
                    if (errorcode == 1)
                    {
                        MessageHelper.ShowShortMessage(new string[1] { "刚才的房间当前人数较满，请选择其他聊天室进入喔~" });
                    }
                    else if (errorcode == 0)
                    {
                        MessageHelper.ShowShortMessage(new string[1] { "网络遇上了一些小故障，请稍后再试" });
                    }
                }
            }
        }

        public void GetRoomListDataFromServer()
        {
            // Cleared so that lines arriving while the list is open do not redraw the room view;
            // EnterRoomSuccess, EnterAInitRoom and the guild-room reply set it back to true.
            isInChatRoom = false;
            JsonData sendData = new JsonData();
            sendData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("getRoomDataList", sendData, "getRoomDataList");
        }

        public void ResetCurrentChatLineData()
        {
            CurrentChatLineDataList.Clear();
        }
        public void SendAChatMessage(ChatLineData newchatline)
        {
            JsonData sendData = new JsonData();
            sendData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            sendData["Content"] = newchatline.Content;
            // Nothing is added to CurrentChatLineDataList here; in this class, lines are added
            // only from roomChat and roomChatCache replies.
            ServerManager.Instance.Send("roomChat", sendData);
        }

        public void AddANewChatLine(ChatLineData newChatLine)
        {
            CurrentChatLineDataList.Add(newChatLine);
            // Caps the list at 40. For example, adding a 41st line shifts each entry down one
            // slot, overwriting the oldest and leaving the new line in the last two slots; Remove
            // then drops one of those copies, bringing the count back to 40.
            if(CurrentChatLineDataList.Count > 40)
            {
                for(int i = 0; i < CurrentChatLineDataList.Count - 1; ++i)
                {
                    CurrentChatLineDataList[i] = CurrentChatLineDataList[i + 1];
                }
                CurrentChatLineDataList.Remove(CurrentChatLineDataList[CurrentChatLineDataList.Count - 1]);
            }
            // ANewChatMsgCome fires for every line, even while the room list is open; only the
            // redraw depends on isInChatRoom.
            Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "ANewChatMsgCome");
            if (isInChatRoom)
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "RefreshChatRoom");
            }
        }

        public void EnterARoom(int ID)
        {
            JsonData sendData = new JsonData();
            sendData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            sendData["RoomId"] = ID.ToString();
            ServerManager.Instance.Send("enterRoom", sendData, "enterRoom");
        }

        public void EnterGuildRoom()
        {
            JsonData sendData = new JsonData();
            sendData["HeroUUID"] = User.Me.CurHero.HeroUUID;
            ServerManager.Instance.Send("enterGuildRoom", sendData, "enterGuildRoom");
        }

        public void EnterRoomSuccess()
        {
            // With no waiting room, the previous CurrentRoomData is kept, for example when
            // returning from the guild room.
            if(waitingRoomData != null)
                CurrentRoomData = waitingRoomData;    
            isInChatRoom = true;
            CachedChatMsgList.Clear();
            ResetCurrentChatLineData();
            Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "RefreshChatRoom");
            isInGuildRoom = false;
        }

        /// <summary>
        /// Sends nothing and keeps the current lines; it only marks the player as inside a room and
        /// asks for a redraw.
        /// </summary>
        public void EnterAInitRoom()
        {
            isInChatRoom = true;
            Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "RefreshChatRoom");
        }

        void DealRoomChatCacheJsonArray(JsonData data)
        {
            // The cached history replaces the visible lines. Each entry then goes through
            // DealChatLineJsonArray, so the 40-line cap applies and one set of events fires per
            // entry.
            CurrentChatLineDataList.Clear();
            for(int i = 0; i < data.Count; ++i)
            {
                JsonData Data = data[i];
                DealChatLineJsonArray(Data);
            }
        }

        void DealChatLineJsonArray(JsonData data)
        {
            string sendername = data["senderName"].ToString();
            // int.Parse and bool.Parse throw FormatException if the server sends a non-numeric or
            // non-boolean string for these fields.
            int sendervip = int.Parse(data["senderVipLevel"].ToString());
            string content = data["content"].ToString();
            int heroUUID = int.Parse(data["heroUUID"].ToString());
            bool isrecord = bool.Parse(data["isRecord"].ToString());

            ChatLineData newChatLine = new ChatLineData(sendername,sendervip,content,heroUUID);
            // The line is shown before its iscached flag is set; the same object is then stored in
            // CachedChatMsgList too.
            AddANewChatLine(newChatLine);
            if (isrecord)
            {
                newChatLine.iscached = true;
                // Record lines are collected first and removed afterwards, because removing from a
                // List inside its foreach throws InvalidOperationException; each new record line
                // thereby replaces the earlier record lines in the cache.
                List<ChatLineData> templist = new List<ChatLineData>();
                foreach(ChatLineData chatline in CachedChatMsgList)
                {
                    if (chatline.iscached)
                    {
                        templist.Add(chatline);
                    }
                }
                foreach (ChatLineData chatline in templist)
                {
                    CachedChatMsgList.Remove(chatline);
                }
                CachedChatMsgList.Add(newChatLine);
            }
            else
            {
                CachedChatMsgList.Add(newChatLine);
            }

        }

        void DealRoomListJsonArray(JsonData data)
        {       
            // A reply replaces the whole list rather than merging with it, and one RefreshChatRoom
            // follows after all rooms are added.
            CurrentChatRoomDataList.Clear();
            for(int i = 0; i < data.Count; ++i)
            {
                DealRoomJsonArray(data[i]);
            }
            Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "RefreshChatRoom");
        }

        void DealRoomJsonArray(JsonData data)
        {
            int RoomId = int.Parse(data["RoomId"].ToString());
            string RoomName = data["RoomName"].ToString();
            int RoomStatus = int.Parse(data["RoomStatus"].ToString());
            // Statuses 1, 2 and 3 map to low, medium and high; any other number stays low.
            ChatRoomStatus thisRoomStatus = ChatRoomStatus.low;
            switch (RoomStatus)
            {
                case 1:
                    thisRoomStatus = ChatRoomStatus.low;
                    break;
                case 2:
                    thisRoomStatus = ChatRoomStatus.medium;
                    break;
                case 3:
                    thisRoomStatus = ChatRoomStatus.high;
                    break;
            }

            ChatRoomData roomdata = new ChatRoomData(RoomId, RoomName, thisRoomStatus);
            CurrentChatRoomDataList.Add(roomdata);
        }

        /// <summary>
        /// Handles the account's current-room data: it sets the guild flag, raises the matching
        /// Join or Exit event and makes this room current. The room is built with status low
        /// because this data carries no status.
        /// </summary>
        void DealInitRoomJsonArray(JsonData data)
        {
            int RoomId = int.Parse(data["RoomId"].ToString());
            string RoomName = data["RoomName"].ToString();
            bool isinguildroom = bool.Parse(data["isInGuildRoom"].ToString());
            if (isinguildroom == false)
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "ExitGuildRoom");
                isInGuildRoom = false;
            }
            else
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "JoinGuildRoom");
                isInGuildRoom = true;
            }  
            ChatRoomData roomdata = new ChatRoomData(RoomId, RoomName, ChatRoomStatus.low);
            CurrentRoomData = roomdata;
            Singleton<UserDataEventManager>.Instance.OnValueChange(1, 1, "RefreshChatRoom");
        }

        /// <summary>
        /// Clears lines, room list and cache and marks the player as in a room; CurrentRoomData,
        /// waitingRoomData and isInGuildRoom are left as they are.
        /// </summary>
        public void ResetChatRoomData()
        {
            CurrentChatLineDataList.Clear();
            CurrentChatRoomDataList.Clear();
            isInChatRoom = true;
            CachedChatMsgList.Clear();
        }


        /// <summary>
        /// Appends 11 rooms whose status cycles low, medium, high by i % 3 (room 4 is medium), and
        /// 18 lines where i = 1, 4, 7 and so on get SendUserLevel 1. Nothing is cleared first and
        /// no event is raised.
        /// </summary>
        public void LoadTestData()
        {
            for (int i = 0; i < 11; ++i)
            {
                int RoomStatus = i % 3;
                ChatRoomStatus thisRoomStatus =ChatRoomStatus.low;
                switch (RoomStatus)
                {
                    case 0:
                        thisRoomStatus = ChatRoomStatus.low;
                        break;
                    case 1:
                        thisRoomStatus = ChatRoomStatus.medium;
                        break;
                    case 2:
                        thisRoomStatus = ChatRoomStatus.high;
                        break;
                }

                ChatRoomData data = new ChatRoomData(i, "测试房间" + i.ToString(), thisRoomStatus);
                CurrentChatRoomDataList.Add(data);
            }

            for (int i = 0; i < 18; ++i)
            {
                ChatLineData chatLine = new ChatLineData("测试用户" + i.ToString(), 0, "其实这个房间里只有我一个人不信我换个小号再说一样的话", 1);
                if(i % 3 == 1)
                chatLine.SendUserLevel = 1;
                CurrentChatLineDataList.Add(chatLine);
            }
        }
    }
}

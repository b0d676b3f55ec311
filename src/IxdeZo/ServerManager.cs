/*
 * Keeps one WebSocket connection to the game server and sends JSON messages made of an eventName
 * plus data. Incoming heartbeats, account suspension and login-elsewhere are handled here; every
 * other message goes to OnServerMessageEvent subscribers. Send with a wait event stores the
 * request in CachedRequest and shows a spinner until a reply with that name arrives. Reopening the
 * socket resends that request if it was still being waited on. After RefreshTime, Update advances
 * a local server clock and calls Reconnect once 60 seconds pass without a message after a
 * heartbeat was answered. Reopening while the game has started sends a rebind and then a refresh
 * request. Event names registered as caches go to per-event CacheDataHandler objects instead of
 * straight to the socket.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using BestHTTP.WebSocket;
using System.Net.Sockets;
using FensaVel;
using XLua;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo
{
    /// <summary>
    /// One request that expects a reply, kept so it can be sent again after the socket reopens.
    /// </summary>
    public class CachedWaitingRequest
    {
        public string EventName;
        public JsonData Data;
        public string WaitEventName;

        /// <summary>
        /// these events can't be cached
        /// </summary>
        public static List<string> NoCachedEventList = new List<string>();
        
        public CachedWaitingRequest(string eName, JsonData data, string weName)
        {
            // The static exclusion list is filled on first construction, or again whenever it has
            // been emptied.
            if (NoCachedEventList.Count == 0)
            {
                NoCachedEventList.Add("isAlive");
                NoCachedEventList.Add("reConnect");
                NoCachedEventList.Add("refresh");
            }
            EventName = eName;
            Data = data;
            WaitEventName = weName;
        }

        public void Resend()
        {
            // Connection-control requests are not replayed. OnWebSocketOpen already sends a fresh
            // reConnect, and RefreshData sends refresh after that reply.
            if (NoCachedEventList.Contains(this.EventName))
            {
                return;
            }
            // Resending goes through the waiting Send, which creates a new CachedRequest and shows
            // the spinner again.
            ServerManager.Instance.Send(this.EventName, this.Data, this.WaitEventName);
        }
    }

    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class ServerManager : MonoSingleton<ServerManager>
    {
        public delegate void OnServerMessageDelegate(string eventName, JsonData data);

        /// <summary>
        /// 客户端接收到服务器消息后的事件
        /// </summary>
        public event OnServerMessageDelegate OnServerMessageEvent;

        /// <summary>
        /// ws websocket 地址
        /// </summary>        
        public static string ServerUri = "ws://game-server.example:7272";

        /// <summary>
        /// 等待转圈圈的消息
        /// </summary>
        public string WaitEventName { get; private set; }

        /// <summary>
        /// 是否正在转圈圈
        /// </summary>
        public bool IsWaiting { get; private set; }

        /// <summary>
        /// 等待转圈圈物体
        /// </summary>
        public GameObject WaitingObj { get; private set; }

        /// <summary>
        /// 当前连接的websocket
        /// </summary>
        public WebSocket EDWebSocket { get; private set; }

        /// <summary>
        /// 服务器时间
        /// </summary>
        public DateTime CurrentServerTime { get; private set; }

        /// <summary>
        /// 是否正在重连
        /// </summary>
        public bool IsReconnecting { get; private set; }

        /// <summary>
        /// 重连次数
        /// </summary>
        public int ReconnectTime = 0;

        /// <summary>
        /// The last request sent with a wait event. Each such Send replaces it, and a reply does
        /// not clear it, which is why OnWebSocketOpen checks IsWaiting before resending.
        /// </summary>
        public CachedWaitingRequest CachedRequest = null;

        /// <summary>
        /// 数据缓存字典
        /// </summary>
        public Dictionary<string , CacheDataHandler> CachedDataList = new Dictionary<string, CacheDataHandler>();

        /// <summary>
        /// Invokes every subscriber, including RefreshData once Init has run. With no subscribers
        /// the event is null and nothing happens.
        /// </summary>
        public void OnServerMessage(string eventName , JsonData data)
        {
            if (OnServerMessageEvent != null)
            {
                OnServerMessageEvent(eventName, data);
            }
        }

        /// <summary>
        /// 打开websocket连接
        /// </summary>
        public void Init()
        {
            // Each call builds a new socket for the current ServerUri, wires this class's handlers
            // to it, and adds RefreshData to OnServerMessageEvent.
            EDWebSocket = new WebSocket(new System.Uri(ServerUri));
            EDWebSocket.OnOpen += OnWebSocketOpen;
            EDWebSocket.OnClosed += OnWebSocketClosed;
            EDWebSocket.OnError += OnWebSocketError;
            EDWebSocket.OnMessage += OnWebSocketMessage;

            OnServerMessageEvent += RefreshData;
        }

        /// <summary>
        /// 连接指定ws
        /// </summary>
        /// <param name="serverUri"></param>
        public void Connect(string serverUri)
        {
            // Storing the URI lets Reconnect actually close or reopen the socket. Without it,
            // Reconnect only changes flags and the spinner.
            CachedDistrictUri = serverUri;
            ServerUri = serverUri;
            Init();
            EDWebSocket.Open();
            // The spinner stays up until OnWebSocketOpen hides it.
            this.SetWaitObjState(true);
        }

        /// <summary>
        /// 关闭websocket连接
        /// </summary>
        public void Close()
        {
            // If IsReconnecting is set, the resulting close event reopens the socket.
            EDWebSocket.Close();
        }

        public void Connect()
        {
            if (EDWebSocket == null)
            {
                // A socket created on this path has none of the handlers that Init attaches.
                EDWebSocket = new WebSocket(new System.Uri(ServerUri));
            }
            EDWebSocket.Open();
            this.SetWaitObjState(true);
        }

        /// <summary>
        /// 初始化缓存信息
        /// </summary>
        public void InitializeCachedDataList()
        {
            // Sends under these two event names are handed to their handlers, each initialised
            // with 5.0, instead of going straight to the socket.
            this.CreateCacheEvent("heroCommonData", 5.0f);
            this.CreateCacheEvent("heroTotalAttri", 5.0f);
        }

        void OnWebSocketClosed(WebSocket webSocket, UInt16 code, string message)
        {
            Debug.LogError("socket closed : " + message);
            // The close that Reconnect asked for reopens the socket, as an error during a
            // reconnect does.
            if (IsReconnecting)
            {
                EDWebSocket.ForceOpen();
            }
        }

        void OnWebSocketError(WebSocket webSocket, System.Exception ex)
        {

            string errorMessage = ex.ToString();
            Debug.LogError("some error occured : " + ex.ToString());


            // When the failure came from the network layer, its socket error code is logged as
            // well.
            if (ex.InnerException is SocketException)
            {
                SocketException socketException = ex.InnerException as SocketException;
                Debug.Log("error code = " + socketException.ErrorCode);
            }

            if (IsReconnecting)
            {
                //当重连时读到error消息，重连websocket
                EDWebSocket.ForceOpen();
            }
        }

        void OnWebSocketOpen(WebSocket webSocket)
        {
            // The request still waiting for its reply, kept before the rebind replaces CachedRequest.
            CachedWaitingRequest pending = IsWaiting ? CachedRequest : null;
            // Before the game starts, an open is the first connect: the spinner is hidden and the
            // send caches are set up. After the game starts, an open means the link has come back.
            if (!GameManager.IsGameStart)
            {
                this.SetWaitObjState(false);
                this.InitializeCachedDataList();
            }
            else //如果游戏已经开始，则向服务器发送重连请求
            {
                Debug.Log("Reconnect success");
                this.OnReconnectSuccess();
                // The rebind sends reConnect with a wait. RefreshData follows a successful reply
                // with a refresh request.
                this.SendRebindRequest();
            }
            if (pending != null)
            {
                // The pending request is sent after the rebind, so the server receives the rebind
                // first. Resend drops it if it was itself a connection-control event.
                pending.Resend();
            }
        }

        void OnWebSocketMessage(WebSocket webSocket, string message)
        {
            // Any incoming message, not only a heartbeat, resets the 60-second timeout checked in
            // Update.
            LastHeartBeatTime = CurrentServerTime;
            // Only the field reads are inside the try. Text that is not valid JSON throws from
            // ToObject here rather than being logged and dropped.
            JsonData jsonData = JsonMapper.ToObject(message);
            string eventName = String.Empty;
            JsonData data;
            try
            {
                eventName = jsonData["eventName"].ToString();
                data = jsonData["data"];
                Debug.Log("recieve event: " + eventName);
            }
            catch (Exception)
            {
                Debug.Log(message);
                return;
            }


            switch (eventName)
            {
                // Heartbeats, like the other named cases, are handled here and not passed on to
                // OnServerMessageEvent subscribers.
                case "heartBeat":
                    this.HeartBeatAnswer();
                    break;
                // Received and ignored.
                case "recoveryData":
                    //玩家数据校验
                    break;
                // Both account-ending cases show a warning whose confirm action quits the app.
                case "suspend":
                    Action yesAction = () =>
                    {
                        Application.Quit();
                    };
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", new Hashtable{
                            {"content", "该账号已封停，如有疑问请联系客服！"},
                            {"action_confirm", yesAction}
                    });
                    break;
                case "loginElsewhere":
                    Action yesAction2 = () =>
                    {
                        Application.Quit();
                    };
                    Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", new Hashtable{
                        {"content", "账号在其他设备登录！"},
                        {"action_confirm", yesAction2}
                    });
                    break;
                default:

                    // The spinner clears only for a reply whose name equals the awaited one. Other
                    // messages pass through while it keeps spinning.
                    if (IsWaiting && eventName == this.WaitEventName)
                    {
                        this.SetWaitEvent(false, string.Empty);

                    }
                    // Every message that is not a special case goes to subscribers, whether or not
                    // it was awaited.
                    this.OnServerMessage(eventName, data);
                    break;
            }
        }

        /// <summary>
        /// Skips the CacheDataHandler check, so even cached event names are sent at once.
        /// </summary>
        public void SendImmediately(string eventName, JsonData data)
        {
            JsonData jsonData = new JsonData();
            jsonData["eventName"] = eventName;
            jsonData["data"] = data;
            EDWebSocket.Send(jsonData.ToJson());
        }

        //向服务器发送消息
        public void Send(string eventName, JsonData data)
        {
            //如果存在缓存收到的消息，则客户端不发送消息，等缓存发送时才发送
            CacheDataHandler cachedEvent;
            // A name registered through CreateCacheEvent is handed to its handler and not sent
            // now.
            if (this.CachedDataList.TryGetValue(eventName, out cachedEvent) && cachedEvent != null)
            {

                cachedEvent.CacheData(data);
                return;
            }

            JsonData jsonData = new JsonData();
            jsonData["eventName"] = eventName;
            jsonData["data"] = data;
            EDWebSocket.Send(jsonData.ToJson());
        }

        //向服务器发送消息
        public void Send(string eventName, JsonData data, string waitEvent)
        {
            // This path has no cache check, and it replaces the previous CachedRequest, so only
            // the latest waited request can be resent.
            CachedRequest = new CachedWaitingRequest(eventName, data, waitEvent);
            this.SetWaitEvent(true, waitEvent);
            JsonData jsonData = new JsonData();
            jsonData["eventName"] = eventName;
            jsonData["data"] = data;
            EDWebSocket.Send(jsonData.ToJson());
        }


        /// <summary>
        /// 发监测玩家行为的消息，服务器存储后按时发到managetool
        /// </summary>
        /// <param name="behaviorKey"></param>
        /// <param name="behaviorData"></param>
        public void UserBehavior(string behaviorKey, string behaviorData)
        {
            JsonData data = new JsonData();
            data["uuid"] = User.Me.CurHero.HeroUUID;
            data["userName"] = User.Me.CurHero.UserHeroName;
            data["behaviorKey"] = behaviorKey;
            data["behaviorData"] = behaviorData;
            // The timestamp is the device's local clock as text, not CurrentServerTime.
            data["time"] = DateTime.Now.ToString();
            this.Send("userBehavior", data);
        }


        /// <summary>
        /// 将服务器时间传给客户端
        /// </summary>
        /// <param name="timeStamp"></param>
        public void RefreshTime(string timeStamp)
        {
            // Sets both the clock base and the current time to the server value, and resets the
            // counter so Update measures elapsed time from this call. The last heartbeat time is
            // reset too, so the timeout does not fire at once.
            CurrentServerTime = TimeHelper.TimeStampToDateTime(timeStamp);
            gameStartTime = TimeHelper.TimeStampToDateTime(timeStamp);
            LastHeartBeatTime = CurrentServerTime;
            startCountTime = true;
            timeCount = 0f;
            Debug.Log("curTime = " + CurrentServerTime);
        }

        //服务器时间开始
        /// <summary>
        /// 服务器时间计数器
        /// </summary>
        DateTime gameStartTime;
        /// <summary>
        /// 是否开始计时
        /// </summary>
        bool startCountTime = false;
        /// <summary>
        /// 计时变量
        /// </summary>
        float timeCount = 0;

        void Update()
        {
            if (startCountTime)
            {
                timeCount += Time.deltaTime;
                // Elapsed time is truncated to whole seconds and split into hours, minutes and
                // seconds. For example, timeCount 3725.8 gives 3725, so hour 1, min 2, second 5,
                // and the clock reads gameStartTime plus 1:02:05.
                int tmpSeconds = (int)timeCount;
                int hour = tmpSeconds / 3600;
                int min = (tmpSeconds - hour * 60 * 60) / 60;
                int second = tmpSeconds - hour * 60 * 60 - min * 60;
                CurrentServerTime = gameStartTime + new TimeSpan(hour, min, second);
                // The timeout can fire only after a heartbeat has been answered since counting
                // began. Clearing GetHeartBeat stops it firing every frame until the next answered
                // heartbeat sets it again.
                if ((CurrentServerTime - LastHeartBeatTime).TotalSeconds >= 60 && this.GetHeartBeat)
                {
                    this.Reconnect();
                    this.GetHeartBeat = false;
                }
            }
        }
        //服务器时间结束

        //断线重连开始
        /// <summary>
        /// 最后心跳时间
        /// </summary>
        public DateTime LastHeartBeatTime;
        /// <summary>
        /// 计时开始后回复心跳时设置为true，为true时才检测心跳超时
        /// </summary>
        public bool GetHeartBeat = false;

        /// <summary>
        /// 向服务器发送请求重新绑定uuid
        /// </summary>
        public void SendRebindRequest()
        {
            // Sends the hero UUID and device ID. The reply, named reConnect, is handled in
            // RefreshData.
            JsonData data = new JsonData();
            data["myUUID"] = User.Me.CurHero.HeroUUID;
            data["deviceId"] = AccountManager.Instance.DeviceId;

            // The wait event is also reConnect, so the spinner stays until that reply arrives.
            // Resend never replays this request, because reConnect is in the no-cache list.
            this.Send("reConnect", data, "reConnect");
            Debug.Log("start to rebind my uuid");
        }

        /// <summary>
        /// 重连服务器失败
        /// </summary>
        public void OnReconnectFail()
        {
            // Counts failures. On the third, the spinner is hidden and a quit-only warning
            // appears; before that, another Reconnect starts. OnReconnectSuccess resets the count.
            this.ReconnectTime++;
            if (this.ReconnectTime >= 3)
            {
                this.SetWaitObjState(false);

                Action yesAction = () =>
                    {
                        Application.Quit();
                    };
                Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", new Hashtable{
                            {"content", "服务器无响应,请检查网络连接"},
                            {"action_confirm", yesAction}
                    });
            }
            else
            {
                this.Reconnect();
            }
        }

        /// <summary>
        /// 重连成功
        /// </summary>
        public void OnReconnectSuccess()
        {
            // Called from OnWebSocketOpen once the game has started. It clears the failure count
            // and the reconnect flag, so later closes and errors no longer reopen the socket.
            this.ReconnectTime = 0;
            this.IsReconnecting = false;
            this.SetWaitObjState(false);
        }

        /// <summary>
        /// 开始重连
        /// </summary>
        public void Reconnect()
        {
            Debug.Log("try to reconnect to server");
            this.IsReconnecting = true;
            // Passes isContinue, so the spinner gets ContinueWaiting rather than Reset.
            this.SetWaitObjState(true, true);
            // Closing only when a URI was given by Connect(string); the close or error handler then
            // drives the reopen. A socket already closed raises no event, so it is reopened here.
            if (CachedDistrictUri != String.Empty)
            {
                if (EDWebSocket.IsOpen)
                {
                    EDWebSocket.Close();
                }
                else
                {
                    EDWebSocket.ForceOpen();
                }
            }
        }

        //断线重连结束

        //回复服务器心跳
        void HeartBeatAnswer()
        {
            // The pong reply goes through the normal Send, so it is sent at once unless a cache
            // handler is registered under heartBeat.
            JsonData data = new JsonData();
            data["type"] = "pong";
            this.Send("heartBeat", data);
            // Before RefreshTime starts the clock, heartbeats are answered but do not arm the
            // timeout.
            if (startCountTime)
            {
                LastHeartBeatTime = CurrentServerTime;
                GetHeartBeat = true;
            }
        }

        //数据刷新
        void RefreshData(string eventName , JsonData data)
        {
            if (eventName == "isAlive" || eventName == "reConnect")
            {
                // Expects data to hold isSuccess as a boolean and, on failure, errorCode as an
                // integer.
                bool isSuccess = (bool)data["isSuccess"];
                if (isSuccess)
                {
                    Debug.Log("Send refresh request");
                    JsonData uuidData = new JsonData();
                    uuidData["myUUID"] = User.Me.CurHero.HeroUUID;
                    uuidData["versionCode"] = GameManager.LocalVersionCode;
                    // Refresh is awaited as well, keeping the spinner up until its reply. The
                    // local version code is sent along with the UUID.
                    this.Send("refresh", uuidData, "refresh");
                }
                else
                {
                    int code = (int)data["errorCode"];
                    // Only error code 2 gets a response, a quit-only warning; other codes are
                    // ignored.
                    if (code == 2)
                    {
                        Action yesAction = () =>
                            {
                                Application.Quit();
                            };

                        Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("WarnMessagePopup", new Hashtable{
                            {"content", "当前角色已在其他客户端登录！"},
                            {"action_confirm", yesAction}
                        });
                    } 
                }
            }
        }

        //数据缓存
        void CreateCacheEvent(string eventName, float invokeTime)
        {
            // One handler per event name. A repeated call, such as from a second open before the
            // game starts, keeps the existing handler.
            if (!CachedDataList.ContainsKey(eventName))
            {
                // Each handler lives on its own new GameObject named after its event.
                GameObject go = new GameObject(eventName + "_DataCache");
                CacheDataHandler cacheData = go.AddComponent<CacheDataHandler>();
                cacheData.Init(eventName, invokeTime);
                CachedDataList.Add(eventName, cacheData);
            }
        }

        //显示等待转盘
        void SetWaitEvent(bool isShow, string waitEvent)
        {
            if (isShow)
            {
                // OnWebSocketMessage compares incoming reply names against the WaitEventName set
                // here.
                IsWaiting = true;
                WaitEventName = waitEvent;
                this.SetWaitObjState(true);
            }
            else
            {
                IsWaiting = false;
                WaitEventName = string.Empty;
                this.SetWaitObjState(false);
            }
        }

        void SetWaitObjState(bool isShow)
        {
            this.SetWaitObjState(isShow, false);
        }

        void SetWaitObjState(bool isShow, bool isContinue)
        {
            if (WaitingObj == null)
            {
                // The spinner is created lazily from the prefab and parented under the object
                // named UIRoot, at local z -2000 with unit scale and no rotation.
                this.WaitingObj = Instantiate(Resources.Load("NewResource/Prefab/Common/WaitingObj")) as GameObject;
                Transform ui_root = GameObject.Find("UIRoot").transform;
                this.WaitingObj.transform.SetParent(ui_root);
                this.WaitingObj.transform.localScale = Vector3.one;
                this.WaitingObj.transform.localPosition = new Vector3(0, 0, -2000);
                this.WaitingObj.transform.localRotation = Quaternion.identity;
            }
            if (isShow)
            {
                this.WaitingObj.SetActive(true);
                if (isContinue)
                {
                    this.WaitingObj.GetComponent<WaitingController>().ContinueWaiting();
                }
                else
                {
                    this.WaitingObj.GetComponent<WaitingController>().Reset();
                }
            }
            else
            {
                this.WaitingObj.SetActive(false);
            }
        }

        /// <summary>
        /// Empty until Connect(string) runs. Reconnect touches the socket only when this is
        /// non-empty.
        /// </summary>
        public string CachedDistrictUri = string.Empty;
    }
}

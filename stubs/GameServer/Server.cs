// The stand-in game server: the transport — HTTP (the district list) and the game's WebSocket on one loopback port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;

namespace GameServer
{
    /// <summary>One WebSocket connection of a game client.</summary>
    public partial class Session
    {
        readonly WebSocket socket;
        readonly object sendLock = new object();

        public Account Account;
        public Hero Hero;

        public Session(WebSocket socket)
        {
            this.socket = socket;
        }

        /// <summary>Sends one event as the client reads it: {"eventName":..., "data":...}.</summary>
        public void Send(string eventName, JsonData data)
        {
            var message = new JsonData();
            message["eventName"] = eventName;
            message["data"] = data;
            var bytes = Encoding.UTF8.GetBytes(message.ToJson());
            if (Dropped)
            {
                return;
            }
            lock (sendLock)
            {
                try
                {
                    socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (Exception)
                {
                    // The connection is gone; its receive loop ends the session.
                }
            }
        }
    }

    public class Server
    {
        public const string DistrictListPath = "/district/get-district-list";

        TcpListener listener;
        Timer dailyTimer;
        Timer heartBeatTimer;

        public GameState State = new GameState();
        public GameEvents Events;

        public int Port { get; private set; }

        /// <summary>The WebSocket address the district list hands out.</summary>
        public string WebSocketUrl
        {
            get { return "ws://127.0.0.1:" + Port + "/"; }
        }

        public Server()
        {
            Events = new GameEvents(State);
        }

        /// <summary>Listens on 127.0.0.1; port 0 takes a free port (see Port).</summary>
        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
            dailyTimer = new Timer(_ => { Events.CheckNewDay(); Events.CheckStoreRefresh(); }, null, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30));
            heartBeatTimer = new Timer(_ => Events.SendHeartBeats(), null, GameEvents.HeartBeatInterval, GameEvents.HeartBeatInterval);
        }

        public void Stop()
        {
            dailyTimer.Dispose();
            heartBeatTimer.Dispose();
            listener.Stop();
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => HandleClient(client));
            }
        }

        async Task HandleClient(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                try
                {
                    string requestLine;
                    var headers = ReadHead(stream, out requestLine);
                    if (requestLine == null)
                    {
                        return;
                    }
                    string upgrade;
                    if (headers.TryGetValue("upgrade", out upgrade) && upgrade.Equals("websocket", StringComparison.OrdinalIgnoreCase))
                    {
                        await RunWebSocket(stream, headers["sec-websocket-key"]);
                    }
                    else
                    {
                        AnswerHttp(stream, requestLine, headers);
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("connection error: " + e.Message);
                }
            }
        }

        /// <summary>Reads the request line and headers, byte by byte so nothing after them is consumed.</summary>
        static Dictionary<string, string> ReadHead(Stream stream, out string requestLine)
        {
            var bytes = new List<byte>();
            while (bytes.Count < 4 || bytes[bytes.Count - 4] != '\r' || bytes[bytes.Count - 3] != '\n' || bytes[bytes.Count - 2] != '\r' || bytes[bytes.Count - 1] != '\n')
            {
                var b = stream.ReadByte();
                if (b < 0)
                {
                    requestLine = null;
                    return null;
                }
                bytes.Add((byte)b);
            }
            var lines = Encoding.ASCII.GetString(bytes.ToArray()).Split("\r\n");
            requestLine = lines[0];
            var headers = new Dictionary<string, string>();
            for (int i = 1; i < lines.Length; i++)
            {
                var colon = lines[i].IndexOf(':');
                if (colon > 0)
                {
                    headers[lines[i].Substring(0, colon).Trim().ToLowerInvariant()] = lines[i].Substring(colon + 1).Trim();
                }
            }
            return headers;
        }

        void AnswerHttp(Stream stream, string requestLine, Dictionary<string, string> headers)
        {
            string length;
            if (headers.TryGetValue("content-length", out length))
            {
                var body = new byte[int.Parse(length)];
                stream.ReadExactly(body);
            }
            var parts = requestLine.Split(' ');
            string status = "404 Not Found", reply = "";
            if (parts.Length > 1 && parts[0] == "POST" && parts[1].Split('?')[0] == DistrictListPath)
            {
                status = "200 OK";
                reply = DistrictList();
            }
            var content = Encoding.UTF8.GetBytes(reply);
            var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head);
            stream.Write(content);
            stream.Flush();
        }

        /// <summary>The district list: district 1, open, served by this process.</summary>
        string DistrictList()
        {
            var district = new JsonData();
            district["DisId"] = 1;
            district["DisName"] = "1区";
            // DistrictState as a number: 0 is Open (the client's enum is Open, Close).
            district["DisState"] = 0;
            district["DisUrl"] = WebSocketUrl;
            var list = new JsonData();
            list.SetJsonType(JsonType.Array);
            list.Add(district);
            return list.ToJson();
        }

        async Task RunWebSocket(Stream stream, string key)
        {
            var accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n"));
            var socket = WebSocket.CreateFromStream(stream, new WebSocketCreationOptions { IsServer = true, KeepAliveInterval = TimeSpan.Zero });
            var session = new Session(socket);
            var buffer = new byte[64 * 1024];
            var message = new MemoryStream();
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        // A dropped connection's close is not answered: the link just ends.
                        if (!session.Dropped)
                        {
                            await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        }
                        break;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        var text = Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length);
                        message.SetLength(0);
                        Events.Handle(session, text);
                    }
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                Events.OnClosed(session);
            }
        }
    }
}

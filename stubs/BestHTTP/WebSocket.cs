// Stand-in for the BestHTTP plug-in's WebSocket, over the framework's ClientWebSocket.
// Events run on the player's main thread, in the frame loop, as the plug-in does.
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

    public class WebSocket
    {
        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;

        readonly Uri uri;
        ClientWebSocket socket;
        Task sending = Task.CompletedTask;
        readonly object sendLock = new object();

        public WebSocket(Uri uri)
        {
            this.uri = uri;
        }

        /// <summary>True from the open event until the connection is closed or fails.</summary>
        public bool IsOpen
        {
            get { var current = socket; return current != null && current.State == WebSocketState.Open; }
        }

        public void Open()
        {
            if (socket != null)
                return;
            Run(socket = new ClientWebSocket());
        }

        /// <summary>Drops the current connection, whatever its state, and opens a new one.</summary>
        public void ForceOpen()
        {
            var old = socket;
            socket = null;
            if (old != null)
                old.Abort();
            Open();
        }

        public void Send(string message)
        {
            var current = socket;
            if (current == null)
                return;
            var bytes = Encoding.UTF8.GetBytes(message);
            lock (sendLock)
            {
                sending = sending.ContinueWith(_ => current.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)).Unwrap()
                    .ContinueWith(t => { if (t.IsFaulted) Report(current, t.Exception.InnerException); });
            }
        }

        public void Close()
        {
            var current = socket;
            if (current == null)
                return;
            if (current.State == WebSocketState.Open)
                current.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None);
            else
                current.Abort();
        }

        async void Run(ClientWebSocket current)
        {
            try
            {
                await current.ConnectAsync(uri, CancellationToken.None);
                Post(current, () => { if (OnOpen != null) OnOpen(this); });
                var buffer = new byte[64 * 1024];
                var text = new StringBuilder();
                var decoder = Encoding.UTF8.GetDecoder();
                var chars = new char[buffer.Length];
                while (true)
                {
                    var result = await current.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        ushort code = (ushort)(result.CloseStatus ?? WebSocketCloseStatus.NormalClosure);
                        string reason = result.CloseStatusDescription;
                        if (current.State == WebSocketState.CloseReceived)
                            await current.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, reason, CancellationToken.None);
                        Closed(current, code, reason);
                        return;
                    }
                    // Binary frames are decoded as UTF-8 text and raised through OnMessage here;
                    // the plug-in hands them to its separate OnBinary event, which this stub
                    // lacks.
                    int n = decoder.GetChars(buffer, 0, result.Count, chars, 0, result.EndOfMessage);
                    text.Append(chars, 0, n);
                    if (result.EndOfMessage)
                    {
                        string message = text.ToString();
                        text.Clear();
                        Post(current, () => { if (OnMessage != null) OnMessage(this, message); });
                    }
                }
            }
            catch (Exception ex)
            {
                Report(current, ex);
            }
        }

        void Closed(ClientWebSocket current, ushort code, string reason)
        {
            Post(current, () =>
            {
                socket = null;
                if (OnClosed != null) OnClosed(this, code, reason);
            });
        }

        void Report(ClientWebSocket current, Exception ex)
        {
            Post(current, () =>
            {
                socket = null;
                if (OnError != null) OnError(this, ex);
            });
        }

        // Events of a connection that ForceOpen or a close has replaced are dropped.
        void Post(ClientWebSocket current, Action action)
        {
            MainThread.Post(() => { if (socket == current) action(); });
        }
    }
}

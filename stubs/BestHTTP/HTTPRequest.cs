// Stand-in for the BestHTTP plug-in's HTTP request, over the framework's HttpClient.
// The callback runs on the player's main thread, in the frame loop, as the plug-in does.
using System;
using System.Net.Http;
using System.Threading;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post,
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string DataAsText { get; internal set; }
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
    }

    public class HTTPRequest
    {
        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; set; }
        public TimeSpan Timeout { get; set; }
        public TimeSpan ConnectTimeout { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }

        public HTTPRequest(Uri uri)
        {
            Uri = uri;
            Timeout = TimeSpan.FromSeconds(60);
            ConnectTimeout = TimeSpan.FromSeconds(20);
        }

        public HTTPRequest Send()
        {
            SendAsync();
            return this;
        }

        async void SendAsync()
        {
            HTTPResponse response = null;
            try
            {
                using (var handler = new SocketsHttpHandler { ConnectTimeout = ConnectTimeout })
                using (var client = new HttpClient(handler) { Timeout = Timeout })
                using (var message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri))
                {
                    // A Post here always carries an empty body; the plug-in would send the fields
                    // or raw data set on the request, which this stub cannot take.
                    if (MethodType == HTTPMethods.Post)
                        message.Content = new ByteArrayContent(new byte[0]);
                    var reply = await client.SendAsync(message, CancellationToken.None);
                    response = new HTTPResponse { StatusCode = (int)reply.StatusCode, DataAsText = await reply.Content.ReadAsStringAsync() };
                }
            }
            catch (Exception)
            {
                // A failure gives the callback a null response, as the plug-in does, but without
                // the request State and Exception the plug-in fills in.
                response = null;
            }
            MainThread.Post(() => { if (Callback != null) Callback(this, response); });
        }
    }
}

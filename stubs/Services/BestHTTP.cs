// Stand-in for BestHTTP's HTTPManager.SendRequest: a real GET through HttpClient; the callback runs on the game's
// thread from an updater object's Update, as BestHTTP delivers it. Also the WebSocket frame types.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        public Uri Uri;
        public OnRequestFinishedDelegate Callback;
        internal HTTPResponse Response;
        internal Exception Exception;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            Callback = callback;
        }
    }

    /// <summary>
    /// This response carries only the body text; BestHTTP's response also has StatusCode, headers
    /// and IsSuccess.
    /// </summary>
    public class HTTPResponse
    {
        public string DataAsText;
    }

    public static class HTTPManager
    {
        private static readonly HttpClient client = new HttpClient();
        private static readonly List<HTTPRequest> finished = new List<HTTPRequest>();
        private static GameObject updater;

        public static HTTPRequest SendRequest(string url, OnRequestFinishedDelegate callback)
        {
            HTTPRequest request = new HTTPRequest(new Uri(url), callback);
            if (updater == null)
            {
                updater = new GameObject("HTTP Update Delegator");
                updater.AddComponent<HTTPUpdateDelegator>();
                UnityEngine.Object.DontDestroyOnLoad(updater);
            }
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage msg = await client.GetAsync(request.Uri))
                    {
                        request.Response = new HTTPResponse { DataAsText = await msg.Content.ReadAsStringAsync() };
                    }
                }
                catch (Exception e)
                {
                    request.Exception = e;
                }
                lock (finished)
                {
                    finished.Add(request);
                }
            });
            return request;
        }

        internal static void OnUpdate()
        {
            HTTPRequest[] done;
            lock (finished)
            {
                done = finished.ToArray();
                finished.Clear();
            }
            foreach (HTTPRequest request in done)
            {
                if (request.Exception != null)
                {
                    Debug.LogWarning("HTTP request to " + request.Uri + " failed: " + request.Exception.Message);
                }
                if (request.Callback != null)
                {
                    request.Callback(request, request.Response);
                }
            }
        }
    }

    public class HTTPUpdateDelegator : MonoBehaviour
    {
        void Update()
        {
            HTTPManager.OnUpdate();
        }
    }
}

namespace BestHTTP.WebSocket.Frames
{
    public enum WebSocketFrameTypes : byte
    {
        Continuation = 0x0,
        Text = 0x1,
        Binary = 0x2,
        ConnectionClose = 0x8,
        Ping = 0x9,
        Pong = 0xA,
    }
}

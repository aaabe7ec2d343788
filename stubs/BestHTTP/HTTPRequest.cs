// Stand-in for BestHTTP's HTTPRequest: sends the request over System.Net.Http and calls back on the main thread in a later frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Cookies;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private static readonly TimeSpan connectTimeout = TimeSpan.FromSeconds(20);
        private static readonly TimeSpan timeout = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Cookies from responses are not kept here (UseCookies is off), so only each request's own
        /// Cookies list is sent. BestHTTP, by default, stores received cookies in its cookie jar
        /// and sends them again.
        /// </summary>
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            UseCookies = false,
            ConnectTimeout = connectTimeout
        })
        {
            Timeout = System.Threading.Timeout.InfiniteTimeSpan
        };

        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly OnRequestFinishedDelegate callback;

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            this.callback = callback;
            Cookies = new List<Cookie>();
            State = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; private set; }

        public HTTPMethods MethodType { get; private set; }

        public List<Cookie> Cookies { get; set; }

        public HTTPRequestStates State { get; private set; }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            HttpRequestMessage message = BuildMessage();
            Task.Run(() => Run(message));
            return this;
        }

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(MethodType), Uri);
            if (MethodType != HTTPMethods.Get && MethodType != HTTPMethods.Head)
            {
                message.Content = new FormUrlEncodedContent(fields);
            }
            if (Cookies.Count > 0)
            {
                List<string> pairs = new List<string>();
                foreach (Cookie cookie in Cookies)
                {
                    pairs.Add(cookie.Name + "=" + cookie.Value);
                }
                message.Headers.TryAddWithoutValidation("Cookie", string.Join("; ", pairs));
            }
            return message;
        }

        private async Task Run(HttpRequestMessage message)
        {
            State = HTTPRequestStates.Processing;
            HTTPResponse response = null;
            using (CancellationTokenSource cts = new CancellationTokenSource(timeout))
            {
                try
                {
                    using (HttpResponseMessage answer = await client.SendAsync(message, cts.Token))
                    {
                        byte[] data = await answer.Content.ReadAsByteArrayAsync(cts.Token);
                        response = new HTTPResponse((int)answer.StatusCode, data);
                    }
                    State = HTTPRequestStates.Finished;
                }
                catch (OperationCanceledException e)
                {
                    if (cts.IsCancellationRequested)
                    {
                        State = HTTPRequestStates.TimedOut;
                    }
                    else if (e.InnerException is TimeoutException)
                    {
                        State = HTTPRequestStates.ConnectionTimedOut;
                    }
                    else
                    {
                        State = HTTPRequestStates.Error;
                    }
                }
                catch (Exception)
                {
                    State = HTTPRequestStates.Error;
                }
            }
            message.Dispose();
            if (callback != null)
            {
                UnityEngine.EngineLoop.Post(() => callback(this, response));
            }
        }

        private static HttpMethod ToHttpMethod(HTTPMethods method)
        {
            switch (method)
            {
                case HTTPMethods.Head:
                    return HttpMethod.Head;
                case HTTPMethods.Post:
                    return HttpMethod.Post;
                case HTTPMethods.Put:
                    return HttpMethod.Put;
                case HTTPMethods.Delete:
                    return HttpMethod.Delete;
                case HTTPMethods.Patch:
                    return HttpMethod.Patch;
                default:
                    return HttpMethod.Get;
            }
        }
    }
}

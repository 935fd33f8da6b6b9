// Stand-in for Unity's WWW and WWWForm: a real HTTP GET or form POST through HttpClient (WWW_REDIRECT reroutes it).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public sealed class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly Task<(string text, string error)> request;

        public WWW(string url)
            : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            request = Task.Run(() => Fetch(url, form));
        }

        private static async Task<(string, string)> Fetch(string url, WWWForm form)
        {
            try
            {
                var uri = new UriBuilder(url);
                string redirect = Environment.GetEnvironmentVariable("WWW_REDIRECT");
                if (!string.IsNullOrEmpty(redirect))
                {
                    var to = new Uri(redirect);
                    uri.Scheme = to.Scheme;
                    uri.Host = to.Host;
                    uri.Port = to.Port;
                }
                using HttpResponseMessage response = form == null
                    ? await client.GetAsync(uri.Uri)
                    : await client.PostAsync(uri.Uri, new FormUrlEncodedContent(form.fields));
                string body = await response.Content.ReadAsStringAsync();
                return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }

        // The coroutine runner waits here for the answer, so a request takes one frame of game time.
        internal bool Finish()
        {
            request.Wait();
            return true;
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public string text
        {
            get { return isDone ? request.Result.text : ""; }
        }

        public string error
        {
            get { return isDone ? request.Result.error : null; }
        }

        public AssetBundle assetBundle
        {
            // Always null here, unlike Unity, which gives the asset bundle downloaded from the
            // URL.
            get { return null; }
        }
    }
}

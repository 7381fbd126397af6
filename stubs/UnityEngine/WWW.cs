// Stand-in for the Unity engine (not the real UnityEngine): WWW and WWWForm over System.Net.Http.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }

    /// <summary>Real HTTP on a background task: GET for WWW(url), form POST (UTF-8, url-encoded) for WWW(url, form).
    /// A coroutine that yields it resumes once isDone.</summary>
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        string body, failure;

        public string url { get; }
        public bool isDone => done;
        /// <summary>Null on success; the message on failure or a non-2xx status.</summary>
        public string error { get { Wait(); return failure; } }
        public string text { get { Wait(); return body ?? ""; } }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage resp = form == null
                        ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    byte[] raw = await resp.Content.ReadAsByteArrayAsync();
                    body = Encoding.UTF8.GetString(raw);
                    if (!resp.IsSuccessStatusCode) failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
                catch (Exception e) { failure = e.GetBaseException().Message; }
                finally { done = true; }
            });
        }

        // Unity blocks on these when read before isDone; so does the stand-in.
        void Wait() { while (!done) System.Threading.Thread.Sleep(1); }
    }
}

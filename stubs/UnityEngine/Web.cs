// Stand-in for Unity's legacy WWW and WWWForm: the request runs in the background with HttpClient;
// a coroutine that yields the WWW resumes once isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;

        /// <summary>GET without a form, POST with one.</summary>
        public WWW(string url, WWWForm form)
        {
            Task.Run(async () =>
            {
                try
                {
                    using var response = form == null
                        ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                    text = "";
                }
                finally { done = true; }
            });
        }

        public bool isDone => done;
        public string error { get; private set; }
        public string text { get; private set; } = "";

        /// <summary>The request holds nothing to release once done.</summary>
        public void Dispose() { }
    }
}

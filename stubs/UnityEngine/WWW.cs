// Stand-in of the Unity player: WWW and WWWForm doing real HTTP in the background (the fast player loop waits for them).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        static readonly List<Task> inFlight = new List<Task>();
        readonly Task task;
        volatile bool done;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            task = Task.Run(() => Fetch(request));
            lock (inFlight) inFlight.Add(task);
        }

        async Task Fetch(HttpRequestMessage request)
        {
            try
            {
                // The player's network reaches this machine only: other hosts (profile pictures) are not fetched.
                if (!request.RequestUri.IsLoopback) throw new HttpRequestException("no network beyond this machine: " + request.RequestUri.Host);
                using HttpResponseMessage response = await http.SendAsync(request);
                m_Bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { m_Error = e.InnerException?.Message ?? e.Message; }
            finally { done = true; }
        }

        // Blocks until every request on the wire has come back (the fast player loop does this before each frame).
        internal static void WaitAll()
        {
            Task[] tasks;
            lock (inFlight) { tasks = inFlight.ToArray(); inFlight.Clear(); }
            try { Task.WaitAll(tasks); } catch (AggregateException) { }
        }

        public string url { get; }
        public bool isDone => done;
        public string error => done ? m_Error : null;
        public string text => done ? Encoding.UTF8.GetString(m_Bytes) : "";
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (done && m_Error == null) t.LoadImage(m_Bytes); return t; } }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public class WWWForm
    {
        /// <summary>
        /// This form holds only URL-encoded string fields, while Unity's WWWForm also takes int
        /// fields and binary data and then posts multipart.
        /// </summary>
        readonly StringBuilder body = new StringBuilder();
        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
        }
        public byte[] data => Encoding.UTF8.GetBytes(body.ToString());
    }
}

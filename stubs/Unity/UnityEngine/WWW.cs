// Stand-in for UnityEngine (a whole engine, not rebuilt): WWW and WWWForm — real HTTP on a background task;
// the host:port of a url goes where the setting GAME_HOSTS maps it, and a host that is not mapped is never called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<WWW> sInFlight = new List<WWW>();

        volatile bool mDone;
        string mError;
        byte[] mBytes = new byte[0];
        Texture2D mTexture;
        Task mTask;

        public WWW(string url) : this(url, null, null)
        {
        }

        /// Unity 4 form: postData is sent as a POST (form url-encoded); the game adds no headers.
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            string target = MapUrl(url);
            if (target == null)
            {
                mError = "couldn't connect to host";
                mDone = true;
                return;
            }
            HttpRequestMessage req = new HttpRequestMessage(postData != null ? System.Net.Http.HttpMethod.Post : System.Net.Http.HttpMethod.Get, target);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            lock (sInFlight) sInFlight.Add(this);
            mTask = Task.Run(() => Send(req));
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        async Task Send(HttpRequestMessage req)
        {
            try
            {
                using (HttpResponseMessage res = await sClient.SendAsync(req).ConfigureAwait(false))
                {
                    mBytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!res.IsSuccessStatusCode) mError = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (TaskCanceledException)
            {
                mError = "Operation timed out";
            }
            catch (HttpRequestException)
            {
                mError = "couldn't connect to host";
            }
            catch (Exception e)
            {
                mError = e.Message;
            }
            finally
            {
                req.Dispose();
                mDone = true;
                lock (sInFlight) sInFlight.Remove(this);
            }
        }

        /// The url with its host:port replaced as GAME_HOSTS says, or null when the host is not mapped.
        static string MapUrl(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) return null;
            string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
            if (string.IsNullOrEmpty(hosts)) return null;
            string hostPort = uri.Host + ":" + uri.Port;
            foreach (string entry in hosts.Split(','))
            {
                int eq = entry.IndexOf('=');
                if (eq < 0) continue;
                string from = entry.Substring(0, eq).Trim();
                string to = entry.Substring(eq + 1).Trim();
                if (!string.Equals(from, hostPort, StringComparison.OrdinalIgnoreCase) && !string.Equals(from, uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
                if (from.IndexOf(':') < 0 && to.IndexOf(':') < 0) to = to + ":" + uri.Port;
                return uri.Scheme + "://" + to + uri.PathAndQuery;
            }
            return null;
        }

        /// The driver waits (up to a limit, real time) for requests in flight, so that a frame sees the answer
        /// of a request made the frame before; the game's own timeouts then count game time only.
        internal static void WaitInFlight(int milliseconds)
        {
            Task[] tasks;
            lock (sInFlight)
            {
                tasks = new Task[sInFlight.Count];
                for (int i = 0; i < tasks.Length; i++) tasks[i] = sInFlight[i].mTask;
            }
            if (tasks.Length == 0) return;
            try
            {
                Task.WaitAll(tasks, milliseconds);
            }
            catch (AggregateException)
            {
            }
        }

        public bool isDone { get { return mDone; } }

        public float progress { get { return mDone ? 1f : 0f; } }

        /// null when the request succeeded.
        public string error { get { return mDone ? mError : null; } }

        public byte[] bytes { get { return mDone ? mBytes : new byte[0]; } }

        public string text
        {
            get
            {
                if (!mDone) return "";
                string s = Encoding.UTF8.GetString(mBytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        /// A blank texture once bytes have arrived.
        public Texture2D texture
        {
            get
            {
                if (!mDone || mError != null || mBytes.Length == 0) return null;
                if (mTexture == null)
                {
                    mTexture = new Texture2D(2, 2);
                    mTexture.LoadImage(mBytes);
                }
                return mTexture;
            }
        }

        public AssetBundle assetBundle { get { return null; } }

        public void Dispose()
        {
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            mFields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        /// application/x-www-form-urlencoded, UTF-8.
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in mFields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}

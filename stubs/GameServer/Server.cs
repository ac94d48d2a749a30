// Stand-in for the game server's HTTP front (a game server is not rebuilt): HttpListener on 127.0.0.1, one
// url-encoded form POST per route, answered from the state kept in memory (see Routes.cs, State.cs).
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    public class Server
    {
        private HttpListener mListener;
        private State mState;
        private Routes mRoutes;

        /// <summary>The state, for tests that look inside (lock it while reading).</summary>
        public State State
        {
            get { return mState; }
        }

        /// <summary>Seconds a polling request waits for news: GAME_SERVER_POLL_SECONDS, default 5.</summary>
        public static int PollSeconds
        {
            get
            {
                int s;
                return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_POLL_SECONDS"), out s) && s >= 0 ? s : 5;
            }
        }

        /// <summary>Seconds a polling request waits for news in this server (PollSeconds unless set before Start).</summary>
        public int PollWait = PollSeconds;

        public void Start(int port)
        {
            mState = new State();
            mState.LoadTables();
            mRoutes = new Routes(mState, PollWait);
            mListener = new HttpListener();
            mListener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            mListener.Start();
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            HttpListener l = mListener;
            mListener = null;
            if (l == null) return;
            l.Close();
            lock (mState)
            {
                mRoutes.Stopped = true;
                Monitor.PulseAll(mState);
            }
        }

        private async Task AcceptLoop()
        {
            HttpListener l = mListener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await l.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                // each answer on a thread of its own: a held poll waits there for up to PollWait seconds, and on the
                // pool it would keep the listener's own I/O and the other answers waiting for new pool threads
                new Thread(() => Answer(ctx)) { IsBackground = true }.Start();
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string body;
            try
            {
                string text;
                using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                {
                    text = r.ReadToEnd();
                }
                NameValueCollection form = HttpUtility.ParseQueryString(text);
                string route = ctx.Request.Url.AbsolutePath.Trim('/');
                lock (mState)
                {
                    body = mRoutes.Handle(route, form);
                    Monitor.PulseAll(mState);
                }
            }
            catch (Exception e)
            {
                body = "err: " + e.GetType().Name;
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException || e is InvalidOperationException)
            {
                // the client went away or the server stopped
            }
        }
    }
}

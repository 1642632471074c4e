// Stand-in for the outside hand-sharing server that HandPostService (the hand plot's link and copy
// buttons) posts hand histories to: it keeps the posted hands in memory, answers each post with the
// link to the hand, and gives the hand back on a GET of that link. Listens on 127.0.0.1:8765 unless
// another prefix is given as argument.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace HandShareServer
{
    public class Program
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, string> hands = new ConcurrentDictionary<string, string>();
        private readonly string prefix;
        private int lastId;

        public Program(string prefix) => listener.Prefixes.Add(this.prefix = prefix);

        public static void Main(string[] args)
        {
            new Program(args.Length > 0 ? args[0] : "http://127.0.0.1:8765/").Start();
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Stop();

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; } // stopped

                string answer = null;
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                if (context.Request.HttpMethod == "POST" && path == "/hands")
                {
                    string id = Interlocked.Increment(ref lastId).ToString();
                    hands[id] = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    answer = prefix + "hands/" + id;
                }
                else if (context.Request.HttpMethod == "GET" && path.StartsWith("/hands/"))
                    hands.TryGetValue(path.Substring("/hands/".Length), out answer);

                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.Close(Encoding.UTF8.GetBytes(answer ?? ""), false);
            }
        }
    }
}

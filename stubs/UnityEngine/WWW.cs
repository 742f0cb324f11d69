// Stand-in for Unity's WWW download: http(s) through one HttpClient (the machine's proxy setting applies,
// 10 s timeout) or a file:// URL from disk; a plain path is no URL and ends in an error. A coroutine that
// yields it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// Sends later requests through the proxy at that address (null: the machine's setting again). A process
        /// reads http_proxy once, so a test that starts a server of its own points the game at it here.
        /// </summary>
        public static void UseProxy(string address)
        {
            HttpClientHandler handler = new HttpClientHandler();
            if (address != null)
                handler.Proxy = new System.Net.WebProxy(address);
            client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
        }

        readonly Task<Result> task;
        Texture2D tex;

        class Result
        {
            public byte[] bytes;
            public string error;
        }

        public WWW(string url)
        {
            bool web = url.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
            task = web ? Fetch(url) : Task.FromResult(ReadFile(url));
        }

        /// <summary>
        /// Frames run faster than real time here, so each poll of a pending request waits up to 100 ms of real
        /// time for it: a request to a local server completes within a few frames.
        /// </summary>
        public bool isDone
        {
            get
            {
                if (!task.IsCompleted)
                    ((IAsyncResult)task).AsyncWaitHandle.WaitOne(100);
                return task.IsCompleted;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        /// <summary>Null on success; a message when the request was refused, answered 4xx/5xx or the file is missing.</summary>
        public string error { get { return Done().error; } }

        /// <summary>The body; null on error.</summary>
        public byte[] bytes { get { return Done().bytes; } }

        public string text
        {
            get
            {
                byte[] b = Done().bytes;
                return b == null ? "" : System.Text.Encoding.UTF8.GetString(b);
            }
        }

        /// <summary>A texture sized by the PNG or JPEG body (2x2 when the body is no image); null on error.</summary>
        public Texture2D texture
        {
            get
            {
                byte[] b = Done().bytes;
                if (b == null) return null;
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(b);
                }
                return tex;
            }
        }

        Result Done()
        {
            // Read before done: wait for the outcome (bounded by the client's timeout).
            return task.GetAwaiter().GetResult();
        }

        static async Task<Result> Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                        return new Result { error = (int)response.StatusCode + " " + response.ReasonPhrase };
                    return new Result { bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false) };
                }
            }
            catch (TaskCanceledException)
            {
                return new Result { error = "Request timeout" };
            }
            catch (Exception e)
            {
                return new Result { error = e.InnerException != null ? e.InnerException.Message : e.Message };
            }
        }

        static Result ReadFile(string url)
        {
            string path = url;
            try
            {
                if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    return new Result { error = "Malformed URL: " + url };
                path = new Uri(url).LocalPath;
                return new Result { bytes = File.ReadAllBytes(path) };
            }
            catch (Exception e)
            {
                return new Result { error = "Couldn't open file " + path + ": " + e.Message };
            }
        }
    }
}

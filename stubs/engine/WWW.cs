// Stand-in for UnityEngine's WWW: a real HTTP GET over HttpClient, run on a task so that a coroutine
// can wait on it (it is a CustomYieldInstruction) while the frames go on.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.All });

        volatile bool done;
        string error_;
        byte[] bytes_;
        Texture2D texture_;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage res = await client.GetAsync(url))
                    {
                        bytes_ = await res.Content.ReadAsByteArrayAsync();
                        if (!res.IsSuccessStatusCode) error_ = (int)res.StatusCode + " " + res.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    error_ = e.InnerException != null ? e.InnerException.Message : e.Message;
                }
                done = true;
            });
        }

        public override bool keepWaiting { get { return !done; } }
        public bool isDone { get { return done; } }
        public string error { get { return done ? error_ : null; } }
        public byte[] bytes { get { return done && bytes_ != null ? bytes_ : new byte[0]; } }

        public Texture2D texture
        {
            get
            {
                if (texture_ != null) return texture_;
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                // Cached once done, so reads share one texture, where Unity's WWW makes a new one
                // on each read.
                if (done) texture_ = t;
                return t;
            }
        }

        /// <summary>
        /// Cancels nothing: the request runs on.
        /// </summary>
        public void Dispose() { }
    }
}

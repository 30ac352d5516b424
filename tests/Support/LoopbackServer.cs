// A test HTTP listener on 127.0.0.1 with a free port: each request is recorded, then answered with
// the handler's reply (a handler that throws answers 500). Also StepUntil, the wait for replies.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

public sealed class LoopbackServer : IDisposable
{
    public class Request
    {
        public string Method;
        /// <summary>Path and query as sent, e.g. "/users/1/check".</summary>
        public string Path;
        /// <summary>Names ignore case.</summary>
        public Dictionary<string, string> Headers;
        public string Body;
    }

    public class Reply
    {
        public int Status = 200;
        public byte[] Body = new byte[0];
        public Dictionary<string, string> Headers = new Dictionary<string, string> { ["Content-Type"] = "application/json; charset=utf-8" };

        public static Reply Text(string text, int status = 200)
        {
            return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(text) };
        }

        /// <summary>
        /// The API envelope {cod, msg, eac, rst} that ApiRequestHandler reads; rst is serialized
        /// with Newtonsoft (pass a JToken for JSON written by hand).
        /// </summary>
        public static Reply Api(object rst, int cod = 200, string msg = null, int eac = 0)
        {
            return Text(JsonConvert.SerializeObject(new { cod, msg, eac, rst }));
        }

        /// <summary>The body gzipped, with Content-Encoding: gzip.</summary>
        public Reply Gzipped()
        {
            var packed = new MemoryStream();
            using (var gzip = new GZipStream(packed, CompressionMode.Compress)) gzip.Write(Body, 0, Body.Length);
            Body = packed.ToArray();
            Headers["Content-Encoding"] = "gzip";
            return this;
        }
    }

    readonly HttpListener listener;
    readonly Func<Request, Reply> handler;
    readonly List<Request> requests = new List<Request>();

    /// <summary>"http://127.0.0.1:{port}", without a trailing slash.</summary>
    public readonly string Url;

    public LoopbackServer(Func<Request, Reply> handler)
    {
        this.handler = handler;
        for (int attempt = 0; ; attempt++)
        {
            string url = "http://127.0.0.1:" + FreePort();
            var candidate = new HttpListener();
            candidate.Prefixes.Add(url + "/");
            try { candidate.Start(); }
            catch (HttpListenerException) when (attempt < 10) { candidate.Close(); continue; }
            listener = candidate;
            Url = url;
            break;
        }
        Task.Run(Accept);
    }

    /// <summary>A copy of the requests so far, oldest first.</summary>
    public List<Request> Requests
    {
        get { lock (requests) return new List<Request>(requests); }
    }

    /// <summary>A port on 127.0.0.1 that nothing listened on a moment ago.</summary>
    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// Steps frames until cond holds or realSeconds of real time pass; says whether it held. HTTP
    /// runs on threads in real time, so waits for a reply are bounded in real time, not frames.
    /// </summary>
    public static bool StepUntil(Func<bool> cond, double realSeconds = 10)
    {
        var watch = Stopwatch.StartNew();
        while (!cond())
        {
            if (watch.Elapsed.TotalSeconds > realSeconds) return false;
            EngineHost.Step();
            Thread.Sleep(2);
        }
        return true;
    }

    async Task Accept()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Answer(context));
        }
    }

    void Answer(HttpListenerContext context)
    {
        try
        {
            var request = new Request
            {
                Method = context.Request.HttpMethod,
                Path = context.Request.Url.PathAndQuery,
                Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase),
            };
            foreach (string name in context.Request.Headers.AllKeys) request.Headers[name] = context.Request.Headers[name];
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) request.Body = reader.ReadToEnd();
            lock (requests) requests.Add(request);

            Reply reply;
            try { reply = handler(request) ?? Reply.Text("", 404); }
            catch (Exception e) { reply = Reply.Text(e.ToString(), 500); }

            context.Response.StatusCode = reply.Status;
            foreach (var header in reply.Headers)
            {
                if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) context.Response.ContentType = header.Value;
                else context.Response.Headers[header.Key] = header.Value;
            }
            context.Response.ContentLength64 = reply.Body.Length;
            context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            context.Response.Close();
        }
        catch (Exception)
        {
            // The listener closed or the client went away.
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}

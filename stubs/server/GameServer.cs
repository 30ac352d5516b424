// Part of the stand-in for the game's servers: the listener on 127.0.0.1 that answers the HTTP API
// (Api), the CDN files under /cdn (Cdn) and the battle WebSocket at /battle (BattleSocket). It runs as
// its own program (dotnet run --project stubs/server [-- --port N] [--queue-wait SECONDS]) or in-process: GameServer.Start(port),
// where port 0 picks a free one.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
    public const int DefaultPort = 8080;

    /// <summary>Where the tables, shop, mails and CDN sources are read from at start-up.</summary>
    public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "ServerData");

    /// <summary>Writes one line a request to the console (on when run as a program).</summary>
    public static bool Verbose;

    readonly HttpListener listener = new HttpListener();
    public readonly Store Store;
    public readonly Cdn Cdn;
    public readonly Api Api;
    public int Port { get; private set; }
    /// <summary>http://127.0.0.1:port, without a trailing slash.</summary>
    public string Url { get { return "http://127.0.0.1:" + Port; } }

    GameServer(int port)
    {
        Port = port;
        Store = new Store(DataFolder);
        Cdn = new Cdn(DataFolder, Store);
        Api = new Api(this);
        // The client may name the loopback host either way; both prefixes bind 127.0.0.1 only.
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Prefixes.Add("http://localhost:" + port + "/");
    }

    public static GameServer Start(int port = DefaultPort)
    {
        GameServer server = new GameServer(port == 0 ? FreePort() : port);
        server.listener.Start();
        Task.Run(server.Loop);
        return server;
    }

    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Stop()
    {
        if (!listener.IsListening) return;
        listener.Stop();
        listener.Close();
    }

    public void Dispose() { Stop(); }

    async Task Loop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { break; }
            _ = Task.Run(() => Handle(context));
        }
    }

    async Task Handle(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        try
        {
            if (path == "/battle" && context.Request.IsWebSocketRequest)
                await BattleSocket.Accept(this, context);
            else if (path.StartsWith("/cdn/"))
                Cdn.Serve(context);
            else
                Api.Handle(context);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("[server] " + context.Request.HttpMethod + " " + path + ": " + e);
            try { Reply(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
        }
    }

    public static void Reply(HttpListenerResponse response, int status, string contentType, byte[] body)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    public static void Main(string[] args)
    {
        int port = DefaultPort;
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
        Verbose = true;
        using (GameServer server = Start(port))
        {
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--queue-wait") server.Store.QueueWait = int.Parse(args[i + 1]);
            Console.WriteLine("Stand-in for the game's servers listening on " + server.Url + " (Ctrl+C stops it)");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
    }
}

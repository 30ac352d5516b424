/*
 * Runs a TCP listener bound to loopback only, serving one debugger client at a time. Init starts
 * listening and begins an asynchronous accept. On connect, a read loop starts and
 * OnDebuggerAttached fires. Each chunk read is decoded as UTF-8, raised through OnReceiveData, and
 * followed by the next queued read. A zero-byte read drops the client and re-arms the accept. The
 * callbacks run on .NET asynchronous I/O threads, so both events are raised off Unity's main
 * thread.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Net;
using System.Text;

public class StroyDebugServer
{
    public delegate void DebuggerAttachedHandler();
	public event DebuggerAttachedHandler OnDebuggerAttached
	{
		add { 
			onDebuggerAttached += value;
		}
		remove {
			onDebuggerAttached -= value;
		}
	}
	private DebuggerAttachedHandler onDebuggerAttached;

    public delegate void ReceiveDataHandler( string data );
	public event ReceiveDataHandler OnReceiveData
	{
		add {
			onReceiveData += value;
		}
		remove {
			onReceiveData -= value;
		}
	}
	private ReceiveDataHandler onReceiveData;


    private const int DEBUG_PORT = 10414;
    private const int BUFFER_SIZE = 8192;

    private TcpListener server;
    private TcpClient debuggerClient;
    private NetworkStream stream;
    /// <summary>
    /// Every read reuses this buffer, and each chunk is decoded into a string before the next
    /// BeginRead is queued.
    /// </summary>
    private byte[] buffer = new byte[ BUFFER_SIZE ];

    public StroyDebugServer()
    {
        
    }

    public void Init()
    {
        server = new TcpListener(IPAddress.Loopback, DEBUG_PORT);
        server.Start();
        ArchLogger.DebugHighlight("ServerStart");
        server.BeginAcceptTcpClient(this.AcceptDebugClient, server);
    }

    private void AcceptDebugClient(System.IAsyncResult iar)
    {
        ArchLogger.DebugHighlight("Accept Start");
        TcpListener listener = (TcpListener)iar.AsyncState;
    	debuggerClient = listener.EndAcceptTcpClient(iar);
        stream = debuggerClient.GetStream();
        stream.BeginRead( buffer, 0, BUFFER_SIZE, this.Receive, stream );
        DebuggerAttached();
    }

    private void Receive( System.IAsyncResult iar )
    {
        int byteRead = stream.EndRead( iar );
        if ( byteRead == 0)
        {
            Disconnect();
            // Re-arming the accept here lets a new debugger attach after the previous one
            // disconnects.
            server.BeginAcceptTcpClient(this.AcceptDebugClient, server);
            return;
        }
        string data = Encoding.UTF8.GetString( buffer, 0, byteRead);
        ReceiveData( data );
        stream.BeginRead( buffer, 0, BUFFER_SIZE, this.Receive, stream );
    }

    public void Send( string data )
    {
        // When no client is attached, Send writes nothing and returns quietly. Otherwise the write
        // blocks the calling thread until it completes.
        if ( debuggerClient != null
            && debuggerClient.Connected
            && stream != null )
        {
            byte[] bytes = Encoding.UTF8.GetBytes( data );
            stream.Write( bytes, 0, bytes.Length );
            stream.Flush();
        }
    }

    public void Disconnect()
    {
        if (debuggerClient != null && debuggerClient.Connected)
        {
            debuggerClient.Close();
            stream = null;
            debuggerClient = null;
        }
    }

    /// <summary>
    /// Init must have been called first, because this stops the listener and clears it.
    /// </summary>
    public void Release()
    {
        Disconnect();
        server.Stop();
        server = null;
    }

    private void DebuggerAttached()
    {
        if ( onDebuggerAttached != null )
            onDebuggerAttached();
    }

    private void ReceiveData( string data )
    {
        if ( onReceiveData != null )
            onReceiveData( data );
    }
}

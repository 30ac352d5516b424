/*
 * Base of every HTTP request. The factory fills the method, URL, headers and body; Send (also
 * reached through DownloadTo or the first MoveNext of a coroutine waiting on the request) hands
 * the body to the implementation's InternalOpen, which runs the transfer on its own thread and
 * reports through the OnInternal... callbacks. Those callbacks write the results first and State
 * last, so whoever polls State sees a finished request with everything in place. OnStateChange is
 * raised on the main thread only: from MoveNext, and once a frame by a hidden runner for requests
 * that have subscribers.
 */
namespace Valvador.Http
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading;

    using Newtonsoft.Json;

    using UnityEngine;

    public abstract class HttpRequest : IEnumerator, IDisposable
    {
        protected HttpRequest()
        {
        }

        protected HttpRequest( string method, string url )
        {
            Method = method;
            Url = url;
        }

        public string Method { get; private set; }
        public string Url { get; private set; }

        /// <summary>
        /// Milliseconds; 0 or less leaves the transfer without a limit.
        /// </summary>
        public int Timeout { get; set; } = 30000;
        public object Tag { get; set; }
        public bool DecompressGZip { get; set; }

        public event Action<HttpRequest> OnStateChange;

        /// <summary>
        /// Filled by the factory; implementations lock it while they copy it.
        /// </summary>
        protected internal readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        internal byte[] body;

        protected abstract bool CanCache { get; }
        protected abstract bool CanKeepAlive { get; }
        protected bool UseCaches { get { return CanCache; } }

        protected abstract void InternalOpen( byte[] data, string temporaryFile );
        protected abstract void InternalAbort();

        private volatile HttpRequestStates state;
        private HttpRequestStates notifiedState;
        private string downloadPath;
        private string temporaryFile;
        private Stream output;
        private byte[] response;
        private string responseText;
        private long totalRead;

        public HttpRequestStates State { get { return state; } }
        public int StatusCode { get; private set; }
        /// <summary>
        /// The reply's headers by name in any case; null before a reply.
        /// </summary>
        public Dictionary<string, string> ResponseHeaders { get; private set; }
        public Exception Exception { get; private set; }
        /// <summary>
        /// Content-Length of the response as sent, -1 when the server gave none.
        /// </summary>
        public long ExpectedResponseLength { get; private set; }
        /// <summary>
        /// Bytes taken off the wire, so a gzip body counts compressed like ExpectedResponseLength.
        /// </summary>
        public long TotalRead { get { return Interlocked.Read( ref totalRead ); } }

        public HttpResultStates ResultState
        {
            get
            {
                switch( state )
                {
                case HttpRequestStates.Done:
                    if( StatusCode < 300 )
                        return HttpResultStates.OK;
                    if( StatusCode < 400 )
                        return HttpResultStates.Redirected;
                    return StatusCode < 500 ? HttpResultStates.ClientError : HttpResultStates.ServerError;
                case HttpRequestStates.Error:
                    return HttpResultStates.Exception;
                case HttpRequestStates.TimedOut:
                    return HttpResultStates.TimedOut;
                case HttpRequestStates.Aborted:
                    return HttpResultStates.Aborted;
                default:
                    return HttpResultStates.None;
                }
            }
        }

        /// <summary>
        /// The body read into memory as UTF-8; empty for a download to a file or before any reply.
        /// </summary>
        public string ResponseText
        {
            get
            {
                if( responseText == null && response != null )
                    responseText = Encoding.UTF8.GetString( response );
                return responseText ?? string.Empty;
            }
        }

        public T ResponseJson<T>()
        {
            return JsonConvert.DeserializeObject<T>( ResponseText );
        }

        public void Send()
        {
            StatusCode = 0;
            ResponseHeaders = null;
            Exception = null;
            ExpectedResponseLength = -1;
            Interlocked.Exchange( ref totalRead, 0 );
            response = null;
            responseText = null;
            temporaryFile = downloadPath != null ? downloadPath + ".download" : null;

            if( !CanKeepAlive )
                requestHeaders[ "Connection" ] = "close";

            state = HttpRequestStates.Opened;
            if( OnStateChange != null )
                Runner.Watch( this );

            try
            {
                InternalOpen( body, temporaryFile );
            }
            catch( Exception exception )
            {
                OnInternalFailWithError( exception, HttpRequestStates.Error, true );
            }
        }

        /// <summary>
        /// Sends the request and streams a successful body into path (through a temporary file
        /// that replaces path once the transfer ends); an error reply stays in memory.
        /// </summary>
        public void DownloadTo( string path )
        {
            downloadPath = path;
            Send();
        }

        /// <summary>
        /// Aborts a transfer still running; the results of a finished one stay readable.
        /// </summary>
        public void Dispose()
        {
            if( state != HttpRequestStates.Unsent && !state.IsFinal() )
                InternalAbort();
        }

        // A coroutine waiting on the request sends it on the first step and goes on once it is
        // final.
        public object Current { get { return null; } }

        public bool MoveNext()
        {
            if( state == HttpRequestStates.Unsent )
                Send();
            DispatchStateChange();
            return !state.IsFinal();
        }

        public void Reset()
        {
        }

        private void DispatchStateChange()
        {
            var current = state;
            if( current == notifiedState )
                return;
            notifiedState = current;
            if( OnStateChange != null )
                OnStateChange( this );
        }

        protected void OnInternelSent()
        {
            state = HttpRequestStates.Sent;
        }

        /// <summary>
        /// contentEncoding tells the implementation how to decode the body: gzip when
        /// DecompressGZip is set, otherwise the reply's Content-Encoding.
        /// </summary>
        protected void OnInternalHeaderReceived( int statusCode, Dictionary<string, string> headers, int contentLength, out string contentEncoding, out bool supportsResume )
        {
            StatusCode = statusCode;
            ResponseHeaders = new Dictionary<string, string>( headers, StringComparer.OrdinalIgnoreCase );
            ExpectedResponseLength = contentLength;
            contentEncoding = DecompressGZip ? "gzip" : FindHeader( headers, "Content-Encoding" );
            supportsResume = FindHeader( headers, "Accept-Ranges" ) == "bytes";

            if( temporaryFile != null && statusCode >= 200 && statusCode < 300 )
                output = new FileStream( temporaryFile, FileMode.Create, FileAccess.Write );
            else
                output = new MemoryStream();

            state = HttpRequestStates.Receiving;
        }

        protected void OnInternalReceiveData( byte[] buffer, int count, int countOnWire )
        {
            output.Write( buffer, 0, count );
            Interlocked.Add( ref totalRead, countOnWire );
        }

        protected void OnInternalFinishLoading( string message )
        {
            try
            {
                if( output is FileStream )
                {
                    output.Dispose();
                    File.Move( temporaryFile, downloadPath, true );
                }
                else if( output != null )
                {
                    response = ( (MemoryStream)output ).ToArray();
                }
                output = null;
            }
            catch( Exception exception )
            {
                OnInternalFailWithError( exception, HttpRequestStates.Error, true );
                return;
            }
            state = HttpRequestStates.Done;
        }

        protected void OnInternalFailWithError( Exception error, HttpRequestStates failState, bool removeTemporaryFile )
        {
            Exception = error;
            if( output != null )
            {
                output.Dispose();
                output = null;
            }
            if( removeTemporaryFile && temporaryFile != null && File.Exists( temporaryFile ) )
                File.Delete( temporaryFile );
            state = failState;
        }

        private static string FindHeader( Dictionary<string, string> headers, string name )
        {
            foreach( var header in headers )
            {
                if( string.Equals( header.Key, name, StringComparison.OrdinalIgnoreCase ) )
                    return header.Value;
            }
            return null;
        }

        /// <summary>
        /// Hidden object that raises OnStateChange once a frame for the requests that have
        /// subscribers, until each one's final state has been reported.
        /// </summary>
        private class Runner : MonoBehaviour
        {
            private static Runner instance;
            private static readonly List<HttpRequest> watched = new List<HttpRequest>();

            public static void Watch( HttpRequest request )
            {
                if( !watched.Contains( request ) )
                    watched.Add( request );
                if( instance == null )
                {
                    var go = new GameObject( "HttpRequestRunner" );
                    DontDestroyOnLoad( go );
                    instance = go.AddComponent<Runner>();
                }
            }

            private void Update()
            {
                foreach( var request in watched.ToArray() )
                {
                    request.DispatchStateChange();
                    if( request.state.IsFinal() && request.notifiedState == request.state )
                        watched.Remove( request );
                }
            }
        }
    }
}

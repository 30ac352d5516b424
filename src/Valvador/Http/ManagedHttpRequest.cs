/*
 * Runs an HTTP request through .NET's HttpClient, for every platform where the Android
 * implementation cannot run. InternalOpen builds the message from the headers and body and starts
 * Worker on the thread pool; Worker streams the reply to the base class callbacks, decoding gzip
 * when the base asks for it and counting the compressed bytes each chunk consumed. Timeout works
 * like the Android one: Timeout + 1000 ms for the connect and again for each read. InternalAbort
 * cancels the transfer, and the aborted flag decides whether the failure reports Aborted rather
 * than TimedOut or Error.
 */
namespace Valvador.Http
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    public class ManagedHttpRequest : HttpRequest
    {
        private const int ReceiveBufferSize = 1024 * 4;

        /// <summary>
        /// One client for the process, so connections are pooled and kept alive; each request
        /// brings its own time limit.
        /// </summary>
        private static readonly HttpClient client = new HttpClient( new SocketsHttpHandler { UseCookies = false } )
        {
            Timeout = System.Threading.Timeout.InfiniteTimeSpan
        };

        public ManagedHttpRequest( string method, string url )
            : base( method, url )
        {
        }

        protected override bool CanCache { get { return false; } }
        protected override bool CanKeepAlive { get { return true; } }

        private volatile bool aborted;
        private CancellationTokenSource cancellation;

        protected override void InternalOpen( byte[] data, string temporaryFile )
        {
            var message = new HttpRequestMessage( new HttpMethod( Method ), Url );
            if( data != null )
                message.Content = new ByteArrayContent( data );

            lock( requestHeaders )
            {
                // Content headers such as Content-Type belong to the body, not to the message.
                foreach( var header in requestHeaders )
                {
                    if( !message.Headers.TryAddWithoutValidation( header.Key, header.Value ) && message.Content != null )
                        message.Content.Headers.TryAddWithoutValidation( header.Key, header.Value );
                }
            }

            aborted = false;
            cancellation = new CancellationTokenSource();
            var token = cancellation;
            Task.Run( () => Worker( message, token ) );
        }

        protected override void InternalAbort()
        {
            if( cancellation != null )
            {
                aborted = true;
                cancellation.Cancel();
            }
        }

        private async Task Worker( HttpRequestMessage message, CancellationTokenSource token )
        {
            try
            {
                if( Timeout > 0 )
                    token.CancelAfter( Timeout + 1000 );

                using( message )
                using( var reply = await client.SendAsync( message, HttpCompletionOption.ResponseHeadersRead, token.Token ) )
                {
                    OnInternelSent();

                    var headers = new System.Collections.Generic.Dictionary<string, string>();
                    foreach( var header in reply.Headers )
                        headers[ header.Key ] = string.Join( ",", header.Value );
                    foreach( var header in reply.Content.Headers )
                        headers[ header.Key ] = string.Join( ",", header.Value );

                    string contentEncoding;
                    bool supportsResume;
                    long? contentLength = reply.Content.Headers.ContentLength;
                    OnInternalHeaderReceived( (int)reply.StatusCode, headers, contentLength.HasValue ? (int)contentLength.Value : -1, out contentEncoding, out supportsResume );

                    using( var wire = new CountingStream( await reply.Content.ReadAsStreamAsync( token.Token ) ) )
                    using( Stream body = contentEncoding == "gzip" ? new GZipStream( wire, CompressionMode.Decompress ) : wire )
                    {
                        var buffer = new byte[ ReceiveBufferSize ];
                        long counted = 0;
                        int numBytes;
                        while( ( numBytes = await body.ReadAsync( buffer, 0, buffer.Length, token.Token ) ) > 0 )
                        {
                            if( Timeout > 0 )
                                token.CancelAfter( Timeout + 1000 );

                            OnInternalReceiveData( buffer, numBytes, (int)( wire.Count - counted ) );
                            counted = wire.Count;
                        }
                    }
                }

                OnInternalFinishLoading( string.Empty );
            }
            catch( Exception error )
            {
                var failState = aborted ? HttpRequestStates.Aborted
                    : token.IsCancellationRequested ? HttpRequestStates.TimedOut : HttpRequestStates.Error;
                OnInternalFailWithError( error, failState, true );
            }
            finally
            {
                // Only the timer is stopped: an InternalAbort racing the end of the transfer must not
                // meet a disposed source.
                token.CancelAfter( System.Threading.Timeout.Infinite );
            }
        }

        /// <summary>
        /// Read-only pass-through that counts the bytes taken from the network.
        /// </summary>
        private class CountingStream : Stream
        {
            private readonly Stream inner;
            public long Count;

            public CountingStream( Stream inner )
            {
                this.inner = inner;
            }

            public override int Read( byte[] buffer, int offset, int count )
            {
                int read = inner.Read( buffer, offset, count );
                Count += read;
                return read;
            }

            public override async ValueTask<int> ReadAsync( Memory<byte> buffer, CancellationToken cancellationToken = default )
            {
                int read = await inner.ReadAsync( buffer, cancellationToken );
                Count += read;
                return read;
            }

            public override Task<int> ReadAsync( byte[] buffer, int offset, int count, CancellationToken cancellationToken )
            {
                return ReadAsync( new Memory<byte>( buffer, offset, count ), cancellationToken ).AsTask();
            }

            protected override void Dispose( bool disposing )
            {
                if( disposing )
                    inner.Dispose();
                base.Dispose( disposing );
            }

            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override void Flush() { }
            public override long Seek( long offset, SeekOrigin origin ) { throw new NotSupportedException(); }
            public override void SetLength( long value ) { throw new NotSupportedException(); }
            public override void Write( byte[] buffer, int offset, int count ) { throw new NotSupportedException(); }
        }
    }
}

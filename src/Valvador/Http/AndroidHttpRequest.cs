/*
 * Runs an HTTP request on a Java thread through HttpURLConnection. InternalOpen sets extra headers
 * and starts the thread; Worker sends the body, reads the status and headers, and streams the
 * response to the base class callbacks; InternalAbort interrupts the thread. Worker and
 * InternalAbort share the thread object and the interrupted flag, and that flag decides whether a
 * failure reports Error or Aborted. Gzip bodies are decoded in Java, and the inflater's byte count
 * tells how much compressed data each chunk consumed.
 */
namespace Valvador.Http
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    public class AndroidHttpRequest : HttpRequest
    {
        /// <summary>
        /// Read buffer size for plain responses; gzip responses use 4096 bytes for the buffered
        /// stream, the decoder and the read buffer.
        /// </summary>
        private const int DefaultReceiveBufferSize = 2048;
        private const int GZipReceiveBufferSize = 1024 * 4;

        public AndroidHttpRequest()
        {
        }

        public AndroidHttpRequest(string method, string url)
            : base(method, url)
        {
        }

        /// <summary>
        /// Both flags come from the static Android helpers, so they follow process-wide settings
        /// rather than per-request ones.
        /// </summary>
        protected override bool CanCache { get { return AndroidHttpResponseCache.Enabled; } }
        protected override bool CanKeepAlive { get { return AndroidHttpKeepAlive.Enabled; } }

        private byte[] requestBody;
        /// <summary>
        /// Volatile because InternalAbort writes it on the caller's thread while Worker reads it on
        /// the Java thread.
        /// </summary>
        private volatile bool interrupted;
        private AndroidJavaObject thread;

        protected override void InternalOpen( byte[] data, string temporaryFile )
        {
            // This is the same lock Worker takes while copying headers, so no edit can land in the
            // middle of the copy.
            lock( requestHeaders )
            {
                // With keep-alive off, "Connection: Close" asks the server to end the connection
                // after the reply.
                if( !AndroidHttpKeepAlive.Enabled )
                    requestHeaders[ "Connection" ] = "Close";

                if( !UseCaches )
                    requestHeaders[ "Cache-Control" ] = "no-cache";
            }

            requestBody = data;
            // Reset here so a reused request does not report a new failure as an abort.
            interrupted = false;

            // The Java thread calls Worker through the runnable; the reference is kept so
            // InternalAbort can reach the thread.
            thread = new AndroidJavaObject( "java.lang.Thread", new AndroidJavaRunnable( Worker ) );
            thread.Call( "start" );
        }

        /// <summary>
        /// Only a live thread is flagged and interrupted, but the wrapper is disposed and cleared
        /// in every case, so a second call does nothing.
        /// </summary>
        protected override void InternalAbort()
        {
            if( thread != null )
            {
                if( thread.Call<bool>( "isAlive" ) )
                {
                    // Set before the interrupt, so the failure Worker catches is already counted
                    // as an abort.
                    interrupted = true;
                    thread.Call( "interrupt" );
                }
                DisposeJavaObject( thread );
                thread = null;
            }
        }

        private void DisposeJavaObject( AndroidJavaObject obj )
        {
            if( obj != null )
            {
                obj.Dispose();
            }
        }

        private void Worker()
        {
            // Every Java handle starts as null, so the finally block releases only what was
            // created before a failure.
            AndroidJavaObject javaUrl = null;
            AndroidJavaObject urlConnection = null;
            AndroidJavaObject inputStream = null;
            AndroidJavaObject inflater = null;

            IntPtr jbuffer = IntPtr.Zero;
            
            try
            {
                javaUrl = new AndroidJavaObject( "java.net.URL", Url );

                urlConnection = javaUrl.Call<AndroidJavaObject>( "openConnection" );
                urlConnection.Call( "setRequestMethod", Method );

                // A Timeout of 0 or less keeps Java's defaults; otherwise 1000 is added, e.g. 5000
                // gives 6000 ms for the connect and for each read.
                if( Timeout > 0 )
                {
                    urlConnection.Call( "setConnectTimeout", Timeout + 1000 );
                    urlConnection.Call( "setReadTimeout", Timeout + 1000 );
                }
                urlConnection.Call( "setDefaultUseCaches", UseCaches );
                
                lock( requestHeaders )
                {
                    foreach( var header in requestHeaders )
                        urlConnection.Call( "setRequestProperty", header.Key, header.Value );
                }
                  

                // A null body sends nothing. Any body, even an empty one, turns on output with a
                // fixed length so Java streams it without buffering; the length must be set before
                // getOutputStream.
                if( requestBody != null )
                {
                    urlConnection.Call( "setDoOutput", true );
                    urlConnection.Call( "setFixedLengthStreamingMode", requestBody.Length );

                    using( var outputStream = urlConnection.Call<AndroidJavaObject>( "getOutputStream" ) )
                        outputStream.Call( "write", requestBody, 0, requestBody.Length );
                }

                // Reports the send as finished before any of the response is read.
                OnInternelSent();

                // HttpURLConnection throws here for error statuses; the error stream then supplies
                // the body, and only when it is also null does the original exception fail the
                // request.
                try
                {
                    inputStream = urlConnection.Call<AndroidJavaObject>( "getInputStream" );
                }
                catch( System.Exception exception )
                {
                    inputStream = urlConnection.Call<AndroidJavaObject>( "getErrorStream" );
                    if( inputStream == null )
                        throw exception;
                }

                var responseHeaders = new Dictionary<string, string>();
                // Header keys are read by index until Java returns null for both key and value; a
                // repeated key keeps a single entry, because the dictionary entry is overwritten.
                for( int i = 0;; ++i )
                {
                    var key = urlConnection.Call<string>( "getHeaderFieldKey", i );
                    if( key == null )
                    {
                        if( urlConnection.Call<string>( "getHeaderField", i ) == null )
                            break;
                        continue;
                    }

                    var value = urlConnection.Call<string>( "getHeaderField", key );
                    responseHeaders[ key ] = value;
                }

                string contentEncoding;
                bool supportsResume;
                // getContentLength is -1 when the length is unknown; the base class hands back the
                // content encoding that picks the decoding below.
                OnInternalHeaderReceived( urlConnection.Call<int>( "getResponseCode" ), responseHeaders, urlConnection.Call<int>( "getContentLength" ), out contentEncoding, out supportsResume );
                

                int receiveBufferSize = DefaultReceiveBufferSize;

                // Only gzip is decoded; any other encoding is passed on as it was received.
                if( inputStream != null && contentEncoding == "gzip" )
                {
                    receiveBufferSize = GZipReceiveBufferSize;

                    using( var bufferedInputStream = new AndroidJavaObject( "java.io.BufferedInputStream", inputStream, receiveBufferSize ) )
                    {
                        // Disposing the raw stream's wrapper keeps the Java stream alive inside
                        // the buffered stream, which the GZIP stream now reads from.
                        DisposeJavaObject( inputStream );
                        inputStream = new AndroidJavaObject( "java.util.zip.GZIPInputStream", bufferedInputStream, receiveBufferSize );

                        // "inf" is the Inflater that GZIPInputStream inherits; its getBytesRead
                        // counts the compressed bytes consumed so far.
                        inflater = inputStream.Get<AndroidJavaObject>( "inf" );
                    }
                }

                if( inputStream != null )
                {
                    long totalBytesRead = 0;
                    // One Java byte array, one method id and one argument array are built once and
                    // reused for every read, which avoids a JNI allocation per chunk.
                    jbuffer = AndroidJNI.NewByteArray( receiveBufferSize );

                    var readMethod = AndroidJNI.GetMethodID( inputStream.GetRawClass(), "read", "([BII)I" );
                    var args = new jvalue[]
                    {
                        new jvalue { l = jbuffer },
                        new jvalue { i = 0 },
                        new jvalue { i = receiveBufferSize }
                    };

                    while( true )
                    {
                        int numBytes = 0;

                        try
                        {
                            // Raw JNI calls do not turn a Java exception into a C# one, so the
                            // finally block checks whether one is pending.
                            numBytes = AndroidJNI.CallIntMethod( inputStream.GetRawObject(), readMethod, args );
                        }
                        finally
                        {
                            // A pending Java exception is cleared, its toString text is thrown as
                            // a C# exception, and both local refs are deleted on the way out.
                            IntPtr exception = AndroidJNI.ExceptionOccurred();
                            if( exception != IntPtr.Zero )
                            {
                                AndroidJNI.ExceptionClear();

                                IntPtr classThrowable = AndroidJNI.FindClass( "java/lang/Throwable" );

                                try
                                {
                                    var toString = AndroidJNI.GetMethodID( classThrowable, "toString", "()Ljava/lang/String;" );
                                    var message = AndroidJNI.CallStringMethod( exception, toString, new jvalue[ 0 ] );

                                    throw new System.Exception( message );
                                }
                                finally
                                {
                                    if( classThrowable != IntPtr.Zero )
                                        AndroidJNI.DeleteLocalRef( classThrowable );
                                    if( exception != IntPtr.Zero )
                                        AndroidJNI.DeleteLocalRef( exception );
                                }
                            }
                        }

                        // read returns -1 at the end of the stream; a result of 0 also ends the
                        // loop.
                        if( numBytes <= 0 )
                            break;

                        if( inflater == null )
                        {
                            // FromByteArray copies the whole array, so only the first numBytes
                            // bytes are valid; for plain data the count on the wire equals
                            // numBytes.
                            OnInternalReceiveData( AndroidJNI.FromByteArray( jbuffer ), numBytes, numBytes );
                        }
                        else
                        {
                            // The third argument is the compressed bytes consumed since the last
                            // chunk, e.g. if getBytesRead moves from 0 to 1500 while 4096 decoded
                            // bytes arrive, the call gets (buffer, 4096, 1500).
                            long bytesRead = inflater.Call<long>( "getBytesRead" );
                            OnInternalReceiveData( AndroidJNI.FromByteArray( jbuffer ), numBytes, (int)(bytesRead - totalBytesRead) );

                            totalBytesRead = bytesRead;
                        }
                    }
                }

                // Reached only after the read loop has hit the end of the stream without an
                // exception.
                OnInternalFinishLoading( string.Empty );
            }
            catch( System.Exception error )
            {
                // The interrupted flag set by InternalAbort turns this into Aborted; any other
                // failure is reported as Error.
                OnInternalFailWithError( error, !interrupted ? HttpRequestStates.Error : HttpRequestStates.Aborted, true );
            }
            finally
            {
                // disconnect runs before the wrappers are disposed, because disposing drops the
                // reference it needs; the JNI byte array is a local ref and has to be deleted by
                // hand.
                if( urlConnection != null )
                    urlConnection.Call( "disconnect" );

                if( jbuffer != IntPtr.Zero )
                    AndroidJNI.DeleteLocalRef( jbuffer );

                DisposeJavaObject( inflater );
                DisposeJavaObject( inputStream );
                DisposeJavaObject( javaUrl );
                DisposeJavaObject( urlConnection );
            }
        }
    }
}

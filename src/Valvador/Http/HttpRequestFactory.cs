/*
 * Makes requests: the managed implementation wherever the Android one cannot run. Each new request
 * gets the global headers, then the headers set for its host (such as the session header for the
 * API server). A body is sent as JSON; GET takes its parameters as a query string instead.
 */
namespace Valvador.Http
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    using Newtonsoft.Json;

    using UnityEngine;

    public static class HttpRequestFactory
    {
        /// <summary>
        /// Copied into each request when Open runs, so changing a value later affects only requests
        /// opened after the change.
        /// </summary>
        private static readonly Dictionary<string, string> globalHeaders = new Dictionary<string, string>();
        /// <summary>
        /// The outer lookup ignores the case of the host; each inner header map uses the default
        /// case-sensitive comparer.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> hostHeaders = new Dictionary<string, Dictionary<string, string>>( StringComparer.OrdinalIgnoreCase );

        public static void SetHeader( string name, string value )
        {
            globalHeaders[ name ] = value;
        }

        public static void SetHeader( string host, string name, string value )
        {
            Dictionary<string, string> headers;
            // The first header set for a host creates its map, and later calls for that host reuse
            // it.
            if( !hostHeaders.TryGetValue( host, out headers ) )
                hostHeaders[ host ] = headers = new Dictionary<string, string>();
            headers[ name ] = value;
        }

        /// <summary>
        /// The request is made but not sent.
        /// </summary>
        public static HttpRequest Open( string method, string url )
        {
            HttpRequest request;
            if( Application.platform == RuntimePlatform.Android )
                request = new AndroidHttpRequest( method, url );
            else
                request = new ManagedHttpRequest( method, url );

            // Global headers are copied first so that host headers, copied next, win on a shared
            // name: global X=a and host X=b leave X=b.
            foreach( var header in globalHeaders )
                request.requestHeaders[ header.Key ] = header.Value;

            Dictionary<string, string> headers;
            // new Uri throws for a relative or malformed url; only the host part is matched, so
            // scheme, port and path play no part.
            if( hostHeaders.TryGetValue( new Uri( url ).Host, out headers ) )
            {
                foreach( var header in headers )
                    request.requestHeaders[ header.Key ] = header.Value;
            }
            return request;
        }

        public static HttpRequest Get( string url, Hashtable query = null )
        {
            if( query != null )
            {
                var builder = new StringBuilder( url );
                // A url that already has a query gets '&', so "items?page=2" with {sort: name}
                // becomes "items?page=2&sort=name".
                char separator = url.Contains( "?" ) ? '&' : '?';
                foreach( DictionaryEntry entry in query )
                {
                    // Both parts are percent-escaped; a null value becomes an empty string, giving
                    // "key=". Hashtable order is unspecified, so parameter order may vary.
                    builder.Append( separator ).Append( Uri.EscapeDataString( entry.Key.ToString() ) )
                        .Append( '=' ).Append( Uri.EscapeDataString( Convert.ToString( entry.Value ) ) );
                    separator = '&';
                }
                url = builder.ToString();
            }
            return Open( "GET", url );
        }

        public static HttpRequest Post( string url, object data = null )
        {
            return OpenWithBody( "POST", url, data );
        }

        public static HttpRequest Put( string url, object data = null )
        {
            return OpenWithBody( "PUT", url, data );
        }

        public static HttpRequest Delete( string url )
        {
            return Open( "DELETE", url );
        }

        private static HttpRequest OpenWithBody( string method, string url, object data )
        {
            var request = Open( method, url );
            if( data != null )
            {
                // Set after Open, so this Content-Type overrides any global or host value; with
                // null data the request gets no body and no Content-Type.
                request.body = Encoding.UTF8.GetBytes( JsonConvert.SerializeObject( data ) );
                request.requestHeaders[ "Content-Type" ] = "application/json; charset=utf-8";
            }
            return request;
        }
    }
}

/*
 * This is the outgoing socket request, serialised with the same mtd, rid and tme keys as incoming
 * messages. Its parameters go under prm as a Hashtable, which is either given directly or built
 * from a flat argument list.
 */
using Valvador.Http;
using Newtonsoft.Json;

public class WebSocketRequest
{
    [JsonProperty( "mtd" )] public string method;
    [JsonProperty( "rid" )] public long id;
    [JsonProperty( "tme" )] public long time;
    [JsonProperty( "prm" )] public System.Collections.Hashtable param;

    public WebSocketRequest( string method, long id, long time, System.Collections.Hashtable param ) {
        this.method = method;
        this.id = id;
        this.time = time;
        this.param = param;
    }

    public WebSocketRequest( string method, long id, long time, params object[] param ) {
        this.method = method;
        this.id = id;
        this.time = time;
        this.param = new KeyValueList( param ).ToHashtable();
    }
}

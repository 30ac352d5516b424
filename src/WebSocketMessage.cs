/*
 * These are the JSON shapes for socket traffic: an incoming message with method, request id, time,
 * code and text, plus generic wrappers that read a payload from the prm or rst key.
 */
using Newtonsoft.Json;

public class WebSocketMessage
{
    [JsonProperty( "mtd" )] public string method;
    [JsonProperty( "rid" )] public long id;
    [JsonProperty( "tme" )] public long time;
    [JsonProperty( "cod" )] public int code;
    [JsonProperty( "msg" )] public string msg;

    [JsonIgnore] public string json = string.Empty;

	public WebSocketMessage() { }

    /// <summary>
    /// Any non-empty method makes the message a notification, and a null or empty method does not.
    /// </summary>
    public bool IsNotification { get { return !string.IsNullOrEmpty( method ); } }
}

public class WebSocketParam<T>
{
    [JsonProperty( "prm" )] public T param;
}

public class WebSocketResult<T>
{
    [JsonProperty( "rst" )] public T result;
}

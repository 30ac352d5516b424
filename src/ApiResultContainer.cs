using Newtonsoft.Json;

public class ApiResultContainer
{
    [JsonProperty("cod")]
    public int code;
    public string msg;
    /// <summary>
    /// ErrorAction.NONE: 별다른 처리를 할 필요 없음.
    /// ErrorAction.CLOSE_APP_AFTER_MESSAGEBOX: 메시지 박스를 출력한 다음 앱 종료.
    /// ErrorAction.CLOSE_APP_IMMEDIATELY: 메시지 박스를 출력하지 않고 바로 앱 종료.
    /// </summary>
    [JsonProperty("eac")]
    public ErrorAction errorAction;
}

public class ApiResultContainer<T> : ApiResultContainer
{
    [JsonProperty("rst")]
    public T results;
}

/// <summary>
/// Ranking entry read from JSON under short keys; rank has no attribute and maps under its own
/// field name.
/// </summary>
public class Honor
{
    [Newtonsoft.Json.JsonProperty("num")] public int honorNum;
    [Newtonsoft.Json.JsonProperty("sou")] public int userNum;
    [Newtonsoft.Json.JsonProperty("nic")] public string nickname;
    [Newtonsoft.Json.JsonProperty("sop")] public int rankPoint;
    public int rank;

    public Honor() 
    { 
    }
}

/*
 * One lobby notice or promotion banner under short JSON keys: its images (file names under the
 * CDN's Promotion/{language}/Small and /Big folders), and up to two buttons (buttonValue is how
 * many) with their text, position and link. id is renumbered by the client after loading.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class Notice
    {
        [JsonProperty("nid")] public int id;
        [JsonProperty("ntp")] public NoticeType type;
        [JsonProperty("lcl")] public string locale;
        [JsonProperty("ssi")] public string smallSizeImage;
        [JsonProperty("bsi")] public string bigSizeImage;
        [JsonProperty("btv")] public int buttonValue;
        [JsonProperty("fbt")] public string firstButtonInText;
        [JsonProperty("sbt")] public string secondButtonInText;
        [JsonProperty("pxf")] public float posXButtonFirst;
        [JsonProperty("pyf")] public float posYButtonFirst;
        [JsonProperty("pxs")] public float posXButtonSecond;
        [JsonProperty("pys")] public float posYButtonSecond;
        [JsonProperty("lbf")] public string linkInformationButtonFirst;
        [JsonProperty("lbs")] public string linkInformationButtonSecond;
    }
}

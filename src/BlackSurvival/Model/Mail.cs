/*
 * One mail in the player's mailbox under short JSON keys, with its optional attachment.
 */
using System;
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class Mail
    {
        [JsonProperty("mnm")] public long mailNum;
        [JsonProperty("mtp")] public MailType type;
        [JsonProperty("mst")] public MailStatus status;
        [JsonProperty("ttl")] public string title;
        [JsonProperty("stl")] public string subTitle;
        [JsonProperty("cnt")] public string content;
        /// <summary>The help article a patch notice links to.</summary>
        [JsonProperty("pbi")] public string publishId;
        [JsonProperty("cdt")]
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime createDtm;
        [JsonProperty("edt")]
        [JsonConverter(typeof(MicrosecondEpochConverter))]
        public DateTime expireDtm;
        [JsonProperty("att")] public MailAttachment attachment;

        /// <summary>
        /// Sorts a notice mail by its link: one with a help article is a patch notice, one without
        /// another notice. Reward mails keep their type.
        /// </summary>
        public void SetMailNoticeType()
        {
            if (type != MailType.PATCH_NOTICE && type != MailType.ETC_NOTICE) return;
            type = string.IsNullOrEmpty(publishId) ? MailType.ETC_NOTICE : MailType.PATCH_NOTICE;
        }
    }
}

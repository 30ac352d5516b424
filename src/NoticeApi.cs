/*
 * Builds the request for notices of one type in one language, with the language enum written by
 * name through the "F" format.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;

public static class NoticeApi
{
    /// <summary>
    /// 공지 조회
    /// JSON : NoticeResult
    /// </summary>
    public static HttpRequest notice(NoticeType noticeType, SupportLanguage supportLanguage)
    {
        var url = ApiConstants.Url("/notices/{0}/locale/{1}", noticeType, supportLanguage.ToString("F"));

        return HttpRequestFactory.Get(url);
    }

    public class NoticeResult
    {
        public List<Notice> notices;
    }
}

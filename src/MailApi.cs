/*
 * Builds the HTTP requests for the player's mailbox, each keyed by the mail number in the URL
 * path: listing, deleting, marking read and taking an attachment. The nested classes give the JSON
 * reply shape for each request. The delete and read replies carry no fields.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;

public static class MailApi
{
    /// <summary>
    /// 우편 목록
    /// JSON : MailsResult
    /// </summary>
    public static HttpRequest mails()
    {
        var url = ApiConstants.Url("/mails");
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// 우편 삭제
    /// JSON : DeleteResult
    /// </summary>
    public static HttpRequest delete(long mailNum)
    {
        var url = ApiConstants.Url("/mails/{0}", mailNum);
        return HttpRequestFactory.Delete(url);
    }

    /// <summary>
    /// 우편 읽기
    /// JSON : ReadResult
    /// </summary>
    public static HttpRequest read(long mailNum)
    {
        // Marking read and taking the attachment both send a PUT to the same mail and differ only
        // in the last path segment.
        var url = ApiConstants.Url("/mails/{0}/read", mailNum);
        return HttpRequestFactory.Put(url);
    }

    /// <summary>
    /// 우편 수령
    /// JSON : RecvAttachmentResult
    /// </summary>
    public static HttpRequest recvAttachment(long mailNum)
    {
        var url = ApiConstants.Url("/mails/{0}/received", mailNum);
        return HttpRequestFactory.Put(url);
    }

    public class MailsResult
    {
        public List<Mail> mails;
    }

    public class DeleteResult
    {

    }

    public class ReadResult
    {

    }

    public class RecvAttachmentResult
    {
        public MailAttachment attachment;
    }
}

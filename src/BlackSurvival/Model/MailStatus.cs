/*
 * Gives the read state of a mail, unread or read, with NONE as zero.
 */
namespace BlackSurvival.Model
{
       
    public enum MailStatus
    {
        NONE = 0,
        UNREAD = 1,
        READ = 2,
    }
}

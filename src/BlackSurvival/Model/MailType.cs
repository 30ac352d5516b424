/*
 * Names the kind of mail: a reward, a patch notice or another notice.
 */
namespace BlackSurvival.Model
{
        
    public enum MailType
    {
        NONE = 0,
        REWARD = 1,
        PATCH_NOTICE = 2,
        ETC_NOTICE = 3,
    }
}

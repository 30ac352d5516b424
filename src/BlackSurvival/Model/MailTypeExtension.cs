/*
 * Turns a mail type into the category label and the confirm-button text shown for a mail.
 */
namespace BlackSurvival.Model
{
    public static class MailTypeExtension
    {
        public static string GetMailTypeLabel(this MailType mailType)
        {
            switch (mailType)
            {
                // 보상
                case MailType.REWARD: return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Mail, "Reward");

                // 시스템 메세지
                case MailType.PATCH_NOTICE:
                // Both notice types share the GM label; other mail types get an empty label.
                case MailType.ETC_NOTICE: return LocalizationControl.GetTextData(eTextPath_01.Lobby_LUI, eTextPath_02.Mail, "GM");
            }

            return string.Empty;
        }

        public static string GetMailTypeButtonLabel(this MailType mailType)
        {
            switch (mailType)
            {
                // Only patch notices get the details button text; every other type gets the plain
                // confirm text.
                case MailType.PATCH_NOTICE: return LocalizationDB.Dynamic("상세보기");
            }

            return LocalizationDB.Dynamic("확인");
        }
    }
}

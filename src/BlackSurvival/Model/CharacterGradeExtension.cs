/*
 * Returns a localized warning when a character grade is too high for normal matches in a low
 * league, and an empty string otherwise.
 */
namespace BlackSurvival.Model
{
    public static class CharacterGradeExtension
    {
        public static string IsSublatedToUpgrade(this CharacterGrade grade, League league)
        {
            if (league.IsHerbivoreLeague() == false) return string.Empty;

            var text = "현재 등급의 일반 대전에서는 \\n{0}성 이하의 캐릭터만\\n사용하실 수 있습니다.\\n그래도 진행하시겠습니까?";
            
            // Bands by league value: below 6 warns from grade value 2, below 11 from 3, below 21
            // from 4, each time putting that same number in the text; values 21 to 25 never warn.
            if ((int) league < 6)
            {
                if ((int) grade >= 2)
                {
                    return LocalizationDB.StringFormat(text, 2);
                }
            }
            else if ((int) league < 11)
            {
                if ((int) grade >= 3)
                {
                    return LocalizationDB.StringFormat(text, 3);
                }
            }
            else if ((int) league < 21)
            {
                if ((int) grade >= 4)
                {
                    return LocalizationDB.StringFormat(text, 4);
                }
            }

            return string.Empty;
        }
    }
}

/*
 * Builds a log line: the specialty's number picks a localized format string, which gets nickname
 * as {0} and damage as {1}.
 */
namespace BlackSurvival.Model
{
    public class SpecialtyEffects
    {
        public Specialty   specialty;
        public string      nickname;
        public int         damage;

        public string GetActionLog ()
        {
            return string.Format( LocalizationDB.Dynamic( string.Format( "외부스킬발동_{0}", (int)specialty ) ), nickname, damage );
        }
    }

}

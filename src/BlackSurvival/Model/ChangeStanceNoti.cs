/*
 * Carries the single stance a character has changed to.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class ChangeStanceNoti
    {
        public CharacterStance stance;
    }
}

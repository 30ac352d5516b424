/*
 * Pairs a character's updated ability with the matching stat update in one message.
 */
using Newtonsoft.Json;

namespace BlackSurvival.Model
{
    public class CharacterAbilityUpdated
    {
        public CharacterAbility characterAbility;
        public CharacterStatUpdate characterStatUpdate;
    }
}

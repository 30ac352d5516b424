/*
 * Carries a single Character object and nothing else.
 */
namespace BlackSurvival.Model
{
    public class ChangeCharacter
    {
        public Character    character;
    }
}

/*
 * Holds one list of Character objects, joinCharacters.
 */
namespace BlackSurvival.Model
{
    using System.Collections.Generic;

    public class JoinRankUsers
    {
        public List<Character>      joinCharacters;
    }
}

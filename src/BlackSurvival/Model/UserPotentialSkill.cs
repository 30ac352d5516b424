/*
 * A plain record of a potential skill: its id, remaining time and free-item flag.
 */
namespace BlackSurvival.Model
{
    public class UserPotentialSkill
    {
        public int  skillId;
        public long remainTime;
        public bool freeItem;
    }
}

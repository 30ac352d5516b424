/*
 * Tells whether an attack type counts as combat: only Normal and SkillAttack do, and every other
 * type returns false.
 */
namespace BlackSurvival.Model
{
    public static class FightAttackTypeExtension
    {
        public static bool IsBattle(this FightAttackType type)
        {
            switch (type)
            {
                case FightAttackType.Normal:
                case FightAttackType.SkillAttack:
                    return true;
            }
            return false;
        }
    }
}

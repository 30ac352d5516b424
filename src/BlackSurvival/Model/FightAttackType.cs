/*
 * Names the source of a fight attack: a normal hit, a skill attack, a skill or a trap.
 */
namespace BlackSurvival.Model
{
    
    public enum FightAttackType
    {
        None = 0,
        Normal = 1,
        SkillAttack = 2,
        Skill = 3,
        Trap = 4,
    }
    
}

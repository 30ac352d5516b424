/*
 * Encodes an encounter outcome. Values 2 to 5 start with being damaged and values 6 to 9 start
 * with avoiding, and each is paired with the enemy's counterattack outcome.
 */
namespace BlackSurvival.Model
{
    
    public enum EncounterResultType
    {
        NONE = 0,
        DEAD = 1,
        DAMAGED_AND_COUNTERATTACK_FAILED = 2,
        DAMAGED_AND_ENEMY_AVOID = 3,
        DAMAGED_AND_ENEMY_DAMAGED = 4,
        DAMAGED_AND_ENEMY_DEAD = 5,
        AVOID_AND_COUNTERATTACK_FAILED = 6,
        AVOID_AND_ENEMY_AVOID = 7,
        AVOID_AND_ENEMY_DAMAGED = 8,
        AVOID_AND_ENEMY_DEAD = 9,
        FIND = 10,
    }
    
}

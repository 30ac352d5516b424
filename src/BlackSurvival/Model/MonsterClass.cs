/*
 * Lists monster families with the A and B variants merged. As a result, BAT is 2 here but 3 in
 * Monster.
 */
namespace BlackSurvival.Model
{
    
    public enum MonsterClass
    {
        NONE = 0,
        CROW = 1,
        BAT = 2,
        HUNTING_DOG = 3,
        GORILLA = 4,
        BEAR = 5,
        WICKELINE = 6,
        MAGE = 7,
    }
    
}

/*
 * Lists individual monster kinds. Crows and hunting dogs each have A and B variants with their own
 * values.
 */
namespace BlackSurvival.Model
{
    
    public enum Monster
    {
        NONE = 0,
        CROW_A = 1,
        CROW_B = 2,
        BAT = 3,
        HUNTING_DOG_A = 4,
        HUNTING_DOG_B = 5,
        GORILLA = 6,
        BEAR = 7,
        WICKELINE = 8,
        MAGE = 9,
    }
    
}

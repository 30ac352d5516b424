/*
 * Names the league a player is in (herbivorous or carnivorous), with NONE as zero.
 */
namespace BlackSurvival.Model
{
    
    public enum LeagueType
    {
        NONE = 0,
        HERBIVOROUS = 1,
        CARNIVOROUS = 2,
    }
    
}

/*
 * Gives the outcome of a skill: success, failure or ended.
 */
namespace BlackSurvival.Model
{
        
    public enum SkillResultType
    {
        None = 0,
        Success = 1,
        Failed = 2,
        Ended = 3,
    }
}

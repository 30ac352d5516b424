/*
 * Gives the status of a field area (Normal, Ban or PreBan), with None as zero.
 */
namespace BlackSurvival.Model
{
    
    public enum FieldStatus
    {
        None = 0,
        Normal = 1,
        Ban = 2,
        PreBan = 3,
    }
    
}

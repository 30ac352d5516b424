/// <summary>
/// Skill activation kinds; None is 0 and the default, and Potential is 4.
/// </summary>
public enum SkillActivateType
{
    None,
    Passive,
    Field,
    Combat,
    Potential
}

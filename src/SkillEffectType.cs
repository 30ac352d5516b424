/// <summary>
/// Skill effect states; None is 0, so an unset value is neither activated nor deactivated.
/// </summary>
public enum SkillEffectType
{
    None,
    Activated,
    DeActivated
}

/// <summary>
/// Abstract base for skills: it fixes the skill kind and two battle-log trigger sequences at
/// construction and leaves id, name, descriptions and icon lookup to subclasses.
/// </summary>
public abstract class SkillDataBase
{
    public enum Type
    {
        None,
        Character,
        Item,
    }

    public readonly Type type;
    public readonly BlackSurvival.Model.BattleActionLogSequence logTrigger;
    public readonly BlackSurvival.Model.BattleActionLogSequence logTriggerSpecial;

    /// <summary>
    /// Without arguments, type stays None, the enum's first value, and both triggers keep their
    /// default values.
    /// </summary>
    public SkillDataBase() { }

    public SkillDataBase(Type type, BlackSurvival.Model.BattleActionLogSequence logTrigger, BlackSurvival.Model.BattleActionLogSequence logTriggerSpecial)
    {
        this.type = type;
        this.logTrigger = logTrigger;
        this.logTriggerSpecial = logTriggerSpecial;
    }

    public abstract string GetSkillId();
    public abstract string GetName();
    public abstract string GetDesc();
    public abstract string GetDescCondition();
    public abstract string GetIconSprite();
}

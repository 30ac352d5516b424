/*
 * Describes a character specialty skill tagged as a Character skill: name and description come
 * from CharacterSpecialtyData attached via SetCharacterSpecialtyData, while the cooldown key and
 * icon name derive from the numeric id.
 */
using BlackSurvival.Model;

public class SpecialtyData : SkillDataBase
{
    public readonly int id;
    public readonly string name;
    public readonly bool isNeededEnemyUpdate;
    public readonly Specialty specialty;

    public readonly SkillActivateType activateType;
    public readonly SkillEffectType skillEffectType;

    public SpecialtyData(int id, string name, Specialty specialty, SkillActivateType activateType, SkillEffectType skillEffectType, BattleActionLogSequence logTrigger, BattleActionLogSequence logTriggerSpecial) : base(Type.Character, logTrigger, logTriggerSpecial)
    {
        this.id = id;
        this.name = name;
        this.specialty = specialty;
        this.activateType = activateType;
        this.skillEffectType = skillEffectType;
    }

    /// <summary>
    /// Only name is set; id stays 0, giving icon Ingame_Abil_Icon_Char_000.
    /// </summary>
    public SpecialtyData()
    {
        this.name = "Stab";
    }

    private CharacterSpecialtyData characterSpecialty;
    public CharacterSpecialtyData GetCharacterSpecialty()
    {
        // Returns null, after logging the specialty, until SetCharacterSpecialtyData has supplied
        // the data.
        if(this.characterSpecialty == null)
        {
            ArchLogger.Error("[SpecialtyData.GetCharacterSpecialty] Failed to find data: {0}", specialty);
            return null;
        }

        return this.characterSpecialty;
    }

    public void SetCharacterSpecialtyData(CharacterSpecialtyData data)
    {
        this.characterSpecialty = data;
    }

    /// <summary>
    /// Uses the specialty enum's number, not id: a value of 7 gives "7".
    /// </summary>
    public override string GetSkillId() => ((int)this.specialty).ToString();
    public override string GetName() => this.GetCharacterSpecialty().GetName();
    public override string GetDesc() => this.GetCharacterSpecialty().GetDesc();
    public override string GetDescCondition() => LocalizationDB.IgnoreDynamic($"Character/Skill_Cooldown/{this.id}");
    /// <summary>
    /// The 000 format pads the id to three digits: id 5 gives Ingame_Abil_Icon_Char_005.
    /// </summary>
    public override string GetIconSprite() => string.Format("Ingame_Abil_Icon_Char_{0:000}", this.id);
}

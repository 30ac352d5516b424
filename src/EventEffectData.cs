/// <summary>
/// Holds one queued effect: its type, a character number, a nickname, damage and a skill code. Its
/// getters turn damage and skill into display text, using an empty string when either is absent.
/// </summary>
public class EventEffectData
{
	private const int NONE = 0;

	private EventEffectType eventEffectType;

	private int eventCharSkinType;

	private string nickname;

	private int damage;

	private int skillCode;

	/// <summary>
	/// This short form leaves the nickname null.
	/// </summary>
	public EventEffectData(EventEffectType _Type, int _Char)
	{
		this.eventEffectType = _Type;
		this.eventCharSkinType = _Char;
		this.damage = 0;
		this.skillCode = 0;
	}

	public EventEffectData(EventEffectType _Type, int _Char, string nickname, int damage, int skillCode)
	{
		this.eventEffectType = _Type;
		this.eventCharSkinType = _Char;
		this.nickname = nickname;
		this.damage = damage;
		this.skillCode = skillCode;
	}

	public EventEffectType GetEventType()
	{
		return this.eventEffectType;
	}

	public string GetNickName()
	{
		return this.nickname;
	}

	public int GetCharNum()
	{
		return this.eventCharSkinType;
	}

	public string GetSkillName()
	{
		// A skill code of 0 means no skill, so nothing is shown.
		if (this.skillCode == 0)
		{
			return string.Empty;
		}
		return GameDB.specialty.GetName((BlackSurvival.Model.Specialty)this.skillCode);
	}

	public string GetDamage()
	{
		if (this.damage <= 0)
		{
			return string.Empty;
		}
		// Positive damage is wrapped in bold markup, so 35 becomes "[b]35[/b]".
		return string.Format("[b]{0}[/b]", this.damage);
	}
}

/*
 * Describes one item ability with a Type fixed to Item. Its id, localized name, description,
 * cooldown text and icon name all come from the integer value of its ItemSpecialty; for a value of
 * 12, the id is item_12 and the icon is ItemSkillIcon_12. The stored name is not read by these
 * getters.
 */
using BlackSurvival.Model;
using UnityEngine;

public class ItemSkillData : SkillDataBase
{
	public readonly string name;

	public readonly ItemSpecialty itemSpecialty;

	/// <summary>
	/// Triggers left out default to None and are forwarded unchanged to the base class.
	/// </summary>
	public ItemSkillData(string name, ItemSpecialty itemSpecialty, BattleActionLogSequence logTrigger = BattleActionLogSequence.None, BattleActionLogSequence logTriggerSpecial = BattleActionLogSequence.None)
		: base(Type.Item, logTrigger, logTriggerSpecial)
	{
		this.name = name;
		this.itemSpecialty = itemSpecialty;
	}

	public override string GetSkillId()
	{
		return $"item_{(int)itemSpecialty}";
	}

	public override string GetName()
	{
		return LocalizationDB.ItemSpecialtyName((int)itemSpecialty);
	}

	public override string GetDesc()
	{
		return LocalizationDB.ItemSpecialtyDesc((int)itemSpecialty);
	}

	public override string GetDescCondition()
	{
		return LocalizationDB.IgnoreDynamic($"Concept/Status_Cooldown/{(int)itemSpecialty}");
	}

	public override string GetIconSprite()
	{
		return $"ItemSkillIcon_{(int)itemSpecialty}";
	}

	public string GetDescAdd()
	{
		return LocalizationDB.ItemSpecialtyDescAdd((int)itemSpecialty);
	}

	public Texture2D GetIconTexture()
	{
		return null;
	}
}

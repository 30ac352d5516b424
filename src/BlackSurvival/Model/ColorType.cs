/*
 * Gives text colour roles with no explicit values, so Normal is 0 and Noun is 5. Reordering
 * members changes them.
 */
namespace BlackSurvival.Model 
{
	
	public enum ColorType
	{
		Normal,
		UserNickname,
		CharacterSkillName,
		ItemSkillName,
		MonsterName,
		Noun
	}
}

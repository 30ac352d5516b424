/*
 * Keeps an ordered list of item abilities in a singleton. Init fills the list and Find looks
 * entries up by ItemSpecialty. Each entry gets a display name, its specialty and up to two
 * battle-log triggers that default to None. Some names go through LocalizationDB.Dynamic and
 * others are passed as literal text. Find searches a list that only Init fills, so a lookup made
 * before Init runs returns null.
 */
using System.Collections.Generic;
using BlackSurvival.Model;

public class ItemSkillDB : Singleton<ItemSkillDB>
{
	/// <summary>
	/// Insertion order matters: Find returns the first entry whose specialty matches, so an earlier
	/// entry shadows any later one with the same specialty.
	/// </summary>
	private List<ItemSkillData> itemSkills;

	/// <summary>
	/// Creates an empty list so that Add never sees null; until Init runs, every Find call searches
	/// nothing and returns null.
	/// </summary>
	public ItemSkillDB()
	{
		itemSkills = new List<ItemSkillData>();
	}

	private void Add(ItemSkillData itemSkill)
	{
		itemSkills.Add(itemSkill);
	}

	/// <summary>
	/// Each call appends the full set again and never clears the list; after a second call the list
	/// holds two copies, and Find still returns the first.
	/// </summary>
	public void Init()
	{
		// Positional arguments are name, specialty, logTrigger, then logTriggerSpecial; here only
		// logTrigger is set, to Defence, and logTriggerSpecial stays None.
		Add(new ItemSkillData(LocalizationDB.Dynamic("달의보호"), ItemSpecialty.LUNAR_PROTECTION, BattleActionLogSequence.Defence));
		Add(new ItemSkillData(LocalizationDB.Dynamic("퀸즈하트"), ItemSpecialty.QUEENS_HEART));
		Add(new ItemSkillData("괴력", ItemSpecialty.OGRE_POWER));
		Add(new ItemSkillData("점혈", ItemSpecialty.JEOMHYEOL, BattleActionLogSequence.Attack));
		Add(new ItemSkillData(LocalizationDB.Dynamic("바람걷기"), ItemSpecialty.WIND_WALK));
		Add(new ItemSkillData(LocalizationDB.Dynamic("소음기"), ItemSpecialty.SILENCE));
		Add(new ItemSkillData(LocalizationDB.Dynamic("암호코드"), ItemSpecialty.PASSCODE));
		Add(new ItemSkillData("각성", ItemSpecialty.STIMULATION));
		Add(new ItemSkillData(LocalizationDB.Dynamic("파괴면역"), ItemSpecialty.NEVER_BROKEN));
		Add(new ItemSkillData("방폭", ItemSpecialty.PREVENTION_OF_EXPLOSION));
		Add(new ItemSkillData("발견", ItemSpecialty.FIND));
		Add(new ItemSkillData(LocalizationDB.Dynamic("보조체력"), ItemSpecialty.SUB_HP));
		// Same display name as SUB_HP but a separate specialty, so both entries stay reachable
		// because Find compares the specialty, not the name.
		Add(new ItemSkillData(LocalizationDB.Dynamic("보조체력"), ItemSpecialty.SUB_HP_TOP));
		Add(new ItemSkillData(LocalizationDB.Dynamic("시선강탈"), ItemSpecialty.NIMBLE));
		Add(new ItemSkillData(LocalizationDB.Dynamic("치명적시선강탈"), ItemSpecialty.RAPIDSHIFT));
		// Sets both triggers: Defence as logTrigger and CounterDefence as logTriggerSpecial.
		Add(new ItemSkillData(LocalizationDB.Dynamic("유연성"), ItemSpecialty.FLEXIBILITY, BattleActionLogSequence.Defence, BattleActionLogSequence.CounterDefence));
		Add(new ItemSkillData(LocalizationDB.Dynamic("외공-삼류"), ItemSpecialty.HARDENING));
		Add(new ItemSkillData("석양", ItemSpecialty.SUNSET));
		// None is passed as logTrigger so that Instead lands in the logTriggerSpecial position,
		// leaving this entry with only a special trigger.
		Add(new ItemSkillData("흡혈", ItemSpecialty.BLOOD_SUCKING, BattleActionLogSequence.None, BattleActionLogSequence.Instead));
		Add(new ItemSkillData(LocalizationDB.Dynamic("전리품"), ItemSpecialty.RECHARGE_THROW, BattleActionLogSequence.None, BattleActionLogSequence.EncounterDefence));
		Add(new ItemSkillData(LocalizationDB.Dynamic("공방일체"), ItemSpecialty.UNION_ATK_DFN));
		Add(new ItemSkillData("번뇌", ItemSpecialty.HEART_SUTRA, BattleActionLogSequence.Attack, BattleActionLogSequence.Instead));
		Add(new ItemSkillData("별빛", ItemSpecialty.STAR_LIGHT, BattleActionLogSequence.Attack));
		Add(new ItemSkillData("해킹", ItemSpecialty.HACK));
		Add(new ItemSkillData(LocalizationDB.Dynamic("칼날손상"), ItemSpecialty.CHIPPER, BattleActionLogSequence.None, BattleActionLogSequence.EncounterDefence));
		Add(new ItemSkillData("회수", ItemSpecialty.RETURN_THROW, BattleActionLogSequence.None, BattleActionLogSequence.EncounterDefence));
		Add(new ItemSkillData("화상", ItemSpecialty.BURN, BattleActionLogSequence.Attack));
		Add(new ItemSkillData("연막", ItemSpecialty.SMOKE, BattleActionLogSequence.Attack));
		Add(new ItemSkillData("GPS", ItemSpecialty.INTERGRATED_GPS));
		Add(new ItemSkillData(LocalizationDB.Dynamic("하트비트"), ItemSpecialty.HEARTBEAT));
		Add(new ItemSkillData(LocalizationDB.Dynamic("레이더"), ItemSpecialty.RADAR));
		Add(new ItemSkillData("탄막", ItemSpecialty.BULLET_PROOF, BattleActionLogSequence.Defence));
		Add(new ItemSkillData("질풍노도", ItemSpecialty.STORM_AND_GALE));
		Add(new ItemSkillData("광학미채", ItemSpecialty.OPTICAL_CAMOUFLAGE));
		Add(new ItemSkillData("발도술", ItemSpecialty.BATTOJUTSU, BattleActionLogSequence.Attack));
		Add(new ItemSkillData("쿤달라", ItemSpecialty.KUNDALLA));
		Add(new ItemSkillData("진리는나의빛", ItemSpecialty.VERITAS_LUX_MEA, BattleActionLogSequence.Defence));
		Add(new ItemSkillData("슈뢰딩거의상자", ItemSpecialty.SCHRODINGERS_BOX));
		Add(new ItemSkillData("해적깃발", ItemSpecialty.PIRATE_FLAG));
		Add(new ItemSkillData("진신사리", ItemSpecialty.BUDDHA_SARIRA));
		Add(new ItemSkillData("저격스코프", ItemSpecialty.SNIPING_SCOPE));
		Add(new ItemSkillData("운명의주사위", ItemSpecialty.DICE_OF_DESTINY));
		Add(new ItemSkillData("삼매진화", ItemSpecialty.TRUE_SAMADHI_FIRE));
		Add(new ItemSkillData("문스톤", ItemSpecialty.MOON_STONE));
		Add(new ItemSkillData("만년빙", ItemSpecialty.GLACIAL_ICE));
		Add(new ItemSkillData("깃발", ItemSpecialty.FLAG));
		Add(new ItemSkillData("골고다의십자가", ItemSpecialty.CROSS_OF_GOLGOTHA));
		Add(new ItemSkillData("거울구슬", ItemSpecialty.MIRROR_MARBLE));
		Add(new ItemSkillData("천사의날개", ItemSpecialty.ANGELWING));
		Add(new ItemSkillData("우치와", ItemSpecialty.UCHIWA, BattleActionLogSequence.Defence));
		Add(new ItemSkillData("달빛팬던트", ItemSpecialty.MOONLIGHT_PENDANT));
		Add(new ItemSkillData("화살통", ItemSpecialty.QUIVER));
		Add(new ItemSkillData("탄창", ItemSpecialty.MAGAZINE));
		Add(new ItemSkillData("인형", ItemSpecialty.DOLL, BattleActionLogSequence.Defence));
		Add(new ItemSkillData("생명의가루", ItemSpecialty.POWDER_OF_LIFE));
		Add(new ItemSkillData("이도류", ItemSpecialty.DUAL_WIELD));
		Add(new ItemSkillData("광학무기", ItemSpecialty.OPTICAL_WEAPON));
		Add(new ItemSkillData("폭발", ItemSpecialty.BOOM));
		Add(new ItemSkillData("마탄", ItemSpecialty.DEVILS_SHOT));
		Add(new ItemSkillData("유도", ItemSpecialty.HOMING));
		Add(new ItemSkillData("외계인의손길", ItemSpecialty.TOUCH_OF_ALIEN));
		Add(new ItemSkillData("위엄", ItemSpecialty.MAJESTIC, BattleActionLogSequence.Defence));
		Add(new ItemSkillData("방폭(다리)", ItemSpecialty.EXPLOSION_PROOF_LEG));
	}

	/// <summary>
	/// Compares every entry's itemSpecialty against the argument in list order and returns null
	/// when none matches.
	/// </summary>
	public ItemSkillData Find(ItemSpecialty itemSpecialty)
	{
		return itemSkills.Find((ItemSkillData data) => data.itemSpecialty == itemSpecialty);
	}
}

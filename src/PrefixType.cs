/// <summary>
/// Prefix codes with explicit values; no member has 2, so ATTACKTED_CHAR is 1 and ATTACKED_LIGHT is
/// 3.
/// </summary>
public enum PrefixType
{
	NONE = 0,
    ATTACKTED_CHAR = 1,
	ATTACKED_LIGHT = 3,
	ATTACKED_SPARK = 4,
	BROKEN_LIGHT = 5,
	BROKEN_SWORD = 6,
	GUN_FIRE_BULLET = 7,
    GUN_FIRE_FLASH = 8,
    GUN = 9,
    MURDER_BLOOD = 10,
    NOISY = 11,
    SPEAKER_LIGHT = 12,
    SPEAKER = 13,
    SIREN = 14,
    SKULL  = 15,
    WOUND_LINE = 16
}

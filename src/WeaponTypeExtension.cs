/*
 * Weapon kinds' names, icons and attack sounds, and the mastery filter order of the character
 * list (the order of MasteryType).
 */
using BlackSurvival.Model;

public static class WeaponTypeExtension
{
    public static string GetName(this WeaponType type)
    {
        switch (type)
        {
            // BLADE_STAB shares BLADE's label; each Korean literal is the key handed to
            // LocalizationDB.Dynamic.
            case WeaponType.BLADE:
            case WeaponType.BLADE_STAB: return LocalizationDB.Dynamic("검");
            case WeaponType.BOW: return LocalizationDB.Dynamic("활");
            case WeaponType.BLUNT: return LocalizationDB.Dynamic("둔기");
            case WeaponType.GUN: return LocalizationDB.Dynamic("총");
            case WeaponType.STAB: return LocalizationDB.Dynamic("찌르기");
            case WeaponType.PUNCH: return LocalizationDB.Dynamic("주먹");
            case WeaponType.THROW: return LocalizationDB.Dynamic("투척");
            case WeaponType.RANDOM: return LocalizationDB.Dynamic("랜덤");
            // NONE and any value not listed give an empty string.
            default: return string.Empty;
        }
    }

    public static string GetIconName(this WeaponType type)
    {
        // Built from the enum name, so GUN gives "Common_Icon_Mastery_GUN", and BLADE_STAB gets
        // its own icon name even though GetName and GetSoundFXType treat it as BLADE.
        return type == WeaponType.NONE ? string.Empty : "Common_Icon_Mastery_" + type;
    }

    public static SoundFXType GetSoundFXType(this WeaponType type)
    {
        switch (type)
        {
            case WeaponType.BLADE:
            case WeaponType.BLADE_STAB: return SoundFXType.WEAPON_BLADE;
            case WeaponType.BOW: return SoundFXType.WEAPON_BOW;
            case WeaponType.BLUNT: return SoundFXType.WEAPON_BLUNT;
            case WeaponType.GUN: return SoundFXType.WEAPON_GUN;
            case WeaponType.STAB: return SoundFXType.WEAPON_PIERCE;
            // Having no weapon plays the punch sound; RANDOM and other unlisted types fall through
            // to SoundFXType.NONE.
            case WeaponType.NONE:
            case WeaponType.PUNCH: return SoundFXType.WEAPON_PUNCH;
            case WeaponType.THROW: return SoundFXType.WEAPON_THROW;
            default: return SoundFXType.NONE;
        }
    }

    /// <summary>
    /// The weapon of the mastery filter button at this position; 0, the button for all, and
    /// unknown positions give NONE.
    /// </summary>
    public static WeaponType GetSortingMastery(this int order)
    {
        // Any int can be cast, so the mapping rests on MasteryType's numeric values matching the
        // button positions; values with no case reach the default.
        switch ((MasteryType)order)
        {
            case MasteryType.Mastery_GUN: return WeaponType.GUN;
            case MasteryType.Mastery_BLADE: return WeaponType.BLADE;
            case MasteryType.Mastery_THROW: return WeaponType.THROW;
            case MasteryType.Mastery_PUNCH: return WeaponType.PUNCH;
            case MasteryType.Mastery_BOW: return WeaponType.BOW;
            case MasteryType.Mastery_BLUNT: return WeaponType.BLUNT;
            case MasteryType.Mastery_STAB: return WeaponType.STAB;
            case MasteryType.Mastery_RANDOM: return WeaponType.RANDOM;
            default: return WeaponType.NONE;
        }
    }
}

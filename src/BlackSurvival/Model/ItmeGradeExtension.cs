/*
 * Gives item grades a localized name and a scale factor that also depends on weapon type. Higher
 * grades yield larger factors, and BLUNT sits below every other type at each grade.
 */
using BlackSurvival.Model;
using Newtonsoft.Json;
using UnityEngine;

namespace BlackSurvival.Model
{
    public static class ItmeGradeExtension
    {
        /// <summary>
        /// Only the five listed grades have a name; any other value returns an empty string.
        /// </summary>
        public static string GetName(this ItemGrade grade)
        {
            switch (grade)
            {
                case ItemGrade.COMMON:
                    return LocalizationDB.Dynamic("일반");
                case ItemGrade.UNCOMMON:
                    return LocalizationDB.Dynamic("고급");
                case ItemGrade.RARE:
                    return LocalizationDB.Dynamic("희귀");
                case ItemGrade.EPIC:
                    return LocalizationDB.Dynamic("영웅");
                case ItemGrade.LEGEND:
                    return LocalizationDB.Dynamic("전설");
            }
            return string.Empty;
        }

        /// <summary>
        /// Looks up a factor by grade, then by weapon type. PUNCH has its own value only up to
        /// RARE; from EPIC on it shares the non-BLUNT value. For example, an EPIC PUNCH gives 1, an
        /// EPIC BLUNT 0.9 and a LEGEND non-BLUNT 1.1.
        /// </summary>
        public static float GetScale(this ItemGrade grade, WeaponType type) // scale factor
        {
            switch (grade)
            {
                // At COMMON and UNCOMMON, PUNCH is scaled highest, BLUNT lowest, and every other
                // type sits between.
                case ItemGrade.COMMON:
                    {
                        if (type == WeaponType.PUNCH)
                        {
                            return 0.8f;
                        }
                        else if (type == WeaponType.BLUNT)
                        {
                            return 0.6f;
                        }
                        else
                        {
                            return 0.7f;
                        }
                    }
                case ItemGrade.UNCOMMON:
                    {
                        if (type == WeaponType.PUNCH)
                        {
                            return 0.85f;
                        }
                        else if (type == WeaponType.BLUNT)
                        {
                            return 0.7f;
                        }
                        else
                        {
                            return 0.8f;
                        }
                    }
                // At RARE, PUNCH and the other non-BLUNT types share 0.9.
                case ItemGrade.RARE:
                    {
                        if (type == WeaponType.PUNCH)
                        {
                            return 0.9f;
                        }
                        else if (type == WeaponType.BLUNT)
                        {
                            return 0.8f;
                        }
                        else
                        {
                            return 0.9f;
                        }
                    }
                // From EPIC upward, BLUNT stays 0.1 below every other type, PUNCH included.
                case ItemGrade.EPIC:
                    {
                        if (type == WeaponType.BLUNT)
                        {
                            return 0.9f;
                        }
                        else
                        {
                            return 1f;
                        }
                    }
                case ItemGrade.LEGEND:
                    {
                        if (type == WeaponType.BLUNT)
                        {
                            return 1f;
                        }
                        else
                        {
                            return 1.1f;
                        }
                    }
            }
            // Grades outside the switch are not scaled and return 1.
            return 1f;
        }
    }

}

/*
 * Indexes into BloodEffect's backgrounds (Back: BLOOD_BG, BLOOD_VESSEL, BLOOD_BG_COUNT of them)
 * and the count of its blood spots (Blood, indexed 0 to 6).
 */
public enum BloodType
{
    BLOOD_BG = 0,
    BLOOD_VESSEL = 1,
    BLOOD_BG_COUNT = 2,
    BLOOD_COUNT = 7,
}

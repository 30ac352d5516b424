/*
 * String constants shared across the game: one app identifier, given under two names, and
 * achievement IDs at three levels for each of sixteen titles.
 */
namespace BrinoVan
{
    /// <summary>
    /// Every member is const, so each use reads a fixed compile-time string and the class needs no
    /// setup.
    /// </summary>
    public static class BlackSurvival
    {
        /// <summary>
        /// BUNDLE_ID and package_name hold the same string, so code may read either one and both
        /// must change together.
        /// </summary>
        public const string BUNDLE_ID = "com.brinovan.bs";
        public const string package_name = "com.brinovan.bs";
        /// <summary>
        /// Each name is achievement__, a title, __lv_ and a level from 1 to 3; its value is
        /// ACHIEVEMENT_ID_, the title in capitals, _LV and the same level, so
        /// achievement__Knight__lv_2 holds ACHIEVEMENT_ID_KNIGHT_LV2.
        /// </summary>
        public const string achievement__Knight__lv_1 = "ACHIEVEMENT_ID_KNIGHT_LV1";
        public const string achievement__Knight__lv_2 = "ACHIEVEMENT_ID_KNIGHT_LV2";
        /// <summary>
        /// Levels stop at 3, the same top number as TitleLevel.GOLD.
        /// </summary>
        public const string achievement__Knight__lv_3 = "ACHIEVEMENT_ID_KNIGHT_LV3";
        public const string achievement__Lancer__lv_1 = "ACHIEVEMENT_ID_LANCER_LV1";
        public const string achievement__Lancer__lv_2 = "ACHIEVEMENT_ID_LANCER_LV2";
        public const string achievement__Lancer__lv_3 = "ACHIEVEMENT_ID_LANCER_LV3";
        public const string achievement__Boxer__lv_1 = "ACHIEVEMENT_ID_BOXER_LV1";
        public const string achievement__Boxer__lv_2 = "ACHIEVEMENT_ID_BOXER_LV2";
        public const string achievement__Boxer__lv_3 = "ACHIEVEMENT_ID_BOXER_LV3";
        public const string achievement__Paladin__lv_1 = "ACHIEVEMENT_ID_PALADIN_LV1";
        public const string achievement__Paladin__lv_2 = "ACHIEVEMENT_ID_PALADIN_LV2";
        public const string achievement__Paladin__lv_3 = "ACHIEVEMENT_ID_PALADIN_LV3";
        public const string achievement__Cowboy__lv_1 = "ACHIEVEMENT_ID_COWBOY_LV1";
        public const string achievement__Cowboy__lv_2 = "ACHIEVEMENT_ID_COWBOY_LV2";
        public const string achievement__Cowboy__lv_3 = "ACHIEVEMENT_ID_COWBOY_LV3";
        public const string achievement__Bowman__lv_1 = "ACHIEVEMENT_ID_BOWMAN_LV1";
        public const string achievement__Bowman__lv_2 = "ACHIEVEMENT_ID_BOWMAN_LV2";
        public const string achievement__Bowman__lv_3 = "ACHIEVEMENT_ID_BOWMAN_LV3";
        /// <summary>
        /// Lobber closes the group whose names match TitleType KNIGHT to LOBBER, codes 9 to 15.
        /// </summary>
        public const string achievement__Lobber__lv_1 = "ACHIEVEMENT_ID_LOBBER_LV1";
        public const string achievement__Lobber__lv_2 = "ACHIEVEMENT_ID_LOBBER_LV2";
        public const string achievement__Lobber__lv_3 = "ACHIEVEMENT_ID_LOBBER_LV3";
        /// <summary>
        /// The next eight titles match TitleType HACKING_MASTER to SHURIKEN_OF_HANZO, codes 1 to 8,
        /// even though they are listed after the 9 to 15 group.
        /// </summary>
        public const string achievement__HackingMaster__lv_1 = "ACHIEVEMENT_ID_HACKINGMASTER_LV1";
        public const string achievement__HackingMaster__lv_2 = "ACHIEVEMENT_ID_HACKINGMASTER_LV2";
        public const string achievement__HackingMaster__lv_3 = "ACHIEVEMENT_ID_HACKINGMASTER_LV3";
        public const string achievement__SwordMaster__lv_1 = "ACHIEVEMENT_ID_SWORDMASTER_LV1";
        public const string achievement__SwordMaster__lv_2 = "ACHIEVEMENT_ID_SWORDMASTER_LV2";
        public const string achievement__SwordMaster__lv_3 = "ACHIEVEMENT_ID_SWORDMASTER_LV3";
        public const string achievement__SpearOfNezha__lv_1 = "ACHIEVEMENT_ID_SPEAROFNEZHA_LV1";
        public const string achievement__SpearOfNezha__lv_2 = "ACHIEVEMENT_ID_SPEAROFNEZHA_LV2";
        public const string achievement__SpearOfNezha__lv_3 = "ACHIEVEMENT_ID_SPEAROFNEZHA_LV3";
        public const string achievement__FistOfHercules__lv_1 = "ACHIEVEMENT_ID_FISTOFHERCULES_LV1";
        public const string achievement__FistOfHercules__lv_2 = "ACHIEVEMENT_ID_FISTOFHERCULES_LV2";
        public const string achievement__FistOfHercules__lv_3 = "ACHIEVEMENT_ID_FISTOFHERCULES_LV3";
        public const string achievement__ClubOfDagda__lv_1 = "ACHIEVEMENT_ID_CLUBOFDAGDA_LV1";
        public const string achievement__ClubOfDagda__lv_2 = "ACHIEVEMENT_ID_CLUBOFDAGDA_LV2";
        public const string achievement__ClubOfDagda__lv_3 = "ACHIEVEMENT_ID_CLUBOFDAGDA_LV3";
        /// <summary>
        /// Each ID keeps the title's letters unchanged and only capitalized, so
        /// FreeBulletOfForestKeeper becomes FREEBULLETOFFORESTKEEPER.
        /// </summary>
        public const string achievement__FreeBulletOfForestKeeper__lv_1 = "ACHIEVEMENT_ID_FREEBULLETOFFORESTKEEPER_LV1";
        public const string achievement__FreeBulletOfForestKeeper__lv_2 = "ACHIEVEMENT_ID_FREEBULLETOFFORESTKEEPER_LV2";
        public const string achievement__FreeBulletOfForestKeeper__lv_3 = "ACHIEVEMENT_ID_FREEBULLETOFFORESTKEEPER_LV3";
        public const string achievement__BowOfRama__lv_1 = "ACHIEVEMENT_ID_BOWOFRAMA_LV1";
        public const string achievement__BowOfRama__lv_2 = "ACHIEVEMENT_ID_BOWOFRAMA_LV2";
        public const string achievement__BowOfRama__lv_3 = "ACHIEVEMENT_ID_BOWOFRAMA_LV3";
        public const string achievement__ShurikenOfHanzo__lv_1 = "ACHIEVEMENT_ID_SHURIKENOFHANZO_LV1";
        public const string achievement__ShurikenOfHanzo__lv_2 = "ACHIEVEMENT_ID_SHURIKENOFHANZO_LV2";
        public const string achievement__ShurikenOfHanzo__lv_3 = "ACHIEVEMENT_ID_SHURIKENOFHANZO_LV3";
        /// <summary>
        /// Winner matches TitleType WINNER at 16 and is the last title listed, giving 16 titles
        /// times 3 levels, or 48 IDs in all.
        /// </summary>
        public const string achievement__Winner__lv_1 = "ACHIEVEMENT_ID_WINNER_LV1";
        public const string achievement__Winner__lv_2 = "ACHIEVEMENT_ID_WINNER_LV2";
        public const string achievement__Winner__lv_3 = "ACHIEVEMENT_ID_WINNER_LV3";
    }
}

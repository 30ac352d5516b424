/*
 * Battle model enums: the actions a player sends, what a search can turn up, casting kinds, asset
 * bundle groups, and two sequences for action and battle log steps.
 */
namespace BlackSurvival.Model
{
    /// <summary>
    /// NONE is 0, so an unset value is neither tutorial nor practice.
    /// </summary>
    public enum ActType
    {
        NONE,
        TUTORIAL,
        PRACTICE
    }
    /// <summary>
    /// 행동로그 순서
    /// </summary>
    public enum ActionLogSequence
    {
        None,
        Trap,
        Move_Field,
        Attitude,
        Encounter,
        Discover,
        Thirsty,
        Sound,
        Dead
    }

    public enum AssetBundleName
    {
        NONE,
        SOUND,
        FIELD,
        CHARACTER,
        EFFECT,
        ITEMICON,
        MONSTER,
        MINIMAP
    }


    public enum AttackType
    {
        NONE,
        BLADE,
        STAB,
        SPECIALTY
    }

    /// <summary>
    /// Values count up from None at 0 in declaration order, so reflection is 12 and UseItem is 16.
    /// </summary>
    public enum BattleActionLogSequence
    {
        None,

        Attack,

        NormalAttack,

        Curse,

        Instead,

        Projectile,

        SubNormalAttack,

        SubAddedAttack,

        CaseByCase,

        EncounterDefence,

        Debuff,

        Defence,

        reflection,

        CounterAttack,

        CounterDefence,

        Update,
        UseItem
    }

    /// <summary>
    /// Values count from NONE at 0, and the two attack actions close the list as 21 and 22, so
    /// appending keeps earlier values while inserting shifts them.
    /// </summary>
    public enum BattleActionType
    {
        NONE,
        SEARCH,
        SHIFT_FIELD,
        FIRST_AID,
        HACKING,

        TAKE_ENEMY_ITEM,
        ABANDON_DEAD_ENEMY,
        TAKE_MONSTER_ITEM,
        ABANDON_DEAD_MONSTER,
        TAKE_FIELD_ITEM,
        ABANDON_FIELD_ITEM,
        USE_INVENTORY_ITEM,
        DISCARD_INVENTORY_ITEM,
        MIX_INVENTORY_ITEM,
        USE_RADAR,

        REST_FOR_CURE,
        REST_FOR_HEALTH,
        REST_FOR_STAMINA,
        SUSPEND_REST,
        BEGIN_REST,

        CHANGE_STANCE,

        //ENEMY 대상
        ATTACK_FIELD_CHARACTER,
        ATTACK_MONSTER
    }

    /// <summary>
    /// There is no NONE member, so default(BattleEventType) is PING.
    /// </summary>
    public enum BattleEventType
    {
        PING,
        ATTACK,
        SEARCH,
        CHAT
    }

    /// <summary>
    /// Results count up from NONE at 0, so ENCOUNTER_ENEMY is 3 and SUPPLY_ITEM is 10.
    /// </summary>
    public enum BattleSearchResultType
    {
        NONE,
        BURNOUT,
        TRAP,
        ENCOUNTER_ENEMY,
        ENCOUNTER_MONSTER,
        FIND_DEAD_ENEMY,
        FIND_DEAD_MONSTER,
        FIND_FIELD_ITEM,
        EXP_ACQUISITION,
        FIND_CLUE,
        SUPPLY_ITEM
    }

    /// <summary>
    /// Casting kinds count from NONE at 0 to USE_ITEM_SKILL at 9.
    /// </summary>
    public enum CastingType
    {
        NONE,
        DURATION_POTENTIAL,
        BANDAGE,
        HP_CURE,
        ST_CURE,
        BULLET_LOAD,
        ARROW_LOAD,
        USE_ITEM,
        TRAP,
        USE_ITEM_SKILL,
        TREASUREBOX_BASIC
    }





}

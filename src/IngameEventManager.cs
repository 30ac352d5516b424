/*
 * Relays in-game state changes from the code that detects them to any number of listeners. Each
 * public method takes the new data and, if its matching delegate has at least one subscriber,
 * invokes it with the same arguments. Listeners therefore run synchronously on the caller's
 * thread, before the method returns. Members declared with `event` accept only += and -= from
 * outside. The plain public delegate fields can also be overwritten with = or invoked directly,
 * which drops or bypasses other subscribers. Several methods also write a trace log line, and no
 * state is kept beyond the subscriber lists.
 */
using System.Collections.Generic;
using BlackSurvival.Model;

public class IngameEventManager
{
    /// <summary>
    /// Battle start and end share this signature, so one handler method can subscribe to both
    /// OnStartBattle and OnEndBattle and tell them apart only by which event it was attached to.
    /// </summary>
    public delegate void BattleEventHandler(BattleMode battleMode, BattleUserInfo enemyInfo);

    public delegate void BattleUpdateEventHandler();

    public delegate void UseItemHandler(ItemData itemData);

    public delegate void UpdateCharacterExpHandler(float exp);

    public delegate void UpdateCharacterLevelHandler(int level);

    public delegate void UpdateCharacterOffenceAndDeffenceHandler(float offence, float defence);

    public delegate void EquipmentsUpdatedHandler(Equipments equipments);

    /// <summary>
    /// Shared by health and stamina: delta, current and max are passed through unchanged from
    /// UpdateCharacterHealth or UpdateCharacterStamina, so a single method subscribed to both
    /// cannot tell which vital changed.
    /// </summary>
    public delegate void UpdateCharacterVitalHandler(float delta, float current, float max);

    public delegate void UpdateInventoryHandler(Inventory inventory);

    public delegate void UpdateHealthStatusHandler(HealthStatus healthStatus);

    public delegate void UpdateBattleAbilityHandler(float offence, float defence);

    public delegate void UpdateCharacterStanceHandler(CharacterStance characterStance);

    public delegate void EnemyUpdatedHandler();

    /// <summary>
    /// Both lists are passed as the same List instances the caller holds, so any handler that
    /// modifies them changes the caller's data and what later handlers see.
    /// </summary>
    public delegate void UpdateRestrictedFieldHandler(List<int> restricted, List<int> reserved);

    public delegate void FieldUpdateHandler();
    
    /// <summary>
    /// The default of 0 applies only where this delegate is invoked without a duration;
    /// UpdateFieldBySkill always passes its own duration, which also defaults to 0.
    /// </summary>
    public delegate void FieldUpdateBySkillHandler(MinimapSkillType type, float duration = 0);

    public delegate void StartSkillDurationHandler(CharacterSpecialtyData data, int stack, float duration);
    
    public delegate void StartSkillCooltimeHandler(CharacterSpecialtyData data, float cooltime);
    
    public delegate void UpdateSkillStatusHandler(CharacterSpecialtyData data, CharacterSkillContext.Status status);
    
    public delegate void ChangeSkillButtonHandler(CharacterSpecialtyData data, string name, string icon);

    public delegate void UpdateSkillStackHandler(CharacterSpecialtyData data, int stack, int maxStack);
    
    public delegate void ItemSkillHandler(ItemSkillContext itemSkillContext);

    public delegate void StatusEffectHandler(StatusEffect statusEffectStatus);
    /// <summary>
    /// Deactivation carries only the StatusEffectType, not the StatusEffect object, so listeners
    /// must match the ending effect by type.
    /// </summary>
    public delegate void StatusEffectTypeHandler(StatusEffectType statusEffectStatus);

    public delegate void FieldStatusHandler(FieldStatusNoti fieldStatusNoti);

    public event BattleEventHandler OnStartBattle;
    public event BattleEventHandler OnEndBattle;
    /// <summary>
    /// Plain delegate field, not an event: an outside assignment such as `OnUpdateBattle = handler`
    /// replaces every earlier subscriber, and outside code may invoke it directly.
    /// </summary>
    public BattleUpdateEventHandler OnUpdateBattle;
    public UseItemHandler OnUseItem;
    public UpdateCharacterExpHandler OnUpdateCharacterExp;
    public UpdateCharacterLevelHandler OnUpdateCharacterLevel;
    public UpdateCharacterOffenceAndDeffenceHandler OnUpdateCharacterOffenceAndDeffence;
    public EquipmentsUpdatedHandler OnEquipmentsUpdated;
    public UpdateCharacterVitalHandler OnUpdateCharacterHealth;
    public UpdateCharacterVitalHandler OnUpdateCharacterStamina;
    public UpdateInventoryHandler OnUpdateInventory;
    public event UpdateHealthStatusHandler OnUpdateHealthStatus;
    public UpdateBattleAbilityHandler OnUpdateBattleAbility;
    public UpdateCharacterStanceHandler OnUpdateCharacterStance;
    public event EnemyUpdatedHandler OnEnemyUpdated;
    public event UpdateRestrictedFieldHandler OnUpdateRestrictedField;
    public event FieldUpdateHandler OnFieldUpdate;
    public event FieldUpdateBySkillHandler OnFieldUpdateBySkill;
    public event StartSkillDurationHandler OnStartSkillDuration;
    public event StartSkillCooltimeHandler OnStartSkillCooltime;
    public UpdateSkillStatusHandler OnUpdateSkillStatus;
    public ChangeSkillButtonHandler OnChangeSkillButton;
    public event UpdateSkillStackHandler OnUpdateSkillStack;
    public event ItemSkillHandler OnItemSkillActivated;
    public event ItemSkillHandler OnItemSkillUpdated;
    public event ItemSkillHandler OnItemSkillDeactivated;
    public event StatusEffectHandler OnStatusEffectActivated;
    public event StatusEffectHandler OnStatusEffectUpdated;
    public event StatusEffectTypeHandler OnStatusEffectDeactivated;
    public event FieldStatusHandler OnFieldStatusActivated;
    public event FieldStatusHandler OnFieldStatusDeactivated;
    
    public delegate void WoundEvent(WoundType woundType);

    public delegate void FamiliarityEvent(WeaponType familiarity, int value);

    public delegate void DayAndNightHandler(bool isNight);

    public event WoundEvent OnAddWound;
    public event WoundEvent OnRemoveWound;

    public event FamiliarityEvent OnUpdateTopFamiliarity;
    /// <summary>
    /// Unlike OnUpdateTopFamiliarity, this is a plain field, so assigning it with = from outside
    /// removes other equip-familiarity listeners.
    /// </summary>
    public FamiliarityEvent OnUpdateEquipFamiliarity;

    public event DayAndNightHandler OnDayAndNightUpdated;
    
    /// <summary>
    /// The null check covers the case of no subscribers, since invoking a null delegate throws
    /// NullReferenceException. Subscribers run in the order they were added, and an exception from
    /// one stops the rest and propagates to the caller.
    /// </summary>
    public void StartBattle(BattleMode battleMode, BattleUserInfo enemyInfo)
    {
        if(null != OnStartBattle)
            OnStartBattle(battleMode, enemyInfo);
    }

    public void EndBattle(BattleMode battleMode, BattleUserInfo enemyInfo)
    {
        if(null != OnEndBattle)
            OnEndBattle(battleMode, enemyInfo);
    }

    public void UpdateBattle()
    {
        // The trace is written before the subscriber check, so it appears even when nothing
        // listens.
        ArchLogger.LogTrace("IngameEventManager", "OnUpdateBattle");

        if(null != OnUpdateBattle)
            OnUpdateBattle();
    }

    public void UseItem(ItemData itemData)
    {
        if(null != OnUseItem)
            OnUseItem(itemData);
    }

    public void UpdateCharacterExp(float exp)
    {
        if(null != OnUpdateCharacterExp)
            OnUpdateCharacterExp(exp);
    }

    public void UpdateCharacterLevel(int level)
    {
        if(null != OnUpdateCharacterLevel)
            OnUpdateCharacterLevel(level);
    }

    public void UpdateCharacterOffenceAndDeffence(float offence, float defence)
    {
        if(null != OnUpdateCharacterOffenceAndDeffence)
            OnUpdateCharacterOffenceAndDeffence(offence, defence);
    }

    public void EquipmentsUpdated(Equipments equipments)
    {
        if(null != OnEquipmentsUpdated)
            OnEquipmentsUpdated(equipments);
    }

    public void UpdateCharacterHealth(float delta, float current, float max)
    {
        if(null != OnUpdateCharacterHealth)
            OnUpdateCharacterHealth(delta, current, max);
    }

    public void UpdateCharacterStamina(float delta, float current, float max)
    {
        if(null != OnUpdateCharacterStamina)
            OnUpdateCharacterStamina(delta, current, max);
    }

    public void UpdateInventory(Inventory inventory)
    {
        if(null != OnUpdateInventory)
            OnUpdateInventory(inventory);
    }

    public void UpdateHealthStatus(HealthStatus healthStatus)
    {
        // healthStatus.ToString() runs for the log before the subscriber check, so the argument is
        // used even when no listener exists.
        ArchLogger.LogTrace("IngameEventManager", "UpdateHealthStatus", healthStatus.ToString());

        if(null != OnUpdateHealthStatus)
            OnUpdateHealthStatus(healthStatus);
    }

    public void UpdateBattleAbility(float offence, float defence)
    {
        ArchLogger.LogTrace("IngameEventManager", "UpdateBattleAbility", "{0}/{1}", offence, defence);

        if(null != OnUpdateBattleAbility)
            OnUpdateBattleAbility(offence, defence);
    }

    public void UpdateCharacterStance(CharacterStance characterStance)
    {
        ArchLogger.LogTrace("IngameEventManager", "UpdateCharacterStance", characterStance.ToString());

        if(null != OnUpdateCharacterStance)
            OnUpdateCharacterStance(characterStance);
    }

    public void EnemyUpdated()
    {
        ArchLogger.LogTrace("IngameEventManager", "OnEnemyUpdated");

        if(null != OnEnemyUpdated)
            OnEnemyUpdated();
    }

    public void UpdateRestrictedField(List<int> restricted, List<int> reserved)
    {
        ArchLogger.LogTrace("IngameEventManager", "UpdateRestrictedField");

        if(null != OnUpdateRestrictedField)
            OnUpdateRestrictedField(restricted, reserved);
    }

    public void UpdateField()
    {
        ArchLogger.LogTrace("IngameEventManager", "OnFieldUpdate");

        if(null != OnFieldUpdate)
            OnFieldUpdate();
    }
    
    /// <summary>
    /// Only the skill type is logged; the duration, 0 when the caller omits it, is forwarded to
    /// listeners untouched.
    /// </summary>
    public void UpdateFieldBySkill(MinimapSkillType type, float duration = 0)
    {
        ArchLogger.LogTrace("IngameEventManager", "UpdateFieldBySkill", type.ToString());

        if(null != OnFieldUpdateBySkill)
            OnFieldUpdateBySkill(type, duration);
    }

    public void StartSkillDuration(CharacterSpecialtyData data, int stack, float duration)
    {
        if(null != OnStartSkillDuration)
            OnStartSkillDuration(data, stack, duration);
    }
    
    public void StartSkillCooltime(CharacterSpecialtyData data, float cooltime)
    {
        if(null != OnStartSkillCooltime)
            OnStartSkillCooltime(data, cooltime);
    }

    public void UpdateSkillStatus(CharacterSpecialtyData data, CharacterSkillContext.Status status)
    {
        // The log line calls data.GetName() before the subscriber check, so data must support
        // GetName even when nothing is listening.
        ArchLogger.LogTrace("IngameEventManager", "UpdateSkillStatus", "{0}: {1}", data.GetName(), status);

        if(null != OnUpdateSkillStatus)
            OnUpdateSkillStatus(data, status);
    }

    public void ChangeSkillButton(CharacterSpecialtyData data, string name, string icon)
    {
        ArchLogger.LogTrace("IngameEventManager", "ChangeSkillButton: {0}", name);
        
        if(null != OnChangeSkillButton)
            OnChangeSkillButton(data, name, icon);
    }

    /// <summary>
    /// No trace here; stack and maxStack are forwarded as given, with no check that stack stays
    /// within maxStack.
    /// </summary>
    public void UpdateSkillStack(CharacterSpecialtyData data, int stack, int maxStack)
    {
        if(null != OnUpdateSkillStack)
            OnUpdateSkillStack(data, stack, maxStack);
    }
    
    public void ItemSkillActivated(ItemSkillContext itemSkillContext)
    {
        if(null != OnItemSkillActivated)
            OnItemSkillActivated(itemSkillContext);
    }

    public void ItemSkillUpdated(ItemSkillContext itemSkillContext)
    {
        if(null != OnItemSkillUpdated)
            OnItemSkillUpdated(itemSkillContext);
    }

    public void ItemSkillDeactivated(ItemSkillContext itemSkillContext)
    {
        if(null != OnItemSkillDeactivated)
            OnItemSkillDeactivated(itemSkillContext);
    }

    /// <summary>
    /// Unlike most methods here, the status-effect methods log only inside the subscriber check. So
    /// nothing is traced when no listener exists, and statusEffectType is read only then.
    /// </summary>
    public void StatusEffectActivated(StatusEffect statusEffectStatus)
    {
        if (null != OnStatusEffectActivated)
        {
            ArchLogger.LogTrace("IngameEventManager", "StatusEffectActivated", statusEffectStatus.statusEffectType.ToString());

            OnStatusEffectActivated(statusEffectStatus);
        }
    }

    public void StatusEffectUpdated(StatusEffect statusEffectStatus)
    {
        if (null != OnStatusEffectUpdated)
        {
            ArchLogger.LogTrace("IngameEventManager", "StatusEffectUpdated", statusEffectStatus.statusEffectType.ToString());
            
            OnStatusEffectUpdated(statusEffectStatus);
        }
    }

    /// <summary>
    /// Receives the type alone, matching StatusEffectTypeHandler, so no StatusEffect instance is
    /// available to listeners at deactivation.
    /// </summary>
    public void StatusEffectDeactivated(StatusEffectType statusEffectStatus)
    {
        if (null != OnStatusEffectDeactivated)
        {
            ArchLogger.LogTrace("IngameEventManager", "StatusEffectDeactivated", statusEffectStatus.ToString());
            
            OnStatusEffectDeactivated(statusEffectStatus);
        }
    }

    public void FieldStatusActivated(FieldStatusNoti fieldStatusNoti)
    {
        if(null != OnFieldStatusActivated)
            OnFieldStatusActivated(fieldStatusNoti);
    }

    public void FieldStatusDeactivated(FieldStatusNoti fieldStatusNoti)
    {
        if(null != OnFieldStatusDeactivated)
            OnFieldStatusDeactivated(fieldStatusNoti);
    }

    /// <summary>
    /// Adding and removing a wound log the wound type first, whether or not any listener is
    /// attached.
    /// </summary>
    public void AddWound(WoundType woundType)
    {
        ArchLogger.LogTrace("IngameEventManager", "AddWound", woundType.ToString());

        if (null != OnAddWound)
            OnAddWound(woundType);
    }

    public void RemoveWound(WoundType woundType)
    {
        ArchLogger.LogTrace("IngameEventManager", "RemoveWound", woundType.ToString());

        if (null != OnRemoveWound)
            OnRemoveWound(woundType);
    }

    /// <summary>
    /// Only the weapon type is logged; the familiarity value goes to listeners but not into the
    /// trace.
    /// </summary>
    public void UpdateTopFamiliarity(WeaponType familiarity, int value)
    {
        ArchLogger.LogTrace("IngameEventManager", "OnUpdateTopFamiliarity", familiarity.ToString());

        if (null != OnUpdateTopFamiliarity)
            OnUpdateTopFamiliarity(familiarity, value);
    }

    public void UpdateEquipFamiliarity(WeaponType weaponType, int value)
    {
        ArchLogger.LogTrace("IngameEventManager", "OnUpdateEquipFamiliarity", weaponType.ToString());

        if (null != OnUpdateEquipFamiliarity)
            OnUpdateEquipFamiliarity(weaponType, value);
    }

    /// <summary>
    /// Listeners receive true for night and false for day; the flag is logged before the subscriber
    /// check.
    /// </summary>
    public void DayAndNightUpdated(bool isNight)
    {
        ArchLogger.LogTrace("IngameEventManager", "OnDayAndNightUpdated", "{0}", isNight);
            
        if (null != OnDayAndNightUpdated)
            OnDayAndNightUpdated(isNight);
    }
}

/*
 * Holds the local player's in-game state (character snapshot, ability values, inventory,
 * equipment, wounds, status effects and skill contexts) and reports each change to the
 * IngameEventManager. The data constructor shares its objects with the MyInfoData character, and
 * Init then builds skill contexts from GameDB. Later snapshots arrive through Update and
 * UpdateFieldCharacter, which compare them with the held state and pass each part through the
 * matching setter. Setters write the new value first and notify the event manager afterwards.
 * ScenarioPlayerContext starts from empty objects and edits inventory and equipment locally, with
 * a six-entry inventory limit.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;
using UnityEngine;

public class PlayerContext
{
    public IngameEventManager eventManager;
    public FieldCharacter fieldCharacter;
    public CharacterAbility ability;
    public Inventory inventory;
    public Equipments equipments;
    
    /// <summary>
    /// Changed through AddWound and RemoveWound, which skip duplicates and absent entries, so each
    /// wound type appears here at most once when only those two methods change it.
    /// </summary>
    public List<WoundType> woundTypes;
    public List<int> offenceStatus;
    public List<int> defenceStatus;
    
    /// <summary>
    /// Cached so UpdateFieldCharacter can notify the event manager only when the top weapon type
    /// actually changes.
    /// </summary>
    public WeaponType topFamiliarityType;
    
    //캐릭터 본인에게 부여된 상태
    public List<StatusEffect> statusEffects;
    
    //현재 필드
    public int currentFieldType;
    
    public List<CharacterSkillContext> characterSkillContextList;
    public List<ItemSkillContext> itemSkillContextList;

    /// <summary>
    /// Copied from lastFightUserNickName on every non-null snapshot update.
    /// </summary>
    public string lastAttackTarget;

    public bool observer;
    
    /// <summary>
    /// Both constructors start this empty rather than copying the character's list;
    /// UpdateMemoryFieldItem later replaces the whole reference.
    /// </summary>
    public List<FieldItem> memoryFieldItem;

    /// <summary>
    /// The three new sub-objects are attached to fieldCharacter, so the context fields and the
    /// character point at the same instances. eventManager stays null here for the subclass to set.
    /// </summary>
    protected PlayerContext() 
    {
        //빈 player를 만드는 디폴트 컨트럭터. 값을 넣어줘야 함.
        fieldCharacter = new FieldCharacter();
        ability = new CharacterAbility();
        inventory = new Inventory();
        equipments = new Equipments();

        fieldCharacter.characterAbility = ability;
        fieldCharacter.inventory = inventory;
        fieldCharacter.equipments = equipments;
        
        memoryFieldItem = new List<FieldItem>();
        woundTypes = new List<WoundType>();
        offenceStatus = new List<int>();
        defenceStatus = new List<int>();
        statusEffects = new List<StatusEffect>();
    }
    
    /// <summary>
    /// Shares references with myInfoData.fieldCharacter. When the character has no inventory or
    /// equipments, new empty ones are used, but they are not written back into fieldCharacter.
    /// statusEffects may therefore be null, which GetActivatedStatus allows for.
    /// </summary>
    public PlayerContext(IngameEventManager eventManager, MyInfoData myInfoData)
    {
        this.eventManager = eventManager;
        this.fieldCharacter = myInfoData.fieldCharacter;

        this.ability = fieldCharacter.characterAbility;
        this.inventory = fieldCharacter.inventory ?? new Inventory();
        this.equipments = fieldCharacter.equipments ?? new Equipments();

        currentFieldType = myInfoData.fieldType;
        memoryFieldItem = new List<FieldItem>();
        
        woundTypes = fieldCharacter.woundTypes ?? new List<WoundType>();
        topFamiliarityType = fieldCharacter.GetTopFamiliarityType();
        // Offence and defence lists are snapshots, recomputed on every non-null update.
        offenceStatus = fieldCharacter.GetAllOffenceStatus();
        defenceStatus = fieldCharacter.GetAllDefenceStatus();
        statusEffects = myInfoData.statusEffects;
        
        observer = myInfoData.isObserverMode;
    }

    public int SkinType =>  fieldCharacter.activeCharacterSkinType;
    /// <summary>
    /// Looks the field up in GameDB on every access; nothing is cached.
    /// </summary>
    public FieldTypeData CurrentfieldData => GameDB.fieldType.Find(currentFieldType);

    /// <summary>
    /// Must run before UpdateFieldCharacter, whose closing loop walks characterSkillContextList.
    /// Calling it again throws away all earlier contexts.
    /// </summary>
    public void Init()
    {
        characterSkillContextList = new List<CharacterSkillContext>();
        itemSkillContextList = new List<ItemSkillContext>();
        
        var characterClass = fieldCharacter.characterClass;
        var grade = (int)fieldCharacter.characterGrade;
        
        // 기본 특기 로딩
        var characterSpecialties = GameDB.character.FindCharacterSpecialties(characterClass);
        foreach (var data in characterSpecialties)
        {
            var characterSkillContext = AddSkillContext(data);
            // Each context's Init is passed to FindSkillStatus as a callback that receives the
            // character's status for that specialty.
            fieldCharacter.FindSkillStatus(characterSkillContext.GetSpecialty(), status => { characterSkillContext.Init(status); });
        }
        // 잠재 특기 로딩
        var potentialSkill = GameDB.specialty.FindCharacterSpecialty((Specialty)fieldCharacter.potentialSkillId);
        // AddSkillContext returns null when the potential specialty is already among the base
        // ones, hence the second null check.
        if (potentialSkill != null)
        {
            var characterSkillContext = AddSkillContext(potentialSkill);
            if (characterSkillContext != null)
            {
                fieldCharacter.FindSkillStatus(characterSkillContext.GetSpecialty(), status =>
                {
                    characterSkillContext.Init(status);
                });
            }
        }

        // Skill statuses with an item specialty become item skill contexts; NONE marks an entry
        // with no item specialty.
        foreach (var skillStatus in fieldCharacter.skillStatusList)
        {
            if (skillStatus.itemSpecialty != ItemSpecialty.NONE)
            {
                AddItemSkillContext(skillStatus);
            }
        }
    }
    /// <summary>
    /// Only the character part of MyInfoData is applied; field type and status effects are not
    /// refreshed here.
    /// </summary>
    public void Update(MyInfoData myInfoData)
    {
        UpdateFieldCharacter(myInfoData.fieldCharacter);
    }

    public void SetCurrentFieldType(int fieldType)
    {
        currentFieldType = fieldType;
    }
    
    /// <summary>
    /// Relies on currentFieldType, so SetCurrentFieldType must keep it current.
    /// </summary>
    public bool IsInWarningField()
    {
        return Ingame.inst.game.IsWarningField(currentFieldType);
    }
    
    public bool IsReservedForeverRestriction()
    {
        return Ingame.inst.game.IsReservedForeverRestriction(currentFieldType);
    }

    /// <summary>
    /// The parameter shadows the field: until the reference swap near the end, this.fieldCharacter
    /// is still the previous snapshot. That is why the status, stance and memory comparisons must
    /// come before the swap.
    /// </summary>
    public void UpdateFieldCharacter(FieldCharacter fieldCharacter)
    {
        if (fieldCharacter != null)
        {
            if (fieldCharacter.equipments != null)
            {
                UpdateEquipments(fieldCharacter.equipments);
            }

            if (fieldCharacter.inventory != null)
            {
                UpdateInventory(fieldCharacter.inventory);
            }

            if (fieldCharacter.characterAbility != null)
            {
                // Each setter writes into the held ability object and raises its own event. The
                // health and stamina setters read the old value first to report a difference.
                SetInherentMaxHealth(fieldCharacter.characterAbility.inherentMaxHealth);
                UpdateExp(fieldCharacter.characterAbility.exp);
                UpdateLevel(fieldCharacter.characterAbility.level);
                UpdateOffenceAndDeffence(fieldCharacter.characterAbility.offence, fieldCharacter.characterAbility.defence);
                UpdateCharacterHealth(fieldCharacter.characterAbility.health, fieldCharacter.characterAbility.maxHealth);
                UpdateCharacterStamina(fieldCharacter.characterAbility.stamina, fieldCharacter.characterAbility.maxStamina);
                // The incoming ability object is attached to the old snapshot. The ability field
                // keeps pointing to the previous object, which the setters above have just
                // updated.
                this.fieldCharacter.characterAbility = fieldCharacter.characterAbility;
            }

            // UpdateHealthStatus writes to the old snapshot. The unconditional notification at the
            // end of the method then reports the final status a second time.
            if (this.fieldCharacter.characterHealthStatus != fieldCharacter.characterHealthStatus)
            {
                UpdateHealthStatus(fieldCharacter.characterHealthStatus);
            }

            // Sent on every non-null update, with no comparison.
            UpdateBattleAbility(fieldCharacter.CharacterOffence, fieldCharacter.CharacterDefence);

            if (fieldCharacter.woundTypes != null)
            {
                // Iterates over a copy because RemoveWound changes woundTypes, and changing a List
                // during foreach throws InvalidOperationException. Wounds missing from the
                // snapshot are removed first, then new ones are added.
                foreach (var woundType in new List<WoundType>(woundTypes))
                {
                    if (!fieldCharacter.woundTypes.Contains(woundType))
                    {
                        RemoveWound(woundType);
                    }
                }
                
                foreach (var woundType in fieldCharacter.woundTypes)
                {
                    if (!woundTypes.Contains(woundType))
                    {
                        AddWound(woundType);
                    }
                }
            }

            if (this.fieldCharacter.characterStance != fieldCharacter.characterStance)
            {
                UpdateCharacterStance(fieldCharacter.characterStance);
            }
            
            // Memory items are matched by fieldItemCode in both directions. If any code is missing
            // on either side, the whole incoming list replaces this.memoryFieldItem; repeated
            // calls set the same reference.
            if (fieldCharacter != null && fieldCharacter.memoryFieldItem != null && this.fieldCharacter.memoryFieldItem != null)
            {
                foreach (var fieldItem in this.fieldCharacter.memoryFieldItem)
                {
                    if (fieldCharacter.memoryFieldItem.Find(target => target.fieldItemCode == fieldItem.fieldItemCode) == null)
                    {
                        UpdateMemoryFieldItem(fieldCharacter.memoryFieldItem);
                    }
                }
                foreach (var fieldItem in fieldCharacter.memoryFieldItem)
                {
                    if (this.fieldCharacter.memoryFieldItem.Find(target => target.fieldItemCode == fieldItem.fieldItemCode) == null)
                    {
                        UpdateMemoryFieldItem(fieldCharacter.memoryFieldItem);
                    }
                }
            }

            if (topFamiliarityType != fieldCharacter.GetTopFamiliarityType())
            {
                topFamiliarityType = fieldCharacter.GetTopFamiliarityType();

                // The familiarity is truncated toward zero for the event, e.g. 34.9 becomes 34.
                int value = (int)System.Math.Truncate(fieldCharacter.GetFamiliarity(topFamiliarityType));
                eventManager.UpdateTopFamiliarity(topFamiliarityType, value);
            }

            // From here on the context reads the new snapshot; offence and defence lists are
            // rebuilt from it.
            this.fieldCharacter = fieldCharacter;
            lastAttackTarget = fieldCharacter.lastFightUserNickName;
            offenceStatus = fieldCharacter.GetAllOffenceStatus();
            defenceStatus = fieldCharacter.GetAllDefenceStatus();
        }
        
        // Runs even when the snapshot is null, and needs the list created by Init or the scenario
        // constructor.
        foreach (var characterSkillContext in characterSkillContextList)
        {
            characterSkillContext.UpdateStatus();
        }
        
        // Uses the held snapshot, so with a null argument it repeats the previous status.
        eventManager.UpdateHealthStatus(this.fieldCharacter.characterHealthStatus);
    }
    
    public void UpdateFamiliarity(WeaponType weaponType, float value)
    {
        // The stored value keeps its fraction; only the event gets the truncated int.
        fieldCharacter.SetFamilarityValue(weaponType, value);
        eventManager.UpdateEquipFamiliarity(weaponType, (int)value);
    }

    public void UpdateInventory(Inventory inventory)
    {
        // Only this field is replaced; fieldCharacter.inventory is left as it was, unlike in
        // UpdateEquipments.
        this.inventory = inventory;
        eventManager.UpdateInventory(inventory);
    }

    public void UpdateCharacterHealth(float current, float max)
    {
        float past = ability.health;
        ability.health = current;
        ability.maxHealth = max;
        // The reported delta is past minus current, so damage is positive: 100 to 80 sends 20,
        // while healing sends a negative number. No clamping is done here.
        eventManager.UpdateCharacterHealth(past - ability.health, ability.health, ability.maxHealth);
    }

    public void UpdateCharacterStamina(float current, float max)
    {
        float past = ability.stamina;
        ability.stamina = current;
        ability.maxStamina = max;
        eventManager.UpdateCharacterStamina(past - ability.stamina, ability.stamina, ability.maxStamina);
    }
    
    public void UpdateLevel(int level)
    {
        ability.level = level;
        eventManager.UpdateCharacterLevel(level);
    }
    
    public void UpdateExp(float exp)
    {
        ability.exp = exp;
        eventManager.UpdateCharacterExp(exp);
    }
    
    public void UpdateOffenceAndDeffence(float offence, float deffence)
    {
        ability.offence = offence;
        ability.defence = deffence;
        eventManager.UpdateCharacterOffenceAndDeffence(offence, deffence);
    }

    public float GetHealth() { return ability.health; }
    public float GeInherentMaxHealth() { return ability.inherentMaxHealth; }

    /// <summary>
    /// Private; set only from snapshot data in UpdateFieldCharacter.
    /// </summary>
    private void SetInherentMaxHealth(float inherentMaxHealth)
    {
        ability.inherentMaxHealth = inherentMaxHealth;
    }

    public float GetMaxHealth() { return ability.maxHealth; }
    /// <summary>
    /// Adds, then caps health at max. The event gets the requested amount, not the applied one:
    /// 90/100 plus 20 ends at 100 but reports 20. Its sign is the opposite of
    /// UpdateCharacterHealth's delta.
    /// </summary>
    public void AddHealth(float health, float max) 
    { 
        ability.health += health;
        ability.maxHealth += max;
        ability.health = Mathf.Min(ability.health, ability.maxHealth);
        eventManager.UpdateCharacterHealth(health, ability.health, ability.maxHealth);
    }

    /// <summary>
    /// Also true when health is above max.
    /// </summary>
    public bool IsFullHealth()
    {
        if (ability.health >= ability.maxHealth)
        {
            return true;
        }

        return false;
    }
  
    public void SetStamina(float current, float max)
    {
        ability.stamina = current;
        ability.maxStamina = max;
        ability.stamina = Mathf.Min(ability.stamina, ability.maxStamina);
        // Clamped like AddStamina, but the reported change is always 0.
        eventManager.UpdateCharacterStamina(0, ability.stamina, ability.maxStamina);
    }
    
    public void AddStamina(float stamina, float max) 
    {
        ability.stamina += stamina;
        ability.maxStamina += max;
        ability.stamina = Mathf.Min(ability.stamina, ability.maxStamina);
        // Same capping and reporting as AddHealth: the event gets the requested amount.
        eventManager.UpdateCharacterStamina(stamina, ability.stamina, ability.maxStamina);
    }
    
    public float GetStamina() { return ability.stamina; }
    public float GetMaxStamina() { return ability.maxStamina; }

    public void UpdateHealthStatus(HealthStatus healthStatus)
    {
        // During UpdateFieldCharacter this writes to the outgoing snapshot.
        fieldCharacter.characterHealthStatus = healthStatus;
        eventManager.UpdateHealthStatus(healthStatus);
    }

    public void UpdateBattleAbility(float offence, float defence)
    {
        eventManager.UpdateBattleAbility(offence, defence);
    }

    public void UpdateMemoryFieldItem(List<FieldItem> memoryFieldItem)
    {
        // Stores the reference; the list is not copied.
        this.memoryFieldItem = memoryFieldItem;
    }
    
    public void UpdateCharacterStance(CharacterStance characterStance)
    {
        eventManager.UpdateCharacterStance(characterStance);
    }

    /// <summary>
    /// Returns null on a duplicate specialty, so callers must check. Which context subtype is built
    /// is left to the factory.
    /// </summary>
    public CharacterSkillContext AddSkillContext(CharacterSpecialtyData specialtyData)
    {
        if (FindSkillContext(specialtyData.specialty) != null)
        {
            ArchLogger.Warning("[PlayerContext] Duplciated specialty");
            return null;
        }
        var characterSkillContext = CharacterSkillContextFactory.Create(specialtyData);
        characterSkillContextList.Add(characterSkillContext);
        return characterSkillContext;
    }

    /// <summary>
    /// Linear search returning the first match; the callback runs only when one is found.
    /// </summary>
    public CharacterSkillContext FindSkillContext(Specialty specialty, Action<CharacterSkillContext> callback = null)
    {
        var characterSkillContext = characterSkillContextList.Find(status => status.characterSpecialtyData.specialty == specialty);
        if (characterSkillContext != null && callback != null)
        {
            callback(characterSkillContext);
        }
        return characterSkillContext;
    }
    
    private ItemSkillContext FindItemSkillContext(ItemSpecialty itemSpecialty)
    {
        return itemSkillContextList.Find(target => target.data.itemSpecialty == itemSpecialty);
    }

    /// <summary>
    /// UNABLE_GRADE entries are skipped. The context is activated with its status before it is
    /// stored. There is no duplicate check, so repeated calls can store two contexts for one
    /// specialty, and lookups return the first.
    /// </summary>
    public void AddItemSkillContext(SkillStatus skillStatus)
    {
        if (skillStatus.itemSpecialty == ItemSpecialty.UNABLE_GRADE)
        {
            return;
        }
        
        var data = GameDB.itemSkill.Find(skillStatus.itemSpecialty);
        var itemSkillContext = new ItemSkillContext(data);
        itemSkillContext.Activate(skillStatus);
        itemSkillContextList.Add(itemSkillContext);
    }

    public void UpdateItemSkillContext(SkillStatus skillStatus)
    {
        // A specialty with no context is silently ignored.
        var itemSkillContext = FindItemSkillContext(skillStatus.itemSpecialty);
        if (itemSkillContext == null)
        {
            return;
        }
        itemSkillContext.Update(skillStatus);
    }

    public void RemoveItemSkillContext(ItemSpecialty itemSpecialty)
    {
        var itemSkillContext = FindItemSkillContext(itemSpecialty);
        if (itemSkillContext == null)
        {
            return;
        }
        // Only the first match is deactivated, but RemoveAll then drops every entry with that
        // specialty.
        itemSkillContext.Deactivate();
        itemSkillContextList.RemoveAll(target => target.data.itemSpecialty == itemSpecialty);
    }

    public void RemoveEquipment(ItemType itemType)
    {
        ArchLogger.Log("[PlayerContext.RemoveEquipment] {0}", itemType);
        // Changes the held equipments object in place, then notifies.
        equipments.RemoveEquipItem((int)itemType);
        eventManager.EquipmentsUpdated(equipments);
    }
    
    /// <summary>
    /// A null argument is logged but still stored and passed on. The character's equipments
    /// reference is kept identical to the field.
    /// </summary>
    public void UpdateEquipments(Equipments equipments)
    {
        if (equipments == null)
        {
            ArchLogger.Error("[UpdateEquipments] Equipments is null");
        }
        
        this.equipments = equipments;
        fieldCharacter.equipments = this.equipments;
        eventManager.EquipmentsUpdated(this.equipments);
    }

    public bool HasWound(WoundType woundType)
    {
        // Reads the snapshot's list, not the woundTypes field; the two are separate lists after a
        // snapshot swap.
        return fieldCharacter.woundTypes.Contains(woundType);
    }

    public float GetFamiliarity(WeaponType weaponType)
    {
        return fieldCharacter.GetFamiliarity(weaponType);
    }

    public FieldItem GetEquipedFieldItem(ItemType itemType)
    {
        return equipments.GetEquipItem(itemType);
    }

    public WeaponType GetEquipedWeaponType()
    {
        var equipedWeapon = equipments.GetEquipItem(ItemType.WEAPON);
        // With no weapon equipped, the player counts as punching.
        if (equipedWeapon == null) { return WeaponType.PUNCH; }
        return equipedWeapon.ItemData.weaponType;
    }
    
    /// <summary>
    /// BLADE_STAB becomes whichever of BLADE or STAB has more familiarity, with ties going to
    /// BLADE; e.g. 12 against 12 gives BLADE. A bow or gun with zero projectiles counts as BLUNT.
    /// </summary>
    public WeaponType GetEquipFamiliarity()
    {
        var equipedWeaponType = GetEquipedWeaponType();
        if (equipedWeaponType == WeaponType.BLADE_STAB)
        {
            return GetFamiliarity(WeaponType.BLADE) >= GetFamiliarity(WeaponType.STAB)
                    ? WeaponType.BLADE
                    : WeaponType.STAB;
        }
        else if (equipedWeaponType == WeaponType.BOW || equipedWeaponType == WeaponType.GUN)
        {
            if (equipments.GetProjectileQuantity() == 0)
            {
                return WeaponType.BLUNT;
            }
        }

        return equipedWeaponType;
    }
    
    /// <summary>
    /// Same BLADE_STAB resolution as GetEquipFamiliarity, but with no projectile fallback.
    /// </summary>
    public WeaponType GetEquipedWeaponCategory()
    {
        var equipedWeaponType = GetEquipedWeaponType();
        
        if (equipedWeaponType == WeaponType.BLADE_STAB)
        {
            return GetFamiliarity(WeaponType.BLADE) >= GetFamiliarity(WeaponType.STAB)
                    ? WeaponType.BLADE
                    : WeaponType.STAB;
        }

        return equipedWeaponType;
    }

    public bool IsHaveItem(ItemData itemData)
    {
        // Matched by item code in equipment or inventory.
        return equipments.HaveItem(itemData.code) || inventory.HaveItem(itemData.code);
    }

    public int GetEquipedItem(ItemType itemType)
    {
        var item = equipments.GetEquipItem(itemType);
        // Returns the equipped item's code, or 0 for an empty slot.
        if (item != null) { return item.item; }
        return 0;
    }

    public int GetTotalKill()
    {
        return fieldCharacter.characterKillCount;
    }

    public string GetWatchWord()
    {
        return fieldCharacter.userWatchword;
    }

    public string GetLastWord()
    {
        return fieldCharacter.userLastword;
    }

    public string GetMyNickname()
    {
        return fieldCharacter.userNickname;
    }

    public StatusEffect GetActivatedStatus(StatusEffectType target)
    {
        if(statusEffects == null)
        {
            return null;
        }

        // Exists and Find each scan the list; the first matching effect is returned.
        if(statusEffects.Exists(x => x.statusEffectType == target))
        {
            return statusEffects.Find(x => x.statusEffectType == target);
        }

        return null;
    }

    /// <summary>
    /// The event fires only when the list actually changes.
    /// </summary>
    public void AddWound(WoundType woundType)
    {
        if (!woundTypes.Contains(woundType))
        {
            woundTypes.Add(woundType);
            eventManager.AddWound(woundType);
        }
    }

    public void RemoveWound(WoundType woundType)
    {
        if (woundTypes.Contains(woundType))
        {
            woundTypes.Remove(woundType);
            eventManager.RemoveWound(woundType);
        }
    }
}


/// <summary>
/// Scenario player whose inventory and equipment are edited locally instead of coming from
/// snapshots.
/// </summary>
public class ScenarioPlayerContext : PlayerContext
{
    /// <summary>
    /// Replaced wholesale by SetExcludedPresetitems; no copy is made.
    /// </summary>
    private List<int> excludedPresetitems = null;
    private List<FieldItem> itemList = null;

    /// <summary>
    /// The base constructor wires empty objects. The skill lists are created here so
    /// UpdateFieldCharacter can run without Init.
    /// </summary>
    public ScenarioPlayerContext(IngameEventManager eventManager) : base()
    {
        this.eventManager = eventManager;
        characterSkillContextList = new List<CharacterSkillContext>();
        itemSkillContextList = new List<ItemSkillContext>();

        excludedPresetitems = new List<int>();
    }

    public void SetExcludedPresetitems(List<int> items)
    {
        excludedPresetitems = items;
    }

    public void SetFieldCharacter(FieldCharacter fieldCharacter)
    {
        // Only the reference changes; the ability, inventory and equipments fields keep their
        // current objects.
        this.fieldCharacter = fieldCharacter;
    }

    public bool EquipItem(FieldItem item)
    {
        // Equipment slots are keyed by the item type's int value.
        int key = (int)item.ItemData.itemType;
        if (equipments.equips.ContainsKey(key))
        {
            RemoveItem(item);

            // By this point the new item has already been taken out of the inventory. The old
            // equipment then moves into the inventory, and the new item takes its slot.
            if (inventory.FieldItems.Count >= 6)
            {
                return false;
            }
            AddItem(equipments.equips[key]);
            equipments.equips[key] = item;
        }
        else
        {
            // Empty slot: the item leaves the inventory and fills the slot directly.
            RemoveItem(item);
            equipments.equips.Add(key, item);
        }
        UpdateEquipments(equipments);
        return true;
    }

    public bool UnEquipItem(FieldItem item)
    {
        // The slot is found by item type alone; whatever sits in that slot is removed.
        int key = (int)item.ItemData.itemType;
        if (!equipments.equips.ContainsKey(key))
        {
            return false;
        }

        // The inventory holds at most six entries.
        if (inventory.FieldItems.Count >= 6)
        {
            return false;
        }

        equipments.RemoveEquipItem(key);
        AddItem(item);
        UpdateEquipments(equipments);
        return true;
    }

    /// <summary>
    /// Checks whether a use is allowed without consuming anything. Equipable items, however, are
    /// equipped here, and the method returns true whatever EquipItem returns.
    /// </summary>
    public bool CheckUseItem(FieldItem item)
    {
        if (item.ItemData.IsEquipable())
        {
            EquipItem(item);
        }
        else
        {
            switch (item.ItemData.itemType)
            {
                case ItemType.HEALTH_FOOD:
                    // Reads the global player's ability, not this context's.
                    if (Ingame.inst.player.ability.health >= Ingame.inst.player.ability.maxHealth)
                    {
                        Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("배불러서 더 먹을수 없어"));
                        return false;
                    }
                    break;

                case ItemType.STAMINA_FOOD:
                    if (Ingame.inst.player.ability.stamina >= Ingame.inst.player.ability.maxStamina)
                    {
                        Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("목마르지 않아"));
                        return false;
                    }
                    break;

                case ItemType.AMMO_BULLET:
                case ItemType.AMMO_ARROW:
                    // Ammo is refused once the loaded count reaches the loadable capacity.
                    if (equipments != null && equipments.LoadableProjectileQuantity() <= equipments.GetProjectileQuantity())
                    {
                        Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("장전할 수 없어"));
                        return false;
                    }
                    break;
            }
        }

        return true;
    }

    public bool UseItem(FieldItem item)
    {
        if (item.ItemData.IsEquipable())
        {
            EquipItem(item);
        }
        else
        {
            switch (item.ItemData.itemType)
            {
                case ItemType.HEALTH_FOOD:
                    if (Ingame.inst.player.ability.health >= Ingame.inst.player.ability.maxHealth)
                    {
                        Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("배불러서 더 먹을수 없어"));
                        return false;
                    }

                    // Health food goes through the casting UI. Health is added and the item
                    // consumed only in the completion callback, which sets the status back to Idle
                    // only if it is still FieldCasting.
                    MonoBehaviourInstance<CastingUI>.inst.ShowUI(CastingType.USE_ITEM, () =>
                    {
                        if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.FieldCasting)
                        {
                            Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
                        }
                        Ingame.inst.player.AddHealth(item.ItemData.healthContribution, 0);
                        SubItem(item.item);
                        MonoBehaviourInstance<CastingUI>.inst.Close();
                    },
                    item.ItemData.GetIconTexture()
                    );
                    break;

                case ItemType.STAMINA_FOOD:
                    if (Ingame.inst.player.ability.stamina >= Ingame.inst.player.ability.maxStamina)
                    {
                        Ingame_Panel<Ingame_ItemPopup>.inst.Vibration(LocalizationDB.Dynamic("목마르지 않아"));
                        return false;
                    }
                    // Stamina food takes effect at once, with no casting step.
                    Ingame.inst.player.AddStamina(item.ItemData.staminaContribution, 0);
                    SubItem(item.item);
                    break;
                // Item types that are not consumable are logged, yet the method still returns
                // true.
                default:
                    ArchLogger.Error("[PlayerContext] 소모 아이템이 아닙니다.");
                    break;
            }
        }

        return true;
    }

    /// <summary>
    /// Limited to six entries; a stack counts as one entry. After the event, the inventory view
    /// scrolls to the slot for the new item.
    /// </summary>
    public bool AddItem(FieldItem item)
    {
        if (inventory.FieldItems.Count >= 6)
        {
            return false;
        }
        inventory.FieldItems.Add(item);
        UpdateInventory(inventory);
        InventoryRotate.Instance.SetInventoryPosition(Ingame_Panel<Ingame_Basic>.inst.GetSelectItemNumber(item.item));
        return true;
    }

    public bool SubItem(int itemCode)
    {
        var item = inventory.Find(itemCode);

        if (item == null)
        {
            return false;
        }

        // Quantity 3 goes to 2; a quantity of 1 or less removes the entry.
        if (item.quantity <= 1)
        {
            RemoveItem(item);
        }
        else
        {
            item.quantity--;
            UpdateInventory(inventory);
        }

        return true;
    }

    public bool RemoveItem(FieldItem item)
    {

        // Removal is by item code through inventory.Find, so the entry removed is whatever Find
        // returns for that code, not necessarily this instance.
        if (inventory.FieldItems.Remove(inventory.Find(item.item)))
        {
            UpdateInventory(inventory);
            return true;
        }

        return false;
    }
}

/*
 * Keeps a grid of status icons in step with the player's in-game state: passive and combat skills,
 * item skills, wounds, status effects, field effects, food effects, a worn-weapon warning and
 * projectile count. _Awake creates one dictionary per category and subscribes a handler to each
 * event manager event, then InitSkillContext replays the player's current state through those same
 * handlers. Each dictionary holds at most one icon per key, and handlers check it before creating
 * or removing an icon. CreateIcon adds icons to the grid at once. RemoveIcon destroys them and
 * defers the grid re-layout, and timed icons remove themselves through their duration callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BlackSurvival.Model;
using UnityEngine;

public class PanelStatusIcon : MonoBehaviourInstance<PanelStatusIcon> {
  /// <summary>
  /// Each handler casts one of these values to int and passes it to the icon as its sorting group.
  /// </summary>
  public enum IconGroup : int {
    Passive = 0,
    Field = 1,
    Combat = 2,
    ItemSkill = 3,
    Projectile = 4,
    StatusBuff = 5,
    Wound = 6,
    StatusEffect = 7,
    EdibleStatus = 8,
    FieldEffect = 9,
  }

  public enum Projectile : int {
    Bullet = 0,
    Arrow = 1,
    Throwing = 2,
  }

  [SerializeField]
  public GameObject prefabStatusIcon;
  [SerializeField]
  private StatusIconGrid grid;
  [SerializeField]
  private StatusIconTooltip tooltip;
  private const string EMPTY_AREA = "";
  private const int STATUS_EFFECT_BUFF = 1000;

  /// <summary>
  /// Incremented for every icon created and never reset, so each icon receives a distinct,
  /// increasing index through Init.
  /// </summary>
  private int iconIndex = 0;
  /// <summary>
  /// One icon per specialty. The skill handlers below return silently for a specialty that has no
  /// entry here.
  /// </summary>
  private Dictionary<Specialty, StatusIcon> skills;

  private Dictionary<ItemSpecialty, StatusIcon> itemSkills;

  /// <summary>
  /// Id of the projectile icon now shown, or 0 when there is none. UpdateEquipments compares it
  /// with the newly computed id to decide between updating the stack and rebuilding the icon.
  /// </summary>
  private int projectileIconId = 0;
  private StatusIcon projectileIcon = null;

  private Dictionary<WoundType, StatusIcon> wounds;

  private Dictionary<StatusEffectType, StatusIcon> statusEffects;

  /// <summary>
  /// Each value other than none is also used as the icon sprite key suffix ("S" + value) and as the
  /// localization text id. The value none is never stored as a key.
  /// </summary>
  private enum TempEdibleType : int {
    none = 0,
    mool = 300010,
    bab = 300020,
    sool = 300070,
    banpa = 300080,
  }

  /// <summary>
  /// Besides food icons, this map also holds the banpa icon managed by UpdateWeaponStatus.
  /// </summary>
  private Dictionary<TempEdibleType, StatusIcon> edibleItems;

  private Dictionary<FieldStatusType, StatusIcon> fieldStatus;

  /// <summary>
  /// The dictionaries are created first because the event handlers, and InitSkillContext at the
  /// end, index them straight away.
  /// </summary>
  override protected void _Awake() {
    skills = new Dictionary<Specialty, StatusIcon>();
    wounds = new Dictionary<WoundType, StatusIcon>();
    itemSkills = new Dictionary<ItemSpecialty, StatusIcon>();
    edibleItems = new Dictionary<TempEdibleType, StatusIcon>();
    statusEffects = new Dictionary<StatusEffectType, StatusIcon>();
    fieldStatus = new Dictionary<FieldStatusType, StatusIcon>();

    projectileIconId = 0;
    projectileIcon = null;

    // Bind child nodes
    grid = GameUtil.Bind<StatusIconGrid>(transform, "Grid");
    tooltip = GameUtil.Bind<StatusIconTooltip>(transform, "ToolTip");

    // Subscribe status events
    Ingame.inst.eventManager.OnAddWound += OnAddWound;
    Ingame.inst.eventManager.OnRemoveWound += OnRemoveWound;
    Ingame.inst.eventManager.OnUpdateSkillStatus += UpdateSkillStatus;
    Ingame.inst.eventManager.OnUseItem += OnUseItem;
    Ingame.inst.eventManager.OnStartSkillDuration += StartDuration;
    Ingame.inst.eventManager.OnStartSkillCooltime += StartCooltime;
    Ingame.inst.eventManager.OnUpdateSkillStack += SetStack;
    Ingame.inst.eventManager.OnItemSkillActivated += ItemSkillActivated;
    Ingame.inst.eventManager.OnItemSkillUpdated += ItemSkillUpdated;
    Ingame.inst.eventManager.OnItemSkillDeactivated += ItemSkillDeactivated;
    Ingame.inst.eventManager.OnStatusEffectActivated += StatusEffectActivated;
    Ingame.inst.eventManager.OnStatusEffectUpdated += StatusEffectUpdate;
    Ingame.inst.eventManager.OnStatusEffectDeactivated += StatusEffectDeactivated;
    Ingame.inst.eventManager.OnEquipmentsUpdated += UpdateEquipments;
    Ingame.inst.eventManager.OnFieldStatusActivated += FieldControlActivated;
    Ingame.inst.eventManager.OnFieldStatusDeactivated += FieldControlDeactivated;
    // OnEquipmentsUpdated carries two handlers, so one equipment change refreshes both the
    // projectile icon and the banpa icon.
    Ingame.inst.eventManager.OnEquipmentsUpdated += UpdateWeaponStatus;

    // This runs after subscribing, so the icons built from the current state are then kept current
    // by the events.
    InitSkillContext();
  }

  override protected void _OnDestroy() {
    // During teardown Ingame.inst may already be gone. In that case the unsubscribe step is
    // skipped rather than dereferencing null.
    if (Ingame.inst != null) {
      Ingame.inst.eventManager.OnAddWound -= OnAddWound;
      Ingame.inst.eventManager.OnRemoveWound -= OnRemoveWound;
      Ingame.inst.eventManager.OnUpdateSkillStatus -= UpdateSkillStatus;
      Ingame.inst.eventManager.OnUseItem -= OnUseItem;
      Ingame.inst.eventManager.OnStartSkillDuration -= StartDuration;
      Ingame.inst.eventManager.OnStartSkillCooltime -= StartCooltime;
      Ingame.inst.eventManager.OnUpdateSkillStack -= SetStack;
      Ingame.inst.eventManager.OnItemSkillActivated -= ItemSkillActivated;
      Ingame.inst.eventManager.OnItemSkillUpdated -= ItemSkillUpdated;
      Ingame.inst.eventManager.OnItemSkillDeactivated -= ItemSkillDeactivated;
      Ingame.inst.eventManager.OnEquipmentsUpdated -= UpdateEquipments;
      Ingame.inst.eventManager.OnStatusEffectActivated -= StatusEffectActivated;
      Ingame.inst.eventManager.OnStatusEffectUpdated -= StatusEffectUpdate;
      Ingame.inst.eventManager.OnStatusEffectDeactivated -= StatusEffectDeactivated;
      Ingame.inst.eventManager.OnFieldStatusActivated -= FieldControlActivated;
      Ingame.inst.eventManager.OnFieldStatusDeactivated -= FieldControlDeactivated;
      Ingame.inst.eventManager.OnEquipmentsUpdated -= UpdateWeaponStatus;
    }
  }

  /// <summary>
  /// Builds icons for state the player already has when the panel wakes, reusing the same handlers
  /// that live events call.
  /// </summary>
  public void InitSkillContext() {
    foreach (CharacterSkillContext ctx in Ingame.inst.player.characterSkillContextList) {
      AddSkillIcon(ctx);
      SetStack(ctx.characterSpecialtyData, ctx.stack, ctx.maxStack);

      // Duration takes precedence over cooldown, and cooldown over plain status. For example, a
      // context with duration 3 and cooltime 5 only starts the duration; the status is applied
      // only when both are 0.
      if (ctx.duration > 0) {
        StartDuration(ctx.characterSpecialtyData, ctx.stack, ctx.duration);
      } else if (ctx.cooltime > 0) {
        StartCooltime(ctx.characterSpecialtyData, ctx.cooltime);
      } else {
        UpdateSkillStatus(ctx.characterSpecialtyData, ctx.status);
      }
    }
    foreach (ItemSkillContext ctx in Ingame.inst.player.itemSkillContextList)
      ItemSkillActivated(ctx);
    UpdateEquipments(Ingame.inst.player.equipments);
    UpdateWeaponStatus(Ingame.inst.player.equipments);
    foreach(WoundType type in Ingame.inst.player.woundTypes)
      OnAddWound(type);

    if (Ingame.inst.player.statusEffects != null && Ingame.inst.player.statusEffects.Count > 0) {
      for (int i = 0; i < Ingame.inst.player.statusEffects.Count; i++) {
        // Skips duration-based effects whose time has already run out, so no expired icon is
        // shown.
        if (Ingame.inst.player.statusEffects[i].duration <= 0 && Ingame.inst.player.statusEffects[i].isDuration)
          continue;
        // Goes through the event manager rather than calling StatusEffectActivated directly.
        Ingame.inst.eventManager.StatusEffectActivated(Ingame.inst.player.statusEffects[i]);
      }
    }
  }

  private StatusIcon CreateIcon(
  string iconSpriteName, int sortingGroup, string name, string condition, string desc, string desc_affect) {
    // A null result from AddChild makes this return null. Callers store that null unchecked.
    GameObject obj = NGUITools.AddChild(grid.gameObject, prefabStatusIcon);
    if (obj != null) {
      StatusIcon statusIcon = obj.GetComponent<StatusIcon>();
      statusIcon.Init(iconSpriteName, sortingGroup, name, condition, desc, desc_affect, tooltip, iconIndex++);
      // The new child exists immediately, so the grid can be laid out now. The tooltip then
      // follows the grid's new top edge.
      grid.Reposition();
      ResetTooltipPosition();
      return statusIcon;
    }
    else {
      return null;
    }
  }

  public void Reposition() {
    if (grid != null) {
      grid.Reposition();
    }
  }

  /// <summary>
  /// Unity destroys the object at the end of the frame, so an immediate Reposition would still
  /// count it. The layout is therefore deferred through ReserveJob.
  /// </summary>
  public void RemoveIcon(StatusIcon statusIcon) {
    Destroy(statusIcon.gameObject);
    ReserveJob(() => {
      grid.Reposition();
      ResetTooltipPosition();
    });
  }

  private void ReserveJob(Action action) {
    StartCoroutine(_ReserveJob(action));
  }

  private IEnumerator _ReserveJob(Action action) {
    // Waits two end-of-frame points so the destroyed icon is gone from the grid before the queued
    // action runs.
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    if (action != null) {
      action();
    }
  }

  /// <summary>
  /// Moves only the tooltip's y position to the grid's top position, keeping its x and z.
  /// </summary>
  public void ResetTooltipPosition() {
    float y = grid.GetTopPosition();
    Transform tooltip_transform = tooltip.transform;
    tooltip_transform.localPosition = new Vector3(tooltip_transform.localPosition.x, y, tooltip_transform.localPosition.z);
  }

  private string MakeToolTipCondition(int coolTime) {
    if (coolTime <= 0) {
      return string.Empty;
    }
    return string.Format("({0} {1})",
      LocalizationDB.Dynamic("시전시간"), LocalizationDB.StringFormat("{0}초", coolTime));
  }

  public void AddSkillIcon(CharacterSkillContext ctx) {
    // A repeated add for the same specialty logs a warning and keeps the existing icon.
    if (skills.ContainsKey(ctx.GetSpecialty())) {
      ArchLogger.Warning("[PanelStatusIcon] tried to create duplicated icon");
      return;
    }

    CharacterSpecialtyData specialtyData = ctx.characterSpecialtyData;
    int sortingGroup = (int) IconGroup.Combat;

    // Any activate type other than Passive or Field falls back to the Combat group.
    switch(ctx.GetActivateType()) {
      case SkillActivateType.Passive:
        sortingGroup = (int)IconGroup.Passive;
        break;
      case SkillActivateType.Field:
        sortingGroup = (int)IconGroup.Field;
        break;
      case SkillActivateType.Combat:
      default:
        sortingGroup = (int) IconGroup.Combat;
        break;
    }

    skills[specialtyData.specialty] = CreateIcon(
     specialtyData.GetIconSprite(), sortingGroup, specialtyData.GetName(), specialtyData.specialtyData.GetDescCondition(), specialtyData.GetDesc(), EMPTY_AREA);
  }

  private void UpdateSkillStatus(CharacterSpecialtyData data, CharacterSkillContext.Status status) {
    if (!skills.ContainsKey(data.specialty)) {
      return;
    }

    StatusIcon statusIcon = skills[data.specialty];
    // A status other than Enable or Disable leaves the icon as it is.
    if (status == CharacterSkillContext.Status.Enable) {
      statusIcon.Enable();
    }
    else if (status == CharacterSkillContext.Status.Disable) {
      statusIcon.Disable();
    }
  }

  public void SetStack(CharacterSpecialtyData data, int stack, int maxStack) {
    if (!skills.ContainsKey(data.specialty)) {
      return;
    }

    StatusIcon statusIcon = skills[data.specialty];
    statusIcon.SetStack(stack, maxStack);
  }

  public void StartCooltime(CharacterSpecialtyData data, float cooltime) {
    if (!skills.ContainsKey(data.specialty)) {
      return;
    }

    StatusIcon statusIcon = skills[data.specialty];
    statusIcon.StartCooltime(cooltime, null);
  }

  public void StartDuration(CharacterSpecialtyData data, int stack, float duration) {
    if (!skills.ContainsKey(data.specialty)) {
      return;
    }

    StatusIcon statusIcon = skills[data.specialty];
    // A stack of 0 or less leaves the stack display untouched. A positive stack is shown against a
    // fixed maximum of 99999 instead of the skill's own maximum.
    if (stack > 0) {
      statusIcon.ShowStack();
      statusIcon.SetStack(stack, 99999);
    }
    statusIcon.StartDuration(duration, null);
  }

  public void ShowEffect(CharacterSpecialtyData data) {
    if (!skills.ContainsKey(data.specialty)) {
      return;
    }

    StatusIcon statusIcon = skills[data.specialty];
    statusIcon.ShowEffect();
  }

  public void OnAddWound(WoundType woundType) {
    // A wound type that already has an icon is ignored, so a repeated add does not create a second
    // icon.
    if (wounds.ContainsKey(woundType)) {
      return;
    }

    wounds[woundType] = CreateIcon(woundType.GetIconSprite(), (int)IconGroup.Wound, woundType.GetName(), string.Empty, woundType.GetDesc(), string.Empty);
  }

  public void OnRemoveWound(WoundType woundType) {
    if (!wounds.ContainsKey(woundType)) {
      return;
    }

    // The icon is removed first, then the map entry, so a later OnAddWound for this type creates a
    // new icon.
    RemoveIcon(wounds[woundType]);
    wounds.Remove(woundType);
  }

  public void ItemSkillActivated(ItemSkillContext itemSkillContext) {
    if (itemSkills.ContainsKey(itemSkillContext.data.itemSpecialty)) {
      return;
    }
    // An existing icon for the specialty makes this return above, so a repeated activation changes
    // nothing. ItemSkillUpdated is the only way to refresh an existing icon.
    itemSkills[itemSkillContext.data.itemSpecialty] = CreateIcon(itemSkillContext.data.GetIconSprite(),
      (int)IconGroup.ItemSkill, itemSkillContext.data.GetName(), itemSkillContext.data.GetDescCondition(), itemSkillContext.data.GetDesc(), itemSkillContext.data.GetDescAdd());
    StatusIcon itemSkillIcon = itemSkills[itemSkillContext.data.itemSpecialty];
    if (itemSkillContext.duration > 0) {
      // When the duration ends, the icon removes itself and frees its key so the skill can be
      // activated again.
      itemSkillIcon.StartDuration(itemSkillContext.duration, () => {
        RemoveIcon(itemSkillIcon);
          itemSkills.Remove(itemSkillContext.data.itemSpecialty);
      });
    }
    if (itemSkillContext.cooltime > 0) {
      itemSkillIcon.StartCooltime(itemSkillContext.cooltime, null);
    }
    // A positive maximum shows the stack display with that maximum. Otherwise a positive count is
    // set with -1 as the maximum, without calling ShowStack.
    if (itemSkillContext.maxStackCount > 0) {
      itemSkillIcon.ShowStack();
      itemSkillIcon.SetStack(itemSkillContext.stackCount, itemSkillContext.maxStackCount);
    }
    else if (itemSkillContext.stackCount > 0) {
      itemSkillIcon.SetStack(itemSkillContext.stackCount, -1);
    }
  }

  /// <summary>
  /// Never creates an icon; an unknown specialty is ignored. Unlike activation, a stack count of 0
  /// is also pushed here (&gt;= 0), so a stack can be cleared.
  /// </summary>
  public void ItemSkillUpdated(ItemSkillContext itemSkillContext) {
    if (!itemSkills.ContainsKey(itemSkillContext.data.itemSpecialty)) {
      return;
    }
    StatusIcon itemSkillIcon = itemSkills[itemSkillContext.data.itemSpecialty];
    if (itemSkillContext.duration > 0) {
      itemSkillIcon.StartDuration(itemSkillContext.duration, () => {
        RemoveIcon(itemSkillIcon);
        itemSkills.Remove(itemSkillContext.data.itemSpecialty);
      });
    }
    if (itemSkillContext.cooltime > 0) {
      itemSkillIcon.StartCooltime(itemSkillContext.cooltime, null);
    }
    if (itemSkillContext.maxStackCount > 0) {
      itemSkillIcon.ShowStack();
      itemSkillIcon.SetStack(itemSkillContext.stackCount, itemSkillContext.maxStackCount);
    }
    else if (itemSkillContext.stackCount >= 0) {
      itemSkillIcon.SetStack(itemSkillContext.stackCount, -1);
    }
  }

  public void ItemSkillDeactivated(ItemSkillContext itemSkillContext) {
    if (!itemSkills.ContainsKey(itemSkillContext.data.itemSpecialty)) {
      return;
    }

    RemoveIcon(itemSkills[itemSkillContext.data.itemSpecialty]);
    itemSkills.Remove(itemSkillContext.data.itemSpecialty);
  }

  /// <summary>
  /// Only items that FromItemData maps to a food type add a timed icon. Everything else returns
  /// here.
  /// </summary>
  public void OnUseItem(ItemData itemData) {
    TempEdibleType edibleType = FromItemData(itemData);
    if (edibleType == TempEdibleType.none) {
      return;
    }

    // A sool item adds two icons: sool for 10 seconds and mool for 5. Any other food type gets one
    // icon for 5 seconds.
    if (edibleType == TempEdibleType.sool) {
      AddEdibleItemIcon(edibleType, 10.0f);
      AddEdibleItemIcon(TempEdibleType.mool, 5.0f);
    }
    else {
      AddEdibleItemIcon(edibleType, 5.0f);
    }
  }

  /// <summary>
  /// Health food maps to bab. Stamina food maps to sool when IsAlcoholItem is true, otherwise to
  /// mool. Every other item maps to none.
  /// </summary>
  private TempEdibleType FromItemData(ItemData itemData) {
    if (!itemData.IsFoodItem()) {
      return TempEdibleType.none;
    } else {
      if (itemData.itemType == ItemType.HEALTH_FOOD) {
        return TempEdibleType.bab;
      } else if (itemData.itemType == ItemType.STAMINA_FOOD) {
        if (itemData.IsAlcoholItem()) {
          return TempEdibleType.sool;
        } else {
          return TempEdibleType.mool;
        }
      } else {
        return TempEdibleType.none;
      }
    }
  }

  /// <summary>
  /// Shows the banpa icon while the weapon is almost broken and removes it once it is not. The map
  /// check keeps repeated equipment events from stacking duplicates. This icon has no duration, so
  /// only this method removes it.
  /// </summary>
  private void UpdateWeaponStatus(Equipments equipments) {
    bool isWeaponAlmostBroken = equipments.IsWeaponAlmostBroken();
    TempEdibleType almostBrokenType = TempEdibleType.banpa;

    if (isWeaponAlmostBroken && !edibleItems.ContainsKey(almostBrokenType)) {
      string iconKey = "S" + (int)almostBrokenType;
      string statusName = LocalizationDB.Dynamic("Status_Effect/Name/반파");
      string statusDesc = LocalizationDB.Dynamic("Status_Effect/Desc/반파");
      StatusIcon statusIcon = CreateIcon(iconKey, (int)IconGroup.EdibleStatus, statusName, string.Empty, statusDesc, string.Empty);
      edibleItems[almostBrokenType] = statusIcon;
    } else if (!isWeaponAlmostBroken && edibleItems.ContainsKey(almostBrokenType)) {
      RemoveAlmostBrokenIcon();
    }
  }

  private void RemoveAlmostBrokenIcon() {
    RemoveIcon(edibleItems[TempEdibleType.banpa]);
    edibleItems.Remove(TempEdibleType.banpa);
  }

  /// <summary>
  /// The icon removes itself and its map entry when the given duration in seconds ends.
  /// </summary>
  private void AddEdibleItemIcon(TempEdibleType type, float cooltime) {
    string iconKey = "S" + (int)type;
    string strID = ((int)type).ToString();
    string statusName = LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Status_Name, strID);
    string statusDesc = LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Status_Desc, strID);
    StatusIcon statusIcon = CreateIcon(iconKey, (int)IconGroup.EdibleStatus, statusName, string.Empty, statusDesc, string.Empty);
    edibleItems[type] = statusIcon;
    statusIcon.StartDuration(cooltime, () => {
      RemoveIcon(statusIcon);
      edibleItems.Remove(type);
    });
  }

  /// <summary>
  /// Only refreshes effects that already have a key. An unknown type logs a warning and returns. A
  /// key mapped to null gets a new icon.
  /// </summary>
  public void StatusEffectUpdate(StatusEffect statusEffectStatus) {
    if (statusEffectStatus.statusEffectType == StatusEffectType.None) {
      return;
    }

    if (!statusEffects.ContainsKey(statusEffectStatus.statusEffectType)) {
      ArchLogger.Warning(string.Format("StatusEffects is not Contain :: {0}", statusEffectStatus.statusEffectType));
      return;
    }
    else {
      StatusIcon statusIcon = statusEffects[statusEffectStatus.statusEffectType];
      if (statusIcon == null) {
        PanelStatusIcon.IconGroup group = IconGroup.StatusEffect;
        // Avoid_My_Trap is sorted with the buffs, and every other effect type with the status
        // effects.
        if (statusEffectStatus.statusEffectType == StatusEffectType.Avoid_My_Trap) {
          group = IconGroup.StatusBuff;
        }
        statusIcon = CreateIcon(statusEffectStatus.GetIconSprite(), (int)group, statusEffectStatus.GetName(), string.Empty, statusEffectStatus.GetDesc(), statusEffectStatus.GetDesc_Add());
        statusEffects[statusEffectStatus.statusEffectType] = statusIcon;
      }
      // Sets the stack without calling ShowStack, unlike StatusEffectActivated.
      statusIcon.SetStack(statusEffectStatus.stack, 99999);
      if (statusEffectStatus.duration > 0) {
        // The entry is removed before StatusEffectDeactivated is raised. A later deactivate for
        // this type therefore finds no key and returns.
        statusIcon.StartDuration(statusEffectStatus.duration, () => {
          RemoveIcon(statusIcon);
          statusEffects.Remove(statusEffectStatus.statusEffectType);
          Ingame.inst.eventManager.StatusEffectDeactivated(statusEffectStatus.statusEffectType);
        });
      }
    }
  }

  /// <summary>
  /// Creates the icon on first activation and reuses it after that. A stack of 0 or less skips the
  /// stack display, and a duration of 0 or less leaves the icon until an explicit deactivate.
  /// </summary>
  public void StatusEffectActivated(StatusEffect statusEffectStatus) {
    if (statusEffectStatus.statusEffectType == StatusEffectType.None) {
      return;
    }

    if (!statusEffects.ContainsKey(statusEffectStatus.statusEffectType)) {
      PanelStatusIcon.IconGroup group = IconGroup.StatusEffect;
      if (statusEffectStatus.statusEffectType == StatusEffectType.Avoid_My_Trap) {
        group = IconGroup.StatusBuff;
      }
      statusEffects[statusEffectStatus.statusEffectType] = CreateIcon(statusEffectStatus.GetIconSprite(), (int)group, statusEffectStatus.GetName(), string.Empty, statusEffectStatus.GetDesc(), statusEffectStatus.GetDesc_Add());
    }

    StatusIcon statusIcon = statusEffects[statusEffectStatus.statusEffectType];
    if (statusEffectStatus.stack > 0) {
      statusIcon.ShowStack();
      statusIcon.SetStack(statusEffectStatus.stack, 99999);
    }
    if (statusEffectStatus.duration > 0) {
      statusIcon.StartDuration(statusEffectStatus.duration, () => {
        RemoveIcon(statusIcon);
        statusEffects.Remove(statusEffectStatus.statusEffectType);
        Ingame.inst.eventManager.StatusEffectDeactivated(statusEffectStatus.statusEffectType);
      });
    }
  }

  public void StatusEffectDeactivated(StatusEffectType statusEffectStatusType) {
    // The type None is never given an icon, so it is ignored here as well.
    if (statusEffectStatusType == StatusEffectType.None) {
      return;
    }

    bool contain = statusEffects.ContainsKey(statusEffectStatusType);
    if (!contain) {
      return;
    }

    RemoveIcon(statusEffects[statusEffectStatusType]);
    statusEffects.Remove(statusEffectStatusType);
  }

  /// <summary>
  /// Creates the icon on first activation, or reuses the existing one. Only a positive duration
  /// gives it a self-removal timer.
  /// </summary>
  public void FieldControlActivated(FieldStatusNoti fieldStatusNoti) {
    if (!fieldStatus.ContainsKey(fieldStatusNoti.fieldStatusSet.statusType)) {
      fieldStatus[fieldStatusNoti.fieldStatusSet.statusType] = CreateIcon(fieldStatusNoti.fieldStatusSet.GetIconSprite(), (int)IconGroup.FieldEffect, fieldStatusNoti.fieldStatusSet.GetName(), string.Empty, fieldStatusNoti.fieldStatusSet.GetDesc(), fieldStatusNoti.fieldStatusSet.GetDesc_Add());
    }

    StatusIcon statusIcon = fieldStatus[fieldStatusNoti.fieldStatusSet.statusType];
    if (fieldStatusNoti.fieldStatusSet.duration > 0) {
        statusIcon.StartDuration(fieldStatusNoti.fieldStatusSet.duration, () => {
            RemoveIcon(statusIcon);
            fieldStatus.Remove(fieldStatusNoti.fieldStatusSet.statusType);
        });
    }
  }

  public void FieldControlDeactivated(FieldStatusNoti fieldStatusNoti) {
    // The type NONE is ignored here, although activation does not check for it.
    if (fieldStatusNoti.fieldStatusSet.statusType == FieldStatusType.NONE) {
      return;
    }

    bool contain = fieldStatus.ContainsKey(fieldStatusNoti.fieldStatusSet.statusType);
    if (!contain) {
      return;
    }

    RemoveIcon(fieldStatus[fieldStatusNoti.fieldStatusSet.statusType]);
    fieldStatus.Remove(fieldStatusNoti.fieldStatusSet.statusType);
  }

  /// <summary>
  /// Returns false while a matching food icon is still active. For example, using sool while a mool
  /// icon is active returns false. Items that map to none check a key that is never stored, so they
  /// always return true.
  /// </summary>
  public bool IsRecoveryItemUsable(ItemData itemData) {
    TempEdibleType edibleType = FromItemData(itemData);
    if (edibleType == TempEdibleType.sool) {
      bool containsSoolFood = edibleItems.ContainsKey(TempEdibleType.sool);
      bool containsMoolFood = edibleItems.ContainsKey(TempEdibleType.mool);
      return !(containsSoolFood || containsMoolFood);
    } else {
      bool contains = edibleItems.ContainsKey(edibleType);
      return !contains;
    }
  }

  // projectile(bullet, arrow, throwing-stone) quantity UI status update.
  public void UpdateEquipments(Equipments equipments) {
    // THROW always uses one id. GUN and BOW switch to a second id when the projectile quantity is
    // 0. Any other weapon type leaves the id at 0.
    WeaponType weaponType = equipments.GetEquipedWeaponType();
    int projectileIconIndex = 0;
    switch (weaponType) {
      case WeaponType.THROW:
        projectileIconIndex = 100050;
        break;
      case WeaponType.GUN:
        projectileIconIndex = 100010;
        if (equipments.GetProjectileQuantity() == 0) {
          projectileIconIndex = 100020;
        }
        break;
      case WeaponType.BOW:
        projectileIconIndex = 100030;
        if (equipments.GetProjectileQuantity() == 0) {
          projectileIconIndex = 100040;
        }
        break;
    }

    // With no projectile weapon equipped, the current icon and its id are cleared.
    if (projectileIconIndex == 0) {
      if (projectileIcon != null) {
        RemoveIcon(projectileIcon);
        projectileIcon = null;
        projectileIconId = 0;
      }
      return;
    }

    // An unchanged id only updates the count. A changed id, for example when a gun's quantity
    // rises from 0, replaces the icon with one built from the new id's sprite and text.
    if (projectileIconId == projectileIconIndex) {
      projectileIcon.SetStack(equipments.GetProjectileQuantity(), 99999);
    } else {
      projectileIconId = projectileIconIndex;

      if (projectileIcon != null) {
        RemoveIcon(projectileIcon);
        projectileIcon = null;
      }

      var iconKey = "S" + projectileIconIndex;
      var strID = ((int)projectileIconIndex).ToString();
      var statusName = LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Status_Name, strID);
      var statusDesc = LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Status_Desc, strID);
      projectileIcon = CreateIcon(iconKey, (int)IconGroup.Projectile, statusName, string.Empty, statusDesc, string.Empty);
      projectileIcon.SetStack(equipments.GetProjectileQuantity(), 99999);
    }
  }
}

/*
 * Keeps the match state for one game: field statuses and minimap flags in a FieldInfomation,
 * per-player enemy records in an AllEnemyInfomation, and night, mode, chat and memory-size
 * settings copied from MyInfoData. Update copies the settings first, then rebuilds enemies, then
 * fields. Each mutator writes into the shared field or enemy store and then calls an
 * IngameEventManager method so listeners can redraw. The restricted and warning lists exist both
 * as plain int lists and as per-field statuses, and SetFieldInfo keeps the two in step.
 * ScenarioGameContext builds the same stores without MyInfoData and can set one field's status
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using BlackSurvival.Model;
using UnityEngine;

public class GameContext
{
    public enum IngameStatus
    {
        None,
        Idle,
        Searching,
        Battle,
        FieldCasting
    }

    /// <summary>
    /// Fixed value returned by GetReopenFieldStep; unlike restrictionFieldStep it is never read
    /// from MyInfoData.
    /// </summary>
    private const int ReopenFieldStep = 5;

    public IngameEventManager eventManager;
    
    protected AllEnemyInfomation allEnemyInfos;

    protected FieldInfomation fieldInfomation;

    public IngameStatus gameStatus;

    protected List<int> restrictedFieldTypes;

    protected List<int> reservedRestrictFieldTypes;

    private bool isNight;

    /// <summary>
    /// Stays 15 until Update overwrites it with MyInfoData.memoryItemSize; the parameterless
    /// constructor never calls Update, so instances built that way keep 15.
    /// </summary>
    private int maxMemoryItemCount = 15;

    /// <summary>
    /// Raw mode number from MyInfoData; PlayMode casts it to the enum on every read.
    /// </summary>
    private int mode;

    private bool isChatRestricted;

    private int restrictionFieldStep;

    public MinimapSkillType skillType;

    /// <summary>
    /// Leaves both stores and both field lists null; a subclass using this constructor has to
    /// create them before any other member runs, as ScenarioGameContext does.
    /// </summary>
    public GameContext()
    {
        allEnemyInfos = null;
        fieldInfomation = null;
    }

    /// <summary>
    /// The stores and lists have to exist before Update, because Update writes enemies into
    /// allEnemyInfos and field statuses into fieldInfomation.
    /// </summary>
    public GameContext(IngameEventManager eventManager, MyInfoData myInfoData)
    {
        this.eventManager = eventManager;
        allEnemyInfos = new AllEnemyInfomation();
        fieldInfomation = new FieldInfomation();

        restrictedFieldTypes = new List<int>();
        reservedRestrictFieldTypes = new List<int>();
        Update(myInfoData);
    }

    /// <summary>
    /// Can be called again with fresh data. Field statuses are rebuilt from scratch each time,
    /// while enemy records are passed to SetEnemyInfomation without allEnemyInfos being cleared
    /// first.
    /// </summary>
    public void Update(MyInfoData myInfoData)
    {
        isNight = myInfoData.isNight;
        mode = myInfoData.mode;
        maxMemoryItemCount = myInfoData.memoryItemSize;
        isChatRestricted = myInfoData.GetChatRestricted();
        restrictionFieldStep = myInfoData.restrictionFieldStep;

        InitAllEnemy(myInfoData);

        InitField(myInfoData);
    }
    
    public PlayMode PlayMode { get { return (PlayMode)mode; } }

    public AllEnemyInfomation allEnemyInfomation
    {
        get { return allEnemyInfos; }
    }
    
    public FieldInfomation fieldInfo
    {
        get { return fieldInfomation; }
    }

    public int MaxMemoryItemCount
    {
        get { return maxMemoryItemCount; }
    }

    public bool IsChatRestricted
    {
        get { return isChatRestricted; }
    }

    public bool IsNight
    {
        get { return isNight; }
    }

    public int GetRestrictionFieldStep
    {
        get { return restrictionFieldStep; }
    }

    public int GetReopenFieldStep
    {
        get { return ReopenFieldStep; }
    }

    public void SetNight(bool isNight)
    {
        this.isNight = isNight;

        eventManager.DayAndNightUpdated(isNight);
    }

    /// <summary>
    /// Sets every field listed in GameDB back to Normal with a remain count of 0, then re-marks the
    /// player's current field when an Ingame instance exists. The lists are cleared in place, so a
    /// list handed out by GetRestrictedFieldTypes or earlier passed into SetFieldInfo is emptied as
    /// well.
    /// </summary>
    public void ResetFieldInformation()
    {
        if (fieldInfomation.fieldInfos != null)
        {
            restrictedFieldTypes.Clear();
            reservedRestrictFieldTypes.Clear();
        }

        List<FieldTypeData> fields = GameDB.fieldType.FindAll();
        foreach (FieldTypeData item in fields)
        {
            fieldInfomation.SetFieldInfo(item.code, FieldStatus.Normal, 0);
        }

        if (Ingame.inst != null)
        {
            UpdateMyPlace(Ingame.inst.player.currentFieldType);
        }
    }

    /// <summary>
    /// START_FIELD and RANDOM both mark the RANDOM entry as the current place; any other code marks
    /// itself. If that code is not a key of fieldInfos, UpdateMyPlace returns and the mark left by
    /// ResetFieldInformation stays.
    /// </summary>
    public void InitField(MyInfoData myInfoData)
    {
        ResetFieldInformation();
        SetFieldInfo(myInfoData.restrictedFieldTypes, myInfoData.willRestrictFieldTypes, myInfoData.remainRestrictionCounts, myInfoData.restrictionFieldStep);

        if (myInfoData.fieldType == (int)FieldType.START_FIELD || myInfoData.fieldType == (int)FieldType.RANDOM)
        {
            UpdateMyPlace((int)FieldType.RANDOM);
        }
        else
        {
            UpdateMyPlace(myInfoData.fieldType);
        }
    }

    public bool IsRestrictedField(int fieldType)
    {
        return restrictedFieldTypes.Contains(fieldType);
    }

    public bool IsWarningField(int fieldType)
    {
        return reservedRestrictFieldTypes.Contains(fieldType);
    }

    public List<int> GetRestrictedFieldTypes()
    {
        return restrictedFieldTypes;
    }

    public List<int> GetWarningFieldTypes()
    {
        return reservedRestrictFieldTypes;
    }
    /// <summary>
    /// A null list argument keeps the stored list, so a call with only restricted fields leaves
    /// warnings untouched. restrictionFieldStep, by contrast, is overwritten on every call and
    /// becomes 0 when omitted. The lists are stored by reference, not copied.
    /// </summary>
    public void SetFieldInfo(List<int> restrictedFieldTypes, List<int> warningFieldType = null, Dictionary<int, int> remainRestrictionCounts = null, int restrictionFieldStep = 0)
    {
        this.restrictionFieldStep = restrictionFieldStep;

        if (restrictedFieldTypes != null)
        {
            this.restrictedFieldTypes = restrictedFieldTypes;
        }

        if (warningFieldType != null)
        {
            this.reservedRestrictFieldTypes = warningFieldType;
        }

        // Listeners receive the raw lists before the per-field statuses below are recomputed;
        // UpdateField fires only after every status is written.
        eventManager.UpdateRestrictedField(this.restrictedFieldTypes, this.reservedRestrictFieldTypes);

        // Each field gets one status, and Ban wins over PreBan. Example: restricted [3] and
        // warning [3, 5] give field 3 Ban, field 5 PreBan and the rest Normal. A field missing
        // from remainRestrictionCounts gets a remain count of 0.
        foreach (var field in fieldInfomation.fieldInfos)
        {
            int remainCount = 0;
            if (remainRestrictionCounts != null && remainRestrictionCounts.ContainsKey(field.Key))
            {
                remainCount = remainRestrictionCounts[field.Key];
            }

            if (this.restrictedFieldTypes == null && reservedRestrictFieldTypes == null)
            {
                fieldInfomation.SetFieldInfo(field.Key, FieldStatus.Normal, remainCount);
                continue;
            }

            if (this.restrictedFieldTypes != null && this.restrictedFieldTypes.Contains(field.Key))
            {
                fieldInfomation.SetFieldInfo(field.Key, FieldStatus.Ban, remainCount);
                continue;
            }

            if (reservedRestrictFieldTypes != null && reservedRestrictFieldTypes.Contains(field.Key))
            {
                fieldInfomation.SetFieldInfo(field.Key, FieldStatus.PreBan, remainCount);
                continue;
            }

            fieldInfomation.SetFieldInfo(field.Key, FieldStatus.Normal, remainCount);
        }

        eventManager.UpdateField();
    }

    /// <summary>
    /// Does nothing in the base class; ScenarioGameContext overrides it to write a status straight
    /// into fieldInfos.
    /// </summary>
    public virtual void SetFieldInfo(int type, FieldStatus status)
    {
        // Do Nothin
    }
    
    /// <summary>
    /// Returns false for any field code that is not in fieldInfos, whatever status is asked for.
    /// </summary>
    public bool IsSameFieldStatus(int _Field, FieldStatus status)
    {
        if (fieldInfomation.fieldInfos.ContainsKey(_Field) && fieldInfomation.fieldInfos[_Field].status == status)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A null argument is logged and returns with no event. An empty dictionary clears every robot
    /// flag through ClearRobot. Otherwise each field's flag follows whether its code is a key of
    /// robotResult, so the result replaces the previous state. Both non-null paths raise one
    /// ManlessRobot update.
    /// </summary>
    public void SetMinimapRobot(Dictionary<int, InstalledRobot> robotResult = null)
    {
        if (robotResult == null)
        {
            ArchLogger.Error("installedRobots is Null");
            return;
        }

        if (robotResult.Count == 0 )
        {
            fieldInfomation.ClearRobot();
        }
        else
        {
            foreach (var field in fieldInfomation.fieldInfos)
            {
                if (robotResult.ContainsKey(field.Key))
                {
                    fieldInfomation.fieldInfos[field.Key].installedRobot = true;
                }
                else
                {
                    fieldInfomation.fieldInfos[field.Key].installedRobot = false;
                }
            }
        }

        eventManager.UpdateFieldBySkill(MinimapSkillType.ManlessRobot, 0f);
    }

    /// <summary>
    /// Replaces both zone overlays. Every peace and no-search flag is cleared first, then set again
    /// only for PEACE_ZONE and NO_SEARCH_ITEM entries whose field exists. Other statuses and
    /// unknown field codes are skipped. Both skill updates are raised even when nothing was set.
    /// </summary>
    public void EnableMinimapIcon(List<FieldTypeStatus> locations)
    {
        if (locations == null)
        {
            ArchLogger.Error("MinimapLocations is Null");
            return;
        }

        fieldInfomation.ClearPeaceZone();
        fieldInfomation.ClearNoItemSearchZone();

        for (int i = 0; i < locations.Count; i++)
        {
            FieldTypeStatus location = locations[i];
            int minimapPlace = location.fieldType;

            if (location.fieldStatus != FieldStatusType.PEACE_ZONE &&
                location.fieldStatus != FieldStatusType.NO_SEARCH_ITEM)
            {
                continue;
            }

            if (fieldInfomation.fieldInfos.ContainsKey(minimapPlace))
            {
                if (location.fieldStatus == FieldStatusType.PEACE_ZONE)
                {
                    fieldInfomation.fieldInfos[minimapPlace].peaceZone = true;
                }

                if (location.fieldStatus == FieldStatusType.NO_SEARCH_ITEM)
                {
                    fieldInfomation.fieldInfos[minimapPlace].noItemSearchZone = true;
                }
            }
        }

        eventManager.UpdateFieldBySkill(MinimapSkillType.PeaceZone, 0f);
        eventManager.UpdateFieldBySkill(MinimapSkillType.NoItemSearchZone, 0f);
    }

    /// <summary>
    /// Only the first non-empty argument is applied, in the order Azael, SuperEye, HideAndSeek;
    /// later arguments are ignored. With all three null or empty, the update is still raised with
    /// MinimapSkillType.None.
    /// </summary>
    public void EnableMinimapSkill(Dictionary<long, int> AzaelResult = null, Dictionary<int, int> SuperEyeResult = null, List<int> HideAndSeekResult = null)
    {
        MinimapSkillType mapSkill = MinimapSkillType.None;

        if(AzaelResult != null && AzaelResult.Count > 0)
        {
            mapSkill = MinimapSkillType.Azael;

            foreach (KeyValuePair<long, int> azaelList in AzaelResult)
            {
                // Each key is added once to the corpse list of the field named by its value; keys
                // already present and unknown fields are skipped. Earlier corpse entries are never
                // removed here.
                if (fieldInfomation.fieldInfos.ContainsKey(azaelList.Value) &&
                    !fieldInfomation.fieldInfos[azaelList.Value].corpse.Contains(azaelList.Key))
                {
                    fieldInfomation.fieldInfos[azaelList.Value].corpse.Add(azaelList.Key);
                }
            }
        }
        else if (SuperEyeResult != null && SuperEyeResult.Count > 0)
        {
            mapSkill = MinimapSkillType.SuperEye;

            foreach (var field in fieldInfomation.fieldInfos)
            {
                if (SuperEyeResult.ContainsKey(field.Key))
                {
                    // A field that already holds a nonzero mob keeps it, only fields at 0 take the
                    // new value, and fields absent from the result drop to 0. Example: mob 2 with
                    // result 5 stays 2, and mob 0 with result 5 becomes 5.
                    if (field.Value.mob == 0)
                    {
                        field.Value.mob = SuperEyeResult[field.Key];
                    }
                }
                else
                {
                    if (field.Value.mob != 0)
                    {
                        field.Value.mob = 0;
                    }
                }
            }
        }
        else if(HideAndSeekResult != null && HideAndSeekResult.Count > 0)
        {
            mapSkill = MinimapSkillType.HieAndSeek;

            foreach (var field in fieldInfomation.fieldInfos)
            {
                // Flags are only set here, never cleared; RemoveMapskill resets seekPlace.
                if (HideAndSeekResult.Contains(field.Key))
                {
                    field.Value.seekPlace = true;
                }
            }
        }

        eventManager.UpdateFieldBySkill(mapSkill, 0f);
    }

    /// <summary>
    /// Clears seekPlace only; corpse, mob, zone and robot data stay as they are.
    /// </summary>
    public void RemoveMapskill()
    {
        foreach (var field in fieldInfomation.fieldInfos)
        {
            if (field.Value.seekPlace)
            {
                field.Value.seekPlace = false;
            }
        }
    }

    /// <summary>
    /// Maps each skill to the MiniMapData value its icon follows. None and any unlisted type return
    /// false.
    /// </summary>
    public bool IsEnableIcon(MinimapSkillType type, MiniMapData data)
    {
        switch (type)
        {
            case MinimapSkillType.Azael:
                return data.corpse.Count == 0 ? false : true;
            case MinimapSkillType.HieAndSeek:
                return data.seekPlace;
            case MinimapSkillType.SuperEye:
                return data.mob == 0 ? false : true;
            case MinimapSkillType.PeaceZone:
                return data.peaceZone;
            case MinimapSkillType.NoItemSearchZone:
                return data.noItemSearchZone;
            case MinimapSkillType.ManlessRobot:
                return data.installedRobot;
        }

        return false;
    }

    /// <summary>
    /// Passing counts turns radar mode on and replaces every field's user count, with fields
    /// missing from info set to 0. Passing null turns radar off and zeroes all counts.
    /// UpdateMyPlace then runs; with radar off it sets the current field to 1, so a null call
    /// leaves every count at 0 except the current field at 1. Ingame.inst must be set.
    /// </summary>
    public void UseFieldRader(Dictionary<int, int> info = null)
    {
        if (info != null)
        {
            fieldInfomation.UseRader(true);
            foreach (int field in fieldInfomation.fieldInfos.Keys)
            {
                if (fieldInfomation.fieldInfos[field].userCount > 0)
                {
                    fieldInfomation.fieldInfos[field].userCount = 0;
                }
                if (info.ContainsKey(field))
                {
                    fieldInfomation.fieldInfos[field].userCount = info[field];
                }
            }
        }
        else
        {
            fieldInfomation.UseRader(false);
            foreach (int field in fieldInfomation.fieldInfos.Keys)
            {
                if (fieldInfomation.fieldInfos[field].userCount > 0)
                {
                    fieldInfomation.fieldInfos[field].userCount = 0;
                }
            }
        }

        UpdateMyPlace(Ingame.inst.player.currentFieldType);
        eventManager.UpdateField();
    }

    /// <summary>
    /// Counts Ban statuses in fieldInfos rather than the length of restrictedFieldTypes, so list
    /// codes with no field entry are not counted.
    /// </summary>
    public int GetRestrictFieldCount()
    {
        int count = 0;
        foreach(int field in fieldInfomation.fieldInfos.Keys)
        {
            if(fieldInfomation.fieldInfos[field].status == FieldStatus.Ban)
            {
                count ++;
            }
        }
        return count;
    }

    /// <summary>
    /// An unknown code changes nothing, not even the old mark. Otherwise exactly one field ends
    /// with isMyPlace set. Outside radar mode that field's user count is forced to 1; in radar mode
    /// the count written by UseFieldRader is kept.
    /// </summary>
    public void UpdateMyPlace(int fieldType)
    {
        if(!fieldInfomation.fieldInfos.ContainsKey(fieldType))
        {
            return;
        }

        foreach (int field in fieldInfomation.fieldInfos.Keys)
        {
            if (!fieldInfomation.fieldInfos[field].isMyPlace)
            {
                continue;
            }

            fieldInfomation.fieldInfos[field].isMyPlace = false;
        }
        fieldInfomation.fieldInfos[fieldType].isMyPlace = true;

        if (!fieldInfomation.isRader)
        {
            fieldInfomation.fieldInfos[fieldType].userCount = 1;
        }
    }

    /// <summary>
    /// Placeholders from allInformations are written first, then the full records from
    /// fieldCharacter.enemyInformations go through EnemyFindUpdated, which raises EnemyUpdated once
    /// per record. fieldCharacter itself must not be null.
    /// </summary>
    private void InitAllEnemy(MyInfoData myInfoData)
    {
        if (myInfoData.allInformations != null && myInfoData.allInformations.Count > 0)
        {
            InitAllEnemy(myInfoData.allInformations);
        }
        
        if (myInfoData.fieldCharacter.enemyInformations == null || myInfoData.fieldCharacter.enemyInformations.Count == 0)
        {
            return;
        }

        Dictionary<string, EnemyInfomation> enemyinfos = myInfoData.fieldCharacter.enemyInformations;

        foreach (EnemyInfomation enemyInfomation in enemyinfos.Values)
        {
            EnemyFindUpdated(enemyInfomation);
        }
    }

    /// <summary>
    /// Builds one placeholder per player and skips the entry whose nickname matches the lobby user.
    /// Only the nickname and Dead are copied; level 0, skin 0 and elapsed 3600 fill the rest. One
    /// EnemyUpdated event follows the whole list, even an empty one.
    /// </summary>
    public void InitAllEnemy(List<EnemyInfomation> joinEnemyInfos)
    {
        for (int i = 0; i < joinEnemyInfos.Count; i++)
        {
            if (joinEnemyInfos[i].userNickname == LobbyResult.user.nickname)
            {
                continue;
            }

            EnemyInfomation dummyEnemyInfo = new EnemyInfomation();
            dummyEnemyInfo.userNickname = joinEnemyInfos[i].userNickname;
            dummyEnemyInfo.Dead = joinEnemyInfos[i].Dead;
            dummyEnemyInfo.FieldCharacterLevel = 0;
            dummyEnemyInfo.EncounterElapsedSec = 3600;   //MAX
            dummyEnemyInfo.activeCharacterSkinType = 0;

            allEnemyInfos.SetEnemyInfomation(dummyEnemyInfo);
        }

        eventManager.EnemyUpdated();
    }

    public void EnemyFindUpdated(EnemyInfomation enemyInfo)
    {
        allEnemyInfos.SetEnemyInfomation(enemyInfo);
        eventManager.EnemyUpdated();
    }

    /// <summary>
    /// True only for a known enemy whose mute flag is set; empty or unknown names give false.
    /// </summary>
    public bool IsEnemyMute(string enemyName)
    {
        if (string.IsNullOrEmpty(enemyName))
        {
            return false;
        }

        EnemyInfomation enemyInfo = allEnemyInfos.GetEnemyInfomation(enemyName);
        if (enemyInfo == null)
        {
            return false;
        }
        
        if(enemyInfo.mute == false)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only records already in allEnemyInfos are updated. Unknown nicknames are ignored, so this
    /// never adds enemies. Level, encounter time, Dead and mute are copied onto the stored object.
    /// </summary>
    public void EnemyDefaultUpdated(Dictionary<string, EnemyInfomation> _enemyInfos)
    {
        foreach(var _enemyInfo in _enemyInfos.Values)
        {
            EnemyInfomation enemyInfo = allEnemyInfos.GetEnemyInfomation(_enemyInfo.userNickname);
            if (enemyInfo != null)
            {
                enemyInfo.FieldCharacterLevel = _enemyInfo.FieldCharacterLevel;
                enemyInfo.EncounterElapsedSec = _enemyInfo.EncounterElapsedSec;
                enemyInfo.Dead = _enemyInfo.Dead;
                enemyInfo.mute = _enemyInfo.mute;

                //SPECIAL CASE: activeCharacterSkinType is cached from lobby and there are no further changes after joining ingame.
                //              So activeCharacterSkinType needs to be kept as is.

                allEnemyInfos.SetEnemyInfomation(enemyInfo);
            }
        }

        eventManager.EnemyUpdated();
    }

    public EnemyInfomation GetEnemyInfomation(string nickname)
    {
        EnemyInfomation enemyInfo = allEnemyInfos.GetEnemyInfomation(nickname);
        return enemyInfo;
    }

    /// <summary>
    /// When no record exists, a new one with placeholder values goes to SetMyInfomation. The skin
    /// is then assigned on the record in either case.
    /// </summary>
    public void SetEnemySkinType(string nickname, int skinType)
    {
        EnemyInfomation enemyInfo = GetEnemyInfomation(nickname);

        if(enemyInfo == null)
        {
            enemyInfo = new EnemyInfomation();

            enemyInfo.userNickname = nickname;
            enemyInfo.Dead = false;
            enemyInfo.FieldCharacterLevel = 0;
            enemyInfo.EncounterElapsedSec = 3600;   //MAX
            enemyInfo.activeCharacterSkinType = skinType;

            allEnemyInfos.SetMyInfomation(enemyInfo);
        }

        enemyInfo.activeCharacterSkinType = skinType;
    }

    /// <summary>
    /// Both the player's own nickname and an unknown nickname return 0.
    /// </summary>
    public int GetEnemySkinType(string nickname)
    {
        if(nickname.Equals(Ingame.inst.player.GetMyNickname()) == true)
        {
            return 0;
        }

        EnemyInfomation enemyInfo = GetEnemyInfomation(nickname);
        if (enemyInfo == null)
        {
            return 0;   //Default
        }

        return enemyInfo.activeCharacterSkinType;
    }

    /// <summary>
    /// Counts every record in allEnemyInfos.enemyInfos whose Dead flag is false.
    /// </summary>
    public int GetAliveCount()
    {
        int count = 0;
        foreach (var enemy in allEnemyInfos.enemyInfos)
        {
            if (!enemy.Value.Dead)
            {
                count++;
            }
        }
        
        return count;
    }

    /// <summary>
    /// Asks the item's placement data for its index-0 entry with restricted fields excluded and
    /// returns that entry's field code, or NONE when no entry comes back. Warning fields are not
    /// excluded.
    /// </summary>
    public FieldType GetAcquirableFieldType(ItemData itemData)
    {
        PlacedItemData pil = GameDB.fieldType.FindPlacedItemData(itemData.code);
        PlacedItemData.Entry fieldTypeCode = pil.AtIndexExclude(0, restrictedFieldTypes);

        if (fieldTypeCode != null)
        {
            return (FieldType)fieldTypeCode.fieldTypeCode;
        }

        return FieldType.NONE;
    }

    /// <summary>
    /// Lists the item's placement fields outside restrictedFieldTypes, tagging those in the warning
    /// list PreBan and the rest Normal. Returns null, not an empty map, when no field is left.
    /// </summary>
    public Dictionary<int, FieldStatus> GetAcquirableAllFieldType(ItemData itemData)
    {
        PlacedItemData pil = GameDB.fieldType.FindPlacedItemData(itemData.code);
        List<PlacedItemData.Entry> fieldTypeCodes = pil.GetExclude(restrictedFieldTypes);

        if (fieldTypeCodes.Count > 0)
        {
            Dictionary<int, FieldStatus> result = new Dictionary<int, FieldStatus>();

            for(int i =0; i < fieldTypeCodes.Count; i++)
            {
                if (reservedRestrictFieldTypes.Contains(fieldTypeCodes[i].fieldTypeCode))
                {
                    result.Add(fieldTypeCodes[i].fieldTypeCode, FieldStatus.PreBan);
                }
                else
                {
                    result.Add(fieldTypeCodes[i].fieldTypeCode, FieldStatus.Normal);
                }
            }

            return result;
        }

        return null;
    }

    /// <summary>
    /// Like GetAcquirableAllFieldType, but restricted fields are kept and tagged Ban. The warning
    /// list is checked first, so a code in both lists is tagged PreBan here. Returns null for an
    /// item with no placement entries.
    /// </summary>
    public Dictionary<int, FieldStatus> GetPlacedFields(ItemData itemData)
    {
        PlacedItemData pil = GameDB.fieldType.FindPlacedItemData(itemData.code);
        List<PlacedItemData.Entry> fieldTypeCodes = pil.entries;

        if (fieldTypeCodes.Count > 0)
        {
            Dictionary<int, FieldStatus> result = new Dictionary<int, FieldStatus>();

            for (int i = 0; i < fieldTypeCodes.Count; i++)
            {
                if (reservedRestrictFieldTypes.Contains(fieldTypeCodes[i].fieldTypeCode))
                {
                    result.Add(fieldTypeCodes[i].fieldTypeCode, FieldStatus.PreBan);
                }
                else if(restrictedFieldTypes.Contains(fieldTypeCodes[i].fieldTypeCode))
                {
                    result.Add(fieldTypeCodes[i].fieldTypeCode, FieldStatus.Ban);
                }
                else
                {
                    result.Add(fieldTypeCodes[i].fieldTypeCode, FieldStatus.Normal);
                }
            }

            return result;
        }

        return null;
    }

    public bool IsForeverRestriction(int field)
    {
        return fieldInfomation.IsForeverRestriction(field);
    }

    public bool IsReservedForeverRestriction(int field)
    {
        return fieldInfomation.IsForeverRestriction(field);
    }
}

/// <summary>
/// Scenario variant built without MyInfoData. It creates the stores and empty lists itself, resets
/// all fields to Normal and holds an action result stack. Its SetFieldInfo override edits one
/// field's status directly.
/// </summary>
public class ScenarioGameContext : GameContext
{
    public Stack<ActionResult> actionResultStack;

    public ScenarioGameContext(bool isScenario, IngameEventManager eventManager)
    {
        this.eventManager = eventManager;
        allEnemyInfos = new AllEnemyInfomation();
        fieldInfomation = new FieldInfomation();

        restrictedFieldTypes = new List<int>();
        reservedRestrictFieldTypes = new List<int>();

        ResetFieldInformation();

        // Created empty; nothing in this class pushes to it.
        actionResultStack = new Stack<ActionResult>();
    }

    /// <summary>
    /// Codes not in fieldInfos are ignored. The lists stay unchanged and no event is raised.
    /// </summary>
    public override void SetFieldInfo(int type, FieldStatus status)
    {
        if (fieldInfomation.fieldInfos.ContainsKey(type))
        {
            fieldInfomation.fieldInfos[type].status = status;
        }
    }
}

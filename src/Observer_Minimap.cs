/*
 * Drives the observer's minimap panel, showing each map field's ban state, the enemies last seen
 * there and any skill icons placed on it. On first refresh it builds one FieldObject per field
 * type from the child objects "Map/{n}". Later field-update events push ban status and enemy
 * markers into those entries. Skill-update events add or remove per-field icons through
 * ViewIconBySkill. The three dictionaries are keyed by field type number, and _Awake must create
 * them before the first SetFieldObject call fills them.
 */
using System.Collections.Generic;
using UnityEngine;
using BlackSurvival.Model;
using System.Linq;
using System;

public class Observer_Minimap : Ingame_Panel<Observer_Minimap> 
{
    private const int MAP_NONE = 0;
    private const int MAP_GATE = 23;
    /// <summary>
    /// Filled once, on the first SetFieldObject call, and shares its key set with UserLocateField.
    /// </summary>
    private Dictionary<int, FieldObject> CurrentFieldStatus;
    /// <summary>
    /// Keys are added lazily in ViewIconBySkill; each list holds at most one icon per skill type
    /// because every add first checks Exists for that type.
    /// </summary>
    private Dictionary<int, List<FieldMapSkillIcon>> SkillObjects;
    /// <summary>
    /// Emptied and refilled on every later SetFieldObject call with the living enemies bucketed by
    /// field.
    /// </summary>
    private Dictionary<int, List<EnemyInfomation>> UserLocateField;
    private UITexture MapBackGround;
    private int MoveFieldType;
    /// <summary>
    /// Last skill type passed to ViewIconBySkill other than PeaceZone and NoItemSearchZone; OnClose
    /// uses it to clean up one-shot icons.
    /// </summary>
    MinimapSkillType skillType;
    /// <summary>
    /// The dictionaries must exist before SetFieldObject runs; it finds CurrentFieldStatus empty
    /// and so builds every field entry.
    /// </summary>
    protected override void _Awake()
    {
        SetOption(Options.Closable);
        CurrentFieldStatus = new Dictionary<int, FieldObject>();
        UserLocateField = new Dictionary<int, List<EnemyInfomation>>();
        SkillObjects = new Dictionary<int, List<FieldMapSkillIcon>>();
        MapBackGround = transform.FindChild("Spr_MapLine").GetComponent<UITexture>();
        MapBackGround.mainTexture = ModelEncoder.GetMapBackGround();
        SetFieldObject();
        SetEventManager();
        skillType = MinimapSkillType.None;
    }
    /// <summary>
    /// Only logs an error when there is no socket instance outside scenario mode.
    /// </summary>
    protected override void OnInit()
    {
        if (Ingame_Socket.Instance == null && !GlobalData.IsScenarioMode)
        {
            ArchLogger.Error("[Ingame_MiniMap.Start] socket is null");
            return;
        }
    }

    /// <summary>
    /// For one-shot skill types, clears the map skill in the game and destroys that type's icon on
    /// every field.
    /// </summary>
    protected override void OnClose()
    {
        if (skillType.IsOneShot())
        {
            Ingame.inst.game.RemoveMapskill();
            RemoveSkillIconAll(skillType);
        }
    }

    void SetEventManager()
    {
        Ingame.inst.game.eventManager.OnFieldUpdate += SetFieldObject;
        Ingame.inst.game.eventManager.OnFieldUpdateBySkill += ViewIconBySkill;
    }
    /// <summary>
    /// Handlers are detached only while Ingame.inst still exists.
    /// </summary>
    protected override void _OnDestroy()
    {
        if (Ingame.inst != null)
        {
            Ingame.inst.game.eventManager.OnFieldUpdate -= SetFieldObject;
            Ingame.inst.game.eventManager.OnFieldUpdateBySkill -= ViewIconBySkill;
        }
    }

    /// <summary>
    /// Grays or restores each field's SuperEye icon by whether the field's key is in
    /// deadMonsterMap; only keys are read. Example: total {3:5, 7:2} and dead {3:5} gray field 3's
    /// icon and restore field 7's.
    /// </summary>
    public void SetGrayScaleDeadMonster(Dictionary<int, int> deadMonsterMap, Dictionary<int, int> totalMonsterMap)
    {
        // Returns early if both maps are null or either map is empty.
        if(deadMonsterMap == null && totalMonsterMap == null)
        {
            return;
        }

        if (deadMonsterMap != null && deadMonsterMap.Count <= 0)
        {
            return;
        }
        if (totalMonsterMap != null && totalMonsterMap.Count <= 0)
        {
            return;
        }

        foreach (var map in totalMonsterMap)
        {
            if (SkillObjects[map.Key].Exists(x => x.GetSkillType() == MinimapSkillType.SuperEye))
            {
                FieldMapSkillIcon smil = SkillObjects[map.Key].Find(data => data.GetSkillType() == MinimapSkillType.SuperEye);
                if (deadMonsterMap != null && deadMonsterMap.Keys.Contains(map.Key))
                {
                    smil.SetGrayScale(true);
                }
                else
                {
                    smil.SetGrayScale(false);
                }
            }
        }
    }
    /// <summary>
    /// Works in two modes: it builds the entries when none exist, and otherwise refreshes the
    /// existing entries.
    /// </summary>
    public void SetFieldObject()
    {
        if (CurrentFieldStatus.Count <= 0)
        {
            // Covers rows 1 to count-1, skipping MAP_GATE. With 25 rows this gives keys 1 to 24
            // without 23. Key 0 (MAP_NONE) never gets an entry.
            for (int i = 1; i < GameDB.fieldType.FindAll().Count; i++)
            {
                if (i == MAP_GATE)
                {
                    continue;
                }
                Observer_Minimap.FieldObject fd = new Observer_Minimap.FieldObject(GetFieldObject(i));
                CurrentFieldStatus.Add(i, fd);
                UserLocateField.Add(i, new List<EnemyInfomation>());
            }
        }
        else
        {
            
            // Applies each field's status from fieldInfos, which must hold every key, and clears
            // old markers before enemies are placed again.
            foreach (int key in CurrentFieldStatus.Keys)
            {
                CurrentFieldStatus[key].SetFieldObject((Ingame.inst.game.fieldInfo.fieldInfos[key]));
                CurrentFieldStatus[key].RemoveAllFieldPlayer();
                UserLocateField[key].Clear();
            }

            // Enemies on MAP_GATE or MAP_NONE are skipped because those fields have no entry. Dead
            // enemies are not shown.
            foreach (EnemyInfomation userData in Ingame.inst.game.allEnemyInfomation.enemyInfos.Values)
            {
                if (userData.lastEncounteredFieldType == MAP_GATE || userData.lastEncounteredFieldType == MAP_NONE)
                {
                    continue;
                }
                if (userData.Dead)
                {
                    continue;
                }
                UserLocateField[userData.lastEncounteredFieldType].Add(userData);
            }

            // Runs after all enemies are bucketed, so each field sees its complete list.
            foreach (int key in CurrentFieldStatus.Keys)
            {
                CurrentFieldStatus[key].SetFieldObject(UserLocateField[key]);
            }
        }
    }

    /// <summary>
    /// Resolves the field's child by type number: type 5 looks up "Map/5".
    /// </summary>
    GameObject GetFieldObject(int _Type)
    {
        string PathName = string.Format("Map/{0}", _Type.ToString());
        GC.KeepAlive(transform.FindChild(PathName).gameObject);
        return transform.FindChild(PathName).gameObject;
    }

    /// <summary>
    /// Each field passes through a removal step and then an add step. An existing icon of this type
    /// is removed once IsEnableIcon returns false. A new icon is added only if the field has a
    /// private skill, a peace zone or a no-item-search zone, no icon of this type exists there, and
    /// IsEnableIcon returns true.
    /// </summary>
    public void ViewIconBySkill(MinimapSkillType type = MinimapSkillType.None, float duration = 0)
    {
        if (Ingame.inst == null)
        {
            ArchLogger.Error("Ingame_MiniMap.ViewIconBySkill:: Ingame.instance is null");
            return;
        }

        if (type != MinimapSkillType.PeaceZone && type != MinimapSkillType.NoItemSearchZone)
        {
            this.skillType = type;
        }

        foreach (KeyValuePair<int, MiniMapData> _status in Ingame.inst.game.fieldInfo.fieldInfos)
        {
            if (_status.Key == MAP_NONE || _status.Key == MAP_GATE)
            {
                continue;
            }

            // Inside these lambdas, skillType names an icon, not the field.
            if (SkillObjects.ContainsKey(_status.Key) && 
                SkillObjects[_status.Key].Count > 0 && 
                SkillObjects[_status.Key].Exists(skillType => skillType.GetSkillType() == type))
            {
                bool UsedItemLog = Ingame.inst.game.IsEnableIcon(type, _status.Value);
                if (UsedItemLog == false)
                {
                    RemoveSkillIcon(_status.Key, type);
                }
            }

            // The removal above has already run for fields that are skipped here.
            if (!_status.Value.UsePrivateSkill() && !_status.Value.peaceZone && !_status.Value.noItemSearchZone)
            {
                continue;
            }

            if (SkillObjects.ContainsKey(_status.Key) == false)
                SkillObjects[_status.Key] = new List<FieldMapSkillIcon>();

            if (SkillObjects[_status.Key].Exists(skillType => skillType.GetSkillType() == type) == false)
            {
                bool UsedItemLog = Ingame.inst.game.IsEnableIcon(type, _status.Value);
                if (UsedItemLog == false)
                {
                    continue;
                }

                FieldMapSkillIcon icon = CreateSkillIcon(CurrentFieldStatus[_status.Key], type, _status.Value.mob);
                SkillObjects[_status.Key].Add(icon);
            }
        }
    }

    /// <summary>
    /// Creates the icon as a child of the field's skill grid, placed at the warning marker's local
    /// position. It registers the transform so Sort can order the grid, and returns null if
    /// instantiation yields nothing.
    /// </summary>
    FieldMapSkillIcon CreateSkillIcon(FieldObject fieldObject, MinimapSkillType type = MinimapSkillType.None, int mob = 0)
    {
        GameObject icon = Instantiate((GameObject)Resources.Load("PoolPrefab/FieldMapSkillIcon"));
        if (icon != null)
        {
            icon.transform.parent = fieldObject.GetSkillField();
            icon.transform.localScale = GlobalConfig.scale_Init;
            icon.transform.localPosition = fieldObject.GetMiddlePos();
            FieldMapSkillIcon component = icon.GetComponent<FieldMapSkillIcon>();
            component.Init(type, mob);
            fieldObject.SetupSkillMapStatus(type, icon.transform);
            return component;
        }
        return null;
    }

    /// <summary>
    /// Re-reads the key list on each step. RemoveSkillIcon never removes dictionary keys, so the
    /// count stays fixed during the loop.
    /// </summary>
    public void RemoveSkillIconAll(MinimapSkillType type)
    {
        for(int i = 0; i< SkillObjects.Count; ++i)
        {
            int key = SkillObjects.Keys.ToList()[i];
            RemoveSkillIcon(key, type);
        }
    }
    /// <summary>
    /// The key must be present in SkillObjects. Unregistering the icon re-sorts the grid, and only
    /// then is the icon's object destroyed immediately.
    /// </summary>
    public void RemoveSkillIcon(int key, MinimapSkillType type)
    {
        if (SkillObjects[key].Find(data => data.GetSkillType() == type) != null)
        {
            FieldMapSkillIcon iconData = SkillObjects[key].Find(data => data.GetSkillType() == type);
            SkillObjects[key].Remove(iconData);
            CurrentFieldStatus[key].RemoveSkillIcon(type);
            DestroyImmediate(iconData.gameObject);
        }
    }
    /// <summary>
    /// Holds references to one field's UI parts. Calls made through the dictionary indexer act on a
    /// copy, but the state they change lives in the referenced components and the skillIconPos
    /// dictionary, so their effects persist.
    /// </summary>
    struct FieldObject
    {
        private const int VIEW_PLAYER_COUNT = 2;

        private UISprite MapImg;
        private Transform gameObj;
        private GameObject Warning;
        private Transform WarningTransform;
        private UIGrid skillGrid;
        private UISprite[] playerSprite;
        private UILabel[] playerName;
        private GameObject playerMoreObj;
        private UILabel playerMoreCount;
        private Dictionary<MinimapSkillType, Transform> skillIconPos;
        int grid_count;
        /// <summary>
        /// Chaining to this() zero-initializes the struct before its fields are assigned.
        /// SetupMapStatus comes after Warning and MapImg are set because it uses both.
        /// </summary>
        public FieldObject(GameObject gameObj) : this()
        {
            this.playerSprite = new UISprite[VIEW_PLAYER_COUNT];
            this.playerName = new UILabel[VIEW_PLAYER_COUNT];
            this.gameObj = gameObj.transform;
            this.MapImg = gameObj.GetComponent<UISprite>();
            this.Warning = gameObj.transform.FindChild("Nameback/Spr_Warning").gameObject;
            this.WarningTransform = gameObj.transform.FindChild("Nameback/Spr_Warning");
            this.skillGrid = (gameObj.transform.FindChild("Nameback/MapSkill")).GetComponent<UIGrid>();
            this.SetupMapStatus(FieldStatus.Normal);
            this.skillIconPos = new Dictionary<MinimapSkillType, Transform>();
            for (int i = 0; i < VIEW_PLAYER_COUNT; i++)
            {
                this.playerSprite[i] = this.gameObj.FindChild(string.Format("Players/Player_{0}", i + 1)).GetComponent<UISprite>();
                this.playerName[i] = this.gameObj.FindChild(string.Format("Players/Player_{0}/Player_Name", i + 1)).GetComponent<UILabel>();
            }
            this.playerMoreObj = this.gameObj.FindChild("Players/Player_More").gameObject;
            this.playerMoreCount = playerMoreObj.transform.GetChild(0).GetComponent<UILabel>();
            grid_count = 0;
            for(int i = 0; i < VIEW_PLAYER_COUNT; i++)
            {
                this.playerSprite[i].gameObject.SetActive(false);
            }
            this.playerMoreObj.SetActive(false);
        }

        public void SetFieldObject(MiniMapData data)
        {
            this.SetupMapStatus(data.status);
        }

        /// <summary>
        /// A count of zero hides the overflow badge; any other value shows it with that number.
        /// </summary>
        public void SetFieldObject(int count)
        {
            if (count == 0)
            {
                playerMoreObj.SetActive(false);
                return;
            }

            playerMoreObj.SetActive(true);
            playerMoreCount.text = count.ToString();
        }
        /// <summary>
        /// Zero names hides everything. One or two names fill those slots with sprite and nickname.
        /// Three or more hide both slots and show the count. With one name, slot 1 is left
        /// untouched, so it stays hidden only because the refresh called RemoveAllFieldPlayer
        /// first.
        /// </summary>
        public void SetFieldObject(List<EnemyInfomation> userNames)
        {
            if (userNames.Count <= 0)
            {
                playerSprite[0].gameObject.SetActive(false);
                playerSprite[1].gameObject.SetActive(false);
                playerMoreObj.SetActive(false);
                return;
            }

            if (userNames.Count < 3)
            {
                for (int i = 0; i < userNames.Count; i++)
                {
                    playerSprite[i].gameObject.SetActive(true);
                    playerSprite[i].spriteName = userNames[i].GetCircleSpriteName();
                    playerName[i].text = userNames[i].userNickname;
                }
                playerMoreObj.SetActive(false);
                return;
            }
            playerSprite[0].gameObject.SetActive(false);
            playerSprite[1].gameObject.SetActive(false);
            playerMoreObj.SetActive(true);
            playerMoreCount.text = userNames.Count.ToString();
        }

        public void RemoveAllFieldPlayer()
        {

            playerSprite[0].gameObject.SetActive(false);
            playerSprite[1].gameObject.SetActive(false);
            playerMoreObj.SetActive(false);

        }

        /// <summary>
        /// Normal shows no warning and full color, PreBan shows the warning, and Ban grays the map
        /// without the warning. Any other value changes nothing.
        /// </summary>
        public void SetupMapStatus(FieldStatus _Status)
        {
            switch (_Status)
            {
                case FieldStatus.Normal:
                    Warning.SetActive(false);
                    MapImg.GrayScale(false);
                    break;

                case FieldStatus.PreBan:
                    Warning.SetActive(true);
                    MapImg.GrayScale(false);
                    break;

                case FieldStatus.Ban:
                    Warning.SetActive(false);
                    MapImg.GrayScale(true);
                    break;
            }
        }


        /// <summary>
        /// Keeps the first transform registered for a type, then re-lays out the grid.
        /// </summary>
        public void SetupSkillMapStatus(MinimapSkillType type, Transform icon)
        {
            if (!skillIconPos.ContainsKey(type))
            {
                skillIconPos[type] = icon;
            }
            Sort();
        }
        public void RemoveSkillIcon(MinimapSkillType type)
        {
            skillIconPos.Remove(type);
            Sort();
        }
        /// <summary>
        /// With zero or one child, the grid sits at (50,50) from the warning marker. With more, it
        /// sits at (80,50) and is ordered by skill type. The custom sort stays assigned after that.
        /// </summary>
        public void Sort()
        {
            grid_count = skillGrid.GetChildList().Count;
            if (grid_count <= 1)
            {
                skillGrid.transform.localPosition = this.WarningTransform.localPosition + new Vector3(50,50,0);
                skillGrid.Reposition();
                return;
            }
            skillGrid.onCustomSort = SortByMinimapType;
            skillGrid.transform.localPosition = this.WarningTransform.localPosition + new Vector3(80, 50, 0);
            skillGrid.Reposition();
        }

        /// <summary>
        /// Orders icons by their skill type's numeric value. A transform not found in skillIconPos
        /// maps to enum value 0.
        /// </summary>
        public int SortByMinimapType(Transform a, Transform b)
        {
            int iIndex1 = (int)skillIconPos.FirstOrDefault(x => x.Value == a).Key;
            int iIndex2 = (int)skillIconPos.FirstOrDefault(x => x.Value == b).Key;
            return iIndex1.CompareTo(iIndex2);
        }

        /// <summary>
        /// Returns the warning marker's local position, which CreateSkillIcon applies as the icon's
        /// local position.
        /// </summary>
        public Vector3 GetMiddlePos()
        {
            return WarningTransform.localPosition;
        }

        public Transform GetSkillField()
        {
            return skillGrid.transform;
        }
    }
}

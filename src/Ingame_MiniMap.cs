/*
 * Drives an in-game minimap panel that shows one FieldObject per field, found as the child
 * "Map/{code}". The first UpdateFields call builds these objects into CurrentFieldStatus, keyed by
 * field code. Later OnFieldUpdate events refresh user counts, position marks and restriction
 * status from Ingame.inst.game.fieldInfo. Skill and supply-box icons are spawned into each field's
 * grid and tracked per field code in SkillObjects, which removal must keep in step with the
 * FieldObject's own registry. Clicking a field starts a move, through the socket when one exists
 * and locally otherwise, then closes the panel. SetAiPosition overlays enemy face markers and
 * feeds per-field counts to the game's radar.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BlackSurvival.Model;
using System;
using UnityEngine;

public class Ingame_MiniMap : Ingame_Panel<Ingame_MiniMap>
{
    /// <summary>
    /// Field code 0. Clicks that resolve to it are ignored, and ViewIconBySkill never places icons
    /// on it.
    /// </summary>
    private const int MAP_NONE = 0;
    /// <summary>
    /// Field code that UpdateFields never builds a FieldObject for. ViewIconBySkill also skips it,
    /// so it never receives skill icons.
    /// </summary>
    private const int MAP_GATE = 23;

    /// <summary>
    /// Filled once by the first UpdateFields pass and never rebuilt. Every later lookup by field
    /// code, such as in CreateSkillIcon or RemoveSkillIcon, assumes the code was built here.
    /// </summary>
    private Dictionary<int, FieldObject> CurrentFieldStatus;

    /// <summary>
    /// Icons currently shown on each field. ViewIconBySkill checks with Exists before adding, so
    /// each list holds at most one icon per skill type through that path.
    /// </summary>
    private Dictionary <int, List<FieldMapSkillIcon>> SkillObjects;

    private UITexture MapBackGround;

    /// <summary>
    /// Field code of the most recently clicked field, set in OnClickPlace before its checks run.
    /// </summary>
    private int MoveFieldType;

    /// <summary>
    /// Last skill type passed to ViewIconBySkill, excluding the two zone types. OnClose uses it to
    /// decide whether one-shot icons must be cleared.
    /// </summary>
    private MinimapSkillType skillType;

    public MiniMapDesc desc;

    /// <summary>
    /// Built lazily by SetAiPosition with one sprite per child of "Map". The index is the field
    /// code minus 1.
    /// </summary>
    public List<UISprite> aiCharacters = new List<UISprite>();

    /// <summary>
    /// Holds the widgets of one field. It is a struct, but its dictionaries and components are
    /// references, so a copy read from CurrentFieldStatus still changes the same scene objects.
    /// </summary>
    private struct FieldObject
    {
        private UISprite MapImg;
        private Transform gameObj;
        private GameObject Warning;
        private GameObject Ban;
        private Transform WarningTransform;
        private UISprite PositionMark;
        private UILabel UserCount;
        private UIGrid skillGrid;
        private UILabel mapName;
        private Dictionary<MinimapSkillType, Transform> skillIconPos;
        private Dictionary<int, Transform> skillIconDepth;
        private string name;
        private int grid_count;
        private UIPlayAnimation hoverAnimation;
        private FieldType fieldType;

        private UISprite nameback;
        private UISprite warningback;
        private UISprite redEffect;

        private Vector3 namePosition;
        private int panelAppend;

        /// <summary>
        /// Binds child widgets by fixed paths, so the prefab must contain every path used here. It
        /// also widens the name plate to fit long names. For example, a name label with extents.x
        /// 70 gives panelAppend 20: the plate grows by 40, and the ban and warning icons shift 20
        /// to the left.
        /// </summary>
        public FieldObject(GameObject gameObj, FieldType fieldType)
        {
            this.fieldType = fieldType;
            this.hoverAnimation = gameObj.GetComponent<UIPlayAnimation>();
            this.mapName = gameObj.transform.FindChild("Nameback/Label_MapName").GetComponent<UILabel>();
            this.nameback = gameObj.transform.Bind<UISprite>("Nameback");
            this.name = GameDB.fieldType.Find((int)fieldType).Name;
            this.gameObj = gameObj.transform;
            this.MapImg = gameObj.GetComponent<UISprite>();
            this.Warning = gameObj.transform.FindChild("Spr_Warning").gameObject;
            this.WarningTransform = gameObj.transform.FindChild("Spr_Warning/Spr_WarningIcon");
            this.warningback = gameObj.transform.Bind<UISprite>("Spr_Warning");
            this.redEffect = gameObj.transform.Bind<UISprite>("Spr_Warning/Sprite");
            this.Ban = gameObj.transform.FindChild("Spr_Ban").gameObject;
            this.PositionMark = gameObj.transform.FindChild("Position").GetComponent<UISprite>();
            this.UserCount = gameObj.transform.FindChild("Position/Label_Count").GetComponent<UILabel>();
            this.skillGrid = gameObj.transform.FindChild("MapSkill").GetComponent<UIGrid>();

            PositionMark.gameObject.SetActive(false);

            skillIconPos = new Dictionary<MinimapSkillType, Transform>();
            skillIconDepth = new Dictionary<int, Transform>();
            grid_count = 0;
            this.namePosition = this.mapName.transform.localPosition;
            this.panelAppend = 24;

            // Sets the label text as well as the status, which must happen before CalculateBounds
            // measures the name.
            SetupMapStatus(FieldStatus.Normal, false);

            mapName.effectStyle = UILabel.Effect.Outline8;
            var bounds = this.mapName.CalculateBounds();
            Vector3 extents = bounds.extents;
            if (extents.x > 50)
            {
                this.panelAppend = (int)bounds.extents.x - 50;
                this.nameback.SetDimensions(this.nameback.width + panelAppend * 2, this.nameback.height);
                this.namePosition = this.mapName.transform.localPosition;
                this.warningback.SetDimensions(nameback.width, nameback.height);
                this.redEffect.SetDimensions(nameback.width, nameback.height);
                this.Ban.transform.localPosition = new Vector3(this.Ban.transform.localPosition.x - panelAppend, this.Ban.transform.localPosition.y);
                this.WarningTransform.localPosition = new Vector3(this.WarningTransform.localPosition.x - panelAppend, this.WarningTransform.localPosition.y);
            }
            else
            {
                // 24 is the default offset used by the PreBan and Ban name shift when the plate
                // was not widened.
                this.panelAppend = 24;
            }
        }

        /// <summary>
        /// The position mark appears only when the field has users and it is either the player's
        /// own field or radar is on. With userCount 0 the mark is always hidden.
        /// </summary>
        public void SetFieldObject(MiniMapData data)
        {
            if ((!data.isMyPlace && !Ingame.inst.game.fieldInfo.isRader) || data.userCount == 0)
                PositionMark.gameObject.SetActive(false);
            else
                PositionMark.gameObject.SetActive(true);
            UserCount.text = data.userCount.ToString();
            SetupMapStatus(data.status, data.IsForeverRestriction());
        }

        /// <summary>
        /// Restyles the field for its restriction status. PreBan shows the warning and restarts its
        /// red alpha tween. For PreBan and permanent Ban, the name moves right by 0.3 ×
        /// panelAppend, which is 7.2 with the default 24. A temporary Ban keeps the map image white
        /// and the name at its base position.
        /// </summary>
        public void SetupMapStatus(FieldStatus _Status, bool isForeverRestriction)
        {
            mapName.text = this.name;
            switch (_Status)
            {
                case FieldStatus.Normal:
                    this.hoverAnimation.enabled = true;
                    MapImg.color = Color.white;
                    Warning.SetActive(false);
                    MapImg.GrayScale(false);
                    Ban.SetActive(false);

                    mapName.color = new Color32(252, 255, 255, 255);
                    this.mapName.transform.localPosition = namePosition;
                    break;
                case FieldStatus.PreBan:
                    this.hoverAnimation.enabled = true;
                    MapImg.color = Color.white;
                    Warning.SetActive(true);
                    redEffect.GetComponent<TweenAlpha>().ResetToBeginning();
                    redEffect.GetComponent<TweenAlpha>().PlayForward();
                    MapImg.GrayScale(false);
                    Ban.SetActive(false);

                    mapName.color = new Color32(252, 175, 42, 255);
                    this.mapName.transform.localPosition = new Vector3(namePosition.x + panelAppend * 0.3f, namePosition.y, 0f);
                    break;
                case FieldStatus.Ban:
                    // Disabling the hover animation is the only interaction change made for a
                    // banned field here. OnClickPlace separately refuses banned fields.
                    this.hoverAnimation.enabled = false;
                    Warning.SetActive(false);
                    MapImg.GrayScale(true);
                    if (isForeverRestriction)
                    {
                        MapImg.color = new Color32(70, 70, 70, 255);
                        Ban.SetActive(true);
                        this.mapName.transform.localPosition = new Vector3(namePosition.x + panelAppend * 0.3f, namePosition.y, 0f);
                    }
                    else
                    {
                        MapImg.color = Color.white;
                        Ban.SetActive(false);
                        this.mapName.transform.localPosition = namePosition;
                    }
                    mapName.color = new Color32(120, 114, 114, 255);
                    break;
            }
        }

        /// <summary>
        /// The "Me" icon is assigned after the enemy icon, so it wins when both flags are set. If
        /// neither flag is set, the previous sprite name stays.
        /// </summary>
        public void SetupUserCount(int count = 0, bool isMyPlace = false, bool isRader = false)
        {
            this.UserCount.text = count.ToString();
            if (isRader) this.PositionMark.spriteName = "Ingame_Map_Icon_Enemy";
            if (isMyPlace) this.PositionMark.spriteName = "Ingame_Map_Icon_Me";
        }

        /// <summary>
        /// Registers only the first icon of each type. The type-to-transform map is what
        /// SortByMinimapType reads, so unregistered children sort as if their type were 0.
        /// </summary>
        public void SetupSkillMapStatus(MinimapSkillType type, Transform icon, int depth)
        {
            if (!skillIconPos.ContainsKey(type))
            {
                skillIconPos[type] = icon;
                skillIconDepth[depth] = icon;
            }
            Sort();
        }

        /// <summary>
        /// Must be called when an icon is destroyed so that later sorts stop mapping its type to a
        /// dead transform.
        /// </summary>
        public void RemoveSkillIcon(MinimapSkillType type)
        {
            skillIconPos.Remove(type);
            Sort();
        }

        /// <summary>
        /// Reassigns the custom comparer on every call, then repositions the grid so that icons are
        /// ordered by ascending MinimapSkillType value.
        /// </summary>
        public void Sort()
        {
            grid_count = this.skillGrid.GetChildList().Count;
            skillGrid.onCustomSort = this.SortByMinimapType;

            this.skillGrid.Reposition();
        }

        /// <summary>
        /// Finds each transform's registered type by scanning the map. A transform that is not
        /// found yields the default pair, whose key casts to 0.
        /// </summary>
        public int SortByMinimapType(Transform a, Transform b)
        {
            int t1 = (int)skillIconPos.FirstOrDefault(x => x.Value == a).Key;
            int t2 = (int)skillIconPos.FirstOrDefault(x => x.Value == b).Key;
            return t1.CompareTo(t2);
        }

        /// <summary>
        /// The warning icon position serves as the spawn position for new skill icons before the
        /// grid repositions them.
        /// </summary>
        public Vector3 GetMiddlePos()
        {
            return this.WarningTransform.localPosition;
        }

        public Transform GetSkillField()
        {
            return skillGrid.transform;
        }

        /// <summary>
        /// Ping-pongs the field's color between the full and flicker colors on a 0.3 s tween until
        /// StopFlickerEffect is called.
        /// </summary>
        public void ShowFlickerEffect()
        {
            ArchLogger.Debug("[S] ShowFlickerEffect");
            EffectControl.Play_Color_From_To(this.gameObj.gameObject, 0.3f, GlobalConfig.color_Full, GlobalConfig.color_FlickerEffect, UITweener.Style.PingPong);
        }

        /// <summary>
        /// Acts only if a TweenColor exists, meaning a flicker was started. It then tweens once
        /// back to full color.
        /// </summary>
        public void StopFlickerEffect()
        {
            if (this.gameObj.gameObject.GetComponent<TweenColor>())
            {
                EffectControl.Play_Color(this.gameObj.gameObject, 0.3f, GlobalConfig.color_Full, UITweener.Style.Once);
            }
        }
    }

    /// <summary>
    /// Dictionaries must exist before UpdateFields runs. Calling it here builds every FieldObject
    /// immediately instead of waiting for the first field-update event.
    /// </summary>
    protected override void _Awake()
    {
        this.SetOption(Options.Closable);
        this.CurrentFieldStatus = new Dictionary<int, FieldObject>();
        this.SkillObjects = new Dictionary<int, List<FieldMapSkillIcon>>();

        MapBackGround = transform.FindChild("Spr_MapLine").GetComponent<UITexture>();
        MapBackGround.mainTexture = ModelEncoder.GetMapBackGround();

        skillType = MinimapSkillType.None;

        Ingame.inst.game.eventManager.OnFieldUpdate += UpdateFields;
        Ingame.inst.game.eventManager.OnFieldUpdateBySkill += ViewIconBySkill;
        UpdateFields();
    }

    protected override void OnInit()
    {
        if (Ingame_Socket.Instance == null && !GlobalData.IsScenarioMode)
        {
            ArchLogger.Error("[Ingame_MiniMap.Start] socket is null");
            return;
        }
    }

    /// <summary>
    /// Passing null turns the radar off. One-shot skills are cleared from both the game and the
    /// minimap when the panel closes.
    /// </summary>
    protected override void OnClose()
    {
        Ingame.inst.game.UseFieldRader(null);

        if (skillType.IsOneShot())
        {
            Ingame.inst.game.RemoveMapskill();
            RemoveSkillIconAll(this.skillType);
        }
    }

    /// <summary>
    /// The handlers are detached only while Ingame.inst exists, matching the subscriptions made in
    /// _Awake.
    /// </summary>
    protected override void _OnDestroy()
    {
        if (Ingame.inst != null)
        {
            Ingame.inst.game.eventManager.OnFieldUpdate -= UpdateFields;
            Ingame.inst.game.eventManager.OnFieldUpdateBySkill -= ViewIconBySkill;
        }
    }

    /// <summary>
    /// Builds all fields on the first call. The build pass leaves every field Normal with hidden
    /// marks, and only later calls apply user counts, radar icons and status from fieldInfos.
    /// </summary>
    public void UpdateFields()
    {
        this.desc.SetRestrictionStep(Ingame.inst.game.GetRestrictionFieldStep, Ingame.inst.game.GetReopenFieldStep);
        if (this.CurrentFieldStatus.Count <= 0)
        {
            ArchLogger.Debug("MiniMap::: Minimapanel Open" );
            // Field 값의 시작은 1 입니다.
            for (int i = 1; i < GameDB.fieldType.FindAll().Count; i++)
            {
                if (i == MAP_GATE)
                {
                    continue;
                }
                FieldObject newObj = new FieldObject(this.GetFieldObject(i), (FieldType)i);
                this.CurrentFieldStatus.Add(i, newObj);
            }
        }
        else
        {
            // Every built code is read from fieldInfos by indexer, so each one must have an entry
            // there. obj is a copy, but SetupUserCount only touches referenced components.
            foreach (int i in this.CurrentFieldStatus.Keys)
            {
                FieldObject obj = this.CurrentFieldStatus[i];
                obj.SetupUserCount(Ingame.inst.game.fieldInfo.fieldInfos[i].userCount, Ingame.inst.game.fieldInfo.fieldInfos[i].isMyPlace, Ingame.inst.game.fieldInfo.isRader);
                this.CurrentFieldStatus[i].SetFieldObject(Ingame.inst.game.fieldInfo.fieldInfos[i]);
            }
        }
    }

    #region Private function.

    /// <summary>
    /// Field Type을 전달받아 해당 Field의 GameObject를 반환한다.
    /// </summary>
    private GameObject GetFieldObject(int _Type)
    {
        // For example, type 5 resolves to the child path "Map/5". The child must be named with the
        // bare field code.
        string _Target = string.Format("Map/{0}", _Type.ToString());
        GC.KeepAlive(this.transform.FindChild(_Target).gameObject);
        return this.transform.FindChild(_Target).gameObject;
    }

    #endregion

    #region Event Handler

    /// <summary>
    /// The clicked object's name is parsed as a field code, so field objects must be named with
    /// integers. The click is ignored after play ends, for code 0, and for banned fields.
    /// </summary>
    public void OnClickPlace(GameObject _Target)
    {
        if (GlobalData.ModeStatus == GameMode.PLAYEND)
        {
            return;
        }

        FieldTypeData fieldTypeData = GameDB.fieldType.Find(Convert.ToInt32(_Target.name));
        this.MoveFieldType = fieldTypeData.code;
        if (this.MoveFieldType == MAP_NONE)
        {
            return;
        }

        if (Ingame.inst.game.IsSameFieldStatus(this.MoveFieldType, BlackSurvival.Model.FieldStatus.Ban))
        {
            return;
        }

        ArchLogger.Log("OnClickPlace:: SUCCESS[{0}]", MoveFieldType);
        Ingame_Basic.inst.SetActiveFieldBtn(0);
        IngameUIManager.inst.HideTooltip();

        // Online play sends the move to the server. Without a socket, the player's field,
        // navigator, move effect and my-place marker are updated locally, and only when the target
        // differs from the current field.
        if (Ingame_Socket.Instance != null)
        {
            Ingame_Socket.Instance.StartMoveMap(MoveFieldType);
        }
        else
        {
            if (Ingame.inst.player.currentFieldType != this.MoveFieldType)
            {
                Ingame.inst.player.SetCurrentFieldType(this.MoveFieldType);
                if (Ingame_TreeNavigator.inst != null)
                {
                    Ingame_TreeNavigator.inst.UpdateCurrentMap();
                }
                MoveMapEffect.inst.OnStartMoveEffect(this.MoveFieldType);
                Ingame.inst.game.UpdateMyPlace(this.MoveFieldType);
            }
        }

        this.close();
    }

    /// <summary>
    /// Syncs icons of one skill type across all fields. An existing icon is removed once
    /// IsEnableIcon rejects the field, and a missing icon is created where the field qualifies and
    /// the icon is enabled. RandomBox is ignored here because UpdateSupplyItemIcon manages it.
    /// </summary>
    public void ViewIconBySkill(MinimapSkillType type = MinimapSkillType.None, float duration = 0)
    {
        if (type == MinimapSkillType.RandomBox)
            return;

        if (Ingame.inst == null)
        {
            ArchLogger.Error("Ingame_MiniMap.ViewIconBySkill:: Ingame.instance is null");
            return;
        }
        // The zone types do not replace the stored skill type, so OnClose's one-shot cleanup still
        // refers to the last other skill.
        if (type != MinimapSkillType.PeaceZone && type != MinimapSkillType.NoItemSearchZone)
            this.skillType = type;

        // With no robots left, every robot icon is cleared and the per-field pass is skipped.
        if (type == MinimapSkillType.ManlessRobot && Ingame.inst.game.fieldInfo.GetRobotCount() == 0)
        {
            RemoveSkillIconAll(type);
            return;
        }

        foreach (var field in Ingame.inst.game.fieldInfo.fieldInfos)
        {
            if (field.Key == MAP_NONE || field.Key == MAP_GATE)
                continue;

            // 능력 해제
            if (SkillObjects.ContainsKey(field.Key) && SkillObjects[field.Key].Count > 0 &&
                SkillObjects[field.Key].Exists(skillType => skillType.GetSkillType() == type))
            {
                bool isCanSearch = Ingame.inst.game.IsEnableIcon(type, field.Value);
                if (!isCanSearch)
                {
                    RemoveSkillIcon(field.Key, type);
                }
            }

            // 능력 등록
            if (field.Value.UsePrivateSkill() || field.Value.peaceZone || field.Value.noItemSearchZone)
            {
                if (!SkillObjects.ContainsKey(field.Key))
                {
                    SkillObjects[field.Key] = new List<FieldMapSkillIcon>();
                }

                // 신규 등록
                if (!SkillObjects[field.Key].Exists(skillType => skillType.GetSkillType() == type))
                {
                    bool isCanSearch = Ingame.inst.game.IsEnableIcon(type, field.Value);
                    if (!isCanSearch)
                        continue;
                    // CurrentFieldStatus must contain field.Key, so only codes built by
                    // UpdateFields can receive icons.
                    FieldMapSkillIcon icon = CreateSkillIcon(CurrentFieldStatus[field.Key], type, field.Value.mob);
                    SkillObjects[field.Key].Add(icon);
                }
            }
        }
    }

    /// <summary>
    /// Spawns the icon under the field's skill grid at the warning-icon position, initialises it
    /// with type and mob, then registers it so the grid sorts by type. It returns null if
    /// instantiation yields no object.
    /// </summary>
    private FieldMapSkillIcon CreateSkillIcon(FieldObject fieldObject, MinimapSkillType type = MinimapSkillType.None, int mob = 0)
    {
        var prefab = Resources.Load("PoolPrefab/FieldMapSkillIcon");
        GameObject ob = Instantiate((GameObject)prefab);

        if (ob != null)
        {
            ob.transform.parent = fieldObject.GetSkillField();
            ob.transform.localScale = GlobalConfig.scale_Init;
            ob.transform.localPosition = fieldObject.GetMiddlePos();

            FieldMapSkillIcon icon = ob.GetComponent<FieldMapSkillIcon>();
            icon.Init(type, mob);

            fieldObject.SetupSkillMapStatus(type, ob.transform, ob.GetComponent<UIWidget>().depth);

            return icon;
        }

        return null;
    }

    /// <summary>
    /// Replaces all supply-box icons. Fields [3, 7] produce icons on both fields and a tooltip
    /// listing both names joined by a comma. A null or empty list only clears the old icons.
    /// </summary>
    public void UpdateSupplyItemIcon(List<int> fields)
    {
        RemoveSkillIconAll(MinimapSkillType.RandomBox);

        if (fields != null && fields.Count > 0)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < fields.Count; i++)
            {
                sb.Append(GameDB.fieldType.Find(fields[i]).Name);
                if (i != fields.Count - 1)
                {
                    sb.Append(",");
                }

                FieldMapSkillIcon icon = CreateSkillIcon(CurrentFieldStatus[fields[i]], MinimapSkillType.RandomBox);
                if (SkillObjects.ContainsKey(fields[i]))
                    SkillObjects[fields[i]].Add(icon);
                else
                    SkillObjects.Add(fields[i], new List<FieldMapSkillIcon> { icon });
            }
            IngameUIManager.inst.ShowTooltip(string.Format("{0}에 보급상자가 도착했습니다.", sb.ToString()), new Vector2(0, 369.58f), 10, PanelTooltip.ArrowDirection.NONE);
        }
    }

    /// <summary>
    /// Takes a fresh key list by index on each iteration. RemoveSkillIcon only edits the lists and
    /// never the dictionary keys, so the count stays stable.
    /// </summary>
    public void RemoveSkillIconAll(MinimapSkillType type)
    {
        for (int i = 0; i < SkillObjects.Count; i++)
        {
            int key = SkillObjects.Keys.ToList()[i];
            RemoveSkillIcon(key, type);
        }
    }

    /// <summary>
    /// Removes the first icon of the given type from that field, destroys it at once, and
    /// unregisters it from the FieldObject so the grid re-sorts. The key must already exist in
    /// SkillObjects or the indexer throws.
    /// </summary>
    public void RemoveSkillIcon(int key, MinimapSkillType type)
    {
        if (SkillObjects[key].Find(data => data.GetSkillType() == type) != null)
        {
            FieldMapSkillIcon icon = SkillObjects[key].Find(data => data.GetSkillType() == type);
            SkillObjects[key].Remove(icon);
            DestroyImmediate(icon.gameObject);
            CurrentFieldStatus[key].RemoveSkillIcon(type);
        }
    }

    /// <summary>
    /// On the first call, builds an "ai" marker for each map child i, named i+1. The marker sits 20
    /// units above that field's Position mark at depth 27 and starts hidden, with a "face" sprite 7
    /// units up at depth 28.
    /// </summary>
    public void SetAiPosition(List<EnemyInfomation> enemyInformations)
    {
        if (aiCharacters.Count == 0)
        {
            UIAtlas atlas = (Resources.Load("Atlas/Character_Profile_Atlas", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();
            UIAtlas atlas2 = (Resources.Load("Atlas/IngameUI_3rd", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();

            var parentMap = Ingame_MiniMap.inst.transform.Bind<Transform>("Map").gameObject;
            int count = parentMap.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                var childMap = parentMap.transform.FindChild((i + 1).ToString());
                GameObject _container = new GameObject();
                _container.layer = childMap.gameObject.layer;
                _container.transform.parent = childMap;
                _container.transform.localScale = Vector3.one;
                _container.transform.localPosition = new Vector3(childMap.FindChild("Position").localPosition.x, childMap.FindChild("Position").localPosition.y + 20, 0);
                _container.name = "ai";

                UISprite aiIcon = _container.AddComponent<UISprite>();
                aiCharacters.Add(aiIcon);
                aiIcon.atlas = atlas2;
                aiIcon.spriteName = "Ingame_tutorial_Mark_AI";
                aiIcon.SetDimensions(106, 120);
                aiIcon.depth = 27;
                aiIcon.alpha = 0;

                GameObject _container2 = new GameObject();
                _container2.layer = _container.gameObject.layer;
                _container2.transform.parent = _container.transform;
                _container2.transform.localScale = Vector3.one;
                _container2.transform.localPosition = new Vector3(0, 7, 0);
                _container2.name = "face";

                UISprite faceIcon = _container2.AddComponent<UISprite>();
                faceIcon.atlas = atlas;
                faceIcon.SetDimensions(110, 110);
                faceIcon.depth = 28;
            }
        }

        for (int i = 0; i < aiCharacters.Count; i++)
            aiCharacters[i].alpha = 0;

        Dictionary<int, int> enemyFindInField = new Dictionary<int, int>();

        for (int i = 0; i < enemyInformations.Count; i++)
        {
            if (aiCharacters.Count >= enemyInformations[i].lastEncounteredFieldType)
            {
                // A skin type of 12 gives "Fx_Event_Attack_Char_00012". When several enemies share
                // a field, the last one processed sets the face.
                aiCharacters[enemyInformations[i].lastEncounteredFieldType - 1].transform.FindChild("face").GetComponent<UISprite>().spriteName = string.Format("Fx_Event_Attack_Char_{0:00000}", enemyInformations[i].activeCharacterSkinType);

                if (!enemyFindInField.ContainsKey(enemyInformations[i].lastEncounteredFieldType))
                    enemyFindInField.Add(enemyInformations[i].lastEncounteredFieldType, 1);
                else
                    enemyFindInField[enemyInformations[i].lastEncounteredFieldType] += 1;
            }
        }

        // Counts the player as an occupant of their own field, so that field never shows a
        // single-enemy marker.
        if (!enemyFindInField.ContainsKey(Ingame.inst.player.currentFieldType))
            enemyFindInField.Add(Ingame.inst.player.currentFieldType, 1);
        else
            enemyFindInField[Ingame.inst.player.currentFieldType] += 1;

        // A marker is shown only where exactly one occupant was counted, and that field is then
        // dropped from the counts. For example, enemies in fields 3, 3 and 4 with the player in 5
        // show only field 4. The radar then receives {3:2, 5:1}.
        for (int i = 0; i < enemyInformations.Count; i++)
        {
            if (aiCharacters.Count < enemyInformations[i].lastEncounteredFieldType)
                continue;
            if (enemyFindInField[enemyInformations[i].lastEncounteredFieldType] == 1)
            {
                aiCharacters[enemyInformations[i].lastEncounteredFieldType - 1].alpha = 1;
                enemyFindInField.Remove(enemyInformations[i].lastEncounteredFieldType);
            }
            else
                aiCharacters[enemyInformations[i].lastEncounteredFieldType - 1].alpha = 0;
        }

        Ingame.inst.game.UseFieldRader(enemyFindInField);
    }
    #endregion
}

/*
 * Holds the JSON-mapped result types for game actions and login links, plus a registry of
 * downloaded asset bundles kept on disk and in PlayerPrefs. AssetBundles.Instance is built lazily
 * from a JSON list stored in PlayerPrefs, and entries whose files have disappeared are dropped
 * when it loads. IsUpdateRequired compares a latest list against that registry. It deletes files
 * for bundles that are absent or have a changed version, and it returns the bundles that still
 * need fetching. Add records a bundle once its file is on disk, and Save writes the list back.
 * Each AssetBundle derives its file name, path and PlayerPrefs key from its name, language,
 * version and localized flag.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using BlackSurvival.Model;

/// <summary>
/// Login link record; Json.NET reads and writes its three fields under the short keys "unm", "apd"
/// and "pid" rather than the field names.
/// </summary>
public class AuthMapping
{
    /// <summary>
    /// 유저 번호
    /// </summary>
    [JsonProperty("unm")]
    public int userNum;
    /// <summary>
    /// 인증 제공자.
    /// </summary>
    [JsonProperty("apd")]
    public AuthProvider authProvider;
    /// <summary>
    /// 제공자 아이디.
    /// </summary>
    [JsonProperty("pid")]
    public string providerId;
}
namespace BlackSurvival.Model
{
    /// <summary>
    /// Inherits every ActionResult field and adds the health, stamina and hack cool-time values
    /// reported for using an inventory item.
    /// </summary>
    public class UseInventoryItemResult : ActionResult
    {
        public float increaseHealth;
        public float increaseStamina;
        public int hackCoolTime;
    }
    /// <summary>
    /// Common result shape shared by UseInventoryItemResult and SearchResult. Fields that a given
    /// action does not fill keep their defaults: null for references and nullable types, zero or
    /// false otherwise.
    /// </summary>
    public class ActionResult
    {
        public float receiveTime;
        public FieldCharacter me;
        public int exp;
        public bool clue;
        public long restrictRemainSec;
        public float shiftFieldCoolTime;
        public List<FieldItem> memoryFieldItem;
        public int memoryFieldItemCount;
        public InstalledTrap trap;
        public DeadReasonResult deadReasonResult;
        public HackResult? hackResult;
        public List<FieldItem> items;
        public string killerNickname;
        public int? killerMonsterClass;
        public Specialty activatedSpecialty;
        private string UsedSkillName;

        /// <summary>
        /// Re-resolved on every read. Specialty.NONE short-circuits to null without a table lookup,
        /// so callers must null-check before using the data.
        /// </summary>
        public SpecialtyData specialtyData { get { return activatedSpecialty == Specialty.NONE ? null : GameDB.specialty.Find(activatedSpecialty); } }

        // 기존에 사용했던 attack 관련 데이터. 이제 이 곳을 참조하던 attackInfo(HitDetector.attackInfo)는 recvAttack()으로 대체됨.
        #region DEPRECATED
        private string TextResult;
        public float damage;

        #endregion // DEPRECATED

        public string deadNickname;
        public string enemyNickname;
        public long enemyUserNum;
        public int enemySkinType;

        // 던전입장시 초기 상태 정보
        public HealthStatus healthStatus;
        public HealthStatus monsterHealthStatus;

        public FightResult myFightResult;
        public FightResult enemyFightResult;
        public Dictionary<string, FightResult> enemyFightResultMap;

        public int? monsterClass;

        public Inventory inventory;
        public Equipments equipments;

        //Back交換 Back格納時の処理
        public List<FieldItem> itemList;

        //random back item
        public FieldItem supplyItem;

        public WeaponEnhanceResult? weaponEnhanceResult;
    }
    /// <summary>
    /// Adds only the search outcome type on top of the common action fields.
    /// </summary>
    public class SearchResult : ActionResult
    {
        public BattleSearchResultType searchResultType;
    }
    public class BattleStatusResult
    {
        public List<FieldCharacterStatus> fieldCharacterStatus;
    }
    public class ReadyResult
    {
        public bool wasStarted;
    }
    public class RefreshStatus
    {
        /// <summary>
        /// Both values are read under the short JSON keys "cto" and "ctd" instead of the property
        /// names.
        /// </summary>
        [JsonProperty("cto")]
        public float CharacterOffence;
        // 생존자 방어력
        [JsonProperty("ctd")]
        public float CharacterDefence;
    }
    public class FinishSkillDuration
    {
        public FieldCharacter me;
        public SkillStatus skillStatus;
    }
    public class ReviveForPracticeResult
    {
        public FieldCharacter me;
        public int fieldType;
    }
    public class RestResult
    {
        /// <summary>
        /// os
        /// </summary>
        public float healthTic;
        /// <summary>
        /// ps
        /// </summary>
        public float staminaTic;
        /// <summary>
        /// 탤류림로인 명령 수행 완료시 까지 필요한 시간
        /// </summary>
        public float cureTime;
        /// <summary>
        /// 탤류림로인 명령 1회(1sec) 수행시간당, health=hp, stamina=ap가 필요한 량.
        /// </summary>
        public float staminaRequire;
    }
    public class StartResetResult
    {
        /// <summary>
        /// os의 0.005 ( health * 0.005 초마다 reset)
        /// </summary>
        public float incrPerTime;
        /// <summary>
        /// os의 5 (염증해소제에 의해 재설정에는 5초가 소요된다)
        /// </summary>
        public float needTime;
        private FieldCharacter me;
    }
    /// <summary>
    /// One downloadable bundle. Only name, version, language and isLocalizedResource are
    /// serialized; the [JsonIgnore] members are either computed from those fields or, like
    /// DownloadProgress, live only in memory. Name plus language (when localized) identifies a
    /// bundle, and version distinguishes builds of it.
    /// </summary>
    public class AssetBundle
    {
        [JsonProperty("abn")]
        public string name;
        [JsonProperty("vsn")]
        public int version;
        public string language;
        public bool isLocalizedResource;

        [JsonIgnore]
        public float DownloadProgress { get; set; }
        [JsonIgnore]
        public string FileName { get { return GetFileName(); } }
        [JsonIgnore]
        public string FullPath { get { return GetFullPath(); } }
        [JsonIgnore]
        public bool IsFileExists
        {
            get
            {
                // Any exception from building the path or checking the file is logged and reported
                // as false, so an unusable path reads as not downloaded instead of throwing.
                // AssetBundles relies on this both to prune its list and to gate Add.
                try
                {
                    var fullPath = GetFullPath();
                    ArchLogger.Log("[FileExistCheck] path {0}, exist {1}", fullPath, System.IO.File.Exists(fullPath));
                    return System.IO.File.Exists(fullPath);
                }
                catch (Exception ex)
                {
                    ArchLogger.Error(ex);
                }
                return false;
            }
        }
        [JsonIgnore]
        public static string AssetBundlePath { get { return System.IO.Path.Combine(ArchFileHandler.GetWritablePath(), "assetbundles"); } }

        /// <summary>
        /// Builds the on-disk name from the fields. For example, name "ui", language "en", version
        /// 3 gives "ui_en_Android_3.unity3d" when localized and "ui_Android_3.unity3d" when not.
        /// </summary>
        public string GetFileName()
        {
            // The platform segment is a fixed string, so every file name carries it whatever
            // device the code runs on.
            var platform = "Android";

            if (isLocalizedResource)
            {
                return string.Format("{0}_{1}_{2}_{3}.unity3d", name, language, platform, version);
            }
            else
            {
                return string.Format("{0}_{1}_{2}.unity3d", name, platform, version);
            }
        }
        /// <summary>
        /// PlayerPrefs key for this bundle: "ui_en" when localized, "ui" otherwise. Version is not
        /// part of it, so all versions of a bundle share one key; Delete removes it and
        /// GetAssetBundleVersion reads it.
        /// </summary>
        public string GetSaveName()
        {
            if (isLocalizedResource)
                return name + '_' + language;
            else
                return name;
        }
        /// <summary>
        /// The existence check here only logs; the returned path is the same either way.
        /// </summary>
        public string GetFullPath()
        {
            if (System.IO.File.Exists(System.IO.Path.Combine(AssetBundlePath, GetFileName()) ) )
            {
                ArchLogger.DebugHighlight("[파일존재 O] " + GetFileName());
            }
            else
            {
                ArchLogger.DebugHighlight("[파일존재 X] " + GetFileName());
            }
            return System.IO.Path.Combine(AssetBundlePath, GetFileName());
        }

        /// <summary>
        /// Removes both the file and its per-bundle PlayerPrefs key, but only when the file is
        /// present. Returns true in that case and false when the file is missing or any step
        /// throws. The registry list is not changed here.
        /// </summary>
        public bool Delete()
        {
            try
            {
                var filepath = GetFullPath();
                if (System.IO.File.Exists(filepath))
                {
                    PlayerPrefs.DeleteKey(GetSaveName());
                    System.IO.File.Delete(filepath);

                    ArchLogger.Log("<color=#FF0000>[AssetBundle deleted]</color> : {0}", GetFileName());
                    return true;
                }
            }
            catch (Exception ex)
            {
                ArchLogger.Error(ex);
            }
            return false;
        }
    }
    /// <summary>
    /// Registry of bundles known to be on disk, persisted as JSON under AssetBundlesKeyName and
    /// normally reached through Instance.
    /// </summary>
    public class AssetBundles
    {
        private static AssetBundles instance;

        public List<AssetBundle> assetBundles;
        public AssetBundles()
        {
            this.assetBundles = new List<AssetBundle>();
        }
        public AssetBundles(List<AssetBundle> assetBundles)
        {
            this.assetBundles = assetBundles;
        }

        [JsonIgnore]
        public static readonly string AssetBundlesKeyName = "AssetBundles";
        [JsonIgnore]
        public static readonly string AssetBundlePath = System.IO.Path.Combine(ArchFileHandler.GetWritablePath(), "assetbundles");
        [JsonIgnore]
        public static AssetBundles Instance
        {
            get
            {
                if (instance == null)
                {
                    if (PlayerPrefs.HasKey(AssetBundlesKeyName))
                    {
                        try
                        {
                            instance = JsonConvert.DeserializeObject<AssetBundles>(PlayerPrefs.GetString(AssetBundlesKeyName));
                            // Entries whose file no longer exists are dropped, and the shorter
                            // list is saved at once so the stored JSON stops listing them.
                            if (instance.assetBundles.RemoveAll(ab => !ab.IsFileExists) > 0)
                            {
                                // 없어진 파일도 있으니 삭제 반영
                                instance.Save();
                            }
                        }
                        catch (System.Exception e)
                        {
                            ArchLogger.Exception(e);
                        }
                    }
                    // Reached when no key is stored or deserializing failed, so Instance never
                    // returns null.
                    if (instance == null)
                    {
                        instance = new AssetBundles();
                    }
                }
                return instance;
            }
        }

        public List<AssetBundle> GetAssetBundles()
        {
            return this.assetBundles;
        }

        /// <summary>
        /// For each registered bundle, deletes the file when the latest list has no entry for it,
        /// matching by name and language for localized bundles and by name alone otherwise. Only
        /// the file and its key are removed; the entry stays in assetBundles.
        /// </summary>
        public void DeleteUntrackedFiles(List<AssetBundle> latestAssetBundles)
        {
            foreach (var asset in assetBundles)
            {
                if (asset.isLocalizedResource)
                {
                    if (!latestAssetBundles.Exists(o => o.name == asset.name && o.language == asset.language))
                    {
                        ArchLogger.Log("[AssetBundle] Delete: Untracked  localized asset {0} has founded.", asset.name);
                        asset.Delete();
                    }
                }
                else
                {
                    if (!latestAssetBundles.Exists(o => o.name == asset.name))
                    {
                        ArchLogger.Log("[AssetBundle] Delete: Untracked asset {0} has founded.", asset.name);
                        asset.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the bundles from latestAssetBundles whose versions differ from what is held
        /// locally, deleting the stale local file first. Bundles that already match are only handed
        /// to AssetBundleManager as the latest entry. For example, local "ui" at 2 against latest
        /// "ui" at 3 deletes ui_Android_2.unity3d and returns the version 3 entry.
        /// </summary>
        public List<AssetBundle> IsUpdateRequired(List<AssetBundle> latestAssetBundles)
        {
            var updateList = new List<AssetBundle>();

            // 서버에 없는 에셋번들이 있으면 찾아 삭제해준다.
            DeleteUntrackedFiles(latestAssetBundles);

            foreach (var bundle in latestAssetBundles)
            {
                // GetAssetBundleVersion yields -1 for a bundle with no local record, so a new
                // bundle always lands in the update list.
                if (this.GetAssetBundleVersion(bundle) != bundle.version)
                {
                    var old = this.FindAssetBundle(bundle);
                    if (old != null)
                    {
                        ArchLogger.Log("[AssetBundle] Replace: {0}-{1}", old.GetSaveName(), old.version);
                        old.Delete();
                    }
                    ArchLogger.Log("[AssetBundle] Update: {0} ", bundle.GetSaveName());
                    updateList.Add(bundle);
                }
                else
                {
                    // 업데이트 할 것은 아니지만, 단지 리스트(최신) 등록.
                    SingletonMonoBehaviour<AssetBundleManager>.Instance.InputLatestAssetBundle(bundle);
                }
            }
            return updateList;
        }

        /// <summary>
        /// A localized bundle matches on name and language; a non-localized one matches on name
        /// alone and may therefore return any entry with that name. Returns null when nothing
        /// matches.
        /// </summary>
        public AssetBundle FindAssetBundle(AssetBundle bundle)
        {
            if (bundle.isLocalizedResource)
            {
                if (!this.assetBundles.Exists(ab => ab.name == bundle.name && ab.language == bundle.language))
                {
                    ArchLogger.DebugHighlight("[FindAssetBundle] bundle data does not exsit  = (name : " + bundle.name + " / languague = " + bundle.language + ")");
                }

                return this.assetBundles.Find(ab => ab.name == bundle.name && ab.language == bundle.language);
            }
            else
            {
                return this.assetBundles.Find(ab => ab.name == bundle.name);
            }
        }

        /// <summary>
        /// Returns the smaller of the PlayerPrefs value under the save key and the registry
        /// version, with -1 standing for absent. For example, registry 5 with no PlayerPrefs key
        /// gives min(-1, 5) = -1, which forces an update.
        /// </summary>
        public int GetAssetBundleVersion(AssetBundle bundle)
        {
            var preexists = this.FindAssetBundle(bundle);
            var saved = PlayerPrefs.GetInt(bundle.GetSaveName(), -1);
            var stored = -1;

            if (preexists != null)
            {
                stored = preexists.version;
            }

            ArchLogger.Log($"[AssetName] <color=#00FF00>{bundle.GetSaveName()}</color> || <color=#00FF7F>SavedVer :: {saved}</color> || <color=#FF8040>FileVer :: {stored}</color> ", true);

            if (saved < stored)
            {
                return saved;
            }
            else if (saved > stored)
            {
                return stored;
            }

            return stored;
        }

        /// <summary>
        /// Does nothing except log an error unless the bundle's file is already on disk, so it must
        /// be called after the download is written.
        /// </summary>
        public void Add(AssetBundle assetBundle)
        {
            if (assetBundle.IsFileExists)
            {
                var preexists = this.FindAssetBundle(assetBundle);
                if (preexists == null)
                {
                    // 첫다운로드 경우, 또는 저장이 잘 못 된 경우.
                    if (assetBundles.Exists(x => x.name.Equals(assetBundle.name)))
                    {
                        // Happens when the same name is registered under another language or
                        // localized flag. For example, adding "ui"/"en" while "ui"/"ko" is
                        // registered logs this error, removes the "ko" entry, and then adds the
                        // "en" one.
                        ArchLogger.Error("[AssetBundle.Add] already exsit bunle: {0}", assetBundle.name);
                        assetBundles.RemoveAll(x => x.name.Equals(assetBundle.name));
                    }
                    assetBundles.Add(assetBundle);
                }
                else if (preexists.version != assetBundle.version)
                {
                    // An existing entry is updated in place, so the registry keeps one entry per
                    // bundle.
                    preexists.version = assetBundle.version;
                }
                else
                {
                    // Same bundle at the same version: nothing changed, so there is no log and no
                    // save.
                    return;
                }
                ArchLogger.Log("<color=#FF0000>AssetBundle added</color> : {0}", assetBundle.FileName);
                Save();
            }
            else
            {
                ArchLogger.Error("<color=#FF0000>AssetBundle not exists</color> : {0}", assetBundle.FileName);
            }
        }

        /// <summary>
        /// Writes the whole list as JSON under AssetBundlesKeyName; the [JsonIgnore] members of
        /// each AssetBundle are left out.
        /// </summary>
        public void Save()
        {
            Debug.Log("<color=#86E57F>[SAVE ASSET BUNDLES]</color>");
            PlayerPrefs.SetString(AssetBundlesKeyName, JsonConvert.SerializeObject(this));
        }

        /// <summary>
        /// Deletes every bundle file and per-bundle key, then removes the stored list itself. The
        /// in-memory Instance stays alive with an empty list.
        /// </summary>
        public void Delete()
        {
            DeleteAllAssetBundles();

            PlayerPrefs.DeleteKey(AssetBundlesKeyName);
        }

        /// <summary>
        /// Returns null rather than an empty list when no localized bundle is registered.
        /// </summary>
        public List<AssetBundle> GetLocalizedAssets()
        {
            if (assetBundles.Exists(x => x.isLocalizedResource == true))
            {
                return assetBundles.FindAll(x => x.isLocalizedResource == true);
            }

            return null;
        }

        /// <summary>
        /// Changes only the in-memory list; the files and the saved JSON are untouched until Delete
        /// or Save runs.
        /// </summary>
        public void RemoveLocalizedAssets()
        {
            assetBundles.RemoveAll(x => x.isLocalizedResource == true);
        }

        /// <summary>
        /// Returns the entry count taken before clearing. Entries whose files were already missing
        /// are counted too, even though their Delete returns false.
        /// </summary>
        private int DeleteAllAssetBundles()
        {
            var cnt = assetBundles.Count;
            foreach (var assetBundle in assetBundles)
            {
                assetBundle.Delete();
            }
            assetBundles.Clear();
            return cnt;
        }
    }
}

/*
 * Rows of the monster table (MonsterDB). MonsterData is one monster kind, several of which can
 * share a class as its stronger forms; MonsterClassData holds a class's stats and weapon, and its
 * texts and images come from the class number.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Newtonsoft.Json;
using UnityEngine;

public class MonsterData
{
    [JsonProperty("cod")] public readonly Monster code;
    [JsonProperty("mcs")] public readonly MonsterClass monster;
    [JsonProperty("afd")] public readonly List<FieldType> appearFieldTypes;

    /// <summary>The names of the fields it appears in, joined by ", ".</summary>
    [JsonIgnore]
    public string monsterPlaceDesc
    {
        get { return string.Join(", ", appearFieldTypes.ConvertAll(x => LocalizationDB.FieldName((int)x))); }
    }
}

public class MonsterClassData
{
    [JsonProperty("mcs")] public readonly int monsterClass;
    [JsonProperty("atk")] public readonly int attack;
    [JsonProperty("def")] public readonly int defence;
    [JsonProperty("hea")] public readonly int health;
    [JsonProperty("wpn")] public readonly MonsterWeaponType weaponType;

    public string GetName() { return LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Monster_Name, monsterClass.ToString()); }
    public string GetDesc() { return LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Monster_Desc, monsterClass.ToString()); }
    public string GetWatchword() { return LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Monster_WatchWord, monsterClass.ToString()); }
    public string GetWeaponName() { return LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Monster, weaponType.ToString()); }

    /// <summary>Images pad the class to three digits: class 3 gives MobFull_003 and MobProfile_003.</summary>
    public Texture2D GetFullTexture() { return AssetBundleManager.Instance.LoadFrom<Texture2D>("Monster", string.Format("MobFull_{0:000}", monsterClass)); }
    public Texture2D GetProfileTexture() { return AssetBundleManager.Instance.LoadFrom<Texture2D>("Monster", string.Format("MobProfile_{0:000}", monsterClass)); }
}

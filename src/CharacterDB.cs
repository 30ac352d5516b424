/*
 * The character table: one row per character class with its stats by star grade, the help rows
 * joined to their class by code, and the per-skin image pivots. Skin codes carry their class in
 * the hundreds (ModelEncoder.GetCharacterClassBySkinType); names and stories come from the class
 * number through the text table, images from the skin code.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Newtonsoft.Json;
using UnityEngine;

public class CharacterDB
{
    public class Model
    {
        public List<CharacterClassData> characters;
        public List<CharacterHelpData> helps;
        public List<CharacterPivotData> pivots;
    }

    readonly List<CharacterClassData> characters;
    readonly List<CharacterPivotData> pivots;

    public CharacterDB()
    {
        this.characters = new List<CharacterClassData>();
        this.pivots = new List<CharacterPivotData>();
    }

    public CharacterDB(CharacterDB.Model model)
    {
        this.characters = model.characters;
        this.pivots = model.pivots;
        foreach (CharacterClassData data in this.characters)
        {
            data.helpData = model.helps.Find(x => x.code == data.characterNum);
        }
    }

    public CharacterClassData Find(int characterClass)
    {
        return this.characters.Find(x => x.characterNum == characterClass);
    }

    public CharacterClassData FindClassDataBySkinType(int skinType)
    {
        return this.Find(ModelEncoder.GetCharacterClassBySkinType(skinType));
    }

    public CharacterPivotData FindPivotData(int skinCode)
    {
        return this.pivots.Find(x => x.skinCode == skinCode);
    }

    public List<CharacterSpecialtyData> FindCharacterSpecialties(int characterClass)
    {
        return this.Find(characterClass).specialties.ConvertAll(x => GameDB.specialty.FindCharacterSpecialty(x));
    }

    public string GetCharacterName(int characterClass)
    {
        CharacterClassData data = this.Find(characterClass);
        return data == null ? string.Empty : data.Name;
    }

    public int GetDefaultSkinType(int characterClass)
    {
        return this.Find(characterClass).defaultSkinCode;
    }

    public bool IsDefaultSkin(int skinType)
    {
        CharacterClassData data = this.FindClassDataBySkinType(skinType);
        return data != null && data.defaultSkinCode == skinType;
    }

    public string GetSkinName(int skinType) { return LocalizationDB.CharacterSkinName(skinType); }

    /// <summary>Sprite names pad the skin code to five digits: skin 401 gives CharProfile_00401.</summary>
    public string GetProfileSprite(int skinType) { return string.Format("CharProfile_{0:00000}", skinType); }
    public string GetEventStatSprite(int skinType) { return string.Format("Fx_Event_Attack_Char_{0:00000}", skinType); }

    public Texture2D GetSkinTexture(int skinType)
    {
        return AssetBundleManager.Instance.LoadFrom<Texture2D>("Character", string.Format("CharFull_{0:00000}", skinType));
    }
}

/// <summary>
/// One character class. ability holds one CharacterStat per star grade, lowest first; helpData is
/// joined by CharacterDB. Texts read "{group}/{subgroup}/{class number}" keys of the text table,
/// the two guides "{class number}_1" and "_2".
/// </summary>
public class CharacterClassData
{
    [JsonProperty("cod")] public readonly int characterNum;
    [JsonProperty("dsc")] public readonly int defaultSkinCode;
    [JsonProperty("spc")] public readonly List<Specialty> specialties;
    [JsonProperty("abl")] public readonly List<CharacterStat> ability;

    [JsonIgnore] public CharacterHelpData helpData;

    [JsonIgnore] public string Code { get { return ((CharacterClass)characterNum).ToString(); } }
    [JsonIgnore] public string Name { get { return Text(eTextPath_01.Concept, eTextPath_02.Char_Name); } }
    [JsonIgnore] public string FullName { get { return Text(eTextPath_01.Character, eTextPath_02.Name); } }
    [JsonIgnore] public string Title { get { return Text(eTextPath_01.Character, eTextPath_02.Title); } }
    [JsonIgnore] public string Profile { get { return Text(eTextPath_01.Character, eTextPath_02.Character); } }
    [JsonIgnore] public string Story { get { return Text(eTextPath_01.Character, eTextPath_02.Story); } }
    [JsonIgnore] public string[] Guide_play { get { return Guides(eTextPath_02.Guide_Play); } }
    [JsonIgnore] public string[] Guide_against { get { return Guides(eTextPath_02.Guide_Against); } }
    [JsonIgnore] public string ProfileSprite { get { return GameDB.character.GetProfileSprite(defaultSkinCode); } }
    [JsonIgnore] public Texture2D DefaultSkin { get { return GameDB.character.GetSkinTexture(defaultSkinCode); } }

    public List<CharacterSpecialtyData> FindCharacterSpecialties()
    {
        return GameDB.character.FindCharacterSpecialties(characterNum);
    }

    /// <summary>The stats at a star grade from 1 to 5, or null for a grade the row lacks.</summary>
    public CharacterStat GetSelectLevelAbilityData(int grade)
    {
        return ability.Find(x => x.grade == grade);
    }

    string Text(eTextPath_01 group, eTextPath_02 subgroup)
    {
        return LocalizationControl.GetTextData(group, subgroup, characterNum.ToString());
    }

    string[] Guides(eTextPath_02 subgroup)
    {
        return new string[]
        {
            LocalizationControl.GetTextData(eTextPath_01.Character, subgroup, characterNum + "_1"),
            LocalizationControl.GetTextData(eTextPath_01.Character, subgroup, characterNum + "_2"),
        };
    }
}

/// <summary>
/// A character's stats at one star grade: starting values, the upper limits (Max*) they can grow
/// to in a match, and the base mastery of each weapon plus the random-weapon mastery.
/// </summary>
public class CharacterStat
{
    [JsonProperty("grd")] public readonly int grade;
    [JsonProperty("off")] public readonly float offence;
    [JsonProperty("def")] public readonly float defence;
    [JsonProperty("hea")] public readonly float health;
    [JsonProperty("mhe")] public readonly float maxHealth;
    [JsonProperty("sta")] public readonly float stamina;
    [JsonProperty("mst")] public readonly float maxStamina;
    [JsonProperty("lof")] public readonly float MaxOffence;
    [JsonProperty("ldf")] public readonly float MaxDefence;
    [JsonProperty("lhe")] public readonly float MaxHeath;
    [JsonProperty("lst")] public readonly float MaxStamina;
    [JsonProperty("gun")] public readonly float gunFamiliarity;
    [JsonProperty("bld")] public readonly float bladeFamiliarity;
    [JsonProperty("thr")] public readonly float throwFamiliarity;
    [JsonProperty("pch")] public readonly float punchFamiliarity;
    [JsonProperty("bow")] public readonly float bowFamiliarity;
    [JsonProperty("blt")] public readonly float bluntFamiliarity;
    [JsonProperty("stb")] public readonly float stabFamiliarity;
    [JsonProperty("rnd")] public readonly float additionalFamiliarity;

    /// <summary>The seven weapon masteries in the status screen's order: gun, blade, throw, punch, bow, blunt, stab.</summary>
    [JsonIgnore]
    public List<float> Familiarities
    {
        get { return new List<float> { gunFamiliarity, bladeFamiliarity, throwFamiliarity, punchFamiliarity, bowFamiliarity, bluntFamiliarity, stabFamiliarity }; }
    }

    /// <summary>
    /// The weapons the character has any mastery of, highest first (ties in the status screen's
    /// order), then RANDOM when the random-weapon mastery is above 0.
    /// </summary>
    public Dictionary<WeaponType, float> FindMainFamiliarities()
    {
        WeaponType[] types = { WeaponType.GUN, WeaponType.BLADE, WeaponType.THROW, WeaponType.PUNCH, WeaponType.BOW, WeaponType.BLUNT, WeaponType.STAB };
        List<float> values = Familiarities;
        List<int> order = new List<int> { 0, 1, 2, 3, 4, 5, 6 };
        order = order.FindAll(i => values[i] > 0);
        order.Sort((a, b) => values[a] != values[b] ? values[b].CompareTo(values[a]) : a.CompareTo(b));
        Dictionary<WeaponType, float> result = new Dictionary<WeaponType, float>();
        foreach (int i in order)
        {
            result.Add(types[i], values[i]);
        }
        if (additionalFamiliarity > 0)
        {
            result.Add(WeaponType.RANDOM, additionalFamiliarity);
        }
        return result;
    }

    /// <summary>A level 1 ability at full health and stamina, as a match starts.</summary>
    public CharacterAbility CreateCharacterAbility()
    {
        return new CharacterAbility
        {
            health = health,
            maxHealth = maxHealth,
            inherentMaxHealth = maxHealth,
            stamina = stamina,
            maxStamina = maxStamina,
            offence = offence,
            defence = defence,
            level = 1,
        };
    }
}

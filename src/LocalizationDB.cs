/*
 * The game's text table. Rows are LocalizationDataRawData (a key and one text per SupportLanguage),
 * read by LocalizationDataLoader from the CSV shipped as the LocalizationData resource and from the
 * downloaded L10n file; a later row with the same key replaces the earlier one.
 *
 * Dynamic takes either a row's key or its Korean source text, and gives the text in the current
 * language; an empty translation falls back to the Korean text, and a key with no entry comes back
 * as it was given. The per-topic lookups read keys shaped as paths, like those LocalizationControl
 * builds:
 *   Concept/Map_Name/{field}, Concept/Item_Name/{item}, Concept/Skin_Name/{skin},
 *   Concept/Skin_SlotName/{skin} (falls back to the skin name),
 *   Concept/StatusEffect_Name|StatusEffect_Desc|StatusEffect_Desc_Add/{statusEffect},
 *   Concept/Status_Name|Status_Desc|Status_Desc_Add/{itemSpecialty},
 *   Concept/FieldStatus_Name|FieldStatus_Desc|FieldStatus_Desc_Add/{fieldStatus},
 *   Lobby_LUI/Mail/CreateTime_{unit}, Lobby_LUI/Mail/ExpireTime_{unit},
 *   Lobby_Scenario/Title/{menu}, Lobby_Scenario/Nadja/{key},
 *   Lobby_Scenario/record/Title/{RecordCollectType}, Lobby_Scenario/NewRecord/RewardBox/{box},
 *   Lobby_Scenario/NewRecord/Discover/{characterClass};
 * and lists numbered from 0 until the first missing index:
 *   Lobby_Scenario/{menu}/Select/{i}, Lobby_Scenario/{menu}/{select}/Page/{i} (page titles at
 *   Lobby_Scenario/{menu}/{select}/Title/{i}), Lobby_Scenario/record/Select/{i} (formatted with the
 *   character's name), Lobby_Scenario/record/{characterClass}/{RecordType}/{i}.
 * Log lines give an empty string when missing, as their callers skip empty logs:
 *   Game_Log/{key} (ActionLogger), Game_Log/{FlushActionLogSequence}/{key} (BattleActionLogger),
 *   Game_Log/FieldStatus/{fieldStatus}, Game_Process/Dead/{message}/{key} (DeadReason),
 * and IgnoreDynamic, for keys built at run time, gives an empty string too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BlackSurvival.Model;

public static class LocalizationDB
{
    const string LANGUAGE_KEY = "LocalizationDB.language";

    public static SupportLanguage language;
    public static bool isMerging { get; private set; }

    static Dictionary<string, LocalizationDataRawData> table = new Dictionary<string, LocalizationDataRawData>();
    static Dictionary<string, LocalizationDataRawData> koreanTable = new Dictionary<string, LocalizationDataRawData>();

    /// <summary>
    /// Takes the saved language (else the device's) and loads the table shipped with the game.
    /// </summary>
    public static void Init()
    {
        language = SupportLanguageExtension.FromSystemLanguage();
        int saved = PlayerPrefs.GetInt(LANGUAGE_KEY, -1);
        if (Enum.IsDefined(typeof(SupportLanguage), saved))
            language = (SupportLanguage)saved;
        table = new Dictionary<string, LocalizationDataRawData>();
        koreanTable = new Dictionary<string, LocalizationDataRawData>();

        TextAsset text = Resources.Load(LocalizationData.path) as TextAsset;
        if (text != null && !string.IsNullOrEmpty(text.text))
            Merge(text.text);
    }

    public static void SetLanguage(SupportLanguage newLanguage)
    {
        language = newLanguage;
        PlayerPrefs.SetInt(LANGUAGE_KEY, (int)newLanguage);
    }

    /// <summary>
    /// Adds the rows of a localization CSV (see LocalizationDataLoader.Parse) over the current ones.
    /// </summary>
    public static void Merge(string csv)
    {
        isMerging = true;
        try
        {
            foreach (LocalizationDataRawData row in LocalizationDataLoader.Parse(csv))
            {
                table[row.key] = row;
                string korean = row.value[(int)SupportLanguage.Korean];
                if (!string.IsNullOrEmpty(korean))
                    koreanTable[korean] = row;
            }
        }
        finally
        {
            isMerging = false;
        }
    }

    // The text of key in the current language, or null when the table has none.
    static string Find(string key)
    {
        LocalizationDataRawData row;
        if (key == null || (!table.TryGetValue(key, out row) && !koreanTable.TryGetValue(key, out row)))
            return null;

        string text = row.value[(int)language];
        if (string.IsNullOrEmpty(text))
            text = row.value[(int)SupportLanguage.Korean];
        return string.IsNullOrEmpty(text) ? null : text;
    }

    static List<string> FindList(string prefix)
    {
        List<string> list = new List<string>();
        for (string text = Find(prefix + 0); text != null; text = Find(prefix + list.Count))
            list.Add(text);
        return list;
    }

    public static string Dynamic(string key)
    {
        return Find(key) ?? key;
    }

    public static string IgnoreDynamic(string key)
    {
        return Find(key) ?? string.Empty;
    }

    public static string StringFormat(string format, params object[] args)
    {
        string text = Dynamic(format);
        return args == null || args.Length == 0 ? text : string.Format(text, args);
    }

    public static string FieldName(int fieldType) { return Dynamic("Concept/Map_Name/" + fieldType); }
    public static string ItemName(int itemCode) { return Dynamic("Concept/Item_Name/" + itemCode); }
    public static string CharacterSkinName(int skinType) { return Dynamic("Concept/Skin_Name/" + skinType); }
    public static string CharacterSkinSlotName(int skinType) { return Find("Concept/Skin_SlotName/" + skinType) ?? CharacterSkinName(skinType); }

    public static string StatusEffectName(int type) { return Dynamic("Concept/StatusEffect_Name/" + type); }
    public static string StatusEffectDesc(int type) { return Dynamic("Concept/StatusEffect_Desc/" + type); }
    public static string StatusEffectDescAdd(int type) { return Dynamic("Concept/StatusEffect_Desc_Add/" + type); }

    public static string ItemSpecialtyName(int specialty) { return Dynamic("Concept/Status_Name/" + specialty); }
    public static string ItemSpecialtyDesc(int specialty) { return Dynamic("Concept/Status_Desc/" + specialty); }
    public static string ItemSpecialtyDescAdd(int specialty) { return Dynamic("Concept/Status_Desc_Add/" + specialty); }

    public static string FieldStatusName(int type) { return Dynamic("Concept/FieldStatus_Name/" + type); }
    public static string FieldStatusDesc(int type) { return Dynamic("Concept/FieldStatus_Desc/" + type); }
    public static string FieldStatusDescAdd(int type) { return Dynamic("Concept/FieldStatus_Desc_Add/" + type); }
    public static string FieldStatusActionLog(int type) { return IgnoreDynamic("Game_Log/FieldStatus/" + type); }

    public static string ActionLogger(string key) { return IgnoreDynamic("Game_Log/" + key); }
    public static string BattleActionLogger(FlushActionLogSequence seq, string key) { return IgnoreDynamic("Game_Log/" + seq + "/" + key); }
    public static string DeadReason(string message, string key) { return IgnoreDynamic("Game_Process/Dead/" + message + "/" + key); }

    public static string MailCreateTime(string unit) { return Dynamic("Lobby_LUI/Mail/CreateTime_" + unit); }
    public static string MailExpireTime(string unit) { return Dynamic("Lobby_LUI/Mail/ExpireTime_" + unit); }

    public static string ScenarioTitle(string menu) { return Dynamic("Lobby_Scenario/Title/" + menu); }

    public static string NadjaSpeech(string key, params object[] args)
    {
        return StringFormat("Lobby_Scenario/Nadja/" + key, args);
    }

    public static string RecordTitle(RecordCollectType type, int factor, string targetName)
    {
        return string.Format(Dynamic("Lobby_Scenario/record/Title/" + type), factor, targetName);
    }

    public static string RewardBoxText(int box) { return Dynamic("Lobby_Scenario/NewRecord/RewardBox/" + box); }
    public static string DiscoverText(int characterClass) { return Dynamic("Lobby_Scenario/NewRecord/Discover/" + characterClass); }

    public static List<string> GetScenerioSelect(string menu) { return FindList("Lobby_Scenario/" + menu + "/Select/"); }
    public static List<string> SelectScenarioContent(string menu, object select) { return FindList("Lobby_Scenario/" + menu + "/" + select + "/Page/"); }

    /// <summary>
    /// One title per page of SelectScenarioContent, empty where a page has none.
    /// </summary>
    public static Dictionary<int, string> PageTitles(string menu, object select)
    {
        Dictionary<int, string> titles = new Dictionary<int, string>();
        int count = SelectScenarioContent(menu, select).Count;
        for (int i = 0; i < count; i++)
            titles[i] = IgnoreDynamic("Lobby_Scenario/" + menu + "/" + select + "/Title/" + i);
        return titles;
    }

    /// <summary>
    /// The record titles of a character: one per RecordType, and at least one more than the diary
    /// entries read so far.
    /// </summary>
    public static List<string> GetSelectCharacter(int characterClass, int diaryCount, object characterName)
    {
        List<string> titles = new List<string>();
        int count = Math.Max(diaryCount + 1, Enum.GetValues(typeof(RecordType)).Length);
        for (int i = 0; i < count; i++)
            titles.Add(StringFormat("Lobby_Scenario/record/Select/" + i, characterName));
        return titles;
    }

    public static List<string> SelectCharacterContents(int characterClass, RecordType type)
    {
        return FindList("Lobby_Scenario/record/" + characterClass + "/" + type + "/");
    }
}

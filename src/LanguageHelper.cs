/*
 * Maps Unity's detected system language to a two-letter code string for picking localized content.
 * Each listed SystemLanguage value maps to one fixed code. Any value without a case keeps the
 * English default.
 */
using UnityEngine;

public static class LanguageHelper
{
    /// <summary>
    /// 가장 가까운 언어 선택
    /// </summary>
    public static string Get2LetterISOCodeFromSystemLanguage()
    {
        SystemLanguage sysLang = Application.systemLanguage;

        // Also the result for SystemLanguage values not listed below, so new or unlisted languages
        // fall back to English.
        string twoLetterIso = "en"; // default to English language.

        // Each case only assigns a code; no case reads region or script, so the result is always a
        // bare two-letter string.
        switch (sysLang)
        {
            case SystemLanguage.Afrikaans:
                twoLetterIso = "af";			break;
            case SystemLanguage.Arabic:
                twoLetterIso = "ar";			break;
            case SystemLanguage.Basque:
                twoLetterIso = "eu";			break;
            case SystemLanguage.Belarusian:
                twoLetterIso = "be";			break;
            case SystemLanguage.Bulgarian:
                twoLetterIso = "bg";			break;
            case SystemLanguage.Catalan:
                twoLetterIso = "ca";			break;
            // Every Chinese variant reported as SystemLanguage.Chinese yields "zh", with no
            // simplified or traditional distinction.
            case SystemLanguage.Chinese:
                twoLetterIso = "zh";			break;
            case SystemLanguage.Czech:
                twoLetterIso = "cs";			break;
            case SystemLanguage.Danish:
                twoLetterIso = "da";			break;
            case SystemLanguage.Dutch:
                twoLetterIso = "nl";			break;
            case SystemLanguage.English:
                twoLetterIso = "en";			break;
            case SystemLanguage.Estonian:
                twoLetterIso = "et";			break;
            case SystemLanguage.Faroese:
                twoLetterIso = "fo";			break;
            case SystemLanguage.Finnish:
                twoLetterIso = "fi";			break;
            case SystemLanguage.French:
                twoLetterIso = "fr";			break;
            case SystemLanguage.German:
                twoLetterIso = "de";			break;
            case SystemLanguage.Greek:
                twoLetterIso = "el";			break;
            // Hebrew yields "iw" and Indonesian yields "in" exactly as written, not "he" or "id",
            // so any lookup keyed on these results must use the same codes.
            case SystemLanguage.Hebrew:
                twoLetterIso = "iw";			break;
            case SystemLanguage.Hungarian:
                twoLetterIso = "hu";			break;
            case SystemLanguage.Icelandic:
                twoLetterIso = "is";			break;
            case SystemLanguage.Indonesian:
                twoLetterIso = "in";			break;
            case SystemLanguage.Italian:
                twoLetterIso = "it";			break;
            case SystemLanguage.Japanese:
                twoLetterIso = "ja";			break;
            case SystemLanguage.Korean:
                twoLetterIso = "ko";			break;
            case SystemLanguage.Latvian:
                twoLetterIso = "lv";			break;
            case SystemLanguage.Lithuanian:
                twoLetterIso = "lt";			break;
            case SystemLanguage.Norwegian:
                twoLetterIso = "no";			break;
            case SystemLanguage.Polish:
                twoLetterIso = "pl";			break;
            case SystemLanguage.Portuguese:
                twoLetterIso = "pt";			break;
            case SystemLanguage.Romanian:
                twoLetterIso = "ro";			break;
            case SystemLanguage.Russian:
                twoLetterIso = "ru";			break;
            // SerboCroatian maps to the combined code "sh" rather than to separate Serbian or
            // Croatian codes.
            case SystemLanguage.SerboCroatian:
                twoLetterIso = "sh";			break;
            case SystemLanguage.Slovak:
                twoLetterIso = "sk";			break;
            case SystemLanguage.Slovenian:
                twoLetterIso = "sl";			break;
            case SystemLanguage.Spanish:
                twoLetterIso = "es";			break;
            case SystemLanguage.Swedish:
                twoLetterIso = "sv";			break;
            case SystemLanguage.Thai:
                twoLetterIso = "th";			break;
            case SystemLanguage.Turkish:
                twoLetterIso = "tr";			break;
            case SystemLanguage.Ukrainian:
                twoLetterIso = "uk";			break;
            // Unknown is listed explicitly but gives the same result as the default.
            case SystemLanguage.Unknown:
                twoLetterIso = "en";			break;
            case SystemLanguage.Vietnamese:
                twoLetterIso = "vi";			break;
        }

        // The chosen code is logged on every call.
        ArchLogger.Log("[Get2LetterISOCodeFromSystemLanguage] {0}", twoLetterIso);

        return twoLetterIso;
    }
}

/// <summary>
/// Maps between the three supported languages and their two-letter app codes, their English names,
/// and the device's system language. Each mapping has its own fallback.
/// </summary>
public enum SupportLanguage
{
    Korean,
    Japanese,
    English
}

public static class SupportLanguageExtension
{
    public static SupportLanguage FromAppLanguageCode(string code)
    {
        switch(code)
        {
            case "ko":
                return SupportLanguage.Korean;
            case "ja":
                return SupportLanguage.Japanese;
            case "en":
                return SupportLanguage.English;
        }

        // A null or unknown code falls back to Korean.
        return SupportLanguage.Korean;
    }

    public static string FromAppLanguage(this SupportLanguage language)
    {
        switch (language)
        {
            case SupportLanguage.Korean:
                return "ko";
            case SupportLanguage.Japanese:
                return "ja";
            case SupportLanguage.English:
                return "en";
        }

        // Values outside the three members map to the Korean code.
        return "ko";
    }

    public static SupportLanguage FromSystemLanguage()
    {
        switch (UnityEngine.Application.systemLanguage)
        {
            case UnityEngine.SystemLanguage.Korean:
                return SupportLanguage.Korean;
            case UnityEngine.SystemLanguage.Japanese:
                return SupportLanguage.Japanese;
            case UnityEngine.SystemLanguage.English:
            // Every other system language falls back to English.
            default:
                return SupportLanguage.English;
        }
    }

    public static SupportLanguage FromStringCode(string code)
    {
        switch (code)
        {
            case "Korean":
                return SupportLanguage.Korean;
            case "Japanese":
                return SupportLanguage.Japanese;
            case "English":
                return SupportLanguage.English;
        }

        // Unknown names fall back to English here, unlike FromAppLanguageCode, which falls back to
        // Korean.
        return SupportLanguage.English;
    }
}

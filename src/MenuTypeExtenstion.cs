/*
 * Extension methods that turn four MenuType values into a capitalized name (GetString) or a
 * lowercase key (GetKey). Any other value gives an empty string in both.
 */
using UnityEngine;

public static class MenuTypeExtenstion
{
    public static string GetString(this MenuType type)
    {
        switch(type)
        {
            case MenuType.BEGINNER:
                return "Beginner";
            case MenuType.BACKGROUND:
                return "Background";
            case MenuType.RECORD:
                return "Record";
            case MenuType.FAQ:
                return "FAQ";
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Returns the lowercase form of GetString's result for the same four values, for example FAQ
    /// gives "faq".
    /// </summary>
    public static string GetKey(this MenuType type)
    {
        switch(type)
        {
            case MenuType.BEGINNER:
                return "beginner";
            case MenuType.BACKGROUND:
                return "background";
            case MenuType.RECORD:
                return "record";
            case MenuType.FAQ:
                return "faq";
            default:
                return string.Empty;
        }
    }
}

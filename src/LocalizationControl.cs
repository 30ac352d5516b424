/*
 * Builds a lookup key "Path01/Path02/last" from two enum names and a final segment, then resolves
 * it with LocalizationDB.Dynamic.
 */
using System.Text;

public static class LocalizationControl
{
    public static StringBuilder sb;

    static LocalizationControl()
    {
        if (sb == null)
        {
            sb = new StringBuilder();
        }

    }

    public static string GetTextData(eTextPath_01 _ePath01, eTextPath_02 _ePath02, string _szLastPath)
    {
        // The builder is static and shared by every call, so it is emptied first.
        if(sb.Length > 0)
            sb.Remove(0, sb.Length);
        sb.Append(_ePath01.ToString()).Append("/").Append(_ePath02.ToString()).Append("/").Append(_szLastPath);



        return LocalizationDB.Dynamic(sb.ToString());
    }
}

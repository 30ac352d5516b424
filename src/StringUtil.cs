/*
 * Text helpers for object names, nickname and speech checks, and label layout. Sizes "in ANSI" count
 * a character below 0x80 as one byte and any other as two, as a Korean code page stores them.
 */
using System.Text;
using UnityEngine;

public static class StringUtil
{
    /// <summary>
    /// The part of an object name after its last underscore ("Btn_Close" gives "Close"); a name
    /// without one is returned whole.
    /// </summary>
    public static string GetLastIndexString(this string name)
    {
        return name.Substring(name.LastIndexOf('_') + 1);
    }

    /// <summary>
    /// Despite its name, true when the speech holds a character other than letters, digits,
    /// spaces and plain sentence punctuation; callers then reject it.
    /// </summary>
    public static bool IsValidSpeech(string speech)
    {
        foreach (char c in speech)
        {
            if (!char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c) && ".,!?~-^'\"()".IndexOf(c) < 0)
                return true;
        }
        return false;
    }

    public static bool IsIncludedLineFeed(string text)
    {
        return text.IndexOf('\n') >= 0 || text.IndexOf('\r') >= 0;
    }

    /// <summary>
    /// True when every character is a letter or a digit: no symbols and no spaces.
    /// </summary>
    public static bool IsVaildStr(string text)
    {
        foreach (char c in text)
        {
            if (!char.IsLetterOrDigit(c))
                return false;
        }
        return true;
    }

    public static bool IsOverSizeANSI(string text, int maxBytes)
    {
        return GetSizeANSI(text) > maxBytes;
    }

    public static bool IsIncludedSpaceChar(string text)
    {
        foreach (char c in text)
        {
            if (char.IsWhiteSpace(c))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Breaks the line once, before the first character that would take the text past maxBytes
    /// (sized in ANSI); a text that fits is returned as it is.
    /// </summary>
    public static string GetAddedFirstNewLine(string text, int maxBytes)
    {
        int size = 0;
        for (int i = 0; i < text.Length; i++)
        {
            size += text[i] < 0x80 ? 1 : 2;
            if (size > maxBytes)
                return text.Substring(0, i) + "\n" + text.Substring(i);
        }
        return text;
    }

    /// <summary>
    /// The digits of the text, in order, with everything else dropped.
    /// </summary>
    public static string ExtractNumb(string text)
    {
        StringBuilder digits = new StringBuilder();
        foreach (char c in text)
        {
            if (c >= '0' && c <= '9')
                digits.Append(c);
        }
        return digits.ToString();
    }

    /// <summary>
    /// Where a widget goes to sit addX past the right end of a centre-pivoted label, in the space
    /// of the label's parent when withLabelPosition is set, else in the label's own space.
    /// </summary>
    public static Vector3 GetAddPositionXByLastWorldPostionOfFrontUILabelInPivotCenter(Transform frontLabel, bool withLabelPosition, float addX)
    {
        UILabel label = frontLabel.GetComponent<UILabel>();
        Vector3 position = new Vector3(label.width * 0.5f + addX, 0f, 0f);
        return withLabelPosition ? frontLabel.localPosition + position : position;
    }

    static int GetSizeANSI(string text)
    {
        int size = 0;
        foreach (char c in text)
            size += c < 0x80 ? 1 : 2;
        return size;
    }
}

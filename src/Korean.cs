/*
 * Korean particles that depend on the word before them. A text marks a particle either with both
 * forms, as in "{0}(을)를", "{0}(은)는", "{0}(이)가", "{0}(과)와", "{0}(으)로", "{0}(아)야", or with one
 * form after an underscore, as in "{0}점_을" or "{0}_(을)를"; ReplaceJosa writes the form that fits
 * the word's last sound and drops the marks.
 */
using System.Text.RegularExpressions;

public static class Korean
{
    // Forms after a final consonant, then after a vowel.
    static readonly string[,] pairs = { { "을", "를" }, { "은", "는" }, { "이", "가" }, { "과", "와" }, { "으로", "로" }, { "아", "야" } };

    static readonly Regex marked = new Regex(@"_?\((을|은|이|과|으|아)\)(를|는|가|와|로|야)|_(으로|을|를|은|는|이|가|과|와|로|아|야)");
    static readonly Regex colorTags = new Regex(@"(\[[0-9a-fA-F]{6}\]|\[-\])+$");

    public static string ReplaceJosa(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        return marked.Replace(text, match =>
        {
            string form = match.Groups[1].Success ? match.Groups[1].Value + match.Groups[2].Value : match.Groups[3].Value;
            for (int i = 0; i < pairs.GetLength(0); i++)
            {
                if (form != pairs[i, 0] + pairs[i, 1] && form != pairs[i, 0] && form != pairs[i, 1])
                    continue;

                // The word is what stands before the mark, without NGUI colour tags.
                string before = colorTags.Replace(text.Substring(0, match.Index), string.Empty);
                int final = before.Length == 0 ? 0 : FinalConsonant(before[before.Length - 1]);
                // "으로" takes "로" after a vowel and after the final ㄹ.
                bool consonant = i == 4 ? final != 0 && final != 8 : final != 0;
                return consonant ? pairs[i, 0] : pairs[i, 1];
            }
            return match.Value;
        });
    }

    // The index of the final consonant as read aloud in Korean: 0 for none, 8 for ㄹ, 1 otherwise
    // for a consonant. Digits are read as Sino-Korean numbers, Latin letters by their names.
    static int FinalConsonant(char c)
    {
        if (c >= 0xAC00 && c <= 0xD7A3)
            return (c - 0xAC00) % 28;
        switch (char.ToLowerInvariant(c))
        {
            case '1': case '7': case '8': case 'l': case 'r':
                return 8;
            case '0': case '3': case '6': case 'm': case 'n':
                return 1;
            default:
                return 0;
        }
    }
}

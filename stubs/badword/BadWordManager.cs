// Stand-in for the Crosstales bad-word filter's BadWordManager: the words of each named source come
// from the text resource BadWord/<source> (one word a line, '#' starts a comment line) and are masked
// with '*' wherever they occur, ignoring case.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Crosstales.BadWord
{
    public static class BadWordManager
    {
        static readonly Dictionary<string, Regex> filters = new Dictionary<string, Regex>();

        public static string ReplaceAll(string text, string[] sources)
        {
            if (string.IsNullOrEmpty(text) || sources == null) return text ?? string.Empty;
            foreach (string source in sources)
            {
                Regex filter = Filter(source);
                if (filter != null) text = filter.Replace(text, m => new string('*', m.Length));
            }
            return text;
        }

        static Regex Filter(string source)
        {
            Regex filter;
            if (filters.TryGetValue(source, out filter)) return filter;
            TextAsset asset = Resources.Load<TextAsset>("BadWord/" + source);
            string[] words = (asset != null && asset.text != null ? asset.text : string.Empty)
                .Split('\n').Select(w => w.Trim()).Where(w => w.Length > 0 && !w.StartsWith("#"))
                .OrderByDescending(w => w.Length).ToArray();
            if (words.Length == 0) Debug.Log("[BadWord] no words for source " + source);
            filter = words.Length == 0 ? null
                : new Regex(string.Join("|", words.Select(Regex.Escape)), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            filters[source] = filter;
            return filter;
        }
    }
}

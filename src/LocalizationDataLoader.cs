using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LocalizationDataLoader : MonoBehaviour 
{
    public TextAsset bsLocalizationText = null;
    public LocalizationData localizationData = null;

    /// <summary>
    /// Reads a localization CSV: one row per text, the key first, then one column per
    /// SupportLanguage in the enum's order (Korean, Japanese, English). A first row whose first
    /// cell is "key" is a header. Cells may be quoted with ", doubling a " inside; a quoted cell may
    /// hold commas and line breaks. Rows with an empty key are skipped.
    /// </summary>
    public static List<LocalizationDataRawData> Parse(string csv)
    {
        List<LocalizationDataRawData> rows = new List<LocalizationDataRawData>();
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i <= csv.Length; i++)
        {
            char c = i < csv.Length ? csv[i] : '\n';
            if (quoted)
            {
                if (c != '"')
                    cell.Append(c);
                else if (i + 1 < csv.Length && csv[i + 1] == '"')
                    cell.Append(csv[++i]);
                else
                    quoted = false;
            }
            else if (c == '"')
                quoted = true;
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else if (c == '\n')
            {
                cells.Add(cell.ToString().TrimEnd('\r'));
                cell.Length = 0;
                bool header = rows.Count == 0 && cells[0].Trim().Equals("key", StringComparison.OrdinalIgnoreCase);
                if (cells[0].Length > 0 && !header)
                {
                    LocalizationDataRawData row = new LocalizationDataRawData();
                    row.key = cells[0];
                    for (int j = 0; j < row.value.Length && j + 1 < cells.Count; j++)
                        row.value[j] = cells[j + 1];
                    rows.Add(row);
                }
                cells.Clear();
            }
            else
                cell.Append(c);
        }
        return rows;
    }
}

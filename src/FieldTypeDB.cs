/*
 * The map's field table: one row per field code with its map code, whether it has a night look,
 * and the items placed there at the start of a match with their counts. The constructor turns the
 * placements around into one PlacedItemData per item, listing its fields most units first.
 */
using System.Collections.Generic;
using System.Linq;
using BlackSurvival.Model;
using Newtonsoft.Json;
using UnityEngine;

public class FieldTypeDB
{
    public class Model
    {
        public List<FieldTypeData> fields;
    }

    readonly List<FieldTypeData> fields;
    readonly Dictionary<int, PlacedItemData> placedItems = new Dictionary<int, PlacedItemData>();

    public FieldTypeDB()
    {
        this.fields = new List<FieldTypeData>();
    }

    public FieldTypeDB(FieldTypeDB.Model model)
    {
        this.fields = model.fields;
        foreach (FieldTypeData field in this.fields)
        {
            foreach (KeyValuePair<int, int> placed in field.fixedItems)
            {
                this.FindPlacedItemData(placed.Key).entries.Add(new PlacedItemData.Entry(field.code, placed.Value));
            }
        }
        foreach (PlacedItemData data in this.placedItems.Values)
        {
            // Stable, so fields with equal counts keep table order.
            data.entries = data.entries.OrderByDescending(x => x.count).ToList();
        }
    }

    public FieldTypeData Find(int code)
    {
        return this.fields.Find(x => x.code == code);
    }

    /// <summary>Every row, including the nowhere (0) and starting gate rows when the table has them.</summary>
    public List<FieldTypeData> FindAll()
    {
        return this.fields;
    }

    public string GetFieldName(int code) { return LocalizationDB.FieldName(code); }

    public string GetMapCode(int code)
    {
        FieldTypeData data = this.Find(code);
        return data == null ? null : data.MapCode;
    }

    /// <summary>Where an item is placed; an item placed nowhere gets an empty entry list.</summary>
    public PlacedItemData FindPlacedItemData(int itemCode)
    {
        PlacedItemData data;
        if (!this.placedItems.TryGetValue(itemCode, out data))
        {
            data = new PlacedItemData();
            this.placedItems.Add(itemCode, data);
        }
        return data;
    }
}

public class FieldTypeData
{
    [JsonProperty("cod")] public readonly int code;
    /// <summary>Names the field's background in the Background bundle (its night look adds "N") and its sprite on the map.</summary>
    [JsonProperty("mcd")] public string MapCode { get; private set; }
    [JsonProperty("nit")] public bool IsHavingNight { get; private set; }
    /// <summary>Item code to the number of units placed in this field.</summary>
    [JsonProperty("fit")] public readonly Dictionary<int, int> fixedItems;

    [JsonIgnore] public string Name { get { return LocalizationDB.FieldName(code); } }
    /// <summary>The name the navigator shows, the field's own.</summary>
    [JsonIgnore] public string NaviName { get { return Name; } }
    [JsonIgnore] public Texture2D Background { get { return AssetBundleManager.Instance.LoadFrom<Texture2D>("Background", MapCode); } }
}

/// <summary>
/// The fields where one item is placed, most units first. The Exclude lookups skip the given field
/// codes, as the closed fields of a match; an index past the end gives null.
/// </summary>
public class PlacedItemData
{
    public class Entry
    {
        public readonly int fieldTypeCode;
        public readonly int count;

        public Entry(int fieldTypeCode, int count)
        {
            this.fieldTypeCode = fieldTypeCode;
            this.count = count;
        }

        public string GetFieldName() { return LocalizationDB.FieldName(fieldTypeCode); }
    }

    public List<Entry> entries = new List<Entry>();

    public int Count { get { return entries.Count; } }

    public Entry AtIndex(int index)
    {
        return index < entries.Count ? entries[index] : null;
    }

    public List<Entry> GetExclude(List<int> excludedFieldTypes)
    {
        return entries.FindAll(x => !excludedFieldTypes.Contains(x.fieldTypeCode));
    }

    public Entry AtIndexExclude(int index, List<int> excludedFieldTypes)
    {
        List<Entry> rest = GetExclude(excludedFieldTypes);
        return index < rest.Count ? rest[index] : null;
    }
}

/*
 * The item table: every item row, and the recipes that combine two items into a third. The
 * constructor links each result to its two materials and each material to the items it goes
 * into, so rows answer recipe questions themselves. Lookups of a missing code give null, and the
 * by-code name and icon helpers give an empty name and no texture.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Newtonsoft.Json;
using UnityEngine;

public class ItemDB
{
    public class Model
    {
        public List<ItemData> items;
        public List<ItemCombinationData> combinations;
    }

    readonly List<ItemData> items;
    readonly Dictionary<int, ItemData> itemMap = new Dictionary<int, ItemData>();

    public ItemDB()
    {
        this.items = new List<ItemData>();
    }

    public ItemDB(ItemDB.Model model)
    {
        this.items = model.items;
        foreach (ItemData item in this.items)
        {
            this.itemMap[item.code] = item;
        }
        // augend and addend are the two materials, in recipe order; a recipe that uses one item
        // twice lists that result once under it.
        foreach (ItemCombinationData recipe in model.combinations)
        {
            ItemData result = this.Find(recipe.result);
            result.SetMaterials(this.Find(recipe.augend), this.Find(recipe.addend));
            result.GetMaterialData1().AddSynthesizable(result);
            result.GetMaterialData2().AddSynthesizable(result);
        }
    }

    public ItemData Find(int code)
    {
        ItemData data;
        return this.itemMap.TryGetValue(code, out data) ? data : null;
    }

    public string GetItemName(int code)
    {
        ItemData data = this.Find(code);
        return data == null ? string.Empty : data.GetItemName();
    }

    public Texture2D GetIconTexture(int code)
    {
        ItemData data = this.Find(code);
        return data == null ? null : data.GetIconTexture();
    }

    public List<ItemData> FindItemsByItemType(ItemType itemType)
    {
        return this.items.FindAll(x => x.itemType == itemType);
    }

    /// <summary>
    /// NONE in either argument matches every value, so (NONE, GUN) lists the guns, (TRAP, NONE)
    /// the traps and (NONE, NONE) the whole table.
    /// </summary>
    public List<ItemData> FindItemsByTypes(ItemType itemType, WeaponType weaponType)
    {
        return this.items.FindAll(x => (itemType == ItemType.NONE || x.itemType == itemType)
            && (weaponType == WeaponType.NONE || x.weaponType == weaponType));
    }

    /// <summary>
    /// The item made from these two materials, in either order, or null when no recipe uses them.
    /// </summary>
    public ItemData Combine(int material1, int material2)
    {
        return this.items.Find(x => x.IsExsitMaterial()
            && ((x.GetMaterial1() == material1 && x.GetMaterial2() == material2)
                || (x.GetMaterial1() == material2 && x.GetMaterial2() == material1)));
    }
}

/// <summary>
/// One item row under three-letter keys. Names, descriptions and icons come from the item code
/// through LocalizationDB and the item icon bundle; materials are set by ItemDB from the recipes.
/// </summary>
public class ItemData
{
    [JsonProperty("cod")] public readonly int code;
    /// <summary>The table's own name for the item, used in analytics; players see GetItemName.</summary>
    [JsonProperty("nam")] public readonly string name;
    [JsonProperty("ity")] public readonly ItemType itemType;
    [JsonProperty("ist")] public readonly ItemSubType itemSubType;
    [JsonProperty("grd")] public readonly ItemGrade itemGrade;
    [JsonProperty("wtp")] public readonly WeaponType weaponType;
    [JsonProperty("ttp")] public readonly TrinketType trinketType;
    [JsonProperty("isp")] public readonly ItemSpecialty itemSpecialty;
    [JsonProperty("off")] public readonly float baseOffence;
    [JsonProperty("def")] public readonly float defence;
    /// <summary>Rounds a gun or bow, or a magazine or quiver trinket, holds.</summary>
    [JsonProperty("lcp")] public readonly int loadingCapacity;
    /// <summary>Most units one inventory stack holds; above 1 the item stacks.</summary>
    [JsonProperty("ovq")] public readonly int maxInventorOverlapQty;
    /// <summary>Units one find or one making gives.</summary>
    [JsonProperty("ibq")] public readonly int initialBundleQty;
    /// <summary>Units placed at random spots of the map, besides the fixed places of the fields.</summary>
    [JsonProperty("rqt")] public readonly int randomQuantity;
    [JsonProperty("sbt")] public readonly SupplyBoxType supplyBoxType;
    /// <summary>Chance in percent of coming out of the supply box.</summary>
    [JsonProperty("sbp")] public readonly float supplyBoxProbability;
    /// <summary>Weapon mastery gained by making the item.</summary>
    [JsonProperty("mmp")] public readonly int makeMasteryPoint;
    /// <summary>Health and stamina a food restores.</summary>
    [JsonProperty("hec")] public readonly float healthContribution;
    [JsonProperty("stc")] public readonly float staminaContribution;
    /// <summary>Worth of one bundle (initialBundleQty units), to pick the best of several items.</summary>
    [JsonProperty("vsc")] public readonly float valueScore;
    [JsonProperty("rdg")] public readonly RadarGrade radarGrade;

    ItemData material1;
    ItemData material2;
    readonly List<ItemData> synthesizables = new List<ItemData>();

    /// <summary>Hex colours by ItemGrade value, NONE first.</summary>
    static readonly string[] gradeColors = { "FFFFFF", "FFFFFF", "5FD35F", "4FA3FF", "C86BFF", "FFB33C" };

    public void SetMaterials(ItemData material1, ItemData material2)
    {
        this.material1 = material1;
        this.material2 = material2;
    }

    public void AddSynthesizable(ItemData result)
    {
        if (!this.synthesizables.Contains(result))
        {
            this.synthesizables.Add(result);
        }
    }

    public string GetItemName() { return LocalizationDB.ItemName(code); }
    public string GetItemDesc() { return LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Item_Desc, code.ToString()); }

    /// <summary>A weapon is named by its weapon type, any other item by its item type.</summary>
    public string GetItemTypeName()
    {
        if (itemType == ItemType.WEAPON) return weaponType.GetName();
        return LocalizationControl.GetTextData(eTextPath_01.Game_RUI, eTextPath_02.Item_Type, itemType.ToString());
    }

    public string GetWeaponTypeName() { return weaponType.GetName(); }
    public string GetSupplyBoxName() { return LocalizationControl.GetTextData(eTextPath_01.Concept, eTextPath_02.Item_Supply, supplyBoxType.ToString()); }
    public float GetProbabilityFromBox() { return supplyBoxProbability; }
    public int GetItemMakeMasteryPoint() { return makeMasteryPoint; }
    /// <summary>The item's worth to the navigator's scoring: its grade's value.</summary>
    public int GetNavigationPoint() { return (int)itemGrade; }

    public Texture2D GetIconTexture()
    {
        return AssetBundleManager.Instance.LoadFrom<Texture2D>("ItemIcon", code.ToString());
    }

    /// <summary>
    /// The grade's colour as six hex digits for an NGUI colour tag; gray halves each channel, as
    /// for an item the player cannot make yet.
    /// </summary>
    public string GetGradeColor(bool gray = false)
    {
        string color = gradeColors[(int)itemGrade];
        if (!gray) return color;
        return ((System.Convert.ToInt32(color, 16) >> 1) & 0x7F7F7F).ToString("X6");
    }

    public string GetItemColorName()
    {
        return string.Format("[{0}]{1}[-]", GetGradeColor(false), GetItemName());
    }

    /// <summary>
    /// The stat the item adds when equipped: attack for a weapon, attack plus defence for a
    /// trinket, defence otherwise.
    /// </summary>
    public float GetActivePoint()
    {
        switch (itemType)
        {
            case ItemType.WEAPON: return baseOffence;
            case ItemType.TRINKET: return baseOffence + defence;
            default: return defence;
        }
    }

    /// <summary>
    /// The stat line shown under the item: attack for a weapon, defence for armour, trinkets and
    /// ammunition, what a food restores, nothing for other items.
    /// </summary>
    public string GetCompletePoint()
    {
        switch (itemType)
        {
            case ItemType.HEALTH_FOOD:
                return LocalizationDB.StringFormat("체력 +{0}", healthContribution);
            case ItemType.STAMINA_FOOD:
                return LocalizationDB.StringFormat("스태미너 +{0}", staminaContribution);
            case ItemType.WEAPON:
                return LocalizationDB.StringFormat("공격력 +{0}", (int)baseOffence);
            case ItemType.HEAD_PROTECTOR:
            case ItemType.CHEST_PROTECTOR:
            case ItemType.ARM_PROTECTOR:
            case ItemType.LEG_PROTECTOR:
            case ItemType.TRINKET:
            case ItemType.AMMO_BULLET:
            case ItemType.AMMO_ARROW:
                return LocalizationDB.StringFormat("방어력 +{0}", defence);
            default:
                return string.Empty;
        }
    }

    [JsonIgnore] public ItemSkillData itemSpecialtyData { get { return GameDB.itemSkill.Find(itemSpecialty); } }
    public string GetItemSpecialtyName() { return itemSpecialtyData == null ? string.Empty : itemSpecialtyData.GetName(); }
    public string GetItemSpecialtyDesc() { return itemSpecialtyData == null ? string.Empty : itemSpecialtyData.GetDesc(); }
    public string GetItemSpecialtyIcon() { return itemSpecialtyData == null ? string.Empty : itemSpecialtyData.GetIconSprite(); }

    public bool IsEquipable()
    {
        switch (itemType)
        {
            case ItemType.HEAD_PROTECTOR:
            case ItemType.CHEST_PROTECTOR:
            case ItemType.ARM_PROTECTOR:
            case ItemType.LEG_PROTECTOR:
            case ItemType.TRINKET:
            case ItemType.WEAPON:
                return true;
            default:
                return false;
        }
    }

    public bool IsFoodItem() { return itemType == ItemType.HEALTH_FOOD || itemType == ItemType.STAMINA_FOOD; }
    public bool IsAlcoholItem() { return itemSubType == ItemSubType.STAMINA_FOOD_ALCOHOL; }
    /// <summary>Ammunition, which is loaded into a gun or bow rather than used.</summary>
    public bool IsLoadableItem() { return itemType == ItemType.AMMO_BULLET || itemType == ItemType.AMMO_ARROW; }
    public bool IsStackableItem() { return maxInventorOverlapQty > 1; }
    public bool IsMagazineItem() { return trinketType == TrinketType.BULLET_LOADABLE; }
    public bool IsQuiverItem() { return trinketType == TrinketType.ARROW_LOADABLE; }

    /// <summary>True when a recipe makes the item.</summary>
    public bool IsExsitMaterial() { return material1 != null && material2 != null; }
    /// <summary>A made item, one step above its materials in the recipe tree.</summary>
    public bool IsHighRankItem() { return IsExsitMaterial(); }

    /// <summary>Material codes, 0 when no recipe makes the item.</summary>
    public int GetMaterial1() { return material1 == null ? 0 : material1.code; }
    public int GetMaterial2() { return material2 == null ? 0 : material2.code; }
    public ItemData GetMaterialData1() { return material1; }
    public ItemData GetMaterialData2() { return material2; }

    /// <summary>The items this one is a material of, in table order.</summary>
    public List<ItemData> GetSynthesizableItems() { return synthesizables; }

    /// <summary>
    /// True when both materials are among the belongings; a recipe that uses one item twice needs
    /// two units of it.
    /// </summary>
    public bool CheckMaterialInFieldItems(List<FieldItem> belongings)
    {
        if (!IsExsitMaterial()) return false;
        FieldItem first = belongings.Find(x => x.item == material1.code);
        if (first == null) return false;
        return belongings.Exists(x => x.item == material2.code && (x != first || x.quantity > 1));
    }

    /// <summary>
    /// Every material below this item, depth first, each with the item it goes into as targetItem,
    /// its depth below the top as TreeGrade (treeGrade + 1 for the direct materials) and whether it
    /// is the first material as isLeft.
    /// </summary>
    public List<NavigatorMaterialData> GetTotalMaterials(int treeGrade = 0)
    {
        List<NavigatorMaterialData> list = new List<NavigatorMaterialData>();
        if (!IsExsitMaterial()) return list;
        ItemData[] materials = { material1, material2 };
        for (int i = 0; i < materials.Length; i++)
        {
            list.Add(new NavigatorMaterialData { targetItem = this, item = materials[i], TreeGrade = treeGrade + 1, isLeft = i == 0 });
            list.AddRange(materials[i].GetTotalMaterials(treeGrade + 1));
        }
        return list;
    }
}

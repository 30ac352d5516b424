/*
 * Data types for the crafting navigator. NavigatorMaterialData places an item in a recipe tree by
 * its parent item, depth and side. NavigatorMaterial wraps one such node with its ownership,
 * necessity and drop-field flags. NavigatorMaterialTarget pairs a craftable node with its two
 * input nodes.
 */
using BlackSurvival.Model;
using System.Collections.Generic;

public class NavigatorMaterialTarget : System.IComparable<NavigatorMaterialTarget>
{
    public NavigatorMaterial makableItem;
    public int currentCount;
    public int totalCount;

    public NavigatorMaterial material_1;
    public NavigatorMaterial material_2;

    public NavigatorMaterialTarget()
    {
        return;
    }

    // 만들수 있는게 아닌 재료만 있는 거라면 false
    public bool IsExsitMaterials()
    {
        if (material_1 == null || material_2 == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True only when both inputs are owned. It reads both materials, so material-only targets must
    /// be screened with IsExsitMaterials first.
    /// </summary>
    public bool IsMakable()
    {
        return material_1.isHaveItem && material_2.isHaveItem;
    }

    public bool IsMaterial(int code)
    {
        if (material_1 != null && material_1.data.item.code == code)
        {
            return true;
        }

        if (material_2 != null && material_2.data.item.code == code)
        {
            return true;
        }

        if(makableItem != null && makableItem.data.item.code == code)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Where -1 puts this first, the order is: craftable targets, then a target whose first input
    /// is owned, then one whose second input is owned, then a deeper makableItem TreeGrade, then a
    /// higher item code.
    /// </summary>
    public int CompareTo(NavigatorMaterialTarget a)
    {
        if (this.IsMakable() == a.IsMakable())
        {
            if (this.material_1.isHaveItem == a.material_1.isHaveItem)
            {
                if (this.material_2.isHaveItem == a.material_2.isHaveItem)
                {
                    if (this.makableItem.data.TreeGrade == a.makableItem.data.TreeGrade)
                    {
                        if (this.makableItem.data.item.code == a.makableItem.data.item.code) return 0;
                        if (this.makableItem.data.item.code > a.makableItem.data.item.code) return -1;
                        return 1;
                    }
                    else
                    {
                        if (this.makableItem.data.TreeGrade > a.makableItem.data.TreeGrade) return -1;
                        return 1;
                    }
                }
                else
                {
                    if (this.material_2.isHaveItem) return -1;
                    return 1;
                }
            }
            else
            {
                if (this.material_1.isHaveItem) return -1;
                return 1;
            }
        }
        else
        {
            if (this.IsMakable()) return -1;
            return 1;
        }

    }
}

public class NavigatorMaterial
{
    public NavigatorMaterialData data;
    /// <summary>
    /// Starts true. CheckNeedlessItems clears it for nodes beneath an owned item.
    /// </summary>
    public bool isNecessary = true;
    public bool isHaveItem;
    public bool isListUp;
    public bool isMakable;
    /// <summary>
    /// Maps a field code to that field's status wherever the item is placed. Null or empty means
    /// the item is placed nowhere.
    /// </summary>
    public Dictionary<int, FieldStatus> fields;

    public bool IsDropable()
    {
        if (fields != null && fields.Count > 0) return true;

        return false;
    }

    /// <summary>
    /// The item has no placement field and no recipe, so it can only come from random drops.
    /// </summary>
    public bool IsRandomDrop()
    {
        if (!IsDropable() && data.item.IsExsitMaterial() == false)
        {
            return true;
        }

        return false;
    }
}

/// <summary>
/// Children of a node have targetItem equal to that node's item and a TreeGrade one greater.
/// TreeGrade is therefore depth, with the root at 0, and isLeft tells a parent's two inputs apart.
/// </summary>
public class NavigatorMaterialData
{
    public ItemData targetItem;   // 최상위 아이템
    public ItemData item;   // 제작 방법을 구하는 재료
    public int TreeGrade;
    public bool isLeft;
}

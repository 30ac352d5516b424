/*
 * Produces a flat, display-ready list of recipe-tree nodes for a target item, hands it to a
 * callback, and formats where each item can be found. TreeNavigator recomputes whenever the target
 * changes and on inventory, equipment, restricted-field and field events. Each recompute rebuilds
 * the owned items, expands the target into nodes, marks owned ones, hides nodes under owned ones,
 * and converts the rest to NaviTreeItem. Pickable targets skip the expansion and yield a single
 * entry. NaviTreeItem supplies sorting and field text for display.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;
using System.Text;

public class NavigatorTreeRecipe
{
    public int targetItem;
    public int targetHavingCount;
    public bool isPickableTarget;
    public bool isStackableTarget;
    public List<NaviTreeItem> materials;
}

public class NaviTreeItem : IComparable<NaviTreeItem>
{
    /// <summary>
    /// Code and grade of the node one level up. For the target itself these are its own code and
    /// -1.
    /// </summary>
    public int highTreeItemCode;
    public int highTreeTreegrade;
    public ItemData item;
    /// <summary>
    /// Depth in the tree, where 0 is the target itself, as IsTargetItem checks.
    /// </summary>
    public int treeGrade;
    public bool isHaveItem;
    public bool isAddedTree;
    public Dictionary<int, FieldStatus> fields;

    public bool IsDropable()
    {
        if (fields != null && fields.Count > 0) return true;

        return false;
    }

    public bool IsTargetItem()
    {
        if (treeGrade == 0) return true;

        return false;
    }

    /// <summary>
    /// True when the item has no placement field and no recipe.
    /// </summary>
    public bool IsRandomDrop()
    {
        if (!IsDropable() && item.IsExsitMaterial() == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Orders deeper nodes first, then owned before unowned at the same depth, then a higher item
    /// code first. It returns 0 only when depth, ownership and code all match.
    /// </summary>
    public int CompareTo(NaviTreeItem a)
    {
        if (this.treeGrade == a.treeGrade)
        {
            if (this.isHaveItem == a.isHaveItem)
            {
                if (this.item.code > a.item.code) return -1;
                if (this.item.code < a.item.code) return 1;
                return 0;
            }
            else
            {
                if (this.isHaveItem) return -1;
                return 1;
            }
        }
        else
        {
            if (this.treeGrade > a.treeGrade) return -1;
            return 1;
        }
    }

    /// <summary>
    /// Returns color-tagged text. A random-drop item gets a localized message. Otherwise each
    /// placement field's navigator name is shown, colored by PreBan or Ban status, bolded for the
    /// field the player is in, and joined by commas. An item with an empty field map and a recipe
    /// gets an empty string.
    /// </summary>
    public string GetFieldDesc()
    {
        if (IsRandomDrop())
        {
            return string.Format("[FB0BFFFF]{0}[-]", LocalizationDB.Dynamic("발견 위치 불명"));
        }

        StringBuilder desc = new StringBuilder();

        if (fields != null)
        {
            int count = fields.Count;
            // i counts entries so the separator goes after all but the last one. Three fields give
            // two commas.
            int i = 0;
            foreach (var field in fields)
            {
                i++;
                string temp = string.Empty;
                if (field.Value == FieldStatus.PreBan)
                {
                    temp = string.Format("[F08B2F]{0}[-]", GameDB.fieldType.Find(field.Key).NaviName);
                }
                else if (field.Value == FieldStatus.Ban)
                {
                    temp = string.Format("[6E6765FF]{0}[-]", GameDB.fieldType.Find(field.Key).NaviName);
                }
                else
                {
                    temp = GameDB.fieldType.Find(field.Key).NaviName;
                }

                if (Ingame.inst.player.currentFieldType == field.Key)
                {
                    temp = $"[b]{temp}[/b]";
                }

                desc.Append(temp);

                if (i != count)
                {
                    desc.Append(", ");
                }
            }
        }
        else
        {
            if (this.item.IsExsitMaterial() == false)
            {
                desc.Append(string.Format("[B83720]{0}[-]",
                    LocalizationDB.Dynamic("구할 수 없음")));
            }
        }

        return desc.ToString();
    }
}

public class TreeNavigator
{
    public System.Action<NavigatorTreeRecipe, bool> updateCallback;
    private bool isDirty;
    private bool isEquipmentOrInventoryUpdated;

    /// <summary>
    /// This one instance is passed to the callback on every update and overwritten each time.
    /// </summary>
    private NavigatorTreeRecipe recipe;
    private bool isStackableTarget;
    private List<FieldItem> haveItems;

    public TreeNavigator(System.Action<NavigatorTreeRecipe, bool> updateCallback)
    {
        this.recipe = new NavigatorTreeRecipe();
        this.haveItems = new List<FieldItem>();

        Ingame.inst.eventManager.OnUpdateInventory += OnUpdateInventory;
        Ingame.inst.eventManager.OnEquipmentsUpdated += OnUpdateEquipments;
        Ingame.inst.eventManager.OnUpdateRestrictedField += OnUpdateRestrictedField;
        Ingame.inst.eventManager.OnFieldUpdate += OnUpdateFields;

        this.updateCallback = updateCallback;
    }

    /// <summary>
    /// A pickable target is shown as one node; any other target gets its full tree. A stackable
    /// target keeps its tree even while the player holds some.
    /// </summary>
    public void SetTargetItem(int targetItem, bool isPickableTarget, bool isStackableTarget)
    {
        this.recipe.targetItem = targetItem;
        this.recipe.isPickableTarget = isPickableTarget;
        this.recipe.isStackableTarget = isStackableTarget;

        UpdateEquipAndInven(true);
    }

    public void RemoveTarget()
    {
        // Later events then return early, and the last materials list is left as it was.
        this.recipe.targetItem = 0;
    }

    // 가지고 있는 아이템이 바뀌면 그 재료끼리 조합지를 다시 계산
    public void OnUpdateInventory(BlackSurvival.Model.Inventory inventory)
    {
        UpdateEquipAndInven(false);
    }

    public void OnUpdateEquipments(BlackSurvival.Model.Equipments equipments)
    {
        UpdateEquipAndInven(false);
    }

    public void OnUpdateRestrictedField(List<int> restricted, List<int> reserved)
    {
        UpdateEquipAndInven(false);
    }

    public void OnUpdateFields()
    {
        UpdateEquipAndInven(false);
    }

    private void UpdateEquipAndInven(bool isChangedTarget)
    {
        // Zero means no target is set.
        if (recipe.targetItem == 0) return;
        var equipment = Ingame.inst.player.equipments;
        var inventory = Ingame.inst.player.inventory;

        if (haveItems.Count > 0)
        {
            haveItems.Clear();
        }

        haveItems.AddRange(inventory.FieldItems);
        haveItems.AddRange(equipment.GetAllItems());

        if (recipe.isPickableTarget)
        {
            List<NavigatorMaterial> materials = new List<NavigatorMaterial>();
            var material = GetNavigatorMaterial(recipe.targetItem);
            // Holding a pickable target only flags its single node. This branch always yields a
            // one-entry list.
            if (haveItems.Exists(x => x.item == recipe.targetItem)) {
                material.isHaveItem = true;
            }
            materials.Add(material);
            UpdateUI(GetTreeItemList(materials), isChangedTarget);
        }
        else
        {
            UpdateUI(GetMaterialStatus(haveItems), isChangedTarget);
        }
    }

    private void UpdateUI(List<NaviTreeItem> materials, bool isChangedTarget)
    {
        recipe.materials = materials;

        if (this.updateCallback != null)
        {
            updateCallback.Invoke(recipe, isChangedTarget);
        }
    }

    // 아이템을 제작하기 위해서 어떤게 부족한지 계산 하기
    public List<NaviTreeItem> GetMaterialStatus(List<FieldItem> havItems)
    {
        // Only a held, non-stackable target returns null.
        if (recipe.isStackableTarget == false && havItems.Exists(x => x.item == recipe.targetItem))
        {
            return null;
        }

        var material_Item = GetNavigatorMaterial(recipe.targetItem);
        List<NavigatorMaterial> allMateiralList = new List<NavigatorMaterial>();
        var materialDataList = material_Item.data.item.GetTotalMaterials();
        allMateiralList.Add(material_Item);
        
        for(int i = 0; i < materialDataList.Count; i++)
        {
            NavigatorMaterial newData = new NavigatorMaterial();
            var getMaterialItem = materialDataList[i].item;
            newData.data = materialDataList[i];
            newData.fields = Ingame.inst.game.GetPlacedFields(getMaterialItem);
            allMateiralList.Add(newData);
        }

        // Unlike the targeting pass there is no list-up step. Every node still necessary after
        // pruning is returned, including the root.
        CheckHaveItem(allMateiralList, haveItems, recipe.isStackableTarget);
        CheckNeedlessItems(allMateiralList);

        return GetTreeItemList(allMateiralList);
    }

    private NavigatorMaterial GetNavigatorMaterial(int itemCode)
    {
        var itemData = GameDB.item.Find(itemCode);
        NavigatorMaterial material = new NavigatorMaterial()
        {
            data = new NavigatorMaterialData()
            {
                item = itemData,
                targetItem = itemData,
                isLeft = false,
                TreeGrade = 0,
            },
            fields = Ingame.inst.game.GetPlacedFields(itemData)
        };
        return material;
    }

    // 아이템이 있는지 판단하기
    private void CheckHaveItem(List<NavigatorMaterial> materials, List<FieldItem> haveItems, bool isStackableTarget)
    {
        for (int i = 0; i < materials.Count; i++)
        {
            var itemCode = materials[i].data.item.code;
            if (haveItems.Exists(x => x.ItemData.code == itemCode))
            {
                if (isStackableTarget && recipe.targetItem == itemCode)
                {
                    materials[i].isHaveItem = false;
                }
                else
                {
                    materials[i].isHaveItem = true;
                }
            }
        }
    }

    // 더 높은 트리를 밟았고 낮은 트리를 가지고 있는 것들을 조사하여 필요없는 아이템 걸러내기
    private void CheckNeedlessItems(List<NavigatorMaterial> materials)
    {
        var needlessMateirals = new List<NavigatorMaterialData>();

        for (int i = 0; i < materials.Count; i++)
            if (materials[i].isHaveItem)
                needlessMateirals.AddRange(materials[i].data.item.GetTotalMaterials(materials[i].data.TreeGrade));

        for (int i = 0; i < needlessMateirals.Count; i++)
        {
            var item = materials.Find(x =>
                x.data.item.code == needlessMateirals[i].item.code &&
                x.data.targetItem == needlessMateirals[i].targetItem &&
                x.data.TreeGrade == needlessMateirals[i].TreeGrade &&
                x.data.isLeft == needlessMateirals[i].isLeft &&
                x.isNecessary == true);

            if (item != null)
            {
                item.isNecessary = false;
            }

        }
    }

    // UI에서 표시하기 위한 리스트 생성
    private List<NaviTreeItem> GetTreeItemList(List<NavigatorMaterial> list)
    {
        if (list == null || list.Count <= 0)
        {
            ArchLogger.Error($"[TreeNavigator.GetTreeItem] list is null");
            return null;
        }

        List<NaviTreeItem> newList = new List<NaviTreeItem>();
        foreach (var data in list)
        {
            if (!data.isNecessary) continue;

            NaviTreeItem newItem = new NaviTreeItem
            {
                highTreeItemCode = data.data.targetItem.code,
                highTreeTreegrade = data.data.TreeGrade - 1,
                item = data.data.item,
                fields = data.fields,
                isHaveItem = data.isHaveItem,
                treeGrade = data.data.TreeGrade,
            };

            newList.Add(newItem);
        }

        return newList;
    }
}

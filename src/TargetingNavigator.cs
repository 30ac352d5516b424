/*
 * Computes, for one target item, which craft steps the player can take toward it, and pushes the
 * result to a callback. Setting a target, or any inventory, equipment, restricted-field or field
 * event, rebuilds the owned-item list and reruns the whole pass. The pass expands the target into
 * a flat list of recipe-tree nodes and marks the owned ones. It then hides nodes beneath owned
 * ones and tags owned and leaf nodes. Finally it follows parent, sibling and child links among the
 * nodes to emit NavigatorMaterialTarget entries, at most one per craftable item code. Results go
 * into one NavigatorRecipe that is reused across updates.
 */
using System;
using System.Collections.Generic;
using BlackSurvival.Model;

public class TargetingNavigator
{
    public System.Action<NavigatorRecipe, bool> updateCallback;
    private bool isDirty;
    private bool isEquipmentOrInventoryUpdated;

    private NavigatorRecipe recipe;
    private int targetItem;
    private List<FieldItem> haveItems;
    private bool isMaterialItem;

    /// <summary>
    /// All four events lead to a full recompute with isChangedTarget false.
    /// </summary>
    public TargetingNavigator(System.Action<NavigatorRecipe, bool> updateCallback)
    {
        this.recipe = new NavigatorRecipe();
        this.haveItems = new List<FieldItem>();

        Ingame.inst.eventManager.OnUpdateInventory += OnUpdateInventory;
        Ingame.inst.eventManager.OnEquipmentsUpdated += OnUpdateEquipments;
        Ingame.inst.eventManager.OnUpdateRestrictedField += OnUpdateRestrictedField;
        Ingame.inst.eventManager.OnFieldUpdate += OnUpdateFields;

        this.updateCallback = updateCallback;
    }

    /// <summary>
    /// Only clears the code. Later events then return early in UpdateEquipAndInven, and no callback
    /// fires.
    /// </summary>
    public void RemoveTarget()
    {
        this.targetItem = 0;
    }

    public void SetTargetItem(int targetItem)
    {
        this.targetItem = targetItem;
        // A target with no recipe counts as something to gather rather than craft, which selects
        // the single-entry branch below.
        this.isMaterialItem = !GameDB.item.Find(targetItem).IsExsitMaterial();
        UpdateEquipAndInven(true);
    }

    // 둘중 하나 업데이트
    private void UpdateUI(List<NavigatorMaterialTarget> materials, bool isChangedTarget)
    {
        // The same recipe instance is handed out every time, so the receiver sees it overwritten
        // on the next update.
        recipe.targetItem = targetItem;
        recipe.materials = materials;

        if(this.updateCallback != null)
        {
            updateCallback.Invoke(recipe, isChangedTarget);
        }
    }

    private void UpdateEquipAndInven(bool isChangedTarget)
    {
        if (targetItem == 0) return;
        Equipments equipment;
        Inventory inventory;
        equipment = Ingame.inst.player.equipments;
        inventory = Ingame.inst.player.inventory;

        // haveItems is rebuilt from scratch on each call so that it mirrors the current inventory
        // plus equipment.
        if (haveItems.Count > 0)
        {
            haveItems.Clear();
        }

        haveItems.AddRange(inventory.FieldItems);
        haveItems.AddRange(equipment.GetAllItems());

        if (isMaterialItem)
        {
            // The one entry has no inputs, so IsExsitMaterials is false and only
            // makableItem.isHaveItem carries information.
            List<NavigatorMaterialTarget> materialTargets = new List<NavigatorMaterialTarget>();

            NavigatorMaterialTarget material = new NavigatorMaterialTarget()
            {
                makableItem = GetNavigatorMaterial(targetItem),
            };

            if (haveItems.Exists(x => x.item == targetItem)) {
                material.makableItem.isHaveItem = true;
            }
            materialTargets.Add(material);

            UpdateUI(materialTargets, isChangedTarget);
        }
        else
        {
            // Receives null when the target is already held.
            UpdateUI(GetMaterialStatus(haveItems), isChangedTarget);
        }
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

    // 아이템을 제작하기 위해서 어떤게 부족한지 계산 하기
    public List<NavigatorMaterialTarget> GetMaterialStatus(List<FieldItem> havItems)
    {

        // A held target ends the pass early and yields no step list.
        if (havItems.Exists(x => x.item == targetItem))
        {
            return null;
        }

        var material_Item = GetNavigatorMaterial(targetItem);
        List<NavigatorMaterial> allMateiralList = new List<NavigatorMaterial>();
        var materialDataList = material_Item.data.item.GetTotalMaterials();
        // The root node comes first, followed by every node GetTotalMaterials returns for the
        // target.
        allMateiralList.Add(material_Item);

        for (int i = 0; i < materialDataList.Count; i++)
        {
            NavigatorMaterial newData = new NavigatorMaterial();
            var getMaterialItem = materialDataList[i].item;
            newData.data = materialDataList[i];
            newData.fields = Ingame.inst.game.GetPlacedFields(getMaterialItem);
            allMateiralList.Add(newData);
        }

        // The order matters: CheckNeedlessItems reads isHaveItem, and CheckListUp reads
        // isNecessary.
        CheckHaveItem(allMateiralList, haveItems);
        CheckNeedlessItems(allMateiralList);
        CheckListUp(allMateiralList);

        // recipe에 셋팅
        return GetMateiralTargets(allMateiralList);
    }

    /// <summary>
    /// The root is its own targetItem at grade 0. GetMakableItem would need a node at grade -1 to
    /// find its parent, so it finds none.
    /// </summary>
    private NavigatorMaterial GetNavigatorMaterial(int itemCode)
    {
        ItemData itemData = GameDB.item.Find(itemCode);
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
    private void CheckHaveItem(List<NavigatorMaterial> materials, List<FieldItem> haveItems)
    {
        for (int i = 0; i < materials.Count; i++)
        {
            var itemCode = materials[i].data.item.code;

            if (haveItems.Exists(x => x.ItemData.code == itemCode))
            {
                materials[i].isHaveItem = true;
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
        
        for(int i =0; i< needlessMateirals.Count; i++)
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
    // 재료 뽑기 및 제작하기 리스트 업
    private void CheckListUp(List<NavigatorMaterial> materials)
    {
        // Skipped nodes keep isListUp false. A node that is both owned and a leaf is still flagged
        // only once.
        for (int i = 0; i < materials.Count; i++)
        {
            if (!materials[i].isNecessary)
            {
                continue;
            }

            if (materials[i].isHaveItem)
            {   // 재료가 있다는 것은 목표로 향하는 중간 재료
                materials[i].isListUp = true;
            }

            if (!materials[i].data.item.IsExsitMaterial())
            {   // 재료로 쓰이지 않는 것은 최하위 아이템
                materials[i].isListUp = true;
            }
        }
    }

    /// <summary>
    /// Dropable pairs go in before list-up ones. Because AddMaterialTarget skips an item code
    /// already present, the first pass decides which node objects represent a shared item.
    /// </summary>
    private List<NavigatorMaterialTarget> GetMateiralTargets(List<NavigatorMaterial> materials)
    {
        List<NavigatorMaterialTarget> materialTargets = new List<NavigatorMaterialTarget>();
        AddTargetDropableItem(materialTargets, materials);
        AddTartgetFromListUp(materialTargets, materials);

        return materialTargets;
    }

    // 떨어지는 재료는 만들지 않은 것이라도 다시 한번 스캔
    private void AddTargetDropableItem(List<NavigatorMaterialTarget> materialTargets, List<NavigatorMaterial> materials)
    {
        for (int i = 0; i < materials.Count; i++)
        {
            var currentItem = materials[i];
            var materialsPartTwo = GetMaterials(currentItem, materials);
            if (materialsPartTwo == null || materialsPartTwo.Length != 2)
            {
                continue;
            }
            if (!currentItem.isHaveItem && currentItem.isNecessary && materialsPartTwo[0].IsDropable() && materialsPartTwo[1].IsDropable())
            {
                AddMaterialTarget(materialsPartTwo[0], materialsPartTwo[1], materialTargets, materials);
            }
        }
    }

    /// <summary>
    /// For each listed node, adds the step that consumes it, meaning its parent, then walks down
    /// its sibling's branch to add the steps that would produce that sibling.
    /// </summary>
    private void AddTartgetFromListUp(List<NavigatorMaterialTarget> materialTargets, List<NavigatorMaterial> materials)
    {
        List<NavigatorMaterial> listUp = new List<NavigatorMaterial>();

        if (materials == null || materials.Count <= 0)
        {
            return;
        }

        listUp = materials.FindAll(x => x.isListUp == true);

        List<int> fieldCode = new List<int>();

        if (listUp == null || listUp.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < listUp.Count; i++)
        {
            // High Item
            AddHighItemData(listUp[i], materialTargets, materials);
            // The sibling shares the parent and grade but has the opposite isLeft value.
            var material2 = materials.Find(x => IsMatchItem(x, listUp[i]));

            if (material2 == null)
            {
                ArchLogger.Error($"[TargetingNavigator.GetMateiralTargets] mateiral2 is null");
                continue;
            }

            // Low Item
            AddLowItemData(material2, materialTargets, materials);
        }
    }

    /// <summary>
    /// Finds the node one level up and adds the step that crafts it from its two children. The root
    /// has no parent, so nothing is added for it.
    /// </summary>
    private void AddHighItemData(NavigatorMaterial materialItem, List<NavigatorMaterialTarget> materialtargets, List<NavigatorMaterial> materials)
    {
        var makableItem = GetMakableItem(materialItem, materials);
        if (makableItem == null) return;
        var lowMaterials = GetMaterials(makableItem, materials);

        if (lowMaterials == null || lowMaterials.Length != 2)
        {
            ArchLogger.Error($"[TargetingNavigator.AddHighItemData] lowMaterials is null");
            return;
        }

        AddMaterialTarget(lowMaterials[0], lowMaterials[1], materialtargets, materials);
    }

    /// <summary>
    /// Recurses only through unowned, craftable nodes, so it stops at owned items and at leaves.
    /// Each level adds one step for the node and then descends into both of its inputs.
    /// </summary>
    private void AddLowItemData(NavigatorMaterial targetMaterial, List<NavigatorMaterialTarget> materialtargets, List<NavigatorMaterial> materials)
    {
        if (!targetMaterial.isHaveItem && targetMaterial.data.item.IsExsitMaterial())
        {
            var lowmaterials = GetMaterials(targetMaterial, materials);
            AddMaterialTarget(lowmaterials[0], lowmaterials[1], materialtargets, materials);
            AddLowItemData(lowmaterials[0], materialtargets, materials);
            AddLowItemData(lowmaterials[1], materialtargets, materials);
        }
    }

    /// <summary>
    /// The parent is the first node whose item is this node's targetItem, one grade up. For
    /// example, a grade-2 input whose targetItem is X yields the grade-1 node for X.
    /// </summary>
    private NavigatorMaterial GetMakableItem(NavigatorMaterial material_1, List<NavigatorMaterial> materials)
    {
        return materials.Find(x => x.data.item.code == material_1.data.targetItem.code && x.data.TreeGrade == material_1.data.TreeGrade - 1);
    }

    /// <summary>
    /// Children are matched by targetItem equal to this node's item, grade plus one, and the
    /// recipe's first or second material code. If either child is missing the result is null, never
    /// a one-element array.
    /// </summary>
    private NavigatorMaterial[] GetMaterials(NavigatorMaterial targetItem, List<NavigatorMaterial> materials)
    {
        var material_1 = materials.Find(x => x.data.targetItem.code == targetItem.data.item.code
        && x.data.TreeGrade == targetItem.data.TreeGrade + 1
        &&x.data.item.code == targetItem.data.item.GetMaterial1());

        var material_2 = materials.Find(x => x.data.targetItem.code == targetItem.data.item.code
        && x.data.TreeGrade == targetItem.data.TreeGrade + 1
        && x.data.item.code == targetItem.data.item.GetMaterial2());

        if (material_1 == null) return null;
        if (material_2 == null) return null;

        return new NavigatorMaterial[] { material_1, material_2 };
    }

    private void AddMaterialTarget(NavigatorMaterial material_1, NavigatorMaterial mateiral2, List<NavigatorMaterialTarget> materialtargets, List<NavigatorMaterial> materials)
    {
        // The step's craftable item is derived from the first input's parent, so both inputs must
        // share that parent.
        var makableItem = GetMakableItem(material_1, materials);

        // Only one target is kept per craftable item code, which also stops the upward climb from
        // repeating.
        var result2 = materialtargets.Exists(x => x.makableItem.data.item.code == makableItem.data.item.code);

        if (result2 == false)
        {
            NavigatorMaterialTarget material = new NavigatorMaterialTarget()
            {
                makableItem = makableItem,
                material_1 = material_1,
                material_2 = mateiral2,
                totalCount = materials.FindAll(x => x.data.item.code == makableItem.data.item.code).Count
            };

            materialtargets.Add(material);

            // When both inputs are owned, the next step up is added too, and the climb continues
            // while each new step is craftable. It ends at the root.
            if (material.IsMakable())
            {
                AddHighItemData(material.makableItem, materialtargets, materials);
            }
        }
    }

    /// <summary>
    /// Two nodes are siblings when their parent ItemData compares equal with ==, their grades match
    /// and their sides differ.
    /// </summary>
    private bool IsMatchItem(NavigatorMaterial material_1, NavigatorMaterial material_2)
    {
        if (material_1.data.targetItem == material_2.data.targetItem
            && material_1.data.TreeGrade == material_2.data.TreeGrade
            && material_1.data.isLeft != material_2.data.isLeft) return true;

        return false;
    }
}

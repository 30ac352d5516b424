/*
 * Drives the tree-style navigator UI by the same flow as the targeting navigator. A TreeNavigator
 * created in _Awake calls UpdateMaterials with a NavigatorTreeRecipe, which is cached and shown in
 * the description label, the selection list and the tree list panel. OnClickTarget differs: it
 * records whether the item has no materials and whether it is stackable, and passes both flags
 * with the code to SetTargetItem. IsMaterial matches a code directly against each material's item
 * code. The cached recipe is the state all query methods read, and ClearTarget resets it to null.
 */
using System;
using System.Linq;
using UnityEngine;

public class Ingame_TreeNavigator : MonoBehaviourInstance<Ingame_TreeNavigator> {
    public NavigatorTargetDesc targetDesc;
    public NavigatorTargetList targetSelectList;
    public NavigatorTreeListPanel listPanel;

    TreeNavigator targetingNavi;
    NavigatorTreeRecipe recipe;

    bool isPickableTarget;
    bool isStackableTarget;

    protected override void _Awake() {
        // Guarding on null keeps the navigator, its callback and the prompt from being re-created
        // on a repeated _Awake.
        if(targetingNavi == null) {
            targetingNavi = new TreeNavigator(UpdateMaterials);
            targetDesc.SetDesc(LocalizationDB.Dynamic("도감에서 목표를 선택해주세요."));
        }
    }

    void UpdateMaterials(NavigatorTreeRecipe recipe, bool isChangedTarget) {
        this.recipe = recipe;
        // isPickableTarget means the item has no materials; only such a target is kept when the
        // recipe lists none, any other is cleared.
        if(!isPickableTarget) {
            if(recipe.materials == null || recipe.materials.Count <= 0) {
                ClearTarget();
                return;
            }
        }

        // Only a target change forces the panel open; a refresh for the same target just redraws
        // its contents.
        if(isChangedTarget) {
            listPanel.OpenForced();
        }

        targetDesc.SetDesc(string.Format("{0} : {1}", LocalizationDB.Dynamic("목표"), GameDB.item.Find(recipe.targetItem).GetItemName()));
        targetSelectList.SetSelectedItem(recipe.targetItem);
        // Icons are refreshed only while the selection list is shown.
        if(targetSelectList.gameObject.activeSelf) {
            targetSelectList.UpdateIconState();
        }
        listPanel.UpdateMaterials(recipe);
    }

    void ClearTarget() {
        // Label and selection (0 for none) reset first; nulling recipe last makes every query
        // method report no target.
        targetDesc.SetDesc(LocalizationDB.Dynamic("다른 목표를 선택해주세요."));
        targetSelectList.SetSelectedItem(0);
        targetingNavi.RemoveTarget();
        listPanel.Close();
        recipe = null;
    }

    public void OnOpenSelectPanel() {
        targetSelectList.gameObject.SetActive(true);
        if(IsExistTarget()) {
            listPanel.OpenForced();
        }
    }

    public void OnClickTarget(int itemCode) {
        // Both flags are computed from the same ItemData and stored before SetTargetItem, so
        // UpdateMaterials sees the current isPickableTarget.
        ItemData targetItem = GameDB.item.Find(itemCode);
        isPickableTarget = !targetItem.IsExsitMaterial();
        isStackableTarget = targetItem.IsStackableItem();
        targetingNavi.SetTargetItem(itemCode, isPickableTarget, isStackableTarget);
    }

    public void OnOpenMaterialList() {
        // Without a target the select panel opens in place of an empty list.
        if(!IsExistTarget()) {
            OnOpenSelectPanel();
            return;
        }

        listPanel.Open();
    }

    /// <summary>
    /// No recipe, or a targetItem of 0, means no target.
    /// </summary>
    bool IsExistTarget() {
        if(recipe == null) {
            return false;
        }

        if(recipe.targetItem == 0) {
            return false;
        }

        return true;
    }

    public void UpdateCurrentMap() {
        listPanel.UpdateCurrentMap();
    }

    public bool IsTarget(int code) {
        if(!IsExistTarget()) {
            return false;
        }

        if(recipe.targetItem == code) {
            return true;
        }
        return false;
    }

    public bool IsMaterial(int code) {
        if(!IsExistTarget()) {
            return false;
        }

        // Unlike the targeting navigator, each material's item code is compared directly with the
        // given code.
        if(recipe.materials != null && recipe.materials.Count > 0 &&
           recipe.materials.Exists(x => x.item.code == code)) {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Open state is read straight from the panel GameObject's active flag.
    /// </summary>
    public bool IsOpendTargetSelectPanel() {
        return targetSelectList.gameObject.activeSelf;
    }
    public void CloseTargetSelectPanel() {
        targetSelectList.OnClckClose();
    }

    public bool IsListOpened() {
        return listPanel.IsOpened();
    }
}

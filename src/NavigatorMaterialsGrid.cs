/*
 * Builds the material list rows from a recipe's material targets. CreateMateirals sorts the list,
 * grows a pool of prefab rows to fit, and fills each row as a makable entry or a drop entry.
 * Unused rows are hidden, and the widest label width is returned for sizing. GetFieldDesc builds
 * the colored, comma-separated field text for each row. The last list is kept so UpdateCurrentMap
 * can rebuild the rows when field states or the player's field change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BlackSurvival.Model;
using UnityEngine;

public class NavigatorMaterialsGrid : UIGrid {
    GameObject prefabNaviMateiral;
    List<NavigatorMaterialTargetDesc> materialDescs;
    /// <summary>
    /// Holds the list last passed to CreateMateirals, including null, which makes UpdateCurrentMap
    /// return 0.
    /// </summary>
    List<NavigatorMaterialTarget> lateMaterials;

    void Awake() {
        materialDescs = new List<NavigatorMaterialTargetDesc>();
        lateMaterials = new List<NavigatorMaterialTarget>();
    }

    public void Init(GameObject prefabNaviMateiral) {
        this.prefabNaviMateiral = prefabNaviMateiral;
    }

    public void Clear() {
        for(int i = 0; i < materialDescs.Count; i++) {
            materialDescs[i].gameObject.SetActive(false);
        }
    }

    public int CreateMateirals(List<NavigatorMaterialTarget> materials) {
        // The list is stored before the null check and sorted in place, so the caller's list and
        // lateMaterials share the new order.
        lateMaterials = materials;
        if(materials == null) {
            ArchLogger.Debug("[NavigatorMaterialsGrid.CreateMaterials] materials is null");
            return 0;
        }

        materials.Sort((a, b) => {
            return a.CompareTo(b);
        });

        int createCount = 0;
        // The pool only grows. With 5 materials and 3 rows, 2 rows are added; with 2 materials and
        // 5 rows, none are added and 3 are hidden below.
        if(materials.Count > materialDescs.Count) {
            createCount = materials.Count - materialDescs.Count;
        }
        int maxWidth = 0;
        for(int i = 0; i < createCount; i++) {
            GameObject obj = NGUITools.AddChild(gameObject, prefabNaviMateiral);
            // A null AddChild result adds no row, leaving fewer rows than materials.
            if(obj != null) {
                NavigatorMaterialTargetDesc desc = obj.GetComponent<NavigatorMaterialTargetDesc>();
                materialDescs.Add(desc);
            }
        }

        for(int i = 0; i < materialDescs.Count; i++) {
            NavigatorMaterialTargetDesc desc = materialDescs[i];
            if(materials.Count > i) {
                desc.gameObject.SetActive(true);
                NavigatorMaterialTarget material = materials[i];

                // An entry with sub-materials counts as makable only when both sub-materials are
                // owned. An entry without them is shown as a drop, and its sub-rows are cleared.
                if(material.IsExsitMaterials()) {
                    desc.SetMakeble(
                        material.material_1.isHaveItem && material.material_2.isHaveItem,
                        material.makableItem.data.item.GetItemName(),
                        GetFieldDesc(material.makableItem.fields, material.makableItem.data.item.IsExsitMaterial(), material.makableItem.IsRandomDrop(), true),
                        material.currentCount, material.totalCount);
                    SetMaterialDesc(desc.material_1, material.material_1);
                    SetMaterialDesc(desc.material_2, material.material_2);
                } else {
                    desc.SetDrop(material.makableItem.isHaveItem, material.makableItem.data.item.GetItemName(), GetFieldDesc(material.makableItem.fields, material.makableItem.data.item.IsExsitMaterial(), material.makableItem.IsRandomDrop(), true));
                    desc.material_1.Clear();
                    desc.material_2.Clear();
                }

                // maxWidth only counts active rows, so hidden rows do not widen the popup.
                if(maxWidth < desc.GetLabelMaxWidth()) {
                    maxWidth = desc.GetLabelMaxWidth();
                }
            } else {
                desc.gameObject.SetActive(false);
            }
        }
        // Reposition lays the grid out again after rows change visibility.
        Reposition();

        return maxWidth;
    }

    void SetMaterialDesc(NavigatorMaterialDesc desc, NavigatorMaterial material) {
        if(material.isHaveItem) {
            desc.SetHave(material.data.item.GetItemName(), material.data.targetItem.GetItemName());
        } else {
            desc.SetNoneHave(material.data.item.GetItemName(), GetFieldDesc(material.fields, material.data.item.IsExsitMaterial(), material.IsRandomDrop(), false));
        }
    }

    /// <summary>
    /// Random drops always get an unknown-location note, whatever fields are given.
    /// </summary>
    string GetFieldDesc(Dictionary<int, FieldStatus> allfields, bool isExsitMateiral, bool isRandomDrop, bool isTargetItem) {
        if(isRandomDrop) {
            return string.Format("[FB0BFFFF]{0}[-]", LocalizationDB.Dynamic("발견 위치 불명"));
        }
        StringBuilder builder = new StringBuilder();

        if(allfields != null) {
            int count = allfields.Count;
            int index = 0;

            foreach(var item in allfields) {
                index++;
                string fieldName = string.Empty;
                // PreBan and Ban fields get their own NGUI color markup; the player's current
                // field is also bolded.
                if(item.Value == FieldStatus.PreBan) {
                    fieldName = string.Format("[F08B2F]{0}[-]", GameDB.fieldType.Find(item.Key).NaviName);
                } else if(item.Value == FieldStatus.Ban) {
                    fieldName = string.Format("[6E6765FF]{0}[-]", GameDB.fieldType.Find(item.Key).NaviName);
                } else {
                    fieldName = GameDB.fieldType.Find(item.Key).NaviName;
                }

                if(Ingame.inst.player.currentFieldType == item.Key) {
                    fieldName = string.Format("[b]{0}[/b]", fieldName);
                }
                builder.Append(fieldName);
                // index starts at 1, so the separator goes after every field but the last: 3
                // fields give "A, B, C".
                if(index != count) {
                    builder.Append(", ");
                }
            }
        } else {
            // With no fields, a craftable sub-material gets a needs-crafting note, a craftable
            // target gets an empty string, and a non-craftable item gets an unobtainable note.
            if(isExsitMateiral) {
                if(!isTargetItem) {
                    builder.Append(string.Format("[6E6765FF]{0}[-]", LocalizationDB.Dynamic("제작 필요")));
                }
            } else {
                builder.Append(string.Format("[B83720]{0}[-]", LocalizationDB.Dynamic("구할 수 없음")));
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Rebuilds the rows from the stored list so field status colors and bolding match the current
    /// map.
    /// </summary>
    public int UpdateCurrentMap() {
        if(lateMaterials != null) {
            return CreateMateirals(lateMaterials);
        }
        return 0;
    }
}

/*
 * Fills the detail popup for a navigator suggestion. SetMapButtons lays out one or two field
 * buttons, where a FieldType of 0 means no field. SetMapButton then styles each button from the
 * game's restricted and warning state for that field and the player's current field. The other
 * methods set the ammo text, the item texture and a third line that describes the currently
 * equipped item or the reward for crafting.
 */
using BlackSurvival.Model;
using UnityEngine;

public class NavigatorDetail : MonoBehaviour {
    public NavigatorType naviType;
    public UILabel desc1;
    public UILabel desc2;
    public UILabel desc3;

    public UITexture targetItemTexture;
    public UILabel mapName1;
    public UILabel mapName2;
    public UILabel itemName1;
    public UILabel itemName2;

    public UISprite btn1_Sprtie;
    public UISprite btn2_Sprite;
    public GameObject btn1;
    public GameObject btn2;
    public UILabel btn1_text;
    public UILabel btn2_text;
    public GameObject btn1_WarningMap;
    public GameObject btn2_WarningMap;
    public UISprite btn1_Bg;
    public UISprite btn1_WarningBg;

    public Transform btn1_IconWarningMap;
    public Transform btn2_IconWarningMap;

    public void SetMapButtons(FieldType fieldType1, FieldType fieldType2) {
        // A missing second field centers the first button and gives its backgrounds the full 351
        // width. With two fields the buttons sit at x = -88 and x = 88, and the first button's
        // backgrounds shrink to 174.
        if(fieldType2 == 0) {
            btn1.transform.localPosition = new Vector2(0f, -118.6f);
            btn1_Bg.SetDimensions(351, 88);
            btn1_WarningBg.SetDimensions(351, 88);
        } else {
            btn1.transform.localPosition = new Vector2(-88f, -118.6f);
            btn2.transform.localPosition = new Vector2(88f, -118.6f);
            btn1_Bg.SetDimensions(174, 88);
            btn1_WarningBg.SetDimensions(174, 88);
        }

        SetMapButton(fieldType1, btn1, btn1_Sprtie, mapName1, btn1_text, btn1_WarningMap, btn1_IconWarningMap);
        SetMapButton(fieldType2, btn2, btn2_Sprite, mapName2, btn2_text, btn2_WarningMap, btn2_IconWarningMap);
    }

    void SetMapButton(FieldType fieldType, GameObject btn, UISprite sprtieBtn, UILabel mapName, UILabel btnDesc, GameObject warningMap, Transform iconWarningMap) {
        // FieldType 0 hides the button; the SetMapButtons layout already assumed this.
        if(fieldType == 0) {
            btn.SetActive(false);
        } else {
            btn.SetActive(true);
            mapName.text = GameDB.fieldType.GetFieldName((int)fieldType);

            // A restricted field is greyed out and never shows the warning marker, even when it is
            // also a warning field.
            if(Ingame.inst.game.IsRestrictedField((int)fieldType)) {
                sprtieBtn.GrayScale(true);
                warningMap.SetActive(false);

            } else {
                sprtieBtn.GrayScale(false);
                if(Ingame.inst.game.IsWarningField((int)fieldType)) {
                    // ResizeFreely makes the label's size follow its text before the warning icon
                    // is placed from the label's transform.
                    if(mapName.overflowMethod != UILabel.Overflow.ResizeFreely) {
                        mapName.overflowMethod = UILabel.Overflow.ResizeFreely;
                    }

                    warningMap.SetActive(true);
                    iconWarningMap.localPosition = StringUtil.GetAddPositionXByLastWorldPostionOfFrontUILabelInPivotCenter(mapName.transform, true, 14);
                } else {
                    warningMap.SetActive(false);
                }
            }

            // The button label reads one localized word when the player is already on that field
            // and another otherwise.
            if(Ingame.inst.player.currentFieldType == (int)fieldType) {
                btnDesc.text = LocalizationDB.Dynamic("탐색");
            } else {
                btnDesc.text = LocalizationDB.Dynamic("이동");
            }
        }



    }


    /// <summary>
    /// desc is a format string: {0} gets the ammo type name and {1} the quantity. Types other than
    /// bullet or arrow leave desc1 unchanged and use an empty type name.
    /// </summary>
    public void SetEquipedQuantity(UILabel label, ItemType type, int quantity, string desc) {
        string typeDesc = string.Empty;
        if(type == ItemType.AMMO_BULLET) {
            desc1.text = LocalizationDB.Dynamic("탄환을 장전하지 않으면\\n총을 사용할 수 없다.");
            typeDesc = LocalizationDB.Dynamic("탄환");
        } else if(type == ItemType.AMMO_ARROW) {
            desc1.text = LocalizationDB.Dynamic("화살을 장전하지 않으면\\n활을 사용할 수 없다.");
            typeDesc = LocalizationDB.Dynamic("화살");
        }
        label.text = string.Format(desc, typeDesc, quantity);
    }

    public void SetItemTexture(Texture texture) {
        // The old texture is dropped before the new one is assigned.
        if(targetItemTexture.mainTexture != null) {
            targetItemTexture.mainTexture = null;
        }
        targetItemTexture.mainTexture = texture;
    }


    /// <summary>
    /// Types other than EquipImmediately and ProduceImmediately leave desc3 unchanged.
    /// </summary>
    public void SetDesc3(NavigatorType type, ItemData targetItem) {
        FieldItem current;
        switch(type) {
        case NavigatorType.EquipImmediately:
            // The item equipped in the same ItemType slot as the target is compared against; null
            // means that slot is empty.
            current = Ingame.inst.player.GetEquipedFieldItem(targetItem.itemType);

            // With nothing equipped, weapons get a no-weapon line and every other type a no-armor
            // line.
            if(current == null) {
                if(targetItem.itemType == ItemType.WEAPON) {
                    desc3.text = LocalizationDB.Dynamic("현재 장착 무기 없음");
                } else {
                    desc3.text = LocalizationDB.Dynamic("현재 장착 방어구 없음");
                }
            } else {
                if(targetItem.itemType == ItemType.WEAPON) {
                    // In the localized formats {0} is the item name and {1} the grade color used
                    // inside NGUI color markup. {2} is the item type name and is used only for
                    // non-weapons.
                    desc3.text = LocalizationDB.StringFormat("현재 무기:\\n[{1}]{0}[-]", current.ItemData.GetItemName(), current.ItemData.GetGradeColor(false));
                } else if(targetItem.itemType == ItemType.CHEST_PROTECTOR || targetItem.itemType == ItemType.TRINKET) {
                    desc3.text = LocalizationDB.StringFormat("현재 {2}:\\n[{1}]{0}[-]", current.ItemData.GetItemName(), current.ItemData.GetGradeColor(false), current.ItemData.GetItemTypeName());
                } else {
                    desc3.text = LocalizationDB.StringFormat("현재 {2} 방어구:\\n[{1}]{0}[-]", current.ItemData.GetItemName(), current.ItemData.GetGradeColor(false), current.ItemData.GetItemTypeName());

                }
            }

            break;

        case NavigatorType.ProduceImmediately:
            // Weapons also show the mastery gained for their weapon type from crafting; other
            // items show only the experience line.
            if(targetItem.itemType == ItemType.WEAPON) {
                desc3.text = LocalizationDB.StringFormat("경험치 +2\\n{0} 숙련도+{1}", targetItem.weaponType.GetName(), targetItem.GetItemMakeMasteryPoint());
            } else {
                desc3.text = LocalizationDB.Dynamic("경험치 +2");
            }
            break;
        }
    }

}

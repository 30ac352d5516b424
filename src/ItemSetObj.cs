/*
 * Binds to a UI prefab's named children (focus sprite, name and point labels, background sprite,
 * icon texture and an optional make-count label) and shows one ItemData on them. Either
 * constructor resolves the same child paths, from a Transform or a GameObject. SetupInfo stores
 * the item and fills the widgets, and ClearItem blanks them and releases the icon texture through
 * disposeRf. SetupGradeHaveColor and SetGray restyle whatever item SetupInfo last stored. As a
 * struct, each copy keeps its own CompItem, so SetupInfo on a copy leaves the original's stored
 * item unchanged.
 */
using UnityEngine;

/// <summary>
/// 생성자 자리에 들어오는 Parent와 그 하위 항목에 따라 오브젝트 구분
/// </summary>
public struct ItemSetObj {
    private GameObject Parent;
    private GameObject Focus;
    // 아이템 이미지
    private UISprite IconBG;
    // 아이템 이름
    private UILabel Name;
    // 아이템 사용포인트
    private UILabel Point;
    // 아이템 제작수량
    private UILabel MakeCount;
    // 아이템 아이콘 텍스처
    private UITexture Icon;

    /// <summary>
    /// Null until SetupInfo runs and again after ClearItem; while it is null, SetupGradeHaveColor
    /// changes nothing.
    /// </summary>
    private ItemData CompItem;

    public ItemSetObj(Transform _Target) {
        CompItem = null;
        Parent = _Target.gameObject;
        Focus = _Target.FindChild("Spr_Focus").gameObject;
        Name = _Target.FindChild("Label_Name").GetComponent<UILabel>();
        Point = _Target.FindChild("Label_Point").GetComponent<UILabel>();
        IconBG = _Target.FindChild("Spr_BG").GetComponent<UISprite>();

        // Label_MakeCount is the only optional child. When it is absent MakeCount stays null, and
        // every later write to it checks for that.
        if (_Target.FindChild("Label_MakeCount")) {
            MakeCount = _Target.FindChild("Label_MakeCount").GetComponent<UILabel>();
        } else {
            MakeCount = null;
        }
        Icon = _Target.FindChild("Tx_Icon").GetComponent<UITexture>();
    }

    /// <summary>
    /// Resolves the same child names as the Transform constructor, starting from the GameObject's
    /// transform.
    /// </summary>
    public ItemSetObj(GameObject _Target) {
        CompItem = null;
        Parent = _Target;
        Focus = _Target.transform.FindChild("Spr_Focus").gameObject;
        Name = _Target.transform.FindChild("Label_Name").GetComponent<UILabel>();
        Point = _Target.transform.FindChild("Label_Point").GetComponent<UILabel>();
        IconBG = _Target.transform.FindChild("Spr_BG").GetComponent<UISprite>();

        if (_Target.transform.FindChild("Label_MakeCount")) {
            MakeCount = _Target.transform.FindChild("Label_MakeCount").GetComponent<UILabel>();
        } else {
            MakeCount = null;
        }
        Icon = _Target.transform.FindChild("Tx_Icon").GetComponent<UITexture>();
    }

    public void SetActive(bool _flag) {
        Parent.SetActive(_flag);
    }

    public void SetActiveFocus(bool _flag) {
        Focus.SetActive(_flag);
    }

    public void ClearItem() {
        CompItem = null;
        Name.text = string.Empty;
        Point.text = string.Empty;
        if (MakeCount != null) {
            MakeCount.text = string.Empty;
        }
        SetItemIcon(null);
    }

    /// <summary>
    /// A null item goes through disposeRf, so the texture is cleared on the material as well as on
    /// the widget.
    /// </summary>
    private void SetItemIcon(ItemData itemData) {
        if (itemData != null) {
            Icon.mainTexture = itemData.GetIconTexture();
        } else {
            disposeRf();
        }
    }

    public void SetupInfo(ItemData itemData) {
        CompItem = itemData;
        // The grade color goes first in brackets, then the name. For a color "ff0000" and the name
        // "Sword" the label gets "[ff0000]Sword", which UILabel reads as a color tag.
        Name.text = string.Format("[{1}]{0}", itemData.GetItemName(), itemData.GetGradeColor(false));
        Point.text = itemData.GetCompletePoint();
        if (MakeCount != null) {
            // Shows initialBundleQty through a localized format. Prefabs without the count label
            // skip this.
            MakeCount.text = LocalizationDB.StringFormat("{0}개", new object[]{itemData.initialBundleQty});
        }
        SetItemIcon(itemData);
    }

    /// <summary>
    /// ColorHave true puts the icon, background and point label at full color. False puts the icon
    /// and background at half and the point label at quarter. The name's grade color is requested
    /// with the inverted flag.
    /// </summary>
    public void SetupGradeHaveColor(bool ColorHave = true) {
        if (CompItem != null) {
            Name.text = string.Format("[{1}]{0}", CompItem.GetItemName(), CompItem.GetGradeColor(!ColorHave));
            if (ColorHave) {
                Icon.color = GlobalConfig.color_Full;
                IconBG.color = GlobalConfig.color_Full;
                Point.color = GlobalConfig.color_Full;
            } else {
                Icon.color = GlobalConfig.color_Half;
                IconBG.color = GlobalConfig.color_Half;
                Point.color = GlobalConfig.color_Quater;
            }
        }
    }

    public ItemData GetItem() {
        return CompItem;
    }

    /// <summary>
    /// SetGray(true) grays the icon and calls SetupGradeHaveColor(false), which dims the colors. If
    /// no item is stored, only the grayscale changes.
    /// </summary>
    public void SetGray(bool _flag) {
        Icon.GrayScale(_flag);
        SetupGradeHaveColor(!_flag);
    }

    /// <summary>
    /// Clears the material's texture when a material exists, then the widget's own texture.
    /// </summary>
    public void disposeRf() {
        if (Icon.material != null) {
            Icon.material.mainTexture = null;
        }        
        Icon.mainTexture = null;
    }
}

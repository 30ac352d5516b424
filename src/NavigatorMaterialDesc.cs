/*
 * Shows one sub-material row: an owned item with a marker icon, or an unowned item followed by
 * where to find it.
 */
using UnityEngine;

public class NavigatorMaterialDesc : MonoBehaviour {
    public UILabel desc;
    public UISprite icon;
    public GameObject bgIcon;

    void Awake() {
    }

    public void Clear() {
        bgIcon.SetActive(false);
        desc.text = string.Empty;
        icon.gameObject.SetActive(false);
    }

    /// <summary>
    /// targetItemName is accepted but not shown; only the item name is written.
    /// </summary>
    public void SetHave(string itemName, string targetItemName) {
        bgIcon.SetActive(true);
        icon.gameObject.SetActive(true);
        icon.color = new Color32(255, 255, 255, 255);
        desc.text = itemName;
    }

    /// <summary>
    /// The icon stays hidden, and fields is appended after the name.
    /// </summary>
    public void SetNoneHave(string itemName, string fields) {
        bgIcon.SetActive(true);
        icon.gameObject.SetActive(false);
        desc.text = string.Format("{0} : {1}", itemName, fields);
    }

    public int GetLabelWidth() {
        return desc.width;
    }
}

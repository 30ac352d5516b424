using UnityEngine;

/// <summary>
/// Shows one recipe entry's label and status icon, with two NavigatorMaterialDesc rows for its
/// sub-materials.
/// </summary>
public class NavigatorMaterialTargetDesc : MonoBehaviour {
    public UILabel desc;
    public UISprite icon;
    public NavigatorMaterialDesc material_1;
    public NavigatorMaterialDesc material_2;

    void Awake() {
    }

    public void SetDesc(string desc) {
        this.desc.text = desc;
    }
    /// <summary>
    /// The icon appears only when the item is owned, and the name is always followed by the fields
    /// text.
    /// </summary>
    public void SetDrop(bool isHave, string itemName, string fields) {
        if(isHave) {
            icon.color = new Color32(255, 255, 255, 255);
        }
        icon.gameObject.SetActive(isHave);
        desc.text = string.Format("{0} : {1}", itemName, fields);
    }

    /// <summary>
    /// Makable entries get a colored icon and a makable note; a count is added only when totalCount
    /// is above 1, e.g. current 1 of 3 gives "Name(1/3)".
    /// </summary>
    public void SetMakeble(bool isMakable, string itemName, string fields, int currentCount, int totalCount) {
        if(isMakable) {
            icon.gameObject.SetActive(true);
            icon.color = new Color32(51, 255, 0, 255);
            if(totalCount > 1) {
                desc.text = string.Format("{0}({1}/{2}) {3}", itemName, currentCount, totalCount, LocalizationDB.Dynamic("제작 가능"));
            } else {                                        
                desc.text = string.Format("{0} {1}", itemName, LocalizationDB.Dynamic("제작 가능"));
            }
        } else {
            icon.gameObject.SetActive(false);
            // With no fields text the label shows just the item name; NavigatorMaterialsGrid
            // passes an empty string for a craftable target with no fields.
            if(fields == null || fields.Length <= 0) {
                desc.text = itemName;
            } else {
                if(totalCount > 1) {
                    desc.text = string.Format("{0}({1}/{2}) : {3}", itemName, currentCount, totalCount, fields);
                } else {
                    desc.text = string.Format("{0} : {1}", itemName, fields);
                }
            }
        }
    }

    /// <summary>
    /// Returns the widest of the three labels, which the grid uses to size the popup.
    /// </summary>
    public int GetLabelMaxWidth() {
        int maxWidth = desc.width;
        if(material_1.GetLabelWidth() > maxWidth) {
            maxWidth = material_1.GetLabelWidth();
        }
        if(material_2.GetLabelWidth() > maxWidth) {
            maxWidth = material_2.GetLabelWidth();
        }
        return maxWidth;
    }
}

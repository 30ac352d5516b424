/*
 * Shows the navigator's single target description line.
 */
using UnityEngine;

public class NavigatorTargetDesc : MonoBehaviour {
    public UILabel desc;

    void Awake() {
    }

    public void SetDesc(string desc) {
        this.desc.text = desc;
    }
}

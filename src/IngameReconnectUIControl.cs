/*
 * Counts down from a set start time each frame and shows the floored whole seconds left on an
 * optional label; once below zero the label stops updating.
 */
using UnityEngine;

public class IngameReconnectUIControl : MonoBehaviour {

    public UILabel progressTimeLabel;
    float progressTime;

    public void setStartTime(int startTime) {
        this.progressTime = startTime;
    }

    void Update() {
        this.progressTime -= Time.deltaTime;
        if (this.progressTime < 0) {
            return;
        }
        string s_startTime = ((int)Mathf.Floor(this.progressTime)).ToString();
        if (this.progressTimeLabel != null) {
            this.progressTimeLabel.text = s_startTime;
        }
    }
}

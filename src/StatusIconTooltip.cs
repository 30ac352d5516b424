/*
 * Fills a status icon tooltip with name, condition and description texts, then fades it in. Child
 * labels and sprites are found by path once in Awake. When the affecting text is null or empty,
 * that label is hidden and the description's bottom is anchored to a dummy sprite. Otherwise the
 * description's bottom is anchored to the affecting label.
 */
using DG.Tweening;

using UnityEngine;


public class StatusIconTooltip : MonoBehaviour {

    UISprite bg;
    UISprite dummy;
    UILabel label_name;
    UILabel label_condition;
    UILabel label_desc;
    UILabel label_desc_affect;
    TweenAlpha tween;

    void Awake() {

        bg = transform.FindChild("Bg").GetComponent<UISprite>();
        dummy = transform.FindChild("Dummy").GetComponent<UISprite>();


        label_name = transform.FindChild("Area_12/Name").GetComponent<UILabel>();
        label_condition = transform.FindChild("Area_12/Condition").GetComponent<UILabel>();
        label_desc = transform.FindChild("Desc").GetComponent<UILabel>();
        label_desc_affect = transform.FindChild("Desc_Affecting").GetComponent<UILabel>();
        this.tween = transform.GetComponent<TweenAlpha>();
    }

    public void Show(string name_text, string condition_text, string desc_text, string desc_affect_text)
    {
        label_name.text = name_text;
        label_condition.text = condition_text;
        label_desc.text = desc_text;
        label_desc_affect.text = desc_affect_text;

        if (string.IsNullOrEmpty(desc_affect_text))
        {
            label_desc_affect.gameObject.SetActive(false);
            label_desc.bottomAnchor.target = dummy.transform;
        }
        else
        {
            label_desc_affect.gameObject.SetActive(true);
            label_desc.bottomAnchor.target = label_desc_affect.transform;
            label_desc_affect.ResetAndUpdateAnchors();
        }



        // Anchors are refreshed from the inside outward: first the affecting label, then the
        // description against its new bottom target, then the background.
        label_desc.ResetAndUpdateAnchors();
        bg.ResetAndUpdateAnchors();


        // Rewinding before playing makes each call restart the fade from its start.
        this.tween.ResetToBeginning();
        this.tween.PlayForward();
    }
}

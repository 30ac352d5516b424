/*
 * Pulses its own transform's scale between 0.8 and 0.86 in an endless DOTween chain, and lets
 * callers set the text of two labels.
 */
using UnityEngine;
using DG.Tweening;

public class WarningNotiBoxEffect : MonoBehaviourInstance<WarningNotiBoxEffect>
{
    private Transform tNotiMapBox;
    private UILabel lbNotiMapInfo1;
    private UILabel lbNotiMapInfo2;
    bool fAddNum = false;
    float fNotiNum = 0f;

    bool isNotiBox_Scale_Up = false;

    protected override void _Awake()
    {
        tNotiMapBox = transform;
        lbNotiMapInfo1 = tNotiMapBox.FindChild("Label1").GetComponent<UILabel>();
        lbNotiMapInfo2 = tNotiMapBox.FindChild("Label2").GetComponent<UILabel>();
    }

    void OnEnable()
    {
        // Kills any running scale tween first, so that re-enabling the object doesn't leave two
        // chains driving the same transform.
        tNotiMapBox.DOKill(false);
        PlayNotiBoxScale();
    }

    /// <summary>
    /// Each tween's completion calls this method again with the flag flipped. The result alternates
    /// a 0.3 second shrink to 0.8 with a 0.5 second pause and a 0.8 second grow to 0.86.
    /// </summary>
    public void PlayNotiBoxScale()
    {
        if (isNotiBox_Scale_Up)
        {
            isNotiBox_Scale_Up = false;
            tNotiMapBox.DOScale(0.86f, 0.8f).OnComplete(PlayNotiBoxScale).SetDelay(0.5f);
        }
        else
        {
            isNotiBox_Scale_Up = true;
            tNotiMapBox.DOScale(0.8f, 0.3f).OnComplete(PlayNotiBoxScale);
        }
    }

    public void SetNotiMapInfoLabel(string _szText)
    {
        lbNotiMapInfo1.text = _szText;
    }

    public void SetNotiMapInfoLabel2(string _szText)
    {
        lbNotiMapInfo2.text = _szText;
    }
}

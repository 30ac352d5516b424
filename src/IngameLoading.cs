/*
 * Full-screen loading overlay: setup caches the spinner's TweenAlpha and hides everything. Opening
 * restarts the fade from its beginning and shows shade and spinner, and closing hides both again.
 */
using UnityEngine;

public class IngameLoading : Ingame_Panel<IngameLoading>
{
    public GameObject backShade;
    public GameObject spinner;
    public TweenAlpha spinnerTween;

    protected override void _Awake()
    {
        SetOption(Options.OpenableAfterEndGame);
        spinnerTween = spinner.GetComponent<TweenAlpha>();
        activeOff();
    }

    protected override void OnOpen()
    {
        activeOn();
    }

    protected override void OnClose()
    {
        activeOff();
    }

    private void activeOn()
    {
        spinnerTween.ResetToBeginning();
        spinnerTween.PlayForward();
        backShade.SetActive(true);
        spinner.SetActive(true);
    }

    private void activeOff()
    {
        backShade.SetActive(false);
        spinner.SetActive(false);
    }
}

/*
 * Plays the end-of-match transition and then hands over to the result panel. _Awake caches the
 * bars, labels, button and background tween, and loads the two localized lines. OnInit resets the
 * background tween and parks the black bars off screen at y ±460. EffectStart marks the game mode
 * as PLAYEND, fades in the background, slides the bars to ±256 and types out both lines before
 * showing the result button. Clicking that button opens Observer_Result and closes this panel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Observer_EndEffect : Ingame_Panel<Observer_EndEffect>
{
    private const float END_UP_POSY = 256f;
    private const float END_DOWN_POSY = -256f;
    private const float START_UP_POSY = 460f;
    private const float START_DOWN_POSY = -460f;

    GameObject blackUp;
    GameObject blackDown;
    GameObject button;
    UILabel[] textLabel;
    string[] viewText;

    TweenAlpha BG;

    bool isClickedBtnEnd;

    protected override void _Awake()
    {
        blackUp = transform.FindChild("Spr_BgUp").gameObject;
        blackDown = transform.FindChild("Spr_BgDown").gameObject;

        textLabel = new UILabel[2];
        textLabel[0] = transform.FindChild("Label_Mono_1").GetComponent<UILabel>();
        textLabel[1] = transform.FindChild("Label_Mono_2").GetComponent<UILabel>();

        viewText = new string[2];
        viewText[0] = LocalizationDB.Dynamic("실험체 데이터 갱신 중...");
        viewText[1] = LocalizationDB.Dynamic("모니터링 시스템을 종료합니다.");

        button = transform.FindChild("Btn_Result").gameObject;
        BG = transform.FindChild("Spr_BG").GetComponent<TweenAlpha>();
    }

    protected override void OnInit()
    {
        SetOption(Options.DestroyOnClose | Options.RenderCam);
        BG.ResetToBeginning();

        // Earlier tweens are killed first so that a leftover bar slide cannot move the bars after
        // they are reset.
        blackUp.transform.DOKill(false);
        blackDown.transform.DOKill(false);
        blackUp.transform.localPosition = new Vector3(0f, START_UP_POSY, 0f);
        blackDown.transform.localPosition = new Vector3(0f, START_DOWN_POSY, 0f);
    }

    public void EffectStart()
    {
        StartCoroutine(StartEndEffect());
    }

    IEnumerator StartEndEffect()
    {
        GlobalData.ModeStatus = GameMode.PLAYEND;
        BG.PlayForward();
        yield return new WaitForSeconds(0.1f);
        blackUp.transform.DOLocalMoveY(END_UP_POSY, 0.25f);
        blackDown.transform.DOLocalMoveY(END_DOWN_POSY, 0.25f);
        yield return new WaitForSeconds(0.3f);
        // The bars finish their 0.25s slide within the 0.3s wait, so the text starts only after
        // the bars have settled.
        StartCoroutine(TextSubShow());
    }

    IEnumerator TextSubShow()
    {
        float WordTerm = 0.04f;
        yield return new WaitForSeconds(0.3f);
        SoundManager.Instance.PlaySoundFX(SoundFXType.INTRO_TEXT);
        // The bound is inclusive, so the last step shows the whole string; a 10-character line
        // takes 11 steps, about 0.44s.
        for(int nCount = 0; nCount <= viewText[0].Length; nCount++)
        {
            yield return new WaitForSeconds(WordTerm);
            textLabel[0].text = viewText[0].Substring(0, nCount);
        }
        yield return new WaitForSeconds(0.3f);
        for (int nCount = 0; nCount <= viewText[1].Length; nCount++)
        {
            yield return new WaitForSeconds(WordTerm);
            textLabel[1].text = viewText[1].Substring(0, nCount);
        }
        yield return new WaitForSeconds(WordTerm);
        textLabel[0].text = viewText[0];
        textLabel[1].text = viewText[1];
        yield return new WaitForSeconds(0.7f);
        button.SetActive(true);
    }

    public void OnClickEnd()
    {
        // Guards against a second click opening the result panel twice; the flag is never cleared
        // here.
        if (isClickedBtnEnd)
        {
            return;
        }
        isClickedBtnEnd = true;

        Debug.Log("OnClickEnd");
        Ingame_Socket.Instance.BattleStatus();
        // The result panel is opened and filled before this panel is closed.
        Singleton<IngamePanelManager>.inst.openPanel(Ingame_Panel<Observer_Result>.inst);
        Ingame_Panel<Observer_Result>.inst.OnResultBasic();
        Singleton<IngamePanelManager>.inst.closePanel(this);
    }
}

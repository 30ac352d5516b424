/*
 * Shows one event banner that slides in from the left, plays an effect and a caption, then slides
 * back out. Init caches the child sprites and label once. Each Show method then resets the banner,
 * chooses which sprites are visible and which frame animation runs, sets the caption and calls
 * Move. When the exit slide finishes, the shared Observer_EffectUI index goes back to 0, so the
 * next event fills the first banner slot again.
 */
using UnityEngine;
using DG.Tweening;

public class ObserverEventEffect: MonoBehaviour
{
    UISprite characterSprite;
    UISprite effectAdd;
    UISprite effectSiren;
    UISprite effectCircle;
    UISprite labelFrame;
    UILabel label;
    UISpriteAnimation effectAddAnim;

    public void Init()
    {
        characterSprite = GameUtil.Bind<UISprite>(transform, "SpriteMain");
        effectCircle = GameUtil.Bind<UISprite>(transform, "SpriteBack");
        effectAdd = GameUtil.Bind<UISprite>(transform, "SpriteAdd");
        effectSiren = GameUtil.Bind<UISprite>(transform, "SpriteAdd_Siren");
        labelFrame = GameUtil.Bind<UISprite>(transform, "LabelBack");
        label = GameUtil.Bind<UILabel>(transform, "LabelBack/Label");
        // The frame animation sits on the SpriteAdd object, so changing its namePrefix switches
        // which effect frames it plays.
        effectAddAnim = effectAdd.GetComponent<UISpriteAnimation>();
        Reset();
    }

    public void ShowDead(string skinSprite)
    {
        Reset();
        characterSprite.gameObject.SetActive(true);
        effectAdd.gameObject.SetActive(true);
        effectSiren.gameObject.SetActive(false);
        characterSprite.spriteName = skinSprite;
        label.text = LocalizationDB.Dynamic("누군가 살해되었다");

        effectAddAnim.namePrefix = "Fx_Event_Murder_Blood_";
        // The blood frames play once, while the noise frames below loop for as long as the banner
        // is shown.
        effectAddAnim.loop = false;
        effectAddAnim.Play();
        SoundManager.Instance.PlaySoundFX(SoundFXType.EFFECT_DEAD);
        Move();
    }

    public void ShowSiren()
    {
        Reset();
        characterSprite.gameObject.SetActive(false);
        effectAdd.gameObject.SetActive(false);
        effectSiren.gameObject.SetActive(true);
        label.text = LocalizationDB.Dynamic("금지구역 경보!");
        Move();
    }

    public void ShowNoise()
    {
        Reset();
        characterSprite.gameObject.SetActive(false);
        effectSiren.gameObject.SetActive(false);
        effectAdd.gameObject.SetActive(true);
        effectAddAnim.loop = true;
        effectAddAnim.namePrefix = "Fx_Event_Pic_Noisy_";
        effectAddAnim.Play();
        SoundManager.Instance.PlaySoundFX(SoundFXType.EFFECT_LOUD);
        label.text = LocalizationDB.Dynamic("소란스럽다");
        Move();
    }

    public void ShowScream()
    {
        Reset();
        characterSprite.gameObject.SetActive(false);
        effectSiren.gameObject.SetActive(false);
        effectAdd.gameObject.SetActive(true);
        effectAddAnim.loop = true;
        effectAddAnim.namePrefix = "Fx_Event_Pic_Noisy_";
        effectAddAnim.Play();
        SoundManager.Instance.PlaySoundFX(SoundFXType.EFFECT_LOUD);
        label.text = LocalizationDB.Dynamic("비명소리가 난다");
        Move();
    }

    void Reset()
    {
        // Snaps back to the hidden x of -250 but keeps the current y. Running tweens are killed
        // without being completed, so an earlier OnComplete chain, and its index reset, does not
        // fire when the slot is reused.
        transform.localPosition = new Vector3(-250f,transform.localPosition.y, 0f);
        transform.DOKill(false);
    }

    private void Move()
    {
        // Slides in to x 0 over 0.25s, waits 5s, then slides out to -250 over 0.25s, so about 5.5s
        // pass before ResetIndex runs.
        transform.DOLocalMoveX(0f, 0.25f, false)
            .OnComplete(delegate
            {
                transform.DOLocalMoveX(-250f, 0.25f, false).SetDelay(5f)
                .OnComplete(delegate
                {
                    MonoBehaviourInstance<Observer_EffectUI>.Instance.ResetIndex();
                });
            });
    }
}

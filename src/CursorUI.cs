/*
 * Moves a cursor sprite to given positions and can show a caption and a pulsing effect beside it.
 * Once armed with ClickReady, it turns a touch on its own collider into a synthetic press and
 * release at the cursor's screen point. Update runs its own 2D hit test each frame only while
 * armed. Click disarms, clears the caption and effect, and resets the sprite, so ClickEnd turns
 * true once the click has fired.
 */
using UnityEngine;
using DG.Tweening;

public class CursorUI : MonoBehaviour
{
	private UIPanel uiPanel;
	private Transform position;
	private UISprite cursor;
	private UISpriteAnimation ani;
	private UISprite caption;
	private UISprite effect;
    private TweenScale effectScale;
	private UILabel captionLabel;
    private UICamera uiCamera;
    private BoxCollider2D boxCollider;

    /// <summary>
    /// Armed flag: set by ClickReady and cleared only in Click, which, like Update, does nothing
    /// while it is false.
    /// </summary>
    private bool clickReady;

	private void Awake()
	{
		uiPanel = GetComponent<UIPanel>();
		position = GameUtil.Bind<Transform>(transform, "Position");
		cursor = GameUtil.Bind<UISprite>(transform, "Position/Spr_Cursor");
		ani = cursor.GetComponent<UISpriteAnimation>();
		caption = GameUtil.Bind<UISprite>(transform, "Position/Spr_Caption");
		effect = GameUtil.Bind<UISprite>(transform, "Position/Spr_Effect");
		captionLabel = GameUtil.Bind<UILabel>(caption.transform, "Label_Caption");
        boxCollider = position.GetComponent<BoxCollider2D>();
        effectScale = effect.GetComponent<TweenScale>();
        uiCamera = Camera.main.GetComponent<UICamera>();
	}

	public void SetAlpha (float alpha)
	{
        EffectControl.Play_Alpha(uiPanel.gameObject, 0.3f, alpha);
	}
	
	public void Move (float x, float y, float ms = 1.0f)
	{
		ani.Pause();
		// DOTween takes the duration in seconds, so the default of 1.0 moves the cursor over one
		// second.
		position.DOLocalMove(new Vector3(x, y, 0), ms);
	}

    public void ClickReady ()
    {
        clickReady = true;
    }

    public bool ClickEnd ()
    {
        return !clickReady;
    }

    public void Update()
    {
        if (!clickReady) return;

        if (Input.touchCount <= 0) return;
        
        var mousePosInUI = Input.GetTouch(0).position;

        // Only layers that the camera both renders and accepts as event receivers count. The ray
        // reaches rangeDistance, or the full clip depth when rangeDistance is not positive.
        int     mask = uiCamera.cachedCamera.cullingMask & (int)uiCamera.eventReceiverMask;
        float   dist = uiCamera.rangeDistance > 0f ? uiCamera.rangeDistance : uiCamera.cachedCamera.farClipPlane - uiCamera.cachedCamera.nearClipPlane;
        var     mousePosInScene = uiCamera.cachedCamera.ScreenPointToRay(mousePosInUI).GetPoint(dist);
        var     collider2Ds = Physics2D.OverlapPointAll(mousePosInScene, mask);
        var     topDepth = int.MinValue;
        Collider2D   target = null;

        // Skips invisible widgets and colliders whose nearest UIRect has faded below 0.001 alpha,
        // then keeps the highest raycast depth. Ties go to the later collider because of <=;
        // depths 3, 5, 5 pick the third.
        for (int i = 0; i < collider2Ds.Length; ++i)
        {
            GameObject  go = collider2Ds[i].gameObject;

            UIWidget    widget = go.GetComponent<UIWidget>();

            if (widget != null)
            {
                if (!widget.isVisible) continue;
            }
            else
            {
                UIRect  rect = NGUITools.FindInParents<UIRect>(go);

                if (rect != null && rect.finalAlpha < 0.001f) continue;
            }
            if(target == null)
            {
                target = collider2Ds[i];
                topDepth = NGUITools.CalculateRaycastDepth(go);
            }
            else
            {
                int     rs = NGUITools.CalculateRaycastDepth(go);
                target = topDepth <= rs ? collider2Ds[i] : target;
                topDepth = Mathf.Max(topDepth, rs);
            }
        }

        // The touch counts only if the cursor's own collider is topmost; a touch on a widget drawn
        // above it is ignored.
        if (target == boxCollider)
        {
            Click();
        }
	}

	public void Click()
	{
        if (!clickReady) return;
        
        // The click lands at the cursor sprite's screen position, not at the touch point.
        Vector2 v = Camera.main.WorldToScreenPoint(cursor.transform.position);

        ArchLogger.Debug("[CursorUI]FakeInput : {0}", v);
        uiCamera.FakeInput(v, true, false, true);
        uiCamera.FakeInput(v, false, true, false);

        SetCaption(string.Empty);
        StopEffect();

        clickReady      = false;
        cursor.spriteName = "Ingame_Tutorial_Cursor_01";
	}

	public void SetCaption(string text)
	{
		if(string.IsNullOrEmpty(text))
		{
			captionLabel.text = string.Empty;
			caption.alpha = 0;
		}
		else
		{
			captionLabel.text = text;
			caption.alpha = 1;
		}
	}
	  
	public void PlayEffect()
	{
		ani.Play();
		effect.alpha = 1;
        effectScale.ResetToBeginning();
		effectScale.PlayForward();
	}
	
	public void StopEffect()
	{
		ani.Pause();
		effect.alpha = 0;
	}
}

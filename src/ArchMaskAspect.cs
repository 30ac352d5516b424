/*
 * Shows or hides two NGUI textures as top and bottom bars, depending on how the screen aspect
 * ratio compares with the UIRoot's design ratio. Arrange runs at Start and again from Update
 * whenever the screen size or arrangeFactor changes.
 */
using UnityEngine;
using URUI = UnityEngine.UI;

public class ArchMaskAspect : MonoBehaviour
{
    /// <summary>
    /// Threshold on the ratio difference. With a 16:9 design ratio (about 1.78) and a factor of
    /// 0.1, the bars show for any screen ratio up to about 1.88.
    /// </summary>
    public float arrangeFactor = 0.1f;
    public UITexture top;
    public UITexture bottom;

    /// <summary>
    /// Screen size at the last full Arrange. If no NGUI root is found, Arrange returns before
    /// setting it, so Update retries every frame.
    /// </summary>
    Vector2 originScreenSize = Vector2.zero;
    float preArrangeFactor;

    void Start() {
        Arrange();
    }

    void Arrange() {
        var nguiRoot = NGUITools.GetRoot(gameObject);
        if (nguiRoot == null) {
            ArchLogger.Error("[ArchMaskAspect] Failed to find NGUI Root GameObject");
            return;
        }

        originScreenSize = new Vector2(Screen.width, Screen.height);

        var root = nguiRoot.GetComponent<UIRoot>();

        // 현재 스크린 비율과 UIRoot에 세팅된 비율 간격에 따라서 top & bottom mask를 표시
        var ratio = (float)Screen.width / (float)Screen.height;
        var manualRatio = (float)root.manualWidth / root.manualHeight;

        if (ratio - manualRatio <= arrangeFactor) {
            top.gameObject.SetActive(true);
            bottom.gameObject.SetActive(true);
        }
        else {
            top.gameObject.SetActive(false);
            bottom.gameObject.SetActive(false);
            return;
        }

        // level design screen 길이 & active area 길이
        // 이 둘 간격을 반으로 나누어서 top & bottom에서 적용
        var screenGap = Mathf.Abs(Mathf.RoundToInt((root.activeHeight - root.manualHeight) / 2f));
        top.SetScreenRect(0, screenGap - 128, root.manualWidth, 128);
        bottom.SetScreenRect(0, root.manualHeight + screenGap, root.manualWidth, 128);
    }

    void Update()
    {
        // screen에 따라 뒤집어지는 상황 체크
        if (originScreenSize.x != Screen.width ||
            originScreenSize.y != Screen.height ||
            arrangeFactor != preArrangeFactor) {
            preArrangeFactor = arrangeFactor;
            Arrange();
        }
    }
}

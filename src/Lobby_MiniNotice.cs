/*
 * Rotates a strip of small promotion images in the lobby, one at a time, with a row of indicator
 * icons below it. StartRotateMiniNotice sizes the per-notice arrays from
 * LobbyResult.promotionNoticeList and creates one texture object and one icon per notice. It then
 * starts a repeating timer. Each tick or arrow click moves selectedMiniNoticeIndex with wraparound
 * and calls LoadRatateMiniNotice. That method downloads the image on first view, then fades the
 * selected texture and icon in and the rest out. A busy flag set during a download stops any
 * further index change until the download finishes.
 */
using System.Collections;
using System.Collections.Generic;
using BlackSurvival.Model;
using UnityEngine;

public class Lobby_MiniNotice : MonoBehaviour
{
    private const float INTERVAL_NOTICE_ROTATE = 5f;
    private const float ICON_DISTANCE = 22f;
    private const float FADE_SPEED = 0.4f;
    
    /// <summary>
    /// Placeholder count that StartRotateMiniNotice replaces with the promotion list size before
    /// any array is built.
    /// </summary>
    private int MAX_NOTICE_COUNT = 3;

    private UITexture[] txtNoticeWebImg;

    /// <summary>
    /// IsNeedNoticeImgLoadAndSetImgURL sets this just before the download coroutine reads it, so
    /// the two must run in that order.
    /// </summary>
    private string selectedLoadMiniNoticeURL = string.Empty;
    /// <summary>
    /// LoadObejct sets this to -1, so the first increment selects notice 0.
    /// </summary>
    private int selectedMiniNoticeIndex;

	// 공지 이미지 Load 중에는 미니 공지 넘어가는거 방지하는 bool값
    private bool isDoingRotateMiniNotice;

    private string[] miniNoticeImg_URL;
    private GameObject[] goMiniNotice;
    private GameObject[] selectedIcon;

    private GameObject miniNoticeForm;
    private GameObject iconActiveForm;

    public Transform transNoticeParent;
    public Transform transActiveIconParent;

    private void Awake()
    {
		
    }

	// 일정 시간 마다 Notice 이미지를 변경시킨다.
    public void StartRotateMiniNotice()
    {
        // Stops a second call from creating duplicate notice objects and a second timer.
        if (IsInvoking("AutoSetNextMiniNoticeNumbAndChange"))
        {
            ArchLogger.Warning("[Lobby_MiniNotice.StartRotateMiniNotice] already isPlaying");
            return;
        }

        if (LobbyResult.promotionNoticeList == null)
        {
            ArchLogger.Error("[Lobby_MiniNotice.StartRotateMiniNotice] promotionNoticeList is null");
            return;
        }
        MAX_NOTICE_COUNT = LobbyResult.promotionNoticeList.Count;

        goMiniNotice = new GameObject[MAX_NOTICE_COUNT];
        selectedIcon = new GameObject[MAX_NOTICE_COUNT];
        miniNoticeImg_URL = new string[MAX_NOTICE_COUNT];
        txtNoticeWebImg = new UITexture[MAX_NOTICE_COUNT];
        
        miniNoticeForm = Resources.Load("PoolPrefab/LobbyUI/texture_MiniNotice") as GameObject;
        iconActiveForm = Resources.Load("PoolPrefab/LobbyUI/iconActive_MiniNotice") as GameObject;

        LoadObejct();
        // A zero initial delay shows the first notice at once; later ticks come every 5 seconds.
        InvokeRepeating("AutoSetNextMiniNoticeNumbAndChange", 0f, INTERVAL_NOTICE_ROTATE);
    }

    private void LoadObejct()
    {
        float posX = 0f;
        float posY = 0f;

        // Centres the icon row on its parent. With 3 notices, posX is -(2 × 0.5 × 22) = -22, so
        // the icons land at -22, 0 and 22.
        posX = -((MAX_NOTICE_COUNT-1) * 0.5f * ICON_DISTANCE);

        for (int i = 0; i < MAX_NOTICE_COUNT; i++)
        {

            // Each index gets its URL here, once, from the CDN base, the current language and the
            // notice's small image name.
            miniNoticeImg_URL[i] = ApiConstants.url_CDN + string.Format("/Promotion/{0}/Small/{1}", LocalizationDB.language, LobbyResult.promotionNoticeList[i].smallSizeImage);

            goMiniNotice[i] = (GameObject)Instantiate(miniNoticeForm);
            goMiniNotice[i].transform.parent = transNoticeParent;
            goMiniNotice[i].transform.localPosition = Vector3.zero;
            goMiniNotice[i].transform.localScale = Vector3.one;
            goMiniNotice[i].name = string.Format("Notice_{0}", i);

            selectedIcon[i] = (GameObject)Instantiate(iconActiveForm);
            selectedIcon[i].transform.parent = transActiveIconParent;
            selectedIcon[i].transform.localScale = Vector3.one;
            selectedIcon[i].transform.localPosition = new Vector3((posX + i * ICON_DISTANCE), posY, 0f);
            selectedIcon[i].name = string.Format("Selected_Icon_{0}", i);

            // Makes sure every notice object has a UITexture, even if the prefab lacks one.
            if (!goMiniNotice[i].GetComponent<UITexture>())
            {
                goMiniNotice[i].AddComponent<UITexture>();
            }
            txtNoticeWebImg[i] = goMiniNotice[i].GetComponent<UITexture>();
        }

		selectedMiniNoticeIndex = -1;
    }

	// 미니 Notice 자동으로 다음 것으로 넘기기
    public void AutoSetNextMiniNoticeNumbAndChange()
    {
        if (isDoingRotateMiniNotice)
        {
            ArchLogger.Warning("[Lobby_MiniNotice.OnClickMiniNoticeArrow] isDoingRotateMiniNotice = true");
            return;
        }

        // Wraps forward. With 3 notices, index 2 becomes 3, fails the bound and resets to 0.
        selectedMiniNoticeIndex++;
        if (selectedMiniNoticeIndex > MAX_NOTICE_COUNT - 1)
        {
            selectedMiniNoticeIndex = 0;
        }
        LoadRatateMiniNotice();
    }

    public void OnClickMiniNoticeArrow(bool isArrowLeft)
    {
        // Stops the automatic timer so a pending tick cannot override a manual choice;
        // LoadRatateMiniNotice restarts it with a full interval.
        CancelInvoke("AutoSetNextMiniNoticeNumbAndChange");

        if (isDoingRotateMiniNotice)
        {
            ArchLogger.Warning("[Lobby_MiniNotice.OnClickMiniNoticeArrow] isDoingRotateMiniNotice = true");
            return;
        }

        if (isArrowLeft)
        {
            selectedMiniNoticeIndex--;
            // Wraps backward: index 0 becomes -1, then jumps to the last notice.
            if (selectedMiniNoticeIndex == -1)
            {
                selectedMiniNoticeIndex = MAX_NOTICE_COUNT - 1;
            }
        }
        else
        {
            selectedMiniNoticeIndex++;
            if (selectedMiniNoticeIndex > MAX_NOTICE_COUNT - 1)
            {
                selectedMiniNoticeIndex = 0;
            }
        }

        LoadRatateMiniNotice();
    }

	// Notice를 Load한다.
    public void LoadRatateMiniNotice()
    {
        // When a download is needed, the coroutine runs the fades once the image arrives;
        // otherwise they run at once.
        if (IsNeedNoticeImgLoadAndSetImgURL())
        {
            StartCoroutine(LoadMiniNoticeWebTexuture());
        }
        else
        {
            ActiveAndFadeMiniNoticeWebTexuture();
            ActiveAndFadeMiniNoticeIcon();
        }

        // Restarting with a 5-second initial delay gives the newly shown notice a full display
        // period.
        if (!IsInvoking("AutoSetNextMiniNoticeNumbAndChange"))
        {
            InvokeRepeating("AutoSetNextMiniNoticeNumbAndChange", INTERVAL_NOTICE_ROTATE, INTERVAL_NOTICE_ROTATE);
        }
    }

    IEnumerator LoadMiniNoticeWebTexuture()
    {
        if (txtNoticeWebImg == null || txtNoticeWebImg.Length <= selectedMiniNoticeIndex)
        {
			ArchLogger.Error("[MiniNotice.LoadMiniNoticeWebTexuture] index error");
            yield break;
        }
        // Captured before the yield, so the downloaded image goes to the slot that asked for it.
        UITexture targetTexture = txtNoticeWebImg[selectedMiniNoticeIndex];

        if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsExistSelectedPromotionNotice(selectedMiniNoticeIndex))
        {
            using (WWW wwwMiniNoticeImg = new WWW(selectedLoadMiniNoticeURL))
            {
                // Set while the request is pending, so timer ticks and arrow clicks return early
                // instead of moving the index.
                isDoingRotateMiniNotice = true;
                yield return wwwMiniNoticeImg;
                if (wwwMiniNoticeImg.error != null)
                {
                    // A failed download leaves mainTexture null, so the next visit to this notice
                    // tries again.
                    targetTexture.mainTexture = null;
                }
                else
                {
                    targetTexture.mainTexture = wwwMiniNoticeImg.texture;
                }
                // Starts transparent so the fade that follows brings it in from alpha 0.
                targetTexture.alpha = 0f;
            }
            isDoingRotateMiniNotice = false;

            ActiveAndFadeMiniNoticeWebTexuture();
            ActiveAndFadeMiniNoticeIcon();
        }
    }

    private bool IsNeedNoticeImgLoadAndSetImgURL()
    {
        if (!MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsExistSelectedPromotionNotice(selectedMiniNoticeIndex))
        {
            return false;
        }

        bool isNeedNoticeLoad = false;
        // Only an empty slot starts a download, so after a successful load each image is fetched
        // once.
        if (txtNoticeWebImg[selectedMiniNoticeIndex].mainTexture == null)
        {
            selectedLoadMiniNoticeURL = miniNoticeImg_URL[selectedMiniNoticeIndex];
            isNeedNoticeLoad = true;
        }
        return isNeedNoticeLoad;
    }

    private void ActiveAndFadeMiniNoticeIcon()
    {
        // Every icon gets a tween on each call: the selected one toward alpha 1, the others toward
        // 0, over FADE_SPEED seconds.
        for (int i = 0; i < MAX_NOTICE_COUNT; i++)
        {
            if (i == selectedMiniNoticeIndex)
            {
                TweenAlpha.Begin(selectedIcon[i].transform.FindChild("Icon").gameObject, FADE_SPEED, 1f);
            }
            else
            {
                TweenAlpha.Begin(selectedIcon[i].transform.FindChild("Icon").gameObject, FADE_SPEED, 0f);
            }
        }
    }

    private void ActiveAndFadeMiniNoticeWebTexuture()
    {
        for (int i = 0; i < MAX_NOTICE_COUNT; i++)
        {
            if (i == selectedMiniNoticeIndex)
            {
                TweenAlpha.Begin(txtNoticeWebImg[i].gameObject, FADE_SPEED, 1f);
            }
            else
            {
                TweenAlpha.Begin(txtNoticeWebImg[i].gameObject, FADE_SPEED, 0f);
            }
        }
    }

    /// <summary>
    /// Returns -1 until the first rotation has run.
    /// </summary>
    public int GetCurNoiceIndex()
    {
        return selectedMiniNoticeIndex;
    }
}

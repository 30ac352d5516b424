/*
 * Runs the waiting-time bonus while a player waits for a match. StartTimer resets the claim count
 * and polls CheckBonusTime once a second. Once 60 seconds have passed since the timer started, or
 * 40 seconds since the last claim, polling stops and the widget slides down showing a claim
 * button. Clicking it sends the current claim count to the server. On success the count goes up,
 * the reward is shown for 10 seconds, the user data is replaced and polling restarts from the
 * current time. StopTimer ends the cycle and slides the widget back up.
 */
using BlackSurvival.Model;
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;

public class Lobby_WaitingBonus : MonoBehaviour
{

    #region singleton
    /// <summary>
    /// Static Instance has a public setter, so some other code must assign it before WaitingMatch
    /// calls through it.
    /// </summary>
    private static Lobby_WaitingBonus instance;

    public static Lobby_WaitingBonus Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    

    #endregion

    #region const
    private const float             Reward_Show_Duration = 10;

    private const float             Fist_Bonus_Time = 60;
    private const float             Bonus_Interval = 40;
    private const float             Check_Interval = 1;

    private const float             Position_X_WaitRoom = 838.36f;
    private const float             Position_Y_WaitRoom = -17f;
    private const float             Position_X_Lobby = 928f;
    private const float             Position_Y_Lobby = 0f;

    #endregion

    #region field
    /// <summary>
    /// Rewritten on every tick as the time since lastRewardTime; the MinValue resets do not change
    /// what the next tick computes.
    /// </summary>
    TimeSpan                        currentIntervalTime;
    DateTime                        lastRewardTime;
    /// <summary>
    /// Number of bonuses claimed in this waiting session; the server request also receives it.
    /// </summary>
    int                             bonusCount;

    bool                            isRunningTimer = false;

    /// <summary>
    /// True while the widget is slid down, so UpdatePosition knows whether to move it to the other
    /// screen's spot.
    /// </summary>
    bool                            isMoveDown = false;
    #endregion

    #region inspector
    public UILabel                  rewardDesc;
    public UISprite                 rewardIcon;

    public Transform                trans;

    public GameObject               objButton;
    public GameObject               objReward;
    #endregion

    #region properties
    /// <summary>
    /// True until the first successful claim; Lobby_WaitingMatch uses it to pick its hint text.
    /// </summary>
    public bool IsFirstReward
    {
        get
        {
            if (bonusCount == 0)
                return true;
            else
                return false;
        }
    }
    #endregion

    #region public method

    public void StartTimer(DateTime? startTime)
    {
        gameObject.SetActive(true);
        ArchLogger.Debug("[Lobby_WaitingBonus] StartTimer");

        // A second call while running only logs, so the count and the clock are not reset in the
        // middle of a wait.
        if(isRunningTimer)
        {
            ArchLogger.Error("[Lobby_WaitingBonus] StartTimer : already running timer / isRunningTimer =  {0}", isRunningTimer);
            return;
        }

        isRunningTimer = true;
        bonusCount = 0;
        RepeatingTime();
    }
    #endregion

    #region private method
    private void RepeatingTime()
    {
        currentIntervalTime = TimeSpan.MinValue;
        lastRewardTime = DateTime.Now;
        // The first check runs immediately (delay 0), then once every Check_Interval seconds.
        InvokeRepeating("CheckBonusTime", 0, Check_Interval);
    }

    public void StopTimer()
    {
        ArchLogger.Debug("[Lobby_WaitingBonus] StopTimer");
        CancelInvoke("CheckBonusTime");
        // CloseButton is called before isRunningTimer is cleared, because it returns early once
        // the flag is false and the widget would not slide up.
        CloseButton();
        isRunningTimer = false;
        gameObject.SetActive(false);

	}

	/// <summary>
	/// call by invoke method
	/// </summary>
	public void CheckBonusTime()
	{
        currentIntervalTime = DateTime.Now - lastRewardTime;

        // Example: the timer starts at 0 s, and the tick at 60 s opens the button. After a claim
        // at 75 s, lastRewardTime is reset, so the next button opens at 115 s.
        if (bonusCount == 0)
        {
            if (currentIntervalTime.TotalSeconds >= Fist_Bonus_Time)
            {
                ArchLogger.Debug("[Lobby_WaitingBonus] this.currentIntervalTime = {0}", currentIntervalTime.TotalSeconds);
                currentIntervalTime = TimeSpan.MinValue;
                OpenButton();
            }
        }
        else if (bonusCount >= 1)
        {
            if (currentIntervalTime.TotalSeconds >= Bonus_Interval)
            {
                ArchLogger.Debug("[Lobby_WaitingBonus] this.currentIntervalTime = {0}", currentIntervalTime.TotalSeconds);
                currentIntervalTime = TimeSpan.MinValue;
                OpenButton();
            }
        }
        else
        {
            ArchLogger.Error("[Lobby_WaitingBonus] bonus count is unusual = {0}", bonusCount);
        }

    }

    private void OpenButton()
    {
        // Polling pauses while the button is offered and resumes only after a successful claim,
        // through RepeatingTime.
        CancelInvoke("CheckBonusTime");
        ArchLogger.Debug("[Lobby_WaitingBonus] : OpenButton  / count = {0}", bonusCount);

        objButton.SetActive(true);
        objReward.SetActive(false);
        // Slides the widget down to the spot for whichever screen is active, either the waiting
        // room or the lobby.
        MovePosition(true, Lobby_WaitRoom.Instance.gameObject.activeSelf, false);
	}

    private void ShowReward(GoodsType goodsType, int amount)
    {
        ArchLogger.Debug("[Lobby_WaitingBonus] : ShowReward  / count = {0}", bonusCount);
        rewardIcon.spriteName = goodsType.GetSpriteName();
        // Fills the localized format with "name amount", for example a goods name followed by 50.
        rewardDesc.text = string.Format(LocalizationDB.Dynamic("개 획득"), string.Format("{0} {1}", goodsType.GetName(), amount));

        objButton.SetActive(false);
        objReward.SetActive(true);

        // StartCoroutine cannot start on an inactive object. When it is skipped, the reward stays
        // shown until StopTimer closes it.
        if(isActiveAndEnabled == true)
            StartCoroutine("waitingClose");
    }

    public void UpdatePosition(bool isWaitRoom)
    {
        if (isMoveDown == false)
            return;
        
        // Keeps the current X and moves to the other screen's position over 0.5 s, with no
        // overshoot.
        MovePosition(true, isWaitRoom, true);
    }

    private void MovePosition(bool isMoveDown, bool isWaitRoom, bool isKeepPositionX)
    {
        ArchLogger.Debug("[Lobby_WaitingBonus] : MovePosision  / isMoveDown = {0} / isKeepPositionX = {1}", isMoveDown, isKeepPositionX);

        // The parameter shadows the field; this line stores it for UpdatePosition.
        this.isMoveDown = isMoveDown;

        float positionX = 0;
        float positionY = 0;
        if (isWaitRoom)
        {
            positionX = Position_X_WaitRoom;
            positionY = Position_Y_WaitRoom;
        }
        else
        {
            positionX = Position_X_Lobby;
            positionY = Position_Y_Lobby;
        }

        if (isMoveDown == true)
        {
            if (isKeepPositionX == true)
            {

                trans.DOLocalMove(new Vector2(positionX, positionY), 0.5f, true);
            }
            else
            {
                // When sliding in fresh, the widget first snaps to the target X, so the OutBack
                // tween moves it only vertically and overshoots slightly.
                trans.localPosition = new Vector2(positionX, trans.localPosition.y);
                trans.DOLocalMove(new Vector2(positionX, positionY), 0.3f, true).SetEase(Ease.OutBack, 3);
            }
        }
        else
        {
            if(isWaitRoom == true)
                trans.DOLocalMove(new Vector2(trans.localPosition.x, 70), 0.3f, true).SetEase(Ease.InBack, 3);
            else
                trans.DOLocalMove(new Vector2(trans.localPosition.x, 70), 0.3f, true).SetEase(Ease.InBack, 3);
        }
    }

    IEnumerator waitingClose()
    {
        yield return new WaitForSeconds(Reward_Show_Duration);
        CloseButton();
    }

    private void CloseButton()
    {
        if (isRunningTimer == false)
        {
            ArchLogger.Error("[Lobby_WaitingBonus] CloseButton : not working timer / isRunningTimer =  {0}", isRunningTimer);
            return;
        }
        
        ArchLogger.Debug("[Lobby_WaitingBonus] : CloseButton  / count = {0}", bonusCount);
        MovePosition(false, Lobby_WaitRoom.Instance.gameObject.activeSelf, false);

	}
    #endregion

    #region event
    public void OnClickBonusButton()
    {
        MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();

        // bonusCount is sent before it is incremented, so the first claim goes out with 0.
        var request = UserApi.rankWaitingRoom(LobbyResult.user.userNum, bonusCount);

        RequestDelegate.request(request, (RequestDelegateError err, UserApi.RankBonusResult res) =>
        {
            MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();

			// On failure the count stays the same and polling stays paused, so the button remains
			// available for another try.
			if (err != null)
			{
				ArchLogger.Error(err.message);
				return;
			}

            bonusCount++;
            ShowReward(res.goodsType, res.mount);
            RepeatingTime();
            // The response's user object replaces the shared lobby user, and the currency refresh
            // then reads from it.
            LobbyResult.user = res.user;

            MonoBehaviourInstance<Lobby_UIData_Refresher>.inst.RefreshUIDataInMainCurrency();
        });
    }
    #endregion


}

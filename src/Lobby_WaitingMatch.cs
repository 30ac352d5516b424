/*
 * Shows the matchmaking wait panel and coordinates the screens around it. OnStartWaiting shows the
 * panel and tells OnButtonDisable subscribers to disable their buttons. StartTimer, called
 * separately, ticks SetWaitTime once a second to show the elapsed time and a hint. The match ends
 * in one of two ways. OnSuccessMatching stops both timers and hands over to the waiting room in
 * countdown. CancelMatch stops the bonus, restores the lobby music, hides the panel and leaves the
 * socket room. isWaiting guards each of these so they run only in the matching state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BlackSurvival.Model;
using UnityEngine;

public class Lobby_WaitingMatch : MonoBehaviour
{
	#region singleton

	private static Lobby_WaitingMatch instance;

	public static Lobby_WaitingMatch Instance
    {
        get { return instance; }
        set { instance = value; }
    }

	#endregion

	#region const and delegate
	private const float CHECK_TIME_UNIT = 1.0f;

    /// <summary>
    /// Subscribers receive whether buttons should be disabled and, on cancel, whether the cancel
    /// came from the waiting room.
    /// </summary>
    public delegate void WaitingMatchHandler(bool isButtonDisable, bool isCancel);

    public event WaitingMatchHandler OnButtonDisable;
	#endregion

	#region field
	private bool isWaiting;
	#endregion

	#region Inspector
	public UILabel desc;
	public UILabel timeDesc;
    private DateTime? waitStartTime;
    private TimeSpan waitingTime;
    public GameObject ui;
    /// <summary>
    /// Declared but not read in this class.
    /// </summary>
    Queue MessageQue;
    private PlayMode playMode;
	#endregion

	#region public method

	public bool IsWaiting()
	{
		return isWaiting;
	}

	public void StartTimer(DateTime? startTime, PlayMode playMode)
	{
		ArchLogger.Debug("[Lobby_WaitingMatch] StartTimer");
		this.waitStartTime = startTime;
        this.playMode = playMode;
		// Ticks start immediately; OnDisableObjects and OnSuccessMatching cancel them.
		InvokeRepeating("SetWaitTime", 0, CHECK_TIME_UNIT);
	}

	public void SetWaitTime()
	{
        // waitStartTime must have been set by StartTimer with a non-null value; a null start time
        // makes .Value throw.
        waitingTime = DateTime.Now - waitStartTime.Value;
		// Uses the Minutes and Seconds components, so a wait of 1 h 5 min 3 s reads "05 : 03".
		timeDesc.text = string.Format("{0} : {1}", waitingTime.Minutes.ToString("D2"), waitingTime.Seconds.ToString("D2"));
		SetDesc();
	}

	public void SetDesc()
	{
        // In bonus modes, the text after the first claim promises the next bonus. Before it, a
        // one-minute hint appears once more than 30 s have passed, and the plain searching text
        // shows until then.
        if (playMode.IsExsitWaitingBonus())
        {
            if (Lobby_WaitingBonus.Instance.IsFirstReward == false)
                desc.text = LocalizationDB.Dynamic("다음 40초 내 대전을 찾지 못하면 한번 더 보너스!");
            else if (waitingTime.TotalSeconds > 30)
                desc.text = LocalizationDB.Dynamic("1분 내 대전을 찾지 못하면 대기시간 보너스를 드려요!");
            else
                desc.text = LocalizationDB.StringFormat("{0}을 찾고 있습니다.", PlayModeExtension.GetName(playMode));
        }
        else
        {
            desc.text = LocalizationDB.StringFormat("{0}을 찾고 있습니다.", PlayModeExtension.GetName(playMode));
        }
	}

	public void OnStartWaiting()
	{
		if (isWaiting == true)
		{
			ArchLogger.Error("[Lobby_WaitingMatch] OnStartWaiting : isWaiting = true");
			return;
		}

        // Does not start the clock; StartTimer must be called for the elapsed time to tick.
        MonoBehaviourInstance<Lobby_UIData_Refresher>.inst.RefreshUIDataInMainCurrency();

        SoundManager.Instance.PlaySoundBGM(SoundBGMType.Rank);

		this.gameObject.SetActive(true);
        ui.SetActive(true);

		isWaiting = true;
		ArchLogger.Debug("[Lobby_WaitingMatch] OnStartWaiting");

		if (OnButtonDisable != null)
			OnButtonDisable(true, false);
	}

	public void OnSuccessMatching()
	{
		if (isWaiting == false)
		{
			ArchLogger.Error("[Lobby_WaitingMatch] OnSuccessMatching : isWaiting = false");
			return;
		}

		Lobby_WaitingBonus.Instance.StopTimer();
		CancelInvoke("SetWaitTime");
		this.gameObject.SetActive(false);
        ui.SetActive(false);

		MonoBehaviourInstance<LayerControl>.inst.CloseAllPanel();

        // If the waiting room is still fading, the tween is stopped and the alpha forced to 1, so
        // the room does not stay partly transparent when it is shown.
        if (Lobby_WaitRoom.Instance.GetComponent<TweenAlpha>().enabled == true)
        {
            ArchLogger.Error("[Lobby_WaitingMatch] waitingRoom panel is fading  / alpha {0}", Lobby_WaitRoom.Instance.GetComponent<TweenAlpha>().value);
            Lobby_WaitRoom.Instance.GetComponent<TweenAlpha>().enabled = false;
            Lobby_WaitRoom.Instance.GetComponent<UIPanel>().alpha = 1;
        }

        Lobby_WaitRoom.Instance.gameObject.SetActive(true);
		// Switches the waiting room into its countdown state once it is active.
		Lobby_WaitRoom.Instance.Wait_Room_Status = WaitRoomStatus.COUNT_DOWN;

		// Cleared last, so a repeated success call during this handoff is not rejected early.
		isWaiting = false;

		ArchLogger.Debug("[Lobby_WaitingMatch] OnSuccessMatching");
	}

	public void OnDisableObjects(bool isWaitingRoom)
	{
		if (isWaiting == false)
		{
			ArchLogger.Error("[Lobby_WaitingMatch] CancelMatching : isWaiting = false");
			return;
		}

		CancelInvoke("SetWaitTime");
		isWaiting = false;

		ArchLogger.Debug("[Lobby_WaitingMatch] CancelMatching");

		if (OnButtonDisable != null)
			OnButtonDisable(false, isWaitingRoom);

        // Fades out when a FadeControl is attached; otherwise the panel is hidden at once.
        if(GetComponent<FadeControl>())
            GetComponent<FadeControl>().FadeOut();
        else
            this.gameObject.SetActive(false);
	}

	public void CancelMatch(bool isWaitingRoom)
	{
		Lobby_WaitingBonus.Instance.StopTimer();
        SoundManager.Instance.PlaySoundBGM(SoundBGMType.Lobby);
		// Clears isWaiting and hides the panel before the room is left, so the UI resets even when
		// the socket is missing.
		OnDisableObjects(isWaitingRoom);

        if (Ingame_Socket.Instance != null)
        {
            // The loading overlay is turned on here; this class never turns it off.
            MonoBehaviourInstance<Lobby_Request_Manager>.Instance.LoadingOn();
            Ingame_Socket.Instance.LeftRoom(isWaitingRoom);
        }
        else
        {
            ArchLogger.Error("[Lobby_WaitingMatch]Ingame_Socket.Instance is NULL");
        }

	}

	public void ShowBlockingPopUp()
	{
        PopUpControl.inst.Warning(LocalizationDB.StringFormat("{0}을 찾는 중엔\\n이용할 수 없습니다.", PlayModeExtension.GetName(playMode)));
	}
	#endregion
	#region event

	public void OnClickWaitingMatch(GameObject go)
	{
        // Acts on the name suffix from StringUtil.GetLastIndexString; only "Close" is handled.
        switch (StringUtil.GetLastIndexString(go.name))
        {
            case "Close":
            {
                // The confirm dialog opens only if no popup is already open; confirming cancels
                // the match as a non-waiting-room cancel.
                if(!PopUpControl.inst.IsOpen())
	            {
		            PopUpControl.inst.TwoButtonAlert(LocalizationDB.Dynamic("나가기")
                        , LocalizationDB.StringFormat("{0} 대기열에서\\n나갈까요?", PlayModeExtension.GetName(playMode)), () => { CancelMatch(false);}, null);
	            }
                break;
            }

        }
    }
	#endregion

}

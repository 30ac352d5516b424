/*
 * Drives the lobby wait room panel for two kinds of match: queue matches, which show the local
 * player's character, league, RP and an elapsed-time clock, and room-key rooms, which show up to
 * ten player slots, an owner mark, an observer slot and owner buttons for start, invite and adding
 * an AI. InitConnectObject must run first, because every other method uses the UI references it
 * looks up. The Wait_Room_Status setter is the state machine: WAIT records the start time,
 * COUNT_DOWN settles ready items and starts the countdown, and START logs the wait, hides the
 * panel and loads the game scene. Join and leave events change joinUserList, and
 * CheckJoinUserListAndUIUpdate redraws the slots from that list in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using BlackSurvival.Model;

using UnityEngine;

using DG.Tweening;

public class Lobby_WaitRoom : Lobby_Panel_Parent
{
    #region AboutArch
    /// <summary>
    /// Interval in seconds for the repeating SetWaitTime call in queue matches; it is both the
    /// first delay and the repeat period.
    /// </summary>
    private const float                CHECK_TIME_UNIT = 1.0f;

    /// <summary>
    /// Backing field for the static Instance accessor; it is only assigned through that setter.
    /// </summary>
    static Lobby_WaitRoom               instance;
    public static Lobby_WaitRoom        Instance { get { return instance; } set { instance = value; } }
    #endregion

    /// <summary>
    /// Number of join-user slots; it sizes arrJoinUser, bounds every slot loop and is the limit
    /// IsFull checks.
    /// </summary>
    private byte                        MAX_JOIN_USER_COUNT = 10;

    #region About Connect Component
    /// <summary>
    /// Slot objects found by name in InitConnectObject; index i matches joinUserList[i] everywhere
    /// the slots are drawn.
    /// </summary>
    private GameObject[]                arrJoinUser;
    private Transform                   transJoinUserGroup_Parent;
    /// <summary>
    /// Room members in slot order; CheckOwnerBtn treats entry 0 as the room owner.
    /// </summary>
    public List<Character>              joinUserList;
    /// <summary>
    /// Holds the JoinUser wrapper built by the most recent SetJoinUserInfoAndActiveOn call.
    /// </summary>
    public JoinUser                     tempJoinUserStruct;

    private UILabel                     lbWaitRoomStatusDesc;
    private WaitRoomStatus              eWaitRoomStatus;
    private GameObject                  objCloseBtn;
    private GameObject                  objWaitRoomTip;
    private GameObject                  objHiddenMode;
    private GameObject                  objHiddenMode_Owner_Btn;

    private UISprite                    sprHiddenMode_Start;
    private UISprite                    sprHiddenMode_Invite;
    private UISprite                    sprInviteAI;

    private GameObject                  hiddenMode_Title;
    private UILabel                     lbHiddenMode_Title;

    private UILabel                     lbHiddenMode_Option_Code;

    private UILabel                     lbChatting_Message;

    private GameObject                  objObserver;
    private UILabel                     lbObserverNickName;

    private GameObject                  objRankMode;
    private UITexture                   txtEnterChar;

    private UISprite                    sprRankLeagueMark;
    private UISprite                    sprRankLeagueLv;
    private GameObject                  buttonLobbyWaiting;
    
    private UILabel                     lbRankRP;
    private UILabel                     lbRankNickName;
    private UILabel                     lbRankWaitTime;
    private UISprite                    potentialIcon;

    public int range_Min_TEST;
    public int range_Max_TEST;
    #endregion

    /// <summary>
    /// Set by SetObserver; in owner-observer rooms it blocks owner-mark handling and, together with
    /// isObserverPlayer, makes START load the observer scene.
    /// </summary>
    private bool                    isObserverMode;
    /// <summary>
    /// True only when ShowObserver was given the local user.
    /// </summary>
    private bool                    isObserverPlayer;
    private bool                    isChatRestricted;
    private LeagueData              leagueData;
    /// <summary>
    /// Reset on enable and set by CheckOwnerBtn when the local user is entry 0; IsAvailableBan
    /// needs it in modes that check ownership.
    /// </summary>
    private bool                    isOwner;

    /// <summary>
    /// Nullable so START can tell whether a start time was recorded and can clear it once it has
    /// been logged.
    /// </summary>
    private System.DateTime?        WaitStartTime;
    private System.DateTime?        WaitEndTime;
    private System.TimeSpan         WaitingTime;

    #region CountDownTIME_VARIABLES
    /// <summary>
    /// Seconds left in the countdown; CountDownStart sets it and each CountDown step lowers it by
    /// one.
    /// </summary>
    public  int                     curCountDownSecond = 10;
    #endregion

    /// <summary>
    /// Set through ChangeStartBtn_Status; while true, start, ban and AI invite are refused.
    /// </summary>
    public bool                     isClickedStart;

    public float                    appearTime      = 1.0f;
    /// <summary>
    /// Target X of the character tween; AppearCharacter and DisappearCharacterRank overwrite it, so
    /// the inspector value is replaced at runtime.
    /// </summary>
    public float                    movePosX_Appear = -297.0f;


    /// <summary>
    /// Countdown length in seconds: 10 for queue matches and 3 otherwise, before any reduction
    /// passed to CountDownStart.
    /// </summary>
    private byte COUNT_DOWN_MAX_COUNT
    {
        get
        {
            if (GlobalData.playMode.IsQueueMatch())
                return 10;
            else
                return 3;
        }
    }

    #region InitObject
    /// <summary>
    /// Caches every child widget by hierarchy path. A FindChild that returns null makes the chained
    /// .gameObject or GetComponent call throw, so the prefab paths must match these strings
    /// exactly.
    /// </summary>
    public void InitConnectObject()
    {
        arrJoinUser              = new GameObject[MAX_JOIN_USER_COUNT];
        this.joinUserList        = new List<Character>();
        this.tempJoinUserStruct  = new JoinUser();


        // Slots are children of this group, and later code moves and shows or hides the whole
        // group.
        transJoinUserGroup_Parent = base.gameObject.transform.FindChild("Obj_WaitRoom_JoinUser_List");

        // Slot names are 1-based, so index 0 looks up "Obj_WaitRoom_JoinUser_1" and index 9 looks
        // up "Obj_WaitRoom_JoinUser_10".
        for (byte i = 0; i < arrJoinUser.Length; i++)
        {
            arrJoinUser[i] = transJoinUserGroup_Parent.FindChild(string.Format("Obj_WaitRoom_JoinUser_{0}", (i + 1).ToString())).gameObject;
        }

        objCloseBtn                                     = base.transform.FindChild("Btn_WaitRoom_Close").gameObject;
        lbWaitRoomStatusDesc                            = base.transform.FindChild("Label_WaitRoom_Status_Desc").GetComponent<UILabel>();
        objWaitRoomTip                                  = base.transform.FindChild("Obj_WaitRoom_Tip").gameObject;

        objHiddenMode                                   = base.transform.FindChild("Obj_WaitRoom_Hidden").gameObject;
        objHiddenMode_Owner_Btn                         = base.transform.FindChild("Obj_WaitRoom_Hidden/Obj_WatiRoom_Hidden_Owner").gameObject;

        hiddenMode_Title                                = base.transform.FindChild("Obj_WaitRoom_Hidden/Obj_Hidden_Room_Title").gameObject;
        lbHiddenMode_Option_Code            = base.transform.FindChild("Obj_WaitRoom_Hidden/Obj_Hidden_Room_Title/Label_WaitRoom_Hidden_Option").GetComponent<UILabel>();
        lbHiddenMode_Title                      = base.transform.FindChild("Obj_WaitRoom_Hidden/Obj_Hidden_Room_Title/Label_WaitRoom_Hidden_Title").GetComponent<UILabel>();
        sprHiddenMode_Start                     = base.transform.FindChild("Obj_WaitRoom_Hidden/Obj_WatiRoom_Hidden_Owner/Obj_WaitRoom_Hidden_Owner_Start/Btn_WaitRoom_Hidden_Owner_Start").GetComponent<UISprite>();
        sprHiddenMode_Invite                    = base.transform.FindChild("Obj_WaitRoom_Hidden/Obj_WatiRoom_Hidden_Owner/Obj_WaitRoom_Hidden_Owner_Invite/Btn_WaitRoom_Hidden_Owner_Invite").GetComponent<UISprite>();
        sprInviteAI                             = base.transform.FindChild("Obj_WaitRoom_Hidden/Obj_WatiRoom_Hidden_Owner/Obj_WaitRoom_Hidden_Owner_AI/Btn_WaitRoom_Hidden_Owner_AI").GetComponent<UISprite>();

        lbChatting_Message                            = base.transform.FindChild("Obj_WaitRoom_Hidden/Obj_WaitRoom_Chat/Line_WaitRoom_Chat/Label_WaitRoom_Chat").GetComponent<UILabel>();

        objRankMode                                     = base.transform.FindChild("Obj_WaitRoom_Rank").gameObject;
        txtEnterChar                                    = transform.FindChild("Obj_WaitRoom_Rank/Texture_WaitRoom_Rank_Char").GetComponent<UITexture>();
        sprRankLeagueMark                               = transform.FindChild("Obj_WaitRoom_Rank/Spr_WaitRoom_Rank_League").GetComponent<UISprite>();
        sprRankLeagueLv                                 = transform.FindChild("Obj_WaitRoom_Rank/Spr_WaitRoom_Rank_League_Level").GetComponent<UISprite>();

        buttonLobbyWaiting                              = transform.FindChild("Obj_WaitRoom_Rank/Btn_WaitRoom_Waiting").gameObject;
        lbRankRP                                        = transform.FindChild("Obj_WaitRoom_Rank/Label_WaitRoom_Rank_RP").GetComponent<UILabel>();
        lbRankNickName                                  = transform.FindChild("Obj_WaitRoom_Rank/Label_WaitRoom_Rank_NickName").GetComponent<UILabel>();
        lbRankWaitTime                                  = transform.FindChild("Obj_WaitRoom_Rank/Label_WaitRoom_Rank_Time").GetComponent<UILabel>();

        // Looked up with the Bind extension under the rank-mode root instead of by full path.
        potentialIcon                                   = objRankMode.transform.Bind<UISprite>("PotentialIcon");


        // The observer slot sits under the join-user group, so hiding that group also hides the
        // observer.
        objObserver                                     = transJoinUserGroup_Parent.FindChild("Obj_Hidden_Room_Observer").gameObject;
        lbObserverNickName                             = objObserver.transform.FindChild("Hidden_Room_Observer_Name").GetComponent<UILabel>();
    }
    #endregion



    #region StatusControll
    /// <summary>
    /// Setting this property runs the transition at once; assigning the same value again repeats
    /// its side effects, such as the countdown or the scene load.
    /// </summary>
    public WaitRoomStatus Wait_Room_Status
    {
        get
        {
            return eWaitRoomStatus;
        }
        set
        {
            this.eWaitRoomStatus = value;
            switch (eWaitRoomStatus)
            {
                case WaitRoomStatus.NONE:
                    break;
                // Only non-queue rooms record the start time here; queue matches set it in
                // RefreshUI_Status.
                case WaitRoomStatus.WAIT:
                    if (!GlobalData.playMode.IsQueueMatch())
                    {
                        WaitStartTime = DateTime.Now;
                    }
                    break;
                case WaitRoomStatus.EXIT_BAN:
                    if (!GlobalData.playMode.IsQueueMatch())
                    {
                        SetWaitRoomDescText(LocalizationDB.Dynamic("곧 게임이 시작됩니다. 조금만 기다려주세요"));
                    }
                    break;
                // Closes any popup and hides the leave buttons so the player cannot leave once the
                // match is committed.
                case WaitRoomStatus.COUNT_DOWN:
                    if (PopUpControl.inst.IsOpen())
                        PopUpControl.inst.ClosePopUp();

                    SetCloseBtnStatus(false);
                    // Buying must come before consuming: the buy step adds one to an empty stock
                    // so that the consume step has something to subtract.
                    this.BuyReadyItemIfNoneHave();
                    this.CnsumeReadyItem();

                    // Queue matches stop the bonus and elapsed-time clocks, show the slot list
                    // again, and either clear the character at once or animate it away; the
                    // countdown itself then starts elsewhere, for example from
                    // RankUserAppearEffect.
                    if (GlobalData.playMode.IsQueueMatch())
                    {
                        Lobby_WaitingBonus.Instance.StopTimer();

                        CancelInvoke("SetWaitTime");
                        lbRankWaitTime.text = string.Empty;

                        transJoinUserGroup_Parent.localPosition     = Vector2.zero;
                        transJoinUserGroup_Parent.gameObject.SetActive(true);
                        objWaitRoomTip.SetActive(true);

                        // If the player had moved to lobby waiting, the rank view is not on
                        // screen, so it is torn down without the exit tween.
                        if (Lobby_WaitingMatch.Instance.IsWaiting())
                        {
                            if (txtEnterChar.mainTexture != null)
                                txtEnterChar.mainTexture = null;

                            Lobby_Main_BG.Instance.EndTearPaper(false);
                            objRankMode.SetActive(false);
                        }
                        else
                        {
                            DisappearCharacterRank();
                        }
                    }
                    else
                    {
                        // Non-queue rooms start the 3-second countdown directly.
                        CountDownStart();
                    }
                    break;
                // Final transition: records and logs the wait, hides the lobby, stops this panel's
                // coroutines and loads the next scene.
                case WaitRoomStatus.START:
                    disposeRf();

                    SetCloseBtnStatus(false);
                    WaitEndTime = DateTime.Now;
                    // The wait is logged only when a start time was recorded, and both stamps are
                    // cleared afterwards so the next wait starts fresh.
                    if (WaitStartTime != null && WaitEndTime != null)
                    {
                        // For example, a start at 12:00:00 and an end at 12:01:30 give 90 seconds,
                        // which is logged as the whole number 90.
                        this.WaitingTime = (TimeSpan)(WaitEndTime - WaitStartTime);
                        Singleton<EventLogger>.inst.LogWaitingTime((long)this.WaitingTime.TotalSeconds, LobbyResult.user.league, GlobalData.playMode);

                        this.WaitStartTime = null;
                        this.WaitEndTime = null;
                    }

                    this.SetWaitRoomDescText(LocalizationDB.Dynamic("게임이 시작됩니다"));
                    
                    // The global mode is set to PLAYING before the scene load is requested.
                    GlobalData.ModeStatus = GameMode.PLAYING;

                    if (PopUpControl.inst.IsOpen())
                        PopUpControl.inst.ClosePopUp();

                    Lobby_Main_BG.Instance.SetPanelAlpha(0.0f);
                    this.SetPanelAlpha(0.0f);

                    // Stops this panel's coroutines, such as the countdown or the delayed close
                    // button, so none of them runs during the scene change.
                    StopAllCoroutines();
                    // The observer scene is loaded only when the room is in observer mode and the
                    // local user is the observer; everyone else loads the in-game scene.
                    if (this.isObserverMode && this.isObserverPlayer) {
                        GlobalData.LoadScene(SceneName.Observer);
                    } else {
                        GlobalData.LoadScene(SceneName.Ingame);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Passes the call to Lobby_Main when an instance exists and does nothing otherwise.
    /// </summary>
    private void disposeRf()
    {
        if (Lobby_Main.Instance != null)
            Lobby_Main.Instance.disposeRf();
    }

    public void SetChatRestricted(bool isChatBlock)
    {
        this.isChatRestricted = isChatBlock;
    }

    public bool GetChatRestricted()
    {
        return this.isChatRestricted;
    }

    /// <summary>
    /// Turning observer mode off also hides the observer slot; turning it on does not show the
    /// slot, because ShowObserver does that.
    /// </summary>
    public void SetObserver(bool isObserver)
    {
        this.isObserverMode = isObserver;

        if (!this.isObserverMode && this.objObserver.activeSelf) {
            this.objObserver.SetActive(false);
        }
    }

    /// <summary>
    /// Builds an array of nicknames in joinUserList order, with the same length as the list.
    /// </summary>
    private string[] GetJoinUserNickNames()
    {
        string[] arrNicks = new string[this.joinUserList.Count];
        for (int i = 0; i < this.joinUserList.Count; i++)
        {
            arrNicks[i] = this.joinUserList[i].userNickname;
        }
        
        return arrNicks;
    }

    /// <summary>
    /// The close button and the lobby-waiting button are always shown and hidden together.
    /// </summary>
    public void SetCloseBtnStatus(bool activeOn)
    {
        this.objCloseBtn.SetActive(activeOn);
        this.buttonLobbyWaiting.SetActive(activeOn);
    }

    public void SetWaitRoomDescText(string _desc)
    {
        this.lbWaitRoomStatusDesc.text = _desc;
    }

    /// <summary>
    /// Fades the whole panel through its UIPanel alpha; START sets it to 0.
    /// </summary>
    public void SetPanelAlpha(float _alpha)
    {
        gameObject.GetComponent<UIPanel>().alpha = _alpha;
    }

    /// <summary>
    /// Each enable resets ownership and the start click, rebuilds the UI for the current play mode
    /// and hides the leave buttons until the delayed check shows them again.
    /// </summary>
    private void OnEnable()
    {
        this.leagueData = GameDB.league.Find(LobbyResult.user.league);
        this.isOwner = false;
        this.isClickedStart = false;
        this.RefreshUI_Status();
        this.SetCloseBtnStatus(false);
        SetHiddenTitle(true);
        StartCoroutine(ActiveOnCloseBtnAfterConnectedSocket());
    }

    /// <summary>
    /// After two seconds the leave buttons come back, but only if the status still allows leaving;
    /// during EXIT_BAN, COUNT_DOWN or START they stay hidden.
    /// </summary>
    private IEnumerator ActiveOnCloseBtnAfterConnectedSocket()
    {
        yield return new WaitForSeconds(2f);
        if (IsPossibleLeft())
            SetCloseBtnStatus(true);
    }

    /// <summary>
    /// In queue matches this stops the heartbeat sound and the repeating elapsed-time update so
    /// they do not continue while the panel is hidden.
    /// </summary>
    private void OnDisable()
    {
        if (GlobalData.playMode.IsQueueMatch())
        {
            SoundManager.Instance.StopSoundHeartBeat();
            CancelInvoke("SetWaitTime");
        }
    }

    /// <summary>
    /// Chooses one of three layouts: queue match (rank view), room-key room (hidden-room controls)
    /// or any other room (plain slot list with a tip).
    /// </summary>
    public void RefreshUI_Status()
    {
        if (GlobalData.playMode.IsQueueMatch())
        {
            // The start time is reset only for a fresh queue entry; when returning from lobby
            // waiting, the earlier start time is kept so the clock continues.
            if (!Lobby_WaitingMatch.Instance.IsWaiting())
            {
                WaitStartTime = DateTime.Now;

                if (GlobalData.playMode.IsExsitWaitingBonus())
                    Lobby_WaitingBonus.Instance.StartTimer(WaitStartTime);
            }

            this.AppearCharacter();

            objRankMode.SetActive(true);
            objHiddenMode.SetActive(false);
            lbWaitRoomStatusDesc.gameObject.SetActive(true);

            transJoinUserGroup_Parent.gameObject.SetActive(false);
            objWaitRoomTip.SetActive(false);



            lbRankNickName.text = LobbyResult.user.nickname;

            this.SetUserLeague();
            this.SetUserRP();
            this.RefershPotentialIconSkill();

            lbRankWaitTime.text = string.Empty;
            // The first tick comes one second after this call and repeats every second until
            // CancelInvoke in COUNT_DOWN or OnDisable.
            InvokeRepeating("SetWaitTime", CHECK_TIME_UNIT, CHECK_TIME_UNIT);
        }
        else if (GlobalData.playMode.IsNecessaryRoomKey())
        {
            txtEnterChar.mainTexture = null;
            transJoinUserGroup_Parent.gameObject.SetActive(true);
            objRankMode.SetActive(false);
            
            objHiddenMode.SetActive(true);
            lbWaitRoomStatusDesc.gameObject.SetActive(false);
            objWaitRoomTip.SetActive(false);
            // Greys the AI button if the room is already full.
            UpdateButtonAI();
        }
        else
        {
            txtEnterChar.mainTexture = null;
            transJoinUserGroup_Parent.localPosition = new Vector2(0.0f, 0.0f);
            transJoinUserGroup_Parent.gameObject.SetActive(true);
            objRankMode.SetActive(false);

            objHiddenMode.SetActive(false);
            lbWaitRoomStatusDesc.gameObject.SetActive(true);
            objWaitRoomTip.SetActive(true);

            this.objObserver.SetActive(false);
            // Plain rooms have no owner, so every slot's owner icon is hidden.
            this.ClearOwnerMark();
        }
    }

    /// <summary>
    /// Places the character off screen at x = -600 and tweens it with snapping to -312 (-297 minus
    /// 15) over appearTime; on completion SlowMoveAppearChracter moves it the last 15 units to -297
    /// over 2 seconds.
    /// </summary>
    public void AppearCharacter()
    {
        movePosX_Appear = -297.0f;
        txtEnterChar.transform.localPosition = new Vector3(-600.0f, 0.0f, 0.0f);
        this.SetTextureRankChar();
        txtEnterChar.transform.DOLocalMoveX(this.movePosX_Appear - 15.0f, this.appearTime, true).OnComplete(this.SlowMoveAppearChracter);
    }
    /// <summary>
    /// Clears the previous texture before loading the skin texture of the entered character.
    /// </summary>
    private void SetTextureRankChar()
    {
        if (txtEnterChar.mainTexture != null)
            txtEnterChar.mainTexture = null;
        this.txtEnterChar.mainTexture = GameDB.character.GetSkinTexture(LobbyResult.enterChar.activeCharacterSkinType);
    }
    public void SlowMoveAppearChracter()
    {
        this.txtEnterChar.transform.DOLocalMoveX(movePosX_Appear, 2.0f);
    }

    /// <summary>
    /// Two-stage exit: first a quick snapped move to -250 (-1000 plus 750) in 0.2 × appearTime,
    /// then FastMoveDisappearChracter moves it to -1000.
    /// </summary>
    public void DisappearCharacterRank()
    {
        movePosX_Appear = -1000.0f;
        txtEnterChar.transform.DOLocalMoveX(movePosX_Appear + 750.0f, this.appearTime * 0.2f, true).OnComplete(this.FastMoveDisappearChracter);
    }
    /// <summary>
    /// Moves the character to -1000 in 0.4 × appearTime with an InCubic ease, which starts slowly
    /// and speeds up, and only then clears the texture and hides the rank view.
    /// </summary>
    public void FastMoveDisappearChracter()
    {
        this.txtEnterChar.transform.DOLocalMoveX(movePosX_Appear, this.appearTime * 0.4f).SetEase(DG.Tweening.Ease.InCubic).OnComplete(delegate ()
        {
            if (txtEnterChar.mainTexture != null)
                txtEnterChar.mainTexture = null;

            Lobby_Main_BG.Instance.EndTearPaper(false);
            objRankMode.SetActive(false);
        });
    }
    /// <summary>
    /// During league placement the NONE league icon is shown and the level sprite is hidden;
    /// otherwise the league icon and the level sprite from leagueData are shown.
    /// </summary>
    private void SetUserLeague()
    {
        if(LobbyResult.isAssigningLeague)
        {
            this.sprRankLeagueMark.spriteName = BlackSurvival.Model.LeagueExtension.GetIconName(BlackSurvival.Model.League.NONE);
            sprRankLeagueLv.gameObject.SetActive(false);
        }
        else
        {
            this.sprRankLeagueMark.spriteName = BlackSurvival.Model.LeagueExtension.GetIconName(LobbyResult.user.league);
            this.sprRankLeagueLv.spriteName = this.leagueData.LevelMarkSprite;
            sprRankLeagueLv.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// During placement this shows the games left out of ten, for example 3 played gives 7;
    /// otherwise it shows the RP value returned by GetPointFromServer.
    /// </summary>
    private void SetUserRP()
    {
        if (LobbyResult.isAssigningLeague)
        {
            this.lbRankRP.text = LocalizationDB.StringFormat("배치중 ({0}판 남음)", 10 - LobbyResult.carnivorousTenPlay);
        }
        else
        {
            this.lbRankRP.text = string.Format("RP: {0}", GameDB.league.GetPointFromServer(LobbyResult.user.IsCarnivorousLeague(), LobbyResult.user.leaguePoint));
        }
    }
    /// <summary>
    /// Shows the time since WaitStartTime as minutes:seconds with two digits each, for example 75
    /// seconds gives "01:15"; hours are not included.
    /// </summary>
    public void SetWaitTime()
    {
        if (GlobalData.playMode.IsQueueMatch())
        {
            WaitingTime = DateTime.Now - WaitStartTime.Value;
            // Nothing is written before the first full second has passed.
            if (WaitingTime.TotalSeconds >= 1)
            {
                string sec = string.Format("{0}:{1}", WaitingTime.Minutes.ToString("D2"), WaitingTime.Seconds.ToString("D2"));

                // Keeps the label's X and places it just below the status text: the status label's
                // Y minus its height.
                lbRankWaitTime.transform.localPosition = new Vector2(lbRankWaitTime.transform.localPosition.x, lbWaitRoomStatusDesc.transform.localPosition.y - lbWaitRoomStatusDesc.localSize.y);
                lbRankWaitTime.text = sec;
            }
        }
    }

    /// <summary>
    /// Sets the icon sprite and also the button's normal sprite, so the button does not switch back
    /// to an older sprite on hover or press.
    /// </summary>
    private void RefershPotentialIconSkill() {
        this.potentialIcon.spriteName = LobbyResult.user.potential.GetIconSprite();
        this.potentialIcon.GetComponent<UIButton>().normalSprite = LobbyResult.user.potential.GetIconSprite();
    }
    #endregion


    #region ObjectControll
    /// <summary>
    /// Hides the owner icon on all ten slots, including empty ones.
    /// </summary>
    private void ClearOwnerMark() {
        for (byte j = 0; j < this.MAX_JOIN_USER_COUNT; j += 1)
        {
            arrJoinUser[j].transform.FindChild("Icon_WaitRoom_JoinUser_Owner").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Draws slot i from joinUserList[i] and hides slots past the end of the list. With isjoin set,
    /// only the newest entry (the last one) gets the join sound and the stamp animation. Owner
    /// marks and the AI button are refreshed afterwards.
    /// </summary>
    public void CheckJoinUserListAndUIUpdate(bool isjoin = false)
    {
        for (byte i = 0; i < this.MAX_JOIN_USER_COUNT; i++)
        {
            if (i < joinUserList.Count)
            {
                this.SetJoinUserInfoAndActiveOn(arrJoinUser[i].transform, joinUserList[i]);
                if (isjoin && i == (joinUserList.Count - 1))
                {
                    this.PlaySound_JoinUserByLeague(joinUserList[i].league);
                    AppearLastJoinUserEffect(arrJoinUser[i].transform);
                }
            }
            else
                arrJoinUser[i].SetActive(false);
        }

        this.CheckOwnerBtn();
        UpdateButtonAI();
    }

    /// <summary>
    /// The AI button is greyed whenever the room is full, that is, when it has at least
    /// MAX_JOIN_USER_COUNT members.
    /// </summary>
    private void UpdateButtonAI() {
        if (this.IsFull())
            sprInviteAI.GrayScale(true);
        else
            sprInviteAI.GrayScale(false);
    }

    public void StartShowRankWaitRoom()
    {
        StartCoroutine(RankUserAppearEffect());
    }


    /// <summary>
    /// Waits one frame, stops the lobby BGM, then reveals filled slots 0.2 s apart and hides empty
    /// ones 0.1 s apart; for example, 4 members take 4 × 0.2 + 6 × 0.1 = 1.4 s. The countdown then
    /// starts two seconds shorter: 10 becomes 8 in queue matches, and 3 becomes 1 otherwise.
    /// </summary>
    private IEnumerator RankUserAppearEffect()
    {
        yield return null;

        if (SoundManager.Instance.IsPlaying_BGM())
            SoundManager.Instance.StopSoundBGM();

        for (byte JoinUserIndex = 0; JoinUserIndex < this.MAX_JOIN_USER_COUNT; JoinUserIndex += 1)
        {
            if (JoinUserIndex < joinUserList.Count)
            {
                Debug.Log("[Invoke3][마지막 참여유저] JoinUserIndex = " + JoinUserIndex + " || joinUserList.Count - 1 = " + (joinUserList.Count - 1));
                this.SetJoinUserInfoAndActiveOn(arrJoinUser[JoinUserIndex].transform, joinUserList[JoinUserIndex]);
                this.PlaySound_JoinUserByLeague(joinUserList[JoinUserIndex].league);
                AppearLastJoinUserEffect(arrJoinUser[JoinUserIndex].transform);

                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                arrJoinUser[JoinUserIndex].SetActive(false);
                yield return new WaitForSeconds(0.1f);
            }
        }

        this.CountDownStart(2);
    }

    /// <summary>
    /// The count is capped at MAX_JOIN_USER_COUNT. It must not exceed joinUserList.Count, because
    /// slot i reads joinUserList[i]. Only the last filled slot plays the join effect.
    /// </summary>
    public void InitUserListAtJoiRoom(byte _curJoinUserCountExcludeMe)
    {
        if (_curJoinUserCountExcludeMe > MAX_JOIN_USER_COUNT)
        {
            _curJoinUserCountExcludeMe = MAX_JOIN_USER_COUNT;
        }
        for (byte i = 0; i < this.MAX_JOIN_USER_COUNT; i++)
        {
            if (i < _curJoinUserCountExcludeMe)
            {
                this.SetJoinUserInfoAndActiveOn(arrJoinUser[i].transform, joinUserList[i]);
                if (i == _curJoinUserCountExcludeMe - 1)
                {
                    this.PlaySound_JoinUserByLeague(joinUserList[i].league);
                    AppearLastJoinUserEffect(arrJoinUser[i].transform);
                }
            }
            else
                arrJoinUser[i].SetActive(false);
        }
    }

    /// <summary>
    /// A Character already in the list is not added twice. Queue matches update the list and the
    /// status text but do not redraw the slots here.
    /// </summary>
    public void InsertLastJoinUser(Character _joinUserChar)
    {
        if (!this.joinUserList.Contains(_joinUserChar))
        {
            this.joinUserList.Add(_joinUserChar);
        }

        ArchLogger.DebugHighlight("JoinUser :: " + joinUserList.Count.ToString());
        InitWaitRoomStatus();

        if (GlobalData.playMode.IsQueueMatch())
        {
            
        }
        else
        {
            this.CheckJoinUserListAndUIUpdate(true);
        }
    }

    /// <summary>
    /// Removes every entry with the leaving user's userNum; when none matched, it only logs the
    /// nickname.
    /// </summary>
    public void DeleteLastLeftUser(Character _leftUserChar)
    {
        if (this.joinUserList.RemoveAll(x => x.userNum == _leftUserChar.userNum) == 0)
        {
            Debug.Log("[Remove 실패] = " + _leftUserChar.userNickname);
        }
        InitWaitRoomStatus();

        if(GlobalData.playMode.IsQueueMatch())
        {

        }
        else
        {
            this.CheckJoinUserListAndUIUpdate();
        }
    }

    /// <summary>
    /// Wraps the slot transform in a new JoinUser, fills in nickname, grade, profile image, season
    /// border and potential icon, shows the slot, and returns the wrapper, which is also kept in
    /// tempJoinUserStruct.
    /// </summary>
    public JoinUser SetJoinUserInfoAndActiveOn(Transform _transJoinUser, Character _joinUserChar)
    {
        this.tempJoinUserStruct = new JoinUser(_transJoinUser);

        this.tempJoinUserStruct.Join_User_NickName = _joinUserChar.userNickname;
        this.tempJoinUserStruct.Join_User_Grade = _joinUserChar.characterGrade;
        this.tempJoinUserStruct.SetSelectCharImage(GameDB.character.GetProfileSprite(_joinUserChar.activeCharacterSkinType));
        this.tempJoinUserStruct.SetSeasonReward(_joinUserChar.leagueBorder);
        this.tempJoinUserStruct.SetPotentialIcon(_joinUserChar.potentialSkillId);

        // The local user's slot shows League.NONE while placement is in progress; other users
        // always show their own league.
        if (_joinUserChar.userNum == LobbyResult.user.userNum)
        {
            if (LobbyResult.isAssigningLeague)
            {
                this.tempJoinUserStruct.SetJoinUserLeague(League.NONE);
            }
            else
            {
                this.tempJoinUserStruct.SetJoinUserLeague(_joinUserChar.league);
            }
        }
        else
        {
            this.tempJoinUserStruct.SetJoinUserLeague(_joinUserChar.league);
        }

        _transJoinUser.gameObject.SetActive(true);

        return this.tempJoinUserStruct;
    }

    /// <summary>
    /// The slot starts at twice its size and shrinks to normal size over 0.35 s; the stamp sound
    /// plays when the shrink ends.
    /// </summary>
    private void AppearLastJoinUserEffect(Transform _transLastJoinUser)
    {
        _transLastJoinUser.localScale = new Vector2(2.0f, 2.0f);
        _transLastJoinUser.DOScale(1.0f, 0.35f).OnComplete(this.PlaySound_JoinUser_Stemp);
    }
    #endregion


    /// <summary>
    /// Replaces the member list; a null argument becomes an empty list so later Count reads do not
    /// fail. Non-queue rooms then redraw through SetHiddenTopDesc.
    /// </summary>
    public void InitUserList(List<Character> _joinUserList)
    {
        if (joinUserList.Count > 0)
            joinUserList.Clear();

        joinUserList = _joinUserList;

        if (joinUserList == null)
            joinUserList = new List<Character>();

        this.InitWaitRoomStatus();

        if (!GlobalData.playMode.IsQueueMatch())
        {
            this.SetHiddenTopDesc(this.isObserverMode);
        }
    }

    /// <summary>
    /// Shows the observer slot with the observer's nickname. If the observer is the local user, the
    /// owner buttons appear and isObserverPlayer is set, which later selects the observer scene at
    /// START.
    /// </summary>
    public void ShowObserver(Character observer) {
        if (observer == null) {
            ArchLogger.Error("[Lobby_WaitRoom] observer is null");
            return;
        }

        if (!objObserver.activeSelf) {
            objObserver.SetActive(true);
        }

        lbObserverNickName.text = observer.userNickname;
        if (observer.userNum == LobbyResult.user.userNum) {
            objHiddenMode_Owner_Btn.SetActive(true);
            isObserverPlayer = true;
        } else {
            objHiddenMode_Owner_Btn.SetActive(false);
            isObserverPlayer = false;
        }
    }

    /// <summary>
    /// Sets the title from three localized parts joined by "/" (the middle part differs for
    /// observer rooms), posts a chat hint (a colour-tagged one for the observing owner), then
    /// redraws all slots and refreshes the owner marks.
    /// </summary>
    public void SetHiddenTopDesc(bool isObeserver)
    {
        if (isObeserver)
        {
            this.lbHiddenMode_Title.text = string.Format("{0}/{1}/{2}", LocalizationDB.Dynamic("비공개"), LocalizationDB.Dynamic("방장 관전"), LocalizationDB.Dynamic("클래식"));
            if (isObserverPlayer) {
                Lobby_Chatting.Instance.CreateChat(
                    string.Format("[DBA107]{0}[-]", LocalizationDB.Dynamic("캐릭터 슬롯을 터치하면 해당 유저를 강퇴할 수 있습니다."))
                );
            } else {
                Lobby_Chatting.Instance.CreateChat(LocalizationDB.Dynamic("대화를 할 수 있습니다."));
            }
        }
        else
        {
            this.lbHiddenMode_Title.text = string.Format("{0}/{1}/{2}", LocalizationDB.Dynamic("비공개"), LocalizationDB.Dynamic("방장 참가"), LocalizationDB.Dynamic("클래식"));
            Lobby_Chatting.Instance.CreateChat(LocalizationDB.Dynamic("대화를 할 수 있습니다."));
        }

        this.InitUserListAtJoiRoom((byte)joinUserList.Count);

        if(this.joinUserList != null)
            CheckOwnerBtn();
    }
    
    /// <summary>
    /// Only queue matches get a status text; NORMAL mode adds a second line from the selected
    /// normal-mode option.
    /// </summary>
    public void InitWaitRoomStatus()
    {
        if (GlobalData.playMode.IsQueueMatch())
        {
            if (GlobalData.playMode == PlayMode.NORMAL)
                this.SetWaitRoomDescText(LocalizationDB.StringFormat("{0}을 찾고 있습니다.\\n{1}", GlobalData.playMode.GetName(), Lobby_Ready_Duel.Instance.startbuttons.GetSelectedNormalMode.GetLimitedDesc()));
            else
                this.SetWaitRoomDescText(LocalizationDB.StringFormat("{0}을 찾고 있습니다.", GlobalData.playMode.GetName()));
        }
    }

    /// <summary>
    /// Clamps the start value to at least 1, so a large reduction still gives a one-second
    /// countdown before START.
    /// </summary>
    private void CountDownStart(int bMinus = 0)
    {
        this.lbWaitRoomStatusDesc.text = string.Empty;
        this.curCountDownSecond = Mathf.Max(1, COUNT_DOWN_MAX_COUNT - bMinus);
        this.lbWaitRoomStatusDesc.gameObject.SetActive(true);
        StartCoroutine(CountDown());
    }
    /// <summary>
    /// Each pass shows the current number, waits one second and counts down; from 3 it shows 3, 2,
    /// 1 and sets START about three seconds later. Each step starts a new coroutine rather than
    /// looping.
    /// </summary>
    private IEnumerator CountDown()
    {
        this.SetWaitRoomDescText(LocalizationDB.StringFormat("게임이 시작됩니다... {0}", curCountDownSecond));
        yield return new WaitForSeconds(1);
        
        this.curCountDownSecond -= 1;
        if (curCountDownSecond < 1)
        {
            this.Wait_Room_Status = WaitRoomStatus.START;
        }
        else
        {
            StartCoroutine(CountDown());
        }
    }


    #region SoundControll

    /// <summary>
    /// Builds the sound name by dropping the last character of the league's enum name and adding
    /// the "WAITROOM_READY_" prefix; for example, an enum name "ABC2" would give
    /// "WAITROOM_READY_ABC". No sound plays during placement, in queue matches or in AI mode.
    /// </summary>
    public void PlaySound_JoinUserByLeague(League _userLeague)
    {
        if (!LobbyResult.isAssigningLeague && !GlobalData.playMode.IsQueueMatch())
        {
            string strTempLeague = _userLeague.ToString().Remove(_userLeague.ToString().Length - 1);
            SoundFXType eFxType = SoundFXType.COMMAND_MOVE;
            // The starting COMMAND_MOVE value is passed to ConvertToModel along with the built
            // name.
            eFxType = eFxType.ConvertToModel<SoundFXType>(string.Format("WAITROOM_READY_{0}", strTempLeague));



            if(GlobalData.playMode != PlayMode.AI)
                SoundManager.Instance.PlaySoundFX(eFxType);
        }
    }

    public void PlaySound_JoinUser_Stemp()
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.WAITROOM_STAMP);
    }

    /// <summary>
    /// For each selected ready item whose total stock is zero, this charges its price locally: SBGM
    /// items are paid in gems, and SBGD and IEGD items in gold. SBGM001 to SBGM003 use
    /// supplyBoxList indexes 1 to 3, SBGD001 uses index 0, and IEGD001 uses
    /// inventoryExtenderList[0].
    /// </summary>
    private void BuyReadyItemIfNoneHave()
    {
        if (LobbyResult.selectedReadyProductItemList == null)
            return;

        for (byte i = 0; i < LobbyResult.selectedReadyProductItemList.Count; i++)
        {
            switch (LobbyResult.selectedReadyProductItemList[i])
            {
                case "SBGM001":
                    if (LobbyResult.user.totalOffensiveSupplyBox <= 0)
                    {
                        if (LobbyResult.supplyBoxList[1].promotion != null)
                        {
                            // With a promotion, the sale price is charged and the stock counts are
                            // left unchanged.
                            LobbyResult.user.gem -= (int)LobbyResult.supplyBoxList[1].promotion.salePrice;
                        }
                        else
                        {
                            // Without a promotion, the list price is charged and both the total
                            // and the regular count go up by one, so the consume step can then
                            // take the item; for example, stock 0 at price 50 becomes stock 1 with
                            // 50 gems deducted.
                            LobbyResult.user.gem -= (int)LobbyResult.supplyBoxList[1].price;
                            LobbyResult.user.totalOffensiveSupplyBox++;
                            LobbyResult.user.offensiveSupplyBox++;
                        }
                    }
                    break;
                case "SBGM002":
                    if (LobbyResult.user.totalDeffensiveSupplyBox <= 0)
                    {
                        if (LobbyResult.supplyBoxList[2].promotion != null)
                        {
                            LobbyResult.user.gem -= (int)LobbyResult.supplyBoxList[2].promotion.salePrice;
                        }
                        else
                        {
                            LobbyResult.user.totalDeffensiveSupplyBox++;
                            LobbyResult.user.deffensiveSupplyBox++;
                            LobbyResult.user.gem -= (int)LobbyResult.supplyBoxList[2].price;
                        }
                    }
                    break;
                case "SBGM003":
                    if (LobbyResult.user.totalIceBox <= 0)
                    {
                        if (LobbyResult.supplyBoxList[3].promotion != null)
                        {
                            LobbyResult.user.gem -= (int)LobbyResult.supplyBoxList[3].promotion.salePrice;
                        }
                        else
                        {
                            LobbyResult.user.totalIceBox++;
                            LobbyResult.user.iceBox++;
                            LobbyResult.user.gem -= (int)LobbyResult.supplyBoxList[3].price;
                        }
                    }
                    break;
                case "SBGD001":
                    if (LobbyResult.user.totalLightSupplyBox <= 0)
                    {
                        if (LobbyResult.supplyBoxList[0].promotion != null)
                        {
                            LobbyResult.user.gold -= (int)LobbyResult.supplyBoxList[0].promotion.salePrice;
                        }
                        else
                        {
                            LobbyResult.user.gold -= (int)LobbyResult.supplyBoxList[0].price;
                            LobbyResult.user.totalLightSupplyBox++;
                            LobbyResult.user.lightSupplyBox++;
                        }
                    }
                    break;
                case "IEGD001":
                    if (LobbyResult.user.totalInventoryExtender <= 0)
                    {
                        if (LobbyResult.inventoryExtenderList[0].promotion != null)
                        {
                            LobbyResult.user.gold -= (int)LobbyResult.inventoryExtenderList[0].promotion.salePrice;
                        }
                        else
                        {
                            LobbyResult.user.totalInventoryExtender++;
                            LobbyResult.user.inventoryExtender++;
                            LobbyResult.user.gold -= (int)LobbyResult.inventoryExtenderList[0].price;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Takes one of each selected ready item from the local counts, unless the item's promotion is
    /// of type BONUS. The total always goes down, and VIP stock is used before regular stock.
    /// </summary>
    private void CnsumeReadyItem()
    {
        if (LobbyResult.selectedReadyProductItemList == null)
            return;

        for (byte i = 0; i < LobbyResult.selectedReadyProductItemList.Count; i++)
        {
            switch (LobbyResult.selectedReadyProductItemList[i])
            {
                case "SBGM001":
                    if (LobbyResult.supplyBoxList[1].promotion == null || LobbyResult.supplyBoxList[1].promotion.promotionType != BlackSurvival.Model.PromotionType.BONUS)
                    {
                        LobbyResult.user.totalOffensiveSupplyBox--;
                        // For example, with vip 1 and regular 2, the VIP count drops to 0 and
                        // regular stays at 2; the next use takes from regular.
                        if (LobbyResult.user.vipOffensiveSupplyBox > 0)
                            LobbyResult.user.vipOffensiveSupplyBox--;
                        else
                            LobbyResult.user.offensiveSupplyBox--;
                    }
                    break;
                case "SBGM002":
                    if (LobbyResult.supplyBoxList[2].promotion == null || LobbyResult.supplyBoxList[2].promotion.promotionType != BlackSurvival.Model.PromotionType.BONUS)
                    {
                        LobbyResult.user.totalDeffensiveSupplyBox--;
                        if (LobbyResult.user.vipDeffensiveSupplyBox > 0)
                            LobbyResult.user.vipDeffensiveSupplyBox--;
                        else
                            LobbyResult.user.deffensiveSupplyBox--;
                    }
                    break;
                case "SBGM003":
                    if (LobbyResult.supplyBoxList[3].promotion == null || LobbyResult.supplyBoxList[3].promotion.promotionType != BlackSurvival.Model.PromotionType.BONUS)
                    {
                        LobbyResult.user.totalIceBox--;
                        if (LobbyResult.user.vipIceBox > 0)
                            LobbyResult.user.vipIceBox--;
                        else
                            LobbyResult.user.iceBox--;
                    }
                    break;
                case "SBGD001":
                    if (LobbyResult.supplyBoxList[0].promotion == null || LobbyResult.supplyBoxList[0].promotion.promotionType != BlackSurvival.Model.PromotionType.BONUS)
                    {
                        LobbyResult.user.totalLightSupplyBox--;
                        if (LobbyResult.user.vipLightSupplyBox > 0)
                            LobbyResult.user.vipLightSupplyBox--;
                        else
                            LobbyResult.user.lightSupplyBox--;
                    }
                    break;
                case "IEGD001":
                    if (LobbyResult.inventoryExtenderList[0].promotion == null || LobbyResult.inventoryExtenderList[0].promotion.promotionType != BlackSurvival.Model.PromotionType.BONUS)
                    {
                        LobbyResult.user.totalInventoryExtender--;
                        if (LobbyResult.user.vipInventoryExtender > 0)
                            LobbyResult.user.vipInventoryExtender--;
                        else
                            LobbyResult.user.inventoryExtender--;
                    }
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Empties the member list and hides every slot that is currently active; a null list or array
    /// is skipped.
    /// </summary>
    public void ClearUserList()
    {
        if (this.joinUserList != null)
        {
            this.joinUserList.Clear();
        }
        
        if (this.arrJoinUser != null)
        {
            for (byte i = 0; i < this.arrJoinUser.Length; i += 1)
            {
                if (this.arrJoinUser[i].activeSelf)
                {
                    this.arrJoinUser[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// A null list counts as not full.
    /// </summary>
    private bool IsFull()
    {
        if (this.joinUserList != null && this.joinUserList.Count >= MAX_JOIN_USER_COUNT)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every click plays the button sound first. The action is chosen by the string that
    /// GetLastIndexString returns for the clicked object's name, matched against "Close", "Invite",
    /// "Start", "Waiting" and "AI".
    /// </summary>
    public void OnClickWaitRoom(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);        
        
        string strClickName = _gameObj.name.GetLastIndexString();
        switch (strClickName)
        {
            case "Close":
                this.ShowPopUp_LeftRoom();
                break;

            case "Invite":
                Debug.Log("[초대 보내기]");

                // Sharing the room code goes through the platform share bridge on non-desktop
                // devices only, and not once the countdown or start has begun.
                if (SystemInfo.deviceType != DeviceType.Desktop)
                {
                    if (Wait_Room_Status == WaitRoomStatus.COUNT_DOWN || Wait_Room_Status == WaitRoomStatus.START)
                    {
                        return;
                    }

                    SingletonMonoBehaviour<ArchAndroidLibsBridge>.Instance.Share(
                        LocalizationDB.Dynamic("친구에게 방코드 전송"),
                        LocalizationDB.Dynamic("블랙서바이벌 비공개대전에 초대해요."),
                        LocalizationDB.StringFormat("입장코드: {0}", GlobalData.secretRoomKey)
                    );
                }
                else
                {
                    Debug.Log("[Desktop Invite Failed]");
                }
                break;

            case "Start":
                // IsAvailableStart also greys the buttons and sets isClickedStart, so a second
                // click is refused while the server request is running.
                if (IsAvailableStart()) {
                    Lobby_Request_Manager.Instance.LoadingOn();
                    Ingame_Socket.Instance.StartHiddenRoom(GlobalData.secretRoomKey);
                }

                break;

            // Moves the player from this panel to lobby waiting: running tweens on the character
            // are stopped, and the lobby timer continues from WaitStartTime so the elapsed time
            // carries over.
            case "Waiting":
                //@ -> 시작전에 매칭 관련 세팅
                if (Lobby_WaitingMatch.Instance.IsWaiting())
                {
                    // Already being in lobby waiting is only logged; the handler still continues.
                    ArchLogger.Error("[Lobby_WaitRoom] already waiting status in lobby");
                }
                DG.Tweening.ShortcutExtensions.DOKill(this.txtEnterChar.transform);

                Lobby_WaitingMatch.Instance.StartTimer(WaitStartTime, GlobalData.playMode);
                Lobby_WaitingMatch.Instance.OnStartWaiting();
                Lobby_WaitingBonus.Instance.UpdatePosition(false);
                LayerControl.Instance.CloseAllPanel();
                break;

            case "AI":
                if (!IsIsAvailableInviteAI())
                {
                    return;
                }
                // The button is greyed before the request so it cannot be pressed twice. On
                // failure it is re-evaluated from the room size, and the loading overlay is hidden
                // in both cases.
                sprInviteAI.GrayScale(true);
                Lobby_Request_Manager.Instance.LoadingOn();
                Ingame_Socket.Instance.JoinAi(isSuccess => {
                    if (!isSuccess)
                        UpdateButtonAI();
                    Lobby_Request_Manager.Instance.LoadingOff();
                });
                break;
        }
    }

    public void SetHiddenTitle(bool enabeld)
    {
        this.hiddenMode_Title.SetActive(enabeld);
    }

    /// <summary>
    /// The ban rules are checked before the confirmation popup and again when the player confirms,
    /// because the countdown may have started while the popup was open.
    /// </summary>
    public void OnclickBan(string nickname)
    {
        if (!IsAvailableBan(nickname))
            return;

        PopUpControl.inst.TwoButtonAlert(
            LocalizationDB.Dynamic("알림"),
            LocalizationDB.StringFormat("{0}(을)를 강퇴하시겠습니까?", nickname), 
            () => {
                if (IsAvailableBan(nickname))
                {
                    Ingame_Socket.Instance.UserBan(nickname);
                }
            }
        );
    }

    /// <summary>
    /// A ban is refused if the mode has no bans, if ownership is required and the local user is not
    /// the owner, if the target is the local user, if start was already clicked, or if the
    /// countdown or start has begun.
    /// </summary>
    private bool IsAvailableBan(string nickName)
    {
        if (!GlobalData.playMode.IsAvailableBan())
            return false;

        if (GlobalData.playMode.IsNecessaryCheckingOwner() && !isOwner)
            return false;

        if (LobbyResult.user.nickname.Equals(nickName))
            return false;

        if (isClickedStart)
            return false;

        if (this.Wait_Room_Status == WaitRoomStatus.COUNT_DOWN
                                || this.Wait_Room_Status == WaitRoomStatus.START)
            return false;
        
        return true;
    }

    /// <summary>
    /// Start needs a non-empty room key, a live socket and at least two members, except in debug
    /// builds; it is refused after a start click or once the countdown has begun. On success it
    /// locks the start controls as a side effect.
    /// </summary>
    private bool IsAvailableStart()
    {
        if (this.isClickedStart)
        {
            return false;
        }

        if (string.IsNullOrEmpty(GlobalData.secretRoomKey) || GlobalData.secretRoomKey.Length < 1)
        {
            return false;
        }

        if (Ingame_Socket.Instance == null) {
            return false;
        }

        // Only this rule shows an alert; the other refusals return without showing anything.
        if (!Debug.isDebugBuild && this.joinUserList != null && this.joinUserList.Count < 2) {
            PopUpControl.inst.Alert(LocalizationDB.Dynamic("시작 불가"), LocalizationDB.Dynamic("혼자서는 시작할 수 없습니다."));
            return false;
        }
        
        if (this.Wait_Room_Status == WaitRoomStatus.COUNT_DOWN 
                                || this.Wait_Room_Status == WaitRoomStatus.START)
        {
            return false;
        }
        
        ChangeStartBtn_Status(true);
        return true;
    }

    /// <summary>
    /// Inviting an AI is refused after a start click, during the countdown or start, and when the
    /// room is full.
    /// </summary>
    private bool IsIsAvailableInviteAI()
    {
        if (this.isClickedStart)
        {
            return false;
        }

        if (this.Wait_Room_Status == WaitRoomStatus.COUNT_DOWN
                                || this.Wait_Room_Status == WaitRoomStatus.START)
        {
            return false;
        }

        if (this.IsFull())
            return false;


        return true;
    }

    /// <summary>
    /// Greys or restores the start, invite and AI buttons together and records the click state that
    /// the ban, start and AI checks read.
    /// </summary>
    public void ChangeStartBtn_Status(bool _isClicked)
    {
        this.isClickedStart = _isClicked;
        this.sprHiddenMode_Start.GrayScale(_isClicked);
        this.sprHiddenMode_Invite.GrayScale(_isClicked);
        this.sprInviteAI.GrayScale(_isClicked);
    }

    /// <summary>
    /// The confirmation text names the queue in queue matches; the confirm button calls
    /// OnClickLeftRoom.
    /// </summary>
    public void ShowPopUp_LeftRoom()
    {
        string strMessage = string.Empty;

        if (GlobalData.playMode.IsQueueMatch())
        {
            strMessage = LocalizationDB.StringFormat("{0} 대기열에서\\n나갈까요?", GlobalData.playMode.GetName());
        }
        else
        {
            strMessage = LocalizationDB.Dynamic("대기방을 나가시겠습니까?");
        }


        PopUpControl.inst.TwoButtonAlert(
            LocalizationDB.Dynamic("나가기"), 
            strMessage,
            new EventDelegate.Callback(OnClickLeftRoom),
            null
        );
    }

    /// <summary>
    /// Leaving is allowed only in NONE and WAIT; EXIT_BAN, COUNT_DOWN and START block it.
    /// </summary>
    public bool IsPossibleLeft()
    {
        if (this.Wait_Room_Status == WaitRoomStatus.EXIT_BAN
                                || this.Wait_Room_Status == WaitRoomStatus.COUNT_DOWN 
                                || this.Wait_Room_Status == WaitRoomStatus.START)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Status is checked again when the player confirms, because the countdown may have started
    /// while the popup was open.
    /// </summary>
    public void OnClickLeftRoom()
    {
        if (IsPossibleLeft())
            this.LeftRoom();
        else
            PopUpControl.inst.AlertNoCallback(LocalizationDB.Dynamic("곧 게임이 시작됩니다."));
    }

    /// <summary>
    /// Without a socket, the loading overlay is turned off and nothing else happens; with one, the
    /// leave request is sent and the loading overlay stays up.
    /// </summary>
    public void LeftRoom()
    {
        SoundManager.Instance.PlaySoundBGM(SoundBGMType.Lobby);

        if (Ingame_Socket.Instance != null)
        {
            Lobby_Request_Manager.Instance.LoadingOn();
            Ingame_Socket.Instance.LeftRoom(true);

            if (GlobalData.playMode.IsQueueMatch())
                Lobby_WaitingBonus.Instance.StopTimer();
        }
        else
        {
            Lobby_Request_Manager.Instance.LoadingOff();
        }
    }

    /// <summary>
    /// Only room-key rooms outside observer mode show owner marks. If the mode does not check
    /// ownership, the local user gets the mark and the owner buttons. Otherwise entry 0 is the
    /// owner, and the owner buttons are shown only if that entry is the local user.
    /// </summary>
    private void CheckOwnerBtn() {
        if (!GlobalData.playMode.IsNecessaryRoomKey())
            return;

        if (isObserverMode)
            return;

        if (!GlobalData.playMode.IsNecessaryCheckingOwner())
        {
            EnableOwnerMark(LobbyResult.user.userNum);

            objHiddenMode_Owner_Btn.SetActive(true);
            return;
        }

        if (this.joinUserList != null && this.joinUserList.Count > 0)
        {
            for (byte j = 0; j < this.joinUserList.Count; j += 1)
            {
                if (j == 0)
                {
                    arrJoinUser[j].transform.FindChild("Icon_WaitRoom_JoinUser_Owner").gameObject.SetActive(true);

                    if (joinUserList[j].userNum == LobbyResult.user.userNum)
                    {
                        this.isOwner = true;
                        this.objHiddenMode_Owner_Btn.SetActive(true);
                    }
                    else
                    {
                        this.isOwner = false;
                        this.objHiddenMode_Owner_Btn.SetActive(false);
                    }
                }
                else
                {
                    arrJoinUser[j].transform.FindChild("Icon_WaitRoom_JoinUser_Owner").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows the owner icon on every slot whose member has this userNum and hides it on the other
    /// filled slots; empty slots are not touched.
    /// </summary>
    private void EnableOwnerMark(long userNum) {
        if (this.joinUserList != null && this.joinUserList.Count > 0)
        {
            for (byte j = 0; j < this.joinUserList.Count; j += 1)
            {
                if (joinUserList[j].userNum == userNum)
                {
                    arrJoinUser[j].transform.FindChild("Icon_WaitRoom_JoinUser_Owner").gameObject.SetActive(true);
                }
                else
                {
                    arrJoinUser[j].transform.FindChild("Icon_WaitRoom_JoinUser_Owner").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Modes that hide the room key show "-" in place of the code.
    /// </summary>
    public void SetRoomCode(string _code)
    {
        if (GlobalData.playMode.IsHideRoomKey())
        {
            lbHiddenMode_Option_Code.text = LocalizationDB.StringFormat("방 코드 : {0}",

                    "-");
        }
        else
        {
            lbHiddenMode_Option_Code.text = LocalizationDB.StringFormat("방 코드 : {0}",

                    _code);
        }  
    }

    public void SetOptionTitle(string _text)
    {
        this.lbHiddenMode_Title.text = _text;
    }

    public void SetChatMessage(string message)
    {
        this.lbChatting_Message.text = message;
    }


    /// <summary>
    /// Resets the back-key state, opens the chat panel and passes on the restriction flag set
    /// through SetChatRestricted.
    /// </summary>
    public void OnClickChatButton()
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
        Lobby_Chatting.Instance.OnOpen();
        Lobby_Chatting.Instance.SetChatRestricted(this.isChatRestricted);
    }
}

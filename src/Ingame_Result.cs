/*
 * Runs the end-of-match result screen. For a versus match, SetResult fills the labels and stores
 * the reward amounts; for a scenario, SetResultSenario does the same. Both hide the animated
 * widgets and lay out the panel according to ResultStatus and getRecord. OnResultBasic then fades
 * in the basic panel and starts ShowRewardEffect once. That coroutine reveals the rows on a timer,
 * animates the reward counters, and ends with a rank-up or rank-down effect or by enabling the
 * buttons. The detail panel holds ten PlayStatusDetail rows that UpdatePlayerStatus refreshes, and
 * the player's Play Games achievements are reported from SetResult.
 */
#region

using BlackSurvival.Model;
using GooglePlayGames;
using Valvador.Http;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#endregion

public class Ingame_Result : Ingame_Panel<Ingame_Result>
{
    #region 파일 변수

    /// <summary>
    /// Two sibling panels cross-faded by ShowResultView: the summary for the local player and the
    /// per-player table.
    /// </summary>
    private Transform BasicResult;
    private Transform DetailResult;
    private Transform ThisTransform;

    private UISprite LeagueIcon;
    private UISprite LeagueLevel;
    private UILabel lbNickName;
    private UILabel lbRank;

    /// <summary>
    /// The three reward slots are used in a fixed order: index 0 is rank points, index 1 is gold,
    /// and index 2 is gems in a scenario or the record reward when getRecord is set.
    /// </summary>
    private Transform[] transReward;
    private UISprite[] sprRewardImg;
    private UILabel[] lbRewardTitle;
    private UILabel[] lbInfoTitle;
    private UILabel[] lbRewardValue;
    private UILabel[] lbInfoValue;
    
    private UITexture MainTexture;

    private GameObject objChatBtn;
    private GameObject objDetailBtn;

    private Transform transEndBtn;

    private Transform detailEndBtn;

    /// <summary>
    /// Pause in seconds between revealed rows in ShowRewardEffect; the versus info rows use 70
    /// percent of it, so 0.28 seconds.
    /// </summary>
    private float activeDelayTime = 0.4f;

    /// <summary>
    /// Set from outside through SetServerClose; LeftRoomAndGoToLobby reads it only in scenario
    /// mode, to send the player to the title scene instead of the lobby.
    /// </summary>
    private bool isServerClose;
    
    /// <summary>
    /// SetResultSenario sets this to SCENARIO; the layout setters, SetBtnActve, OnResultDetail and
    /// ShowRewardEffect all branch on it, so it must hold its final value before those run.
    /// </summary>
    private Result_Status resultStatus;
    public Result_Status ResultStatus
    {
        get { return resultStatus; }
        set { resultStatus = value; }
    }

    private bool isRankUp = false;
    public bool IsRankDown { get; set; }

    /// <summary>
    /// Besides storing the flag, setting it to true marks new post as arrived, but only while the
    /// user's league is below DRAGON5. SetResult assigns the after-match league before setting
    /// this, so that is the league compared.
    /// </summary>
    public bool IsRankUp
    {
        get { return isRankUp; }
        set
        {
            isRankUp = value;
            // 랭크업을 했으면서, 다이아몬드 이상 등급이 아닌 경우에 n자리 표시
            if (value == true && LobbyResult.user.league < League.DRAGON5)
            {
                LobbyResult.user.newPostArrived = true;
            }
        }
    }

    private bool isSawResultEffect = false;

    /// <summary>
    /// Set at the start of ShowRewardEffect so that reopening the basic view through OnResultBasic
    /// does not replay the reveal sequence.
    /// </summary>
    public bool IsSawResultEffect
    {
        get { return isSawResultEffect; }
        set { isSawResultEffect = value; }
    }

    /// <summary>
    /// Copied from the battle result before any layout setter runs, because SetRewardTitle,
    /// SetRewardPos and SetRewardImg switch the third reward slot to the record layout when it is
    /// true.
    /// </summary>
    private bool getRecord = false;

    ///기록에 대한 일회성 체크
    private bool getGem = false;

    /// <summary>
    /// Remembers which panel ShowResultView last showed, so the back key can step from the detail
    /// panel back to the summary instead of asking to leave.
    /// </summary>
    private View currentView;

    /// <summary>
    /// 보상골드
    /// </summary>
    private int duel_Reward_Gold = 0;

    /// <summary>
    /// 보상랭크포인트
    /// </summary>
    private int duel_Reward_RankPoint = 0;

    private int duel_Reward_Gem = 0;

    //시나리오 전용
    private bool isSuccessScenario;

    public bool IsSuccessScenario
    {
        get { return isSuccessScenario; }
        set { isSuccessScenario = value; }
    }

    /// <summary>
    /// Filled lazily with the Play Games singleton in CheckAchievement or SuccessHacking; on
    /// desktop both return before assigning it, so GetAchievement is never reached there.
    /// </summary>
    private PlayGamesPlatform Achievement;

    #endregion

    #region Private class

    /// <summary>
    /// Ten row views, in the order of the Result_01 to Result_10 children, created by InitDetailUI
    /// during _Awake.
    /// </summary>
    private PlayStatusDetail[] PlayStatusDetails;

    /// <summary>
    /// Caches the widgets of one detail-table row and formats one player's FieldCharacterStatus
    /// into them; copies of this struct share the same widget references.
    /// </summary>
    private struct PlayStatusDetail
    {
        public string nickname;
        Transform Parent;

        private UISprite RankIcon;
        private UISprite SeasonRewardIcon;
        private UILabel RankLabel;
        private UISprite CharProfile;
        private UILabel NickName;
        private UILabel Description;
        private UILabel Level;
        private UILabel TopFaimilarityType;
        private UILabel TopFaimilarity;
        private UILabel UserKill;
        private UILabel UserDamage;
        private UILabel MonsterKill;
        private UILabel MonsterDamage;

        private GameObject ingIcon;

        /// <summary>
        /// Looks up every child by a fixed relative path under the row; a missing child makes
        /// FindChild return null, and the chained GetComponent then throws, so the row prefab must
        /// keep these names.
        /// </summary>
        public PlayStatusDetail(Transform _Target)
        {
            nickname = string.Empty;
            Parent = _Target;
            RankIcon = Parent.FindChild("RankIcon").GetComponent<UISprite>();
            SeasonRewardIcon = Parent.FindChild("Spr_SeasonReward").GetComponent<UISprite>();
            RankLabel = Parent.FindChild("Label_RankText").GetComponent<UILabel>();
            CharProfile = Parent.FindChild("Pic").GetComponent<UISprite>();
            NickName = Parent.FindChild("Label_NickName").GetComponent<UILabel>();
            Description = Parent.FindChild("Label_Description").GetComponent<UILabel>();
            Level = Parent.FindChild("Label_Level/Label_Value").GetComponent<UILabel>();
            TopFaimilarityType = Parent.FindChild("Label_Skill").GetComponent<UILabel>();
            TopFaimilarity = Parent.FindChild("Label_Skill/Label_Value").GetComponent<UILabel>();
            UserKill = Parent.FindChild("Label_UserKill/Label_KillCount").GetComponent<UILabel>();
            UserDamage = Parent.FindChild("Label_UserKill/Label_Damage").GetComponent<UILabel>();
            MonsterKill = Parent.FindChild("Label_MobKill/Label_KillCount").GetComponent<UILabel>();
            MonsterDamage = Parent.FindChild("Label_MobKill/Label_Damage").GetComponent<UILabel>();
            ingIcon = Parent.FindChild("GameJungIcon").gameObject;
        }

        private void Init()
        {
            CharProfile.spriteName = GameDB.character.GetProfileSprite(0);
            SetupRank(0);
            SetSeasonReward(0);
            NickName.text = string.Empty;
            Level.text = "??";
            TopFaimilarityType.text = "???";
            TopFaimilarity.text = "??";
            UserKill.text = "??";
            UserDamage.text = "( Damage : ??? )";
            MonsterKill.text = "??";
            MonsterDamage.text = "( Damage : ??? )";

            ingIcon.SetActive(false);
            SetupDeadReason(null);
        }

        public void OnUserLeft()
        {
            NickName.color = Color.gray;
        }

        /// <summary>
        /// Fills the row from one player's status, casting the numeric stats to int for display;
        /// the damage strings use the localized "( Damage : {0} )" format, so 152.7 damage shows as
        /// "( Damage : 152 )".
        /// </summary>
        public void SetupInfo(FieldCharacterStatus _Data)
        {
            CharProfile.spriteName = GameDB.character.GetProfileSprite(_Data.activeCharacterSkinType);
            SetupRank(_Data.showRank);
            SetSeasonReward(_Data.leagueBorder);
            nickname = _Data.userNickname;
            NickName.text = _Data.userNickname;
            Level.text = ((int)_Data.fieldCharacterLevel).ToString();
            TopFaimilarityType.text = _Data.bestFamiliarityWeaponType.GetName();
            TopFaimilarity.text = ((int)_Data.bestFamiliarity).ToString();
            UserKill.text = _Data.characterKillCount.ToString();
            UserDamage.text = LocalizationDB.StringFormat("( Damage : {0} )", (int)_Data.totalDamageToCharacter);
            MonsterKill.text = _Data.monsterKillCount.ToString();
            MonsterDamage.text = LocalizationDB.StringFormat("( Damage : {0} )", (int)_Data.totalDamageToMonster);

            SetupDeadReason(_Data);
        }

        public Transform GetParent()
        {
            return Parent;
        }

        /// <summary>
        /// A border of 0 hides the season badge; any other value picks a sprite by number, so 3
        /// selects "Ingame_Result_Icon_Season_3".
        /// </summary>
        private void SetSeasonReward(int leagueBorder)
        {
            if (leagueBorder == 0)
            {
                SeasonRewardIcon.gameObject.SetActive(false);
            }
            else
            {
                SeasonRewardIcon.gameObject.SetActive(true);
                SeasonRewardIcon.spriteName = string.Format("Ingame_Result_Icon_Season_{0}", leagueBorder);
            }
        }

        /// <summary>
        /// 0=>점수 획득 실패,
        /// 1=>우승, 2=>2등, 3=>3등, 4=>4등,
        /// 5=>5등, 6=>6등, 7=>7등, 8=>8등,
        /// 9=>9등, 10=>10등,
        /// </summary>
        private void SetupRank(int _Rank)
        {
            // The default case below deactivates the icon, so a row reused for a ranked player
            // must turn it back on first.
            if (!RankIcon.gameObject.activeSelf)
                RankIcon.gameObject.SetActive(true);

            switch (_Rank)
            {
                case 1:
                    RankLabel.text = string.Empty;
                    RankIcon.spriteName = "Ingame_Result_Icon_1st";
                    RankIcon.transform.localPosition = GlobalConfig.posV3_Result_Rank_Custom;
                    ingIcon.SetActive(false);
                    break;
                case 2:
                    RankLabel.text = string.Empty;
                    RankIcon.spriteName = "Ingame_Result_Icon_2nd";
                    RankIcon.transform.localPosition = GlobalConfig.posV3_Result_Rank_Custom;
                    ingIcon.SetActive(false);
                    break;
                case 3:
                    RankLabel.text = string.Empty;
                    RankIcon.spriteName = "Ingame_Result_Icon_3nd";
                    RankIcon.transform.localPosition = GlobalConfig.posV3_Result_Rank_Custom;
                    ingIcon.SetActive(false);
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                // Ranks 4 through 11 share one icon and show the number in the label, so rank 7
                // displays "7" on the generic icon.
                case 10:
                case 11:
                    RankLabel.text = _Rank.ToString();
                    RankIcon.spriteName = "Ingame_Result_Icon_4nd";
                    RankIcon.transform.localPosition = GlobalConfig.posV3_Result_Rank_Custom;
                    ingIcon.SetActive(false);
                    break;
                // Any other rank, including 0 and negatives, hides the rank icon and shows the
                // in-progress icon instead.
                default:
                    RankLabel.text = string.Empty;
                    RankIcon.gameObject.SetActive(false);
                    ingIcon.SetActive(true);
                    break;
            }

            // Resizes the icon widget to the native size of the sprite chosen above, since the
            // first-place to third-place sprites and the generic one can differ in size.
            RankIcon.MakePixelPerfect();
        }

        /// <summary>
        /// Rank 1 takes priority and shows the winner text even if a death reason exists; with no
        /// death reason the player is treated as still in the game; otherwise the death reason
        /// produces the game-over message for that nickname.
        /// </summary>
        private void SetupDeadReason(FieldCharacterStatus _Data)
        {
            if (_Data.rank == 1)
            {
                Description.text = LocalizationDB.Dynamic("우승");
                return;
            }

            if (_Data.deadReasonResult == null)
            {
                Description.text = LocalizationDB.Dynamic("게임중");
                return;
            }

            Description.text = _Data.deadReasonResult.GetDeadReasonString(DeadReasonResult.MsgType.GameOverMessage, _Data.userNickname);
        }
    }

    #endregion

    /// <summary>
    /// Nicknames reported through UserLeft; they are only applied, as gray names, during the next
    /// UpdatePlayerStatus.
    /// </summary>
    private List<string> leftUserNicknames = new List<string>();

    #region 초기화

    /// <summary>
    /// 여기서 Init상속하지 말고 OnPage나 OnActive에서 불러올것
    /// </summary>
    protected override void _Awake()
    {
        // Resets the per-match flags and caches every widget used later, so the rest of the class
        // assumes this hierarchy exists and never searches for it again.
        isRankUp = false;
        getRecord = false;

        ThisTransform = transform;

        BasicResult = ThisTransform.FindChild("BasicResult");
        // DetailResult must be found before InitDetailUI runs, because the rows are looked up
        // beneath it.
        DetailResult = ThisTransform.FindChild("DetailResult");
        
        //기본 정보 UI
        InitDetailUI();

        objChatBtn = BasicResult.transform.FindChild("Btn_Chat").gameObject;
        objDetailBtn = BasicResult.transform.FindChild("Btn_Detail").gameObject;
        transEndBtn = BasicResult.transform.FindChild("Btn_End");

        LeagueIcon = BasicResult.FindChild("Spr_LeagueGrade").GetComponent(typeof(UISprite)) as UISprite;
        LeagueLevel = BasicResult.FindChild("Spr_LeagueGradeRank").GetComponent(typeof(UISprite)) as UISprite;
        lbNickName = BasicResult.FindChild("Label_NickName").GetComponent(typeof(UILabel)) as UILabel;
        lbRank = BasicResult.FindChild("Label_Rank").GetComponent(typeof(UILabel)) as UILabel;

        MainTexture = BasicResult.FindChild("Tx_Character").GetComponent(typeof(UITexture)) as UITexture;

        // 디테일 씬 X 버튼 컴포넌트
        detailEndBtn = DetailResult.FindChild("Btn_End");

        // Each slot's transform and sprite are on the same Reward_0N object, while its title and
        // value labels are its children.
        transReward = new Transform[3];
        transReward[0] = BasicResult.FindChild("InfoBack/Reward_01");
        transReward[1] = BasicResult.FindChild("InfoBack/Reward_02");
        transReward[2] = BasicResult.FindChild("InfoBack/Reward_03");

        sprRewardImg = new UISprite[3];
        sprRewardImg[0] = BasicResult.FindChild("InfoBack/Reward_01").GetComponent(typeof(UISprite)) as UISprite;
        sprRewardImg[1] = BasicResult.FindChild("InfoBack/Reward_02").GetComponent(typeof(UISprite)) as UISprite;
        sprRewardImg[2] = BasicResult.FindChild("InfoBack/Reward_03").GetComponent(typeof(UISprite)) as UISprite;

        lbRewardTitle = new UILabel[3];
        lbRewardTitle[0] = BasicResult.FindChild("InfoBack/Reward_01/Label_Text").GetComponent(typeof(UILabel)) as UILabel;
        lbRewardTitle[1] = BasicResult.FindChild("InfoBack/Reward_02/Label_Text").GetComponent(typeof(UILabel)) as UILabel;
        lbRewardTitle[2] = BasicResult.FindChild("InfoBack/Reward_03/Label_Text").GetComponent(typeof(UILabel)) as UILabel;

        lbInfoTitle = new UILabel[3];
        lbInfoTitle[0] = BasicResult.FindChild("InfoBack/Info_01/Label_Text").GetComponent(typeof(UILabel)) as UILabel;
        lbInfoTitle[1] = BasicResult.FindChild("InfoBack/Info_02/Label_Text").GetComponent(typeof(UILabel)) as UILabel;
        lbInfoTitle[2] = BasicResult.FindChild("InfoBack/Info_03/Label_Text").GetComponent(typeof(UILabel)) as UILabel;

        lbInfoValue = new UILabel[3];
        lbInfoValue[0] = BasicResult.FindChild("InfoBack/Info_01/Label_Value").GetComponent(typeof(UILabel)) as UILabel;
        lbInfoValue[1] = BasicResult.FindChild("InfoBack/Info_02/Label_Value").GetComponent(typeof(UILabel)) as UILabel;
        lbInfoValue[2] = BasicResult.FindChild("InfoBack/Info_03/Label_Value").GetComponent(typeof(UILabel)) as UILabel;

        lbRewardValue = new UILabel[3];
        lbRewardValue[0] = BasicResult.FindChild("InfoBack/Reward_01/Label_Value").GetComponent(typeof(UILabel)) as UILabel;
        lbRewardValue[1] = BasicResult.FindChild("InfoBack/Reward_02/Label_Value").GetComponent(typeof(UILabel)) as UILabel;
        lbRewardValue[2] = BasicResult.FindChild("InfoBack/Reward_03/Label_Value").GetComponent(typeof(UILabel)) as UILabel;

        // Replaces the list created by the field initializer, so each panel instance starts with
        // no departed users.
        leftUserNicknames = new List<string>();
    }

    private void InitDetailUI()
    {
        // Names are formatted with two digits, so i = 1 finds "Panel_Rank/Grid/Result_01" and i =
        // 10 finds "Result_10", stored at indexes 0 and 9.
        PlayStatusDetails = new PlayStatusDetail[10];
        for (int i = 1; i <= 10; i++)
        {
            PlayStatusDetails[i - 1] = new PlayStatusDetail(DetailResult.FindChild(string.Format("Panel_Rank/Grid/Result_{0:00}", i)));
        }
    }

    #endregion

    #region 세부정보 표시

    /// <summary>
    /// Shows the summary panel, marks the back key as idle, and applies the player's skin texture.
    /// The reveal coroutine starts only the first time; later calls only switch the view back.
    /// </summary>
    public void OnResultBasic()
    {
        AddOption(Options.Static);
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
        
        SetCharacterSkin();
        ShowResultView(View.BASIC);

        // A later call after the sequence has already played skips the animation and leaves the
        // widgets as they ended.
        if (!IsSawResultEffect)
            StartCoroutine(ShowRewardEffect());
    }

    /// <summary>
    /// Adds an Escape key binding to the detail close button only once, because the GetComponent
    /// check prevents duplicates when the detail view is opened again.
    /// </summary>
    public void OnResultDetail()
    {
        if (detailEndBtn.GetComponent<UIKeyBinding>() == null)
        {
            var _KeyBinding = detailEndBtn.gameObject.AddComponent<UIKeyBinding>();
            _KeyBinding.keyCode = KeyCode.Escape;
        }

        GlobalData.BackKeyStatusInScence = BackKeyStatus.CONFIRM;
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);

        // The key status and click sound above are applied even when these early returns leave the
        // summary panel showing.
        if (IsRankUp == true)
            return;
        if (ResultStatus == Result_Status.SCENARIO)
            //시나리오는 디테일이 없어요
            return;

        // Asks the socket for the current battle status before switching views; the detail rows
        // are filled when UpdatePlayerStatus is called with that data.
        Ingame_Socket.Instance.BattleStatus();
        ShowResultView(View.DETAIL);
    }

    /// <summary>
    /// Fades the requested panel in and the other one out over the 0.2 seconds set by CheckTween,
    /// then records the choice for OnClickBackKey.
    /// </summary>
    private void ShowResultView(View view)
    {
        if (view == View.DETAIL)
        {
            CheckTween(DetailResult).PlayForward();
            CheckTween(BasicResult).PlayReverse();
        }
        else
        {
            CheckTween(BasicResult).PlayForward();
            CheckTween(DetailResult).PlayReverse();
        }

        currentView = view;
    }

    /// <summary>
    /// From the detail view the back key returns to the summary panel; from the summary it asks for
    /// confirmation before leaving.
    /// </summary>
    public void OnClickBackKey()
    {
        if (currentView == View.DETAIL)
        {
            OnResultBasic();
            return;
        }

        var title = LocalizationDB.Dynamic("종료");
        var message = LocalizationDB.Dynamic("로비로 이동하시겠습니까?");
        // The confirm callback calls OnClickEndLastShow through the singleton, so its guards
        // against rank-up and double clicks still apply.
        PopUpControl.inst.TwoButtonAlert(title, message, delegate { 
                Ingame_Panel<Ingame_Result>.inst.OnClickEndLastShow();
        });
    }
    #endregion

   
    
    #region [Set 함수들]

    private void SetCharacter(int _Type)
    {
        if (MainTexture != null)
        {
            MainTexture.mainTexture = GameDB.character.GetSkinTexture(_Type);
        }
    }

    public void SetServerClose(bool _flag)
    {
        isServerClose = _flag;
    }

    public bool GetServerClose()
    {
        return isServerClose;
    }

    /// <summary>
    /// Fills the versus result. The rank points and gold are stored for ShowRewardEffect to count
    /// up to later, and the user's league and points in LobbyResult are updated right away.
    /// </summary>
    public void SetResult(BattleResult _Result)
    {
        // Must come first, because CheckAchievement does not use it but the layout setters below
        // do.
        getRecord = _Result.getRecord;
        CheckAchievement(_Result);
        
        #region Result BG Effect

        InitBeforeResultEffect();

        #endregion

        #region 디테일 설정

        // These setters branch on ResultStatus and getRecord; here ResultStatus keeps whatever
        // value it already has.
        SetInfoPos();
        SetInfoTitle();
        SetRewardTitle();
        SetRewardPos();
        SetRewardImg();
        SetEndBtnPos();
        SetLeagueImg(LobbyResult.user.league);

        Singleton<EventLogger>.inst.LogGameResult(Ingame.inst.player.SkinType, _Result.rank);

        #endregion

        #region 베이직 설정

        lbNickName.text = Ingame.inst.player.GetMyNickname();
        lbRank.text = LocalizationDB.StringFormat("{0}위", _Result.showRank);

        lbInfoValue[0].text = _Result.playerCount.ToString();
        lbInfoValue[1].text = _Result.playerKillCount.ToString();
        lbInfoValue[2].text = _Result.monsterKillCount.ToString();
        // The value labels start at "+0"; the real amounts are shown only when
        // GageUpRewardTextEffect finishes.
        lbRewardValue[0].text = "+0";
        duel_Reward_RankPoint = _Result.gainedRankPoint;

        lbRewardValue[1].text = "+0";
        duel_Reward_Gold = _Result.gainedGold;

        // League and points are changed locally so the lobby shows them without another fetch; the
        // points are added, so gaining 25 from 1200 gives 1225.
        LobbyResult.user.league = _Result.afterLeague;
        LobbyResult.user.leaguePoint += _Result.gainedRankPoint;
        if (getRecord)
        {
            GlobalData.LobbyStartStatus = LobbyStatusAtStartScene.DISCOVER_RECORD;
        }

        CheckUserBoosterItem();

        #endregion

        // While placement is still running, no rank change is shown and the icon shows unranked.
        if (LobbyResult.isAssigningLeague)
        {
            IsRankDown = false;
            IsRankUp = false;
            // "배치중"
            Ingame_Panel<Ingame_Result>.inst.SetLeagueImg(League.NONE);
        }
        else if (_Result.carnivBattleTenCount == 10 && Ingame.inst.game.PlayMode == PlayMode.RANK)
        {
            // "배치완료"
            IsRankUp = true;
            IsRankDown = false;
            Ingame_Panel<Ingame_Result>.inst.SetLeagueImg(League.NONE); // 랭크업 애니메이션 이전에 무등급으로 보여준다
            LeagueLevel.gameObject.SetActive(false);
        }
        else if (_Result.afterLeague > _Result.beforeLeague)
        {
            IsRankUp = true;
            IsRankDown = false;
            Ingame_Panel<Ingame_Result>.inst.SetLeagueImg(_Result.beforeLeague);
        }
        else if (_Result.afterLeague < _Result.beforeLeague)
        {
            IsRankDown = true;
            IsRankUp = false;
            Ingame_Panel<Ingame_Result>.inst.SetLeagueImg(_Result.beforeLeague); // 랭크업 애니메이션 이전에 전등급으로 보여준다
            // "강등"
        }
        else
        {
            IsRankUp = false;
            IsRankDown = false;
            Ingame_Panel<Ingame_Result>.inst.SetLeagueImg(_Result.beforeLeague);
        }
    }

    /// <summary>
    /// Scenario counterpart of SetResult. It needs LobbyResult.scenarioData to hold at least one
    /// entry, because the first entry's goal fills the first info value.
    /// </summary>
    public void SetResultSenario(bool isSuccess)
    {
        InitBeforeResultEffect();
        // ResultStatus is switched to SCENARIO on the next lines, before the layout setters run,
        // so they choose the scenario positions and sprites.
        IsSuccessScenario = isSuccess;

        //시나리오 전용
        ResultStatus = Result_Status.SCENARIO;

        SetInfoPos();
        SetInfoTitle();
        SetRewardTitle();
        SetRewardPos();
        SetRewardImg();
        SetEndBtnPos();
        SetLeagueImg(LobbyResult.user.league);
        var ScenarioInfos = LobbyResult.scenarioData.GetScenarioData();

        #region 베이직 설정

        lbNickName.text = LobbyResult.user.nickname;
        lbInfoValue[0].text = ScenarioInfos[0].goal;
        lbInfoValue[1].text = string.Empty;

        // Both outcomes log an event for every scenario entry and reset all three reward values to
        // "+0"; on success, ShowRewardEffect fetches the actual rewards later.
        if (IsSuccessScenario)
        {
            for (int i = 0; i < ScenarioInfos.Count; i++)
            {
                Singleton<EventLogger>.inst.LogScenarioClear(ScenarioInfos[i]);
            }

            lbRank.text = string.Format("CLEAR");
            SetScenarioReward(true);
        }
        else
        {
            for (int i = 0; i < ScenarioInfos.Count; i++)
            {
                Singleton<EventLogger>.inst.LogScenarioFailed(ScenarioInfos[i]);
            }

            lbRank.text = string.Format("FAIL");
            SetScenarioReward(false);
        }

        #endregion
    }

    #endregion

    #region [UI관련 함수들 정리하기]
    
    /// <summary>
    /// Reuses the target's TweenAlpha or adds one, and resets it to fade from 0 to 1 over 0.2
    /// seconds each time; PlayForward fades in and PlayReverse fades out.
    /// </summary>
    public TweenAlpha CheckTween(Transform _Target)
    {
        TweenAlpha _Alpha;

        if (_Target.GetComponent<TweenAlpha>() != null)
        {
            _Alpha = _Target.GetComponent<TweenAlpha>();
        }
        else
        {
            _Alpha = _Target.gameObject.AddComponent<TweenAlpha>();
        }
        _Alpha.from = 0f;
        _Alpha.to = 1f;
        _Alpha.duration = 0.2f;

        return _Alpha;
    }

    /// <summary>
    /// Fills the ten detail rows from the players' statuses in ascending rank order. A row is
    /// hidden when the list is shorter than ten or when its entry is null.
    /// </summary>
    public void UpdatePlayerStatus(List<FieldCharacterStatus> _FieldCharacterStatus)
    {
        // OrderBy keeps the original order for equal ranks, so two players both at rank 0 appear
        // in the order the server sent them.
        _FieldCharacterStatus = _FieldCharacterStatus.OrderBy(x => x.rank).ToList();
        
        for (var i = 0; i < 10; i++)
        {
            // Detail is a copy of the struct. SetupInfo writes nickname on this copy, and that
            // copy is what the departed-user check reads; the label changes reach the scene
            // because the widget references are shared.
            PlayStatusDetail Detail;
            try
            {
                Detail = PlayStatusDetails[i];
            }
            catch (Exception e)
            {
                ArchLogger.Exception(e);
                continue;
            }

            // With six players, rows 6 through 9 are hidden on every update, so a row is only
            // visible for an entry in the current list.
            if (i >= _FieldCharacterStatus.Count)
            {
                Detail.GetParent().gameObject.SetActive(false);
                continue;
            }

            var _Data = _FieldCharacterStatus[i];

            if (_Data == null)
            {
                Detail.GetParent().gameObject.SetActive(false);
                continue;
            }

            // 정보를 갱신한다.
            Detail.GetParent().gameObject.SetActive(true);
            Detail.SetupInfo(_Data);

            // 나간 유저 이름이면 회색으로 보여준다.
            if (leftUserNicknames.Contains(Detail.nickname))
            {
                Detail.OnUserLeft();
            }
        }
    }

    /// <summary>
    /// Records the nickname at most once; the row turns gray only on the next UpdatePlayerStatus
    /// call.
    /// </summary>
    public void UserLeft(string nickname)
    {
        if (!leftUserNicknames.Contains(nickname))
        {
            leftUserNicknames.Add(nickname);
        }
    }

    /// <summary>
    /// Hides the buttons, rank label, info rows, reward images and reward titles so that
    /// ShowRewardEffect can reveal them in order. The reward value labels are not hidden here;
    /// GageUpRewardTextEffect activates them.
    /// </summary>
    private void InitBeforeResultEffect()
    {
        objDetailBtn.SetActive(false);
        objChatBtn.SetActive(false);
        transEndBtn.gameObject.SetActive(false);

        lbRank.gameObject.SetActive(false);

        lbInfoTitle[0].gameObject.SetActive(false);
        lbInfoTitle[1].gameObject.SetActive(false);
        lbInfoTitle[2].gameObject.SetActive(false);
        lbInfoValue[0].gameObject.SetActive(false);
        lbInfoValue[1].gameObject.SetActive(false);
        lbInfoValue[2].gameObject.SetActive(false);

        sprRewardImg[0].gameObject.SetActive(false);
        sprRewardImg[1].gameObject.SetActive(false);
        sprRewardImg[2].gameObject.SetActive(false);
        lbRewardTitle[0].gameObject.SetActive(false);
        lbRewardTitle[1].gameObject.SetActive(false);
        lbRewardTitle[2].gameObject.SetActive(false);
    }

    /// <summary>
    /// Reveal sequence for the summary panel, started by OnResultBasic. It shows the rank, then the
    /// info rows, then the reward slots with counting numbers, and finally either a rank effect or
    /// the buttons.
    /// </summary>
    public IEnumerator ShowRewardEffect()
    {
        IsSawResultEffect = true;
        // The summary panel may still be fully transparent when this starts; it is faded in only
        // if its alpha is exactly 0.
        if (BasicResult.GetComponent<UIWidget>().alpha == 0)
        {
            CheckTween(BasicResult).PlayForward();
        }

        yield return new WaitForSeconds(activeDelayTime);

        EffectControl.Text_Effect(lbRank, 0.4f);
        if (ResultStatus == Result_Status.SCENARIO)
        {
            yield return new WaitForSeconds(activeDelayTime);
            EffectControl.Text_Effect(lbInfoTitle[0], 0.4f);

            yield return new WaitForSeconds(activeDelayTime);
            EffectControl.Text_Effect(lbInfoValue[0], 0.4f);

            yield return new WaitForSeconds(activeDelayTime);

            // A failed scenario shows all three rewards as "+0" with no server calls.
            if (!IsSuccessScenario)
            {
                sprRewardImg[0].gameObject.SetActive(true);
                lbRewardValue[0].text = "+0";
                EffectControl.Text_Effect(lbRewardTitle[0], 0.4f);
                EffectControl.Text_Effect(lbRewardValue[0], 0.4f);

                yield return new WaitForSeconds(activeDelayTime);
                sprRewardImg[1].gameObject.SetActive(true);
                lbRewardValue[1].text = "+0";
                EffectControl.Text_Effect(lbRewardTitle[1], 0.4f);
                EffectControl.Text_Effect(lbRewardValue[1], 0.4f);
                yield return new WaitForSeconds(activeDelayTime);
                sprRewardImg[2].gameObject.SetActive(true);
                lbRewardValue[2].text = "+0";
                EffectControl.Text_Effect(lbRewardTitle[2], 0.4f);
                EffectControl.Text_Effect(lbRewardValue[2], 0.4f);
            }
            else
            {
                List<ScenarioInfo> ScenarioInfos = LobbyResult.scenarioData.GetScenarioData();

                //보상처리
                int xp = 0;
                int gold = 0;
                int gem = 0;
                // Sends one clear request per scenario entry in turn, waiting for each to finish.
                // A null result skips that entry's reward, its SetClear call and the local balance
                // updates, while the others still count.
                for (int i = 0; i < ScenarioInfos.Count; i++)
                {
                    using (HttpRequest req = ScenarioApi.ScenarioClear(Convert.ToInt32(ScenarioInfos[i].id)))
                    {
                        yield return StartCoroutine(req);
                        ScenarioApi.ScenarioClearResult result = ApiRequestHandler.Process<ScenarioApi.ScenarioClearResult>(req);
                        
                        if (result != null)
                        {
                            xp += result.taskReward.rankPoint;
                            gold += result.taskReward.gold;
                            gem += result.taskReward.gem;

                            ScenarioInfos[i].SetClear();
                            LobbyResult.user.leaguePoint += result.taskReward.rankPoint;
                            LobbyResult.user.gold += result.taskReward.gold;
                            LobbyResult.user.gem += result.taskReward.gem;
                        }
                    }
                }
                
                // The counters show the summed totals; for example, two entries giving 10 and 15
                // rank points count up to "+25". With an empty list nothing here is revealed.
                if (ScenarioInfos.Count > 0)
                {
                    sprRewardImg[0].gameObject.SetActive(true);
                    EffectControl.Text_Effect(lbRewardTitle[0], 0.4f);
                    
                    if (xp != 0)
                        SoundManager.Instance.PlaySoundFX(SoundFXType.RESULT_NUMBER);

                    yield return new WaitForSeconds(activeDelayTime);
                    // The counter coroutines are started and not awaited, so the next slot begins
                    // revealing while the previous number is still rolling.
                    StartCoroutine(GageUpRewardTextEffect(lbRewardValue[0], xp, EffectControl.GetNumbLength(xp)));

                    sprRewardImg[1].gameObject.SetActive(true);
                    EffectControl.Text_Effect(lbRewardTitle[1], 0.4f);
                    
                    if (gold != 0)
                        SoundManager.Instance.PlaySoundFX(SoundFXType.RESULT_NUMBER);
                    yield return new WaitForSeconds(activeDelayTime);
                    StartCoroutine(GageUpRewardTextEffect(lbRewardValue[1], gold, EffectControl.GetNumbLength(gold)));
                    sprRewardImg[2].gameObject.SetActive(true);
                    EffectControl.Text_Effect(lbRewardTitle[2], 0.4f);
                    
                    if (gem != 0)
                        SoundManager.Instance.PlaySoundFX(SoundFXType.RESULT_NUMBER);
                    yield return new WaitForSeconds(activeDelayTime);
                    StartCoroutine(GageUpRewardTextEffect(lbRewardValue[2], gem, EffectControl.GetNumbLength(gem)));
                }
            }
        }
        else
        {

            yield return new WaitForSeconds(activeDelayTime);
            EffectControl.Text_Effect(lbInfoTitle[0], activeDelayTime);
            EffectControl.Text_Effect(lbInfoValue[0], activeDelayTime);

            // The versus info rows appear 0.4, 0.28 and 0.28 seconds apart.
            yield return new WaitForSeconds(activeDelayTime * 0.7f);
            EffectControl.Text_Effect(lbInfoTitle[1], activeDelayTime);
            EffectControl.Text_Effect(lbInfoValue[1], activeDelayTime);

            yield return new WaitForSeconds(activeDelayTime * 0.7f);
            EffectControl.Text_Effect(lbInfoTitle[2], activeDelayTime);
            EffectControl.Text_Effect(lbInfoValue[2], activeDelayTime);
            
            yield return new WaitForSeconds(activeDelayTime);
            sprRewardImg[0].gameObject.SetActive(true);
            EffectControl.Text_Effect(lbRewardTitle[0], activeDelayTime);
            
            // During placement, the rank-point slot shows the remaining games instead of a number;
            // with 3 games played it reports 7 left, and the label is widened from 102 to 222 to
            // fit the text.
            if (LobbyResult.isAssigningLeague)
            {
                lbRewardValue[0].text = LocalizationDB.StringFormat("배치중 ({0}판 남음)", 10 - LobbyResult.carnivorousTenPlay);
                lbRewardValue[0].width = 222;
            }
            else
            {
                lbRewardValue[0].width = 102;
                SoundManager.Instance.PlaySoundFX(SoundFXType.RESULT_NUMBER);
                StartCoroutine(GageUpRewardTextEffect(lbRewardValue[0], duel_Reward_RankPoint, EffectControl.GetNumbLength(duel_Reward_RankPoint)));
            }
            yield return new WaitForSeconds(activeDelayTime);
            
            sprRewardImg[1].gameObject.SetActive(true);
            EffectControl.Text_Effect(lbRewardTitle[1], activeDelayTime);

            yield return new WaitForSeconds(activeDelayTime);
            SoundManager.Instance.PlaySoundFX(SoundFXType.RESULT_NUMBER);
            StartCoroutine(GageUpRewardTextEffect(lbRewardValue[1], duel_Reward_Gold, EffectControl.GetNumbLength(duel_Reward_Gold)));
            
            // The third slot appears only when getRecord is set; passing 9999 as the length makes
            // GageUpRewardTextEffect show the character code instead of a number.
            if (getRecord == true)
            {
                sprRewardImg[2].gameObject.SetActive(true);
                EffectControl.Text_Effect(lbRewardTitle[2], 0.4f);
                SoundManager.Instance.PlaySoundFX(SoundFXType.RESULT_NUMBER);
                yield return new WaitForSeconds(activeDelayTime);
                StartCoroutine(GageUpRewardTextEffect(lbRewardValue[2], 0, 9999));
            }

        }

        // IsRankUp has stayed true since SetResult, which keeps the detail, chat and exit handlers
        // blocked until this point. It is cleared before the 0.8 second wait and the rank-up
        // effect.
        if (IsRankUp == true)
        {
            IsRankUp = false;

            yield return new WaitForSeconds(activeDelayTime * 2f);

            Singleton<EventLogger>.inst.AchievedRank(LobbyResult.user.league);

            RankUpEffect.Instance.ShowRankUpEffect();
        }
        else if (IsRankDown == true)
        {
            yield return new WaitForSeconds(activeDelayTime * 2f);

            RankDownEffect.Instance.ShowRankDownEffect();
        }
        else
        {
            // Only the no-rank-change path enables the buttons here.
            SetBtnActve();
        }
    }

    /// <summary>
    /// Rolls random numbers into the label every addTime seconds until curTime reaches totalTime,
    /// then writes the final value. Each step starts a new coroutine with the advanced curTime
    /// instead of looping; with the defaults that is 34 random frames before the final text.
    /// </summary>
    private IEnumerator GageUpRewardTextEffect(UILabel label, int maxRewardPoint = 0, int numbLength = 9999,
        float curTime = 0, float totalTime = 1, float addTime = 0.03f)
    {
        // The record slot does not roll numbers; it shows the player's character code at once.
        if (getRecord == true && numbLength == 9999)
        {
            label.text = Ingame.inst.player.fieldCharacter.CharData.Code;
            EffectControl.Text_Effect(label, 0.4f);
            yield break;
        }

        if (curTime < totalTime)
        {
            if (!label.gameObject.activeSelf)
                label.gameObject.SetActive(true);
            curTime = curTime + addTime;
            yield return new WaitForSeconds(addTime);
            // The bounds passed are (numbLength - 1) * 10 and 10^numbLength - 1, so a length of 3
            // gives 20 and 999, and a length of 0 gives 0 and 0.
            label.text = string.Format("{0}", EffectControl.Random(
                (int)(numbLength != 0 ? (numbLength - 1) * 10 : 0),
                (int)(Math.Pow(10, numbLength) - 1)
                ).ToString());
            StartCoroutine(GageUpRewardTextEffect(label, maxRewardPoint, numbLength, curTime, totalTime, addTime));
        }
        else
        {
            // Positive values get a plus sign, so 25 shows "+25"; 0 shows "0" and -5 shows "-5".
            label.text = maxRewardPoint > 0 ? string.Format("+{0}", maxRewardPoint.ToString()) : string.Format("{0}", maxRewardPoint.ToString());
            EffectControl.Text_Effect(label, 0.4f);
        }
    }

    /// <summary>
    /// NONE and NORMAL show the detail, chat and end buttons; NO_ACTION and SCENARIO show only the
    /// end button. Other status values leave the buttons as they are.
    /// </summary>
    public void SetBtnActve()
    {
        switch (ResultStatus)
        {
            case Result_Status.NONE:
            case Result_Status.NORMAL:
                objDetailBtn.SetActive(true);
                objChatBtn.SetActive(true);
                transEndBtn.gameObject.SetActive(true);
                break;
            case Result_Status.NO_ACTION:
            case Result_Status.SCENARIO:
                objDetailBtn.SetActive(false);
                objChatBtn.SetActive(false);
                transEndBtn.gameObject.SetActive(true);
                break;
        }
    }

    private void SetEndBtnPos()
    {
        if (ResultStatus == Result_Status.SCENARIO)
        {
            transEndBtn.localPosition = GlobalConfig.posV2_Result_EndBtn_Scenario;

        }
        else
        {
            transEndBtn.localPosition = GlobalConfig.posV2_Result_EndBtn_Versus;
        }
    }

    /// <summary>
    /// Both branches apply the local player's skin; outside a scenario this happens only while the
    /// socket instance exists.
    /// </summary>
    private void SetCharacterSkin()
    {
        if (ResultStatus == Result_Status.SCENARIO)
        {
            SetCharacter(Ingame.inst.player.SkinType);
        }
        else if (Ingame_Socket.Instance != null)
        {
            SetCharacter(Ingame.inst.player.SkinType);
        }
    }

    /// <summary>
    /// Scenario mode uses two info rows and blanks the third row's title and value; versus mode
    /// shows player count, player kills and monster kills.
    /// </summary>
    private void SetInfoTitle()
    {
        if (ResultStatus == Result_Status.SCENARIO)
        {
            lbInfoTitle[0].text = LocalizationDB.Dynamic("달성 목표");
            lbInfoTitle[1].text = LocalizationDB.Dynamic("도전 과제");
            lbInfoTitle[2].text = string.Empty;
            lbInfoValue[2].text = string.Empty;
        }
        else
        {
            lbInfoTitle[0].text = LocalizationDB.Dynamic("참가자 수");
            lbInfoTitle[1].text = LocalizationDB.Dynamic("플레이어 킬");
            lbInfoTitle[2].text = LocalizationDB.Dynamic("몬스터 킬");
        }
    }

    /// <summary>
    /// The scenario layout moves only the first row and narrows its value to 246 wide; the versus
    /// layout moves two rows and widens the first value to 314.
    /// </summary>
    private void SetInfoPos()
    {
        if (ResultStatus == Result_Status.SCENARIO)
        {
            lbInfoTitle[0].transform.localPosition = GlobalConfig.posV2_Result_Info_Sceanrio_Title_1;
            lbInfoValue[0].transform.localPosition = GlobalConfig.posV2_Result_Info_Sceanrio_Desc_1;
            lbInfoValue[0].SetDimensions(246, 65);
        }
        else
        {
            lbInfoValue[0].SetDimensions(314, 65);
            lbInfoTitle[0].transform.localPosition = GlobalConfig.posV2_Result_Info_Versus_Title_1;
            lbInfoTitle[1].transform.localPosition = GlobalConfig.posV2_Result_Info_Versus_Title_2;
            lbInfoValue[0].transform.localPosition = GlobalConfig.posV2_Result_Info_Versus_Desc_1;
            lbInfoValue[1].transform.localPosition = GlobalConfig.posV2_Result_Info_Versus_Desc_2;
        }
    }

    private void SetRewardTitle()
    {
        SetRewardTitle(ResultStatus);
    }

    /// <summary>
    /// getRecord is checked before the status, so a record match gets the record title in the third
    /// slot even if the status is SCENARIO. The plain versus layout leaves the third title empty.
    /// </summary>
    private void SetRewardTitle(Result_Status status)
    {
        if (getRecord == true)
        {
            lbRewardTitle[0].text = LocalizationDB.Dynamic("랭킹 포인트");
            lbRewardTitle[1].text = LocalizationDB.Dynamic("금화 수당");
            lbRewardTitle[2].text = LocalizationDB.Dynamic("자료 획득");
        }
        else if (status == Result_Status.SCENARIO)
        {
            lbRewardTitle[0].text = LocalizationDB.Dynamic("랭킹 포인트");
            lbRewardTitle[1].text = LocalizationDB.Dynamic("금화 수당");
            lbRewardTitle[2].text = LocalizationDB.Dynamic("보석");
        }
        else
        {
            lbRewardTitle[0].text = LocalizationDB.Dynamic("랭킹 포인트");
            lbRewardTitle[1].text = LocalizationDB.Dynamic("금화 수당");
            lbRewardTitle[2].text = string.Empty;
        }
    }

    private void SetRewardPos()
    {
        SetRewardPos(ResultStatus);
    }

    /// <summary>
    /// The record layout reuses the scenario positions, because both fill all three slots, while
    /// plain versus uses the two-slot positions.
    /// </summary>
    private void SetRewardPos(Result_Status status)
    {
        if (getRecord == true || status == Result_Status.SCENARIO)
        {
            transReward[0].localPosition = GlobalConfig.posV2_Result_Info_Sceanrio_Reward_1;
            transReward[1].localPosition = GlobalConfig.posV2_Result_Info_Sceanrio_Reward_2;
            transReward[2].localPosition = GlobalConfig.posV2_Result_Info_Sceanrio_Reward_3;
        }
        else
        {
            transReward[0].localPosition = GlobalConfig.posV2_Result_Info_Versus_Reward_1;
            transReward[1].localPosition = GlobalConfig.posV2_Result_Info_Versus_Reward_2;
            transReward[2].localPosition = GlobalConfig.posV2_Result_Info_Versus_Reward_3;
        }
    }

    private void SetRewardImg()
    {
        SetRewardImg(ResultStatus);
    }

    /// <summary>
    /// The scenario branch leaves the first sprite unchanged and sets the gold and gem icons. The
    /// record check runs afterwards and overrides slot 2 with the document icon at 70 by 74.
    /// </summary>
    private void SetRewardImg(Result_Status status)
    {
        if (status == Result_Status.SCENARIO)
        {
            sprRewardImg[1].spriteName = "Common_Icon_Gold";
            sprRewardImg[2].spriteName = "Common_Icon_Gem";
            sprRewardImg[2].SetDimensions(90, 74);

        }
        else
        {
            sprRewardImg[0].spriteName = "Common_League";
            sprRewardImg[1].spriteName = "Common_Icon_Gold";
            sprRewardImg[0].SetDimensions(90, 74);
            sprRewardImg[1].SetDimensions(90, 74);

        }

        if (getRecord == true)
        {
            sprRewardImg[2].spriteName = "Common_Icon_Document";
            sprRewardImg[2].SetDimensions(70, 74);
        }
    }

    /// <summary>
    /// Writes "+0" into all three value labels; the isSuccess flag does not change what is written.
    /// </summary>
    private void SetScenarioReward(bool isSuccess)
    {
        this.lbRewardValue[0].text = string.Format("+0");
        this.lbRewardValue[1].text = string.Format("+0");
        this.lbRewardValue[2].text = string.Format("+0");
    }

    /// <summary>
    /// While placement is running, the argument is ignored and the unranked icon is shown without a
    /// level mark. Otherwise the league's icon and its level-mark sprite from GameDB are used.
    /// </summary>
    public void SetLeagueImg(League _userLeague)
    {
        var _LeagueData = GameDB.league.Find(_userLeague);
        if (LobbyResult.isAssigningLeague)
        {
            LeagueLevel.gameObject.SetActive(false);
            LeagueIcon.spriteName = League.NONE.GetIconName(); // "배치중"
        }
        else
        {
            LeagueLevel.gameObject.SetActive(true);
            LeagueIcon.spriteName = _userLeague.GetIconName();
            LeagueLevel.spriteName = _LeagueData.LevelMarkSprite;
        }
    }

    /// <summary>
    /// For each booster whose expiration time is earlier than now, one remaining use is subtracted,
    /// never going below 0; an unexpired booster keeps its count.
    /// </summary>
    private void CheckUserBoosterItem()
    {
        if (DateTime.Compare(LobbyResult.leagueRankBoosterExpirationTime, System.DateTime.Now) < 0)
        {
            if (LobbyResult.user.leagueRankBoosterRemainCount > 0)
            {
                LobbyResult.user.leagueRankBoosterRemainCount--;
            }
        }

        if (DateTime.Compare(LobbyResult.goldBoosterExpirationTime, System.DateTime.Now) < 0)
        {
            if (LobbyResult.user.goldBoosterRemainCount > 0)
            {
                LobbyResult.user.goldBoosterRemainCount--;
            }
        }
    }

    /// <summary>
    /// Outside the carnivorous league, adds the selected task's rank points and promotes the user
    /// once when the total passes the current league's upper limit plus one.
    /// </summary>
    private void CheckRankUpInScenario()
    {
        if (!LobbyResult.user.IsCarnivorousLeague())
        {
            LobbyResult.user.leaguePoint = LobbyResult.user.leaguePoint + LobbyResult.selectedTask.info.rankPoint;
            // 랭크업 
            LeagueData currentLeague = GameDB.league.Find(LobbyResult.user.league);
            // The comparison is strict: with an upper limit of 999, a total of 1001 promotes but
            // 1000 does not. At the top league NextLeague returns the same value, so IsRankUp
            // stays false.
            if (currentLeague.rankPointUpperLimit + 1 < LobbyResult.user.leaguePoint)
            {
                IsRankUp = (LobbyResult.user.league.NextLeague() != LobbyResult.user.league);
                LobbyResult.user.league = LobbyResult.user.league.NextLeague();
            }
        }
        
        return;
    }

    private bool isClickedGoToLobby = false;
    /// <summary>
    /// Leaving is ignored during a rank-up and after the first click, and the flag is never reset,
    /// so only one exit coroutine can run.
    /// </summary>
    public void OnClickEndLastShow()
    {
        if (IsRankUp == true)
            return;
        if (isClickedGoToLobby)
            return;

        isClickedGoToLobby = true;
        IngameUIManager.inst.OpenLoading();

        StartCoroutine(LeftRoomAndGoToLobby());
    }

    /// <summary>
    /// After a 0.5 second delay, a scenario goes to the lobby, or to the title scene after an error
    /// popup if the server closed. A versus match leaves the room through the socket, or goes to
    /// the title scene when no socket exists.
    /// </summary>
    private IEnumerator LeftRoomAndGoToLobby()
    {
        yield return new WaitForSeconds(0.5f);

        if (GlobalData.IsScenarioMode)
        {
            if (isServerClose)
            {
                IngameUIManager.inst.CloseLoading();
                
                PopUpControl.inst.Error(LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("서버가 닫혀 메인화면으로 돌아갑니다."), delegate { GlobalData.LoadTitleScene(); });
            }
            else
                GlobalData.LoadScene(SceneName.Lobby); // 시나리오 모드에서는 "점령전 결과화면"에서 로비씬으로 이동한다.
        }
        else if (Ingame_Socket.Instance != null)
            Ingame_Socket.Instance.LeftRoom(false); // 인게임 서버와 연결이 끊길 때 까지 잠시 대기, DisconnectInGameServer -> LoadScene(SceneName.Lobby).
        else
            GlobalData.LoadTitleScene();

        // The in-game instance is destroyed right after the scene request on every path, without
        // waiting for the load or the popup.
        if (Ingame.inst != null)
            Ingame.inst.Destroy();
    }

    /// <summary>
    /// Blocked during a rank-up, like the detail and exit handlers.
    /// </summary>
    public void OnClickChatBtn()
    {
        if (IsRankUp == true)
            return;

        ArchLogger.Debug("[OnClickChatBtn] ");
        Singleton<IngamePanelManager>.inst.openPopupPanel(ChattingManager.inst);
    }

    /// <summary>
    /// 업적획득
    /// </summary>
    /// <param name="_Result"></param>
    private void CheckAchievement(BattleResult _Result)
    {
        // Achievement checks run only on non-desktop devices.
        if (SystemInfo.deviceType == DeviceType.Desktop)
            return;

        if (Achievement == null)
            Achievement = PlayGamesPlatform.Instance;

        #region 승리횟수

        // A win reports all three win achievement IDs.
        if (_Result.rank == 1)
        {
            ///상위업적승리
            GetAchievement("ACHIEVEMENT_ID_WIN_1");

            ///레전드승리 달성
            GetAchievement("ACHIEVEMENT_ID_WIN_2");
            GetAchievement("ACHIEVEMENT_ID_WIN_3");
        }

        #endregion

        #region 친밀도 만랩

        float _Familiarity = 0f;

        //베기 무기
        _Familiarity = Ingame.inst.player.GetFamiliarity(WeaponType.BLADE);

        // The 200 and 150 checks are independent, so 200 or more familiarity reports both sets,
        // 180 reports only the 150 set, and 149 reports none; the same pattern repeats for each
        // weapon type below.
        if (_Familiarity >= 200)
        {
            ///상위베기숙련도
            GetAchievement("ACHIEVEMENT_ID_BLADE_200_1");
            ///레전드베기숙련도
            GetAchievement("ACHIEVEMENT_ID_BLADE_200_2");
            GetAchievement("ACHIEVEMENT_ID_BLADE_200_3");
        }
        if (_Familiarity >= 150)
        {
            ///업적베기숙련도1단계
            GetAchievement("ACHIEVEMENT_ID_BLADE_150_1");
            GetAchievement("ACHIEVEMENT_ID_BLADE_150_2");
            GetAchievement("ACHIEVEMENT_ID_BLADE_150_3");
        }

        //활 무기
        _Familiarity = Ingame.inst.player.GetFamiliarity(WeaponType.BOW);

        if (_Familiarity >= 200)
        {
            ///상위활숙련도
            GetAchievement("ACHIEVEMENT_ID_BOW_200_1");
            ///레전드활숙련도
            GetAchievement("ACHIEVEMENT_ID_BOW_200_2");
            GetAchievement("ACHIEVEMENT_ID_BOW_200_3");
        }

        if (_Familiarity >= 150)
        {
            ///업적활숙련도
            GetAchievement("ACHIEVEMENT_ID_BOW_150_1");
            GetAchievement("ACHIEVEMENT_ID_BOW_150_2");
            GetAchievement("ACHIEVEMENT_ID_BOW_150_3");
        }

        //둔기 무기
        _Familiarity = Ingame.inst.player.GetFamiliarity(WeaponType.BLUNT);

        if (_Familiarity >= 200)
        {
            ///상위둔기숙련도
            GetAchievement("ACHIEVEMENT_ID_BLUNT_200_1");
            ///레전드둔기숙련도
            GetAchievement("ACHIEVEMENT_ID_BLUNT_200_2");
            GetAchievement("ACHIEVEMENT_ID_BLUNT_200_3");
        }

        if (_Familiarity >= 150)
        {
            ///업적둔기숙련도
            GetAchievement("ACHIEVEMENT_ID_BLUNT_150_1");
            GetAchievement("ACHIEVEMENT_ID_BLUNT_150_2");
            GetAchievement("ACHIEVEMENT_ID_BLUNT_150_3");

        }

        //엽총 무기
        _Familiarity = Ingame.inst.player.GetFamiliarity(WeaponType.GUN);

        if (_Familiarity >= 200)
        {
            ///상위엽총숙련도
            GetAchievement("ACHIEVEMENT_ID_GUN_200_1");
            ///레전드엽총숙련도
            GetAchievement("ACHIEVEMENT_ID_GUN_200_2");
            GetAchievement("ACHIEVEMENT_ID_GUN_200_3");
        }

        if (_Familiarity >= 150)
        {
            ///업적엽총숙련도
            GetAchievement("ACHIEVEMENT_ID_GUN_150_1");
            GetAchievement("ACHIEVEMENT_ID_GUN_150_2");
            GetAchievement("ACHIEVEMENT_ID_GUN_150_3");
        }

        //맨손 무기
        _Familiarity = Ingame.inst.player.GetFamiliarity(WeaponType.PUNCH);

        if (_Familiarity >= 200)
        {
            ///상위맨손숙련도
            GetAchievement("ACHIEVEMENT_ID_PUNCH_200_1");
            ///레전드맨손숙련도
            GetAchievement("ACHIEVEMENT_ID_PUNCH_200_2");
            GetAchievement("ACHIEVEMENT_ID_PUNCH_200_3");
        }

        if (_Familiarity >= 150)
        {
            ///업적맨손숙련도
            GetAchievement("ACHIEVEMENT_ID_PUNCH_150_1");
            GetAchievement("ACHIEVEMENT_ID_PUNCH_150_2");
            GetAchievement("ACHIEVEMENT_ID_PUNCH_150_3");
        }

        //찌르기 무기
        _Familiarity = Ingame.inst.player.GetFamiliarity(WeaponType.STAB);

        if (_Familiarity >= 200)
        {
            ///상위찌르기숙련도
            GetAchievement("ACHIEVEMENT_ID_STAB_200_1");
            ///레전드찌르기숙련도
            GetAchievement("ACHIEVEMENT_ID_STAB_200_2");
            GetAchievement("ACHIEVEMENT_ID_STAB_200_3");
        }

        if (_Familiarity >= 150)
        {
            ///업적찌르기숙련도
            GetAchievement("ACHIEVEMENT_ID_STAB_150_1");
            GetAchievement("ACHIEVEMENT_ID_STAB_150_2");
            GetAchievement("ACHIEVEMENT_ID_STAB_150_3");
        }

        //투척 무기
        _Familiarity = Ingame.inst.player.GetFamiliarity(WeaponType.THROW);

        if (_Familiarity >= 200)
        {
            ///상위투척숙련도
            GetAchievement("ACHIEVEMENT_ID_THROW_200_1");
            ///레전드투척숙련도
            GetAchievement("ACHIEVEMENT_ID_THROW_200_2");
            GetAchievement("ACHIEVEMENT_ID_THROW_200_3");
        }

        if (_Familiarity >= 150)
        {
            ///업적투척숙련도
            GetAchievement("ACHIEVEMENT_ID_THROW_150_1");
            GetAchievement("ACHIEVEMENT_ID_THROW_150_2");
            GetAchievement("ACHIEVEMENT_ID_THROW_150_3");
        }
        #endregion
    }

    /// <summary>
    /// 우승
    /// </summary>
    public void SuccessHacking()
    {
        // Reports the three hacking achievements, with the same desktop skip and lazy platform
        // lookup as CheckAchievement.
        if (SystemInfo.deviceType == DeviceType.Desktop)
            return;

        if (Achievement == null)
            Achievement = PlayGamesPlatform.Instance;

        ArchLogger.Debug("[WinnerByPassCode] ACHIEVEMENT");

        GetAchievement("ACHIEVEMENT_ID_HACKING_1");
        GetAchievement("ACHIEVEMENT_ID_HACKING_2");
        GetAchievement("ACHIEVEMENT_ID_HACKING_3");
    }

    /// <summary>
    /// 업적 : 우승 / 무기별 숙련도(150,200)
    /// </summary>
    /// <param name="_AchievementId"></param>
    /// <returns></returns>
    private bool GetAchievement(string _AchievementId)
    {
        // Does nothing when the player is not signed in or the achievement is already unlocked.
        // Otherwise an incremental achievement advances by 1 step and a standard one is reported
        // at 100 progress. Success holds whatever the callback has set by the time of return, and
        // the callers in this class do not use it.
        bool Success = false;

        if (Achievement.IsAuthenticated() == false)
        {
            return false;
        }

        if (Achievement.GetAchievement(_AchievementId).IsUnlocked)
        {
            return false;
        }
        
        if (Achievement.GetAchievement(_AchievementId).IsIncremental == true)
        {
            Achievement.IncrementAchievement(_AchievementId, 1, (bool success) =>
            {
                Success = success;
            });
        }
        else
        {
            Achievement.ReportProgress(_AchievementId, 100, (bool success) =>
            {
                Success = success;
            });
        }

        return Success;
    }
    #endregion

    #region private enum class
    /// <summary>
    /// BASIC is the summary panel and DETAIL is the per-player table.
    /// </summary>
    private enum View { BASIC, DETAIL }

    #endregion
}

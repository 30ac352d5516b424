/*
 * Drives an in-game result screen with two views: a basic summary of one character (nickname,
 * rank, participant count, player and monster kills) and a detail board of up to ten ranked
 * players. SetBasicPanel fills the summary and hides its widgets, then OnResultBasic fades the
 * summary in and runs ShowRewardEffect, which reveals those widgets one step at a time and finally
 * shows the chat, detail and end buttons. UpdatePlayerStatus sorts the status list by rank and
 * fills the detail slots, greying nicknames recorded through UserLeft. OnClickEndLastShow leaves
 * the room once and tears down the in-game object after a short delay.
 */
using UnityEngine;
using System.Collections;
using BlackSurvival.Model;
using System.Collections.Generic;
using System.Linq;
using System;

public class Observer_Result : Ingame_Panel<Observer_Result>
{
	private Transform BasicResult;
	private Transform DetailResult;
	
	private Transform ThisTransform;
	
	private UILabel lbNickName;
	private UILabel lbRank;
	private UILabel[] lbInfoTitle;
	private UILabel[] lbInfoValue;
	
	private UITexture MainTexture;
	private GameObject objChatBtn;
	private GameObject objDetailBtn;
	private Transform transEndBtn;

	/// <summary>
	/// Nicknames of players who left; UserLeft keeps it free of duplicates, and UpdatePlayerStatus
	/// reads it on each refresh.
	/// </summary>
	private List<string> leftUserNicknames = new List<string>();

	/// <summary>
	/// Base step in seconds for the staged reveal in ShowRewardEffect, which also uses it as the
	/// duration of each text effect.
	/// </summary>
	private float activeDelayTime = 0.4f;
	
	private bool isServerClose;
	public void SetServerClose(bool _flag) {
		isServerClose = _flag;
	}
	public bool GetServerClose() {
		return isServerClose;
	}
	/// <summary>
	/// Set as soon as ShowRewardEffect starts, so reopening the basic view does not replay the
	/// reveal.
	/// </summary>
	private bool isSawResultEffect = false;
	public bool IsSawResultEffect {
		get { return isSawResultEffect;}
		set { isSawResultEffect = value;}
	}
	
	/// <summary>
	/// The detail slots are built from DetailResult, so that child must be looked up before
	/// InitDetailUI runs; every other widget is found by a fixed child path under BasicResult.
	/// </summary>
	protected override void _Awake() {		
		AddOption(Options.Static);
		ThisTransform = transform;
		
		BasicResult = ThisTransform.FindChild("BasicResult");
		DetailResult = ThisTransform.FindChild("DetailResult");
		
		InitDetailUI();
		
		objChatBtn = (GameObject)BasicResult.transform.FindChild("Btn_Chat").gameObject;
		objDetailBtn = (GameObject)BasicResult.transform.FindChild("Btn_Detail").gameObject;
		transEndBtn = (Transform)BasicResult.transform.FindChild("Btn_End");
		
		lbNickName = BasicResult.FindChild("Label_NickName").GetComponent(typeof(UILabel)) as UILabel;
		lbRank = BasicResult.FindChild("Label_Rank").GetComponent(typeof(UILabel)) as UILabel;
		MainTexture = BasicResult.FindChild("Tx_Character").GetComponent(typeof(UITexture)) as UITexture;
		
		lbInfoTitle = new UILabel[3];
		lbInfoTitle[0] = BasicResult.FindChild("InfoBack/Info_01/Label_Text").GetComponent(typeof(UILabel)) as UILabel;
		lbInfoTitle[1] = BasicResult.FindChild("InfoBack/Info_02/Label_Text").GetComponent(typeof(UILabel)) as UILabel;
		lbInfoTitle[2] = BasicResult.FindChild("InfoBack/Info_03/Label_Text").GetComponent(typeof(UILabel)) as UILabel;
		
		lbInfoValue = new UILabel[3];
		lbInfoValue[0] = BasicResult.FindChild("InfoBack/Info_01/Label_Value").GetComponent(typeof(UILabel)) as UILabel;
		lbInfoValue[1] = BasicResult.FindChild("InfoBack/Info_02/Label_Value").GetComponent(typeof(UILabel)) as UILabel;
		lbInfoValue[2] = BasicResult.FindChild("InfoBack/Info_03/Label_Value").GetComponent(typeof(UILabel)) as UILabel;
		leftUserNicknames = new List<string>();
	}
	
	/// <summary>
	/// The summary widgets are hidden first so ShowRewardEffect can reveal them later. A null
	/// character means no survivor: the summary shows the empty result and the local player's own
	/// skin.
	/// </summary>
	public void SetBasicPanel(FieldCharacterStatus character, int playerCount)
	{
		InitBeforeResultEffect();
		
		SetInfoPos();
		SetInfoTitle();
		SetEndBtnPos();
		
		if (character == null)
		{
			SetResult(null, playerCount);
			SetCharacterSkin(Ingame.inst.player.SkinType);
			return;
		}
		
		SetCharacterSkin(character.activeCharacterSkinType);
		SetResult(character, playerCount);
	}
	
	public void OnResultBasic () {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		// Basic and detail views share one spot: one fades in while the other fades out.
		CheckTween(BasicResult).PlayForward();
		CheckTween(DetailResult).PlayReverse();
		
		if (!IsSawResultEffect)
			StartCoroutine(ShowRewardEffect());
	}
	
	public void OnResultDetail () {
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);
		CheckTween(DetailResult).PlayForward();
		CheckTween(BasicResult).PlayReverse();
	}
	
	/// <summary>
	/// Loads the skin texture only while none is set, so once a texture is shown, later calls with
	/// another type leave it unchanged.
	/// </summary>
	private void SetCharacter (int _Type) {
		if (MainTexture.mainTexture == null)
			MainTexture.mainTexture = GameDB.character.GetSkinTexture(_Type);
	}
	public void SetResult (FieldCharacterStatus _Result, int count) {
		// Slot 0 always shows the count passed in, even when there is no result.
		lbInfoValue[0].text = count.ToString();
		
		// Without a result, the rank reads END and both kill rows are cleared, titles included.
		if (_Result == null) {
			lbNickName.text = LocalizationDB.Dynamic("살아남은 실험체가 없습니다.");
			lbRank.text = "END";
			lbInfoTitle[1].text = string.Empty;
			lbInfoValue[1].text = string.Empty;
			lbInfoTitle[2].text = string.Empty;
			lbInfoValue[2].text = string.Empty;
			return;
		}
		
		lbNickName.text = _Result.userNickname;
		lbRank.text = LocalizationDB.StringFormat("{0}위", _Result.rank);
		lbInfoValue[1].text = _Result.characterKillCount.ToString();
		lbInfoValue[2].text = _Result.monsterKillCount.ToString();
	}
	/// <summary>
	/// Reuses the target's TweenAlpha or adds one, then resets it to fade from 0 to 1 over 0.2
	/// seconds; PlayForward fades the target in and PlayReverse fades it out.
	/// </summary>
	public TweenAlpha CheckTween (Transform _Target) {
		TweenAlpha _TweenAlpha;
		
		if (_Target.GetComponent<TweenAlpha>() != null) {
			_TweenAlpha = _Target.GetComponent<TweenAlpha>();
		} else {
			_TweenAlpha = _Target.gameObject.AddComponent<TweenAlpha>();
		}
		
		_TweenAlpha.from = 0.0f;
		_TweenAlpha.to = 1.0f;
		_TweenAlpha.duration = 0.2f;
		
		return _TweenAlpha;
	}
	
	#region Class PlayStatusDetail
	
	/// <summary>
	/// Holds the widgets of one detail row, found by fixed child names under its parent. It is a
	/// struct, so a copy still points at the same widgets, but a copy's nickname field is its own.
	/// </summary>
	struct PlayStatusDetail
	{
		public string nickname;
		private Transform Parent;
		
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
		
		public PlayStatusDetail (Transform _Target) {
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
		
		private void Init () {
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
		
		/// <summary>
		/// Greys the nickname label to mark a player who has left.
		/// </summary>
		public void OnUserLeft() {
			NickName.color = Color.gray;
		}

		/// <summary>
		/// Numeric stats are cast to int before display, so a damage of 123.9 would read "( Damage
		/// : 123 )".
		/// </summary>
		public void SetupInfo (FieldCharacterStatus _Data) {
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

		public Transform GetParent() {
			return Parent;
		}

		/// <summary>
		/// Zero hides the season icon; any other value picks its sprite by number, so 2 gives
		/// "Ingame_Result_Icon_Season_2".
		/// </summary>
		void SetSeasonReward(int leagueBorder) {
			if(leagueBorder == 0) {
				SeasonRewardIcon.gameObject.SetActive(false);
				return;
			}

			SeasonRewardIcon.gameObject.SetActive(true);
			
			SeasonRewardIcon.spriteName = string.Format("Ingame_Result_Icon_Season_{0}", leagueBorder);
		}
		
		/// <summary>
		/// Maps the value to an icon: 1, 3 and 4 each get their own sprite, and 5 through 11 share
		/// one sprite with the label showing the value minus one (6 shows "5"). Any other value
		/// hides the rank icon and shows the in-game marker instead.
		/// </summary>
		private void SetupRank (int _Rank) {
			if (!RankIcon.gameObject.activeSelf)
				RankIcon.gameObject.SetActive(true);
			
			switch (_Rank) {
			case 1:
				RankLabel.text = string.Empty;
				RankIcon.spriteName = "Ingame_Result_Icon_1st";
				RankIcon.transform.localPosition = GlobalConfig.posV3_Result_Rank_Custom;
				
				ingIcon.SetActive(false);
				break;
				
			case 3:
				RankLabel.text = string.Empty;
				RankIcon.spriteName = "Ingame_Result_Icon_2nd";
				RankIcon.transform.localPosition = GlobalConfig.posV3_Result_Rank_Custom;
				
				ingIcon.SetActive(false);
				break;
				
			case 4:
				RankLabel.text = string.Empty;
				RankIcon.spriteName = "Ingame_Result_Icon_3nd";
				RankIcon.transform.localPosition = GlobalConfig.posV3_Result_Rank_Custom;
				
				ingIcon.SetActive(false);
				break;
				
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
				RankLabel.text = string.Format("{0}", _Rank - 1);
				RankIcon.spriteName = "Ingame_Result_Icon_4nd";
				RankIcon.transform.localPosition = GlobalConfig.posV3_Result_Rank_Custom;
				
				ingIcon.SetActive(false);
				break;
				
			default:
				RankLabel.text = string.Empty;
				RankIcon.gameObject.SetActive(false);
				
				ingIcon.SetActive(true);
				break;
			}
			
			// Resizes the sprite to its native pixel size after the sprite name may have changed.
			RankIcon.MakePixelPerfect();
		}
		
		void SetupDeadReason(FieldCharacterStatus _Data){
			// Rank 1 gets the winner text. Otherwise a missing death reason means the player is
			// still in the game, and a present one builds the game-over message with the player's
			// nickname.
			if (_Data.rank == 1) {
				Description.text = LocalizationDB.Dynamic("우승");
			}
			else {
				Description.text = _Data.deadReasonResult == null ? LocalizationDB.Dynamic("게임중") : _Data.deadReasonResult.GetDeadReasonString(DeadReasonResult.MsgType.GameOverMessage, _Data.userNickname);
			}
		}
	}
	
	private PlayStatusDetail[] PlayStatusDetails;
	
	private void InitDetailUI () {
		PlayStatusDetails = new PlayStatusDetail[10];
		
		for (int i=1; i<11; i++) {
			// The ref local writes each new struct straight into the array slot. Slot i-1 binds to
			// the grid child named with two digits, so i = 1 gives "Result_01" and i = 10 gives
			// "Result_10".
			ref PlayStatusDetail _Instance = ref PlayStatusDetails[i-1];
			
			_Instance = new PlayStatusDetail(DetailResult.FindChild("Panel_Rank/Grid/" + string.Format("Result_{0:00}", i)));
		}
	}
	
	public void UpdatePlayerStatus	(List<FieldCharacterStatus> _FieldCharacterStatus) {
		// OrderBy sorts by rank ascending and keeps the input order for equal ranks, so list index
		// i fills detail slot i.
		_FieldCharacterStatus = _FieldCharacterStatus.OrderBy(x => x.rank).ToList();

		for (int i=0; i<10; i++) {
			PlayStatusDetail CurInfo;

			try {
				// CurInfo is a copy of the slot struct; the labels it sets are the slot's shared
				// widgets, and the nickname it records is read within this same iteration.
				CurInfo = PlayStatusDetails[i];
			}
			catch(Exception ex) {
				ArchLogger.Exception(ex);
				continue;
			}	
			// Slots past the end of the list and slots with a null entry are hidden, so fewer than
			// ten players leaves the extra rows off.
			if (i >= _FieldCharacterStatus.Count) {
				CurInfo.GetParent().gameObject.SetActive(false);
				continue;
			}
			
			FieldCharacterStatus Info = _FieldCharacterStatus[i];

			if (Info == null) {
				CurInfo.GetParent().gameObject.SetActive(false);
				continue;
			}

			CurInfo.GetParent().gameObject.SetActive(true);
			CurInfo.SetupInfo(Info);
			// Greys the name when that player was reported through UserLeft, whether before or
			// after this refresh started.
			if(leftUserNicknames.Contains(CurInfo.nickname))
				CurInfo.OnUserLeft();
		}
	}
	public void UserLeft(string nickname) {
		if(leftUserNicknames.Contains(nickname) == false)
			leftUserNicknames.Add(nickname);
	}

	#endregion
	#region TurnOnEffect

	/// <summary>
	/// Hides everything ShowRewardEffect later turns on, so the summary starts bare.
	/// </summary>
	private void InitBeforeResultEffect() {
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
	}
	
	public IEnumerator ShowRewardEffect() {
		IsSawResultEffect = true;
		
		// Fades the summary in if it is still fully transparent, so the reveal is visible when
		// started on its own.
		if (BasicResult.GetComponent<UIWidget>().alpha == 0) {
			CheckTween(BasicResult).PlayForward();
		}
		
		// With the 0.4 step the rank appears at 0.4 s, the three info rows at 0.8 s, 1.08 s and
		// 1.36 s, and the buttons at 1.76 s.
		yield return new WaitForSeconds(activeDelayTime);
		EffectControl.Text_Effect(lbRank, 0.4f);
		
		yield return new WaitForSeconds(activeDelayTime);		
		EffectControl.Text_Effect(lbInfoTitle[0], this.activeDelayTime);
		EffectControl.Text_Effect(lbInfoValue[0], this.activeDelayTime);
		
		yield return new WaitForSeconds(activeDelayTime * 0.7f);
		EffectControl.Text_Effect(lbInfoTitle[1], this.activeDelayTime);
		EffectControl.Text_Effect(lbInfoValue[1], this.activeDelayTime);
		
		yield return new WaitForSeconds(activeDelayTime * 0.7f);
		EffectControl.Text_Effect(lbInfoTitle[2], this.activeDelayTime);
		EffectControl.Text_Effect(lbInfoValue[2], this.activeDelayTime);
		
		yield return new WaitForSeconds(activeDelayTime);
		objDetailBtn.SetActive(true);
		objChatBtn.SetActive(true);
		transEndBtn.gameObject.SetActive(true);
	}
	
	#endregion
	
	#region UISetting
	
	private void SetEndBtnPos() {
		transEndBtn.localPosition = GlobalConfig.posV2_Result_EndBtn_Versus;
	}
	
	private void SetCharacterSkin(int skinType)
	{
		SetCharacter(skinType);
	}
	
	private void SetInfoTitle () {
		lbInfoTitle[0].text = LocalizationDB.Dynamic("참가자 수");
		lbInfoTitle[1].text = LocalizationDB.Dynamic("플레이어 킬");		
		lbInfoTitle[2].text = LocalizationDB.Dynamic("몬스터 킬");
	}
	
	/// <summary>
	/// Moves only the first two title/value pairs and resizes value 0 to 314 by 65; the third pair
	/// keeps its layout.
	/// </summary>
	private void SetInfoPos () {
		lbInfoValue[0].SetDimensions(314, 65);
		lbInfoTitle[0].transform.localPosition = GlobalConfig.posV2_Result_Info_Versus_Title_1;
		lbInfoTitle[1].transform.localPosition = GlobalConfig.posV2_Result_Info_Versus_Title_2;
		lbInfoValue[0].transform.localPosition = GlobalConfig.posV2_Result_Info_Versus_Desc_1;
		lbInfoValue[1].transform.localPosition = GlobalConfig.posV2_Result_Info_Versus_Desc_2;
	}
	
	private bool isClickedGoToLobby;
	/// <summary>
	/// The flag is never cleared, so only the first click starts the exit.
	/// </summary>
	public void OnClickEndLastShow() {
		if (isClickedGoToLobby) return;
		isClickedGoToLobby = true;
		this.StartCoroutine(LeftRoomAndGoToLobby());
	}
	
	/// <summary>
	/// Waits half a second, then leaves the room through the socket when one exists, or else loads
	/// the title scene, and then destroys the in-game object if it is still present.
	/// </summary>
	IEnumerator LeftRoomAndGoToLobby()
	{
		yield return new UnityEngine.WaitForSeconds(0.5f);
		if (Ingame_Socket.Instance != null){
			Ingame_Socket.Instance.LeftRoom(false);
		}else{
			GlobalData.LoadTitleScene();
		}
		if (Ingame.inst != null)
			Ingame.inst.Destroy();
	}
	
	public void OnClickChatBtn() 
	{
		ArchLogger.Debug("[OnClickChatBtn] ");
		Singleton<IngamePanelManager>.inst.openPopupPanel(ChattingManager.inst);
	}
	
	protected override void OnOpen()
	{
	}
	#endregion
}

/*
 * Shows the player's accumulated ranked-match statistics in the lobby record panel, or a locked
 * message when the player does not meet the condition checked in RefeshTotalUIDataInThisPanel.
 * InitConnectObject must run first, because it finds every label and sprite by fixed child path
 * and also sets up the nested character list. RefreshUIDataTotalRecord draws either the overall
 * record from LobbyResult.battleRecord or a reduced record for the character chosen in
 * recordCharacters, using selectedCharIndex. The rate fields are reset and recomputed on every
 * call. GetPivot crops the chosen character's skin texture for the portrait.
 */
using BlackSurvival.Model;
using UnityEngine;

public class Lobby_Tab_Record_Score : MonoBehaviour
{
	public Lobby_Tab_Record_Score()
	{
	}

	/// <summary>
	/// Static accessor with a public setter; nothing in this class assigns it.
	/// </summary>
	public static Lobby_Tab_Record_Score Instance
	{
		get
		{
			return Lobby_Tab_Record_Score.instance;
		}
		set
		{
			Lobby_Tab_Record_Score.instance = value;
		}
	}

	public void InitConnectObject()
	{
		// Sets up the nested character list first, since RefeshTotalUIDataInThisPanel later
		// refreshes it and RefreshUIDataTotalRecord reads its selectedCharIndex.
		this.recordCharacters.InitConnectObject();
		this.panelTitle = base.transform.FindChild("Label_Record_Score_Total_Title").GetComponent<UILabel>();
		this.totalGameCount = base.transform.FindChild("UIPart_Record_Score_Total/Label_Record_Score_Total_Count_TotalGame").GetComponent<UILabel>();
		this.winCount = base.transform.FindChild("UIPart_Record_Score_Total/Label_Record_Score_Total_Count_Win").GetComponent<UILabel>();
		this.killCount = base.transform.FindChild("UIPart_Record_Score_Total/Label_Record_Score_Total_Count_Kill").GetComponent<UILabel>();
		this.objPlayerKillTitle = base.transform.FindChild("UIPart_Record_Score_Total/Label_Record_Score_Total_Count_Kill_Title").gameObject;
		this.selectedCharProfile = base.transform.FindChild("UIPart_Record_Score_Selected/Obj_YN_Record_Score_Selected_Character/Texture_Record_Score_Selected_Character").GetComponent<UITexture>();
		this.lbSelectedTypeTitle = base.transform.FindChild("UIPart_Record_Score_Selected/Label_Record_Score_Selected").GetComponent<UILabel>();
		this.lbRankPointAndName = base.transform.FindChild("UIPart_Record_Score_Selected/Label_Record_Score_Selected_RankPoint_And_Name").GetComponent<UILabel>();
		this.topRankPointLeague = base.transform.FindChild("UIPart_Record_Score_Selected/Obj_YN_Record_Score_Selected_TopRankPoint/Icon_Record_Score_Total_TopRankPoint_League").GetComponent<UISprite>();
		this.topRankPointLeagueLevel = base.transform.FindChild("UIPart_Record_Score_Selected/Obj_YN_Record_Score_Selected_TopRankPoint/Icon_Record_Score_Total_TopRankPoint_League_Level").GetComponent<UISprite>();
	}

	/// <summary>
	/// Drops the portrait texture reference when the panel is disabled; RefreshUIDataTotalRecord
	/// assigns it again when the portrait is drawn.
	/// </summary>
	private void OnDisable()
	{
		if (this.selectedCharProfile != null)
		{
			this.selectedCharProfile.mainTexture = null;
		}
	}

	public void RefeshTotalUIDataInThisPanel()
	{
		// The full record is shown only when league assignment is not in progress and
		// carnivorousTenPlay is at least 1. Otherwise the three detail parts are hidden and the
		// title is moved to show a locked message.
		if (!LobbyResult.isAssigningLeague && LobbyResult.carnivorousTenPlay >= 1)
		{
			this.panelTitle.text = LocalizationDB.Dynamic("시즌3 랭크 대전 누적기록");
			this.panelTitle.transform.localPosition = new Vector3(-464f, 200f, 0f);
			this.uIPart_Detail.SetActive(true);
			this.uIPart_Selected.SetActive(true);
			this.uIPart_Characters.SetActive(true);
			// Passing false draws the overall record; the character list is refreshed after it.
			this.RefreshUIDataTotalRecord(false);
			this.recordCharacters.RefeshTotalUIDataInThisPanel();
		}
		else
		{
			this.panelTitle.text = LocalizationDB.Dynamic("육식 리그 진입 이후 부터 열람 할 수 있어요.");
			this.panelTitle.transform.localPosition = new Vector3(-374f, -68f, 0f);
			this.uIPart_Detail.SetActive(false);
			this.uIPart_Selected.SetActive(false);
			this.uIPart_Characters.SetActive(false);
		}
	}

	/// <summary>
	/// With true, this builds a temporary BattleRecord from the selected character that holds only
	/// totalBattle and win, so the other rates stay at 0 and the kill label is cleared. With false,
	/// it reads LobbyResult.battleRecord and fills every field.
	/// </summary>
	public void RefreshUIDataTotalRecord(bool isSelectedCharacterRecord)
	{
		ArchLogger.Debug("[BattleRecord] RefreshUIDataTotalRecord  / isSelectedCharacterRecord = " + isSelectedCharacterRecord);
		BattleRecord battleRecord;
		Character character = isSelectedCharacterRecord ? LobbyResult.battleRecordCharacters[this.recordCharacters.selectedCharIndex] : null;
		if (isSelectedCharacterRecord)
		{
			battleRecord = new BattleRecord();
			this.uIPart_Selected_Char.SetActive(true);
			this.uIPart_Selected_Rank.SetActive(false);
			// The part toggles above have already run, so returning early here leaves the labels
			// showing their previous values.
			if (character == null)
			{
				ArchLogger.Debug("[BattleRecord]선택 캐릭 정보 없음");
				return;
			}
			battleRecord.totalBattle = character.battleCount;
			battleRecord.win = character.battleWinCount;
		}
		else
		{
			battleRecord = LobbyResult.battleRecord;
			this.uIPart_Selected_Char.SetActive(false);
			this.uIPart_Selected_Rank.SetActive(true);
		}
		if (battleRecord == null)
		{
			ArchLogger.Debug("[BattleRecord]결과 없음");
		}
		else
		{
			this.winPercent = 0f;
			this.heackingPercent = 0f;
			this.highRankPercent = 0f;
			this.killGamePercent = 0f;
			this.killDeathPercent = 0f;
			// Each rate is computed only when both operands are non-zero, which avoids dividing by
			// zero. For example, 3 wins in 12 games gives 25, shown as 25%.
			if (battleRecord.win != 0 && battleRecord.totalBattle != 0)
			{
				this.winPercent = (float)battleRecord.win / (float)battleRecord.totalBattle * 100f;
			}
			if (isSelectedCharacterRecord)
			{
				this.totalGameCount.text = LocalizationDB.StringFormat("{0}회", new object[]
				{
					battleRecord.totalBattle
				});
				this.winCount.text = LocalizationDB.StringFormat("우승 {0}회({1:F0}%)", new object[]
				{
					battleRecord.win,
					this.winPercent
				});
				this.killCount.text = string.Empty;
				this.lbRankPointAndName.text = GameDB.character.GetCharacterName(character.characterClass);
				this.lbSelectedTypeTitle.text = LocalizationDB.Dynamic("선택한 캐릭터");
				this.selectedCharProfile.mainTexture = GameDB.character.GetSkinTexture(character.activeCharacterSkinType);
				// Crops the skin texture to the character's record pivot.
				this.selectedCharProfile.uvRect = this.GetPivot((int)character.activeCharacterSkinType);
				this.objPlayerKillTitle.SetActive(false);
			}
			else
			{
				if (battleRecord.highRankBattle != 0 && battleRecord.totalBattle != 0)
				{
					this.highRankPercent = (float)battleRecord.highRankBattle / (float)battleRecord.totalBattle * 100f;
				}
				this.totalGameCount.text = LocalizationDB.StringFormat("{0}회 (상위권 {1:F0}%, 평균 {2:F2}위)", new object[]
				{
					battleRecord.totalBattle,
					this.highRankPercent,
					battleRecord.averageRank
				});
				if (battleRecord.hackingSuccess != 0 && battleRecord.totalBattle != 0)
				{
					this.heackingPercent = (float)battleRecord.hackingSuccess / (float)battleRecord.totalBattle * 100f;
				}
				this.winCount.text = LocalizationDB.StringFormat("우승 {0}회({1:F0}%)   해킹 {2:F0}회({3:F0}%)", new object[]
				{
					battleRecord.win,
					this.winPercent,
					battleRecord.hackingSuccess,
					this.heackingPercent
				});
				if (battleRecord.characterKill != 0 && battleRecord.totalBattle != 0)
				{
					// Kills per game, not a percentage. For example, 18 kills in 12 games shows as
					// 1.50.
					this.killGamePercent = (float)battleRecord.characterKill / (float)battleRecord.totalBattle;
				}
				if (battleRecord.characterKill != 0 && battleRecord.death != 0)
				{
					// Kills per death; for example, 18 kills and 6 deaths gives 3.00. With zero
					// deaths it stays at 0.
					this.killDeathPercent = (float)battleRecord.characterKill / (float)battleRecord.death;
				}
				this.killCount.text = LocalizationDB.StringFormat("{0}회 (Kill/Game = {1:F2}, Kill/Death = {2:F2})", new object[]
				{
					battleRecord.characterKill,
					this.killGamePercent,
					this.killDeathPercent
				});
				this.lbSelectedTypeTitle.text = LocalizationDB.Dynamic("랭크 최고 기록");
				this.selectedCharProfile.mainTexture = null;
				this.objPlayerKillTitle.SetActive(true);
				// The best league is derived from bestLeaguePoint and cast through int to pick its
				// icon and level mark.
				int num = (int)GameDB.league.GetLeagueByPoint(battleRecord.bestLeaguePoint);
				int rankPointUpperLimit = GameDB.league.Find(League.ELEPHANT1).rankPointUpperLimit;
				ArchLogger.DebugHighlight("[Lobby_Tab_Record_Score.RefreshUIDataTotalRecord] bestLeaguePoint= {0} / grassLaguePoint = {1}", new object[]
				{
					battleRecord.bestLeaguePoint,
					rankPointUpperLimit
				});
				// The shown RP is bestLeaguePoint minus the ELEPHANT1 upper limit. For example,
				// 1500 points with a limit of 1000 shows "RP : 500".
				this.lbRankPointAndName.text = string.Format("RP : {0}", battleRecord.bestLeaguePoint - rankPointUpperLimit);
				this.topRankPointLeague.spriteName = ((League)num).GetIconName();
				this.topRankPointLeagueLevel.spriteName = GameDB.league.GetLevelMarkSprite((League)num);
			}
		}
	}

	/// <summary>
	/// Plays the button sound for any click and closes the topmost panel only when the last segment
	/// of the clicked object's name is "Close".
	/// </summary>
	public void OnClickTabRecordScore(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		string lastIndexString = StringUtil.GetLastIndexString(_gameObj.name);
		if (lastIndexString != null)
		{
			if (lastIndexString == "Close")
			{
				MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
			}
		}
	}

	/// <summary>
	/// Builds a normalized UV rect from the skin's pivot data: left is recordPivotX / 512 and top
	/// is 0.5 - recordPivotY / 512. The width is 0.3 and the height 0.5. For example, a pivot of
	/// (128, 64) gives left 0.25 and top 0.375.
	/// </summary>
	private Rect GetPivot(int skinCode)
	{
		CharacterPivotData characterPivotData = GameDB.character.FindPivotData(skinCode);
		float left = characterPivotData.recordPivotX / 512f;
		float top = 0.5f - characterPivotData.recordPivotY / 512f;
		ArchLogger.Debug(string.Concat(new object[]
		{
			"[GetPivot] skinCode = ",
			skinCode,
			" / x = ",
			left,
			" / y = ",
			top
		}));
		return new Rect(left, top, 0.3f, 0.5f);
	}

	/// <summary>
	/// These public part objects are not assigned in this class, yet RefeshTotalUIDataInThisPanel
	/// and RefreshUIDataTotalRecord toggle them.
	/// </summary>
	public GameObject uIPart_Detail;

	public GameObject uIPart_Selected;

	public GameObject uIPart_Characters;

	public GameObject uIPart_Selected_Char;

	public GameObject uIPart_Selected_Rank;

	private UILabel panelTitle;

	private UILabel totalGameCount;

	private UILabel winCount;

	private UILabel killCount;

	private UILabel lbRankPointAndName;

	private UILabel lbSelectedTypeTitle;

	private UISprite topRankPointLeague;

	private UISprite topRankPointLeagueLevel;

	private UITexture selectedCharProfile;

	private GameObject objPlayerKillTitle;

	public Lobby_Tab_Record_Score_Characters recordCharacters;

	/// <summary>
	/// Cached rates, all reset to 0 at the start of each RefreshUIDataTotalRecord call that has a
	/// record.
	/// </summary>
	private float winPercent;

	private float heackingPercent;

	private float highRankPercent;

	private float killGamePercent;

	private float killDeathPercent;

	private static Lobby_Tab_Record_Score instance;
}

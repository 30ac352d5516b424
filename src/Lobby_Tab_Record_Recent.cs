/*
 * Shows the player's recent battles as a scrolling list of cards in the lobby record panel.
 * InitConnectObject has to run first, because it finds the scroll view, the wrap grid and the five
 * card objects that every later step uses. RefeshTotalUIDataInThisPanel then sorts the shared
 * LobbyResult.battleHistoryList from newest to oldest and hooks the grid's item callback. It fills
 * up to five cards directly, allows scrolling only when there are three or more records, and
 * springs the view back to its top position. As the player scrolls, the grid calls
 * SetBattleHistoryContentsData, which turns the grid's running index into a list index and refills
 * that card through SetInfoRecordHistory.
 */
using System;
using BlackSurvival.Model;
using UnityEngine;

public class Lobby_Tab_Record_Recent : MonoBehaviour
{
	public Lobby_Tab_Record_Recent()
	{
	}

	/// <summary>
	/// Static accessor with a public setter; this class never assigns the backing field itself.
	/// </summary>
	public static Lobby_Tab_Record_Recent Instance
	{
		get
		{
			return Lobby_Tab_Record_Recent.instance;
		}
		set
		{
			Lobby_Tab_Record_Recent.instance = value;
		}
	}

	public void InitConnectObject()
	{
		// The lookups follow fixed child paths, so renaming any object in the prefab hierarchy
		// breaks these lookups.
		this.scrollViewInBattleRecentPanel = base.gameObject.transform.FindChild("Scroll_Record_Recent").GetComponent<UIScrollView>();
		this.wrapGridRecordRecent = this.scrollViewInBattleRecentPanel.transform.FindChild("Grid_Record_Recent").GetComponent<UIWrapContent>();
		UIWrapContent uiwrapContent = this.wrapGridRecordRecent;
		// Culling is turned off, so all five pooled cards stay active under the grid's control.
		uiwrapContent.cullContent = false;
		// Exactly five cards are pooled, matching RECENT_HISTORY_OBJ_COUNT;
		// InitRecentHistoryBaseData indexes these slots 0 to 4.
		this.arrWarpTop100obj = new GameObject[5];
		this.arrWarpTop100obj[0] = uiwrapContent.transform.FindChild("Content_Record_Recent_1").gameObject;
		this.arrWarpTop100obj[1] = uiwrapContent.transform.FindChild("Content_Record_Recent_2").gameObject;
		this.arrWarpTop100obj[2] = uiwrapContent.transform.FindChild("Content_Record_Recent_3").gameObject;
		this.arrWarpTop100obj[3] = uiwrapContent.transform.FindChild("Content_Record_Recent_4").gameObject;
		this.arrWarpTop100obj[4] = uiwrapContent.transform.FindChild("Content_Record_Recent_5").gameObject;
	}

	public void RefeshTotalUIDataInThisPanel()
	{
		// Order matters: the list must be sorted and the callback hooked before the view is
		// scrolled and cards are filled.
		this.MakeBettleRecordList();
		this.CheckAbleScollFunctionByBattleRecordList();
		this.RefeshScrollView_Focus();
	}

	private void RefeshScrollView_Focus()
	{
		if (!this.scrollViewInBattleRecentPanel.GetComponent<SpringPanel>())
		{
			this.scrollViewInBattleRecentPanel.gameObject.AddComponent<SpringPanel>();
		}
		// Points the spring at (0, -10) and toggles it off and on so it restarts toward that
		// target, bringing the list back to its first entry on each refresh.
		this.scrollViewInBattleRecentPanel.GetComponent<SpringPanel>().target = new Vector2(0f, -10f);
		this.scrollViewInBattleRecentPanel.GetComponent<SpringPanel>().enabled = false;
		this.scrollViewInBattleRecentPanel.GetComponent<SpringPanel>().enabled = true;
	}

	private void MakeBettleRecordList()
	{
		if (LobbyResult.battleHistoryList.Count > 0)
		{
			// Sorts the shared static list in place, newest first, because y is compared against
			// x. Every later index lookup, including those made by other readers of
			// battleHistoryList, sees this order.
			LobbyResult.battleHistoryList.Sort(delegate(BattleHistory x, BattleHistory y)
			{
				return DateTime.Compare(y.battleDtm, x.battleDtm);
			});
			this.rankingMaxIndex = LobbyResult.battleHistoryList.Count - 1;
			this.wrapGridRecordRecent.itemSize = 200;
			// The grid's index range is -(count-1) to 0, one realIndex per record. For example, 4
			// records give the range -3 to 0.
			this.wrapGridRecordRecent.minIndex = -(this.rankingMaxIndex);
			this.wrapGridRecordRecent.maxIndex = 0;
			this.wrapGridRecordRecent.onInitializeItem = new UIWrapContent.OnInitializeItem(this.SetBattleHistoryContentsData);
		}
		// Runs even when the list is empty, so any stale cards get hidden.
		this.InitRecentHistoryBaseData();
	}

	/// <summary>
	/// Maps the grid's realIndex onto a list index that wraps within 0 to count-1. For a
	/// non-positive realIndex the result is -realIndex % count: with count 7, an index of -3 gives
	/// 3 and -9 gives 2. For a positive realIndex, say 3 with count 7, num2 is 1 and the result is
	/// 7-3 = 4. A result equal to count, as with realIndex 7, wraps to 0.
	/// </summary>
	private void SetBattleHistoryContentsData(GameObject go, int wrapIndex, int realIndex)
	{
		int num = 0;
		if (realIndex > 0)
		{
			int num2 = 1 + realIndex / LobbyResult.battleHistoryList.Count;
			num = num2 * LobbyResult.battleHistoryList.Count - realIndex;
			num = ((num == LobbyResult.battleHistoryList.Count) ? 0 : num);
		}
		else
		{
			try
			{
				// An empty list makes the modulo throw; the card is then left untouched and the
				// method returns.
				num = -realIndex % LobbyResult.battleHistoryList.Count;
			}
			catch (DivideByZeroException ex)
			{
				Debug.Log("[Record_Recent] DivideByZeroException:::" + ex);
				return;
			}
		}
		this.SetInfoRecordHistory(go.transform, num);
	}

	private void SetInfoRecordHistory(Transform _transHistory, int _historyIndex)
	{
		// Stores the record in a field, so the lambdas below that compare retainedCharacterNum
		// read the record currently being drawn.
		this.history = LobbyResult.battleHistoryList[_historyIndex];
		_transHistory.FindChild("Obj_Record_Recent_Alive/Label_YN_AliveTime").GetComponent<UILabel>().text = LocalizationDB.StringFormat("{0} 동안 생존", new object[]
		{
			MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetTimeText(this.history.playTimeSeconds)
		});
		_transHistory.FindChild("Obj_Record_Recent_Alive/Label_Rank").GetComponent<UILabel>().text = LocalizationDB.StringFormat("최종 {0}위", new object[]
		{
			this.history.rank
		});
		// The kill label has three cases: a killer name when one is present, otherwise the
		// survived text for rank 1, and otherwise the not-survived text.
		if (!string.IsNullOrEmpty(LobbyResult.battleHistoryList[_historyIndex].killerNickname))
		{
			_transHistory.FindChild("Obj_Record_Recent_Alive/Label_KillUser").GetComponent<UILabel>().text = LocalizationDB.StringFormat("[922700]{0}[-][111111]에게 살해당함[-]", new object[]
			{
				this.history.killerNickname
			});
		}
		else if (this.history.rank == 1)
		{
			_transHistory.FindChild("Obj_Record_Recent_Alive/Label_KillUser").GetComponent<UILabel>().text = string.Format(LocalizationDB.Dynamic("마지막까지 살아남았다!"), new object[0]);
		}
		else
		{
			_transHistory.FindChild("Obj_Record_Recent_Alive/Label_KillUser").GetComponent<UILabel>().text = string.Format(LocalizationDB.Dynamic("마지막까지 살아남지못했다!"), new object[0]);
		}
		_transHistory.FindChild("Obj_Record_Recent_Status/Label_Recent_Status_Title").GetComponent<UILabel>().text = string.Format(LocalizationDB.Dynamic("체력\\n스태미너\\n공격력\\n방어력"), new object[0]);
		_transHistory.FindChild("Obj_Record_Recent_Status/Label_Recent_Status_Value").GetComponent<UILabel>().text = string.Format("{0}\n{1}\n{2}\n{3}", new object[]
		{
			this.history.characterAbility.health,
			this.history.characterAbility.stamina,
			this.history.characterAbility.offence,
			this.history.characterAbility.defence
		});
		WeaponType weaponType = WeaponType.NONE;
		// Writes the highest familiarity value into topFamiliarityValue, which then appears on the
		// level/kill value label.
		this.history.characterAbility.GetTopFamiliarity(out weaponType, out this.topFamiliarityValue);
		_transHistory.FindChild("Obj_Record_Recent_Status/Label_Recent_Kill_Title").GetComponent<UILabel>().text = string.Format(LocalizationDB.Dynamic("레벨\\n최고숙련도\\n플레이어킬\\n몬스터킬"), new object[0]);
		_transHistory.FindChild("Obj_Record_Recent_Status/Label_Recent_Kill_Value").GetComponent<UILabel>().text = string.Format("{0}\n{1}\n{2}\n{3}", new object[]
		{
			this.history.characterLevel,
			this.topFamiliarityValue,
			this.history.playerKill,
			this.history.monsterKill
		});
		_transHistory.FindChild("Obj_Record_Recent_Inven/Label_Item_Weapon").GetComponent<UILabel>().text = GameDB.item.GetItemName(this.history.weapon);
		_transHistory.FindChild("Obj_Record_Recent_Inven/Label_Item_Head").GetComponent<UILabel>().text = GameDB.item.GetItemName(this.history.head);
		_transHistory.FindChild("Obj_Record_Recent_Inven/Label_Item_Chest").GetComponent<UILabel>().text = GameDB.item.GetItemName(this.history.chest);
		_transHistory.FindChild("Obj_Record_Recent_Inven/Label_Item_Arm").GetComponent<UILabel>().text = GameDB.item.GetItemName(this.history.arm);
		_transHistory.FindChild("Obj_Record_Recent_Inven/Label_Item_Leg").GetComponent<UILabel>().text = GameDB.item.GetItemName(this.history.leg);
		_transHistory.FindChild("Obj_Record_Recent_Inven/Label_Item_Acc").GetComponent<UILabel>().text = GameDB.item.GetItemName(this.history.trinket);
		if (this.history.inventoryItems != null)
		{
			byte b = 0;
			// Each inventory item i goes into the label named with suffix i+1, so the first item
			// fills slot 1. A byte counter is used here.
			while ((int)b < this.history.inventoryItems.Length)
			{
				_transHistory.FindChild(string.Format("Obj_Record_Recent_Inven/Label_Item_Have_{0}", (int)(b + 1))).GetComponent<UILabel>().text = GameDB.item.GetItemName(this.history.inventoryItems[(int)b]);
				b += 1;
			}
		}
		// Looks up the owned character by retainedCharacterNum to show its active skin portrait;
		// if the list is missing or has no match, a fixed default sprite name is used.
		if (LobbyResult.charList != null && LobbyResult.charList.Exists((Character charList) => charList.characterNum == this.history.retainedCharacterNum))
		{
			int num = LobbyResult.charList.FindIndex((Character charList) => charList.characterNum == this.history.retainedCharacterNum);
			_transHistory.FindChild("Obj_Record_Recent_Character/Spr_Recent_Character").GetComponent<UISprite>().spriteName = GameDB.character.GetProfileSprite(LobbyResult.charList[num].activeCharacterSkinType);
		}
		else
		{
			_transHistory.FindChild("Obj_Record_Recent_Character/Spr_Recent_Character").GetComponent<UISprite>().spriteName = "CharProfile_00000";
		}
		_transHistory.FindChild("Obj_Record_Recent_Character/Label_Recent_JoinUserCount").GetComponent<UILabel>().text = LocalizationDB.StringFormat("{0}(참여인원 {1}명)", new object[]
		{
			this.GetGameModeText(this.history.gameMode),
			this.history.players
		});
		// Shows when the match ended rather than when it started: the start time plus the play
		// time. For example, a start of 10:50 plus 900 seconds shows 11:05.
		DateTime dateTime = this.history.battleDtm + TimeSpan.FromSeconds((double)this.history.playTimeSeconds);
		_transHistory.FindChild("Obj_Record_Recent_Character/Label_Recent_Exit_Date").GetComponent<UILabel>().text = LocalizationDB.StringFormat("{0}월{1}일{2}시{3}분", new object[]
		{
			dateTime.Month,
			dateTime.Day,
			dateTime.Hour,
			dateTime.Minute
		});
	}

	/// <summary>
	/// Modes 1 to 4 each map to their own localized label; any other value, including 0 or
	/// negatives, falls back to the default label.
	/// </summary>
	private string GetGameModeText(int mode)
	{
		string result;
		if (mode != 1)
		{
			if (mode != 2)
			{
				if (mode != 3)
				{
					if (mode != 4)
					{
						result = LocalizationDB.Dynamic("일반");
					}
					else
					{
						result = LocalizationDB.Dynamic("스피드");
					}
				}
				else
				{
					result = LocalizationDB.Dynamic("랭크");
				}
			}
			else
			{
				result = LocalizationDB.Dynamic("비공개");
			}
		}
		else
		{
			result = LocalizationDB.Dynamic("시나리오");
		}
		return result;
	}

	/// <summary>
	/// Fills the five pooled cards directly from the first five records and hides cards that have
	/// no record. With 2 records, cards 0 and 1 are shown and cards 2 to 4 are hidden. An empty
	/// list hides all five.
	/// </summary>
	private void InitRecentHistoryBaseData()
	{
		if (LobbyResult.battleHistoryList.Count > 0)
		{
			byte b = 0;
			while ((int)b < 5)
			{
				if ((int)b >= LobbyResult.battleHistoryList.Count)
				{
					this.arrWarpTop100obj[(int)b].SetActive(false);
				}
				else
				{
					this.arrWarpTop100obj[(int)b].SetActive(true);
					this.SetInfoRecordHistory(this.arrWarpTop100obj[(int)b].transform, (int)b);
				}
				b += 1;
			}
			return;
		}
		byte b2 = 0;
		while ((int)b2 < 5)
		{
			this.arrWarpTop100obj[(int)b2].SetActive(false);
			b2 += 1;
		}
	}

	/// <summary>
	/// Scrolling is enabled only with 3 or more records; with fewer, the view stays fixed.
	/// </summary>
	private void CheckAbleScollFunctionByBattleRecordList()
	{
		if (LobbyResult.battleHistoryList.Count >= 3)
		{
			this.scrollViewInBattleRecentPanel.enabled = true;
		}
		else
		{
			this.scrollViewInBattleRecentPanel.enabled = false;
		}
	}

	/// <summary>
	/// Plays the button sound for any click, but acts only when the last segment of the clicked
	/// object's name is "Close". In that case it closes the topmost panel.
	/// </summary>
	public void OnClickTabRecordRcent(GameObject _gameObj)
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

	private UIWrapContent wrapGridRecordRecent;

	private UIScrollView scrollViewInBattleRecentPanel;

	/// <summary>
	/// Highest list index, count-1, set when the list is non-empty and used to set the grid's
	/// minIndex.
	/// </summary>
	private int rankingMaxIndex;

	private GameObject[] arrWarpTop100obj;

	/// <summary>
	/// The record currently being written into a card; it is overwritten on each
	/// SetInfoRecordHistory call.
	/// </summary>
	private BattleHistory history;

	private float topFamiliarityValue;

	private const byte RECENT_HISTORY_OBJ_COUNT = 5;

	private const int RECORD_HISTORY_CONTENTS_GAP_SIZE = 200;

	private static Lobby_Tab_Record_Recent instance;
}

/*
 * Builds the record screen's character strip from LobbyResult.battleRecordCharacters, with entry 0
 * standing for the total record. InitConnectObject must run first to cache the scroll view, wrap
 * grid and six pooled rows. RefeshTotalUIDataInThisPanel then resets the selection, fills the
 * rows, allows scrolling only from six entries up and springs the view back to its start. A click
 * reads the row index back from the object name, redraws the highlight and asks
 * Lobby_Tab_Record_Score to refresh either total or single-character data.
 */
using System;
using BlackSurvival.Model;
using DG.Tweening;
using UnityEngine;

public class Lobby_Tab_Record_Score_Characters : MonoBehaviour
{
	private const byte SCROLL_ABLE_SCENARIO_CHAR_ACT_COUNT = 6;

	private const int TOP100_CONTENTS_GAP_SIZE = 150;

	private const string SCENARIO_CHAR_NAME = "Content_Scenario_Char_{0}";

	private UIWrapContent wrapScenarioChar;

	private UIScrollView scrollViewScenarioChar;

	private int rankingMaxIndex;

	private GameObject[] arrWarpScenarioCharObj;

	/// <summary>
	/// Index into battleRecordCharacters of the highlighted row; 0 means the total-record row.
	/// </summary>
	public int selectedCharIndex;

	#region 초기화
	/// <summary>
	/// FindChild results are dereferenced directly, so a missing child throws here. Culling is
	/// turned off so the wrap grid does not deactivate rows that leave the view.
	/// </summary>
	public void InitConnectObject()
	{
		this.scrollViewScenarioChar = base.gameObject.transform.FindChild("Scroll_Record_Score_Character").GetComponent<UIScrollView>();
		this.wrapScenarioChar = this.scrollViewScenarioChar.transform.FindChild("Grid_Rcord_Score_Character").GetComponent<UIWrapContent>();
		this.wrapScenarioChar.cullContent = false;
		this.arrWarpScenarioCharObj = new GameObject[6];
		this.arrWarpScenarioCharObj[0] = this.wrapScenarioChar.transform.FindChild("Obj_Record_Character_1").gameObject;
		this.arrWarpScenarioCharObj[1] = this.wrapScenarioChar.transform.FindChild("Obj_Record_Character_2").gameObject;
		this.arrWarpScenarioCharObj[2] = this.wrapScenarioChar.transform.FindChild("Obj_Record_Character_3").gameObject;
		this.arrWarpScenarioCharObj[3] = this.wrapScenarioChar.transform.FindChild("Obj_Record_Character_4").gameObject;
		this.arrWarpScenarioCharObj[4] = this.wrapScenarioChar.transform.FindChild("Obj_Record_Character_5").gameObject;
		this.arrWarpScenarioCharObj[5] = this.wrapScenarioChar.transform.FindChild("Obj_Record_Character_6").gameObject;
	}

	/// <summary>
	/// The selection is reset before the rows are drawn, so the total-record row comes up
	/// highlighted.
	/// </summary>
	public void RefeshTotalUIDataInThisPanel()
	{
		this.selectedCharIndex = 0;
		this.MakeScenarioDetailList();
		this.CheckAbleScollFunctionByScenarioCharCount();
		this.RefeshScrollView_Focus();
	}

	private void RefeshScrollView_Focus()
	{
		if (!this.scrollViewScenarioChar.GetComponent<SpringPanel>())
		{
			this.scrollViewScenarioChar.gameObject.AddComponent<SpringPanel>();
		}
		// Target (10, 0) is the resting position; disabling and then re-enabling the SpringPanel
		// restarts its motion even if it was already running.
		this.scrollViewScenarioChar.GetComponent<SpringPanel>().target = new Vector2(10f, 0f);
		this.scrollViewScenarioChar.GetComponent<SpringPanel>().enabled = false;
		this.scrollViewScenarioChar.GetComponent<SpringPanel>().enabled = true;
	}
	#endregion

	#region 캐릭터
	/// <summary>
	/// Only at six or more entries is the wrap grid set up for recycling: rows sit 150 apart and
	/// realIndex runs 0 to Count-1, so 10 entries give maxIndex 9, and recycled rows are refilled
	/// through SetTop100ContentsData. With fewer entries the grid settings are left as they were.
	/// </summary>
	private void MakeScenarioDetailList()
	{
		if (LobbyResult.battleRecordCharacters.Count >= 6)
		{
			this.rankingMaxIndex = LobbyResult.battleRecordCharacters.Count - 1;
			this.wrapScenarioChar.itemSize = 150;
			this.wrapScenarioChar.minIndex = 0;
			this.wrapScenarioChar.maxIndex = this.rankingMaxIndex;
			this.wrapScenarioChar.onInitializeItem = new UIWrapContent.OnInitializeItem(this.SetTop100ContentsData);
		}
		this.InitScenarioCharBaseData();
	}

	private void SetScenarioCharacterActInfo(GameObject go, int charIndex)
	{
		// The index written into the name here is what OnClickCharacterRecord later parses to find
		// the clicked row.
		go.transform.name = string.Format("Content_Scenario_Char_{0}", charIndex);
		string charName = string.Empty;
		string spriteName = string.Empty;
		this.SetCenterPosition(go, charIndex);
		if (this.selectedCharIndex == charIndex)
		{
			go.transform.FindChild("Obj_YN_Select_Char_State_Select").gameObject.SetActive(true);
			go.transform.DOKill(false);
			this.StartSelectAni(go.transform);
		}
		else
		{
			go.transform.FindChild("Obj_YN_Select_Char_State_Select").gameObject.SetActive(false);
			this.StopSelectAni(go.transform);
		}
		// Entry 0 is never read from battleRecordCharacters; it always gets the total-record label
		// and sprite.
		if (charIndex == 0)
		{
			charName = LocalizationDB.Dynamic("총전적");
			spriteName = "CharProfile_Total";
		}
		else
		{
			charName = GameDB.character.GetCharacterName(LobbyResult.battleRecordCharacters[charIndex].characterClass);
			spriteName = GameDB.character.GetProfileSprite(LobbyResult.battleRecordCharacters[charIndex].activeCharacterSkinType);
		}
		go.transform.FindChild("Label_Char_Name").GetComponent<UILabel>().text = charName;
		go.transform.FindChild("Spr_Select_Char").GetComponent<UISprite>().spriteName = spriteName;
	}

	private void SetTop100ContentsData(GameObject go, int wrapIndex, int realIndex)
	{
		this.SetScenarioCharacterActInfo(go, realIndex);
	}

	/// <summary>
	/// Fills the first min(Count, 6) pooled rows and hides the rest, so 3 entries show rows 0 to 2
	/// and hide 3 to 5; with no entries every row is hidden.
	/// </summary>
	private void InitScenarioCharBaseData()
	{
		if (LobbyResult.battleRecordCharacters.Count > 0)
		{
			for (byte i = 0; i < 6; i += 1)
			{
				if (i >= LobbyResult.battleRecordCharacters.Count)
				{
					this.arrWarpScenarioCharObj[(int)i].SetActive(false);
				}
				else
				{
					this.arrWarpScenarioCharObj[(int)i].SetActive(true);
					this.arrWarpScenarioCharObj[(int)i].transform.FindChild("Obj_YN_Select_Char_State_Select").gameObject.SetActive(false);
					this.SetScenarioCharacterActInfo(this.arrWarpScenarioCharObj[(int)i], (int)i);
				}
			}
			return;
		}
		for (byte i = 0; i < 6; i += 1)
		{
			this.arrWarpScenarioCharObj[(int)i].SetActive(false);
		}
	}

	private void ClearSelectInfo()
	{
		if (LobbyResult.battleRecordCharacters.Count <= 0)
		{
			return;
		}
		for (byte i = 0; i < 6; i += 1)
		{
			if (i < LobbyResult.battleRecordCharacters.Count)
			{
				this.arrWarpScenarioCharObj[(int)i].SetActive(true);
				this.arrWarpScenarioCharObj[(int)i].transform.FindChild("Obj_YN_Select_Char_State_Select").gameObject.SetActive(false);
				this.StopSelectAni(this.arrWarpScenarioCharObj[(int)i].transform);
			}
		}
	}

	/// <summary>
	/// Row 0 shifts the centering target by -455, row 1 by -310 and every later row by -150; a
	/// negative index keeps whatever offset was set before.
	/// </summary>
	private void SetCenterPosition(GameObject go, int charIndex)
	{
		if (!go.transform.GetComponent<UICenterOnClick>())
		{
			go.AddComponent<UICenterOnClick>();
		}
		go.transform.GetComponent<UICenterOnClick>().IsCenterable = true;
		if (charIndex > 1)
		{
			go.transform.GetComponent<UICenterOnClick>().addPositionX = -150f;
		}
		else if (charIndex == 0)
		{
			go.transform.GetComponent<UICenterOnClick>().addPositionX = -455f;
		}
		else if (charIndex == 1)
		{
			go.transform.GetComponent<UICenterOnClick>().addPositionX = -310f;
		}
	}

	private void StartSelectAni(Transform trans)
	{
		// Depth 4 draws the selected row above unselected rows at depth 3; it grows to 1.2 and
		// tilts -4 degrees over 0.2 seconds, while StopSelectAni returns it to 1.1 with no tilt.
		trans.GetComponent<UISprite>().depth = 4;
		trans.DOScale(1.2f, 0.2f);
		trans.DOLocalRotate(new Vector3(0f, 0f, -4f), 0.2f, RotateMode.Fast);
	}

	private void StopSelectAni(Transform trans)
	{
		trans.GetComponent<UISprite>().depth = 3;
		trans.DOScale(1.1f, 0.2f);
		trans.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f, RotateMode.Fast);
	}

	private void CheckAbleScollFunctionByScenarioCharCount()
	{
		if (LobbyResult.battleRecordCharacters.Count >= 6)
		{
			this.scrollViewScenarioChar.enabled = true;
			return;
		}
		this.scrollViewScenarioChar.enabled = false;
	}
	#endregion

	/// <summary>
	/// ClearSelectInfo runs before the clicked row is redrawn, so only that row keeps the
	/// highlight. Row 0 refreshes with false and plays no voice; any other row plays its
	/// character's select voice and refreshes with true.
	/// </summary>
	public void OnClickCharacterRecord(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		int charIndex = Convert.ToInt32(StringUtil.GetLastIndexString(_gameObj.name));
		this.selectedCharIndex = charIndex;
		this.ClearSelectInfo();
		this.SetScenarioCharacterActInfo(_gameObj, this.selectedCharIndex);
		if (this.selectedCharIndex == 0)
		{
			Lobby_Tab_Record_Score.Instance.RefreshUIDataTotalRecord(false);
		}
		else
		{
			SoundManager.Instance.PlaySoundVoice_Character(LobbyResult.battleRecordCharacters[this.selectedCharIndex].characterClass, SoundTotalSituation.SELECT);
			Lobby_Tab_Record_Score.Instance.RefreshUIDataTotalRecord(true);
		}
	}
}

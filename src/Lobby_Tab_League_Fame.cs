/*
 * Fills the hall-of-fame list in the league panel, two ranked players per row, in a recycled NGUI
 * UIWrapContent. RefeshTotalUIDataInThisPanel is the entry point: MakeLeagueFameList takes rows
 * from GetRankingListByType, which either sorts LobbyResult.lastSeasonHonorList or reads 100
 * entries from localization text, then SetRank numbers the players and GetFameList pairs them into
 * FameRanking rows. The rows go into five pre-placed row objects, the wrap callback maps each
 * recycled row to a list index, and the view springs back to the top. InitConnectObject must run
 * before any refresh.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One display row: fields ending in 1 hold the left player, those ending in 2 the right; all are
/// preformatted strings, and the right side is empty in the last row of an odd list.
/// </summary>
public struct FameRanking
{
	public string rank1;
	public string rank2;
	public string nickName1;
	public string nickName2;
	public string rankPoint1;
	public string rankPoint2;

	public FameRanking(string rank1, string rank2, string nickName1, string nickName2, string rankPoint1, string rankPoint2)
	{
		this.rank1 = rank1;
		this.rank2 = rank2;
		this.nickName1 = nickName1;
		this.nickName2 = nickName2;
		this.rankPoint1 = rankPoint1;
		this.rankPoint2 = rankPoint2;
	}
}

public class Lobby_Tab_League_Fame : MonoBehaviour
{
	private static Lobby_Tab_League_Fame instance = null;
	public static Lobby_Tab_League_Fame Instance
	{
		get { return instance; }
		set { instance = value; }
	}

    private const int FAME_OBJ_COUNT = 5;
    private const int FAME_CONTENTS_GAP_SIZE = 110;

    private UIWrapContent wrapLeagueFame;
	private UIScrollView scrollViewLeagueFame;
    
    /// <summary>
    /// Index of the last row; the wrap content is given the range -rankingMaxIndex to 0.
    /// </summary>
    private int rankingMaxIndex = 0;
    
    private GameObject[] arrWarpFAME;

	/// <summary>
	/// Rows currently shown; null after a rejected build, which makes the refresh stop early.
	/// </summary>
	List<FameRanking> fameRankingList;

	public void InitConnectObject()
	{
		scrollViewLeagueFame = gameObject.transform.FindChild("Scroll_League_Fame_UserList").GetComponent<UIScrollView>();
		wrapLeagueFame = scrollViewLeagueFame.transform.FindChild("Grid_League_Fame").GetComponent<UIWrapContent>();

		wrapLeagueFame.cullContent = false;

		arrWarpFAME = new GameObject[FAME_OBJ_COUNT];
		arrWarpFAME[0] = wrapLeagueFame.transform.FindChild("Content_League_Fame_UserList_1").gameObject;
		arrWarpFAME[1] = wrapLeagueFame.transform.FindChild("Content_League_Fame_UserList_2").gameObject;
		arrWarpFAME[2] = wrapLeagueFame.transform.FindChild("Content_League_Fame_UserList_3").gameObject;
		arrWarpFAME[3] = wrapLeagueFame.transform.FindChild("Content_League_Fame_UserList_4").gameObject;
		arrWarpFAME[4] = wrapLeagueFame.transform.FindChild("Content_League_Fame_UserList_5").gameObject;
	}

	public void RefeshTotalUIDataInThisPanel(LeagueFameType leagueFameType)
    {
		MakeLeagueFameList(leagueFameType);
		// MakeLeagueFameList has already warned on null, so scroll settings and focus are left
		// untouched.
		if (fameRankingList == null)
			return;
        CheckAbleScollFunctionByLeagueFameCount();
        RefeshScrollView_Focus();
	}

	/// <summary>
	/// The SpringPanel is added on first use; toggling enabled off then on restarts its motion
	/// toward the origin even if it had stopped.
	/// </summary>
	private void RefeshScrollView_Focus()
	{
		if (!scrollViewLeagueFame.GetComponent<SpringPanel>())
		{
			scrollViewLeagueFame.gameObject.AddComponent<SpringPanel>();
		}

		scrollViewLeagueFame.GetComponent<SpringPanel>().target = new Vector2(0, 0);
		scrollViewLeagueFame.GetComponent<SpringPanel>().enabled = false;
		scrollViewLeagueFame.GetComponent<SpringPanel>().enabled = true;
	}

	private List<FameRanking> GetRankingListByType(LeagueFameType leagueFameType)
	{
		switch (leagueFameType)
		{
			// An odd-sized season list is rejected with null. Otherwise it is sorted in place by
			// descending rankPoint (y minus x, rounded) and SetRank writes ranks into the stored
			// Honor objects.
			case LeagueFameType.Season:
				// 명예의 전당에서 받은 리스트의 인원이 짝수일 때만 검사하도록 한다.
				if(LobbyResult.lastSeasonHonorList.Count % 2 != 0)
				{
					return null;
				}

				// rankPoint 내림차순으로 정렬한다.
				LobbyResult.lastSeasonHonorList.Sort((Honor x, Honor y) =>
                {
					return Mathf.RoundToInt(y.rankPoint - x.rankPoint);
                });
				// 각 항목의 랭킹을 계산한다.
				LobbyResult.lastSeasonHonorList = SetRank(LobbyResult.lastSeasonHonorList);

                return GetFameList(LobbyResult.lastSeasonHonorList);
			
			case LeagueFameType.Beta:
				// Reads entries keyed 1 to 100, two per pass, each split on '_' into a nickname
				// and a point value; they are ranked in the order read, with no sort.
				List<Honor> tempList = new List<Honor>();

				for (byte i = 1; i < 101; i += 2)
				{
					string[] playerInfo_1 = LocalizationControl.GetTextData(eTextPath_01.Hall_Of_Fame, eTextPath_02.Nick_Point, i.ToString()).Split(new char[] { '_' });
					string[] playerInfo_2 = LocalizationControl.GetTextData(eTextPath_01.Hall_Of_Fame, eTextPath_02.Nick_Point, (i + 1).ToString()).Split(new char[] { '_' });

					Honor temp1 = new Honor() { nickname = playerInfo_1[0], rankPoint = System.Convert.ToInt32(playerInfo_1[1]) };
					Honor temp2 = new Honor() { nickname = playerInfo_2[0], rankPoint = System.Convert.ToInt32(playerInfo_2[1]) };

                    tempList.Add(temp1);
					tempList.Add(temp2);
				}

				tempList = SetRank(tempList);
				return GetFameList(tempList);

            default:
				return null;
		}
	}

	/// <summary>
	/// Honoor 리스트를 넘겨받아 각 Honor에 랭킹 정보를 입력하여 반환한다.
	/// </summary>
	/// <param name="list">정렬이 끝난 Honor 리스트</param>
	private List<Honor> SetRank(List<Honor> list)
	{
		// Neighbours with equal points share a rank and the next different score takes its
		// position: points 900, 800, 800, 700 give ranks 1, 2, 2, 4. The input must already be
		// sorted.
		int prevRankPoint = 0;
		int prevRank = 0;

		for (int i = 0; i < list.Count; ++i)
		{
			int currRank = i + 1;

			if (i != 0)
			{
				if (prevRankPoint == list[i].rankPoint)
				{
					currRank = prevRank;
				}
				else
				{
					currRank = i + 1;
				}
			}

			list[i].rank = currRank;


			prevRankPoint = list[i].rankPoint;
			prevRank = currRank;
        }
		return list;
	}

    /// <summary>
    /// 두 개의 Honor를 묶어 한자리의 리스트를 구성해 반환
    /// </summary>
	private List<FameRanking> GetFameList(List<Honor> honors)
    {
		List<FameRanking> fameList = new List<FameRanking>();

		// Pairs honors 0 and 1 into the first row, 2 and 3 into the second, and so on; five honors
		// give three rows, the last with an empty right side.
		for (int i = 0; i < honors.Count; i += 2)
		{
			if (i + 1 >= honors.Count)
			{
				fameList.Add(new FameRanking(honors[i].rank.ToString(), string.Empty, honors[i].nickname, string.Empty, honors[i].rankPoint.ToString(), string.Empty));
			}
			else
			{
				fameList.Add(new FameRanking(honors[i].rank.ToString(), honors[i + 1].rank.ToString(), honors[i].nickname, honors[i + 1].nickname, honors[i].rankPoint.ToString(), honors[i + 1].rankPoint.ToString()));
			}
		}

        return fameList;
	}

	private void MakeLeagueFameList(LeagueFameType leagueFameType)
	{
		if (fameRankingList == null)
            fameRankingList = new List<FameRanking>();
		
		fameRankingList = GetRankingListByType(leagueFameType);

		// Clearing onInitializeItem leaves the wrap content with no callback reading the null
		// list.
		if (fameRankingList == null)
		{
			wrapLeagueFame.onInitializeItem = null;
			scrollViewLeagueFame.enabled = false;
			PopUpControl.inst.Warning(LocalizationDB.Dynamic("데이터가 올바르지 않습니다."));
			return;
		}

		// With 20 rows realIndex runs from -19 to 0; an empty list keeps the previous range and
		// callback, and InitFameBaseData hides every row object.
		if (fameRankingList.Count > 0)
        {
			rankingMaxIndex = fameRankingList.Count - 1;
			wrapLeagueFame.itemSize = FAME_CONTENTS_GAP_SIZE;

			wrapLeagueFame.minIndex = -rankingMaxIndex;
			wrapLeagueFame.maxIndex = 0;

            wrapLeagueFame.onInitializeItem = SetFameContentsData;
        }

		InitFameBaseData();
	}

    /// <summary>
    /// Values at or below zero map to -realIndex modulo the count, so -3 with 20 rows gives 3.
    /// Positive values count back from the end: with 5 rows, realIndex 2 gives 1*5-2 = 3, and 5
    /// gives 10-5 = 5, which equals the count and becomes 0. On an empty list the modulo throws and
    /// the row is left as it was.
    /// </summary>
    private void SetFameContentsData(GameObject go, int wrapIndex, int realIndex)
    {
        int rankIndex = 0;
        if (realIndex > 0)
        {
            int multipleValue = 1 + realIndex / fameRankingList.Count;
            rankIndex = multipleValue * fameRankingList.Count - realIndex;
            rankIndex = rankIndex != fameRankingList.Count ? rankIndex : 0;
        }
        else
        {
            try { rankIndex = -realIndex % fameRankingList.Count; }
            catch (System.DivideByZeroException e)
            {
                Debug.Log("[Top100] DivideByZeroException:::" + e);
                return;
            }
        }

        SetLeagueFameInfo(go, rankIndex);
    }
	
    /// <summary>
    /// Rank strings longer than two characters, such as 100, use font size 30 with spacing -4;
    /// shorter ones, including an empty rank2, use 36 and 0.
    /// </summary>
    private void SetLeagueFameInfo(GameObject go, int rankIndex)
    {
        go.transform.FindChild("Label_League_Fame_Ranking_1").GetComponent<UILabel>().text = fameRankingList[rankIndex].rank1;
        go.transform.FindChild("Label_League_Fame_NickName_1").GetComponent<UILabel>().text = fameRankingList[rankIndex].nickName1;
        go.transform.FindChild("Label_League_Fame_Rank_Point_1").GetComponent<UILabel>().text = fameRankingList[rankIndex].rankPoint1;

        if (fameRankingList[rankIndex].rank1.Length > 2)
        {
            go.transform.FindChild("Label_League_Fame_Ranking_1").GetComponent<UILabel>().fontSize = 30;
            go.transform.FindChild("Label_League_Fame_Ranking_1").GetComponent<UILabel>().spacingX = -4;
        }
        else
        {
            go.transform.FindChild("Label_League_Fame_Ranking_1").GetComponent<UILabel>().fontSize = 36;
            go.transform.FindChild("Label_League_Fame_Ranking_1").GetComponent<UILabel>().spacingX = 0;
        }

        // The right-side objects are re-shown first because a recycled row may have been hidden
        // for an odd last row, then hidden again below when this row has no second nickname.
        if (!go.transform.FindChild("Bg_Laague_Fame_2").gameObject.activeSelf)
        {
            go.transform.FindChild("Bg_Laague_Fame_2").gameObject.SetActive(true);
            go.transform.FindChild("Bg_Laague_Fame_Ranking_2").gameObject.SetActive(true);
            go.transform.FindChild("Label_League_Fame_Ranking_2").gameObject.SetActive(true);
            go.transform.FindChild("Label_League_Fame_NickName_2").gameObject.SetActive(true);
            go.transform.FindChild("Label_League_Fame_Rank_Point_2").gameObject.SetActive(true);
        }

        go.transform.FindChild("Label_League_Fame_Ranking_2").GetComponent<UILabel>().text = fameRankingList[rankIndex].rank2;
        go.transform.FindChild("Label_League_Fame_NickName_2").GetComponent<UILabel>().text = fameRankingList[rankIndex].nickName2;
        go.transform.FindChild("Label_League_Fame_Rank_Point_2").GetComponent<UILabel>().text = fameRankingList[rankIndex].rankPoint2;

        if (string.IsNullOrEmpty(fameRankingList[rankIndex].nickName2))
        {
            go.transform.FindChild("Bg_Laague_Fame_2").gameObject.SetActive(false);
            go.transform.FindChild("Bg_Laague_Fame_Ranking_2").gameObject.SetActive(false);
            go.transform.FindChild("Label_League_Fame_Ranking_2").gameObject.SetActive(false);
            go.transform.FindChild("Label_League_Fame_NickName_2").gameObject.SetActive(false);
            go.transform.FindChild("Label_League_Fame_Rank_Point_2").gameObject.SetActive(false);
        }

        if (fameRankingList[rankIndex].rank2.Length > 2)
        {
            go.transform.FindChild("Label_League_Fame_Ranking_2").GetComponent<UILabel>().fontSize = 30;
            go.transform.FindChild("Label_League_Fame_Ranking_2").GetComponent<UILabel>().spacingX = -4;
        }
        else
        {
            go.transform.FindChild("Label_League_Fame_Ranking_2").GetComponent<UILabel>().fontSize = 36;
            go.transform.FindChild("Label_League_Fame_Ranking_2").GetComponent<UILabel>().spacingX = 0;
        }
    }

	/// <summary>
	/// Writes the first rows straight into the five row objects and hides the rest, so a list
	/// shorter than five shows no blank rows.
	/// </summary>
	private void InitFameBaseData()
	{
		if (fameRankingList.Count > 0)
		{
			for (byte i = 0; i < FAME_OBJ_COUNT; ++i)
			{
				if (i < fameRankingList.Count)
				{
					arrWarpFAME[i].SetActive(true);
					SetLeagueFameInfo(arrWarpFAME[i], i);
				}
				else
				{
					arrWarpFAME[i].SetActive(false);
				}
			}
		}
		else
		{
			for (byte i = 0; i < FAME_OBJ_COUNT; ++i)
			{
				arrWarpFAME[i].SetActive(false);
			}
		}
	}

    private void CheckAbleScollFunctionByLeagueFameCount()
    {
		if(fameRankingList == null)
		{
			PopUpControl.inst.Warning(LocalizationDB.Dynamic("데이터가 올바르지 않습니다."));
			return;
		}

		// Scrolling is allowed from four rows, eight players, upward.
		if (fameRankingList.Count >= 4)
        {
            scrollViewLeagueFame.enabled = true;
        }
        else
        {
            scrollViewLeagueFame.enabled = false;
        }
    }

	#region Button Event

	public void OnClickLeagueFame(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		switch (StringUtil.GetLastIndexString(_gameObj.name))
		{
			case "Close":
				MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
				break;
		}
	}

	#endregion
}

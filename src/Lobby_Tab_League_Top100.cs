/*
 * Shows the league's top-ranking list in a scroll view built on an NGUI UIWrapContent that reuses
 * six row objects. InitConnectObject caches the scroll view, grid and rows.
 * RefeshTotalUIDataInThisPanel then sets the wrap bounds and callback from
 * LobbyResult.topRankingList, fills the first rows, enables scrolling only for five or more
 * entries, and springs the list back to its start. As rows scroll, the callback maps their index
 * to a list entry and restyles the row: ranks 1 to 3 use rank-specific sprites, and all others
 * show numbered labels.
 */
using UnityEngine;
using BlackSurvival.Model;

public class Lobby_Tab_League_Top100 : MonoBehaviour 
{
    #region Private Member Variables

    /// <summary>
    /// Pooled row count; it must match the six children found in InitConnectObject.
    /// </summary>
    private const byte TOP100_OBJ_COUNT = 6;
    /// <summary>
    /// Row spacing given to UIWrapContent.itemSize.
    /// </summary>
    private const int TOP100_CONTENTS_GAP_SIZE = 98;

    private static Lobby_Tab_League_Top100 instance;

    /// <summary>
    /// Light text goes on the top-three bars and dark text on the plain bar. Likewise, the ranking
    /// widget sits at x 55 for the top three and at 52 otherwise.
    /// </summary>
    private Color colorHighRankerText = new Color(234/255.0f, 229/255.0f, 201/255.0f);
    private Color colorLowRankerText = new Color(36/255.0f, 26/255.0f, 18/255.0f);
    private Vector2 posHighRanker = new Vector2(55.0f, -1.0f);
    private Vector2 posLowRanker = new Vector2(52.0f, -1.0f);

    private UIWrapContent wrapLeagueTop100;
    private UIScrollView scrollViewLeagueTop100;

    private int rankingMaxIndex;
    private GameObject[] arrWarpTop100obj;

    #endregion

    #region Public Properties

    public static Lobby_Tab_League_Top100 Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Must run before RefeshTotalUIDataInThisPanel; a missing child makes the chained calls throw
    /// NullReferenceException.
    /// </summary>
    public void InitConnectObject () 
    {
        scrollViewLeagueTop100 = transform.FindChild("Scroll_League_Top100_UserList").GetComponent<UIScrollView>();
        wrapLeagueTop100 = scrollViewLeagueTop100.transform.FindChild("Grid_League_Top100").GetComponent<UIWrapContent>();
        // With culling off, rows are not deactivated when they leave the visible area;
        // InitTop100BaseData alone decides which are active.
        wrapLeagueTop100.cullContent = false;

        arrWarpTop100obj = new GameObject[TOP100_OBJ_COUNT];
        arrWarpTop100obj[0] = wrapLeagueTop100.transform.FindChild("Content_League_Top100_UserList_1").gameObject;
        arrWarpTop100obj[1] = wrapLeagueTop100.transform.FindChild("Content_League_Top100_UserList_2").gameObject;
        arrWarpTop100obj[2] = wrapLeagueTop100.transform.FindChild("Content_League_Top100_UserList_3").gameObject;
        arrWarpTop100obj[3] = wrapLeagueTop100.transform.FindChild("Content_League_Top100_UserList_4").gameObject;
        arrWarpTop100obj[4] = wrapLeagueTop100.transform.FindChild("Content_League_Top100_UserList_5").gameObject;
        arrWarpTop100obj[5] = wrapLeagueTop100.transform.FindChild("Content_League_Top100_UserList_6").gameObject;
    }


    /// <summary>
    /// MakeLeagueTop100List sets up the wrap and fills the rows before scrolling is enabled or
    /// disabled and the view is reset to its start.
    /// </summary>
    public void RefeshTotalUIDataInThisPanel () 
    {
        MakeLeagueTop100List();
        CheckAbleScollFunctionByLeagueTop100Count();
        RefeshScrollView_Focus();
    }

    /// <summary>
    /// A SpringPanel is added if needed, aimed at (0, 0) and restarted by disabling and re-enabling
    /// it.
    /// </summary>
    private void RefeshScrollView_Focus () 
    {
        if (!scrollViewLeagueTop100.GetComponent<SpringPanel>())
        {
            scrollViewLeagueTop100.gameObject.AddComponent<SpringPanel>();
        }
        scrollViewLeagueTop100.GetComponent<SpringPanel>().target = new Vector2(0.0f, 0.0f);
        scrollViewLeagueTop100.GetComponent<SpringPanel>().enabled = false;
        scrollViewLeagueTop100.GetComponent<SpringPanel>().enabled = true;
    }

    /// <summary>
    /// Bounds run from 0 down to -(count-1), so 100 entries give -99..0. With an empty list, the
    /// bounds and callback from the last refresh remain and only the rows get hidden.
    /// </summary>
    private void MakeLeagueTop100List () 
    {
        if (LobbyResult.topRankingList.Count > 0)
        {
            rankingMaxIndex = LobbyResult.topRankingList.Count - 1;
            wrapLeagueTop100.itemSize = TOP100_CONTENTS_GAP_SIZE;

            wrapLeagueTop100.minIndex = -rankingMaxIndex;
            wrapLeagueTop100.maxIndex = 0;
            wrapLeagueTop100.onInitializeItem = SetTop100ContentsData;
        }

        InitTop100BaseData();
    }

    /// <summary>
    /// Maps realIndex to a list position as rows wrap. Zero and negative values give -realIndex
    /// modulo count, so -5 with 100 entries gives 5; an empty list is caught and logged. Positive
    /// values count down and wrap, so 3 with 100 entries gives 100-3 = 97, and a result equal to
    /// the count is folded to 0.
    /// </summary>
    private void SetTop100ContentsData (GameObject go, int wrapIndex, int realIndex)
    {
        int curRankingIndex = 0;

        if (realIndex > 0)
        {
            int tempI = 1 + (realIndex / LobbyResult.topRankingList.Count);
            curRankingIndex = (tempI * LobbyResult.topRankingList.Count) - realIndex;
            curRankingIndex = curRankingIndex != LobbyResult.topRankingList.Count ? curRankingIndex : 0;
        }
        else
        {
            try
            {  
                curRankingIndex = (-realIndex) % LobbyResult.topRankingList.Count;
            }
            catch (System.DivideByZeroException d)
            {
                Debug.Log("[Top100] DivideByZeroException:::" + d);
                return;
            }
        }

        SetLeagueTop100Info(go, curRankingIndex);
    }

    /// <summary>
    /// Restyles a reused row for one entry; each branch resets every widget the other branch
    /// changes, so no style carries over between entries.
    /// </summary>
    private void SetLeagueTop100Info (GameObject go, int rankIndex)
    {
        // Ranks 1 to 3 show a sprite instead of the number. The bar, mark and rank sprites are
        // named from the rank, so rank 2 uses Lobby_League_Bar_2, Lobby_League_Mark_2 and
        // Lobby_League_Rank_2. MakePixelPerfect then sizes the rank sprite to its image.
        if (LobbyResult.topRankingList[rankIndex].rank < 4)
        {
            go.GetComponent<UISprite>().spriteName = string.Format("Lobby_League_Bar_{0}", LobbyResult.topRankingList[rankIndex].rank);

            go.transform.FindChild("Label_League_Top100_Ranking").localPosition = posHighRanker;
            go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UILabel>().enabled = false;
            go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UISprite>().enabled = true;

            go.transform.FindChild("Label_League_Top100_NickName").GetComponent<UILabel>().color = colorHighRankerText;
            go.transform.FindChild("Label_League_Top100_Rank_Point").GetComponent<UILabel>().color = colorHighRankerText;
            go.transform.FindChild("Label_League_Top100_WinCnt").GetComponent<UILabel>().color = colorHighRankerText;

            go.transform.FindChild("Bg_Laague_Top100_Ranking").GetComponent<UISprite>().spriteName = string.Format("Lobby_League_Mark_{0}", LobbyResult.topRankingList[rankIndex].rank);
            go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UISprite>().spriteName = string.Format("Lobby_League_Rank_{0}", LobbyResult.topRankingList[rankIndex].rank);
            go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UISprite>().MakePixelPerfect();
        }
        else
        {
            // Other ranks use the _0 bar and mark and the numeric label, with a smaller font and
            // tighter spacing from rank 100 on.
            go.GetComponent<UISprite>().spriteName = "Lobby_League_Bar_0";

            go.transform.FindChild("Label_League_Top100_Ranking").localPosition = posLowRanker;
            go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UILabel>().enabled = true;
            go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UISprite>().enabled = false;

            go.transform.FindChild("Label_League_Top100_NickName").GetComponent<UILabel>().color = colorLowRankerText;
            go.transform.FindChild("Label_League_Top100_Rank_Point").GetComponent<UILabel>().color = colorLowRankerText;
            go.transform.FindChild("Label_League_Top100_WinCnt").GetComponent<UILabel>().color = colorLowRankerText;
            
            go.transform.FindChild("Bg_Laague_Top100_Ranking").GetComponent<UISprite>().spriteName = "Lobby_League_Mark_0";
            go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UILabel>().text = LobbyResult.topRankingList[rankIndex].rank.ToString();

            if (LobbyResult.topRankingList[rankIndex].rank > 99)
            {
                go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UILabel>().fontSize = 30;
                go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UILabel>().spacingX = -4;
            }
            else
            {
                go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UILabel>().fontSize = 36;
                go.transform.FindChild("Label_League_Top100_Ranking").GetComponent<UILabel>().spacingX = 0;
            }
        }

        // The third label is always cleared; nickname and points are written for both styles.
        go.transform.FindChild("Label_League_Top100_WinCnt").GetComponent<UILabel>().text = string.Empty;
        go.transform.FindChild("Label_League_Top100_NickName").GetComponent<UILabel>().text = LobbyResult.topRankingList[rankIndex].nickname;
        go.transform.FindChild("Label_League_Top100_Rank_Point").GetComponent<UILabel>().text = LobbyResult.topRankingList[rankIndex].rankPoint.ToString();
    }

    /// <summary>
    /// Fills up to six rows directly with entries 0 to 5 and hides the unused ones, so 4 entries
    /// show rows 0-3; an empty list hides all six.
    /// </summary>
    private void InitTop100BaseData () 
    {
        if (LobbyResult.topRankingList.Count > 0)
        {
            for (byte i = 0; i < TOP100_OBJ_COUNT; i++)
            {
                if(i < LobbyResult.topRankingList.Count)
                {
                    arrWarpTop100obj[i].SetActive(true);
                    SetLeagueTop100Info(arrWarpTop100obj[i], i);
                }
                else
                {   
                    arrWarpTop100obj[i].SetActive(false);
                }
            }
        }
        else
        {
            for(byte i = 0; i < TOP100_OBJ_COUNT; i++)
            {
                arrWarpTop100obj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Scrolling stays disabled for fewer than five entries, so a short list cannot be dragged.
    /// </summary>
    private void CheckAbleScollFunctionByLeagueTop100Count () 
    {
        if(LobbyResult.topRankingList.Count >= 5)
        {
            scrollViewLeagueTop100.enabled = true;
        }
        else
        {
            scrollViewLeagueTop100.enabled = false;
        }   
    }


    /// <summary>
    /// Only a clicked object whose StringUtil.GetLastIndexString value is Close has an effect: it
    /// closes the last panel through LayerControl.
    /// </summary>
    public void OnClickLeagueTop100 (GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

        switch (StringUtil.GetLastIndexString(_gameObj.name))
        {
            case "Close":    MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                break;
        }
    }
    #endregion
}

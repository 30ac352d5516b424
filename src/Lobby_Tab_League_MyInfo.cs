/*
 * Drives the league panel's my-info tab. After InitConnectObject caches the child widgets by path,
 * RefeshTotalUIDataInThisPanel reads the user's league and ranking list from the shared
 * LobbyResult state. It then fills the current-league block, the next-league block and a scrolling
 * list. The list reuses six row objects through an NGUI UIWrapContent, whose callback maps each
 * scroll index back to a ranking entry. While LobbyResult.isAssigningLeague is set, every part
 * shows placeholder values instead of league data. Click handlers play a sound and open or fade
 * the help tooltip, close the panel, or, in debug builds only, send a league change request to the
 * server.
 */
using UnityEngine;
using BlackSurvival.Model;
using Valvador.Http;

public class Lobby_Tab_League_MyInfo : MonoBehaviour 
{
    #region Private Member Variables

    /// <summary>
    /// Number of pooled row objects under the wrap grid; InitConnectObject fills exactly this many
    /// array slots, so it must match the six children looked up there.
    /// </summary>
    private const byte MY_LEAGUE_OBJ_COUNT = 6;
    /// <summary>
    /// Row spacing handed to UIWrapContent.itemSize, which the wrap uses to turn scroll positions
    /// into row indices.
    /// </summary>
    private const int MY_LEAGUE_CONTENTS_GAP_SIZE = 98;

    private static Lobby_Tab_League_MyInfo instance;
	private GameObject objTootipLeagueHelp;

    private UISprite sprMyLeagueIcon;
    private UISprite sprMyLeagueLevelIcon;
    private UILabel lbMyLeagueBonusGold;
    private UILabel lbMyLeagueExp;
    private UILabel lbMyLeagueExpRange;

    private UILabel lbMyLeagueBonusGoldNext;
    private UISprite sprMyLeagueIconNext;
    private UISprite sprMyLeagueLevelIconNext;
    private GameObject objMyLeagueNextBonusGoldSpr;

    private UIWrapContent wrapMyLeague;
    private UIScrollView scrollViewMyLeague;

    /// <summary>
    /// Index of the last ranking entry (list count minus one); the wrap's minIndex is its negation.
    /// </summary>
    private int rankingMaxIndex;
    /// <summary>
    /// The six reusable rows in child order; slot i shows ranking entry i until scrolling makes the
    /// wrap content refill it.
    /// </summary>
    private GameObject[] arrWarpMyLeagueObj;
    
    /// <summary>
    /// Table row for the user's current league, looked up at each full refresh and read by
    /// SetCrurrentMyLeague.
    /// </summary>
    private LeagueData leagueData;

    #endregion

    #region Public Properties

    public static Lobby_Tab_League_MyInfo Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Must run before any refresh or setter, since those use these fields without checks; a
    /// renamed child makes FindChild return null and the chained call throw NullReferenceException.
    /// </summary>
    public void InitConnectObject () 
    {
		objTootipLeagueHelp = transform.FindChild("Obj_YN_Tab_League_MyInfo_Help").gameObject;

        sprMyLeagueIcon = transform.FindChild("UIPart_League_MyInfo_Rank/Obj_League_MyInfo_Rank_Current/Icon_League_MyInfo_Current").GetComponent<UISprite>();
        sprMyLeagueLevelIcon = transform.FindChild("UIPart_League_MyInfo_Rank/Obj_League_MyInfo_Rank_Current/Icon_League_MyInfo_Current_Rank").GetComponent<UISprite>();

        lbMyLeagueBonusGold = transform.FindChild("UIPart_League_MyInfo_Rank/Obj_League_MyInfo_Rank_Current/Label_League_MyInfo_Current_Add_Gold").GetComponent<UILabel>();
        lbMyLeagueExp = transform.FindChild("UIPart_League_MyInfo_Rank/Obj_League_MyInfo_Rank_Current/Label_League_MyInfo_Current_Rank_Point").GetComponent<UILabel>();
        lbMyLeagueExpRange = transform.FindChild("UIPart_League_MyInfo_Rank/Obj_League_MyInfo_Rank_Current/Label_League_MyInfo_Current_Rank_Guide").GetComponent<UILabel>();

        lbMyLeagueBonusGoldNext = transform.FindChild("UIPart_League_MyInfo_Rank/Obj_League_MyInfo_Rank_Next/Label_League_MyInfo_Next_Add_Gold").GetComponent<UILabel>();
        sprMyLeagueIconNext = transform.FindChild("UIPart_League_MyInfo_Rank/Obj_League_MyInfo_Rank_Next/Icon_League_MyInfo_Next").GetComponent<UISprite>();
        sprMyLeagueLevelIconNext = transform.FindChild("UIPart_League_MyInfo_Rank/Obj_League_MyInfo_Rank_Next/Icon_League_MyInfo_Next_Rank").GetComponent<UISprite>();
        objMyLeagueNextBonusGoldSpr = transform.FindChild("UIPart_League_MyInfo_Rank/Obj_League_MyInfo_Rank_Next/Icon_League_MyInfo_Next_Add_Gold").gameObject;

        scrollViewMyLeague = transform.FindChild("UIPart_League_MyInfo_UserList/Scroll_League_MyInfo_UserList").GetComponent<UIScrollView>();
        wrapMyLeague = scrollViewMyLeague.transform.FindChild("Grid_League_MyInfo").GetComponent<UIWrapContent>();
        // With culling off, UIWrapContent does not deactivate rows that leave the visible area, so
        // their active state is set only by InitMyLeagueBaseData.
        wrapMyLeague.cullContent = false;

        arrWarpMyLeagueObj = new GameObject[MY_LEAGUE_OBJ_COUNT];
        arrWarpMyLeagueObj[0] = wrapMyLeague.transform.FindChild("Content_League_MyInfo_UserList_1").gameObject;
        arrWarpMyLeagueObj[1] = wrapMyLeague.transform.FindChild("Content_League_MyInfo_UserList_2").gameObject;
        arrWarpMyLeagueObj[2] = wrapMyLeague.transform.FindChild("Content_League_MyInfo_UserList_3").gameObject;
        arrWarpMyLeagueObj[3] = wrapMyLeague.transform.FindChild("Content_League_MyInfo_UserList_4").gameObject;
        arrWarpMyLeagueObj[4] = wrapMyLeague.transform.FindChild("Content_League_MyInfo_UserList_5").gameObject;
        arrWarpMyLeagueObj[5] = wrapMyLeague.transform.FindChild("Content_League_MyInfo_UserList_6").gameObject;
    }


    /// <summary>
    /// Order matters: leagueData is looked up first because SetCrurrentMyLeague reads it, and
    /// MakeMyLeagueList runs before the scroll check because in placement it replaces the list with
    /// one entry, which then disables scrolling.
    /// </summary>
    public void RefeshTotalUIDataInThisPanel () 
    {
        leagueData = GameDB.league.Find(LobbyResult.user.league);
        SetCrurrentMyLeague();
        SetNextMyLeague();
        MakeMyLeagueList();
        CheckAbleScollFunctionByLeagueTop100Count();
        RefeshScrollView_Focus();
    }


    private void MakeMyLeagueList () 
    {
        // During placement the server list is replaced with one placeholder entry for the user
        // (rank 1, 1 point), so a single row shows, and SetMyLeagueDataWhenDragging masks its
        // values.
        if(LobbyResult.isAssigningLeague)
        {
            LobbyResult.leagueRankingList.Clear();

            Ranking temp = new Ranking();
            temp.nickname = LobbyResult.user.nickname;
            temp.rank = 1;
            temp.rankPoint = 1;

            LobbyResult.leagueRankingList.Add(temp);
        }

        // With an empty list the wrap bounds and callback keep whatever an earlier refresh set;
        // only the rows are hidden, by InitMyLeagueBaseData.
        if (LobbyResult.leagueRankingList.Count > 0)
        {
            rankingMaxIndex = LobbyResult.leagueRankingList.Count - 1;
            wrapMyLeague.itemSize = MY_LEAGUE_CONTENTS_GAP_SIZE;

            // Bounds limit realIndex to 0 down to -(count-1); for example, 12 entries give
            // rankingMaxIndex 11 and a range of -11..0, so negating realIndex yields the list
            // position.
            wrapMyLeague.maxIndex = 0;
            wrapMyLeague.minIndex = -rankingMaxIndex;
            wrapMyLeague.onInitializeItem = SetMyLeagueContentsData;
        }

        InitMyLeagueBaseData();
    }

    /// <summary>
    /// UIWrapContent callback for a row that moved into a new slot; it translates realIndex into a
    /// position in LobbyResult.leagueRankingList and refills the row with that entry.
    /// </summary>
    private void SetMyLeagueContentsData (GameObject go, int wrapIndex, int realIndex)
    {
        int curRankingIndex = 0;

        if (realIndex > 0)
        {
            // Positive indices count down from the end and wrap. With 10 entries, realIndex 3
            // gives tempI 1 and 10-3 = 7. realIndex 10 gives 2*10-10 = 10, which equals the count
            // and is folded to 0.
            int tempI = 1 + (realIndex / LobbyResult.leagueRankingList.Count);
            curRankingIndex = (tempI * LobbyResult.leagueRankingList.Count) - realIndex;
            curRankingIndex = curRankingIndex != LobbyResult.leagueRankingList.Count ? curRankingIndex : 0;
        }
        else
        {
            try
            {  
                // Within the configured bounds realIndex is 0 or negative, so this is the usual
                // path: with 10 entries, realIndex -3 gives 3. An empty list makes the modulo
                // throw; the exception is logged and the row is left unchanged.
                curRankingIndex = (-realIndex) % LobbyResult.leagueRankingList.Count;
            }
            catch (System.DivideByZeroException d)
            {
                Debug.Log("[League_MyInfo] DivideByZeroException:::" + d);
                return;
            }
        }
            
        SetMyLeagueDataWhenDragging(go, LobbyResult.leagueRankingList[curRankingIndex]);
    }

    /// <summary>
    /// Writes one ranking entry into a row. Every label property is set on each call because the
    /// same row object is reused for different entries.
    /// </summary>
    private void SetMyLeagueDataWhenDragging (GameObject go, Ranking ranking)
    {
        // In placement, the rank and points show masked text and the third label shows a localized
        // placement message; only the nickname is real.
        if(LobbyResult.isAssigningLeague)
        {
            go.transform.FindChild("Label_League_MyInfo_Ranking").GetComponent<UILabel>().text = "?";
            go.transform.FindChild("Label_League_MyInfo_Rank_Point").GetComponent<UILabel>().text = "????";
            go.transform.FindChild("Label_League_MyInfo_WinCnt").GetComponent<UILabel>().text = LocalizationDB.Dynamic("배치중입니다");
        }
        else
        {
            go.transform.FindChild("Label_League_MyInfo_Ranking").GetComponent<UILabel>().text = ranking.rank.ToString();
            go.transform.FindChild("Label_League_MyInfo_Rank_Point").GetComponent<UILabel>().text = ranking.rankPoint.ToString();
            go.transform.FindChild("Label_League_MyInfo_WinCnt").GetComponent<UILabel>().text = string.Empty;
        }

        // Three-digit ranks, such as 100, get a smaller font and tighter spacing; the else branch
        // restores the defaults on a reused row.
        if (ranking.rank > 99)
        {
            go.transform.FindChild("Label_League_MyInfo_Ranking").GetComponent<UILabel>().fontSize = 30;
            go.transform.FindChild("Label_League_MyInfo_Ranking").GetComponent<UILabel>().spacingX = -4;
        }
        else
        {
            go.transform.FindChild("Label_League_MyInfo_Ranking").GetComponent<UILabel>().fontSize = 36;
            go.transform.FindChild("Label_League_MyInfo_Ranking").GetComponent<UILabel>().spacingX = 0;
        }

        go.transform.FindChild("Label_League_MyInfo_NickName").GetComponent<UILabel>().text = ranking.nickname;
    }

    /// <summary>
    /// Fills the pooled rows directly, since the wrap callback runs only as rows move. With 3
    /// entries, rows 0-2 show entries 0-2 and rows 3-5 are hidden; with none, all six are hidden.
    /// </summary>
    private void InitMyLeagueBaseData () 
    {
        if (LobbyResult.leagueRankingList.Count > 0)
        {
            for (byte i = 0; i < MY_LEAGUE_OBJ_COUNT; i++)
            {
                if(i < LobbyResult.leagueRankingList.Count)
                {
                    arrWarpMyLeagueObj[i].SetActive(true);
                    SetMyLeagueDataWhenDragging(arrWarpMyLeagueObj[i], LobbyResult.leagueRankingList[i]);
                }
                else
                {
                    arrWarpMyLeagueObj[i].SetActive(false);
                }
            }
        }
        else
        {
            for(byte i = 0; i < MY_LEAGUE_OBJ_COUNT; i++)
            {
                arrWarpMyLeagueObj[i].SetActive(false);
            }
        }
    }

    

    /// <summary>
    /// Returns the list to its start: a SpringPanel is added if absent, aimed at (0, 0), and
    /// toggled off and on so it runs again toward that target.
    /// </summary>
    private void RefeshScrollView_Focus () 
    {
        if (!scrollViewMyLeague.GetComponent<SpringPanel>())
        {
            scrollViewMyLeague.gameObject.AddComponent<SpringPanel>();
        }
        scrollViewMyLeague.GetComponent<SpringPanel>().target = new Vector2(0.0f, 0.0f);
        scrollViewMyLeague.GetComponent<SpringPanel>().enabled = false;
        scrollViewMyLeague.GetComponent<SpringPanel>().enabled = true;
    }

    /// <summary>
    /// Dragging is enabled only with five or more entries; with fewer, such as the single placement
    /// entry, the scroll view component is disabled.
    /// </summary>
    private void CheckAbleScollFunctionByLeagueTop100Count () 
    {
        if(LobbyResult.leagueRankingList.Count >= 5)
        {
            scrollViewMyLeague.enabled = true;
        }
        else
        {
            scrollViewMyLeague.enabled = false;
        }   
    }

    /// <summary>
    /// Fills the current-league block. In placement it shows the NONE league icon and hides the
    /// level mark. It shows remaining placement games as 10 minus LobbyResult.carnivorousTenPlay,
    /// so 3 played leaves 7.
    /// </summary>
    public void SetCrurrentMyLeague () 
    {
        if (LobbyResult.isAssigningLeague)
        {
            sprMyLeagueIcon.spriteName = LeagueExtension.GetIconName(League.NONE);
            sprMyLeagueLevelIcon.gameObject.SetActive(false);
            lbMyLeagueExp.text = LocalizationDB.StringFormat("배치중 ({0}판 남음)",10-LobbyResult.carnivorousTenPlay);
            lbMyLeagueExpRange.text = "~";
            lbMyLeagueBonusGold.text = "+???";
        }
        else
        {
            sprMyLeagueIcon.spriteName = LeagueExtension.GetIconName(LobbyResult.user.league);
            sprMyLeagueLevelIcon.gameObject.SetActive(true);
            // The point label is prefixed RP when IsCarnivorousLeague is true and EXP otherwise;
            // the same flag is passed to GetPointFromServer along with the stored leaguePoint.
            if(LobbyResult.user.IsCarnivorousLeague())
            {
                lbMyLeagueExp.text = string.Format("RP: {0}", GameDB.league.GetPointFromServer(LobbyResult.user.IsCarnivorousLeague() ,LobbyResult.user.leaguePoint));
            }
            else
            {
                lbMyLeagueExp.text = string.Format("EXP : {0}",GameDB.league.GetPointFromServer(LobbyResult.user.IsCarnivorousLeague(), LobbyResult.user.leaguePoint));
            }
            // Relies on leagueData from RefeshTotalUIDataInThisPanel; calling this public method
            // on its own uses the league found at the last full refresh.
            lbMyLeagueExpRange.text = leagueData.exp_range;
            sprMyLeagueLevelIcon.spriteName = leagueData.LevelMarkSprite;
            lbMyLeagueBonusGold.text = string.Format("+{0}%", LeagueExtension.RewardGoldPercent(LobbyResult.user.league));
        }
        
    }

    /// <summary>
    /// Shows the next league's icon, level mark and gold bonus. All four elements are hidden during
    /// placement and when IsTopLeague reports the current league as the highest.
    /// </summary>
    public void SetNextMyLeague () 
    {
        if (LobbyResult.isAssigningLeague)
        {
            objMyLeagueNextBonusGoldSpr.SetActive(false);
            sprMyLeagueIconNext.gameObject.SetActive(false);
            sprMyLeagueLevelIconNext.gameObject.SetActive(false);
            lbMyLeagueBonusGoldNext.gameObject.SetActive(false);
        }
        else if(LeagueExtension.IsTopLeague(LobbyResult.user.league))
        {
            objMyLeagueNextBonusGoldSpr.SetActive(false);
            sprMyLeagueIconNext.gameObject.SetActive(false);
            sprMyLeagueLevelIconNext.gameObject.SetActive(false);
            lbMyLeagueBonusGoldNext.gameObject.SetActive(false);
        }
        else
        {
            objMyLeagueNextBonusGoldSpr.SetActive(true);
            sprMyLeagueIconNext.gameObject.SetActive(true);
            sprMyLeagueLevelIconNext.gameObject.SetActive(true);
            lbMyLeagueBonusGoldNext.gameObject.SetActive(true);
            sprMyLeagueIconNext.spriteName = LeagueExtension.GetIconName(LeagueExtension.NextLeague(LobbyResult.user.league));
            sprMyLeagueLevelIconNext.spriteName = GameDB.league.GetLevelMarkSprite(LeagueExtension.NextLeague(LobbyResult.user.league));
            lbMyLeagueBonusGoldNext.text = string.Format("+{0}%", LeagueExtension.RewardGoldPercent(LeagueExtension.NextLeague(LobbyResult.user.league)));
        }
    }
    
	/// <summary>
	/// Opens the help tooltip and sets the scene's back-key status to NONE; SetActive is skipped
	/// when the tooltip is already shown.
	/// </summary>
	private void OnClickShowLeagueTooltip()
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;

        if (!objTootipLeagueHelp.activeSelf)
        {
            objTootipLeagueHelp.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the help by fading out the clicked collider's parent, adding a FadeControl to it
    /// first if it has none, and sets the back-key status to CLOSE.
    /// </summary>
    private void OnClickLeagueHelpBackCollider(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;

		if(!_gameObj.transform.parent.GetComponent<FadeControl>())
		{
			_gameObj.transform.parent.gameObject.AddComponent<FadeControl>();
		}
		_gameObj.transform.parent.GetComponent<FadeControl>().FadeOut();
    }
    #region Test
    /// <summary>
    /// Debug builds only. Builds a league name from StringUtil.GetLastIndexString of the clicked
    /// object's name plus "5", then sends that league's rankPointUpperLimit to the user edit
    /// endpoint. On success the returned user replaces LobbyResult.user and Lobby_Main updates its
    /// league display; errors are only logged.
    /// </summary>
    public void OnClickAdmin(GameObject go)
    {
        
        bool isDebug = UnityEngine.Debug.isDebugBuild;
        if(isDebug == false)
            return;
        
        string name = StringUtil.GetLastIndexString(go.name) + "5";
        League _league = ModelEncoder.ConvertToModel<League>(name);
        int rankPoint =GameDB.league.Find (_league).rankPointUpperLimit;
        HttpRequest http = HttpRequestFactory.Get(ApiConstants.Url(string.Format("/users/{0}/edit/{1}", LobbyResult.user.userNum, rankPoint)), null);
        RequestDelegate.request<OnClickAdminResult>(http, delegate(RequestDelegateError err, OnClickAdminResult res)
        {
            if (err != null)
			{
				ArchLogger.Error(err.message);
				return;
			} 
            LobbyResult.user = res.user;
            Lobby_Main.Instance.SetUserLeague();
        });
    }


    /// <summary>
    /// Response shape for OnClickAdmin; only its user object is read.
    /// </summary>
    class OnClickAdminResult
    {
        public BlackSurvival.Model.User user;
    }

    #endregion


    /// <summary>
    /// Only a clicked object whose StringUtil.GetLastIndexString value is Close has an effect: it
    /// closes the last panel through LayerControl.
    /// </summary>
    public void OnClickCharacterMyInfo (GameObject _gameObj)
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

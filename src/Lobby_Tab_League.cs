/*
 * Switches the league panel between three sub-panels: the player's own info, the top 100 list and
 * a fame list that serves three past seasons and a beta list. For each type other than NONE,
 * setting Tab_League_Type activates one sub-panel through its static Instance, highlights the tab
 * by the enum's name and asks Lobby_UIData_Refresher to refresh that sub-panel. Clicks for MYINFO,
 * TOP100 and the season tabs go through Lobby_Request_Manager; the season requests pass a callback
 * that sets the tab type afterwards, while FAMEBETA sets it directly.
 */
using UnityEngine;

public class Lobby_Tab_League : Lobby_Panel_Parent
{
	public enum PanelLeagueTabType
	{
		NONE,
		MYINFO,
		TOP100,
		FAMESEASON1,
		FAMESEASON2,
        FAMEBETA,
		FAMESEASON25,
	}

	static Lobby_Tab_League instance;
	public static Lobby_Tab_League Instance
	{
		get { return instance; }
		set { instance = value; }
	}

	/// <summary>
	/// Current tab; starts as NONE, so the first click on any tab passes the guards in
	/// OnClickLeague.
	/// </summary>
	PanelLeagueTabType eTabLeagueType;

	public void InitConnectObject()
	{
	}
	
	public PanelLeagueTabType Tab_League_Type
	{
		get
		{
			return eTabLeagueType;
		}
		set
		{
			eTabLeagueType = value;
			switch(eTabLeagueType)
			{
				case PanelLeagueTabType.MYINFO:
					Lobby_Tab_League_MyInfo.Instance.gameObject.SetActive(true);
					Lobby_Tab_League_Top100.Instance.gameObject.SetActive(false);
					Lobby_Tab_League_Fame.Instance.gameObject.SetActive(false);

					gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelLeagueTabType.MYINFO.ToString());

					// 갱신
					MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabLeagueMyInfo();
					break;

				case PanelLeagueTabType.TOP100:
					Lobby_Tab_League_MyInfo.Instance.gameObject.SetActive(false);
					Lobby_Tab_League_Top100.Instance.gameObject.SetActive(true);
					Lobby_Tab_League_Fame.Instance.gameObject.SetActive(false);

					gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelLeagueTabType.TOP100.ToString());
					
					// 갱신
					MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabLeagueTop100();
					break;

                // The three season tabs share one sub-panel and one Season refresh, which reads
                // LobbyResult.lastSeasonHonorList in Lobby_Tab_League_Fame; SelectTab uses the
                // actual enum name so the matching season tab is highlighted.
                case PanelLeagueTabType.FAMESEASON1:
                case PanelLeagueTabType.FAMESEASON2:
                case PanelLeagueTabType.FAMESEASON25:
                    Lobby_Tab_League_MyInfo.Instance.gameObject.SetActive(false);
					Lobby_Tab_League_Top100.Instance.gameObject.SetActive(false);
					Lobby_Tab_League_Fame.Instance.gameObject.SetActive(true);

                    gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(eTabLeagueType.ToString());

                    MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabLeagueFame(LeagueFameType.Season);
                    break;

                // The beta list needs no request, since Lobby_Tab_League_Fame builds it from
                // localization text.
                case PanelLeagueTabType.FAMEBETA:
                    Lobby_Tab_League_MyInfo.Instance.gameObject.SetActive(false);
                    Lobby_Tab_League_Top100.Instance.gameObject.SetActive(false);
                    Lobby_Tab_League_Fame.Instance.gameObject.SetActive(true);

                    gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelLeagueTabType.FAMEBETA.ToString());

                    MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabLeagueFame(LeagueFameType.Beta);
                    break;
            }
		}
	}

	#region Button Event

	/// <summary>
	/// Plays the slide sound, then dispatches on StringUtil.GetLastIndexString of the clicked
	/// button's name; every tab case skips clicks on the tab already selected.
	/// </summary>
	void OnClickLeague(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
		switch (StringUtil.GetLastIndexString(_gameObj.name))
		{
			case "Close":
                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                break;
			case "MYINFO":
				// For MYINFO and TOP100 only the request manager is called; nothing in this method
				// sets Tab_League_Type for them.
				if (Tab_League_Type != PanelLeagueTabType.MYINFO)
				{
					MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetLeagueRankingListAndShowPanel();
				}
				break;
			case "TOP100":
				if (Tab_League_Type != PanelLeagueTabType.TOP100)
				{
					MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetLeagueTop100ListAndShowPanel();
				}
				break;
			case "FAMESEASON1":
				if (Tab_League_Type != PanelLeagueTabType.FAMESEASON1)
                {
                    // Requests season 1; the tab type changes only when the callback runs, so
                    // until then the selection stays as it was.
                    MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetLastSeasonHonorListAndShowPanel(1, () =>
                    {
						Instance.Tab_League_Type = PanelLeagueTabType.FAMESEASON1;
                    });
				}
				break;
			case "FAMESEASON2":
				if (Tab_League_Type != PanelLeagueTabType.FAMESEASON2)
                {
                    MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetLastSeasonHonorListAndShowPanel(2, () =>
                    {
						Instance.Tab_League_Type = PanelLeagueTabType.FAMESEASON2;
                    });
				}
                break;
            case "FAMEBETA":
				if (Tab_League_Type != PanelLeagueTabType.FAMEBETA)
				{
					Tab_League_Type = PanelLeagueTabType.FAMEBETA;
				}
                break;
			case "FAMESEASON25":
				if (Tab_League_Type != PanelLeagueTabType.FAMESEASON25)
				{
					// Same pattern with season number 25.
					MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetLastSeasonHonorListAndShowPanel(25, () =>
					{
						Instance.Tab_League_Type = PanelLeagueTabType.FAMESEASON25;
					});
				}
				break;
        }
	}
	#endregion
}

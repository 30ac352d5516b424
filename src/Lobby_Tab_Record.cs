/*
 * Drives the record panel's two tabs, recent games and score, by showing one child panel and
 * hiding the other through their static Instance properties. Setting Tab_Record_Type performs the
 * switch, selects the matching tab by enum name, refreshes that tab's data and sets a localized
 * title. OnClickRecord maps button clicks to close, recent or score. InitConnectObject must run
 * before any switch, because the setter writes to the title label it finds.
 */
using UnityEngine;

public class Lobby_Tab_Record : Lobby_Panel_Parent
{
    public enum PanelRecordTabType { NONE, RECENT, SCORE }

    private static Lobby_Tab_Record instance;

    private Lobby_Tab_Record.PanelRecordTabType eTabRecordType;
    /// <summary>
    /// Found by InitConnectObject, which must run before the setter is given RECENT or SCORE.
    /// </summary>
    private UILabel lbPanelMainTitle;

    public Lobby_Tab_Record()
    {
    }
    public static Lobby_Tab_Record Instance
    {
        get
        {
            return instance;
        }
        set { instance = value; }
    }
    public void InitConnectObject()
    {
        lbPanelMainTitle = transform.FindChild("Label_Record_Title").GetComponent<UILabel>();
    }
    public Lobby_Tab_Record.PanelRecordTabType Tab_Record_Type
    {
        get
        {
            return eTabRecordType;
        }
        set
        {
            // NONE is stored without toggling panels or changing the title.
            eTabRecordType = value;
            switch (eTabRecordType)
            {
                case Lobby_Tab_Record.PanelRecordTabType.RECENT:
                    Lobby_Tab_Record_Recent.Instance.gameObject.SetActive(true);
                    Lobby_Tab_Record_Score.Instance.gameObject.SetActive(false);
                    gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Record.PanelRecordTabType.RECENT.ToString());
                    MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabRecordRecent();
                    lbPanelMainTitle.text = LocalizationDB.Dynamic("최근 게임");
                    break;
                case Lobby_Tab_Record.PanelRecordTabType.SCORE:
                    Lobby_Tab_Record_Recent.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Record_Score.Instance.gameObject.SetActive(true);
                    // As with RECENT, the data refresh runs before the title text is set.
                    gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Record.PanelRecordTabType.SCORE.ToString());
                    MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabRecordScore();
                    lbPanelMainTitle.text = LocalizationDB.Dynamic("내 지난 싸움을 확인하자");
                    break;
            }
        }
    }
    private void OnClickRecord(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
        switch (StringUtil.GetLastIndexString(_gameObj.name))
        {
            case "Close":

                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                break;
            case "RECENT":

                // Clicking the tab that is already shown does nothing.
                if (Tab_Record_Type != Lobby_Tab_Record.PanelRecordTabType.RECENT)
                {
                    Tab_Record_Type = Lobby_Tab_Record.PanelRecordTabType.RECENT;
                }
                break;
            case "SCORE":

                if (Tab_Record_Type != Lobby_Tab_Record.PanelRecordTabType.SCORE)
                {
                    // Switches at once while a league is being assigned or when carnivorousTenPlay
                    // is below 1 (for example 0). Otherwise, for example at 3 with no assignment,
                    // the score record is requested through the request manager instead of
                    // switching here.
                    if (LobbyResult.isAssigningLeague || LobbyResult.carnivorousTenPlay < 1)
                    {
                        Tab_Record_Type = Lobby_Tab_Record.PanelRecordTabType.SCORE;
                    }
                    else
                    {
                        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetScoreRecordAndShowPanel(); 
                    }
                }

                break;
        }
    }
}

/*
 * Runs the lobby's character panel, which has four sub-tabs: status, story, help and skin. It also
 * handles the button clicks on that panel. Setting Tab_Char_Panel_Type is where the sub-tab
 * objects get shown or hidden, the tab control gets highlighted, the shared refresher fills the
 * shown tab and the title label is set. The click handler and the two return helpers all switch
 * tabs through that setter. Instance must be assigned and InitConnectObject run before the title
 * property is used, and every tab switch reads the character from LobbyResult.selectedChar.
 */
using UnityEngine;
using BlackSurvival.Model;

/// <summary>
/// Contents : Class for character tab in the lobby
/// </summary>

public class Lobby_Tab_Character : Lobby_Panel_Parent
{
    /// <summary>
    /// NONE is not a real sub-tab: assigning it stores the value but changes no object, tab
    /// highlight or title.
    /// </summary>
    public enum PanelCharacterTabType
    {
        NONE = 0,
        STATUS,
        STORY,
        HELP,
        SKIN
    }

    /// <summary>
    /// Assigned from outside through the Instance setter; every Instance access in this class
    /// assumes it is already set.
    /// </summary>
    private static Lobby_Tab_Character instance = null;
    private PanelCharacterTabType eTab_Char_Type;

    // Title label in top of the tab
    private UILabel lbSelectedCharNameTitle = null;

    public static Lobby_Tab_Character Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    public void InitConnectObject()
    {
        // Finds the title label by child name; until this runs, Selected_Char_Name_Title has no
        // label to read or write.
        this.lbSelectedCharNameTitle = base.gameObject.transform.FindChild("Label_Character_Title").GetComponent<UILabel>();
    }

    public string Selected_Char_Name_Title
    {
        set { this.lbSelectedCharNameTitle.text = value; }
        get { return this.lbSelectedCharNameTitle.text; }
    }

    /// <summary>
    /// The setter re-applies the whole layout and refresh on every assignment, even when the value
    /// does not change, so callers compare with the current value first when they only want a data
    /// refresh.
    /// </summary>
    public PanelCharacterTabType Tab_Char_Panel_Type
    {
        set
        {
            // The field is stored before the switch, so any code that reads the getter during the
            // refresh calls below already sees the new tab.
            this.eTab_Char_Type = value;

            switch (eTab_Char_Type)
            {
                // Non-existend case
                case PanelCharacterTabType.NONE:
                    break;

                // Status tab
                case PanelCharacterTabType.STATUS:

                    //save last tab
                    Lobby_Tab_Shop.Instance.Tab_Last_Shop_Type = Lobby_Tab_Shop.PanelShopTabType.CHARACTER;

                    // STATUS and SKIN keep the picture frame visible; STORY and HELP hide it.
                    Lobby_Tab_Character_Status.Instance.gameObject.SetActive(true);
                    Lobby_Tab_Character_Story.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_Help.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_Skin.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_PicFrame.Instance.gameObject.SetActive(true);

                    // SelectTab receives the enum member's name, for example "STATUS", so the tab
                    // control's tab names must match these member names.
                    base.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelCharacterTabType.STATUS.ToString());
                    Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();

                    // STATUS and SKIN show a fixed localized heading, while STORY and HELP show
                    // the selected character's own title.
                    this.Selected_Char_Name_Title = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Character, "Stats");

                    break;

                // Story tab
                case PanelCharacterTabType.STORY:

                    Lobby_Tab_Character_Status.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_Story.Instance.gameObject.SetActive(true);
                    Lobby_Tab_Character_Help.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_Skin.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_PicFrame.Instance.gameObject.SetActive(false);

                    base.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelCharacterTabType.STORY.ToString());
                    Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStory();

                    // Needs LobbyResult.selectedChar and its CharData to be set before this tab is
                    // chosen.
                    this.Selected_Char_Name_Title = LobbyResult.selectedChar.CharData.Title;
                    break;

                // Help tab
                case PanelCharacterTabType.HELP:
                    Lobby_Tab_Character_Status.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_Story.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_Help.Instance.gameObject.SetActive(true);
                    Lobby_Tab_Character_Skin.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_PicFrame.Instance.gameObject.SetActive(false);

                    // In HELP the title is set before SelectTab and the refresh, not after them as
                    // in the other cases.
                    this.Selected_Char_Name_Title = LobbyResult.selectedChar.CharData.Title;

                    base.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelCharacterTabType.HELP.ToString());
                    Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterHelp();

                    break;

                // Skin tab
                case PanelCharacterTabType.SKIN:

                    //save last tab
                    Lobby_Tab_Shop.Instance.Tab_Last_Shop_Type = Lobby_Tab_Shop.PanelShopTabType.SKIN;

                    Lobby_Tab_Character_Status.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_Story.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_Help.Instance.gameObject.SetActive(false);
                    Lobby_Tab_Character_Skin.Instance.gameObject.SetActive(true);
                    Lobby_Tab_Character_PicFrame.Instance.gameObject.SetActive(true);

                    base.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(PanelCharacterTabType.SKIN.ToString());
                    Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterSkin();

                    this.Selected_Char_Name_Title = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Character, "Skin_Head");
                    break;
            }
        }

        get { return this.eTab_Char_Type; }
    }

    /// <summary>
    /// 상점에서 왔을때 스테이터스 텝으로 돌아가는것
    /// </summary>
    public void ReturnStatusTab()
    {
        // Requests the selected character's product price, then brings this panel forward through
        // LayerControl before choosing the sub-tab.
        Lobby_Request_Manager.Instance.GetSelectedCharProductPriceAndShowPanel();


        LayerControl.Instance.ShowPanel(Lobby_Tab_Character.Instance.gameObject);

        // If status is already shown, only its data is refreshed; otherwise the setter switches
        // the layout, and its STATUS case refreshes the data itself.
        if (Lobby_Tab_Character.Instance.Tab_Char_Panel_Type != Lobby_Tab_Character.PanelCharacterTabType.STATUS)
        {
            Lobby_Tab_Character.Instance.Tab_Char_Panel_Type = Lobby_Tab_Character.PanelCharacterTabType.STATUS;
        }
        else
            Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();
        
    }
    /// <summary>
    /// 기록에서 왔을 때 스테이터스 텝으로 돌아가는 것
    /// </summary>
    public void ReturnStatusTabFromRecord()
    {
        // NGUI draws higher panel depths on top. Setting the experiment scenario panel one below
        // this panel's depth keeps the character panel in front of it.
        UIPanel uiPanel = Lobby_Experiment_Scenario.Instance.gameObject.GetComponent<UIPanel>();
        uiPanel.depth = gameObject.GetComponent<UIPanel>().depth - 1;

        Lobby_Experiment_Scenario.Instance.GoCharacterTab();

        // After the scenario panel has moved to the character tab, the usual return path requests
        // the price, shows the panel and lands on status.
        ReturnStatusTab();
    }

    public void OnClickCharacter(GameObject _gameObj)
    {
        
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
        // The button is identified by the last segment of its GameObject name as returned by
        // StringUtil.GetLastIndexString; a null result matches no case and the click only plays
        // the sound.
        string strAll_M_Tab = StringUtil.GetLastIndexString(_gameObj.name);

        /// 캐릭터 버튼에 대한 부분
        if (strAll_M_Tab != null)
        {
            switch (strAll_M_Tab)
            {
                case "Close":
                    LayerControl.Instance.CloseLastPanel();
                    break;

                // 캐릭터 상태창
                case "STATUS":

                    // Clicking STATUS while status is already shown does nothing; otherwise the
                    // price request and tab switch match ReturnStatusTab, except that the panel is
                    // not re-shown.
                    if (Tab_Char_Panel_Type != PanelCharacterTabType.STATUS)
                    {
                        Lobby_Request_Manager.Instance.GetSelectedCharProductPriceAndShowPanel();


                        if (Lobby_Tab_Character.Instance.Tab_Char_Panel_Type != Lobby_Tab_Character.PanelCharacterTabType.STATUS)
                        {
                            Lobby_Tab_Character.Instance.Tab_Char_Panel_Type = Lobby_Tab_Character.PanelCharacterTabType.STATUS;
                        }
                        else
                            Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();
                    }
                    break;

                // 캐릭터 스토리
                case "STORY":

                    // STORY and HELP switch directly, with no server request.
                    if (Tab_Char_Panel_Type != PanelCharacterTabType.STORY)
                    {
                        Tab_Char_Panel_Type = PanelCharacterTabType.STORY;
                    }
                    break;

                // 캐릭터 공략
                case "HELP":

                    if (Tab_Char_Panel_Type != PanelCharacterTabType.HELP)
                    {
                        Tab_Char_Panel_Type = PanelCharacterTabType.HELP;
                    }
                    break;

                // 캐릭터 스킨
                case "SKIN":

                    if (Tab_Char_Panel_Type != PanelCharacterTabType.SKIN)
                    {
                        // SKIN does not set Tab_Char_Panel_Type here. It only requests the skin
                        // list for the selected character's class with 0 as the second argument,
                        // so the tab value is unchanged by this click.
                        Lobby_Request_Manager.Instance.GetSelectedCharSkinListAndShowPanel(LobbyResult.selectedChar.characterClass, 0);
                    }
                    break;
            }
        }
    }
}

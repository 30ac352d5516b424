/*
 * Shows the picture frame that sits beside the status and skin sub-tabs. A SelectedCharPicFrame
 * helper holds the selected character's portrait, profile, name, grade, status and purchase type.
 * Left and right arrow clicks move LobbyResult's selected index within the list bounds, then
 * return through the status tab path to reload price and data. A click path that works only in
 * debug builds requests grade changes. Disabling the frame disposes the helper's resources unless
 * LayerControl reports a higher layer above the character tab. InitConnectObject must run first,
 * since every other method uses the helper it creates.
 */
using UnityEngine;
using BlackSurvival.Model;

/// <summary>
/// Contents : Class for character picFrame in the lobby
/// </summary>

public class Lobby_Tab_Character_PicFrame : Lobby_Panel_Parent
{
    private static Lobby_Tab_Character_PicFrame instance = null;
    private SelectedCharPicFrame selectedCharStruct;
    private UISprite sprPicFrame_Frame;

    public static Lobby_Tab_Character_PicFrame Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    /// <summary>
    /// 객체 연결
    /// </summary>
    public void InitConnectObject()
    {
        // The helper is built from this frame's transform, and every later refresh reuses this one
        // instance.
        this.selectedCharStruct = new SelectedCharPicFrame(gameObject.transform);
        this.sprPicFrame_Frame = this.transform.FindChild("Spr_Characte_PicFrame_Frame").GetComponent<UISprite>();

        // The frame sprite is sized to 482 by 568 once at init.
        this.sprPicFrame_Frame.SetDimensions(482, 568);
    }

    /// <summary>
    /// when PicFrame inactivated
    /// </summary>
    void OnDisable()
    {
        // Does nothing when no LayerControl exists. Resources are released only when nothing sits
        // on a higher layer over the character tab, so opening a panel on top keeps them.
        if (LayerControl.inst != null)
        {
            if (!LayerControl.inst.IsExistHighLayer(Lobby_Tab_Character.Instance.gameObject))
            {
                this.selectedCharStruct.disposeRf();
            }
        }
    }

    /// <summary>
    /// change pic frame img by selected skin
    /// </summary>
    /// <param name="_selectedSkinIndex"></param>
    public void ChangePicFrameImgBySelectedSkin(int _selectedSkinIndex)
    {
        if (LobbyResult.selectedCharSkinList != null)
        {
            // A null skin list or an index outside the list leaves the current image unchanged.
            if (_selectedSkinIndex >= 0 && _selectedSkinIndex < LobbyResult.selectedCharSkinList.Count)
                this.selectedCharStruct.SetSelectedCharImage(LobbyResult.selectedCharSkinList[_selectedSkinIndex].characterSkinType);
        }
    }          

    /// <summary>
    /// refresh UI data of PicFrame class object
    /// </summary>
    public void RefeshTotalUIDataInThisPanel()
    {
        RefreshSelectedCharInfoInPicFrame();
    }

    /// <summary>
    /// 캐릭터 상점에서 화살표로 넘어갔을 때.
    /// </summary>
    private void RefreshUIDataInPanelByArrowClickInPanelTabCharStatus()
    {
        // Same sequence as Lobby_Tab_Character.ReturnStatusTab, except that the panel is not
        // re-shown, because the frame is already on screen.
        Lobby_Request_Manager.Instance.GetSelectedCharProductPriceAndShowPanel();


        if (Lobby_Tab_Character.Instance.Tab_Char_Panel_Type != Lobby_Tab_Character.PanelCharacterTabType.STATUS)
        {
            Lobby_Tab_Character.Instance.Tab_Char_Panel_Type = Lobby_Tab_Character.PanelCharacterTabType.STATUS;
        }
        else
            Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();

    }

    /// <summary>
    /// refresh UI data of SelectedCharInfoInPicFrame struct object
    /// </summary>
    public void RefreshSelectedCharInfoInPicFrame()
    {
        // Init runs before the setters. The current sub-tab is copied from the character tab, and
        // one per-second refresh fills the timed values at once.
        this.selectedCharStruct.Init();
        this.selectedCharStruct.SetSelectedCharProfile(LobbyResult.selectedChar.CharData.Profile);
        this.selectedCharStruct.SetSelectedCharImage(LobbyResult.selectedChar.activeCharacterSkinType);
        this.selectedCharStruct.SetSelectedCharName(LobbyResult.selectedChar.CharData.Name);
        this.selectedCharStruct.Selected_Char_Grade = LobbyResult.selectedChar.characterGrade;
        this.selectedCharStruct.Selected_Char_Status = LobbyResult.selectedChar.characterStatus;
        this.selectedCharStruct.Selected_Char_Purchase_Type = LobbyResult.selectedChar.characterPurchaseType;
        this.selectedCharStruct.Tab_Char_Panel_Type = Lobby_Tab_Character.Instance.Tab_Char_Panel_Type;
        this.selectedCharStruct.RefreshUIDataPerSecond();
    }

    /// <summary>
    /// 아래 화살표 누르면 캐릭터 진급/강등
    /// </summary>
    public void OnClickChangeGrade(GameObject obj)
    {
        // Grade changes are available only in debug builds.
        if (!Debug.isDebugBuild)
            return;

        // changeGrade 0 means no request. The title label asks for 1 while the grade is below 5,
        // the line sprite asks for 2 while it is above 1, and FREE or TRIAL characters are refused
        // with a warning first.
        int changeGrade = 0;

        // 뽑기권으로 얻은 캐릭터는 등급 강제 변경 불가
        if (LobbyResult.selectedChar.characterPurchaseType == CharacterPurchaseType.FREE ||
            LobbyResult.selectedChar.characterPurchaseType == CharacterPurchaseType.TRIAL)
        {
            PopUpControl.inst.Warning(LocalizationDB.Dynamic("진급/강등은 구매한 캐릭터만."));
            return;
        }

        if (obj.name.Equals("Label_Character_Title"))
        {
            if ((int)LobbyResult.selectedChar.characterGrade >= 5)
                return;
            changeGrade = 1;
        }
        if (obj.name.Equals("Spr_Character_PicFrame_Line"))
        {
            if ((int)LobbyResult.selectedChar.characterGrade <= 1)
                return;
            changeGrade = 2;
        }

        if (changeGrade == 0)
            return;

        Lobby_Request_Manager.Instance.ChangeCharacterGrade(changeGrade);
    }

    /// <summary>
    /// 들어가 있는 char stats 값들을 초마다 업데이트.
    /// </summary>
    public void RefeshUIDataInThisPanelPerSecond()
    {
        selectedCharStruct.RefreshUIDataPerSecond();
    }

    /// <summary>
    /// change ClickArrowLeftForChangeNextChar
    /// </summary>
    private void OnClickArrowLeftForChangeNextChar()
    {
        int _newIndex = 0;

        // 왼쪽으로 한칸 이동했을 때, 0보다 작으면 0 
        _newIndex = LobbyResult.selectedCharIndex - 1;
        
        // Clamped rather than wrapped: at index 0 the left arrow re-selects index 0, and the voice
        // and refresh still run.
        if (_newIndex < 0)
        {
            _newIndex = 0;
        }

        // 선택된 캐릭터 넘겨주기.
        LobbyResult.SetSelctedCharacter(_newIndex);
        // The voice plays after SetSelctedCharacter, so it belongs to the newly selected
        // character.
        SoundManager.Instance.PlaySoundVoice_Character(LobbyResult.selectedChar.characterClass, SoundTotalSituation.SELECT);

        this.RefreshUIDataInPanelByArrowClickInPanelTabCharStatus();
    }

    /// <summary>
    /// change ClickArrowRightForChangeNextChar
    /// </summary>
    private void OnClickArrowRightForChangeNextChar()
    {
        int _newIndex = 0;

        // 오른쪽으로 한칸 이동했을 때.
        _newIndex = LobbyResult.selectedCharIndex + 1;
        
        // Clamped at the last index. For example, with 5 characters and index 4, the new index 5
        // is reduced back to 4.
        if (_newIndex > LobbyResult.charList.Count - 1)
        {
            _newIndex = LobbyResult.charList.Count - 1;
        }

        // 선택된 캐릭터 넘겨주기.
        LobbyResult.SetSelctedCharacter(_newIndex);

        SoundManager.Instance.PlaySoundVoice_Character(LobbyResult.selectedChar.characterClass, SoundTotalSituation.SELECT);

        this.RefreshUIDataInPanelByArrowClickInPanelTabCharStatus();
    }
    
    public void OnClickCharacterPicFrame(GameObject _gameObj)
    {
        string _strLastIndex = StringUtil.GetLastIndexString(_gameObj.name);

        if (_strLastIndex != null)
        {
            switch (_strLastIndex)
            {
                // Close plays the button sound, and the arrows play the slide sound before the
                // selection changes.
                case "Close":
                    SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
                    LayerControl.Instance.CloseLastPanel();
                    break;
                case "Left":
                    SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
                    OnClickArrowLeftForChangeNextChar();
                    break;
                case "Right":
                    SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
                    OnClickArrowRightForChangeNextChar();
                    break;
            }
        }
    }

}

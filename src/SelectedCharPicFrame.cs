/*
 * Holds the character portrait frame's UI: the constructor finds the frame's children by path,
 * caches them and resets everything to NONE through Init. Each property setter stores its value
 * and immediately updates the UI, so assigning a property is how the display changes.
 * RefreshUIDataPerSecond recomputes the seconds until the character returns to normal, derives the
 * status from them, then updates the dead labels and grayscale image. As a struct, a copy keeps
 * its own state fields while referring to the same Unity objects.
 */
using UnityEngine;
using System;
using BlackSurvival.Model;

public struct SelectedCharPicFrame {

    /// <summary>
    /// Tab type that decides whether the arrows follow the character list or stay hidden.
    /// </summary>
    Lobby_Tab_Character.PanelCharacterTabType eTab_Char_Type;

    Transform transSelectedChar_Grade;

    UITexture texSelectedCharImg;

    UILabel sprSelectedCharName;

    GameObject objSelectedChar_State_Dead;

    GameObject objSelectedChar_State_FreeTrial;

    UILabel lbSelectedCharProfile;

    UILabel lbSelectedCharRecoveryTimeToRecoveringStateDesc;

    UILabel lbSelectedCharRecoveryTimeToRecoveringState;

    CharacterStatus eSelectedCharStatus;
    CharacterPurchaseType eSelectedCharPurchaseType;
    CharacterGrade eSelectedCharGrade;

    GameObject objArrowLeft;
    GameObject objArrowRight;

    long toSelectedCharRecorveringRemainSeconds;
    /// <summary>
    /// Seconds until the selected character returns to normal, set by CheckRecoverTime; it goes
    /// negative once that time has passed.
    /// </summary>
    long toSelectedCharNormalRemainSeconds;

    /// <summary>
    /// Local positions of the grade stars: TRIAL uses y 20, every other purchase type y -20.
    /// </summary>
    Vector3 starPosition;
    Vector3 trialStarPosition;

    /// <summary>
    /// Every field is assigned before Init() because a struct constructor may not call instance
    /// members until all fields are set.
    /// </summary>
    public SelectedCharPicFrame(Transform _Obj_Parent) {
        this.transSelectedChar_Grade = _Obj_Parent.FindChild("Obj_YN_Character_PicFrame_Grade");
        this.texSelectedCharImg = _Obj_Parent.FindChild("Texture_Character_PicFrame_Char_Img").GetComponent<UITexture>();
        this.sprSelectedCharName = _Obj_Parent.FindChild("Spr_Character_PicFrame_Name").GetComponent<UILabel>();
        this.objSelectedChar_State_Dead = _Obj_Parent.FindChild("Obj_YN_Character_PicFrame_State_Dead").gameObject;
        this.objSelectedChar_State_FreeTrial = _Obj_Parent.FindChild("Obj_YN_Character_PicFrame_State_FreeTrial").gameObject;
        this.lbSelectedCharProfile = _Obj_Parent.FindChild("Label_Character_PicFrame_Profile").GetComponent<UILabel>();
        this.lbSelectedCharRecoveryTimeToRecoveringState = _Obj_Parent.FindChild("Obj_YN_Character_PicFrame_State_Dead/Label_Character_PicFrame_State_Dead_Time_Recovery").GetComponent<UILabel>();
        this.lbSelectedCharRecoveryTimeToRecoveringStateDesc = _Obj_Parent.FindChild("Obj_YN_Character_PicFrame_State_Dead/Label_Character_PicFrame_State_Dead_Status_Desc").GetComponent<UILabel>();
        this.objArrowLeft = _Obj_Parent.FindChild("Spr_YN_Click_Character_PicFrame_Arrow_Left").gameObject;
        this.objArrowRight = _Obj_Parent.FindChild("Spr_YN_Click_Character_PicFrame_Arrow_Right").gameObject;
        this.eSelectedCharStatus = CharacterStatus.NONE;
        this.eSelectedCharPurchaseType = CharacterPurchaseType.NONE;
        this.eSelectedCharGrade = CharacterGrade.NONE;
        this.eTab_Char_Type = Lobby_Tab_Character.PanelCharacterTabType.NONE;
        this.toSelectedCharRecorveringRemainSeconds = 0;
        this.toSelectedCharNormalRemainSeconds = 0;
        this.starPosition = new Vector3(22f, -20f, 0);
        this.trialStarPosition = new Vector3(22f, 20f, 0);

        Init();
    }

    /// <summary>
    /// Going through the setters hides the dead overlay, the trial badge and, for a grade of value
    /// 0, every star.
    /// </summary>
    public void Init() {
        Selected_Char_Status = CharacterStatus.NONE;
        Selected_Char_Purchase_Type = CharacterPurchaseType.NONE;
        Selected_Char_Grade = CharacterGrade.NONE;
    }

    public CharacterStatus Selected_Char_Status {
        get {
            return eSelectedCharStatus;
        }
        set {
            // Only DEAD shows the dead overlay; NONE and NORMAL hide it, and any other value
            // leaves it as it was.
            eSelectedCharStatus = value;
            switch(eSelectedCharStatus) {
                case CharacterStatus.NONE:
                    objSelectedChar_State_Dead.SetActive(false);
                break;
                case CharacterStatus.NORMAL:
                    objSelectedChar_State_Dead.SetActive(false);
                break;
                case CharacterStatus.DEAD:
                    objSelectedChar_State_Dead.SetActive(true);
                break;
            }
        }
    }

    public CharacterPurchaseType Selected_Char_Purchase_Type {
        get {
            return eSelectedCharPurchaseType;
        }
        set {
            // The stars are first put back at the normal position so that leaving TRIAL restores
            // it; only TRIAL shows the badge and moves them.
            this.transSelectedChar_Grade.localPosition = starPosition;
            eSelectedCharPurchaseType = value;
            switch(eSelectedCharPurchaseType) {
                case CharacterPurchaseType.NONE:
                    this.objSelectedChar_State_FreeTrial.SetActive(false);
                    this.transSelectedChar_Grade.gameObject.SetActive(true);
                break;
                case CharacterPurchaseType.FREE:
                    this.objSelectedChar_State_FreeTrial.SetActive(false);
                    this.transSelectedChar_Grade.gameObject.SetActive(true);
                    break;
                case CharacterPurchaseType.TRIAL:
                    this.objSelectedChar_State_FreeTrial.SetActive(true);
                    this.transSelectedChar_Grade.gameObject.SetActive(true);
                    this.transSelectedChar_Grade.localPosition = trialStarPosition;
                    break;
                case CharacterPurchaseType.PURCHASED:
                    this.objSelectedChar_State_FreeTrial.SetActive(false);
                    this.transSelectedChar_Grade.gameObject.SetActive(true);
                    break;
            }
        }
    }

    public Lobby_Tab_Character.PanelCharacterTabType Tab_Char_Panel_Type {
        get {
            return eTab_Char_Type;
        }
        set {
            // The SKIN tab hides both arrows; every other tab type shows them according to the
            // list position.
            eTab_Char_Type = value;
            switch(eTab_Char_Type) {
                case Lobby_Tab_Character.PanelCharacterTabType.NONE:
                    SetArrowAtciveYN();
                break;
                case Lobby_Tab_Character.PanelCharacterTabType.STATUS:
                    SetArrowAtciveYN();
                break;
                case Lobby_Tab_Character.PanelCharacterTabType.SKIN:
                    this.objArrowLeft.SetActive(false);
                    this.objArrowRight.SetActive(false);
                break;
                default:
                    SetArrowAtciveYN();
                break;
            }
        }
    }

    public CharacterGrade Selected_Char_Grade {
        get {
            return eSelectedCharGrade;
        }
        set {
            // The first N star children are shown where N is the grade's numeric value; e.g. value
            // 3 with five children shows children 0 to 2 and hides 3 and 4.
            eSelectedCharGrade = value;
            for(byte i = 0; i < this.transSelectedChar_Grade.childCount; i++) {
                if(i < (byte)eSelectedCharGrade) {
                    this.transSelectedChar_Grade.GetChild(i).gameObject.SetActive(true);
                }
                else {
                    this.transSelectedChar_Grade.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Old texture references are cleared before the new skin texture is loaded, and the gray state
    /// is reapplied for the current status.
    /// </summary>
    public void SetSelectedCharImage(int _charSkinTpye) {
        disposeRf();
        texSelectedCharImg.mainTexture = GameDB.character.GetSkinTexture(_charSkinTpye);
        SetSelectedCharImageColorPerSecond();
    }

    /// <summary>
    /// Drops the texture references held by both the material and the UITexture.
    /// </summary>
    public void disposeRf() {
        if(texSelectedCharImg.material != null && texSelectedCharImg.material.mainTexture != null)
            texSelectedCharImg.material.mainTexture = null;
        if(texSelectedCharImg.mainTexture != null)
            texSelectedCharImg.mainTexture = null;
    }
    
    public void SetSelectedCharProfile(string str) {
        lbSelectedCharProfile.text = str;
    }

    public void SetSelectedCharName(string _name) {
        sprSelectedCharName.text = _name;
    }

    /// <summary>
    /// Only DEAD writes the labels, using NGUI color tags for white and red text, and it also sets
    /// the shared selected character model to DEAD when the two disagree.
    /// </summary>
    public void SetSelectedCharRemianTime(long _toNormalTime) {
        switch(eSelectedCharStatus) {
            case CharacterStatus.NONE:
            break;
            case CharacterStatus.NORMAL:
            break;
            case CharacterStatus.DEAD:
            {
                if(LobbyResult.selectedChar.characterStatus != CharacterStatus.DEAD)
                    LobbyResult.selectedChar.characterStatus = CharacterStatus.DEAD;

                lbSelectedCharRecoveryTimeToRecoveringStateDesc.text = string.Format("[FFFFFF]{0}[-]", MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetCharInjuryStatusTextPerSecond(eSelectedCharStatus, eSelectedCharGrade, _toNormalTime));
                lbSelectedCharRecoveryTimeToRecoveringState.text = LocalizationDB.StringFormat("[FF0000]부활중\\n{0}[-]", MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetCharInjuryStatusTimeTextPerSecond(_toNormalTime));
            }
            break;
        }
    }

    /// <summary>
    /// Left arrow hides at the first index, right at the last; a list of one hides both.
    /// </summary>
    void SetArrowAtciveYN() {
        if(LobbyResult.selectedCharIndex == 0) {
            objArrowLeft.SetActive(false);
        }
        else {
            objArrowLeft.SetActive(true);
        }

        if(LobbyResult.selectedCharIndex == LobbyResult.charList.Count - 1) {
            objArrowRight.SetActive(false);
        }
        else {
            objArrowRight.SetActive(true);
        }
    }

    public void CheckRecoverTime() {
        // Remaining time is the class's return-to-normal time minus local now, truncated to whole
        // seconds, e.g. 90.7 seconds becomes 90.
        TimeSpan toNormal = LobbyResult.GetToNormalAtTheTime(LobbyResult.selectedChar.characterClass) - DateTime.Now;
        toSelectedCharNormalRemainSeconds = (long)toNormal.TotalSeconds;
    }

    /// <summary>
    /// Order matters: the seconds are computed first, the status comes from them, and the labels
    /// and gray state then read that status.
    /// </summary>
    public void RefreshUIDataPerSecond() {
        CheckRecoverTime();
        Selected_Char_Status = MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetCharStatusPerSecond(toSelectedCharNormalRemainSeconds);
        SetSelectedCharRemianTime(toSelectedCharNormalRemainSeconds);
        SetSelectedCharImageColorPerSecond();
    }

    /// <summary>
    /// DEAD grays the image and any other status restores color; each change is made only when the
    /// image is in the other state.
    /// </summary>
    void SetSelectedCharImageColorPerSecond() {
        switch(eSelectedCharStatus) {
            default:
                if(texSelectedCharImg.IsGrayScale()) {
                    texSelectedCharImg.GrayScale(false);
                }
                break;
            case CharacterStatus.DEAD:
                if(!texSelectedCharImg.IsGrayScale()) {
                    texSelectedCharImg.GrayScale(true);
                }
                break;
        }
    }
}

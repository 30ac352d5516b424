/*
 * Drives the lobby's character skin tab: it binds to a fixed set of ten slot objects under a grid,
 * shows one slot per entry of LobbyResult.selectedCharSkinList, and keeps a parallel array of
 * SelectedCharSkin wrappers with the same indexes. InitConnectObject must run before any refresh,
 * because the refresh methods index the slot array it builds. Each skin's status depends on
 * whether the character is owned or free, whether it is the entered character, and the skin's
 * product. Clicks are routed by the last part of the clicked object's name, and the slot index is
 * read from the last part of a parent object's name, so the button hierarchy and naming carry the
 * index.
 */
using UnityEngine;
using System;
using BlackSurvival.Model;

public class Lobby_Tab_Character_Skin : MonoBehaviour {

    /// <summary>
    /// Backing field for Instance; this class reads it but only the public setter assigns it.
    /// </summary>
    static Lobby_Tab_Character_Skin instance;

    /// <summary>
    /// Count of slot objects expected under the grid, named Obj_Character_Skin_1 through
    /// Obj_Character_Skin_10; MakeSelectedCharSkinList never fills a slot past this count.
    /// </summary>
    const byte MAX_SKIN_COUNT_PER_CHAR = 10;

    /// <summary>
    /// With five or more skins the scroll view is enabled; with four or fewer it is disabled.
    /// </summary>
    const byte SCROLL_ABLE_SKIN_COUNT = 5;

    public GameObject[] arrSelectedCharSkin;

    /// <summary>
    /// One wrapper per skin in LobbyResult.selectedCharSkinList, at the same index; the whole array
    /// is replaced on every MakeSelectedCharSkinList.
    /// </summary>
    public SelectedCharSkin[] arrSelectedCharSkinStruct;

    UIGrid gridSelectedCharSkinGroup;

    UIScrollView scrollViewInSelectedCharSkinPanel;

    /// <summary>
    /// Scratch holder reused by SetSelectedCharSkinInfo; the array entry is what keeps each built
    /// wrapper.
    /// </summary>
    SelectedCharSkin tempSelectedCharSkinStruct;

    /// <summary>
    /// Skin the user last chose to buy or enter, set by the click handlers before a request or
    /// popup goes out.
    /// </summary>
    CharacterSkin selectedCharSkin;

    public static Lobby_Tab_Character_Skin Instance {
        get {
            return instance;
        }
        set {
            instance = value;
        }
    }

    /// <summary>
    /// Slot names are 1-based, so array index i-1 holds Obj_Character_Skin_i, e.g. index 0 holds
    /// Obj_Character_Skin_1; a missing child makes this throw.
    /// </summary>
    public void InitConnectObject() {
        scrollViewInSelectedCharSkinPanel = gameObject.transform.FindChild("Scroll_Character_Skin").GetComponent<UIScrollView>();
        gridSelectedCharSkinGroup = gameObject.transform.FindChild("Scroll_Character_Skin/Grid_Character_Skin").GetComponent<UIGrid>();
        arrSelectedCharSkin = new GameObject[MAX_SKIN_COUNT_PER_CHAR];
        for(byte i = 1; i <= MAX_SKIN_COUNT_PER_CHAR; i++) {
            arrSelectedCharSkin[i - 1] = gridSelectedCharSkinGroup.transform.FindChild(string.Format("Obj_Character_Skin_{0}", i.ToString())).gameObject;
        }
    }

	/// <summary>
	/// Call after LobbyResult.selectedChar and its skin list have changed, since both steps read
	/// them.
	/// </summary>
	public void RefeshTotalUIDataInThisPanel() {
        RefreshSelectedCharSkinTitle();
        SortSelectedCharSkinList();
    }

    /// <summary>
    /// Writes "Name : Title" of the selected character into the character tab.
    /// </summary>
    public void RefreshSelectedCharSkinTitle() {
        Lobby_Tab_Character.Instance.Selected_Char_Name_Title = string.Format("{0} : {1}", LobbyResult.selectedChar.CharData.Name, LobbyResult.selectedChar.CharData.Title);
    }

    public CharacterSkin Selected_Char_Skin {
        get {
            return selectedCharSkin;
        }
        set {
            selectedCharSkin = value;
        }
    }

    /// <summary>
    /// Scrolling is decided from the list count before the slots are rebuilt.
    /// </summary>
    public void SortSelectedCharSkinList() {
        CheckAbleScollFunctionByHaveSkinCount();
        MakeSelectedCharSkinList();
    }

    /// <summary>
    /// Slot textures are released only when LayerControl exists and reports no high layer for the
    /// character tab's object.
    /// </summary>
    void OnDisable() {
        if(LayerControl.inst != null && !LayerControl.inst.IsExistHighLayer(Lobby_Tab_Character.Instance.gameObject)) {
            disposeRf();
        }
    }

    void disposeRf() {
        // The count guard limits calls to wrappers that were filled; if the list shrank after the
        // array was built, trailing entries are skipped.
        for(byte i = 0; i < arrSelectedCharSkinStruct.Length; i++) {
            if(i < LobbyResult.selectedCharSkinList.Count) 
                arrSelectedCharSkinStruct[i].disposeRf();
        }
    }

    /// <summary>
    /// Walks all ten slot objects: below the list count a slot is shown and filled, otherwise
    /// hidden; e.g. a count of 3 shows slots 0 to 2 and hides 3 to 9, then the grid is laid out
    /// again for the new active set.
    /// </summary>
    void MakeSelectedCharSkinList() {
        arrSelectedCharSkinStruct = new SelectedCharSkin[LobbyResult.selectedCharSkinList.Count];
        for(byte i = 0; i < MAX_SKIN_COUNT_PER_CHAR; i++) {
            if(i < LobbyResult.selectedCharSkinList.Count) {
                arrSelectedCharSkin[i].SetActive(true);
                SetSelectedCharSkinInfo(arrSelectedCharSkin[i].transform, LobbyResult.selectedCharSkinList[i], i);
            }
            else {
                arrSelectedCharSkin[i].SetActive(false);
            }
        }
        gridSelectedCharSkinGroup.Reposition();
    }

    /// <summary>
    /// Fills the image, status, localized name and a preview state derived from that status, then
    /// stores the wrapper at its slot index; a price is set only when the skin has a product, and a
    /// product whose purchase method is NONE shows a fixed localized text instead of its price.
    /// </summary>
    void SetSelectedCharSkinInfo(Transform _transSelectedCharSkin, CharacterSkin _eCharSkin, int _selectedCharSkinIndex) {
        tempSelectedCharSkinStruct = new SelectedCharSkin(_transSelectedCharSkin, _selectedCharSkinIndex);
        tempSelectedCharSkinStruct.SetSelectedCharSkinImg(_eCharSkin.characterSkinType);
        tempSelectedCharSkinStruct.Selected_Char_Skin_Status = GetSelectedCharSkinStatus(_eCharSkin);
        tempSelectedCharSkinStruct.Selected_Char_Skin_Name = LocalizationDB.CharacterSkinSlotName(_eCharSkin.characterSkinType);
        tempSelectedCharSkinStruct.SetSelectedCharSKinPreviewStatus(tempSelectedCharSkinStruct.Selected_Char_Skin_Status);
        arrSelectedCharSkinStruct[_selectedCharSkinIndex] = tempSelectedCharSkinStruct;

        if(_eCharSkin.product != null) {
            if(_eCharSkin.product.purchaseMethod == PurchaseMethod.NONE) {
                tempSelectedCharSkinStruct.SetSelectedCharSkinPrice(LocalizationDB.Dynamic("구매불가"));
            }
            else {
                tempSelectedCharSkinStruct.SetSelectedCharSkinPrice(_eCharSkin.product.price);
            }
        }
    }

    /// <summary>
    /// Not owned or free: no product gives BUY_DEFAULT_SKIN, a NONE purchase method gives NONE,
    /// otherwise BUY_SKIN. Owned or free: the active skin gives ENTER for the entered character and
    /// SELECTED otherwise; any other skin gives HAVE if owned, NONE if not purchasable, else
    /// BUY_SKIN. E.g. an owned character that is not entered, with this skin active, yields
    /// SELECTED.
    /// </summary>
    SelectedCharSkin.SelectedCharSkinStatus GetSelectedCharSkinStatus(CharacterSkin _eCharSkin) {
        SelectedCharSkin.SelectedCharSkinStatus _selectedCharSkinStatus;
        if(MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsPurchasedORFreeChar(LobbyResult.selectedChar)) {
            if(MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsEnterChar(LobbyResult.selectedChar.characterNum)) {
                if(LobbyResult.selectedChar.activeCharacterSkinType == _eCharSkin.characterSkinType) {
                    _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.ENTER;
                }
                else {
                    if(_eCharSkin.owned) {
                        _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.HAVE;
                    }
                    else {
                        if(_eCharSkin.product != null && _eCharSkin.product.purchaseMethod == PurchaseMethod.NONE) {
                            _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.NONE;
                        }
                        else {
                            _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.BUY_SKIN;
                        }
                    }
                }
            }
            else {
                if(LobbyResult.selectedChar.activeCharacterSkinType == _eCharSkin.characterSkinType) {
                    _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.SELECTED;
                }
                else {
                    if(_eCharSkin.owned) {
                        _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.HAVE;
                    }
                    else {
                        if(_eCharSkin.product != null && _eCharSkin.product.purchaseMethod == PurchaseMethod.NONE ) {
                            _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.NONE;
                        }
                        else {
                            _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.BUY_SKIN;
                        }
                    }
                }
            }
        }
        else {
            if(_eCharSkin.product != null) {
                if(_eCharSkin.product.purchaseMethod == PurchaseMethod.NONE) {
                    _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.NONE;
                }
                else {
                    _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.BUY_SKIN;
                }
            }
            else {
                _selectedCharSkinStatus = SelectedCharSkin.SelectedCharSkinStatus.BUY_DEFAULT_SKIN;
            }

        }
        return _selectedCharSkinStatus;
    }

    /// <summary>
    /// Only the given index is marked SELECTED and every other entry NONE; an index outside the
    /// list leaves all of them NONE.
    /// </summary>
    void SetSelctedCharSkinPreviewStatus(int _selectedCharSkinIndex) {
        for(byte i = 0; i < LobbyResult.selectedCharSkinList.Count; i++) {
            if(i == _selectedCharSkinIndex) {
                arrSelectedCharSkinStruct[i].Selected_Char_Skin_Preview_Status = SelectedCharSkin.SelectedCharSkinPreviewStatus.SELECTED;
            }
            else {
                arrSelectedCharSkinStruct[i].Selected_Char_Skin_Preview_Status = SelectedCharSkin.SelectedCharSkinPreviewStatus.NONE;
            }
        }
    }

    /// <summary>
    /// Example: four skins leave the scroll view disabled, five enable it.
    /// </summary>
    void CheckAbleScollFunctionByHaveSkinCount() {
        if(LobbyResult.selectedCharSkinList.Count >= SCROLL_ABLE_SKIN_COUNT) {
            this.scrollViewInSelectedCharSkinPanel.enabled = true;
        }
        else {
            this.scrollViewInSelectedCharSkinPanel.enabled = false;
        }
    }

        /// <summary>
        /// A product with purchase method NONE only raises a localized alert and stores nothing;
        /// otherwise the skin is remembered, its product is handed to the request manager, and a
        /// purchase popup opens whose confirm calls BuyProductAfterSetProductID, which runs after
        /// the product was set here.
        /// </summary>
        void OnClickSetSkinProductAndShowSelectBuyPopUp(CharacterSkin selectedCharSkin)
        {
            if (selectedCharSkin.product != null && selectedCharSkin.product.purchaseMethod == PurchaseMethod.NONE)
            {
                PopUpControl.inst.Alert(LocalizationDB.Dynamic("구매 불가"), LocalizationDB.Dynamic("시즌1 사자리그 이상\\n달성한 분들께만\\n지급된 한정 스킨입니다."), null);
            }
            else
            {
                Selected_Char_Skin = selectedCharSkin;

                MonoBehaviourInstance<Lobby_Request_Manager>.Instance.SetSelectedCharProduct(selectedCharSkin.product);
                PopUpControl.inst.PurcharseSkinPopup(LocalizationDB.Dynamic("스킨"), Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}(을)를 구매하시겠습니까?", LocalizationDB.CharacterSkinName(selectedCharSkin.characterSkinType))), selectedCharSkin.product.price, selectedCharSkin.product.purchaseMethod, selectedCharSkin.characterSkinType, new EventDelegate.Callback(MonoBehaviourInstance<Lobby_Request_Manager>.Instance.BuyProductAfterSetProductID));
            }
        }

        /// <summary>
        /// For a character that is neither purchased nor free, a two-button alert opens and its
        /// confirm returns to the status tab instead of buying.
        /// </summary>
        void OnClickBuySkin(GameObject _gameObj)
        {
            if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsPurchasedORFreeChar(LobbyResult.selectedChar))
            {
                // The index comes from the grandparent's name suffix and is used directly as a
                // list index.
                int selectedCharSkinIndex = Convert.ToInt32(StringUtil.GetLastIndexString(_gameObj.transform.parent.parent.name));
                OnClickSetSkinProductAndShowSelectBuyPopUp(LobbyResult.selectedCharSkinList[selectedCharSkinIndex]);
            }
            else
            {
                PopUpControl.inst.TwoButtonAlert(string.Empty, LocalizationDB.Dynamic("보유하지 않은 캐릭터입니다. 구매하러 갈까요?"), new EventDelegate.Callback(Lobby_Tab_Character.Instance.ReturnStatusTab), null);
            }
        }

        /// <summary>
        /// Unlike the buy and enter handlers, the index is taken from the direct parent's name; a
        /// non-numeric suffix is logged and the preview stays as it was.
        /// </summary>
        void OnClickChagnePicFrameImg(GameObject _gameObj)
        {
            SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
            try
            {
                string _selectedCharSkinIndex = StringUtil.GetLastIndexString(_gameObj.transform.parent.name);
                int selectedCharSkinIndex = Convert.ToInt32(_selectedCharSkinIndex);
                ChangeSelcetedPrivewSkin(selectedCharSkinIndex);
            }
            catch(FormatException e)
            {
                ArchLogger.Error(e.ToString());
            }
        }

        /// <summary>
        /// Updates the preview flags first, then has the picture frame show the skin at that index.
        /// </summary>
        public void ChangeSelcetedPrivewSkin(int selectedCharSkinIndex)
        {
            SetSelctedCharSkinPreviewStatus(selectedCharSkinIndex);
            Lobby_Tab_Character_PicFrame.Instance.ChangePicFrameImgBySelectedSkin(selectedCharSkinIndex);
        }

        /// <summary>
        /// Records the chosen skin and asks the request manager to change the character's active
        /// skin type; only FormatException from the index parse is caught.
        /// </summary>
        void OnClickSetEnterSkin(GameObject _gameObj)
        {
            try
            {
                string _selectedCharSkinIndex = StringUtil.GetLastIndexString(_gameObj.transform.parent.parent.name);
                int selectedCharSkinIndex = Convert.ToInt32(_selectedCharSkinIndex);
                CharacterSkin selectedCharSkin = LobbyResult.selectedCharSkinList[selectedCharSkinIndex];
                Selected_Char_Skin = selectedCharSkin;
                MonoBehaviourInstance<Lobby_Request_Manager>.Instance.ChagneSkinType(selectedCharSkin.characterNum, selectedCharSkin.characterSkinType);
            }
            catch (FormatException e)
            {
                ArchLogger.Error(e.ToString());
            }
        }


        /// <summary>
        /// The click sound always plays; a null suffix returns early, and a suffix other than
        /// Close, Buy, Have or Selected does nothing further.
        /// </summary>
        void OnClickCharacterSKin(GameObject _gameObj)
        {
            SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
            string resultObj = StringUtil.GetLastIndexString(_gameObj.name);
            if (resultObj == null)
                return;
            switch (resultObj)
            {
                case "Close":
                    MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                    break;
                case "Buy":
                    OnClickBuySkin(_gameObj);
                    break;
                case "Have":
                // Have and Selected both lead to making that skin the entered one.
                case "Selected":
                    OnClickSetEnterSkin(_gameObj);
                    break;
            }
        }

}

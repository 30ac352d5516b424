/*
 * Shows the skin tab of the lobby shop as a grid of pooled cards, one for each non-default skin in
 * the lobby skin list, optionally limited to skins the user does not own. ShopSkin is a value-type
 * wrapper over one spawned card: it binds the card's labels, texture and status objects, names the
 * card after its skin list index, and switches between the owned and buy states.
 * Lobby_Tab_Shop_Skin spawns cards from the Shop_Skin pool, fills them from LobbyResult.skinList,
 * despawns them before each rebuild, and clears their textures when the shop closes. A card click
 * turns the index in the card's name back into a skin and opens the character skin panel.
 */
using UnityEngine;
using BlackSurvival;
using UnityEngine.UI;
using DG.Tweening;
using BlackSurvival.Model;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine.Advertisements;
using Valvador.Http;
using Valvador.Http.Extension;


public struct ShopSkin
{
    /// <summary>
    /// Name formats whose trailing number is the skin list index that OnClickShopSkinForDetailInfo
    /// later reads back.
    /// </summary>
    const string  SHOP_SKIN_NAME_HAVE = "Content_Shop_Skin_Have_{0}";
    const string SHOP_SKIN_NAME_HAVE_NONE = "Content_Shop_Skin_Have_None_{0}";
    Transform transParent;
    UILabel lbShopSkinName;
    UILabel lbShopSkinGemPrice;
    UISprite sprBuyType;
    UITexture texShopSkinImg;
    GameObject objShopSkin_Status_Have;
    GameObject objShopSkin_Status_Have_None;
    bool isHaveSkin;

    /// <summary>
    /// Every field is assigned before SetObjectReNameByShopSkinListIndex and Init are called,
    /// because C# requires all fields of a struct to be assigned before a constructor can call its
    /// instance methods. Init then forces the not-owned state, so the flag passed here only decides
    /// the name format.
    /// </summary>
    public ShopSkin(Transform _Obj_Parent, bool _isHaveSkin,int _skinIndex)
    {
        transParent = _Obj_Parent;
        lbShopSkinName = _Obj_Parent.FindChild("Name_Panel/Label_Shop_Skin_Name").GetComponent<UILabel>() as UILabel;
        texShopSkinImg = _Obj_Parent.FindChild("Texture_Shop_Skin").GetComponent<UITexture>() as UITexture;
        objShopSkin_Status_Have = _Obj_Parent.FindChild("Obj_YN_Skin_Status_Have").gameObject;
        objShopSkin_Status_Have_None = _Obj_Parent.FindChild("Obj_YN_Skin_Status_Have_None").gameObject;
        sprBuyType = _Obj_Parent.FindChild("Obj_YN_Skin_Status_Have_None/Icon_Skin_Status_Have_None_Buy_Type").GetComponent<UISprite>() as UISprite;
        lbShopSkinGemPrice = objShopSkin_Status_Have_None.transform.FindChild("Label_Skin_Status_Have_None_Buy_Price").GetComponent<UILabel>() as UILabel;
        isHaveSkin = _isHaveSkin;
        SetObjectReNameByShopSkinListIndex(_isHaveSkin, _skinIndex);
        Init();
    }

    public void Init()
    {
        Shop_Skin_Have_Status = false;
    }

    public Transform Shop_Skin_Trans{ get { return transParent; } }
    /// <summary>
    /// Setting this flag also shows exactly one of the two status objects: the owned object when
    /// true, the buy area with the price when false.
    /// </summary>
    public bool Shop_Skin_Have_Status
    {
        get { return isHaveSkin; }
        set
        {
            isHaveSkin = value;
            if (isHaveSkin)
            {
                objShopSkin_Status_Have.SetActive(true);
                objShopSkin_Status_Have_None.SetActive(false);
            }
            else
            {
                objShopSkin_Status_Have.SetActive(false);
                objShopSkin_Status_Have_None.SetActive(true);
            }
        }
    }
    public string Shop_Skin_Name
    {
        get { return lbShopSkinName.text; }
        set { lbShopSkinName.text = value; }
    }
    public string Shop_Skin_Buy_Price
    {
        get { return lbShopSkinGemPrice.text; }
        set { lbShopSkinGemPrice.text = value; }
    }
    /// <summary>
    /// GOLD and GEM show the currency icon and left-align the price next to it. NONE hides the
    /// icon, centres the label and replaces the price with a not-for-sale text. Any other value
    /// changes nothing.
    /// </summary>
    public void SetBuyType(PurchaseMethod buyType)
    {
        switch (buyType)
        {
            case PurchaseMethod.GOLD:
            case PurchaseMethod.GEM:
                sprBuyType.gameObject.SetActive(true);
                sprBuyType.spriteName = buyType.GetSpriteName();              
                lbShopSkinGemPrice.pivot = UIWidget.Pivot.Left;
                lbShopSkinGemPrice.transform.localPosition = new Vector3(-3.8f, -93f, 0f);
                break;
            case PurchaseMethod.NONE:
                sprBuyType.gameObject.SetActive(false);
                lbShopSkinGemPrice.pivot = UIWidget.Pivot.Center;
                lbShopSkinGemPrice.transform.localPosition = new Vector3(0f, -93f, 0f);
                lbShopSkinGemPrice.text = LocalizationDB.Dynamic("구매불가");
                break;
        }
    }
    /// <summary>
    /// Removes the texture references from both the material and the widget, so a pooled card no
    /// longer refers to a skin texture.
    /// </summary>
    public void disposeRf()
    {
        if(texShopSkinImg.material!=null && texShopSkinImg.material.mainTexture != null)
        {
            texShopSkinImg.material.mainTexture = null;
        }
        if(texShopSkinImg.mainTexture != null)
        {
            texShopSkinImg.mainTexture = null;
        }
    }
    public void SetShopSkinImg(int _charSKinType)
    {
        texShopSkinImg.mainTexture = GameDB.character.GetSkinTexture(_charSKinType);
    }
    private void SetObjectReNameByShopSkinListIndex(bool _isHaveSkin, int _skinIndex)
    {
        if (_isHaveSkin)
        {
            transParent.name = string.Format(SHOP_SKIN_NAME_HAVE, _skinIndex);
        }
        else
        {
            transParent.name = string.Format(SHOP_SKIN_NAME_HAVE_NONE, _skinIndex);
        }
    }
}

public class Lobby_Tab_Shop_Skin : MonoBehaviour {
    static Lobby_Tab_Shop_Skin instance;
    
    // 클래스 멤버로 UI오브젝트들을 멤버별수로 가지고 있는다.
    UIGrid gridShopSkinGroup;

    UIScrollView scrollView;
    List<ShopSkin> shopSkinList;
    /// <summary>
    /// ShopSkin is a struct, so shopSkinList holds copies; a method that changes one returns the
    /// changed copy, and the caller must store that copy again.
    /// </summary>
    ShopSkin tempShopSkinStruct;
    UIToggle toggleNoneHaveSkin;

    SpawnPool poolShopSkin;
    GameObject tempSpawnedObj;

    public static Lobby_Tab_Shop_Skin Instance
    {
        get { return instance; }
        set { instance = value; }
    }
    public void InitConnectObject()
    {        
        shopSkinList = new List<ShopSkin>();
        poolShopSkin = PoolManager.Pools["Shop_Skin"];
        gridShopSkinGroup = gameObject.transform.FindChild("Scroll_Shop_Skin/Grid_Shop_Skin").GetComponent<UIGrid>();
        toggleNoneHaveSkin = gameObject.transform.FindChild("Check_YN_Shop_Have_None_Skin").GetComponent<UIToggle>();
        scrollView = gameObject.transform.FindChild("Scroll_Shop_Skin").GetComponent<UIScrollView>();
    }

    /// <summary>
    /// Textures are cleared only when a LayerControl exists and reports no higher layer over the
    /// shop object, so covering the shop with another panel leaves the cards intact.
    /// </summary>
    public void OnDisable()
    {
        // 컨트롤더 없으면 옵젝도 없으므로 레이어컨트롤만 비교한다.
        if (!(MonoBehaviourInstance<LayerControl>.inst == null ) && !MonoBehaviourInstance<LayerControl>.inst.IsExistHighLayer(Lobby_Tab_Shop.Instance.gameObject))
        {
            disposeRf();
        }
    }
    void disposeRf()
    {
        for (int i = 0; i < shopSkinList.Count; i++)
        {
            shopSkinList[i].disposeRf();
        }
    }

    //서버에서 화면에 표현할 자료(UI표시에 필요한 내용)를 받아온다. 
    public void RefeshTotalUIDataInThisPanel()
    {
    
        // 서버에서 값을 받아온뒤 표시해야하므로 아래 메서드가 반드시 호출이 된 이후에 수행되어야한다.
        if (LobbyResult.charList == null || LobbyResult.charList.Count <= 0)
        {
            // When the character list is empty, it is requested from /characters. LoadingOff runs
            // on the not-requestable path and in the callback, which stores the result and updates
            // the recovering times. The request is asynchronous, so the skin grid below is built
            // from skinList within this same call.
            MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOn();
            if (!MonoBehaviourInstance<Lobby_Request_Manager>.inst.IsRequestable())
            {
                MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
                return;
            }
            HttpRequest httpRequest = HttpRequestFactory.Get(ApiConstants.Url("/characters"), null);
            RequestDelegate.request<CharacterApi.CharactersResult>(httpRequest, (err, res) =>
            {
                MonoBehaviourInstance<Lobby_Request_Manager>.inst.LoadingOff();
                if (err != null) { ArchLogger.Error(err.message); return; }
                LobbyResult.charList = res.characters;
                LobbyResult.UpdateCharacterRecoveringTimes();
            });
        }

        // The toggle chooses between the full list and the not-owned-only list;
        // OnClickNoneHaveSkinToggle applies the same rule.
        if (toggleNoneHaveSkin.value)
        {
            MakeShopNoneHaveSkinList();
        }
        else
        {
            MakeShopTotalSkinList();
        }
    
    }

    /// <summary>
    /// Clears textures, despawns the previous cards, then spawns one card for each non-default
    /// skin. The index i passed on is the position in LobbyResult.skinList, not in the grid, so
    /// card names keep the list index even when default skins are skipped. Example: if entry 0 is a
    /// default skin, the first card is named with 1.
    /// </summary>
    void MakeShopTotalSkinList()
    {
        disposeRf();
        ClearBeforeShopSkinList(shopSkinList);
        CharacterSkin skin;
        for (int i = 0; i < LobbyResult.skinList.Count; i++)
        {
            skin = LobbyResult.skinList[i];
            if (!GameDB.character.IsDefaultSkin(skin.characterSkinType))
            {
                if (skin.owned)
                {
                    tempShopSkinStruct = GetSpawnedStructShopSkin(gridShopSkinGroup.transform, true, i);
                    tempShopSkinStruct = SetShopSkinInfo(tempShopSkinStruct, i, true);
                    shopSkinList.Add(tempShopSkinStruct);
                }
                else
                {

                    tempShopSkinStruct = GetSpawnedStructShopSkin(gridShopSkinGroup.transform, true, i);
                    tempShopSkinStruct = SetShopSkinInfo(tempShopSkinStruct, i, false);
                    shopSkinList.Add(tempShopSkinStruct);
                }
            }
        }
        gridShopSkinGroup.Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Same build as MakeShopTotalSkinList, but it keeps only skins that are neither default nor
    /// owned, and it despawns the old cards without calling disposeRf first.
    /// </summary>
    void MakeShopNoneHaveSkinList()
    {
        ClearBeforeShopSkinList(shopSkinList);
        CharacterSkin skin;
        for (int i = 0; i < LobbyResult.skinList.Count; i++)
        {
            skin = LobbyResult.skinList[i];
            if (!GameDB.character.IsDefaultSkin(skin.characterSkinType) && !skin.owned)
            {
                tempShopSkinStruct = GetSpawnedStructShopSkin(gridShopSkinGroup.transform, true, i);
                tempShopSkinStruct = SetShopSkinInfo(tempShopSkinStruct, i, false);
                shopSkinList.Add(tempShopSkinStruct);
               
            }
        }
        gridShopSkinGroup.Reposition();
        scrollView.ResetPosition();
       
    }
    /// <summary>
    /// Returns each card to the pool and then empties the list; an empty list is left as it is.
    /// </summary>
    void ClearBeforeShopSkinList(List<ShopSkin> _shopSkinList)
    {
        if (_shopSkinList.Count > 0)
        {
            for (int i = 0; i < _shopSkinList.Count; i++)
            {
                poolShopSkin.Despawn(_shopSkinList[i].Shop_Skin_Trans);
            }
            _shopSkinList.Clear();
        }
    }
    /// <summary>
    /// Spawns a card under the grid, resets its scale after reparenting, and sets its
    /// UIButtonMessage target to this object so that card clicks reach the handlers in this class.
    /// </summary>
    private ShopSkin GetSpawnedStructShopSkin(Transform _transUIGrid, bool _isHaverSkin, int _skinIndex)
    {
        tempSpawnedObj = poolShopSkin.Spawn("Pool_Shop_Skin").gameObject;
        tempSpawnedObj.transform.parent = _transUIGrid;
        tempSpawnedObj.transform.localScale = new Vector3(1f,1f,1f);
        tempSpawnedObj.GetComponent<UIButtonMessage>().target = gameObject;
       
        return new ShopSkin(tempSpawnedObj.transform, _isHaverSkin,_skinIndex);
    }

    /// <summary>
    /// Works on a copy of the struct and returns it. The price is written before SetBuyType, so for
    /// PurchaseMethod.NONE the not-for-sale text replaces it. Owned skins, and skins with no
    /// product, keep whatever price text the label already held.
    /// </summary>
    private ShopSkin SetShopSkinInfo(ShopSkin _shopSkinStruct, int _skinIndex, bool _isHaveSkin)
    {
        //캐릭터 스킨 정보는 LobbyResult.skinList[i].CharacterSkinType으로 받아서 표시를 해야한다

        _shopSkinStruct.Shop_Skin_Name = LocalizationDB.CharacterSkinSlotName(LobbyResult.skinList[_skinIndex].characterSkinType);

        _shopSkinStruct.SetShopSkinImg(LobbyResult.skinList[_skinIndex].characterSkinType);
        _shopSkinStruct.Shop_Skin_Have_Status = _isHaveSkin;
        if (!_isHaveSkin)
        {
            if (LobbyResult.skinList[_skinIndex] != null && LobbyResult.skinList[_skinIndex].product != null)
            {
                _shopSkinStruct.Shop_Skin_Buy_Price = LobbyResult.skinList[_skinIndex].product.price.ToString();
                _shopSkinStruct.SetBuyType(LobbyResult.skinList[_skinIndex].product.purchaseMethod);
            }
        }
        return _shopSkinStruct;
    }

    void OnClickShopSkinForDetailInfo(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        
        // Parses the trailing part of the card name as an int and uses it as an index into
        // skinList, so the list must be unchanged since the cards were built.
        int skinType = LobbyResult.skinList[System.Convert.ToInt32(StringUtil.GetLastIndexString(_gameObj.name))].characterSkinType;
        LobbyResult.SetSelctedCharacter(MonoBehaviourInstance<Lobby_Data_Checker>.Instance.GetSelectedCharIndexBySkinType(skinType));
       
        Lobby_Request_Manager.Instance.GetSelectedCharSkinListAndShowPanel(LobbyResult.selectedChar.characterClass, skinType);
    }

    public void OnClickNoneHaveSkinToggle()
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        if (toggleNoneHaveSkin.value) { MakeShopNoneHaveSkinList(); }
        else { MakeShopTotalSkinList(); }
    }
    /// <summary>
    /// Only a name whose trailing part is Close is handled; it closes the topmost panel.
    /// </summary>
    public void OnClickShopSkin(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        switch (StringUtil.GetLastIndexString(_gameObj.name))
        {
            case "Close":
                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                break;
        }
    }
}

/*
 * Builds the character tab of the lobby shop as a grid of pooled entries, one per
 * LobbyResult.charList item, or only the unpurchased ones while the toggle is on.
 * InitConnectObject must run first to fetch the "Shop_Character" pool, grid, toggle and scroll
 * view. Each rebuild despawns the previous entries and spawns new ones, wrapping each in a
 * ShopCharacter struct. That struct names the object after its charList index and fills its name,
 * profile sprite and grade. A click on an entry reads that index back from the object name to
 * select the character and open its detail panel.
 */
using UnityEngine;
using System.Collections.Generic;
using BlackSurvival.Model;
using DG.Tweening;
using PathologicalGames;

public class Lobby_Tab_Shop_Character : MonoBehaviour
{
    public static Lobby_Tab_Shop_Character Instance { get; set; }

    /// <summary>
    /// shopCharList holds the ShopCharacter structs of the entries currently spawned;
    /// ClearBeforeShopCharList uses it to return them to the pool.
    /// </summary>
    UIGrid gridShopCharGroup;
    UIScrollView scrollView;
    List<ShopCharacter> shopCharList;
    /// <summary>
    /// tempShopCharStruct and tempSpawnedObj are scratch values reused on each loop step, not
    /// per-entry state.
    /// </summary>
    ShopCharacter tempShopCharStruct;

    UIToggle toggleNoneHaveChar;

    SpawnPool poolShopChar;
    GameObject tempSpawnedObj;

    public void InitConnectObject()
    {
        shopCharList = new List<ShopCharacter>();

        poolShopChar = PoolManager.Pools["Shop_Character"];

        gridShopCharGroup = base.gameObject.transform.FindChild( "Scroll_Shop_Character/Grid_Shop_Character" ).GetComponent<UIGrid>();
        toggleNoneHaveChar = base.gameObject.transform.FindChild( "Check_YN_Shop_Have_None_Char" ).GetComponent<UIToggle>();

        scrollView = base.gameObject.transform.FindChild("Scroll_Shop_Character").GetComponent<UIScrollView>();
    }

    /// <summary>
    /// 캐릭터 상점 : 캐릭터 리스트들 초기설정(Texture, 구매 여부 GameObject 셋팅)
    /// </summary>
    public void RefeshTotalUIDataInThisPanel()
    {
        // The toggle's current value decides which list is built, the same way
        // OnClickNoneHaveCharToggle does.
        if ( toggleNoneHaveChar.value )
        {
            MakeShopNoneHaveCharList();
        }
        else
        {
            MakeShopTotalCharList();
        }
    }
    
    /// <summary>
    /// 전체 캐릭터 목록 출력 : 캐릭터 상점 : 캐릭터 목록을
    /// 구매여부에 따라 설정하여 ShopCharList에 추가
    /// 우상단 "보유하지 않은 캐릭터만 보기" Toggle Off
    /// </summary>
    private void MakeShopTotalCharList()
    {
        // Previous entries must be despawned first, or each refresh would add another full set to
        // the grid.
        ClearBeforeShopCharList( shopCharList );

        for (int idx = 0; idx < LobbyResult.charList.Count; idx++)
        {
            if (MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsPurchasedCharacter(LobbyResult.charList[idx]))
            {
                // Both branches spawn with _isHaverSkin true, so every entry is named
                // Content_Shop_Char_Have_{idx}. Purchase state differs only through the flag given
                // to SetShopCharInfo.
                tempShopCharStruct = GetSpawnedStructShapChar(gridShopCharGroup.transform, LobbyResult.charList[idx].characterPurchaseType, true, idx);
                tempShopCharStruct = SetShopCharInfo(tempShopCharStruct, LobbyResult.charList[idx].characterPurchaseType, idx, true);
                shopCharList.Add(tempShopCharStruct);

            }
            else
            {
                tempShopCharStruct = GetSpawnedStructShapChar(gridShopCharGroup.transform, LobbyResult.charList[idx].characterPurchaseType, true, idx);
                tempShopCharStruct = SetShopCharInfo(tempShopCharStruct, LobbyResult.charList[idx].characterPurchaseType, idx, false);
                shopCharList.Add(tempShopCharStruct);
            }
        }
        // The grid layout is recomputed only after all entries are parented, then the scroll view
        // returns to its start.
        gridShopCharGroup.Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// 보유하지 않은 캐릭터 목록만 출력 : 캐릭터 상점 : 구매하지 않은 캐릭터만 목록에 추가
    /// 우상단 "보유하지 않은 캐릭터만 보기" Toggle On
    /// </summary>
    private void MakeShopNoneHaveCharList()
    {
        ClearBeforeShopCharList( shopCharList );

        for ( int idx = 0; idx < LobbyResult.charList.Count; idx++ )
        {
            // Equals(false) keeps only characters that are not purchased. idx is still the
            // charList index, so names and click lookups stay correct in the filtered list. For
            // example, if only charList[2] and charList[5] are unowned, the two entries end in _2
            // and _5.
            if ( MonoBehaviourInstance<Lobby_Data_Checker>.Instance.IsPurchasedCharacter( LobbyResult.charList[idx] ).Equals( false ) )
            {
                tempShopCharStruct = GetSpawnedStructShapChar( gridShopCharGroup.transform, LobbyResult.charList[idx].characterPurchaseType, true, idx);
                tempShopCharStruct = SetShopCharInfo( tempShopCharStruct, LobbyResult.charList[idx].characterPurchaseType, idx, false );
                shopCharList.Add( tempShopCharStruct );
            }
        }
        gridShopCharGroup.Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// 캐릭터 상점 : 캐릭터 목록을 다시 읽기위해 기존 목록을 초기화
    /// Despawn 한 후 = Clear
    /// </summary>
    /// <param name="_shopCharList"></param>
    private void ClearBeforeShopCharList( List<ShopCharacter> _shopCharList )
    {
        // On an empty list nothing happens. Otherwise each entry's transform is handed back to the
        // pool before the list is emptied.
        if (_shopCharList.Count > 0)
        {
            for (int idx = 0; idx < _shopCharList.Count; idx++)
            {
                poolShopChar.Despawn(_shopCharList[idx].Shop_Skin_Trans);
            }

            _shopCharList.Clear();
        }
    }

    /// <summary>
    /// 캐릭터 상점 : 캐릭터 정보들을 구조체로 묶어준 다음 Return해줌
    /// </summary>
    /// <param name="_transUIGrid"></param>
    /// <param name="type"></param>
    /// <param name="_isHaverSkin"></param>
    /// <param name="_skinIndex"></param>
    /// <returns></returns>
    private ShopCharacter GetSpawnedStructShapChar( Transform _transUIGrid, CharacterPurchaseType type, bool _isHaverSkin, int _skinIndex)
    {
        // The spawned object is reparented under the grid. Its scale and rotation are reset
        // afterwards, so a reused pool object starts from a known transform.
        tempSpawnedObj = poolShopChar.Spawn("Pool_Shop_Character").gameObject;
        tempSpawnedObj.transform.parent = _transUIGrid;
        tempSpawnedObj.transform.localScale = new Vector3(1f, 1f, 1f);
        tempSpawnedObj.transform.localRotation = Quaternion.Euler(0, 0, 0);

        // Routes the entry's UIButtonMessage to this component's GameObject.
        tempSpawnedObj.GetComponent<UIButtonMessage>().target = this.gameObject;


        return new ShopCharacter( tempSpawnedObj.transform, _isHaverSkin, _skinIndex, type);
    }

    /// <summary>
    /// 캐릭터 상점 : 가져온 캐릭터 정보들을 Struct 넣어준 다음 Return
    /// </summary>
    /// <param name="_shopCharStruct"></param>
    /// <param name="_type"></param>
    /// <param name="_charIndex"></param>
    /// <param name="_isHaveChar"></param>
    /// <returns></returns>
    private ShopCharacter SetShopCharInfo( ShopCharacter _shopCharStruct, CharacterPurchaseType _type, int _charIndex, bool _isHaveChar)
    {
        // ShopCharacter is a struct, so this method changes its own copy and the caller must keep
        // the returned value. The label and sprite it touches are shared Unity objects and update
        // either way.
        _shopCharStruct.Shop_Char_Name          = GameDB.character.GetCharacterName(LobbyResult.charList[_charIndex].characterClass);

        _shopCharStruct.SetShopCharImg( GameDB.character.GetProfileSprite( LobbyResult.charList[_charIndex].activeCharacterSkinType ) );
        // Grade is set before Type, so the trial rule in the grade setter uses the type already
        // given to the constructor.
        _shopCharStruct.Shop_Char_Grade = LobbyResult.charList[_charIndex].characterGrade;
        _shopCharStruct.Shop_Char_Have_Status = _isHaveChar;
        _shopCharStruct.Type = _type;

        return _shopCharStruct;
    }
    
    
    /// <summary>
    /// 캐릭터 상점 : 캐릭터 상점 항목 중 하나를 누르면 캐릭터 상세 패널을 열어줌
    /// </summary>
    /// <param name="_gameObj"></param>
    private void OnClickShopCharForDetailInfo( GameObject _gameObj )
    {
        SoundManager.Instance.PlaySoundFX( SoundFXType.UI_BTN );
        // Entry names end with the charList index, which is converted back to int to select that
        // character.
        LobbyResult.SetSelctedCharacter( System.Convert.ToInt32( StringUtil.GetLastIndexString( _gameObj.name ) ) );
        
        // 선택한 캐릭터의 음성 재생 - 선택 대사
        SoundManager.Instance.PlaySoundVoice_Character( LobbyResult.selectedChar.characterClass, SoundTotalSituation.SELECT );

        // Opens the character panel and requests the selected character's price, then switches the
        // panel to its status tab.
        MonoBehaviourInstance<LayerControl>.Instance.ShowPanel( Lobby_Tab_Character.Instance.gameObject );
        MonoBehaviourInstance<Lobby_Request_Manager>.Instance.GetSelectedCharProductPrice();

        Lobby_Tab_Character.Instance.Tab_Char_Panel_Type = Lobby_Tab_Character.PanelCharacterTabType.STATUS;
    }
    
    /// <summary>
    /// 캐릭터 상점 : "보유하지 않은 캐릭터만 보기" Toggle 변경 시 목록 다시 출력
    /// </summary>
    public void OnClickNoneHaveCharToggle()
    {
        SoundManager.Instance.PlaySoundFX( SoundFXType.UI_BTN );
        if ( toggleNoneHaveChar.value )
        {
            MakeShopNoneHaveCharList();
        }
        else
        {
            MakeShopTotalCharList();
        }
    }

    /// <summary>
    /// 캐릭터 상점 : 캐릭터 상점 버튼 실행 ex) Close 버튼 Click
    /// </summary>
    /// <param name="_gameObj"></param>
    public void OnClickShopChar( GameObject _gameObj )
    {
        SoundManager.Instance.PlaySoundFX( SoundFXType.UI_BTN );
        switch ( StringUtil.GetLastIndexString( _gameObj.name ) )
        {
            case "Close":
                MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                break;
            default: break;
        }
    }
}

/// <summary>
/// This is a value type: copies stored in shopCharList share the same Unity objects, but not
/// isHaveChar, type or eShopCharGrade.
/// </summary>
public struct ShopCharacter
{
    private const string SHOP_CHAR_NAME_HAVE = "Content_Shop_Char_Have_{0}";
    private const string SHOP_CHAR_NAME_HAVE_NONE = "Content_Shop_Char_Have_None_{0}";

    Transform transParent;
    Transform transShopChar_Grade;

    UILabel lbShopCharName;
    UISprite sprShopCharProfile;

    CharacterGrade eShopCharGrade;

    bool isHaveChar;

    CharacterPurchaseType type;

    public ShopCharacter( Transform _Obj_Parent, bool _isHaveSkin, int _skinIndex, CharacterPurchaseType type )
    {
        transParent = _Obj_Parent;

        lbShopCharName = _Obj_Parent.FindChild( "Label_Shop_Char_Name" ).GetComponent<UILabel>();
        sprShopCharProfile = _Obj_Parent.FindChild( "Spr_Shop_Char_Img" ).GetComponent<UISprite>();
        transShopChar_Grade = _Obj_Parent.FindChild("Obj_Shop_Char_Grade");

        isHaveChar = _isHaveSkin;
        eShopCharGrade = CharacterGrade.NONE;

        this.type = type;

        // The object is renamed before Init runs. Init resets ownership to false and grade to
        // NONE, and that also refreshes the grade children through the setter.
        SetObjectReNameByShopSkinListIndex( _isHaveSkin, _skinIndex );
        Init();
    }
    public void Init()
    {
        Shop_Char_Have_Status = false;
        Shop_Char_Grade = CharacterGrade.NONE;
    }
    public Transform Shop_Skin_Trans
    {
        get
        {
            return transParent;
        }
    }
    public bool Shop_Char_Have_Status
    {
        get
        {
            return isHaveChar;
        }
        set
        {
            isHaveChar = value;
        }
    }
    public string Shop_Char_Name
    {
        get
        {
            return lbShopCharName.text;
        }
        set
        {
            lbShopCharName.text = value;
        }
    }

    public CharacterPurchaseType Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    public CharacterGrade Shop_Char_Grade
    {
        get
        {
            return eShopCharGrade;
        }
        set
        {
            eShopCharGrade = value;
            // Grade children are shown by count. With a grade that casts to 3, children 0, 1 and 2
            // are active and the rest hidden. For TRIAL, every child from index 1 onward is
            // hidden, leaving at most child 0 visible.
            for (byte idx = 0; idx < transShopChar_Grade.transform.childCount; idx++)
            {
                if (Type == CharacterPurchaseType.TRIAL && idx >= 1)
                {
                    transShopChar_Grade.GetChild(idx).gameObject.SetActive(false);
                    continue;
                }
                if (idx < (byte)eShopCharGrade)
                {
                    transShopChar_Grade.GetChild(idx).gameObject.SetActive(true);
                    continue;
                }
                transShopChar_Grade.GetChild(idx).gameObject.SetActive(false);
            }
        }
    }
    public void SetShopCharImg(string _spriteName)
    {
        sprShopCharProfile.spriteName = _spriteName;
    }
    

    private void SetObjectReNameByShopSkinListIndex( bool _isHaveSkin, int _skinIndex )
    {
        if ( _isHaveSkin )
        {
            // The index in this name is what OnClickShopCharForDetailInfo recovers through
            // StringUtil.GetLastIndexString and Convert.ToInt32.
            transParent.name = string.Format( SHOP_CHAR_NAME_HAVE, _skinIndex );
        }
        else
        {
            transParent.name = string.Format( SHOP_CHAR_NAME_HAVE_NONE, _skinIndex );
        }
  
    }
}

/*
 * Fills the character help sub-tab with the selected character's guide data. That covers strength
 * in each game phase, play and counter tips, two recommended item pairs with their combined
 * results, and the map areas and item boxes where they are found. InitConnectObject binds the
 * labels, the 22 map sprites and the 6 item boxes by child path and sets the fixed localized
 * headings; it must run before RefeshTotalUIDataInThisPanel. The refresh runs its steps in a fixed
 * order, because the recommend-text step writes item ids and map codes into fields that the map
 * and item box steps read afterward. All values come from LobbyResult.selectedChar.CharData and
 * GameDB lookups.
 */
using UnityEngine;
using DG.Tweening;

public class Lobby_Tab_Character_Help : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside through the Instance setter.
    /// </summary>
    private static Lobby_Tab_Character_Help instance = null;

    private UILabel lbPanelCharHelpTitle;

    private UILabel lbHelpDifficultyTitle;
    private UILabel lbHelpDifficultyEasyTitle;
    private UILabel lbHelpDifficultyEasy;
    private UILabel lbHelpDifficultyNormalTitle;
    private UILabel lbHelpDifficultyNormal;
    private UILabel lbHelpDifficultyHardTitle;
    private UILabel lbHelpDifficultyHard;

    private UILabel lbHelpPlayTitle;
    private UILabel lbHelpPlayGuide1;
    private UILabel lbHelpPlayGuide2;

    private UILabel lbHelpVersusTitle;
    private UILabel lbHelpVersusGuide1;
    private UILabel lbHelpVersusGuide2;

    private UILabel lbHelpRecommendTitle;
    private UILabel lbHelpRecommendGetCourse;
    private UILabel lbHelpRecommendFusionWay1;
    private UILabel lbHelpRecommendFusionWay2;

    private Transform transRecommendMapParent;
    private UISprite[] arrRecommendMapSrpite;
    /// <summary>
    /// The map list parent must have at least 22 children; the first 22, in hierarchy order, become
    /// the map sprites.
    /// </summary>
    private const byte MAX_COUNT_RECOMMEND_MAP = 22;

    private Transform transRecommendMapItemBoxParent;
    private GameObject[] arrRecommendMapItemBoxObj;
    /// <summary>
    /// Six item boxes, addressed by helpData.help_box1 and help_box2 minus one.
    /// </summary>
    private const byte MAX_COUNT_RECOMMEND_MAP_ITEM_BOX = 6;

    // 추천 조합 아이템
    private int firstMaterialItem1 = 0;
    /// <summary>
    /// The first pair holds helpData.item1 and subItem1, the second pair item2 and subItem2. They
    /// are written by SetSelectedCharRecommendText and read again by the item box step for its
    /// icons.
    /// </summary>
    private int firstMaterialItem2 = 0;

    private int secondMaterialItem1 = 0;
    private int secondMaterialItem2 = 0;

    /// <summary>
    /// Map codes from GameDB.fieldType.GetMapCode. A sprite is highlighted when the last segment of
    /// its GameObject name equals one of these codes.
    /// </summary>
    private string firstMaterialItem1GetMapCode = null;
    private string secondMaterialItem1GetMapCode = null;

    private const char TEXT_DATA_SEPERATER = '_';

    private const byte DIFFICULTY_EASY_TEXT_INDEX = 0;
    private const byte DIFFICULTY_NORMAL_TEXT_INDEX = 1;
    private const byte DIFFICULTY_HARD_TEXT_INDEX = 2;

    public static Lobby_Tab_Character_Help Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    /// <summary>
    /// Init some instance from in game
    /// </summary>
    public void InitConnectObject()
    {
        // Every path is fixed. If a child is renamed or moved, FindChild finds nothing and the
        // GetComponent call on it fails.
        lbHelpDifficultyTitle = this.gameObject.transform.FindChild("UIPart_Character_Help_Difficulty/Label_Character_Help_Difficulty_Title").GetComponent<UILabel>();
        lbHelpDifficultyEasy = this.gameObject.transform.FindChild("UIPart_Character_Help_Difficulty/Label_Character_Help_Difficulty_Easy").GetComponent<UILabel>();
        lbHelpDifficultyNormal = this.gameObject.transform.FindChild("UIPart_Character_Help_Difficulty/Label_Character_Help_Difficulty_Normal").GetComponent<UILabel>();
        lbHelpDifficultyHard = this.gameObject.transform.FindChild("UIPart_Character_Help_Difficulty/Label_Character_Help_Difficulty_Hard").GetComponent<UILabel>();

        lbHelpPlayTitle = this.gameObject.transform.FindChild("UIPart_Character_Help_Play/Label_Character_Help_Play_Title").GetComponent<UILabel>();
        lbHelpPlayGuide1 = this.gameObject.transform.FindChild("UIPart_Character_Help_Play/Label_Character_Help_Play_Guide_1").GetComponent<UILabel>();
        lbHelpPlayGuide2 = this.gameObject.transform.FindChild("UIPart_Character_Help_Play/Label_Character_Help_Play_Guide_2").GetComponent<UILabel>();

        lbHelpVersusTitle = this.gameObject.transform.FindChild("UIPart_Character_Help_Versus/Label_Character_Help_Versus_Title").GetComponent<UILabel>();
        lbHelpVersusGuide1 = this.gameObject.transform.FindChild("UIPart_Character_Help_Versus/Label_Character_Help_Versus_Guide_1").GetComponent<UILabel>();
        lbHelpVersusGuide2 = this.gameObject.transform.FindChild("UIPart_Character_Help_Versus/Label_Character_Help_Versus_Guide_2").GetComponent<UILabel>();

        lbHelpRecommendGetCourse = this.gameObject.transform.FindChild("UIPart_Character_Help_Recommend/Label_Character_Help_Recommend_Course").GetComponent<UILabel>();
        lbHelpRecommendFusionWay1 = this.gameObject.transform.FindChild("UIPart_Character_Help_Recommend/Label_Character_Help_Recommend_Fusion_01").GetComponent<UILabel>();
        lbHelpRecommendFusionWay2 = this.gameObject.transform.FindChild("UIPart_Character_Help_Recommend/Label_Character_Help_Recommend_Fusion_02").GetComponent<UILabel>();

        this.transRecommendMapParent = this.gameObject.transform.FindChild("UIPart_Character_Help_Recommend/Obj_Character_Help_Recommend_Map/Obj_Character_Help_Recommend_Map_List");
        this.arrRecommendMapSrpite = new UISprite[Lobby_Tab_Character_Help.MAX_COUNT_RECOMMEND_MAP];
        // Child order decides which sprite sits at which array index; the matching step uses only
        // sprite names, so the order does not affect which maps are highlighted.
        for (byte count = 0; count < Lobby_Tab_Character_Help.MAX_COUNT_RECOMMEND_MAP; count++)
            this.arrRecommendMapSrpite[count] = this.transRecommendMapParent.GetChild(count).GetComponent<UISprite>();

        this.transRecommendMapItemBoxParent = this.gameObject.transform.FindChild("UIPart_Character_Help_Recommend/Obj_Character_Help_Recommend_Item_List");
        this.arrRecommendMapItemBoxObj = new GameObject[Lobby_Tab_Character_Help.MAX_COUNT_RECOMMEND_MAP_ITEM_BOX];
        for (byte count = 0; count < Lobby_Tab_Character_Help.MAX_COUNT_RECOMMEND_MAP_ITEM_BOX; count++)
            this.arrRecommendMapItemBoxObj[count] = this.transRecommendMapItemBoxParent.GetChild(count).gameObject;

        // For localization
        lbHelpRecommendTitle = this.gameObject.transform.FindChild("UIPart_Character_Help_Recommend/Label_Character_Help_Recommend_Title").GetComponent<UILabel>();
        lbHelpDifficultyEasyTitle = this.gameObject.transform.FindChild("UIPart_Character_Help_Difficulty/Label_Character_Help_Difficulty_Easy_Title").GetComponent<UILabel>();
        lbHelpDifficultyNormalTitle = this.gameObject.transform.FindChild("UIPart_Character_Help_Difficulty/Label_Character_Help_Difficulty_Normal_Title").GetComponent<UILabel>();
        lbHelpDifficultyHardTitle = this.gameObject.transform.FindChild("UIPart_Character_Help_Difficulty/Label_Character_Help_Difficulty_Hard_Title").GetComponent<UILabel>();

        lbHelpRecommendTitle.text = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Recommend");
        lbHelpRecommendTitle.text = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Recommend");
        // These headings are set once at init and do not change when another character is
        // selected.
        lbHelpDifficultyEasyTitle.text = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Dynamics_1");
        lbHelpDifficultyNormalTitle.text = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Dynamics_2");
        lbHelpDifficultyHardTitle.text = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Dynamics_3");
    }

    /// <summary>
    /// Set setted character help strength by time
    /// </summary>
    private void SetPlayDifficulty()
    {
        lbHelpDifficultyTitle.text = string.Format(LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Char_Guide, "Difficulty"));
    }

    /// <summary>
    /// Set setted character help strength by time
    /// </summary>
    private void SetPlayDifficultyStrengthByTime()
    {
        // Each phase value is cast to byte and mapped to a strength word. For example, middlePhase
        // 4 gives the "Dynamics_Strong" text, and 257 would truncate to 1 and give
        // "Dynamics_VeryWeak".
        lbHelpDifficultyEasy.text = GetTextDifficultyStrengthByTime((byte)LobbyResult.selectedChar.CharData.helpData.earlyPhase);
        lbHelpDifficultyNormal.text = GetTextDifficultyStrengthByTime((byte)LobbyResult.selectedChar.CharData.helpData.middlePhase);
        lbHelpDifficultyHard.text = GetTextDifficultyStrengthByTime((byte)LobbyResult.selectedChar.CharData.helpData.latePhase);
    }

    /// <summary>
    /// Get helped Text Difficulty with strengthValue
    /// </summary>
    public string GetTextDifficultyStrengthByTime(byte selectedCharStrengthByTime)
    {
        // Values outside 1 to 5, including 0, fall to the default case and return this empty
        // string, which leaves the label blank.
        string strLocalizationText = string.Empty;

        switch (selectedCharStrengthByTime)
        {
            case 1:
                strLocalizationText = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Dynamics_VeryWeak");
                break;
            case 2:
                strLocalizationText = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Dynamics_Weak");
                break;
            case 3:
                strLocalizationText = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Dynamics_Average");
                break;
            case 4:
                strLocalizationText = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Dynamics_Strong");
                break;
            case 5:
                strLocalizationText = LocalizationDB.Dynamic("Lobby_RUI/Char_Guide/Dynamics_VeryStrong");
                break;
            default:
                break;
        }

        return strLocalizationText;
    }

    /// <summary>
    /// Set setted character play data
    /// </summary>
    private void SetSelectedCharPlay()
    {
        lbHelpPlayTitle.text = Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}의 특성", LobbyResult.selectedChar.CharData.Name));
        // Guide_play must hold at least two entries; indices 0 and 1 fill the two guide labels.
        lbHelpPlayGuide1.text = LobbyResult.selectedChar.CharData.Guide_play[0];
        lbHelpPlayGuide2.text = LobbyResult.selectedChar.CharData.Guide_play[1];
    }

    /// <summary>
    /// Set setted character versus data
    /// </summary>
    private void SetSelectedCharVersus()
    {
        lbHelpVersusTitle.text = Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}(을)를 상대할 때의 전략", LobbyResult.selectedChar.CharData.Name));
        // Guide_against needs at least two entries in the same way.
        lbHelpVersusGuide1.text = LobbyResult.selectedChar.CharData.Guide_against[0];
        lbHelpVersusGuide2.text = LobbyResult.selectedChar.CharData.Guide_against[1];
    }

    /// <summary>
    /// Set setted character recommend data
    /// </summary>
    private void SetSelectedCharRecommendText()
    {
        // These item ids are kept in fields because SetSelctedCharRecommendMapItemBox later reads
        // firstMaterialItem1 and secondMaterialItem1 to pick icons.
        this.firstMaterialItem1 = LobbyResult.selectedChar.CharData.helpData.item1;
        this.firstMaterialItem2 = LobbyResult.selectedChar.CharData.helpData.subItem1;

        this.secondMaterialItem1 = LobbyResult.selectedChar.CharData.helpData.item2;
        this.secondMaterialItem2 = LobbyResult.selectedChar.CharData.helpData.subItem2;

        // field1 and field2 are the field types where the first item of each pair is found. They
        // feed both the course text and the map codes.
        int firstMaterialItem1FieldType = LobbyResult.selectedChar.CharData.helpData.field1;
        int secondMaterialItem1FieldType = LobbyResult.selectedChar.CharData.helpData.field2;

        // The map codes are cached for SetSelectedCharRecommendMap, which runs after this method.
        this.firstMaterialItem1GetMapCode = GameDB.fieldType.GetMapCode(firstMaterialItem1FieldType);
        this.secondMaterialItem1GetMapCode = GameDB.fieldType.GetMapCode(secondMaterialItem1FieldType);

        /// 추천 코스 UI Data
        lbHelpRecommendGetCourse.text = Korean.ReplaceJosa(
            string.Format(LocalizationDB.StringFormat("추천아이템1",
            GameDB.fieldType.GetFieldName(firstMaterialItem1FieldType),
            GameDB.item.GetItemName(this.firstMaterialItem1),
            GameDB.fieldType.GetFieldName(secondMaterialItem1FieldType),
            GameDB.item.GetItemName(this.secondMaterialItem1))));

        /// 추천 아이템1 UI Data
        ItemData firstItemData1 = GameDB.item.Combine(this.firstMaterialItem1, this.firstMaterialItem2);

        // GameDB.item.Combine of the two materials gives the result item. When it returns null,
        // the third format argument is an empty string rather than a name.
        lbHelpRecommendFusionWay1.text = Korean.ReplaceJosa(
            string.Format(LocalizationDB.StringFormat("추천아이템2",
            GameDB.item.GetItemName(this.firstMaterialItem1),
            GameDB.item.GetItemName(this.firstMaterialItem2),
            firstItemData1 == null ? string.Empty : firstItemData1.GetItemName())));

        /// 추천 아이템2 UI Data
        ItemData secondItemData1 = GameDB.item.Combine(this.secondMaterialItem1, this.secondMaterialItem2);

        // Same pattern for the second pair: materials item2 and subItem2, with an empty result
        // name when Combine returns null.
        lbHelpRecommendFusionWay2.text = Korean.ReplaceJosa(
            string.Format(LocalizationDB.StringFormat("추천아이템2",
            GameDB.item.GetItemName(this.secondMaterialItem1),
            GameDB.item.GetItemName(this.secondMaterialItem2),
            secondItemData1 == null ? string.Empty : secondItemData1.GetItemName())));
    }

    /// <summary>
    /// Set setted character recommend map data
    /// </summary>
    private void SetSelectedCharRecommendMap()
    {
        // Every map sprite is checked against both cached codes; matches are shown in colour and
        // shaken, and all others are greyscaled. Any earlier highlight is therefore overwritten on
        // each refresh.
        for (byte count = 0; count < Lobby_Tab_Character_Help.MAX_COUNT_RECOMMEND_MAP; count++)
        {
            if (StringUtil.GetLastIndexString(arrRecommendMapSrpite[count].gameObject.name).Equals(this.firstMaterialItem1GetMapCode) ||
                StringUtil.GetLastIndexString(arrRecommendMapSrpite[count].gameObject.name).Equals(this.secondMaterialItem1GetMapCode))
            {
                arrRecommendMapSrpite[count].GrayScale(false);
                // DOTween shake: 1 second long, strength 10, vibrato 20, randomness 10, snapping
                // to whole values. It starts again on every refresh.
                arrRecommendMapSrpite[count].transform.DOShakePosition(1f, 10f, 20, 10f, true);
            }
            else
            {
                arrRecommendMapSrpite[count].GrayScale(true);
            }
        }
    }

    /// <summary>
    /// Set setted character recommned map item box data
    /// </summary>
    private void SetSelctedCharRecommendMapItemBox()
    {
        // help_box values are 1-based, so they are cast to byte and decremented into array
        // indices. For example, help_box1 = 3 selects box index 2, and the valid range is 1 to 6.
        byte firstMaterialItem1MapCode = (byte)LobbyResult.selectedChar.CharData.helpData.help_box1;
        byte secondMaterialItem1MapCode = (byte)LobbyResult.selectedChar.CharData.helpData.help_box2;

        firstMaterialItem1MapCode--;
        secondMaterialItem1MapCode--;

        // Icons are assigned before visibility is set. If both codes name the same box, the second
        // item's icon replaces the first.
        this.arrRecommendMapItemBoxObj[firstMaterialItem1MapCode].transform.FindChild("Texture_Character_Help_Recommend_Item").GetComponent<UITexture>().mainTexture
            = GameDB.item.GetIconTexture(this.firstMaterialItem1) as Texture;
        this.arrRecommendMapItemBoxObj[secondMaterialItem1MapCode].transform.FindChild("Texture_Character_Help_Recommend_Item").GetComponent<UITexture>().mainTexture
            = GameDB.item.GetIconTexture(this.secondMaterialItem1) as Texture;

        // Only the one or two chosen boxes stay active; the other boxes are hidden.
        for (byte count = 0; count < Lobby_Tab_Character_Help.MAX_COUNT_RECOMMEND_MAP_ITEM_BOX; count++)
        {
            if (count == firstMaterialItem1MapCode || count == secondMaterialItem1MapCode)
                this.arrRecommendMapItemBoxObj[count].SetActive(true);
            else
                this.arrRecommendMapItemBoxObj[count].SetActive(false);
        }
    }

    /// <summary>
    /// Refresh this class UI Datas
    /// </summary>
    public void RefeshTotalUIDataInThisPanel()
    {
        // Order matters: SetSelectedCharRecommendText must run before the map and item box steps,
        // because they read the fields it writes.
        SetPlayDifficulty();
        SetPlayDifficultyStrengthByTime();
        SetSelectedCharPlay();
        SetSelectedCharVersus();
        SetSelectedCharRecommendText();
        SetSelectedCharRecommendMap();
        SetSelctedCharRecommendMapItemBox();
    }

    /// <summary>
    /// 캐릭터 도움말에서 버튼 누르기
    /// </summary>
    public void OnClickCharacterHelp(GameObject _gameObj)
    {
        // Only the "Close" name segment is handled; any other button here just plays the sound.
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

        string _strLastIndex = StringUtil.GetLastIndexString(_gameObj.name);

        if (_strLastIndex != null)
        {
            switch (_strLastIndex)
            {
                // close
                case "Close":
                    LayerControl.Instance.CloseLastPanel();
                    break;
            }
        }
    }
}

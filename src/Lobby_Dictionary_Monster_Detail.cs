/*
 * Fills the monster detail panel of the dictionary: picture, name, description, appearance places,
 * attack, defence and health, plus a field map. InitConnectObject must run first; it caches the
 * labels and one sprite per field type (1 to 22). SelectDetailMonster loads the monster type's
 * entries and class data, plays its meet voice and fills the texts. It then gathers every field
 * type the monster appears in and grays out the map sprites not in that set. The left and right
 * buttons step through types 1 to 7 with wraparound and reload the panel, and the click handler
 * closes the panel on "Close".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BlackSurvival;
using BlackSurvival.Model;

public class Lobby_Dictionary_Monster_Detail : Lobby_Panel_Parent {

    /// <summary>
    /// Read and written only through the Instance property; nothing in this class assigns it.
    /// </summary>
    private static Lobby_Dictionary_Monster_Detail instance;
    public static Lobby_Dictionary_Monster_Detail Instance { get { return instance; } set { instance = value; } }

    // 몬스터구도 사진
    GameObject picFrame;
    // 몬스터 설명
    UILabel monsterDesc;
    // 출몰지
    UILabel monsterPlace;
    // 몬스터 이름
    UILabel monsterName;

    UILabel labelAttack;
    UILabel labelDefence;
    UILabel labelMaxHP;

    UITexture monsterImg;
    MonsterClassData mobData;
    // 몬스터 출몰지 맵
    GameObject map;
    /// <summary>
    /// Indexed by field type minus one, so field type 1 is at index 0.
    /// </summary>
    UISprite[] mapSprite;
    int SelectedMonster;



    public void InitConnectObject() {

        // transform.transform is the same Transform as transform.
        map = transform.transform.FindChild("Obj_Map_List").gameObject;
        map.transform.FindChild("Bg_Map").GetComponent<UITexture>().mainTexture = ModelEncoder.GetMapBackGround();

        labelAttack = transform.transform.FindChild("IconStatAtk/label").GetComponent<UILabel>();
        labelDefence = transform.transform.FindChild("IconStatDef/label").GetComponent<UILabel>();
        labelMaxHP = transform.transform.FindChild("IconStatHP/label").GetComponent<UILabel>();
        monsterPlace = transform.transform.FindChild("Label_DropPlace_Detail").GetComponent<UILabel>();
        monsterDesc = transform.transform.FindChild("Label_Desc_Detail").GetComponent<UILabel>();

        picFrame = transform.transform.FindChild("UIPart_PicFrame").gameObject;

        monsterName = picFrame.transform.FindChild("Label_PicFrame_Profile").GetComponent<UILabel>();
        monsterImg = picFrame.transform.FindChild("Texture_PicFrame_Mob_Img").GetComponent<UITexture>();

        // The loop fills all 22 slots. Field type i is looked up, its MapCode gives the sprite
        // name Spr_Map_{MapCode}, and the sprite goes into slot i-1.
        mapSprite = new UISprite[22];

        // 맵 구하기 
        for (int i = 1; i < 23; i++) {
            FieldTypeData field = GameDB.fieldType.Find(i);
             mapSprite[i - 1] = map.transform.FindChild(string.Format("Spr_Map_{0}",(field.MapCode))).GetComponent<UISprite>();
        }
    }

    // 자세한 사항 보여줌 _Type => 몬스터 구분 값
    public void SelectDetailMonster(int _Type) {
        SelectedMonster = _Type;
        // data holds the per-place entries for this type and supplies the place descriptions and
        // field lists. mobData holds the class-level name, texture and stats.
        List<MonsterData> data = GameDB.monster.Find(_Type);        
        mobData = GameDB.monster.FindClass(_Type);
        // 몬스터 목격 사운드 출력 
        SoundManager.Instance.PlaySoundVoice_Monster(SelectedMonster, SoundTotalSituation.MEET);

        #region 이미지 텍스트 설정
        monsterImg.mainTexture = mobData.GetFullTexture();
        monsterName.text = mobData.GetName();
        monsterDesc.text = mobData.GetDesc();
        // 몬스터 출몰지
        string placeString = string.Empty;
        // Joins the descriptions with ", " and adds no separator after the last one. Places "A"
        // and "B" give "A, B".
        for (int k = 0; k < data.Count; k++) {
            placeString += data[k].monsterPlaceDesc;
            if (k < data.Count - 1) {
                placeString += ", ";
            }
        }

        #region 현지화 - 육성 공장 출몰 분기
        // 출몰지가 육성 공장일때 출몰을 적지 않음.
        if (_Type != 6) {
            // The joined places are inserted into the localized format string, and the result
            // replaces placeString.
            placeString = string.Format(LocalizationDB.Dynamic("에 출현"), placeString);
        }
        #endregion
        monsterPlace.text = placeString;

        labelAttack.text = mobData.attack.ToString();
        labelDefence.text = mobData.defence.ToString();
        labelMaxHP.text = mobData.health.ToString();

        #endregion
        // 맵 색칠
        List<BlackSurvival.Model.FieldType> _PlaceList = new List<FieldType>();
        // Flattens every entry's appearFieldTypes into one list. Duplicates can occur, which
        // Contains in SetupMapColor tolerates.
        for (int i = 0; i < data.Count; i++) {
            for (int j = 0; j < data[i].appearFieldTypes.Count; j++) {
                _PlaceList.Add(data[i].appearFieldTypes[j]);
            }
        }
        SetupMapColor(_PlaceList);
    }

    // 몬스터 내리기
    public void OnClickRightMonster() {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        // Wraps past the last type: 7 + 1 becomes 1.
        int tryMonster = SelectedMonster + 1;
        if (tryMonster > 7) {
            tryMonster = 1;
        }
        SelectedMonster = tryMonster;
        SelectDetailMonster(SelectedMonster);
    }

    // 몬스터 올리기
    public void OnClickLeftMonster() {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        // Wraps below the first type: 1 - 1 becomes 7.
        int tryMonster = SelectedMonster - 1;
        if (tryMonster < 1) {
            tryMonster = 7;
        }
        SelectedMonster = tryMonster;
        SelectDetailMonster(SelectedMonster);
    }

    void SetupMapColor(List<FieldType> _PlaceList) {
        // Checks field types 1 to 22 against the list. Listed types are shown in color and all
        // others in grayscale. This relies on mapSprite being filled by InitConnectObject.
        for (int i = 1; i < 23; ++i) {
            if (_PlaceList.Contains((FieldType)i)) {
                mapSprite[i-1].GrayScale(false);
            } else {
                mapSprite[i - 1].GrayScale(true);
            }                        
        }
    }

    // 도감 몬스터 디테일 출력
    public void OnClickDictionaryMonsterDetail(GameObject _gameObj) {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
        // Takes the string StringUtil.GetLastIndexString derives from the clicked object's name.
        // An empty result ends the handler after the click sound.
        string hitName = StringUtil.GetLastIndexString(_gameObj.name);
        if (string.IsNullOrEmpty(hitName))
            return;
        // "Close" is the only key, mapped to case 0, which closes the last panel through
        // LayerControl. Any other name does nothing.
        Dictionary<string, int> methodName = new Dictionary<string, int>(1) { { "Close", 0 } };
        int caseNum;
        if (methodName.TryGetValue(hitName, out caseNum)) {
            switch (caseNum) {
                case 0:
                    MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                    break;
            }
        }
    }
}

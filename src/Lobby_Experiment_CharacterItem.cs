/*
 * One entry in the character record list. Init reads the character's progress percent and read
 * flag from LobbyResult.charDiaryList at characterNum - 1, names the GameObject by that number and
 * fills the sprite and labels. SetStatusIcon first restores the widgets, then picks one state: not
 * owned (TRIAL or NONE) shows a no-data icon with the portrait grayed and the percent hidden.
 * Otherwise unread shows a new icon, read at 100 shows a complete icon, and any other read state
 * hides the icon. A click on an unowned character opens a purchase prompt. Otherwise the record is
 * requested, then opened and marked read.
 */
using UnityEngine;
using BlackSurvival.Model;

public class Lobby_Experiment_CharacterItem : MonoBehaviour {

    public UISprite charImg;
    public UISprite status;
    public UILabel labelName;
    public UILabel percent;

    Character character;

    float percentCount;

    public void Init(Character character) {
        this.character = character;
        // Character number 1 reads entry 0, so the list needs an entry for every number shown.
        percentCount = LobbyResult.charDiaryList[character.CharData.characterNum - 1].GetPercent();
        
        // The GameObject is named by the character number, for example "3".
        name = string.Format("{0}", character.CharData.characterNum);
        charImg.spriteName = character.CharData.ProfileSprite;
        SetStatusIcon(LobbyResult.charDiaryList[character.CharData.characterNum - 1].readCheck);
        labelName.text = character.CharData.Name;
        percent.text = string.Format("{0}%", percentCount);
    }

    /// <summary>
    /// Marks the record read in LobbyResult, then redraws the status as read, replacing the new
    /// icon.
    /// </summary>
    public void Read() {
        LobbyResult.SetCharacterRecordRead((int)character.characterNum);
        SetStatusIcon(true);
    }

    /// <summary>
    /// True hides the entry and false shows it.
    /// </summary>
    public void IsEmptyItem(bool enabled) {
        gameObject.SetActive(!enabled);
    }

    private void SetStatusIcon(bool isRead) {
        // Restores the status icon, the color portrait and the percent label first, because the
        // branches below only turn them off. Without this, a hidden or gray state from an earlier
        // call would carry over.
        if (!status.gameObject.activeSelf) {
            status.gameObject.SetActive(true);
        }

        if (charImg.IsGrayScale()) {
            charImg.GrayScale(false);
        }

        if (!percent.gameObject.activeSelf) {
            percent.gameObject.SetActive(true);
        }
        
        // 해당 캐릭터 보유 유무.
        if (character.characterPurchaseType == CharacterPurchaseType.TRIAL || character.characterPurchaseType == CharacterPurchaseType.NONE) {    
            charImg.GrayScale(true);
            status.spriteName = "Common_Icon_Nodata";
            // Each status icon has its own local offset. MakePixelPerfect resizes the sprite to
            // the new image.
            status.transform.localPosition = new Vector3(-30f, 85f, 0f);
            status.MakePixelPerfect();
            percent.gameObject.SetActive(false);
        }
        else {
            // 대전체와 유료 캐릭터 여부
            if (!isRead) {
                status.spriteName = "Common_Icon_New";
                status.transform.localPosition = new Vector3(-55f, 90f, 0f);
                status.MakePixelPerfect();
            }
            else {
                // 유료 캐릭터 소위 발꺠수에 따른 체크
                if (percentCount == 100) {
                    status.spriteName = "Common_Icon_Complete"; // 완료
                    status.transform.localPosition = new Vector3(-60f, 85f, 0f);
                    status.MakePixelPerfect();
                }
                else {
                    status.gameObject.SetActive(false);
                }
            }
        }
    }
    #region 이벤트
    /// <summary>
    /// 클릭한 캐릭터 정보얻기
    /// </summary>
    public void OnClickItem() {
        // 체험판이거나 정식구매가 아닌 캐릭터일 때 구매창으로 이동
        if( character.characterPurchaseType == CharacterPurchaseType.TRIAL || character.characterPurchaseType == CharacterPurchaseType.NONE ) {
            // Stores the selected character class and clears the call method while the popup is
            // open. "Yes" calls ReturnStatusTabFromRecord, and "No" runs PopupCancel, which sets
            // the call method to OnClickBack.
            LobbyResult.SetSelctedCharByCharClass(character.characterClass);
            LayerControl.Instance.ChangeCallMethod(string.Empty);
            PopUpControl.inst.CustomSimplePopup(ButtonCountType.TWO, LocalizationDB.Dynamic("알림"), LocalizationDB.Dynamic("보유하지 않은 캐릭터입니다. 구매하러 갈까요?"), "예", "아니오",
                new EventDelegate.Callback(Lobby_Tab_Character.Instance.ReturnStatusTabFromRecord), new EventDelegate.Callback(PopupCancel));
        } else {
            // Runs after the record request returns. It opens the scenario view with the cached
            // percent, then marks the entry read.
            Lobby_Request_Manager.Instance.GetSelectCharacterRecord(character.CharData.characterNum, (CharacterClassData resultData) => {
                Lobby_Experiment_Scenario.Instance.OnCharacterClick(resultData, percentCount);
                Read();
            });
        }
    }

    private void PopupCancel() {
        LayerControl.Instance.ChangeCallMethod("OnClickBack");
    }
    #endregion
}

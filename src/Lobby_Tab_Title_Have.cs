/*
 * Builds a scrolling grid of achievement titles from Lobby_Tab_Title's info list, one copy of a
 * hidden template row per title whose IsHave matches IsHaveList. InitConnectObject must run first,
 * since it finds the grid and template and creates the lists that the refresh and tap handlers
 * use. A tap maps the row back to its info through its position and hands that info to the detail
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;

/*==============================================
 * Name       : Lobby_Tab_Title_Have
 * Summary    : The title tab's list of the achievement titles the player holds; a tap on one
 *              opens its detail popup. Lobby_Tab_Title_Have_None lists the others the same way.
==============================================*/
public class Lobby_Tab_Title_Have : MonoBehaviour
{
    #region Variables

    static Lobby_Tab_Title_Have instance;

    UIGrid gridTitle;
    GameObject objTitleForm;

    //Shown titles and their infos, in the same order
    List<AchievementTitle> titleList;
    List<AchievementTitleInfo> titleInfoList;

    #endregion

    #region Getter & Setter

    public static Lobby_Tab_Title_Have Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    //Which titles this list shows
    protected virtual bool IsHaveList
    {
        get { return true; }
    }

    #endregion

    #region Methods

    public void InitConnectObject()
    {
        gridTitle = transform.FindChild("Scroll_Title/Grid_Title").GetComponent<UIGrid>();
        objTitleForm = transform.FindChild("Scroll_Title/Obj_Title_Form").gameObject;
        // The template row stays hidden; only its active copies show in the grid.
        objTitleForm.SetActive(false);

        titleList = new List<AchievementTitle>();
        titleInfoList = new List<AchievementTitleInfo>();
    }

    public void RefeshTotalUIDataInThisPanel()
    {
        // Rows from the last refresh are destroyed first, so refreshing again does not duplicate
        // them.
        for (int i = 0; i < titleList.Count; i++)
        {
            Destroy(titleList[i].Title_Trans.gameObject);
        }
        titleList.Clear();

        // A subclass that overrides IsHaveList to false gets the titles not held.
        titleInfoList = Lobby_Tab_Title.Instance.achivementTitleInfoList.FindAll(x => x.IsHave == IsHaveList);
        for (int i = 0; i < titleInfoList.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(gridTitle.gameObject, objTitleForm);
            obj.SetActive(true);
            UIEventListener.Get(obj).onClick = OnClickTitle;

            AchievementTitle title = new AchievementTitle(obj.transform, titleInfoList[i].tIdentifier);
            title.DataSetup(titleInfoList[i]);
            titleList.Add(title);
        }
        gridTitle.Reposition();
    }

    void OnClickTitle(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

        // The row's place in titleList is also its info's place in titleInfoList, since one loop
        // filled both.
        int index = titleList.FindIndex(x => x.Title_Trans == _gameObj.transform);
        Lobby_PopUp_Title_Detail.Instance.selectedTitleInfo = titleInfoList[index];
        Lobby_PopUp_Title_Detail.Instance.IsHaveTitle = IsHaveList;
        Lobby_PopUp_Title_Detail.Instance.gameObject.SetActive(true);
    }

    #endregion
}

/*
 * Fills a lobby pop-up describing one achievement title: its name, description, icon, frame and
 * name background. It also shows the goal counts for the title's bronze, silver and gold levels,
 * with marks on the levels reached. OnEnable refreshes everything from selectedTitleInfo and
 * IsHaveTitle, so both have to be set, and InitConnectObject must have cached the widgets, before
 * the panel is enabled. Goal counts come from Lobby_Tab_Title.Instance's title list, narrowed to
 * titles of the selected one's type. A Close button fades the panel out.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System;

public class Lobby_PopUp_Title_Detail : Lobby_Panel_Parent {

    /// <summary>
    /// The instance.
    /// </summary>
    private static Lobby_PopUp_Title_Detail instance;

    // Title Detail
    private UILabel lbTitleDetail_Desc_Name;
    /// <summary>
    /// Description text and the three per-level goal labels.
    /// </summary>
    private UILabel lbTitleDetail_Desc;
    private UILabel lbTitleDetail_Goal_Count_Bronze;
    private UILabel lbTitleDetail_Goal_Count_Silver;
    private UILabel lbTitleDetail_Goal_Count_Gold;

    // TItle Icon
    private UILabel lbTitleDetail_Name;
    /// <summary>
    /// Frame, icon and name background of the title badge, chosen by grade, type and level.
    /// </summary>
    private UISprite sprTitleDetail_Frame;
    private UISprite sprTitleDetail_Icon;
    private UISprite sprTitleDetail_Name_Bg;

    /// <summary>
    /// Completion marks per level, shown cumulatively by SetLevelComplateGage.
    /// </summary>
    private GameObject obj_YN_Complate_GoalCount_Bronze;
    private GameObject obj_YN_Complate_GoalCount_Silver;
    private GameObject obj_YN_Complate_GoalCount_Gold;

    /// <summary>
    /// Titles sharing the selected title's type. Each refresh rebuilds it, replacing the empty list
    /// made in InitConnectObject.
    /// </summary>
    private List<AchievementTitleInfo> titleInfoSameTypeListOfSelectedTitle;

    /// <summary>
    /// Title being shown. Every refresh step reads it.
    /// </summary>
    public AchievementTitleInfo selectedTitleInfo;

    /// <summary>
    /// Goal counts kept as strings so they can be checked and formatted directly.
    /// </summary>
    private string goalCount_Bronze;
    private string goalCount_Silver;
    private string goalCount_Gold;

    /// <summary>
    /// When false, all level marks are hidden whatever level selectedTitleInfo has.
    /// </summary>
    private bool isHaveTitle;

    /// <summary>
    /// Gets or sets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static Lobby_PopUp_Title_Detail Instance {
        get { return Lobby_PopUp_Title_Detail.instance; }
        set { Lobby_PopUp_Title_Detail.instance = value; }
    }

    /// <summary>
    /// Inits the connect object.
    /// </summary>
    public void InitConnectObject ()
    {
        // Paths are relative to this panel's transform, with nested parts separated by '/'.
        lbTitleDetail_Name = transform.FindChild("UIPart_PopUp_Title_Detail_Icon/Label_PopUp_Title_Detail_Icon_Name").GetComponent<UILabel>();

        lbTitleDetail_Desc_Name = transform.FindChild("Label_PopUp_Title_Detail_Name").GetComponent<UILabel>();
        lbTitleDetail_Desc = transform.FindChild("Label_PopUp_Title_Detail_Dec").GetComponent<UILabel>();
        lbTitleDetail_Goal_Count_Bronze = transform.FindChild("UIPart_PopUp_Title_Detail_Level/Obj_PopUp_Title_Detail_Level_Bronze/Label_PopUp_Title_Detail_Grade_Bronze_Goal_Count").GetComponent<UILabel>();
        lbTitleDetail_Goal_Count_Silver = transform.FindChild("UIPart_PopUp_Title_Detail_Level/Obj_PopUp_Title_Detail_Level_Silver/Label_PopUp_Title_Detail_Grade_Silver_Goal_Count").GetComponent<UILabel>();
        lbTitleDetail_Goal_Count_Gold = transform.FindChild("UIPart_PopUp_Title_Detail_Level/Obj_PopUp_Title_Detail_Level_Gold/Label_PopUp_Title_Detail_Grade_Gold_Goal_Count").GetComponent<UILabel>();

        sprTitleDetail_Frame = transform.FindChild("UIPart_PopUp_Title_Detail_Icon/Spr_PopUp_Title_Detail_Icon_Frame").GetComponent<UISprite>();
        sprTitleDetail_Icon = transform.FindChild("UIPart_PopUp_Title_Detail_Icon/Icon_PopUp_Title_Detail").GetComponent<UISprite>();
        sprTitleDetail_Name_Bg = transform.FindChild("UIPart_PopUp_Title_Detail_Icon/Bg_PopUp_Title_Detail_Icon_Name").GetComponent<UISprite>();

        obj_YN_Complate_GoalCount_Bronze = transform.FindChild("UIPart_PopUp_Title_Detail_Level/Obj_PopUp_Title_Detail_Level_Bronze/Spr_YN_PopUp_Title_Detail_Grade_Bronze_Complate").gameObject;
        obj_YN_Complate_GoalCount_Silver = transform.FindChild("UIPart_PopUp_Title_Detail_Level/Obj_PopUp_Title_Detail_Level_Silver/Spr_YN_PopUp_Title_Detail_Grade_Silver_Complate").gameObject;
        obj_YN_Complate_GoalCount_Gold = transform.FindChild("UIPart_PopUp_Title_Detail_Level/Obj_PopUp_Title_Detail_Level_Gold/Spr_YN_PopUp_Title_Detail_Grade_Gold_Complate").gameObject;

        // Starts empty; SetGoalCountByLevel replaces it.
        titleInfoSameTypeListOfSelectedTitle = new List<AchievementTitleInfo>();
    }

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable ()
    {
        RefeshTotalUIDataInThisPanel();
    }

    public bool IsHaveTitle {
        get { return isHaveTitle; }
        set { isHaveTitle = value; }
    }

    /// <summary>
    /// Refeshs the total user interface data in this panel.
    /// </summary>
    public void RefeshTotalUIDataInThisPanel ()
    {
        // Goal counts come first. The marks then depend on ownership: the owned level if held,
        // otherwise none.
        SetGoalCountByLevel();
        if (IsHaveTitle) {
            SetLevelComplateGage(selectedTitleInfo.tLevel);
        } else {
            // 보유 하고 있지 않으면 모든 단계 비 활성
            SetLevelComplateGage(TitleLevel.NONE);
        }
        // Both name labels show the same tName.
        lbTitleDetail_Desc_Name.text = selectedTitleInfo.tName;

        lbTitleDetail_Name.text = selectedTitleInfo.tName;

        lbTitleDetail_Desc.text = selectedTitleInfo.tDesc;
        // Sprite names come from extension methods on the title's type, level and grade.
        sprTitleDetail_Icon.spriteName = selectedTitleInfo.tType.GetTitleSpriteName();
        sprTitleDetail_Name_Bg.spriteName = selectedTitleInfo.tLevel.GetTitleNameBgSpriteName();
        sprTitleDetail_Frame.spriteName = selectedTitleInfo.tGrade.GetTitleGradeBgSpriteName();
    }

    /// <summary>
    /// Sets the goal count by level.
    /// </summary>
    private void SetGoalCountByLevel()
    {
        // Each Find below reads tTotalStep from this type's entry for that level, so the list has
        // to hold a bronze, a silver and a gold entry for the type.
        titleInfoSameTypeListOfSelectedTitle = Lobby_Tab_Title.Instance.achivementTitleInfoList.FindAll(list => list.tType == selectedTitleInfo.tType);
        goalCount_Bronze = titleInfoSameTypeListOfSelectedTitle.Find(list => list.tLevel == TitleLevel.BRONZE).tTotalStep.ToString();
        goalCount_Silver = titleInfoSameTypeListOfSelectedTitle.Find(list => list.tLevel == TitleLevel.SILVER).tTotalStep.ToString();
        goalCount_Gold = titleInfoSameTypeListOfSelectedTitle.Find(list => list.tLevel == TitleLevel.GOLD).tTotalStep.ToString();

        // A bronze goal of 0 is shown as 1. Silver and gold are shown as stored.
        if (goalCount_Bronze.Equals("0")) { goalCount_Bronze = "1"; }

        // Each goal count is inserted into the same localized format.
        lbTitleDetail_Goal_Count_Bronze.text = LocalizationDB.StringFormat("{0}회 달성", goalCount_Bronze);
        lbTitleDetail_Goal_Count_Silver.text = LocalizationDB.StringFormat("{0}회 달성", goalCount_Silver);
        lbTitleDetail_Goal_Count_Gold.text = LocalizationDB.StringFormat("{0}회 달성", goalCount_Gold);
    }

    /// <summary>
    /// Sets the level complate gage.
    /// </summary>
    /// <param name="_titleLevel">Title level.</param>
    private void SetLevelComplateGage(TitleLevel _titleLevel)
    {

        // Marks build up by level: SILVER shows bronze and silver and hides gold. A level outside
        // these four leaves the marks unchanged.
        switch (_titleLevel) {
            case TitleLevel.NONE:
                obj_YN_Complate_GoalCount_Bronze.SetActive(false);
                obj_YN_Complate_GoalCount_Silver.SetActive(false);
                obj_YN_Complate_GoalCount_Gold.SetActive(false);
                break;
            case TitleLevel.BRONZE:
                obj_YN_Complate_GoalCount_Bronze.SetActive(true);
                obj_YN_Complate_GoalCount_Silver.SetActive(false);
                obj_YN_Complate_GoalCount_Gold.SetActive(false);
                break;
            case TitleLevel.SILVER:
                obj_YN_Complate_GoalCount_Bronze.SetActive(true);
                obj_YN_Complate_GoalCount_Silver.SetActive(true);
                obj_YN_Complate_GoalCount_Gold.SetActive(false);
                break;
            case TitleLevel.GOLD:
                obj_YN_Complate_GoalCount_Bronze.SetActive(true);
                obj_YN_Complate_GoalCount_Silver.SetActive(true);
                obj_YN_Complate_GoalCount_Gold.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// OnCilck the close title detail pop up.
    /// </summary>
    public void OnCilckCloseTitleDetailPopUp()
    {
        // Fades only while active, using the FadeControl already on the panel.
        if (gameObject.activeSelf) {
            gameObject.GetComponent<FadeControl>().FadeOut();
        }
    }

    /// <summary>
    /// Raises the click title detail pop up event.
    /// </summary>
    /// <param name="_gameObj">Game object.</param>
    private void OnClickTitleDetailPopUp(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

        // The action is picked from the segment GetLastIndexString returns for the button name. A
        // null result ignores the click.
        string name = _gameObj.name.GetLastIndexString();
        if (name == null) {
            return;
        }

        // Only Close is mapped; any other button name is ignored.
        Dictionary<string, int> dict = new Dictionary<string, int>(1) {
            {"Close", 0},
        };

        int key;
        if (dict.TryGetValue(name, out key)) {
            switch (key) {
                case 0 :
                    OnCilckCloseTitleDetailPopUp();
                    break;
            }
        }
    }
}

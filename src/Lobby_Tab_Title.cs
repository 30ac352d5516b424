/*
 * Drives the lobby's title tab: it gathers AchievementTitleInfo entries into a public list,
 * switches between the owned and not-owned sub-panels, and handles the tab's button clicks.
 * InitConnectObject must run before the list is read; it replaces the list and then fills it. On
 * handheld devices it fills it through Play Games' LoadAchievements callback, which can finish
 * later. Elsewhere it fills it at once with test entries. Setting Tab_Title_Type toggles the two
 * sub-panel singletons, selects the matching tab in Lobby_Tab_Control and asks
 * Lobby_UIData_Refresher to redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/*==============================================
 * Name       : Lobby_Tab_Title
 * Summary    : Handling process of Title Tab
==============================================*/
public class Lobby_Tab_Title : MonoBehaviour
{
    //Title Tab Type
    public enum PanelTitleTabType
    {
        /// <summary>
        /// NONE is the field's default value; the Tab_Title_Type setter only stores it and toggles
        /// no panel. The names HAVE and NONEHAVE are also passed as strings to SelectTab and
        /// compared with clicked object names, so renaming them changes behaviour.
        /// </summary>
        NONE = 0,
        HAVE,
        NONEHAVE,
    }

    #region Variables

    //Title instance
    static Lobby_Tab_Title instance;
    //Title Tab type
    Lobby_Tab_Title.PanelTitleTabType eTabTitleType;

    //Title data information
    public List<AchievementTitleInfo> achivementTitleInfoList;

    //GooglePlay Achievement
    GooglePlayGames.PlayGamesPlatform Achievement;

    /// <summary>
    /// Number of entries each test loop below adds. It is a byte to match the byte loop counters.
    /// With 21 per loop and four loops plus three single entries, the test list holds 3 + 4×21 = 87
    /// titles.
    /// </summary>
    byte TestTitleCntPerGrade = 21;
    #endregion

    #region Getter & Setter

    //Get/Set of Instance
    public static Lobby_Tab_Title Instance
    {
        // Returns whatever was last stored through the setter; it is null until something assigns
        // it.
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Title Tab Init
    /// </summary>
    public void InitConnectObject()
    {
        //Create Title List
        achivementTitleInfoList = new List<AchievementTitleInfo>();
        //Set Achievement
        if (Achievement == null)
            Achievement = GooglePlayGames.PlayGamesPlatform.Instance;

        //Exception Check : Android
        if ( SystemInfo.deviceType == DeviceType.Handheld )
        {
            #region AndroidOnly

            //Inform GooglePlay Service
            if ( Achievement != null )
            {
                // When the player is not signed in, nothing is requested and the list stays empty.
                // Nothing here retries, so the list is only filled if InitConnectObject is called
                // again after authentication.
                if( Achievement.IsAuthenticated() )
                {
                    //Load Milestone Achievements
                    Achievement.LoadAchievements(this.GetAchievement);   
                }
            }
            #endregion
        }
        else
        {
            #region NotAndroid

            // Test data for non-handheld devices. Every entry is built from a fresh default
            // struct, so any field not set here keeps its default (false, 0 or null).
            AchievementTitleInfo tTitleInfo;
            //Test Data
            tTitleInfo = new AchievementTitleInfo();

            #region NewTest

            // Three single entries in grade TWO with levels BRONZE, SILVER and GOLD, step targets
            // 5, 10 and 15, and identifiers "haveFIVE100" to "haveFIVE102".
            tTitleInfo.IsHave = false;
            tTitleInfo.tGrade = TitleGrade.TWO;
            tTitleInfo.tIdentifier = "haveFIVE" + 100.ToString();
            tTitleInfo.tLevel = TitleLevel.BRONZE;
            tTitleInfo.tTotalStep = 5;
            tTitleInfo.tType = TitleType.BOW_OF_RAMA;
            tTitleInfo.tName = LocalizationDB.Dynamic("이름_level1");
            tTitleInfo.tDesc = LocalizationDB.Dynamic("설명");

            achivementTitleInfoList.Add(tTitleInfo);

            tTitleInfo = new AchievementTitleInfo();

            tTitleInfo.IsHave = false;
            tTitleInfo.tGrade = TitleGrade.TWO;     //2단계
            tTitleInfo.tIdentifier = "haveFIVE" + 101.ToString();   //동일한 식별자 못씀
            tTitleInfo.tLevel = TitleLevel.SILVER;  //실버등급
            tTitleInfo.tTotalStep = 10;             //10세팅
            tTitleInfo.tType = TitleType.BOWMAN;    //보우 데이터
            tTitleInfo.tName = LocalizationDB.Dynamic("이름_level2");
            tTitleInfo.tDesc = LocalizationDB.Dynamic("설명");

            achivementTitleInfoList.Add(tTitleInfo);

            tTitleInfo = new AchievementTitleInfo();

            tTitleInfo.IsHave = false;
            tTitleInfo.tGrade = TitleGrade.TWO;     //2단계
            tTitleInfo.tIdentifier = "haveFIVE" + 102.ToString();   //동일한 식별자 못씀
            tTitleInfo.tLevel = TitleLevel.GOLD;    //골드등급
            tTitleInfo.tTotalStep = 15;             //15세팅
            tTitleInfo.tType = TitleType.VETERAN;   //베테랑 데이터
            tTitleInfo.tName = LocalizationDB.Dynamic("이름_level3");
            tTitleInfo.tDesc = LocalizationDB.Dynamic("설명");

            achivementTitleInfoList.Add(tTitleInfo);

            //bronze
            for (byte i = 0; i < TestTitleCntPerGrade; i++)
            {
                // The loop runs i = 0..20, giving identifiers "noHaveONE_1_0" to "noHaveONE_1_20",
                // all BRONZE HACKING_MASTER entries in grade TWO with a target of 5.
                tTitleInfo = new AchievementTitleInfo();
                tTitleInfo.IsHave = false;
                tTitleInfo.tGrade = TitleGrade.TWO;     //2단계
                tTitleInfo.tIdentifier = "noHaveONE_1_" + i.ToString();   //동일한 식별자 못씀
                tTitleInfo.tLevel = TitleLevel.BRONZE;  //브론즈등급
                tTitleInfo.tTotalStep = 5;              //5세팅
                tTitleInfo.tType = TitleType.HACKING_MASTER;            //해킹 마스터 데이터
                tTitleInfo.tName = LocalizationDB.Dynamic("이름");
                tTitleInfo.tDesc = LocalizationDB.Dynamic("설명");
                achivementTitleInfoList.Add(tTitleInfo);
            }

            
            //silver
            for (byte i = 0; i < TestTitleCntPerGrade; i++)
            {
                // Same pattern with the prefix "noHaveONE_2_": 21 SILVER SWORD_MASTER entries in
                // grade TWO with a target of 10.
                tTitleInfo = new AchievementTitleInfo();
                tTitleInfo.IsHave = false;
                tTitleInfo.tGrade = TitleGrade.TWO;     //2단계
                tTitleInfo.tIdentifier = "noHaveONE_2_" + i.ToString();   //동일한 식별자 못씀
                tTitleInfo.tLevel = TitleLevel.SILVER;  //실버등급
                tTitleInfo.tTotalStep = 10;             //10세팅
                tTitleInfo.tType = TitleType.SWORD_MASTER;
                tTitleInfo.tName = LocalizationDB.Dynamic("이름");
                tTitleInfo.tDesc = LocalizationDB.Dynamic("설명");
                achivementTitleInfoList.Add(tTitleInfo);
            }
   
            #endregion NewTest

            
            // 21 GOLD entries in grade FOUR, identifiers "noHaveFOUR0" to "noHaveFOUR20", target
            // 15.
            for (byte i = 0; i < TestTitleCntPerGrade; i++)
            {
                tTitleInfo = new AchievementTitleInfo();
                tTitleInfo.IsHave = false;
                tTitleInfo.tGrade = TitleGrade.FOUR;     //4단계
                tTitleInfo.tIdentifier = "noHaveFOUR" + i.ToString();   //동일한 식별자 못씀
                tTitleInfo.tLevel = TitleLevel.GOLD;    //골드등급
                tTitleInfo.tTotalStep = 15;             //15세팅
                tTitleInfo.tType = TitleType.FREE_BULLET_OF_FOREST_KEEPER;
                tTitleInfo.tName = LocalizationDB.Dynamic("이름");
                tTitleInfo.tDesc = LocalizationDB.Dynamic("설명");
                achivementTitleInfoList.Add(tTitleInfo);
            }

            // 21 SILVER WINNER entries in grade FIVE, identifiers "noHaveFIVE0" to "noHaveFIVE20",
            // target 10.
            for (byte i = 0; i < TestTitleCntPerGrade; i++)
            {
                tTitleInfo = new AchievementTitleInfo();
                tTitleInfo.IsHave = false;
                tTitleInfo.tGrade = TitleGrade.FIVE;     //5단계
                tTitleInfo.tIdentifier = "noHaveFIVE" + i.ToString();   //동일한 식별자 못씀
                tTitleInfo.tLevel = TitleLevel.SILVER;    //실버등급
                tTitleInfo.tTotalStep = 10;             //10세팅
                tTitleInfo.tType = TitleType.WINNER;
                tTitleInfo.tName = LocalizationDB.Dynamic("이름");
                tTitleInfo.tDesc = LocalizationDB.Dynamic("설명");
                achivementTitleInfoList.Add(tTitleInfo);
            }
    
   
            #endregion
        }
    }

    /// <summary>
    /// LoadAchievements callback. It appends one AchievementTitleInfo per achievement to whatever
    /// list the field holds when the callback runs, which may be after InitConnectObject has
    /// returned. A null or empty array adds nothing.
    /// </summary>
    void GetAchievement( IAchievement[] _List )
    {
        if ( _List != null )
        {
            if (_List.Length > 0)
            {
                for (int i = 0; i < _List.Length; i++)
                {
                    achivementTitleInfoList.Add(new AchievementTitleInfo(_List[i]));
                }
            }
        }
    }

    /// <summary>
    /// Title Tab Switching
    /// </summary>
    public Lobby_Tab_Title.PanelTitleTabType Tab_Title_Type
    {
        get
        {
            return eTabTitleType;
        }
        set
        {
            // The value is stored first, so the getter reflects it even for NONE, which matches
            // neither branch and changes no panel. Each branch returns after its refresh.
            eTabTitleType = value;
            if (eTabTitleType == Lobby_Tab_Title.PanelTitleTabType.HAVE)
            {
                Lobby_Tab_Title_Have.Instance.gameObject.SetActive(true);
                Lobby_Tab_Title_Have_None.Instance.gameObject.SetActive(false);
                // The tab is selected by the enum name, here "HAVE". The refresh runs after the
                // panel is activated, so it redraws a visible panel.
                this.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Title.PanelTitleTabType.HAVE.ToString());
                MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabTitleHave();
                return;
            }
            if (eTabTitleType == Lobby_Tab_Title.PanelTitleTabType.NONEHAVE)
            {
                Lobby_Tab_Title_Have.Instance.gameObject.SetActive(false);
                Lobby_Tab_Title_Have_None.Instance.gameObject.SetActive(true);
                this.gameObject.GetComponent<Lobby_Tab_Control>().SelectTab(Lobby_Tab_Title.PanelTitleTabType.NONEHAVE.ToString());
                MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInTabTitleHaveNone();
                return;
            }
        }
    }

    /// <summary>
    /// UI-Event Method
    /// </summary>
    /// <param name="_gameObj"></param>
    void OnClickTitle(GameObject _gameObj)
    {
        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_SLIDE);
        // The click sound plays for every click, even unmatched ones. The name suffix returned by
        // StringUtil is then compared with four fixed strings, and any other value falls through
        // without effect.
        string objName = StringUtil.GetLastIndexString(_gameObj.name);
        if (objName != null)
        {
            switch (objName)
            {
                case "Close":
                    MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
                    break;

                case "HAVE":
                    {
                        // Switching only when the tab differs avoids re-running the setter's panel
                        // toggles and data refresh on a repeated click.
                        if (this.Tab_Title_Type != Lobby_Tab_Title.PanelTitleTabType.HAVE)
                            this.Tab_Title_Type = Lobby_Tab_Title.PanelTitleTabType.HAVE;
                    }
                    break;

                case "NONEHAVE":
                    {
                        if (this.Tab_Title_Type != Lobby_Tab_Title.PanelTitleTabType.NONEHAVE)
                            this.Tab_Title_Type = Lobby_Tab_Title.PanelTitleTabType.NONEHAVE;
                    }
                    break;

                case "GooglePlay":
                    {
                        // Authentication runs each time the button is pressed. On success the Play
                        // Games achievements screen opens; on failure only the error string is
                        // logged and nothing is shown to the player.
                        AuthTokenAcquirer.Create(AuthProvider.GOOGLE, null).Authenticate(delegate(bool success, string error)
                        {
                            if (success)
                            {
                                GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
                            }
                            else
                            {
                                ArchLogger.Error(error);
                            }
                        });
                    }
                    break;
            }
        }
    }

    #endregion


}

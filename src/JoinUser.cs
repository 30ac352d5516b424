/*
 * Drives one joined-player slot in a waiting-room screen. The constructor resolves child widgets
 * under the given parent transform by path, and callers then push nickname, grade, season border,
 * character image, potential icon and league onto those widgets. The only value kept besides the
 * widget references is the grade, whose setter also switches the grade children on or off. The
 * constructor resets the grade to NONE through Init, so every grade child starts hidden.
 */
using BlackSurvival.Model;
using DG.Tweening;
using UnityEngine;

public struct JoinUser
{
    #region Private Field
    /// <summary>
    /// Base sprite names used for season borders 0 and 1; SetSeasonReward builds the suffixed
    /// variants from the same bases.
    /// </summary>
    private const string spriteName_NameFrame       = "Lobby_Loading_Box_nametag";
    private const string sprtieName_ProfileFrame    = "Lobby_SelectChar_Btn_pola";

    private Transform     transParent;
    private UISprite      sprCharProfile;
    private UILabel       lbJoinUserNickName;
    private Transform     transSelectChar_Grade;
    private UISprite      sprJoinUserLeagueIcon;
    private UISprite      sprJoinUserLeagueLevel;

    private UISprite      sprJoinUserNameFrame;
    private UISprite      sprJoinUserProfileFrame;

    /// <summary>
    /// Cached so the getter can return the grade without reading it back from the active children.
    /// </summary>
    private CharacterGrade eSelectCharGrade;
    
    private UISprite potentialIcon;
    #endregion Private Field

    #region CONSTRUCTOR
    public JoinUser(Transform _Obj_Parent)
    {
        transParent = _Obj_Parent;
        // Every path must exist under the parent; a missing child leaves FindChild returning null,
        // and the chained GetComponent call then throws inside the constructor.
        sprCharProfile       = _Obj_Parent.FindChild("Spr_WaitRoom_JoinUser_Char_Profile").GetComponent<UISprite>();
        lbJoinUserNickName   = _Obj_Parent.FindChild("Label_WaitRoom_JoinUser_Name").GetComponent<UILabel>();
        transSelectChar_Grade= _Obj_Parent.FindChild("Obj_WaitRoom_JoinUser_Grade");
        sprJoinUserLeagueIcon= _Obj_Parent.FindChild("Icon_WaitRoom_JoinUser_Char_League").GetComponent<UISprite>();
        // The level mark is nested under the league icon, so the path includes the icon's name.
        sprJoinUserLeagueLevel= _Obj_Parent.FindChild("Icon_WaitRoom_JoinUser_Char_League/Icon_WaitRoom_JoinUser_Char_League_Numb").GetComponent<UISprite>();
        sprJoinUserNameFrame = _Obj_Parent.FindChild("Bg_WaitRoom_JoinUser_Name").GetComponent<UISprite>();
        sprJoinUserProfileFrame = _Obj_Parent.FindChild("Spr_WaitRoom_JoinUser_Frame").GetComponent<UISprite>();
        potentialIcon        = GameUtil.Bind<UISprite>(_Obj_Parent, "PotentialIcon");

        eSelectCharGrade     = CharacterGrade.NONE;

		// Must run after the lookups above, because the grade setter walks transSelectChar_Grade.
		Init();
    }
    #endregion CONSTRUCTOR
    
    #region Public Method
    public void Init()
    {
        Join_User_Grade = CharacterGrade.NONE;
    }
    #endregion Public Method

    #region Public Property
    public Transform Select_Char_Trans
    {
        get { return transParent; }
    }

    public string Join_User_NickName
    {
        get { return lbJoinUserNickName.text; }
        set { lbJoinUserNickName.text = value; }
    }

    public CharacterGrade Join_User_Grade
    {
        get { return eSelectCharGrade; }
        set
        {
            eSelectCharGrade = value;
            // Shows the first N children, where N is the grade's numeric value. With a grade of 3
            // and five children, children 0–2 become active and 3–4 inactive; NONE hides all of
            // them only if its value is 0.
            for (byte stage = 0; stage < transSelectChar_Grade.transform.childCount; stage++)
            {
                if (stage < (byte)eSelectCharGrade)
                {
                    transSelectChar_Grade.GetChild(stage).gameObject.SetActive(true);
                }
                else
                {
                    transSelectChar_Grade.GetChild(stage).gameObject.SetActive(false);
                }
            }
        }
    }

    public void SetSeasonReward(int leagueBorder)
    {
        // Border 2 changes only the profile frame, borders 3–5 change both frames, and any other
        // value leaves both sprites as they were.
        switch (leagueBorder)
        {
            case 0: 
            case 1:
                sprJoinUserNameFrame.spriteName = spriteName_NameFrame;
                sprJoinUserProfileFrame.spriteName = sprtieName_ProfileFrame;
                break;
            case 2:
                sprJoinUserNameFrame.spriteName = spriteName_NameFrame;
                sprJoinUserProfileFrame.spriteName = string.Format("Lobby_SelectChar_Btn_pola_{0}", leagueBorder);
                break;
            case 3:
            case 4:
            case 5:
                // Appends the border to the base name, so border 4 gives
                // "Lobby_Loading_Box_nametag_4".
                sprJoinUserNameFrame.spriteName = string.Format("Lobby_Loading_Box_nametag_{0}", leagueBorder);
                sprJoinUserProfileFrame.spriteName = string.Format("Lobby_SelectChar_Btn_pola_{0}", leagueBorder);
                break;
        }
        // Sizing runs for every border. The name frame takes the chosen sprite's native size,
        // while the profile frame is always forced to 178×230.
        sprJoinUserNameFrame.MakePixelPerfect();
        sprJoinUserProfileFrame.SetDimensions(178, 230);
    }

    public void SetSelectCharImage(string _spriteName)
    {
        sprCharProfile.spriteName = _spriteName;
    }

    public void SetPotentialIcon(int potentialSkillId)
    {
        // fallback
        if (potentialSkillId == 0)
        {
            // An id of 0 is replaced before the lookup, so the icon always comes from a specialty
            // entry.
            potentialSkillId = 6001;
        }

        potentialIcon.spriteName = GameDB.specialty.Find((Specialty)potentialSkillId).GetIconSprite();
    }

    public void SetJoinUserLeague(League _league)
    {
        // The lookup also runs for NONE, but its result is read only in the else branch.
        LeagueData leagueData = GameDB.league.Find(_league);

        if(_league == League.NONE)
        {
            sprJoinUserLeagueLevel.gameObject.SetActive(false);
        }
        else
        {
            sprJoinUserLeagueLevel.spriteName = leagueData.LevelMarkSprite;
            sprJoinUserLeagueLevel.gameObject.SetActive(true);
        }

        // The league icon is set for every league, NONE included; only the level mark is hidden.
        sprJoinUserLeagueIcon.spriteName = _league.GetIconName();
    }

    #endregion Public Property
}

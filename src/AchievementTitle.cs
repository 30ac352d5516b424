using System;
using UnityEngine;

/*================================================
 * Name         : AchievementTitle
 * Summary      : Title Content Data Structure
================================================*/
public struct AchievementTitle
{
    #region Variables
    //Ref. Instance
    Transform transParent;

    //Title UI
    UISprite sprTitleGradeBg;   //Grade_Bg
    UISprite sprTitleNameBg;    //Name_Bg
    UISprite sprTitleIcon;      //Icon

    //Text
    UILabel lbTitleName;        //Title Name

    //Grade Enum
    TitleGrade eTitleGrade;

    //Level Enum
    TitleLevel eTitleLevel;

    //Image Enum
    TitleType eTitleType;
    #endregion

    #region Constructor
    
    /// <summary>
    /// Title Ref. Transform, Title_Identifier
    /// </summary>
    /// <param name="_Obj_Parent"></param>
    /// <param name="tIdentifier"></param>
    public AchievementTitle( Transform _Obj_Parent, string tIdentifier )
    {
        transParent = _Obj_Parent;

        sprTitleIcon = _Obj_Parent.FindChild( "Spr_Title_Icon" ).GetComponent<UISprite>();
        sprTitleGradeBg = _Obj_Parent.FindChild("Bg_Title_Icon_Back").GetComponent<UISprite>();
        sprTitleNameBg = _Obj_Parent.FindChild("Bg_Title_Name").GetComponent<UISprite>();
        lbTitleName = _Obj_Parent.FindChild("Label_Title_Name").GetComponent<UILabel>();

        //Create Data
        eTitleGrade = TitleGrade.NONE;
        eTitleLevel = TitleLevel.NONE;
        eTitleType = TitleType.NONE;

        transParent.name = string.Format( "Title_{0}" , tIdentifier );

        this.Init();
    }

    #endregion

    #region Methods
    
    /// <summary>
    /// Title Data Init
    /// </summary>
    public void Init()
    {
        this.Title_Grade = TitleGrade.NONE;
        this.Title_Level = TitleLevel.NONE;
        this.Title_Type = TitleType.NONE;
    }

    /// <summary>
    /// Title GameObject's Transform
    /// </summary>
    public Transform Title_Trans
    {
        get
        {
            return this.transParent;
        }
    }
    
    /// <summary>
    /// Data Setup
    /// </summary>
    /// <param name="_Info"></param>
    public void DataSetup(AchievementTitleInfo _Info)
    {
        this.Title_Grade = _Info.tGrade;
        this.Title_Level = _Info.tLevel;
        this.Title_Type = _Info.tType;
        this.Title_Name = _Info.tName;
    }

    /// <summary>
    /// TitleName
    /// </summary>
    public string Title_Name
    {
        get
        {
            return this.lbTitleName.text;
        }
        set
        {
            this.lbTitleName.text = value;
        }
    }

    /// <summary>
    /// TitleGrade
    /// </summary>
    public TitleGrade Title_Grade
    {
        get
        {
            return eTitleGrade;
        }
        set
        {
            eTitleGrade = value;
            this.sprTitleGradeBg.spriteName = TitleEnumExtension.GetTitleGradeBgSpriteName(value);
        }
    }

    /// <summary>
    /// TitleLevel
    /// </summary>
    public TitleLevel Title_Level
    {
        get
        {
            return eTitleLevel;
        }
        set
        {
            eTitleLevel = value;
            this.sprTitleNameBg.spriteName = TitleEnumExtension.GetTitleNameBgSpriteName(eTitleLevel);
        }
    }

    /// <summary>
    /// TitleIcon
    /// </summary>
    public TitleType Title_Type
    {
        get
        {
            return eTitleType;
        }
        set
        {
            eTitleType = value;
            //Set Sprite
            this.sprTitleIcon.spriteName = TitleEnumExtension.GetTitleSpriteName(value);
        }
    }

    /// <summary>
    /// TitleIcon Sprite
    /// </summary>
    /// <param name="_spriteName"></param>
    public void SetImage_TitleIcon(string _spriteName)
    {
        this.sprTitleIcon.spriteName = _spriteName;
    }
    #endregion
}

// Stand-in for the Lobby scene file, in part: the character picker and tabs, the shop and purchase tabs, promotion and recovery.
// The lines follow the table's form in Scenes.cs. A tab list's children are its tabs, in order; the shop's and purchase's
// item objects are their own buttons (ShopItem renames each after its product id). The popup and tooltips that close
// with their FadeControl hold one. The help's map sprites are named after the map codes of the areas 1-22 (the part after the last '_').
public static partial class Scenes
{
    const string LobbyCharacters = @"
UI Root/Camera:
  Panel_Select_Character:
    Btn_Select_Character_Close: >OnClickSelectCharacter
    Obj_Select_Character_Mastery:
      0: UIToggle(group=1; startsActive=true) >OnClickMastery
      1: UIToggle(group=1) >OnClickMastery
      {2..8}: UIToggle(group=1) >OnClickMastery
  Panel_Tab_Character:
    Obj_Tab_Character_Btn_List:
      Btn_Tab_Character_STATUS: >OnClickCharacter
      Btn_Tab_Character_STORY: >OnClickCharacter
      Btn_Tab_Character_HELP: >OnClickCharacter
      Btn_Tab_Character_SKIN: >OnClickCharacter
    Btn_Tab_Character_Close: >OnClickCharacter
    Label_Character_Title: >OnClickChangeGrade@UI Root/Camera/Panel_Tab_Character/UIPart_YN_Character_PicFrame
    Panel_Tab_Character_Status:
      Btn_YN_Character_Status_Enter: >OnClickCharacterStatus
      Obj_YN_Character_Status_Promotion/Btn_Character_Status_PromotionGold: >OnClickCharacterStatus
      Obj_YN_Character_Status_Buy/Btn_Character_Status_BuyGold: >OnClickCharacterStatus
      Obj_YN_Character_Status_Buy/Btn_Character_Status_BuyGem: >OnClickCharacterStatus
      Obj_YN_Character_Status_Revival/Btn_Character_Status_RevivalFree: >OnClickCharacterStatus
      Obj_YN_Character_Status_Revival/Btn_Character_Status_RevivalPay: >OnClickCharacterStatus
      Obj_Character_Status_Ability:
        Obj_YN_Character_Status_Ability_Info_01/Btn_Character_Status_ToolTip1: >OnClickCharacterStatus
        Obj_YN_Character_Status_Ability_Info_02/Btn_Character_Status_ToolTip2: >OnClickCharacterStatus
        -Obj_YN_Character_Status_Ability_ToolTip: FadeControl
          Btn_Character_Status_Ability_ToolTip_Close: >OnClickCloseAbilityTooltip
      Select_Grade_Button: >OnClickChangeGradeInfo
    Panel_Tab_Character_Help:
      Btn_Character_Help_Close: >OnClickCharacterHelp
      UIPart_Character_Help_Recommend/Obj_Character_Help_Recommend_Map/Obj_Character_Help_Recommend_Map_List:
        Map_Map{01..22}: UISprite
    Panel_Tab_Character_Story:
      Btn_Character_Story_Record: >OnclickGoRecord
    -Panel_Tab_Character_Skin:
      Btn_Character_Skin_Close: >OnClickCharacterSKin
      Scroll_Character_Skin/Grid_Character_Skin:
        Obj_Character_Skin_1:
          Texture_Character_Skin: >OnClickChagnePicFrameImg
          Obj_YN_Character_Skin_State_Buy_Defaut_Skin/Btn_Character_Skin_Buy: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Buy_Skin/Btn_Character_Skin_Buy: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Have/Btn_Character_Skin_Have: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Selected/Btn_Character_Skin_Selected: >OnClickCharacterSKin
        Obj_Character_Skin_2:
          Texture_Character_Skin: >OnClickChagnePicFrameImg
          Obj_YN_Character_Skin_State_Buy_Defaut_Skin/Btn_Character_Skin_Buy: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Buy_Skin/Btn_Character_Skin_Buy: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Have/Btn_Character_Skin_Have: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Selected/Btn_Character_Skin_Selected: >OnClickCharacterSKin
        Obj_Character_Skin_3:
          Texture_Character_Skin: >OnClickChagnePicFrameImg
          Obj_YN_Character_Skin_State_Buy_Defaut_Skin/Btn_Character_Skin_Buy: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Buy_Skin/Btn_Character_Skin_Buy: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Have/Btn_Character_Skin_Have: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Selected/Btn_Character_Skin_Selected: >OnClickCharacterSKin
        Obj_Character_Skin_4:
          Texture_Character_Skin: >OnClickChagnePicFrameImg
          Obj_YN_Character_Skin_State_Buy_Defaut_Skin/Btn_Character_Skin_Buy: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Buy_Skin/Btn_Character_Skin_Buy: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Have/Btn_Character_Skin_Have: >OnClickCharacterSKin
          Obj_YN_Character_Skin_State_Selected/Btn_Character_Skin_Selected: >OnClickCharacterSKin
    UIPart_YN_Character_PicFrame:
      Spr_YN_Click_Character_PicFrame_Arrow_Left: >OnClickCharacterPicFrame
      Spr_YN_Click_Character_PicFrame_Arrow_Right: >OnClickCharacterPicFrame
      Spr_Character_PicFrame_Line: >OnClickChangeGrade
      Btn_Character_PicFrame_Close: >OnClickCharacterPicFrame
      Obj_YN_Character_PicFrame_Grade/Spr_Grade_Star[4]:
  Panel_Tab_Shop:
    Obj_Tab_Shop_Btn_List:
      Btn_Tab_Shop_CHARACTER: >OnClickShop
      Btn_Tab_Shop_SKIN: >OnClickShop
      Btn_Tab_Shop_ITEM: >OnClickShop
      Btn_Tab_Shop_BOOSTER: >OnClickShop
      Btn_Tab_Shop_POTENTIAL: >OnClickShop
    Btn_Tab_Shop_Close: >OnClickShop
    Panel_Tab_Shop_Character:
      Check_YN_Shop_Have_None_Char: UIToggle >OnClickNoneHaveCharToggle
      Btn_Shop_Character_Close: >OnClickShopChar
    Panel_Tab_Shop_Skin:
      Check_YN_Shop_Have_None_Skin: UIToggle >OnClickNoneHaveSkinToggle
      Btn_Shop_Skin_Close: >OnClickShopSkin
    Panel_Tab_Shop_Item/Btn_Shop_Item_Close: >OnClickShopItem
    Panel_Tab_Shop_Booster/Btn_Shop_Booster_Close: >OnClickShopBooster
    Panel_Tab_Shop_Item/Scroll_Shop_Item:
      Obj_Shop_Item_Supply_{1..4}: >OnClickShopItem
      Obj_Shop_Item_Etc_1: >OnClickShopItem
      Obj_Shop_Item_Etc_2: >OnClickShopItem
    Panel_Tab_Shop_Booster/Scroll_Shop_Booster:
      Obj_Shop_Booster_Gold_{1..4}: >OnClickShopBooster
      Obj_Shop_Booster_Diary_{1..4}: >OnClickShopBooster
      Obj_Shop_Booster_Revival: >OnClickShopBooster
  Panel_Tab_Purchase:
    Obj_Tab_Purchase_Btn_List:
      Btn_Tab_Purchase_CURRENCY: >OnClickPurchase
      Btn_Tab_Purchase_VIP: >OnClickPurchase
    Btn_Tab_Purchase_Close: >OnClickPurchase
    Panel_Tab_Purchase_VIP:
      Btn_Purchase_VIP_Close: >OnClickCharacterSKin
    Panel_Tab_Purchase_Currency: Lobby_Tab_Purchase_Currency(scrollViewPurchaseCurrency=Scroll_Purchase_Currency)
      Btn_Purchase_Currency_Close: >OnClickPurchaseCurrency
    Panel_Tab_Purchase_Currency/Scroll_Purchase_Currency:
      Obj_Buy_Currency_Gold_{1..4}: >OnClickPurchaseCurrency
      Obj_Purchase_InApp_Currency_Gem_{1..6}: >OnClickPurchaseCurrency
  Panel_PopUp_Select_Promotion: FadeControl
    Icon_Click_PopUp_Select_Promotion_ToolTip: >OnClickShowTooltipPromotion
    -Obj_YN_Select_Promotion_ToolTip: FadeControl
      Btn_Select_Promotion_ToolTip_Close: >OnClickClosePromotionTooltip
    Btn_PopUp_Select_Promotion_Yes: >OnClickSelectPromotionPopUp
    Btn_PopUp_Select_Promotion_No: >OnClickSelectPromotionPopUp
    Btn_PopUp_Select_Promotion_Close: >OnClickSelectPromotionPopUp
    Obj_PopUp_Select_Promotion_Next_Grade/Spr_Grade_Star[4]:
  Panel_Ani_Promotion:
    Btn_Ani_Promotion_Confirm: >OnClickAniPromotion
    Obj_Ani_Promotion_Subject/Spr_Ani_Promotion_Subject_Fame/Obj_Ani_Promotion_Subject_Char_Grade/Spr_Grade_Star[4]:
  Panel_Ani_Recover:
    Btn_Ani_Recover_Confirm: >OnClickAniRecover
    Btn_Ani_Recover_Close: >OnClickAniRecover
";
}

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
      2: UIToggle(group=1) >OnClickMastery
      3: UIToggle(group=1) >OnClickMastery
      4: UIToggle(group=1) >OnClickMastery
      5: UIToggle(group=1) >OnClickMastery
      6: UIToggle(group=1) >OnClickMastery
      7: UIToggle(group=1) >OnClickMastery
      8: UIToggle(group=1) >OnClickMastery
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
        Map_Map01: UISprite
        Map_Map02: UISprite
        Map_Map03: UISprite
        Map_Map04: UISprite
        Map_Map05: UISprite
        Map_Map06: UISprite
        Map_Map07: UISprite
        Map_Map08: UISprite
        Map_Map09: UISprite
        Map_Map10: UISprite
        Map_Map11: UISprite
        Map_Map12: UISprite
        Map_Map13: UISprite
        Map_Map14: UISprite
        Map_Map15: UISprite
        Map_Map16: UISprite
        Map_Map17: UISprite
        Map_Map18: UISprite
        Map_Map19: UISprite
        Map_Map20: UISprite
        Map_Map21: UISprite
        Map_Map22: UISprite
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
      Obj_Shop_Item_Supply_1: >OnClickShopItem
      Obj_Shop_Item_Supply_2: >OnClickShopItem
      Obj_Shop_Item_Supply_3: >OnClickShopItem
      Obj_Shop_Item_Supply_4: >OnClickShopItem
      Obj_Shop_Item_Etc_1: >OnClickShopItem
      Obj_Shop_Item_Etc_2: >OnClickShopItem
    Panel_Tab_Shop_Booster/Scroll_Shop_Booster:
      Obj_Shop_Booster_Gold_1: >OnClickShopBooster
      Obj_Shop_Booster_Gold_2: >OnClickShopBooster
      Obj_Shop_Booster_Gold_3: >OnClickShopBooster
      Obj_Shop_Booster_Gold_4: >OnClickShopBooster
      Obj_Shop_Booster_Diary_1: >OnClickShopBooster
      Obj_Shop_Booster_Diary_2: >OnClickShopBooster
      Obj_Shop_Booster_Diary_3: >OnClickShopBooster
      Obj_Shop_Booster_Diary_4: >OnClickShopBooster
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
      Obj_Buy_Currency_Gold_1: >OnClickPurchaseCurrency
      Obj_Buy_Currency_Gold_2: >OnClickPurchaseCurrency
      Obj_Buy_Currency_Gold_3: >OnClickPurchaseCurrency
      Obj_Buy_Currency_Gold_4: >OnClickPurchaseCurrency
      Obj_Purchase_InApp_Currency_Gem_1: >OnClickPurchaseCurrency
      Obj_Purchase_InApp_Currency_Gem_2: >OnClickPurchaseCurrency
      Obj_Purchase_InApp_Currency_Gem_3: >OnClickPurchaseCurrency
      Obj_Purchase_InApp_Currency_Gem_4: >OnClickPurchaseCurrency
      Obj_Purchase_InApp_Currency_Gem_5: >OnClickPurchaseCurrency
      Obj_Purchase_InApp_Currency_Gem_6: >OnClickPurchaseCurrency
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

/*
 * Gives one public entry point per lobby panel, so callers can ask a panel to redraw from its
 * current data without holding a reference to it. Each method reads the target class's Instance at
 * call time and forwards to that panel's refresh method, passing any argument through unchanged.
 * The character status and skin refreshes also redraw the shared character picture frame first.
 * The methods in the time event region call each panel's per-second refresh method instead of its
 * full refresh.
 */
using UnityEngine;

public class Lobby_UIData_Refresher : MonoBehaviourInstance<Lobby_UIData_Refresher>
{


	#region METHODS
    /// <summary>
    /// Passes the current LobbyResult.enterChar, read at call time, to the main panel's picture
    /// frame setter.
    /// </summary>
    public void RefreshUIDataInMainEnterPicFrame()
    {
        Lobby_Main.Instance.SetEnterCharPicFrame(LobbyResult.enterChar);
    }


    public void RefreshUIDataInMainMailNew()
    {
        Lobby_Main.Instance.RefeshMailBoxNewIcon();
    }


    /// <summary>
    /// Redraws only the currency panel; the main panel's user data is redrawn separately by
    /// RefreshUIDataInMainUser.
    /// </summary>
    public void RefreshUIDataInMainCurrency()
	{
		Lobby_Main_Currency.Instance.RefreshTotalUIDataInThisPanel();
	}


	/// <summary>
	/// Forwards the gold and gem totals from the selected ready items to the currency panel; this
	/// path does not run the full currency refresh.
	/// </summary>
	public void RefreshUIDataInMainCurrencyTempDataBySelectedReadyItem(float _sumGold, float _sumGem)
	{
		Lobby_Main_Currency.Instance.RefreshUIDataBySelectedReadyItem(_sumGold, _sumGem);
	}
	

	public void RefreshUIDataInMainUser()
	{
		Lobby_Main.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabCharacterPicFrame()
	{
		Lobby_Tab_Character_PicFrame.Instance.RefeshTotalUIDataInThisPanel();
	}


	/// <summary>
	/// The picture frame is redrawn first. Then the grade is set from LobbyResult.selectedChar
	/// before the status panel's full refresh, so that refresh runs with the grade already set.
	/// </summary>
	public void RefreshUIDataInTabCharacterStatus()
	{
		RefreshUIDataInTabCharacterPicFrame();

        Lobby_Tab_Character_Status.Instance.SetCurrentGrade((int)LobbyResult.selectedChar.characterGrade);   // 기존 강화를 상세하게 보관할 수 있는 스탯정보를 셋팅
		Lobby_Tab_Character_Status.Instance.RefeshTotalUIDataInThisPanel();	
	}


	/// <summary>
	/// Like the status refresh, this redraws the shared picture frame before the skin panel.
	/// </summary>
	public void RefreshUIDataInTabCharacterSkin()
	{
		RefreshUIDataInTabCharacterPicFrame();

		Lobby_Tab_Character_Skin.Instance.RefeshTotalUIDataInThisPanel();
    }


	public void RefreshUIDataInTabCharacterHelp()
	{
		Lobby_Tab_Character_Help.Instance.RefeshTotalUIDataInThisPanel();
	}

	public void RefreshUIDataInTabCharacterStory()
	{
		Lobby_Tab_Character_Story.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabShopCharacter()
	{
		Lobby_Tab_Shop_Character.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabShopSkin()
	{
		Lobby_Tab_Shop_Skin.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabShopItem()
	{
		Lobby_Tab_Shop_Item.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabShopBooster()
	{
		Lobby_Tab_Shop_Booster.Instance.RefeshTotalUIDataInThisPanel();
	}


    public void RefreshUIDataInTabShopPotential() {
		Lobby_Tab_Shop_Potential.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabLeagueMyInfo()
	{
		Lobby_Tab_League_MyInfo.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabLeagueTop100()
	{
		Lobby_Tab_League_Top100.Instance.RefeshTotalUIDataInThisPanel();
	}


	/// <summary>
	/// The fame type is passed through unchanged to the fame panel's refresh.
	/// </summary>
	public void RefreshUIDataInTabLeagueFame( LeagueFameType leagueFameType )
	{
		Lobby_Tab_League_Fame.Instance.RefeshTotalUIDataInThisPanel(leagueFameType);
	}


	public void RefreshUIDataInTabTitleHave()
	{
		Lobby_Tab_Title_Have.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabTitleHaveNone()
	{
		Lobby_Tab_Title_Have_None.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabRecordRecent()
	{
		Lobby_Tab_Record_Recent.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInTabRecordScore()
	{
		Lobby_Tab_Record_Score.Instance.RefeshTotalUIDataInThisPanel();
	}

	
	public void RefreshUIDataInTabPurchaseCurrency()
	{
		Lobby_Tab_Purchase_Currency.Instance.RefeshTotalUIDataInThisPanel();
	}

	
	/// <summary>
	/// BGM, effects and language each have their own refresh on the settings panel, and none of
	/// these calls redraws the other two.
	/// </summary>
	public void RefreshUIDataInSettingManBGM()
	{
		Lobby_Setting_Main.Instance.RefeshUI_BGM();
	}

	public void RefreshUIDataInSettingManFX()
	{
		Lobby_Setting_Main.Instance.RefeshUI_FX();
	}

	public void RefreshUIDataInSettingLanguage()
	{
		Lobby_Setting_Main.Instance.RefreshUI_Language();
	}

	public void RefreshUIDataInPopUpSelectPromotion()
	{
		Lobby_PopUp_Select_Promotion.Instance.RefeshTotalUIDataInThisPanel();
	}
	
	public void RefreshUIDataInAniPromotion()
	{
	    Lobby_Ani_Promotion.Instance.RefeshTotalUIDataInThisPanel();
	}

	public void RefreshUIDataInReadyDuel()
	{
		Lobby_Ready_Duel.Instance.RefeshTotalUIDataInThisPanel();
	}


	public void RefreshUIDataInSpeech() 
	{
		Lobby_Speech.Instance.RefeshTotalUIDataInThisPanel();
	}


 

	#region time event method


	/// <summary>
	/// Per-second forwarders: each calls a panel's per-second method, not its full
	/// RefeshTotalUIDataInThisPanel.
	/// </summary>
	public void RefreshUIDataEnterCharPicFrameInMainPerSecond()
	{
		Lobby_Main.Instance.RefeshUIDataInThisPanelPerSecond();
	}


	public void RefreshUIDataSelectedCharPicFrameInCharacterStatusPerSecond()
	{
		Lobby_Tab_Character_PicFrame.Instance.RefeshUIDataInThisPanelPerSecond();
	}


	public void RefreshUIDataSelectedCharStatusInCharacterStatusPerSecond()
	{	
		Lobby_Tab_Character_Status.Instance.RefeshUIDataInThisPanelPerSecond();
	}


	public void RefreshUIDataSelectCharListInSelectCharPerSecond()
	{
		Lobby_Select_Character.Instance.RefeshUIDataInThisPanelPerSecond();
	}


    #endregion

    #endregion
}

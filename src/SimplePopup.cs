/*
 * Builds a popup with one centred message and a confirm button, plus cancel when the count is
 * above ONE. The constructor fills the base PopupInfos with buttons and the message right after
 * base setup.
 */
using UnityEngine;
using BlackSurvival.Model;
using System.Collections.Generic;


public class SimplePopup : PopupBuilder
{
	public SimplePopup( ButtonCountType buttonCount,string title, string message, string confirm = "확인", string cancel = "취소" ) : base ( buttonCount, title, confirm, cancel )
	{
		popup.SetButton( GetButtons( string.Empty, string.Empty ) );
		popup.SetSubstance( GetSubstances( message, string.Empty, string.Empty ) );
	}


	public override List<PopupSubstanceInfo> GetSubstances( string message1, string message2, string icon = "" )
	{
		List<PopupSubstanceInfo> tmp_substance = new List<PopupSubstanceInfo>();

		// Only message1 is used. message2 and icon are ignored, and the message is given fixed
		// size and centred layout values.
		tmp_substance.Add( new PopupSubstanceInfo( message1, 32, UIWidget.Pivot.Center, PopupSubPosType.CENTER, 476, 220 ) );

		return tmp_substance;
	}
}

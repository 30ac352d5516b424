/*
 * Shows a mail: its picture (the letter, or what came with it), the letter's text, and below it
 * the line about what was received with that item's icon.
 */
using UnityEngine;
using BlackSurvival.Model;
using System.Collections.Generic;

public class MailPopup : ImagePopup
{
	public MailPopup( ButtonCountType buttonCount, string title, string message1, string desc, string iconSprite, PopupImageFormat imageFormat, object spriteName, string confirm, string cancel, string customAtlas ) : base( buttonCount, title, confirm, cancel )
	{
		popup.SetButton( GetButtons( string.Empty, string.Empty ) );
		popup.SetSubstance( GetSubstances( message1, desc, iconSprite ) );
		SetImage( imageFormat, spriteName, customAtlas );
	}

	public override List<PopupSubstanceInfo> GetSubstances( string message1, string message2, string icon )
	{
		List<PopupSubstanceInfo> tmp_substance = new List<PopupSubstanceInfo>();

		tmp_substance.Add( new PopupSubstanceInfo( message1, 24, UIWidget.Pivot.TopLeft, PopupSubPosType.MAIL, 476, 140 ) );
		tmp_substance.Add( new PopupSubstanceInfo( message2, 24, UIWidget.Pivot.Left, PopupSubPosType.DOWN, 476, 40, icon ) );

		return tmp_substance;
	}
}

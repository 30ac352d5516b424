/*
 * An input popup that shows a code the player has to type back to confirm.
 */
using UnityEngine;
using BlackSurvival.Model;
using System.Collections.Generic;

public class RandomCodePopup : InputPopup
{
	public RandomCodePopup( ButtonCountType buttonCount, string title, string randomCode, string confirm, string cancel ) : base( buttonCount, title, confirm, cancel )
	{
		popup.SetSubstance( GetSubstances( randomCode, string.Empty, string.Empty ) );
	}

	public override List<PopupSubstanceInfo> GetSubstances( string message1, string message2, string icon )
	{
		List<PopupSubstanceInfo> tmp_substance = new List<PopupSubstanceInfo>();

		tmp_substance.Add( new PopupSubstanceInfo( message1, 40, UIWidget.Pivot.Center, PopupSubPosType.UP, 476, 60 ) );

		return tmp_substance;
	}
}

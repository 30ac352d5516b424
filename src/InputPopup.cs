/*
 * Asks the player to type something: the title says what, and the popup's text field shows
 * (PopUpControl.GetInputValue reads it).
 */
using UnityEngine;
using BlackSurvival.Model;

public class InputPopup : PopupBuilder
{
	public InputPopup( ButtonCountType buttonCount, string title, string confirm, string cancel ) : base( buttonCount, title, confirm, cancel )
	{
		popup.SetButton( GetButtons( string.Empty, string.Empty ) );
		popup.SetContentStyle( PopupContentStyle.INPUT );
	}
}

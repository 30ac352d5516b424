/*
 * One popup button: its look, its label, and an optional second line with an icon (a price and
 * its currency). Create makes it from the prefab of its style; a tap closes the popup (unless the
 * popup is an exception popup, whose callbacks close it themselves) and then runs the callback.
 */
using UnityEngine;
using BlackSurvival.Model;

public class PopupButtonInfo
{
	private const string PREFAB_PATH = "PoolPrefab/PopUp/Btn_";

	private PopupButtonStyle style;
	private string text;
	private string optionText;
	private string optionIcon;

	public PopupButtonInfo( PopupButtonStyle style, string text, string optionText, string optionIcon )
	{
		this.style = style;
		this.text = text;
		this.optionText = optionText;
		this.optionIcon = optionIcon;
	}

	public void Create( Transform parent, int index, EventDelegate callback, bool isException )
	{
		GameObject go = NGUITools.AddChild( parent.gameObject, Resources.Load( PREFAB_PATH + style ) as GameObject );
		go.name = "Btn_" + ( index + 1 );

		go.transform.FindChild( "Label" ).GetComponent<UILabel>().text = LocalizationDB.Dynamic( text );

		Transform option = go.transform.FindChild( "Option" );
		option.gameObject.SetActive( !string.IsNullOrEmpty( optionText ) );
		option.GetComponent<UILabel>().text = optionText;
		option.FindChild( "Icon" ).GetComponent<UISprite>().spriteName = optionIcon;

		UIButton button = go.GetComponent<UIButton>();
		if( !isException )
		{
			EventDelegate.Add( button.onClick, PopUpControl.inst.ClosePopUp );
		}
		if( callback != null )
		{
			button.onClick.Add( callback );
		}
	}
}

/*
 * A popup with a picture between two lines of text: message1 above, message2 below. The picture
 * is a sprite by name or a character, skin or monster texture (see PopupImageExtension).
 * PurchasePopup and MailPopup build on it with their own buttons and text.
 */
using UnityEngine;
using BlackSurvival.Model;
using System.Collections.Generic;

public class ImagePopup : PopupBuilder
{
	public ImagePopup( ButtonCountType buttonCount, string title, string message1, string message2, PopupImageFormat imageFormat, object spriteName, string confirm, string cancel ) : base( buttonCount, title, confirm, cancel )
	{
		popup.SetButton( GetButtons( string.Empty, string.Empty ) );
		popup.SetSubstance( GetSubstances( message1, message2, string.Empty ) );
		SetImage( imageFormat, spriteName, string.Empty );
	}

	/// <summary>
	/// For subclasses, which fill the buttons and the text themselves.
	/// </summary>
	protected ImagePopup( ButtonCountType buttonCount, string title, string confirm, string cancel ) : base( buttonCount, title, confirm, cancel ) { }

	protected void SetImage( PopupImageFormat imageFormat, object spriteName, string customAtlas )
	{
		PopupImageInfo image = GetImage( imageFormat, imageFormat.GetSpriteName( spriteName ), imageFormat.GetTexture( spriteName ) );
		image.customAtlas = customAtlas;
		popup.SetImage( image );
	}

	public override void Show( Transform content_parent, Transform button_parent, Transform image_parent, bool isException )
	{
		base.Show( content_parent, button_parent, image_parent, isException );
		popup.CreateImage( image_parent );
	}

	public override List<PopupSubstanceInfo> GetSubstances( string message1, string message2, string icon )
	{
		List<PopupSubstanceInfo> tmp_substance = new List<PopupSubstanceInfo>();

		tmp_substance.Add( new PopupSubstanceInfo( message1, 28, UIWidget.Pivot.Center, PopupSubPosType.UP, 476, 60 ) );
		tmp_substance.Add( new PopupSubstanceInfo( message2, 24, UIWidget.Pivot.Center, PopupSubPosType.DOWN, 476, 60, icon ) );

		return tmp_substance;
	}
}

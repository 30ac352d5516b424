/*
 * What one popup shows: its buttons, its text items, an optional image and its body layout.
 * Builders fill it; Create puts the buttons and text items under the popup's pivots, and
 * CreateImage the image. Only the INPUT layout shows the popup's text field.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupInfos
{
	private List<PopupButtonInfo> buttons;
	private List<PopupSubstanceInfo> substances;
	private PopupImageInfo image;
	private PopupContentStyle contentStyle = PopupContentStyle.SIMPLE;

	public void SetButton( List<PopupButtonInfo> buttons ) { this.buttons = buttons; }

	public void SetSubstance( List<PopupSubstanceInfo> substances ) { this.substances = substances; }

	public void SetImage( PopupImageInfo image ) { this.image = image; }

	public void SetContentStyle( PopupContentStyle contentStyle ) { this.contentStyle = contentStyle; }

	/// <summary>
	/// Button i runs callbacks[i] (confirm first, then cancel); a missing or null callback only
	/// closes the popup.
	/// </summary>
	public void Create( Transform content_parent, Transform button_parent, List<EventDelegate> callbacks, bool isException )
	{
		content_parent.parent.FindChild( "PopupInput" ).gameObject.SetActive( contentStyle == PopupContentStyle.INPUT );

		if( substances != null )
		{
			for( int i = 0; i < substances.Count; ++i )
			{
				substances[ i ].Create( content_parent );
			}
		}

		if( buttons != null )
		{
			for( int i = 0; i < buttons.Count; ++i )
			{
				buttons[ i ].Create( button_parent, i, i < callbacks.Count ? callbacks[ i ] : null, isException );
			}
		}
	}

	public void CreateImage( Transform image_parent )
	{
		if( image != null )
		{
			image.Create( image_parent );
		}
	}
}

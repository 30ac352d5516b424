/*
 * Sets up a new room: one toggle to join as an observer and one radio toggle per mode that is
 * played in rooms entered by key. The toggles report to PopUpControl (OnClickObserver,
 * OnClickMode), which holds the choice as isObserver and selectedMode.
 */
using UnityEngine;
using BlackSurvival.Model;
using System;

public class CreateRoomPopup : PopupBuilder
{
	private const string PREFAB_PATH = "PoolPrefab/PopUp/Toggle";
	private const int MODE_TOGGLE_GROUP = 7;
	private const float TOGGLE_SPACING = 60f;

	public CreateRoomPopup( ButtonCountType buttonCount, string title, string confirm, string cancel ) : base( buttonCount, title, confirm, cancel )
	{
		popup.SetButton( GetButtons( string.Empty, string.Empty ) );
	}

	public override void Show( Transform content_parent, Transform button_parent, Transform image_parent, bool isException )
	{
		base.Show( content_parent, button_parent, image_parent, isException );

		UIToggle observer = AddToggle( content_parent, "Toggle_Observer", LocalizationDB.Dynamic( "관전" ), 0 );
		observer.onChange.Add( new EventDelegate( () => PopUpControl.inst.OnClickObserver( observer.value ) ) );

		int row = 1;
		foreach( PlayMode mode in Enum.GetValues( typeof( PlayMode ) ) )
		{
			if( !mode.IsNecessaryRoomKey() )
			{
				continue;
			}

			UIToggle toggle = AddToggle( content_parent, "Toggle_Mode_" + mode, mode.GetName(), row++ );
			toggle.group = MODE_TOGGLE_GROUP;
			ButtonProperty property = toggle.GetComponent<ButtonProperty>();
			property.optionNumber = (int)mode;
			toggle.onChange.Add( new EventDelegate( () => PopUpControl.inst.OnClickMode( toggle.value, property ) ) );
		}
	}

	private UIToggle AddToggle( Transform parent, string name, string text, int row )
	{
		GameObject go = NGUITools.AddChild( parent.gameObject, Resources.Load( PREFAB_PATH ) as GameObject );
		go.name = name;
		go.transform.localPosition = new Vector3( 0f, 60f - row * TOGGLE_SPACING, 0f );
		go.transform.FindChild( "Label" ).GetComponent<UILabel>().text = text;
		return go.GetComponent<UIToggle>();
	}
}

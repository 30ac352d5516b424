/*
 * One text item of a popup body: the text, its font size, pivot and box, where it sits, and an
 * optional icon before it (a mail's reward). Create makes it from the text item prefab.
 */
using UnityEngine;
using BlackSurvival.Model;

public class PopupSubstanceInfo
{
	private const string PREFAB_PATH = "PoolPrefab/PopUp/Substance";

	private string text;
	private int fontSize;
	private UIWidget.Pivot pivot;
	private PopupSubPosType posType;
	private int width;
	private int height;
	private string icon;

	public PopupSubstanceInfo( string text, int fontSize, UIWidget.Pivot pivot, PopupSubPosType posType, int width, int height, string icon = "" )
	{
		this.text = text;
		this.fontSize = fontSize;
		this.pivot = pivot;
		this.posType = posType;
		this.width = width;
		this.height = height;
		this.icon = icon;
	}

	public void Create( Transform parent )
	{
		GameObject go = NGUITools.AddChild( parent.gameObject, Resources.Load( PREFAB_PATH ) as GameObject );
		go.name = "Substance_" + posType;
		go.transform.localPosition = GetPosition( posType );

		UILabel label = go.GetComponent<UILabel>();
		label.text = text;
		label.fontSize = fontSize;
		label.pivot = pivot;
		label.SetDimensions( width, height );

		Transform iconTrans = go.transform.FindChild( "Icon" );
		iconTrans.gameObject.SetActive( !string.IsNullOrEmpty( icon ) );
		iconTrans.GetComponent<UISprite>().spriteName = icon;
	}

	// Places in the popup body, which is 476 x 220 around its centre.
	private static Vector3 GetPosition( PopupSubPosType posType )
	{
		switch( posType )
		{
		case PopupSubPosType.UP:			return new Vector3( 0f, 60f, 0f );
		case PopupSubPosType.DOWN:			return new Vector3( 0f, -60f, 0f );
		case PopupSubPosType.CENTERLEFT:	return new Vector3( -60f, 0f, 0f );
		case PopupSubPosType.MAIL:			return new Vector3( 0f, 30f, 0f );
		default:							return Vector3.zero;
		}
	}
}

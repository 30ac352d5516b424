/*
 * The picture of a popup: a texture when there is one (a character or monster), else a sprite,
 * from the given atlas when one is named. Create puts it under the popup's image pivot.
 */
using UnityEngine;

public class PopupImageInfo
{
	private PopupImageFormat format;
	private string spriteName;
	private Texture2D texture;
	public string customAtlas = string.Empty;

	public PopupImageInfo( PopupImageFormat format, string spriteName, Texture2D texture )
	{
		this.format = format;
		this.spriteName = spriteName;
		this.texture = texture;
	}

	public void Create( Transform parent )
	{
		GameObject go = NGUITools.AddChild( parent.gameObject, Resources.Load( "PoolPrefab/PopUp/Image_" + format ) as GameObject );
		go.name = "Image";

		Transform textureTrans = go.transform.FindChild( "Texture" );
		Transform spriteTrans = go.transform.FindChild( "Sprite" );
		textureTrans.gameObject.SetActive( texture != null );
		spriteTrans.gameObject.SetActive( texture == null );

		if( texture != null )
		{
			textureTrans.GetComponent<UITexture>().mainTexture = texture;
		}
		else
		{
			UISprite sprite = spriteTrans.GetComponent<UISprite>();
			if( !string.IsNullOrEmpty( customAtlas ) )
			{
				sprite.atlas = Resources.Load( "Atlas/" + customAtlas, typeof( UIAtlas ) ) as UIAtlas;
			}
			sprite.spriteName = spriteName;
		}
	}
}

/*
 * Base builder for popup descriptions. The main constructor stores the title, button labels and
 * button count, and creates the PopupInfos and the callback list. Subclasses supply content
 * through GetButtons, GetSubstances and GetImage, and Show hands the collected callbacks to
 * PopupInfos.Create under the given parents. AddCallback returns the builder, so calls can be
 * chained.
 */
using UnityEngine;
using BlackSurvival.Model;
using System.Collections.Generic;



public class PopupBuilder
{
	protected PopupInfos popup;
	protected string title;
	protected string confirm;
	protected string cancel;
	protected ButtonCountType buttonCount;
	protected List<EventDelegate> callbacks;

	/// <summary>
	/// This constructor leaves popup and callbacks null, so Show and AddCallback need the
	/// four-argument constructor or a subclass that sets them.
	/// </summary>
	public PopupBuilder() { }

	public PopupBuilder( ButtonCountType buttonCount, string title, string confirm, string cancel )
	{
		popup = new PopupInfos();
		callbacks = new List<EventDelegate>();
		this.title = title;
		this.buttonCount = buttonCount;
		this.confirm = confirm;
		this.cancel = cancel;
	}

	/// <summary>
	/// 팝업 제목을 반환한다.
	/// </summary>
	/// <returns></returns>
	public virtual string GetTitle() { return title; }

	/// <summary>
	/// 팝업을 건네받은 Content_Parent에 인스턴스한다.
	/// </summary>
	/// <param name="content_parent"></param>
	public virtual void Show( Transform content_parent, Transform button_parent, Transform image_parent, bool isException )
	{
		popup.Create( content_parent, button_parent, callbacks, isException );
	}

    /// <summary>
    /// 팝업을 통해 동작시킬 콜백들을 등록한다.
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public virtual PopupBuilder AddCallback(params EventDelegate[] callback)
	{
		// Callbacks are appended in argument order after any already registered, and Show passes
		// them on in that order.
		for( int i = 0; i < callback.Length; ++i )
		{
			callbacks.Add( callback[ i ] );
		}
		return this;
	}
	
	/// <summary>
	/// 팝업에 배치될 버튼 셋을 가져온다.
	/// </summary>
	/// <param name="option_text"></param>
	/// <param name="option_icon"></param>
	/// <returns></returns>
	public virtual List<PopupButtonInfo> GetButtons( string option_text, string option_icon )
	{
		List<PopupButtonInfo> tmp_buttons = new List<PopupButtonInfo>();

		tmp_buttons.Add( new PopupButtonInfo( PopupButtonStyle.POSITIVE_SMALL, confirm, string.Empty, string.Empty ) );

		// Confirm always comes first. Cancel is added only when the count ranks above ONE, which
		// relies on the enum's numeric order.
		if( buttonCount > ButtonCountType.ONE )
		{
			tmp_buttons.Add( new PopupButtonInfo( PopupButtonStyle.NEGATIVE_SMALL, cancel, string.Empty, string.Empty ) );
		}

		return tmp_buttons;
	}

	/// <summary>
	/// 팝업에 배치될 세부 항목 셋을 가져온다.
	/// </summary>
	/// <param name="message1"></param>
	/// <param name="message2"></param>
	/// <param name="icon"></param>
	/// <returns></returns>
	public virtual List<PopupSubstanceInfo> GetSubstances( string message1, string message2, string icon )
	{
		// The base builder has no content items, and subclasses override this to supply them.
		return null;		
	}

	/// <summary>
	/// 팝업 내 배치 될 이미지셋을 가져온다.
	/// </summary>
	/// <param name="format"></param>
	/// <param name="spriteName"></param>
	/// <param name="texture"></param>
	/// <returns></returns>
	public virtual PopupImageInfo GetImage( PopupImageFormat format, string spriteName, Texture2D texture )
	{
		return new PopupImageInfo(format,spriteName,texture);
	}
}

/*
 * Drives one shared popup window. Each public show method builds a PopupBuilder subtype with its
 * texts and wrapped callbacks and routes the close button and background shade to a handler; Show
 * then clears the old content and lets the builder fill the content, button and image pivots.
 * InitConnectObject must run before any show method because it binds the child widgets they use,
 * and the static inst property must be assigned from outside. Button callbacks are wrapped so that
 * only the first press after each Show runs. The popup also records the observer toggle and play
 * mode picked in its option buttons, and every Show resets both.
 */
using UnityEngine;
using System.Collections;
using System;
using BlackSurvival.Model;

public class PopUpControl : MonoBehaviour
{

	UILabel title_label;
	UISprite bg;

	private Transform contentParent;
	private Transform buttonParent;
	private Transform imageParent;

	private PopupBuilder builder;
	private FadeControl fadeControl;
	private UIEventTrigger shadeTrigger;
	private UIButton closeButton;
	private UIInput input;
	private EventDelegate.Callback cancelCallback;
	private UIAtlas titleAtlas;

	// ------------------------- 팝업 variable ------------------------------
	// 관전
	private bool mIsObserver = false;
	/// <summary>
	/// True while the observer toggle in the current popup is on. Every Show resets it to false.
	/// </summary>
	public bool isObserver
	{
		get
		{
			return mIsObserver;
		}
	}
	// 방만들기 게임모드
	private PlayMode mSelectedMode = PlayMode.NONE;
	/// <summary>
	/// Mode picked in the current popup's mode buttons. It stays NONE until one is switched on, and
	/// every Show resets it.
	/// </summary>
	public PlayMode selectedMode
	{
		get
		{
			return mSelectedMode;
		}
	}
	// -------------------------------------------------------------------- //


	private bool isException = false;
	/// <summary>
	/// Set by the first wrapped callback that runs and cleared by Show, so one popup accepts only
	/// one button press.
	/// </summary>
	private bool isClick = false;

	private static PopUpControl instance;
	/// <summary>
	/// Assigned from outside. The wrapped callbacks read isClick through this static instance, and
	/// the chainable methods return it rather than this.
	/// </summary>
	public static PopUpControl inst
	{
		set
		{
			instance = value;
		}
		get
		{
			return instance;
		}
	}

	public void InitConnectObject ()
	{
		title_label = GameUtil.Bind<UILabel>(transform, "Default/Label_Title");
		bg = GameUtil.Bind<UISprite>(transform, "Default/Bg");
		buttonParent = transform.FindChild ("ButtonPivot");
		contentParent = transform.FindChild ("ContentPivot");
		imageParent = transform.FindChild ("ImagePivot");
		// Starts with a plain PopupBuilder so builder is not null before the first popup is
		// opened.
		builder = new PopupBuilder ();
		fadeControl = GetComponent<FadeControl> ();
		shadeTrigger = GameUtil.Bind<UIEventTrigger>(this.transform, "Back_Shade");
		closeButton = GameUtil.Bind<UIButton>(this.transform, "Default/Btn_Close");
		// The close button starts hidden. Only the purchase popups switch it on, and the mail
		// popups leave it as it was.
		closeButton.gameObject.SetActive (false);
		input = GameUtil.Bind<UIInput>(this.transform, "PopupInput");
		cancelCallback = null;
		titleAtlas = Resources.Load ("Atlas/Title",typeof(UIAtlas)) as UIAtlas;

		mIsObserver = false;
		mSelectedMode = PlayMode.NONE;

		isException = false;
		isClick = false;

		// In the Title scene, the shade, close button and background take their sprites from the
		// Title atlas loaded above.
		if(Application.loadedLevelName.Equals("Title")){
			shadeTrigger.transform.GetComponent<UISprite>().atlas = titleAtlas;
			closeButton.GetComponent<UISprite>().atlas = titleAtlas;
			bg.atlas = titleAtlas;
		}

	}

	/// <summary>
	/// Takes a ready-made builder. Unlike the other show methods, it sets neither the close-button
	/// visibility nor the shade and close handlers, so those remain as the previous popup left
	/// them.
	/// </summary>
	public void Open (PopupBuilder builder, EventDelegate.Callback confirmCallback = null, EventDelegate.Callback cancelCallback = null)
	{
		this.builder = builder;
		this.cancelCallback = cancelCallback;
		builder.AddCallback (checkCallback(confirmCallback), checkCallback(cancelCallback));
		Show ();
	}

	public void AlertNoCallback (string message) {
		closeButton.gameObject.SetActive(false);
		// checkCallback(null) returns null, so the OK button gets no callback of its own and the
		// shade only closes the popup.
		builder = new SimplePopup (ButtonCountType.ONE, LocalizationDB.Dynamic ("알림"), message, "확인", "취소")
			.AddCallback (checkCallback(null));
		SetAllCloseCallback (null);
		Show ();
	}

	public void Warning (string message) {
		closeButton.gameObject.SetActive(false);
		builder = new SimplePopup (ButtonCountType.ONE, LocalizationDB.Dynamic ("경고"), message, "확인", "취소")
			.AddCallback (checkCallback(null));
		SetAllCloseCallback (null);
		Show ();
	}

	/// <summary>
	/// Same as Alert, except the callback is also routed to the shade and close button, so
	/// dismissing the error still runs it.
	/// </summary>
	public void Error (string title, string message = "", EventDelegate.Callback callback = null) {
		closeButton.gameObject.SetActive(false);
		builder = new SimplePopup (ButtonCountType.ONE, title, message, "확인", "취소")
			.AddCallback (checkCallback(callback));
		SetAllCloseCallback (callback);
		Show ();
	}

	/// <summary>
	/// The callback runs only from the button. Dismissing through the shade just closes the popup.
	/// </summary>
	public void Alert (string title, string message = "", EventDelegate.Callback callback = null) {
		closeButton.gameObject.SetActive(false);
		builder = new SimplePopup (ButtonCountType.ONE, title, message, "확인", "취소")
			.AddCallback (checkCallback(callback));
		SetAllCloseCallback (null);
		Show ();
	}

	/// <summary>
	/// Opens with no callback and returns the instance so addCallBack can be chained onto it.
	/// </summary>
	public PopUpControl Open (string title, string message = "") {
		closeButton.gameObject.SetActive(false);
		builder = new SimplePopup (ButtonCountType.ONE, title, message, "확인", "취소");
		SetAllCloseCallback (null);
		Show ();
		return instance;
	}

	/// <summary>
	/// Adds the confirm callback to the current builder. Unless onlyConfirm is set, the same
	/// callback also runs when the shade or close button dismisses the popup.
	/// </summary>
	public PopUpControl addCallBack(EventDelegate.Callback callback, bool onlyConfirm){
		builder.AddCallback (checkCallback(callback));
		if (!onlyConfirm)
			SetAllCloseCallback (callback);
		return instance;
	}

	/// <summary>
	/// Confirm goes to the builder, while cancel goes to the builder and also to the shade and
	/// close button.
	/// </summary>
	public PopUpControl addCallBack (EventDelegate.Callback confirmCallback, EventDelegate.Callback cancelCallback) {
		builder.AddCallback (checkCallback(confirmCallback), checkCallback(cancelCallback));
		SetAllCloseCallback (cancelCallback);
		return instance;
	}

	public void TwoButtonAlert (string title, string message = "", EventDelegate.Callback confirmCallback = null, EventDelegate.Callback cancelCallback = null) {
		closeButton.gameObject.SetActive(false);
		builder = new SimplePopup (ButtonCountType.TWO, title, message, "확인", "취소")
			.AddCallback (checkCallback(confirmCallback), checkCallback(cancelCallback));
		SetAllCloseCallback (cancelCallback);
		Show ();
	}

	public void CustomSimplePopup (ButtonCountType buttonCount, string title, string message, string confirm, string cancel, EventDelegate.Callback confirmCallback = null, EventDelegate.Callback cancelCallback = null)
	{
		closeButton.gameObject.SetActive(false);
		builder = new SimplePopup (buttonCount, title, message, confirm, cancel)
			.AddCallback (checkCallback(confirmCallback), checkCallback(cancelCallback));
		SetAllCloseCallback (cancelCallback);
		Show ();
	}

	public void CustomImagePopup (ButtonCountType buttonCount, string title, string message1, string message2, PopupImageFormat imageFormat, 
		object spriteName, string confirm, string cancel, EventDelegate.Callback confirmCallback = null,
		EventDelegate.Callback cancelCallback = null)
	{
		closeButton.gameObject.SetActive(false);
		builder = new ImagePopup (buttonCount, title, message1, message2, imageFormat, spriteName, confirm, cancel)
			.AddCallback (checkCallback(confirmCallback), checkCallback(cancelCallback));
		SetAllCloseCallback (cancelCallback);
		Show ();
	}

	public void RoulettePopup (string title, string message1, string message2, PopupImageFormat imageFormat, object spriteName, EventDelegate.Callback callback = null)
	{
		closeButton.gameObject.SetActive (false);
		builder = new ImagePopup (ButtonCountType.ONE, title, message1, message2, imageFormat, spriteName, "확인", "취소")
			.AddCallback (checkCallback (callback));
		SetAllCloseCallback (callback);
		Show ();
	}

	/// <summary>
	/// The purchase popups show the close button but never attach their callback to dismissal, so
	/// closing by shade or button only fades out.
	/// </summary>
	public void PurcharseSpritePopup(string title, string message1, string message2, object price, PurchaseMethod priceType ,string spriteName, EventDelegate.Callback callback) {
		closeButton.gameObject.SetActive(true);
		builder = new PurchasePopup(ButtonCountType.ONE, title, message1, message2, price.ToString(), priceType, PopupImageFormat.SPRITE, spriteName , "구매하기", "취소", string.Empty).AddCallback(checkCallback(callback));
		SetAllCloseCallback(null);
		Show();
	}

	public void PurcharseCustomSpritePopup(string title, string message1, string message2, object price, PurchaseMethod priceType ,string spriteName, string customAtlas, EventDelegate.Callback callback) {
		closeButton.gameObject.SetActive(true);
		// Differs from PurcharseSpritePopup only in passing string.Empty where that method passes
		// its cancel text, and customAtlas where it passes string.Empty.
		builder = new PurchasePopup(ButtonCountType.ONE, title, message1, message2, price.ToString(), priceType, PopupImageFormat.SPRITE, spriteName , "구매하기", string.Empty, customAtlas).AddCallback(checkCallback(callback));
		SetAllCloseCallback(null);
		Show();
	}

	public void PurcharseCharacterPopup (string title, string message, object price, PurchaseMethod priceType, int characterClass, EventDelegate.Callback callback)
	{
		closeButton.gameObject.SetActive (true);
		builder = new PurchasePopup (ButtonCountType.ONE, title, string.Empty, message, price.ToString (), priceType, PopupImageFormat.CHARACTER, characterClass, "구매하기", "취소", string.Empty).AddCallback (checkCallback(callback));
		SetAllCloseCallback (null);
		Show ();
	}

	public void PurcharseSkinPopup (string title, string message, object price, PurchaseMethod priceType, int skinCode, EventDelegate.Callback callback) {
		closeButton.gameObject.SetActive (true);
		builder = new PurchasePopup (ButtonCountType.ONE, title, string.Empty, message, price.ToString (), priceType, PopupImageFormat.SKIN, skinCode, "구매하기", "취소", string.Empty).AddCallback (checkCallback(callback));
		SetAllCloseCallback (null);
		Show ();
	}

	public void MailPopup(ButtonCountType buttonCount, string title, string message1, string desc, string iconSprite, PopupImageFormat imageFormat, object spriteName, EventDelegate.Callback confirmCallback = null, EventDelegate.Callback cancelCallback = null) {
		// Mail popups leave the close button's visibility untouched, so it stays as the last popup
		// set it.
		builder = new MailPopup(buttonCount, title, message1, desc, iconSprite, imageFormat , spriteName, "확인", "삭제", string.Empty).AddCallback(checkCallback(confirmCallback), checkCallback(cancelCallback));
		SetAllCloseCallback(cancelCallback);
		Show();
	}

	public void NoticeMailPopup(ButtonCountType buttonCount, string title, string message1, string desc, string iconSprite, PopupImageFormat imageFormat, object spriteName, EventDelegate.Callback confirmCallback = null, EventDelegate.Callback cancelCallback = null) {
		builder = new MailPopup(buttonCount, title, message1, desc, iconSprite, imageFormat , spriteName, "확인", "삭제", string.Empty).AddCallback(checkCallback(confirmCallback), checkCallback(cancelCallback));
		// Unlike MailPopup, the cancel callback is not attached to the shade or close button.
		SetAllCloseCallback(null);
		Show();
	}

	public void MailCustomSpritePopup(ButtonCountType buttonCount, string title, string message1, string desc, string iconSprite, PopupImageFormat imageFormat, object spriteName, string customAtlas, EventDelegate.Callback confirmCallback = null, EventDelegate.Callback cancelCallback = null) {
		builder = new MailPopup(buttonCount, title, message1, desc, iconSprite, imageFormat , spriteName, "확인", "삭제", customAtlas).AddCallback(checkCallback(confirmCallback), checkCallback(cancelCallback));
		SetAllCloseCallback(cancelCallback);
		Show();
	}

	public void InputPopup (string title, string confirm_text, bool isException, EventDelegate.Callback confirmCallback = null, EventDelegate.Callback cancelCallback = null) {
		closeButton.gameObject.SetActive(false);
		builder = new InputPopup (ButtonCountType.TWO, title, confirm_text, "취소")
			.AddCallback (checkCallback(confirmCallback), checkCallback(cancelCallback));
		// Must be set before SetAllCloseCallback, which reads it and then clears it. While it is
		// set, the shade and close button run only the raw cancel callback instead of closing.
		this.isException = isException;
		SetAllCloseCallback (cancelCallback);
		Show ();
	}

	public void CreateRoomPopup(EventDelegate.Callback callback) {
		closeButton.gameObject.SetActive(false);
		// Only the confirm side gets a callback, and checkCallback(null) leaves cancel empty.
		builder = new CreateRoomPopup(ButtonCountType.TWO, LocalizationDB.Dynamic("새 대전을 시작해보자"), "생성", "취소")
			.AddCallback(checkCallback (callback), checkCallback(null));
		SetAllCloseCallback(null);
		Show();
	}

	public void RandomCodePopup (string title, int randomCode, string confirm_text, bool isException, EventDelegate.Callback confirmCallback = null, EventDelegate.Callback cancelCallback = null) {
		closeButton.gameObject.SetActive(false);
		builder = new RandomCodePopup (ButtonCountType.TWO, title, randomCode.ToString(), confirm_text, "취소")
			.AddCallback (checkCallback(confirmCallback), checkCallback(cancelCallback));
		this.isException = isException;
		SetAllCloseCallback (cancelCallback);
		Show ();
	}

	private void Show()
	{
		// Children left from the previous popup are removed from all three pivots before the
		// builder fills them again.
		if (contentParent.childCount > 0) {
			RemoveAll (contentParent);
		}
		if (buttonParent.childCount > 0){
			RemoveAll (buttonParent);
		}
		if (imageParent.childCount > 0) {
			RemoveAll (imageParent);
		}
		title_label.text = builder.GetTitle ();
		builder.Show (contentParent, buttonParent, imageParent, isException);
		// A fade in progress is handed to FadeInAfterCancelFadeOut. Otherwise the object is simply
		// activated.
		if (IsFading ()) {
			fadeControl.FadeInAfterCancelFadeOut ();
		} else {
			gameObject.SetActive (true);
		}
		StartCoroutine (ResetPosition ());
		CheckLoadingPanel ();

		// Per-popup state is reset last, so earlier toggles, a chosen mode or a previous click
		// never carry over to the new popup.
		mIsObserver = false;
		isClick = false;
		mSelectedMode = PlayMode.NONE;
	}

	/// <summary>
	/// Wraps a callback so it runs at most once per popup. The first call sets isClick on the
	/// shared instance, and later calls from any wrapped button log a warning and return until Show
	/// clears the flag. A null callback yields null rather than an empty wrapper.
	/// </summary>
	private EventDelegate checkCallback(EventDelegate.Callback callback) {
		if(callback == null){
			return null;
		}else{
			return new EventDelegate (delegate() {
				if(inst.isClick){
					ArchLogger.Warning("[PopupControl]Already Click");
					return;
				}else{
					inst.isClick = true;
				}
				callback();
			});
		}
	}

	/// <summary>
	/// Normal case: the shade and close button are reset to ClosePopUp alone, then the wrapped
	/// callback is appended, so a dismissal both fades out and runs it.
	/// </summary>
	private void SetAllCloseCallback (EventDelegate.Callback callback) {
		cancelCallback = callback;
		if (!isException) {
			EventDelegate.Set (closeButton.onClick, ClosePopUp);
			EventDelegate.Set (shadeTrigger.onClick, ClosePopUp);
			if (callback != null) {
				closeButton.onClick.Add (checkCallback(callback));
				shadeTrigger.onClick.Add (checkCallback(callback));
			}
		} else {
			// The exception case is one-shot. The flag is cleared here, and the handlers are
			// replaced by the raw callback, with no ClosePopUp and no single-press wrapper.
			isException = false;
			EventDelegate.Set (closeButton.onClick, callback);
			EventDelegate.Set (shadeTrigger.onClick, callback);
		}
	}

	/// <summary>
	/// Hides the popup at once, skipping the fade and click sound that ClosePopUp uses.
	/// </summary>
	public void CloseForceInException(){
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
		}
	}

	public bool IsOpen () {
		if (gameObject.activeSelf)
			return true;
		return false;
	}

	public bool IsFading () {
		// Without a FadeControl, the popup never counts as fading.
		if (fadeControl == null)
			return false;
		if (fadeControl.isFading)
			return true;
		return false;
	}

	public void ClosePopUp()
	{
		// A close request during a fade is ignored, so repeated clicks cannot restart the
		// fade-out.
		if(IsFading() == true)
			return;

		if (SoundManager.Instance != null)
			SoundManager.Instance.PlaySoundFX (SoundFXType.UI_BTN);
		fadeControl.FadeOut ();
	}

	IEnumerator ResetPosition () {
		// Waits 0.01 s, then has the UIGrid reposition the buttons the builder added during Show.
		yield return new WaitForSeconds (0.01f);
		buttonParent.GetComponent<UIGrid>().Reposition ();
	}

	private void RemoveAll (Transform selectParent) {
		// Unity defers Destroy to the end of the frame, so childCount stays the same during the
		// loop and each index still refers to an existing child.
		for (int i = 0; i < selectParent.childCount; i++) {
			Destroy (selectParent.GetChild (i).gameObject);
		}
	}

	public string GetInputValue () {
		return input.value;
	}

	public void ClearInput () {
		input.value = string.Empty;
	}

	public void CheckLoadingPanel()
	{
		// The lobby loading indicator is turned off only while the game is in LOBBY mode, and
		// nothing happens elsewhere.
		if (GlobalData.ModeStatus == GameMode.LOBBY) {
			Lobby_Request_Manager.Instance.LoadingOff ();
		}
	}


	#region 팝업 관련

	public void OnClickObserver(bool toggle)
	{
		ArchLogger.DebugHighlight ("[PopUpControl.OnClickObserver] toggle = {0}", toggle);
		// Stores the toggle as given, and the next Show resets it to false.
		mIsObserver = toggle;
	}

	public void OnClickMode(bool toggle, ButtonProperty property)
	{
		if (null == property)
		{
			ArchLogger.Error("[PopUpControl.OnClickMode] property is null");
		}
		// Only a toggle switched on changes the mode, by casting the button's optionNumber to
		// PlayMode. A toggle switched off leaves the earlier choice in place.
		if (toggle == true)
		{
			mSelectedMode = (PlayMode)property.optionNumber;
			ArchLogger.DebugHighlight("[PopUpControl.OnClickMode] selectedMode = {0}", mSelectedMode);
		}
	}
	#endregion

}

/*
 * Drives one NGUI event-notification panel whose child layers are looked up by name once in the
 * constructor. SetEventEffectTypeAndShowEffect stores the event's type, character number,
 * nickname, skill name and damage text, resets every layer, and starts a DOTween slide in from x =
 * 1280. When that slide completes, AddQueueEventEffectMethod adds timed entries to the
 * DelegateQueueControl that call Step1, Step2 and Step3 for the stored type, and each type's last
 * entry calls MoveExit. MoveExit slides the panel to x = -500 and then ActvieFale hides it and
 * marks the queue as finished. The stored event fields are the shared state that every step reads,
 * so they must be set before the slide starts.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class EventEffectUI {

	/// <summary>
	/// Root of the panel; every child below is found under its transform, and MoveAppear/MoveExit
	/// move it along x.
	/// </summary>
	private GameObject	ParentObj;
	private Transform	ParentTransform;

	/// <summary>
	/// Same transform as objEventMain ("SpriteMain").
	/// </summary>
	private Transform	EventImgTransform;
	private Transform	transEventBackBar;
	private Transform	transEventAdd;
	private Transform	transEventCover;
	private Transform	transEventCircle;

	/// <summary>
	/// Each visual layer (main, add, cover, circle) is a GameObject carrying a UISprite and usually
	/// a UISpriteAnimation; a layer shows either a fixed sprite with its animation disabled or a
	/// frame animation chosen by name prefix.
	/// </summary>
	private GameObject	objEventDesc;
	private GameObject	objEventBG;
	private GameObject	objEventMain;
	private GameObject	objEventCover;
	private GameObject	objEventCircle;
	private GameObject	objEventAdd;
	private GameObject	objEventBackBar;

	private UISprite	sprEventDesc;
	private UISprite	sprEventBG;
	private UISprite	sprEventMain;
	private UISprite	sprEventCover;
	private UISprite	sprEventCircle;
	private UISprite	sprEventAdd;
	private UISprite	sprEventBackBar;

	private UILabel		lbEventDesc;
	private UILabel 	damage;
	private GameObject	miss;

	private UISpriteAnimation aniEventMain;
	private UISpriteAnimation aniEventCover;
	private UISpriteAnimation aniEventAdd;
	private UISpriteAnimation aniEventCircle;

	/// <summary>
	/// Timed callback queue found on the child "QueueEffectControl"; AddQueueEventEffectMethod
	/// fills it and ActvieFale sets its IsEndExcute flag.
	/// </summary>
	private DelegateQueueControl eventQueue;

	/// <summary>
	/// Starts as NONE and is overwritten per event; it picks the bar colour, the queued steps, each
	/// step's visuals and the sound.
	/// </summary>
	private EventEffectType	eventEffectType;

	/// <summary>
	/// Used as a five-digit zero-padded suffix on the character portrait name, so 12 gives
	/// "Fx_Event_Attack_Char_00012".
	/// </summary>
	private int eventCharImgNumb;

	/// <summary>
	/// Shown bold in the damage label for ATTACKED and ATTACKED_CRITICAL; for ATTACKED an empty
	/// value also shows the miss object.
	/// </summary>
	private string damage_text;
	private string name_text;
	private string skill_name;

	/// <summary>
	/// Every child named here must exist under pParent, because each FindChild result is
	/// dereferenced at once and a missing child ends in a NullReferenceException.
	/// </summary>
	public EventEffectUI( GameObject pParent,int _nNum )
	{
		ParentObj = pParent;
		ParentTransform = ParentObj.transform;
		eventCharImgNumb = 0;

		eventEffectType = EventEffectType.NONE;

		// The queue component is read from its own child object, not from pParent itself.
		eventQueue = ParentTransform.FindChild("QueueEffectControl").GetComponent<DelegateQueueControl>();
		
		objEventDesc = ParentTransform.FindChild ("LabelBack").gameObject;
		sprEventDesc = objEventDesc.GetComponent<UISprite> ();
		lbEventDesc = sprEventDesc.transform.FindChild ("Label").GetComponent<UILabel> ();
		
		objEventBG = ParentTransform.FindChild("SpriteBack").gameObject;
		sprEventBG = objEventBG.GetComponent<UISprite>();

		EventImgTransform = ParentTransform.FindChild("SpriteMain");
		objEventMain = EventImgTransform.gameObject;
		sprEventMain = objEventMain.GetComponent<UISprite>();
		aniEventMain = objEventMain.GetComponent<UISpriteAnimation>();

		transEventCover = ParentTransform.FindChild("SpriteCover");
		objEventCover = transEventCover.gameObject;
		sprEventCover = objEventCover.GetComponent<UISprite>(); 
		aniEventCover = objEventCover.GetComponent<UISpriteAnimation>();

		transEventCircle = ParentTransform.FindChild ("SpriteCircle");
		objEventCircle = transEventCircle.gameObject;
		sprEventCircle = objEventCircle.GetComponent<UISprite> ();
		aniEventCircle = objEventCircle.GetComponent<UISpriteAnimation> ();

		objEventAdd = ParentTransform.FindChild ("SpriteAdd").gameObject;
		transEventAdd = ParentTransform.FindChild("SpriteAdd");
		sprEventAdd = transEventAdd.GetComponent<UISprite>();
		aniEventAdd = transEventAdd.GetComponent<UISpriteAnimation>();

		objEventBackBar = ParentTransform.FindChild ("SpriteBar").gameObject;
		transEventBackBar = ParentTransform.FindChild ("SpriteBar");
		sprEventBackBar		= transEventBackBar.GetComponent<UISprite> ();

		// The damage label comes through GameUtil.Bind by name "Damage", while the miss marker is
		// a plain child object toggled on and off.
		damage = GameUtil.Bind<UILabel> (ParentTransform, "Damage");
		miss = ParentTransform.FindChild ("Miss").gameObject;
	}

	// 오브젝트 값을 초기화하는 함수입니다.
	public void InitObejctStatus() {

		// Hides every layer and the background and description, so only what the step callbacks
		// turn on is visible; the circle's sprite and animation are re-enabled by ShowAniCircle.
		objEventMain.SetActive( false );
		objEventAdd.SetActive( false );
		objEventCover.SetActive( false );
		objEventCircle.SetActive( false );

		objEventBG.SetActive( false );
		objEventDesc.SetActive( false );

		sprEventMain.enabled = false;
		sprEventAdd.enabled = false;
		sprEventCover.enabled = false;

		aniEventMain.enabled = false;
		aniEventAdd.enabled = false;
		aniEventCover.enabled = false;

		// Step callbacks move these sprites per type (INJURY sends the main sprite to x = -574,
		// for example), so the defaults are restored before each event.
		sprEventMain.transform.localPosition = new Vector2( 50, 0 );
		sprEventAdd.transform.localPosition = new Vector2( 51, 1 );
		sprEventCover.transform.localPosition = new Vector2( 50, 0 );

		lbEventDesc.text = string.Empty;
		damage.text = string.Empty;
		miss.SetActive (false);

		// Each tween component is read and disabled only when it is present, so objects that never
		// had an alpha or position tween are skipped without error.
		if( sprEventDesc.GetComponent<TweenAlpha>() != null )
			sprEventDesc.GetComponent<TweenAlpha>().enabled = false;

		if( sprEventMain.GetComponent<TweenAlpha>() != null )
			sprEventMain.GetComponent<TweenAlpha>().enabled = false;

		if( sprEventAdd.GetComponent<TweenAlpha>() != null )
			sprEventAdd.GetComponent<TweenAlpha>().enabled = false;

		if( sprEventMain.GetComponent<TweenPosition>() != null )
			sprEventMain.GetComponent<TweenPosition>().enabled = false;

		if( sprEventAdd.GetComponent<TweenPosition>() != null )
			sprEventAdd.GetComponent<TweenPosition>().enabled = false;

		if( lbEventDesc.GetComponent<TweenAlpha>() != null )
			lbEventDesc.GetComponent<TweenAlpha>().enabled = false;

		if( sprEventCover.GetComponent<TweenAlpha>() != null )
			sprEventCover.GetComponent<TweenAlpha>().enabled = false;

		if( sprEventCover.GetComponent<TweenAlpha>() != null )
			sprEventCover.GetComponent<TweenAlpha>().enabled = false;

		// ANYONE_DIE Step2 turns the portrait grey, so the next event starts in colour.
		if (sprEventMain.IsGrayScale ())
			sprEventMain.GrayScale (false);

		// Reads eventEffectType, so the type must already be set, as
		// SetEventEffectTypeAndShowEffect does before calling this.
		InitBarColor();
	}

	private void InitBarColor() {
		// Picks one of three sprite families for the box, background and bar; NONE shares red with
		// the attack types, and a type not listed leaves the previous sprites in place.
		switch (eventEffectType) {
			
		case EventEffectType.NONE:
		case EventEffectType.ATTACKED:
		case EventEffectType.ATTACKED_CRITICAL:
		case EventEffectType.INJURY:
			SetBarColor( BgBarColor.RED );
			break;

		case EventEffectType.BROKEN_WEAPON:
		case EventEffectType.NOISY:
		case EventEffectType.SCREAM:
		case EventEffectType.GUN_SHOT_SOUND:
			SetBarColor( BgBarColor.BLUE );
			break;

		case EventEffectType.ANYONE_DIE:
		case EventEffectType.BAN_MAP_SIREN:
		case EventEffectType.HALF_BROKEN_WEAPON:
			SetBarColor( BgBarColor.YELLOW );
			break;
		}
	}

	// true or false값으로 현재 GameObject의 active값을 처리합니다.
	public void SetActive( bool flagOn ) {
		// Toggles the whole panel, including the bar and queue child.
		ParentObj.SetActive( flagOn );
	}

	/// <summary>
	///  이벤트 효과 단계 정보를 설정하고 효과를 보여주는 함수입니다.
	/// </summary>	
	public void SetEventEffectTypeAndShowEffect( EventEffectData data, float anchor ) {

		// 이벤트 타입을 설정합니다.
		eventEffectType = data.GetEventType();
		// 이벤트 사용 캐릭터 번호를 설정합니다.
		eventCharImgNumb = data.GetCharNum();

		// Nickname and skill name are held until Step1 or Step2 formats them into the localized
		// description.
		name_text = data.GetNickName ();
		skill_name = data.GetSkillName ();

		// Only the attack steps read this value.
		damage_text = data.GetDamage ();

		// 오브젝트들의 상태를 초기화합니다.
		InitObejctStatus();
		// 분류된 이벤트에 대한 설명입니다.
		MoveAppear( anchor );
	}

	// 현재 이벤트의 설정된 프레임을 넘긴다.
	public DelegateQueueControl GetEventEffectStep() {
		// Hands out the queue itself, so a caller can read its state, such as the flag set in
		// ActvieFale.
		return eventQueue;
	}

	public GameObject GetGameObject() {
		return ParentObj;
	}

	// UIWidget의 위치를 업데이트 합니다. 부모 개체의 위치 등으로 인해 레이아웃이 변경될 때 업데이트 해야합니다.
	public void UpdateWidget() {
		// Re-evaluates the root UIWidget's anchors after the parent layout changes.
		ParentObj.GetComponent<UIWidget>().UpdateAnchors();
	}

	private string GetStringPrefix( PrefixType nType ) {

		// A prefix type not listed returns the empty string, so an animation given it would have
		// no name prefix.
		string strResult = string.Empty;

		switch( nType )
		{
		case PrefixType.ATTACKTED_CHAR:
			strResult = "Fx_Event_Attack_Char_";
			break;
		case PrefixType.ATTACKED_LIGHT:
			strResult = "Fx_Event_Attack_Light_";
			break;
		case PrefixType.ATTACKED_SPARK:
			strResult = "Fx_Event_Attack_Spark_";
			break;
		case PrefixType.BROKEN_LIGHT:
			strResult = "Fx_Event_Destroy_Flare_";
			break;
		case PrefixType.BROKEN_SWORD:
			strResult = "Fx_Event_Destroy_Sword_";
			break;
		case PrefixType.GUN:
			strResult = "Fx_Event_Gunfire_Gun_";
			break;
		case PrefixType.GUN_FIRE_BULLET:
			strResult = "Fx_Event_Gunfire_Bullet_";
			break;
		case PrefixType.GUN_FIRE_FLASH:
			strResult = "Fx_Event_Gunfire_Flash_";
			break;
		case PrefixType.MURDER_BLOOD:
			strResult = "Fx_Event_Murder_Blood_";
			break;
		case PrefixType.NOISY:
			strResult = "Fx_Event_Pic_Noisy_";
			break;
		case PrefixType.SIREN:
			strResult = "Fx_Event_Siren_";
			break;
		case PrefixType.SKULL:
			strResult = "Fx_Event_Wound_Skull_";
			break;
		case PrefixType.SPEAKER:
			strResult = "Fx_Event_Scream_Speaker_";
			break;
		case PrefixType.SPEAKER_LIGHT:
			strResult = "Fx_Event_Scream_Light_";
			break;
		case PrefixType.WOUND_LINE:
			strResult = "Fx_Event_Wound_Line_";
			break;
		}

		return strResult;
	}

	// 이벤트 타입에 따라서 보여줄 이펙트와 각 단계별 딜레이를 주는 함수입니다.
	public void AddQueueEventEffectMethod() {

		// The description stays shown through every step; the damage text is cleared so an earlier
		// value is not shown again.
		objEventDesc.SetActive( true );
		damage.text = string.Empty;

		// Entries are added in the order they run, each pairing a time value with a callback;
		// every listed case ends with MoveExit, while NONE adds nothing, so no exit is queued and
		// the panel stays on screen.
		switch( eventEffectType )
		{
		case EventEffectType.NOISY:			// 소리가 소란스러웠다 : 모든 모험가
		case EventEffectType.GUN_SHOT_SOUND:
		case EventEffectType.BAN_MAP_SIREN:
			eventQueue.addEntry( 0.0f,	() => { Callback_EventEffect_Step1( 0.0f ); } );
			eventQueue.addEntry( 2.5f,	() => { MoveExit(); } );
			break;
		case EventEffectType.ATTACKED:
			// ATTACKED is the only type that passes a non-zero option to Step1, where it is
			// forwarded to the alpha tween on the add layer.
			eventQueue.addEntry( 0.0f,	() => { Callback_EventEffect_Step1( 0.5f ); } );
			eventQueue.addEntry( 0.5f,	() => { Callback_EventEffect_Step2( 0.0f ); } );
			eventQueue.addEntry( 2.0f,	() => { MoveExit(); } );
			break;
		case EventEffectType.ATTACKED_CRITICAL:
			eventQueue.addEntry( 0.0f,	() => { Callback_EventEffect_Step1( 0.0f ); } );
			eventQueue.addEntry( 0.5f,	() => { Callback_EventEffect_Step2( 0.0f ); } );
			eventQueue.addEntry( 2.0f,	() => { MoveExit(); } );
			break;
		case EventEffectType.BROKEN_WEAPON:
			eventQueue.addEntry( 0.0f,	() => { Callback_EventEffect_Step1( 0.0f ); } );
			eventQueue.addEntry( 0.3f,	() => { Callback_EventEffect_Step2( 0.0f ); } );
			eventQueue.addEntry( 2.5f,	() => { MoveExit(); } );
			break;
		case EventEffectType.HALF_BROKEN_WEAPON:
			eventQueue.addEntry( 0.0f,	() => { Callback_EventEffect_Step1( 0.0f ); } );
			eventQueue.addEntry( 0.3f,	() => { Callback_EventEffect_Step2( 0.0f ); } );
			eventQueue.addEntry( 2.0f,	() => { Callback_EventEffect_Step3( 0.0f ); } );
			eventQueue.addEntry( 0.5f,	() => { MoveExit(); } );
			break;
		case EventEffectType.ANYONE_DIE:
			eventQueue.addEntry( 0.0f,	() => { Callback_EventEffect_Step1( 0.0f ); } );
			eventQueue.addEntry( 0.6f,	() => { Callback_EventEffect_Step2( 0.0f ); } );
			eventQueue.addEntry( 2.5f,	() => { MoveExit(); } );
			break;
		case EventEffectType.INJURY:
			eventQueue.addEntry( 0.0f,	() => { Callback_EventEffect_Step1( 0.0f ); } );
			eventQueue.addEntry( 0.4f,	() => { Callback_EventEffect_Step2( 0.0f ); } );
			eventQueue.addEntry( 0.4f,	() => { Callback_EventEffect_Step3( 0.0f ); } );
			eventQueue.addEntry( 2.0f,	() => { MoveExit(); } );
			break;
		case EventEffectType.SCREAM:
			eventQueue.addEntry( 0.0f,	() => { Callback_EventEffect_Step1( 0.0f ); } );
			eventQueue.addEntry( 0.2f,	() => { Callback_EventEffect_Step2( 0.0f ); } );
			eventQueue.addEntry( 0.15f,	() => { Callback_EventEffect_Step3( 0.0f ); } );
			eventQueue.addEntry( 0.5f,	() => { MoveExit(); } );
			break;
		}

		// Called once after all entries for the type are added, which hands the built list to the
		// queue.
		eventQueue.EnqueByTimeTable();
	}

	/// <summary>
	/// Runs as MoveExit's OnComplete, so the panel hides only after it has left the screen, and the
	/// queue is marked as finished.
	/// </summary>
	public void ActvieFale() {
		ParentObj.SetActive( false );
		eventQueue.IsEndExcute = true;
	}

	public void MoveAppear( float anchor )
	{
		// Places the panel at x = 1280 while keeping its y, then slides it to anchor over 0.2 s
		// with snapping on; the steps are queued only in OnComplete, so no effect starts
		// mid-slide.
		ParentObj.transform.localPosition = new Vector2( 1280, ParentObj.transform.localPosition.y );
		objEventBackBar.SetActive (true);
		ParentObj.transform.DOLocalMoveX(anchor, 0.2f, true).OnComplete(AddQueueEventEffectMethod);

		// The sound starts with the slide, not with Step1.
		PlaySound (eventEffectType);
	}

	public void MoveExit()
	{
		// Slides out to x = -500 over 0.2 s, then ActvieFale deactivates the panel.
		ParentObj.transform.DOLocalMoveX( -500f, 0.2f, true ).OnComplete(ActvieFale);
	}

	/// EventEffectType 별로 나누어지는 NGUI 단계입니다.
	// Step 1.
	public void Callback_EventEffect_Step1( float option = 0.0f ) {
		// The bar used during the slide-in is swapped for the background box once the steps begin.
		objEventBackBar.SetActive (false);
		objEventBG.SetActive ( true );

		// An earlier event may have left the main sprite on the profile or EffectTotal atlas, so
		// it is set back to EventEffect before the type's frames are named.
		if (sprEventMain.atlas.name.Equals ("Character_Profile_Atlas") || sprEventMain.atlas.name.Equals ("EffectTotal")) {
			sprEventMain.atlas = Resources.Load ( "Atlas/EventEffect", typeof( UIAtlas ) ) as UIAtlas;
		}

		damage.text = string.Empty;

		// Stops any punch tween still running on the damage label from an earlier hit without
		// snapping it to its end.
		damage.transform.DOKill (false);
		
		switch( eventEffectType ) {
			// 누군가 살해당했다 : 모든 모험가
			case EventEffectType.ANYONE_DIE:
				sprEventAdd.transform.localPosition = new Vector2( 50, 0 );
				sprEventMain.atlas = Resources.Load ( "Atlas/Character_Profile_Atlas", typeof( UIAtlas ) ) as UIAtlas;
				// The portrait comes from the profile atlas loaded just above, named by prefix
				// plus the padded character number.
				SetSprite_Main( string.Format("{0}{1:00000}", GetStringPrefix(PrefixType.ATTACKTED_CHAR), eventCharImgNumb), false );
				ShowAniAdd( PrefixType.MURDER_BLOOD, true, false, 8 );
				SetDesc( string.Format (LocalizationDB.Dynamic("누군가살해되었다"), name_text), false );
				break;
			// 몬스터의 공격이 명중했다.
			case EventEffectType.ATTACKED:
				// NGUI's [b] markup shows the damage in bold; an empty damage_text still leaves
				// the label with only the markup.
				damage.text = string.Format ("[b]{0}[/b]", damage_text);
				damage.transform.DOPunchScale (new Vector3 (2f, 2f, 1f), 0.4f, 1, 1).SetEase(Ease.InExpo);
				// An empty damage value counts as a miss, so the miss object is shown next to the
				// empty damage label.
				if (string.IsNullOrEmpty (damage_text)) {
					miss.SetActive (true);
				}

				sprEventAdd.transform.localPosition = new Vector2( 53, 17 );
				SetSprite_Add( "Fx_Event_Attack_Spark_02" );
				if (string.IsNullOrEmpty (skill_name)) {
					SetDesc (string.Format (LocalizationDB.Dynamic("누구의공격"), name_text), false);
				} else {
					SetDesc (string.Format (LocalizationDB.Dynamic("스킬로공격"), name_text, skill_name), false);
				}
				// The spark set by SetSprite_Add fades in through EffectControl, with option as
				// the value this type passes in.
				EffectControl.Play_Alpha_From_To( objEventAdd, option, 1.0f, 0.2f, UITweener.Style.Once, null, null, null );
				break;
			// 몬스터의 공격이 치명타가 명중했다.
			case EventEffectType.ATTACKED_CRITICAL:
				damage.text = string.Format ("[b]{0}[/b]", damage_text);
				// A critical hit uses a larger punch (4x against 2x) and a longer one (0.6 s
				// against 0.4 s) than a normal hit.
				damage.transform.DOPunchScale (new Vector3 (4f, 4f, 1f), 0.6f, 1, 1).SetEase(Ease.InExpo);
				ShowAniAdd (PrefixType.ATTACKED_SPARK, false, false, 8);
				
				// The description starts empty here and is filled in Step2 once the portrait
				// appears.
				SetDesc(string.Empty, false);
				break;
			// 금지된 맵이 발동됐다. : 모든 모험가 
			case EventEffectType.BAN_MAP_SIREN:
				// The siren frames live on the EffectTotal atlas; the next event's Step1 swaps the
				// atlas back to EventEffect.
				sprEventMain.transform.localPosition = new Vector2( 59, 6 );
				sprEventMain.atlas = Resources.Load ( "Atlas/EffectTotal", typeof( UIAtlas ) ) as UIAtlas;
				ShowAniMain( PrefixType.SIREN, true, true, 8 );
				ShowAniCircle( );
				// Passing BgFlashOn makes the description background blink in a ping-pong loop as
				// well as the text.
				SetDesc( LocalizationDB.Dynamic("금지구역 경보!"), false, true );
				break;
			// 무기가 파괴될 위험이 있다.
			case EventEffectType.HALF_BROKEN_WEAPON:
				ShowAniAdd( PrefixType.BROKEN_LIGHT, false, false, 4 );
				SetDesc( LocalizationDB.Dynamic("무기파괴 위험!"), false );
				break;
			// 무기가 파괴되었다. : "현재이벤트를발생시킨캐릭터"
			case EventEffectType.BROKEN_WEAPON:
				ShowAniAdd( PrefixType.BROKEN_LIGHT, false, false, 4 );
				SetDesc( LocalizationDB.Dynamic("무기가 파괴되었다."), false );
				break;
			// 총 소리가 근처에서 들렸다. : 모든 모험가
			case EventEffectType.GUN_SHOT_SOUND:
				// Gun, flash and bullet layers are placed apart so the bullet can travel from the
				// gun toward the flash.
				sprEventMain.transform.localPosition = new Vector2( 39.6f , 3.4f );
				sprEventCover.transform.localPosition = new Vector2( 80.6f , 38.3f );
				sprEventAdd.transform.localPosition = new Vector2( -39.3f , -3.1f );
				
				ShowAniMain( PrefixType.GUN, true );
				ShowAniCorver( PrefixType.GUN_FIRE_FLASH, false, false, 10 );
				ShowAniAdd( PrefixType.GUN_FIRE_BULLET, false, false, 8 );
				ShowAniCircle( );
				// Moves the bullet from (-39.3, -3.1) to (88.1, -12.6) in one hop of height 4 over
				// 0.5 s, with snapping on.
				sprEventAdd.transform.DOLocalJump (new Vector3 (88.1f, -12.6f), 4.0f, 1, 0.5f, true);

				SetDesc( LocalizationDB.Dynamic("총소리가 들렸다"), false );
				break;
			// Debuf: "현재이벤트를발생시킨캐릭터"
			case EventEffectType.INJURY:
				// Both INJURY layers start off to the left and are nudged by short position
				// tweens; Step2 brings them back into the panel area.
				sprEventMain.transform.localPosition = new Vector2( -574, -21.5f );

				ShowAniAdd( PrefixType.WOUND_LINE, true, false, 2 );
				ShowAniMain( PrefixType.SKULL, true,false, 4 );

				EffectControl.Play_LocalPosition_From_To( sprEventMain.gameObject, 0.1f, new Vector2( -574, -21.5f ), new Vector2( -581.1f, -21.5f ), UITweener.Style.Once, null, null );
				EffectControl.Play_LocalPosition_From_To( sprEventAdd.gameObject, 0.5f, new Vector2( -507.4f, 22.2f ), new Vector2( -744.3f, 22.2f ), UITweener.Style.Once, null, null );
				break;
			// 주변에서 소란스러운 소리가 들렸다 : 모든 모험가
			case EventEffectType.NOISY:
				sprEventMain.transform.localPosition = new Vector2( 64, 7.4f );

				ShowAniMain( PrefixType.NOISY, false, false, 5 );
				SetDesc( LocalizationDB.Dynamic("소란스럽다"), false );
				break;
			// 비명 소리 : 모든 모험가
			case EventEffectType.SCREAM:
				sprEventMain.transform.localPosition = new Vector2( 55.1f, -2.3f );

				// Scream begins with a fixed speaker sprite, so the main animation is disabled
				// until a later step.
				SetSprite_Main( "Fx_Event_Scream_Speaker_01", false );
				SetDesc( LocalizationDB.Dynamic("비명소리가 난다"), false );
				break;
		}
	}


	// Step 2.
	public void Callback_EventEffect_Step2( float option = 0.0f ) {

		// Only the profile atlas is reverted here, because the portrait types set it again in
		// their own branch.
		if( sprEventMain.atlas.name.Equals( "Character_Profile_Atlas" ) ) {
			sprEventMain.atlas = Resources.Load ( "Atlas/EventEffect", typeof( UIAtlas ) ) as UIAtlas;
		}

		switch( eventEffectType ) {
		case EventEffectType.NONE:
			break;
		// 누군가 살해당했다 : 모든 모험가
		case EventEffectType.ANYONE_DIE:
			sprEventMain.atlas = Resources.Load ( "Atlas/Character_Profile_Atlas", typeof( UIAtlas ) ) as UIAtlas;
			// The second portrait is shown in greyscale, while Step1 showed the same portrait in
			// colour.
			SetSprite_Main( string.Format("{0}{1:00000}", GetStringPrefix(PrefixType.ATTACKTED_CHAR), eventCharImgNumb), true );
			ShowAniCircle( );
			break;
		// 내 캐릭터가 공격됐다.
		case EventEffectType.ATTACKED:
			sprEventMain.atlas = Resources.Load ( "Atlas/Character_Profile_Atlas", typeof( UIAtlas ) ) as UIAtlas;

			// The spark shown in Step1 is hidden before the portrait, cover and circle appear.
			objEventAdd.SetActive( false );
			SetSprite_Main( string.Format("{0}{1:00000}", GetStringPrefix(PrefixType.ATTACKTED_CHAR), eventCharImgNumb), false );
			ShowAniCircle( );
			ShowAniCorver( PrefixType.ATTACKED_LIGHT, false, false, 10 );
			break;
		// 치명적인 공격을 받았다.
		case EventEffectType.ATTACKED_CRITICAL:
			sprEventMain.atlas = Resources.Load ( "Atlas/Character_Profile_Atlas", typeof( UIAtlas ) ) as UIAtlas;
			SetSprite_Main( string.Format("{0}{1:00000}", GetStringPrefix(PrefixType.ATTACKTED_CHAR), eventCharImgNumb), false );
			ShowAniCircle( );
			if (string.IsNullOrEmpty (skill_name)) {
				// Without a skill name the critical text blinks; with one, the skill-attack text
				// is set with the default of no blinking.
				SetDesc (string.Format (LocalizationDB.Dynamic("치명타입혔다"), name_text), true);
			} else {
				SetDesc (string.Format (LocalizationDB.Dynamic("스킬로공격"), name_text, skill_name));
			}
			ShowAniCorver( PrefixType.ATTACKED_LIGHT, false, false, 10 );
			ShowAniCircle( );
			break;
		// 무기가 파괴되었다. : 무기파괴
		case EventEffectType.BROKEN_WEAPON:
			ShowAniMain( PrefixType.BROKEN_SWORD, false, false, 7 );
			ShowAniCircle( );
			break;
		// 무기가 파괴될 위험이 있다. : 무기파괴
		case EventEffectType.HALF_BROKEN_WEAPON:
			ShowAniMain( PrefixType.BROKEN_SWORD, false, false, 2 );
			ShowAniCircle( );
			break;
		// 부상 : "현재이벤트를발생시킨캐릭터"
		case EventEffectType.INJURY:
			// Replays the wound line so it sweeps across the portrait while the skull shakes.
			ShowAniAdd( PrefixType.WOUND_LINE, true, false, 2 );

			ShowAniCircle( );
			// Shakes the skull from x = 48.9 to 67.2 over 0.1 s and sweeps the wound line from
			// -144.3 to 122.6 over 0.5 s.
			EffectControl.Play_LocalPosition_From_To( sprEventMain.gameObject, 0.1f, new Vector2( 48.9f, -3.5f ), new Vector2( 67.2f, -3.5f ), UITweener.Style.Once, null, null );
			EffectControl.Play_LocalPosition_From_To( sprEventAdd.gameObject, 0.5f, new Vector2( -144.3f, -27.5f ), new Vector2( 122.6f, -27.5f ), UITweener.Style.Once, null, null );
			break;
		// 확성기에서 고함소리가 들렸다. : 모든 모험가
		case EventEffectType.SCREAM:
			// The speaker moves left to make room for the light beside it; Step3 puts it back.
			sprEventMain.transform.localPosition = new Vector2( -42.2f, 15.4f );
			sprEventAdd.transform.localPosition = new Vector2( 109.7f, 24.1f );

			ShowAniAdd( PrefixType.SPEAKER_LIGHT, false, false, 8 );
			ShowAniCircle( );
			break;
		}
	}

	// Step 3.
	public void Callback_EventEffect_Step3( float option = 0.0f ) {

		switch( eventEffectType ) {
		// 부상당했다. : Debuf: "현재이벤트를발생시킨캐릭터"
		case EventEffectType.INJURY:
			// The injury text only appears in the last step, after the wound animations.
			SetDesc( LocalizationDB.Dynamic("부상 당했다"), false );
			ShowAniCircle( );
			// Hides the wound line once the text is up.
			objEventAdd.SetActive( false );
			break;
		// 비명소리 이펙트를 원상복귀 시킨다.
		case EventEffectType.SCREAM:
			// Returns the speaker to where Step1 placed it.
			sprEventMain.transform.localPosition = new Vector2( 55.1f, -2.3f );
			break;
		}
	}

	public void PlaySound( EventEffectType _event  ) {

		// A type not listed, such as NONE, passes SoundFXType.NONE to the sound manager; NOISY and
		// SCREAM share the EFFECT_LOUD sound.
		SoundFXType nSoundFX = SoundFXType.NONE;

		switch (_event) {
		case EventEffectType.NOISY:
			nSoundFX = SoundFXType.EFFECT_LOUD;
			break;
		case EventEffectType.INJURY:
			nSoundFX = SoundFXType.EFFECT_WOUNDED;
			break;
		case EventEffectType.ANYONE_DIE:
			nSoundFX = SoundFXType.EFFECT_DEAD;
			break;
		case EventEffectType.ATTACKED:
		case EventEffectType.ATTACKED_CRITICAL:
			nSoundFX = SoundFXType.EFFECT_MET;
			break;
		case EventEffectType.BAN_MAP_SIREN:
			nSoundFX = SoundFXType.EFFECT_SIREN;
			break;
		case EventEffectType.BROKEN_WEAPON:
			nSoundFX = SoundFXType.EFFECT_BROKEN;
			break;
		case EventEffectType.HALF_BROKEN_WEAPON:
			nSoundFX = SoundFXType.EFFECT_HALFBROKEN;
			break;
		case EventEffectType.GUN_SHOT_SOUND:
			nSoundFX = SoundFXType.EFFECT_GUN;
			break;
		case EventEffectType.SCREAM:
			nSoundFX = SoundFXType.EFFECT_LOUD;
			break;
		}

		SoundManager.Instance.PlaySoundFX( nSoundFX );
	}


	// Ani파일 관련 실행
	public void ShowAniCircle( bool endActiveOn = false ) {

		aniEventCircle.enabled = true;
		sprEventCircle.enabled = true;
		sprEventCircle.alpha = 1f;
		// The animation is restarted before the object is activated, so a circle already shown in
		// an earlier step plays again from its first frame.
		aniEventCircle.ResetToBeginning();
		aniEventCircle.namePrefix = "Fx_Event_Circle_";
		aniEventCircle.loop = endActiveOn;
		aniEventCircle.EndActive = endActiveOn;
		objEventCircle.SetActive (true);
	}

	/// <summary>
	/// Enables the animation and sprite, restores full alpha, restarts the clip, and only then
	/// activates the object, so the layer appears on frame one of the new prefix.
	/// </summary>
	public void ShowAniAdd( PrefixType _prefixType, bool endActiveOn = false, bool loopOn = false, int frame = 8 ) {

		aniEventAdd.enabled 		= true;
		sprEventAdd.enabled			= true;
		sprEventAdd.alpha			= 1f;
		aniEventAdd.ResetToBeginning();
		// The prefix names the frame set; framesPerSecond, loop and EndActive come straight from
		// the arguments.
		aniEventAdd.namePrefix 		= GetStringPrefix( _prefixType );
		aniEventAdd.framesPerSecond	= frame;
		aniEventAdd.loop			= loopOn;
		aniEventAdd.EndActive		= endActiveOn;
		objEventAdd.SetActive (true);
	}

	public void ShowAniMain( PrefixType _prefixType, bool endActiveOn = false, bool loopOn = false, int frame = 10 ) {

		aniEventMain.enabled 		= true;
		sprEventMain.enabled		= true;
		sprEventMain.alpha			= 1f;
		aniEventMain.ResetToBeginning();
		aniEventMain.namePrefix 	= GetStringPrefix( _prefixType );
		aniEventMain.framesPerSecond= frame;
		aniEventMain.loop			= loopOn;
		aniEventMain.EndActive		= endActiveOn;
		objEventMain.SetActive (true);

		// Besides starting the animation, the main layer pops from 1.4x to 1x scale over 0.4 s and
		// gets an alpha tween through EffectControl.
		objEventMain.transform.localScale = new Vector3 (1.4f, 1.4f);
		objEventMain.transform.DOScale (1f, 0.4f);
		EffectControl.Play_Alpha_From_To (sprEventMain.gameObject, 0.2f, 0.5f, 1f, UITweener.Style.Once);
	}

	/// <summary>
	/// Same setup as ShowAniAdd, applied to the cover layer.
	/// </summary>
	public void ShowAniCorver( PrefixType _prefixType, bool endActiveOn = false, bool loopOn = false, int frame = 10 ) {

		aniEventCover.enabled 		= true;
		sprEventCover.enabled		= true;
		sprEventCover.alpha			= 1f;
		aniEventCover.ResetToBeginning();
		aniEventCover.namePrefix 	= GetStringPrefix( _prefixType );
		aniEventCover.framesPerSecond= frame;
		aniEventCover.loop			= loopOn;
		aniEventCover.EndActive		= endActiveOn;
		objEventCover.SetActive (true);
	}

	// 스프라이트 관련 정보 입력
	private void SetSprite_Main( string _spriteName, bool IsGrayScale = false ) {
		
		// Clip 을 Disabled 합니다.
		sprEventMain.enabled 	= true;
		// A running UISpriteAnimation keeps setting spriteName, so it is turned off before the
		// fixed name is assigned.
		aniEventMain.enabled 	= false;
		sprEventMain.spriteName = _spriteName;
		// Sizes the widget to the new sprite's pixel dimensions, since portraits and effect frames
		// differ in size.
		sprEventMain.MakePixelPerfect();
		
		// Greyscale is switched only when the current state differs, so the sprite ends in exactly
		// the requested state.
		if (IsGrayScale) {
			if( sprEventMain.IsGrayScale() == false )
				sprEventMain.GrayScale (true);
		} else {
			if( sprEventMain.IsGrayScale() )
				sprEventMain.GrayScale (false);
		}

		objEventMain.SetActive (true);
	}

	/// <summary>
	/// Fixed-sprite version for the add layer, used for the spark in the ATTACKED step.
	/// </summary>
	private void SetSprite_Add( string _spriteName ) {
		
		// Clip 을 Disabled 합니다.
		sprEventAdd.enabled 	= true;
		aniEventAdd.enabled 	= false;
		sprEventAdd.spriteName	= _spriteName;
		sprEventAdd.MakePixelPerfect();
		objEventAdd.SetActive (true);
	}

	// UILabel과 Sprite(Background)에 고유 텍스트를 prefab단에서 추가함니다.
	private void SetDesc( string contents, bool labelFlashOn = false, bool BgFlashOn = false) {
		// Alpha is reset to 1 on the label and background because a blink started by an earlier
		// SetDesc may have left them part-faded.
		lbEventDesc.text = contents;
		lbEventDesc.alpha = 1f;
		sprEventDesc.alpha = 1f;
		// The text pops from 1.4x to 1x over 0.4 s on every call, including calls with empty
		// contents.
		lbEventDesc.transform.localScale = new Vector3 (1.4f, 1.4f);
		lbEventDesc.transform.DOScale (1f, 0.4f);
		if (labelFlashOn) {
			EffectControl.Play_Alpha_From_To (lbEventDesc.gameObject, 0.2f, 1f, 0f, UITweener.Style.PingPong);
		}
		if (BgFlashOn) {
			EffectControl.Play_Alpha_From_To( sprEventDesc.gameObject, 0.2f, 1f, 0f, UITweener.Style.PingPong );
		}
	}

	/// <summary>
	/// Builds three sprite names from one family prefix; RED gives "Fx_Event_Attack_Box",
	/// "Fx_Event_Attack_Background" and "Fx_Event_Attack_Line", and an unlisted colour leaves the
	/// prefix empty, giving "_Box" and so on.
	/// </summary>
	private void SetBarColor( BgBarColor barColor ) {

		string result = string.Empty;
		
		switch( barColor ) {
			case BgBarColor.RED:
				result = "Fx_Event_Attack";
				break;
			case BgBarColor.BLUE:
				result = "Fx_Event_Gunfire";
				break;
			case BgBarColor.YELLOW:
				result = "Fx_Event_Murder";
				break;
		}

		sprEventBG.spriteName = string.Format("{0}_Box", result);
		sprEventDesc.spriteName = string.Format("{0}_Background", result);
		sprEventBackBar.spriteName = string.Format("{0}_Line", result);
		// Only the bar is made pixel perfect; the box and background keep their set sizes.
		sprEventBackBar.MakePixelPerfect ();
	}

	public void SetEventBarPosX( float fPosX ) {

		// Changes only the bar's local x and keeps its y and z.
		Vector3 result = transEventBackBar.localPosition;
		result.x = fPosX;
		transEventBackBar.localPosition = result;
	}
}

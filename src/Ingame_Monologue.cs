/*
 * Shows a two-line monologue popup, a title and a sub text, that fades in, stays for a set time,
 * fades out and then deactivates itself. Each Show method writes the label text, stores the hold
 * time in monologueLifeTime and calls ClearEventListAndSetFinishedMethod(true), which activates
 * the panel, zeroes its alpha and points the TweenAlpha finish event at OnFinishedFadeInMonolouge
 * before a one-second fade to full alpha starts. That handler swaps the finish event to
 * OnFinishedFadeOutMonolouge, sets the tween delay to the hold time and fades to zero; the last
 * handler hides the panel. A title and sub text can also be stored ahead and shown later through
 * the reservation methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using BlackSurvival.Model;


public class Ingame_Monologue : MonoBehaviour
{
    //-------------------------------
    const float FADE_OUT_DELAY_TIME             = 3.0f;
    /// <summary>
    /// Title Y used only when ShowMonologue_MoveMap gets field type 0; every other case places the
    /// title at MONO_TITLE_BASIC_POSITION_Y.
    /// </summary>
    const float MONO_TITLE_NOTHING_POSITION_Y   = 60.0f;
    const float MONO_TITLE_BASIC_POSITION_Y     = 80.0f;


    //-------------------------------
    private string monoTitleReservation;
    /// <summary>
    /// Reserved texts stay until SetReservationMonoText replaces them; showing them does not clear
    /// them.
    /// </summary>
    private string monoSubTitleReservation;

    //-------------------------------
    public GameObject objMonologue;                         // Panel
    UILabel lbMonologueTitle = null;                        // 지점 제목
    UILabel lbMonologueSubstance = null;                    // 지점 설명

    /// <summary>
    /// Holds at most one entry: it is emptied before each retarget and is the same list object
    /// handed to the TweenAlpha's onFinished.
    /// </summary>
    List<EventDelegate> eventOnFinishedFadeList = null;     // 모노로그 페이드 일반
    /// <summary>
    /// A single EventDelegate reused for both phases; Set changes which method it calls.
    /// </summary>
    EventDelegate eventOnFinishedFade           = null;     // 일반

    /// <summary>
    /// Seconds the monologue stays at full alpha; written by each Show method and read when the
    /// fade-in finishes.
    /// </summary>
    float monologueLifeTime;                                // 모노로그 라이프 타임

    //-------------------------------
    void Start()
    {
        // The Show methods use these labels, so they need Start to have found these child paths
        // first.
        objMonologue         = this.transform.FindChild( "Monologue" ).gameObject;                                            // Panel
        lbMonologueTitle     = this.transform.FindChild( "Monologue/Label_Monologue_Title" ).GetComponent<UILabel>();          // 제목
        lbMonologueSubstance = this.transform.FindChild( "Monologue/Label_Monologue_Sub" ).GetComponent<UILabel>();            // 설명
    }//--------------------------------------------
    //  Monologue_Show
    //--------------------------------------------
    public void ShowMonologue( string _title, string _substance )
    {
        monologueLifeTime = FADE_OUT_DELAY_TIME;

        // 위치 조정 X
        lbMonologueTitle.transform.localPosition    = new Vector2( 0.0f, MONO_TITLE_BASIC_POSITION_Y );

        lbMonologueTitle.text                       = _title;               // 제목
        lbMonologueSubstance.text                   = _substance;           // 설명

        // Runs before TweenAlpha.Begin so the panel is active and transparent, with its finish
        // event aimed at the fade-in handler, when the one-second fade to 1 starts.
        this.ClearEventListAndSetFinishedMethod( true );
        TweenAlpha.Begin( objMonologue, 1.0f, 1.0f );
    }//--------------------------------------------
    // 예약되어있는 내용으로 노출
    //--------------------------------------------
    public void ShowMonologueReservation( float _lifeTime = FADE_OUT_DELAY_TIME )
    {
        // The caller chooses the hold time; the texts come from the last SetReservationMonoText
        // call.
        monologueLifeTime = _lifeTime;

        // 위치 조정 X
        lbMonologueTitle.transform.localPosition    = new Vector2( 0.0f, MONO_TITLE_BASIC_POSITION_Y );

        lbMonologueTitle.text                       = monoTitleReservation;  // 제목
        lbMonologueSubstance.text                   = monoSubTitleReservation;  // 설명

        this.ClearEventListAndSetFinishedMethod( true );
        TweenAlpha.Begin( objMonologue, 1.0f, 1.0f );
    }//--------------------------------------------
    //  UserEventType에 사전 정의된 모노로그 노출
    //--------------------------------------------
    public void ShowMonoLogueByType( UserEventType _Type )
    {
        string        GetMonoTitle      = string.Empty;
        string        GetMonoSubTitle   = string.Empty;

        // key의 값 초기화
        string        textKeyTitle     = string.Empty;
        string        textKeySubTitle  = string.Empty;
        
        // Maps the event to a localization key; Search_Item and unlisted types leave the title key
        // empty.
        switch( _Type )
        {
            case UserEventType.MakeItem:
                textKeyTitle = "Produce";
                break;

            case UserEventType.Item_Silencer:
                textKeyTitle = "Silencer";
                break;

            case UserEventType.Item_BlackIron_Blunt:
                textKeyTitle = "Blackiron_Blunted";
                break;

            case UserEventType.Item_BlackIron_Fail:
                textKeyTitle = "Blackiron_Broken";
                break;

            case UserEventType.Item_BlackIron_Ok:
                textKeyTitle = "Blackiron_Ok";
                break;

            case UserEventType.Item_Reload:
                textKeyTitle = "Reload";
                break;

            case UserEventType.Search_Nothing:
                textKeyTitle = "Nothing";
                break;

            case UserEventType.Search_Exp:
                textKeyTitle = "Exp";
                break;

            case UserEventType.Search_Item:
                textKeyTitle = string.Empty;
                break;

            case UserEventType.Search_Trap:
                textKeyTitle = "Trap";
                break;

            case UserEventType.Char_LevelUp:
                textKeyTitle = "Levelup";
                break;

            case UserEventType.HackingMap_Ok:
                textKeyTitle = "Hacked_Ok";
                break;

            case UserEventType.HackingMap_Fail:
                textKeyTitle = "Hacked_Dead";
                break;

            case UserEventType.HackingMap_Nothing:
                textKeyTitle = "Hacked_Nothing";
                break;

            case UserEventType.Fight_Broken:
                textKeyTitle = "Broken";
                break;

            case UserEventType.Fight_Wound:
                textKeyTitle = "Wounded";
                break;

            case UserEventType.Fight_Blunt:
                textKeyTitle = "Blunted";
                break;

            case UserEventType.Char_Equip:
                textKeyTitle = "Equip";
                break;

            default:
                break;
        }

        // Integer Random.Range excludes the upper bound, so one of three variants is picked:
        // Item_Reload gives "Reload_Mono_1", "Reload_Mono_2" or "Reload_Mono_3".
        textKeySubTitle = string.Format( "{0}_Mono_{1}", textKeyTitle, UnityEngine.Random.Range( 1, 4 ) );

        // 이벤트에 따른 모노로그 텍스트 가져오기
        GetMonoTitle    = LocalizationControl.GetTextData( eTextPath_01.Game_Log, eTextPath_02.Logue_Search, textKeyTitle );
        GetMonoSubTitle = LocalizationControl.GetTextData( eTextPath_01.Game_Log, eTextPath_02.Logue_Search, textKeySubTitle );

        monologueLifeTime = FADE_OUT_DELAY_TIME;

        // 위치 조정 X
        lbMonologueTitle.transform.localPosition = new Vector2( 0.0f, MONO_TITLE_BASIC_POSITION_Y );

        // 모노로그 텍스트 설정
        lbMonologueTitle.text     = GetMonoTitle;
        lbMonologueSubstance.text = GetMonoSubTitle;

        this.ClearEventListAndSetFinishedMethod( true );
        TweenAlpha.Begin( objMonologue, 1.0f, 1.0f );
    }//--------------------------------------------
    // 이동시에 대한 모노로그 노출
    //--------------------------------------------
    public void ShowMonologue_MoveMap( Int32 _fieldType, float _lifeTime = FADE_OUT_DELAY_TIME )
    {
        // Looked up before the branch, but only the non-zero branch reads it, for the title.
        FieldTypeData fieldTypeData = GameDB.fieldType.Find( _fieldType );

        monologueLifeTime = _lifeTime;

        // Field type 0 shows the generic nothing-found text, with the title placed lower, at Y 60.
        if( _fieldType == 0 )
        {
            lbMonologueTitle.transform.localPosition = new Vector2( 0.0f, MONO_TITLE_NOTHING_POSITION_Y );
            lbMonologueTitle.text                    = LocalizationControl.GetTextData( eTextPath_01.Game_Log, eTextPath_02.Logue_Search, "Nothing" );

            // Only placeholder {2}, the random number 1 to 3, appears in the format, giving keys
            // such as "Nothing_Mono_2"; the two path arguments are not used by it.
            string fileKey = string.Format( "Nothing_Mono_{2}", eTextPath_01.Game_Log, eTextPath_02.Logue_Search, UnityEngine.Random.Range( 1, 4 ) );
            lbMonologueSubstance.text = LocalizationControl.GetTextData( eTextPath_01.Game_Log, eTextPath_02.Logue_Search, fileKey );
        }
        else
        {
            lbMonologueTitle.transform.localPosition = new Vector2( 0.0f, MONO_TITLE_BASIC_POSITION_Y );
            lbMonologueTitle.text                    = fieldTypeData.Name;

            // Key is the field type plus a variant 1 to 3, e.g. field type 5 gives "5_1", "5_2" or
            // "5_3", read from the Map_Mono table.
            string textKey = string.Format( "{0}_{1}", _fieldType, UnityEngine.Random.Range( 1, 4 ) );
            lbMonologueSubstance.text = LocalizationControl.GetTextData( eTextPath_01.Game_Log, eTextPath_02.Map_Mono, textKey );
        }

        this.ClearEventListAndSetFinishedMethod( true );
        TweenAlpha.Begin( objMonologue, 1.0f, 1.0f );
    }//--------------------------------------------
    /// <summary>
    /// Finish handler of the fade-in, called by name through the EventDelegate; renaming it breaks
    /// the string in ClearEventListAndSetFinishedMethod.
    /// </summary>
    public void OnFinishedFadeInMonolouge()
    {
        // Retargets the finish event to the fade-out handler before the next tween starts, so this
        // handler is not called again at the end of the fade-out.
        this.ClearEventListAndSetFinishedMethod( false );

        // The tween delay becomes the hold time before the one-second fade to 0 begins; a Show
        // call in the meantime resets the delay to 0 and restarts the fade-in.
        objMonologue.GetComponent<TweenAlpha>().delay = monologueLifeTime;

        TweenAlpha.Begin( objMonologue, 1.0f, 0.0f );
    }//--------------------------------------------
    public void OnFinishedFadeOutMonolouge()
    {
        // Guarded so a repeated call is harmless; the next Show call reactivates the panel.
        if( true == objMonologue.activeSelf )
        {
            objMonologue.SetActive( false );
        }
    }//--------------------------------------------
    private void ClearEventListAndSetFinishedMethod( bool isFadeStart )
    {
        // Creates the list and delegate on first use; on later calls the list is emptied instead,
        // so it never holds more than one entry.
        if( null == eventOnFinishedFadeList )
        {
            eventOnFinishedFadeList = new List<EventDelegate>();
        }

        if( null == eventOnFinishedFade )
        {
            eventOnFinishedFade = new EventDelegate();
        }
        else
        {
            ClearEventList();
        }

        if( true == isFadeStart )
        {
            if( false == objMonologue.activeSelf )
            {
                objMonologue.SetActive( true );
            }

            // objMonologue must already carry UISprite and TweenAlpha; alpha 0 and delay 0 make a
            // new fade-in start from transparent without the hold delay left by an earlier
            // fade-out.
            objMonologue.GetComponent<UISprite>().alpha         = 0.0f;
            objMonologue.GetComponent<TweenAlpha>().delay       = 0.0f;

            eventOnFinishedFade.Set( this.gameObject.GetComponent<Ingame_Monologue>(), "OnFinishedFadeInMonolouge" );
            eventOnFinishedFadeList.Add( eventOnFinishedFade );

        }
        else
        {
            eventOnFinishedFade.Set( this.gameObject.GetComponent<Ingame_Monologue>(), "OnFinishedFadeOutMonolouge" );
            eventOnFinishedFadeList.Add( eventOnFinishedFade );
        }

        // The same list is assigned every time, so the tween's onFinished and
        // eventOnFinishedFadeList stay one object.
        objMonologue.GetComponent<TweenAlpha>().onFinished = eventOnFinishedFadeList;
    }//---------------------------------------------
    public void ClearEventList()
    {
        if( null != eventOnFinishedFadeList && 0 < eventOnFinishedFadeList.Count )
        {
            eventOnFinishedFadeList.Clear();
        }
    }//---------------------------------------------
    // 모노텍스트 스킵
    //---------------------------------------------
    public void SkipMonoText()
    {
        // Unity's bool conversion makes the first check false when the component is missing or
        // destroyed; only an enabled tween is touched.
        if( true == objMonologue.GetComponent<TweenAlpha>() &&
            true == objMonologue.GetComponent<TweenAlpha>().isActiveAndEnabled )
        {
            // Moves the current tween to its end value: full alpha during the fade-in, transparent
            // during the fade-out.
            objMonologue.GetComponent<TweenAlpha>().tweenFactor = 1.0f;
        }
    }//--------------------------------------------------
    // 기타로그 끝나고 예약되어있는 로그 설정
    //--------------------------------------------------
    public void SetReservationMonoText( string _monoTitle, string _monoSubTitle = "")
    {
        // Only stores the texts; ShowMonologueReservation displays them, and the sub text defaults
        // to empty.
        this.monoTitleReservation = _monoTitle;
        this.monoSubTitleReservation = _monoSubTitle;
    }//--------------------------------------------------
    // 예약된 모노로그 제목
    //--------------------------------------------------
    public string GetReservationMonoTitle()
    {
        return this.monoTitleReservation;
    }//--------------------------------------------------
    // 예약된 모노로그 부제목
    //--------------------------------------------------
    public string GetReservationMonoSubTitle()
    {
        return this.monoSubTitleReservation;
    }//--------------------------------------------------
}

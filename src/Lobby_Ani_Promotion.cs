/*
 * Plays the lobby animation in which a selected character's grade is promoted, with a success and
 * a failure branch, and then closes the panel. InitConnectObject must run first: it caches every
 * child widget by name, and every other member uses those fields. RefeshTotalUIDataInThisPanel
 * fills in the name, profile and current stars, then starts a chain of DOTween steps, Step1 to
 * Step4, each linked by OnComplete callbacks. Step4 reads IsPromotion_Success and starts either
 * the success coroutine (wings, spinning lights, an enlarged new star, a star sparkle) or the
 * failure coroutine (falling frame, swinging necklace, fading label). Both end in ExitAuto, which
 * calls ClosePanelAndRefreshPromotionResultData unless it was already run through the Confirm
 * button. That method refreshes other lobby panels, closes the top layer panel and runs the
 * one-shot finished callback.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using BlackSurvival.Model;

public class Lobby_Ani_Promotion : Lobby_Panel_Parent
{
	// instance
	static Lobby_Ani_Promotion instance;
	/// <summary>
	/// Static accessor with a public setter; this class never assigns the field itself, so it is
	/// only as current as whoever sets it.
	/// </summary>
	public static Lobby_Ani_Promotion Instance{get{return instance;}set{instance = value;}}

	
	// Obj
	private GameObject objSubject;	
	/// <summary>
	/// Cached transform of objSubject, the root that Step1 to Step3, the final drop and
	/// ReturnUpLoopNecklace move as one unit.
	/// </summary>
	private Transform transSubject;
	
	/// <summary>
	/// Parent of the clip sprite, so rotating it in the failure swing also carries the clip.
	/// </summary>
	private GameObject objLope;	
	
	
	// label
	private UILabel lbPromoruInfo;
	private UILabel lbPromoruSubInfo;
	private UILabel lbName;
		
	private UILabel lbBtnSkipOk;
	
	/// <summary>
	/// Defaults to true. Step4 reads it only when Step3's punch finishes, and
	/// CheckOpenPopUpSelectPromotion reopens the selection popup when it is false.
	/// </summary>
	private bool isPromoSuccess = true;
	public bool IsPromotion_Success
	{
		get{return isPromoSuccess;}
		set{isPromoSuccess = value;}
	}
	
	// sprite
	private UISprite sprClip;
	
	/// <summary>
	/// Profile image, rating sparkle, name and star parent all sit under the subject frame, so they
	/// move and rotate with it when the frame falls on failure.
	/// </summary>
	private UISprite sprCharProfileImg;
	/// <summary>
	/// Sparkle overlay that OnInitRatingEffect places over a star and IeStartRatingEffect cycles
	/// through three frames.
	/// </summary>
	private UISprite sprEffectPromoRating;
	/// <summary>
	/// Its children are the star sprites; child i is shown only while i is below the grade's
	/// numeric value.
	/// </summary>
	Transform transPromoCharGrade;
	
	/// <summary>
	/// Stays null until SetNextGradeStar picks a child, so SetNextGradeStar_Size and
	/// ActivePromotionRating must not run before that.
	/// </summary>
	UISprite sprNextGradeStar;
	
	
	/// <summary>
	/// White overlay on the subject; the success branch fades it in, then out after the new stars
	/// appear.
	/// </summary>
	private UISprite sprSubjectEffect_White;
	
	private Transform transSubjectFrame;
	private UISprite sprSubjectFrame;
	
	/// <summary>
	/// Full-panel white flash, faded from 1 to 0 at the start of the success branch.
	/// </summary>
	private UISprite sprWhiteEffect;
	
	private UISprite sprWing_Left;
	private Transform transWing_Left;
	private UISprite sprWing_Right;		
	private Transform transWing_Right;
	
	/// <summary>
	/// The front and back spin lights rotate in opposite directions and are faded in and out
	/// together with the wings.
	/// </summary>
	private UISprite sprSpinLight_Front;
	private Transform transSpinLight_Front;
	private UISprite sprSpinLight_Back;	
	private Transform transSpinLight_Back;
	
	private GameObject objSkipBtn;
	
	
	// alpha
	float fSubjectEffect = 0.2f;
	float fWingEffectAlpha = 0;
	float fWingEffectBackAlpha = 0;
	
	/// <summary>
	/// fLabelPromoAlpha is shared by the fade-in and fade-out label coroutines, so the fade-out
	/// starts from wherever the fade-in left it.
	/// </summary>
	float fWingAlpha = 0;
	float fLabelPromoAlpha = 0;	
	
	// size
	int nWingW = 0;
	/// <summary>
	/// Current wing size: OnInitWing sets it and OnInitWingInfo grows it step by step.
	/// </summary>
	int nWingH = 0;
	
	int nPromoW = 0;
	/// <summary>
	/// Current size of the new star, which ShowNextStarReduceSize shrinks from 50x52 back to the
	/// normal 34x35.
	/// </summary>
	int nPromoH = 0;
	
	// label size
	int nLabelPromoSize = 0;
	
	// CallBack
	Action onfinished;
	
	// 캐릭 승급
	CharacterGrade charPromoCurGrade;
	/// <summary>
	/// Grade whose stars are shown before the animation; RefeshTotalUIDataInThisPanel reads it, so
	/// set it before that call.
	/// </summary>
	public CharacterGrade Char_Cur_Grade
	{
		set{charPromoCurGrade = value;}
		get{return charPromoCurGrade;}
	}	
	
	CharacterGrade charPromoNextGrade;
	/// <summary>
	/// Grade applied after the success flash; its numeric value n also selects star child n-1 to
	/// enlarge.
	/// </summary>
	public CharacterGrade Char_Next_Grade
	{
		set{charPromoNextGrade = value;}
		get{return charPromoNextGrade;}
	}
	
	int charPromoEnhanceExp;
	public int Char_Enhance_EXP
	{
		set{charPromoEnhanceExp = value;}
		get{return charPromoEnhanceExp;}
	}
	
	#region INIT
	/// <summary>
	/// Resolves each widget by a fixed child name. A renamed child makes FindChild return null, and
	/// the chained GetComponent then throws. It also resets sprNextGradeStar to null.
	/// </summary>
	public void InitConnectObject()
	{				
		lbPromoruInfo = transform.FindChild("Label_Ani_Promotion_Result").GetComponent<UILabel>();
		lbPromoruSubInfo = transform.FindChild("Label_YN_Ani_Promotion_Result_Fail").GetComponent<UILabel>();
		
		sprWhiteEffect = transform.FindChild("Spr_Ani_Promotion_White_Shade").GetComponent<UISprite>();
		
		
		sprSpinLight_Front = transform.FindChild("Texture_Ani_Promotion_Wing_Front_Light").GetComponent<UISprite>();
		transSpinLight_Front = sprSpinLight_Front.transform;
		
		
		sprSpinLight_Back = transform.FindChild("Texture_Ani_Promotion_Wing_Back_Light").GetComponent<UISprite>();
		transSpinLight_Back = sprSpinLight_Back.transform;
		
		sprWing_Left = transform.FindChild("Spr_Ani_Promotion_Wing_Left").GetComponent<UISprite>();
		transWing_Left = sprWing_Left.transform;
		
		sprWing_Right = transform.FindChild("Spr_Ani_Promotion_Wing_Right").GetComponent<UISprite>();
		transWing_Right = sprWing_Right.transform;
		
		
		
		
		objSubject = transform.FindChild("Obj_Ani_Promotion_Subject").gameObject;
		transSubject = objSubject.transform;
		// The clip is looked up under the lope, matching the nesting that the failure swing relies
		// on.
		objLope = objSubject.transform.FindChild("Spr_Ami_Promotion_Subject_Lope").gameObject;
		
		sprClip = objLope.transform.FindChild("Spr_Ami_Promotion_Subject_Clip").GetComponent<UISprite>();
		sprSubjectEffect_White = objSubject.transform.FindChild("Spr_Ani_Promotion_Subject_White_Effect").GetComponent<UISprite>();
		sprSubjectFrame = objSubject.transform.FindChild("Spr_Ani_Promotion_Subject_Fame").GetComponent<UISprite>();
		transSubjectFrame = sprSubjectFrame.transform;
		
		sprCharProfileImg = transSubjectFrame.FindChild("Spr_Ani_Promotion_Subject_Char_Profile").GetComponent<UISprite>();
		sprNextGradeStar = null;
		
		sprEffectPromoRating = transSubjectFrame.transform.FindChild("Icon_YN_Ani_Promotion_Subject_Char_Grade").GetComponent<UISprite>();								
		lbName = transSubjectFrame.transform.FindChild("Label_Ani_Promotion_Subject_Char_Name").GetComponent<UILabel>();				
		
		objSkipBtn = transform.FindChild("Btn_Ani_Promotion_Confirm").gameObject;
		transPromoCharGrade = transSubjectFrame.FindChild("Obj_Ani_Promotion_Subject_Char_Grade");
	}
	#endregion INIT
	
	/***********************************************************
	* @brief 승급 성공시 콜백 등록 
	* @param[in] action: (불변자) 승급 성공시 실행할 콜백 함수
	************************************************************/
	public void SetFisnishedCallback( Action action )
	{
		// Holds only one callback: a new call replaces the previous one. A null action is logged
		// and ignored, which leaves any earlier callback in place.
		ArchLogger.DebugHighlight("[Lobby_Ani_Promotion] SetFisnishedCallback");
		
		if(action==null)
		{
			ArchLogger.Error("[Lobby_Ani_Promotion] SetFisnishedCallback : action is null");
			return;
		}
		
		onfinished = action;		
	}
	
	#region Data
	/***************************************
	* @brief 승급 캐릭터 아이콘 설정
	* @param[in] int _charSkinType: (불변자)
	****************************************/
	public void SetPromotionCharProfileImg( int _charSkinType )
	{
		// The sprite name is looked up from the skin type through GameDB.character.
		sprCharProfileImg.spriteName = GameDB.character.GetProfileSprite(_charSkinType);
	}

	/***************************************
	* @brief 승급 캐릭터 이름 설정
	****************************************/
	public void SetPromotionCharName()
	{
		// Reads the name from LobbyResult.selectedChar rather than from a parameter, so that
		// selection must already be set.
		lbName.text = LobbyResult.selectedChar.CharData.Name;
	}
	
	/***************************************
	* @brief 승급 캐릭터 등급 설정
	* @param[in] CharacterGrade _charGrade: (불변자)
	****************************************/
	public void SetPromotionCharGrade( CharacterGrade _charGrade )
	{
		// For example, with five star children and a grade whose numeric value is 3, children 0 to
		// 2 are shown at 34x35 and children 3 and 4 are hidden.
		for (byte i=0; i<transPromoCharGrade.childCount; i++)
		{
			if(i<(byte)_charGrade)
			{
				// Resizing every shown star to 34x35 undoes any 50x52 size that SetNextGradeStar
				// left on a star in an earlier run.
				transPromoCharGrade.GetChild(i).GetComponent<UISprite>().SetDimensions(34,35);
				transPromoCharGrade.GetChild(i).gameObject.SetActive(true);
				continue;
			}
			else
			{								
				transPromoCharGrade.GetChild(i).gameObject.SetActive(false);				
			}
		}
	}
	
	private void SetNextGradeStar( int _nNum )
	{
		// A grade value of 4 picks child 3, sets it to 50x52 and shows it. A value of 0 would ask
		// GetChild for index -1.
		sprNextGradeStar = transPromoCharGrade.GetChild(_nNum-1).GetComponent<UISprite>();
		nPromoW = 50;
		nPromoH = 52;
		
		SetNextGradeStar_Size(nPromoW, nPromoH);
		
		sprNextGradeStar.gameObject.SetActive(true);
	}
	
	/*****************************************************
	* @brief 승급 패널 데이터 갱신
	******************************************************/
	public void RefeshTotalUIDataInThisPanel()
	{
		// Fills in the data first and only then starts the animation, so the grade and the
		// selected character must be set beforehand.
		SetPromotionCharName();
		SetPromotionCharProfileImg(LobbyResult.selectedChar.activeCharacterSkinType);
		SetPromotionCharGrade(Char_Cur_Grade);
		ShowCharAniPromotion();
	}
	#endregion Data
	
	#region Promotion Animation
	/// <summary>
	/// Sets back-key handling to NONE for the whole animation;
	/// ClosePanelAndRefreshPromotionResultData restores CLOSE. It also hides every result widget so
	/// each run starts from the same state.
	/// </summary>
	public void InitObjBeforStartPromoAni()
	{
		GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;				
		
		// 승급 선택 팝업 닫기
		if(Lobby_PopUp_Select_Promotion.Instance != null)
		{
			// The selection popup closed here is reactivated on failure by
			// CheckOpenPopUpSelectPromotion.
			Lobby_PopUp_Select_Promotion.Instance.OnCilckCloseSelectPromotionPopUp();
		}
		
		objSkipBtn.SetActive(false);			
		
		objSubject.SetActive(true);
		
		lbPromoruInfo.gameObject.SetActive(false);
		
		sprWing_Left.gameObject.SetActive(false);						
		sprWing_Right.gameObject.SetActive(false);
		
		lbPromoruSubInfo.gameObject.SetActive(false);
		
		sprSpinLight_Back.gameObject.SetActive(false);
		sprSpinLight_Front.gameObject.SetActive(false);
		
		sprSubjectEffect_White.gameObject.SetActive(false);
		
		SetActiveSubjectBox(true);
		SetActivePromotionRatingLightCover(false);
		
		// 승급 애니메이션 초기 
		transSubject.localPosition = new Vector2(-150, 620);
		// Start pose: the subject at (-150, 620), which Step1 pulls to (0, -110). Frame and lope
		// offsets are fixed relative to the subject.
		transSubjectFrame.localPosition = new Vector2(0, 235);
		objLope.transform.localPosition = new Vector2(0, 504);
		
		sprSubjectEffect_White.transform.localPosition = new Vector2(0, -10);
		
		// Zeroing the rotations makes the punch rotations in Step1 start from rest rather than
		// from where a previous run stopped.
		objLope.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		sprClip.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		transSubjectFrame.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
	}
	
	public void ShowCharAniPromotion()
	{
		// Killing tweens still running from an earlier run keeps new punches from stacking on old
		// ones.
		transSubject.DOKill();
		transSubjectFrame.DOKill();
		sprClip.transform.DOKill();
		objLope.transform.DOKill();
		
		SoundManager.Instance.PlaySoundFX(SoundFXType.UPGRADE_START);
		
		Step1();
	}
	
	void Step1()
	{
		// Clip and frame punch-rotate for 1 s, with 3 vibrations and elasticity 20, while the
		// subject drops. The frame's completion adds a small -2 degree after-shake.
		sprClip.transform.DOPunchRotation(new Vector3(0, 0, -30), 1f, 3, 20f);
		
		transSubjectFrame.DOPunchRotation(new Vector3(0, 0, -60), 1f, 3, 20f).OnComplete
		(
			()=>
			{
				ShakeLastMoveSubjectFrame();
			}
		);
		
		// The drop to (0, -110) takes 0.15 s with snapping to whole units, and its completion, not
		// the rotations, drives the next step.
		transSubject.DOLocalMove(new Vector2(0,-110),0.15f, true).OnComplete
		(
			()=>
			{
				Step2();	
			} 
		);
	}
	
	void Step2()
	{		
		// Bounces back up to y 0 in 0.15 s, keeping x.
		transSubject.DOLocalMoveY(0,0.15f, true).OnComplete
		(
			()=>
			{
				Step3();
				
			}
		);
	}
	
	
	void Step3()
	{
		// Punches the subject up by 50 for 1 s with 4 vibrations. Step4 therefore begins about 1.3
		// s after Step1 (0.15 + 0.15 + 1).
		transSubject.DOPunchPosition(new Vector3(0,50,0),1f,4, 1f, false).OnComplete
		(
			()=>
			{
				Step4();
			}
		);
	}
	
	void Step4()
	{
		// The outcome is read here, at the end of Step3, not when the animation starts.
		if(IsPromotion_Success)
		{					
			StartCoroutine(ShowPromo_Success());
		}
		else
		{
			// 승급 실패	
			StartCoroutine(ShowPromo_Fail());
		}
	}
	
	void ShakeLastMoveSubjectFrame()
	{		
		transSubjectFrame.DOPunchRotation(new Vector3(0, 0, -2), 1f, 3, 20f);
	}
	
	/// <summary>
	/// Timeline from Step4: 0.51 s to the flash, 0.1 s to the wing fade-in, 1 s to the new stars,
	/// then 0.5 s, 0.5 s, 3 s and 0.2 s before the rise. ExitAuto then closes 2 s later, about 7.8
	/// s in total.
	/// </summary>
	IEnumerator ShowPromo_Success()
	{
		yield return new WaitForSeconds(0.5f);
		SoundManager.Instance.PlaySoundFX(SoundFXType.UPGRADE_SUCCESS);
		
		yield return new WaitForSeconds(0.01f);
		
		#region 초기
		
		EffectControl.Play_Alpha_From_To(sprWhiteEffect.gameObject, 0.5f,1f,0f,UITweener.Style.Once,null,null,null);
		EffectControl.Play_Alpha_From_To(sprSubjectEffect_White.gameObject, 0.5f, 0f, 1f, UITweener.Style.Once);
		
			// 날개 효과
			OnInitWing();
			// Started by its name string, so a renamed coroutine fails only at run time, not at
			// compile time.
			StartCoroutine("OnInitWingInfo");
					
		// 승급 텍스트
		
			EffectControl.Play_Alpha_From_To(lbPromoruInfo.gameObject, 1f, 0, 1, UITweener.Style.Once);
			lbPromoruInfo.transform.localPosition = new Vector3(1f, -295, 0f);
			// The call without the flag clears the sub-label text, so only the main result text
			// shows.
			SetPromotionInfoLabel(LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Char_Upgrade, "Upgraded"));
			
		// 윙 돌리기
		
			OnInitWingEffect();
			
		
		// From here the Confirm button can end the animation early through OnClickAniPromotion.
		objSkipBtn.SetActive(true);
		#endregion 초기
		
		
		yield return new WaitForSeconds(0.1f);								
		
			// 날개 이펙트
			EffectControl.Play_Alpha(sprSpinLight_Front.gameObject, 0.1f, 1, UITweener.Style.Once);			
			EffectControl.Play_Alpha(sprSpinLight_Back.gameObject, 0.1f, 1, UITweener.Style.Once);
			
			// 날개			
			EffectControl.Play_Alpha(sprWing_Left.gameObject, 0.1f, 1, UITweener.Style.Once);
			EffectControl.Play_Alpha(sprWing_Right.gameObject, 0.1f, 1, UITweener.Style.Once);
			
			// Both lights scale from 150 down to 100 over 1 s while they rotate.
			EffectControl.Play_Scale_From_To(sprSpinLight_Front.gameObject, 1f, 150, 100, UITweener.Style.Once, null);
			EffectControl.Play_Scale_From_To(sprSpinLight_Back.gameObject, 1f, 150, 100, UITweener.Style.Once, null);
			
			
			MoveWings();
		
		
		yield return new WaitForSeconds(1f);
		
		// Order matters: SetPromotionCharGrade first resets every star to 34x35, then
		// SetNextGradeStar enlarges only the newest one.
		SetPromotionCharGrade(Char_Next_Grade);
		SetNextGradeStar((int)Char_Next_Grade);
		EffectControl.Play_Alpha_From_To(sprSubjectEffect_White.gameObject, 1f, 1, 0, UITweener.Style.Once);
		
		yield return new WaitForSeconds(0.5f);
		
		#region 효과 끄기
		
		EffectControl.Play_Alpha_From_To(sprSpinLight_Front.gameObject, 2f, 1, 0, UITweener.Style.Once);	
		EffectControl.Play_Alpha_From_To(sprSpinLight_Back.gameObject, 2f, 1, 0, UITweener.Style.Once);				
		
		// 텍스트
		EffectControl.Play_Alpha_From_To(lbPromoruInfo.gameObject, 2f, 1, 0, UITweener.Style.Once);
		
		EffectControl.Play_Alpha_From_To(sprWing_Left.gameObject, 2, 1, 0, UITweener.Style.Once);
		EffectControl.Play_Alpha_From_To(sprWing_Right.gameObject, 2, 1, 0, UITweener.Style.Once);		
		
		#endregion 효과 끄기
		
		
		
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(ShowNextStarReduceSize());
		
		yield return new WaitForSeconds(3f);						
		// Drops 10 below the current y, whatever y the punches left, just before the rise.
		transSubject.DOLocalMove(new Vector3(0, transSubject.localPosition.y -10,0), 0.2f, true);
		yield return new WaitForSeconds(0.2f);
		
		ReturnUpLoopNecklace();
		// Closes automatically after 2 more seconds unless the panel is already inactive.
		StartCoroutine(ExitAuto(2f));
	}
	
	/// <summary>
	/// Timeline from Step4: 1 s wait, a 0.15 s ease-in drop to (0, -121), then the fail sound,
	/// label, necklace swing and frame fall together. After 2 s the frame is hidden and the label
	/// fades. After 1.2 s more the subject rises, and ExitAuto closes 3 s later.
	/// </summary>
	IEnumerator ShowPromo_Fail()
	{
		yield return new WaitForSeconds(1f);
		
		transSubject.DOLocalMove(new Vector2(0, -121),0.15f, false).SetEase(Ease.InExpo);
		yield return new WaitForSeconds(0.15f);		
		SoundManager.Instance.PlaySoundFX(SoundFXType.UPGRADE_FAIL);		
		
		OnInitFailLabel();
		
		// Resetting the counter makes the swing start at case 1. A counter left at 7 from a
		// previous failure would hit default and not swing.
		nFailNum = 0;
		OnPlayFailLoopNecklace();						
		// The frame falls to (-100, -700) while adding 70 degrees of rotation over 1 s, carrying
		// the profile, name and stars with it.
		transSubjectFrame.DOLocalMove(new Vector3(-100, -700, 0), 1f, true);
		transSubjectFrame.DOLocalRotate(new Vector3(0, 0, 70), 1f, RotateMode.LocalAxisAdd);				
		// Fades in from the current fLabelPromoAlpha, which is 0 from the field default or from
		// the end of an earlier fade-out.
		StartCoroutine("IePlayFailLabel");
		
		objSkipBtn.SetActive(true);
		

		yield return new WaitForSeconds(2f);
		SetActiveSubjectBox(false);
		// Fades both labels out in 0.1 steps, then clears their text.
		StartCoroutine("IePlayEndFailPromoInfo");
		
		yield return new WaitForSeconds(1f);						
		transSubject.DOLocalMove(new Vector3(0, transSubject.localPosition.y -10,0), 0.2f, true);
		yield return new WaitForSeconds(0.2f);
				
		ReturnUpLoopNecklace();

		StartCoroutine(ExitAuto(3f));
	}
	
	/// <summary>
	/// Recursive shrink: each call subtracts 2 and waits 0.08 s. Traced from 50x52: 48x50, 46x48
	/// and so on to 36x38 are applied. The eighth call reaches 34, fails the test and snaps to
	/// 34x35, about 0.64 s in all.
	/// </summary>
	IEnumerator ShowNextStarReduceSize()
	{		
		nPromoW -= 2;
		nPromoH -= 2;
		
		yield return new WaitForSeconds(0.08f);
		
		if(nPromoW>34)
		{			
			SetNextGradeStar_Size(nPromoW, nPromoH);
			StartCoroutine(ShowNextStarReduceSize());
		}
		else
		{
			nPromoW = 34;
			nPromoH = 35;
			SetNextGradeStar_Size(nPromoW, nPromoH);
			
			yield return new WaitForSeconds(1f);			
			// The sparkle position comes from LobbyResult.selectedChar.characterGrade, not from
			// Char_Next_Grade.
			OnInitRatingEffect(LobbyResult.selectedChar.characterGrade);
		}
	}
	
	#region 승급 이펙트
	/// <summary>
	/// Places the sparkle at a fixed x for each of the five grades. Any other value keeps its
	/// current x, but the sparkle is still shown and animated.
	/// </summary>
	void OnInitRatingEffect(CharacterGrade _n)
	{				
		switch (_n)
		{
		case CharacterGrade.FIVE_STAR:
			OnChangePromotionRatingPosition(-64.7f);
			break;
		case CharacterGrade.FOUR_STAR:
			OnChangePromotionRatingPosition(-31f);
			break;
		case CharacterGrade.THREE_STAR:
			OnChangePromotionRatingPosition(2.5f);
			break;
		case CharacterGrade.TWO_STAR:
			OnChangePromotionRatingPosition(36f);
			break;
		case CharacterGrade.ONE_STAR:
			OnChangePromotionRatingPosition(70f);
			break;
		default:
			break;
		}
		
		SetActivePromotionRatingLightCover(true);
		StartCoroutine("IeStartRatingEffect");		
	}
	
	#region 승급 별 반짝임
	
	IEnumerator IeStartRatingEffect()
	{
		// Shows frames _01, _02 and _03 for 0.1 s each ({0:00} pads to two digits), then hides the
		// overlay.
		for (int i=1; i<4; i++)
		{
			// 이미지 변경
			OnChangePromotionRatingImage(string.Format("Fx_CharDetail_Pic_starlight_{0:00}",i));
			yield return new WaitForSeconds(0.1f);
		}
		
		SetActivePromotionRatingLightCover(false);
	}
	#endregion
	#endregion 승급 이펙트
	
	#region Set Data
	/// <summary>
	/// Failure label: fades in over 1 s at (1, 0) with font size 60. The true flag also shows the
	/// bracketed sub-label.
	/// </summary>
	private void OnInitFailLabel()
	{
		EffectControl.Play_Alpha_From_To(lbPromoruInfo.gameObject, 1f, 0, 1, UITweener.Style.Once);
		nLabelPromoSize = 60;
		OnChangePromotionLabelPosition(new Vector3(1f, 0, 0f));
		OnChangePromotionFondSize(nLabelPromoSize);
		SetPromotionInfoLabel(LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Char_Upgrade, "Upgrade_Fail"), true);
	}
	
	/// <summary>
	/// Adds 0.1 alpha every 0.1 s by restarting itself by name. It reaches 1 after about ten steps
	/// (about 1 s), then clamps to exactly 1.
	/// </summary>
	IEnumerator IePlayFailLabel()
	{
		fLabelPromoAlpha += 0.1f;
		yield return new WaitForSeconds(0.1f);
		
		if(fLabelPromoAlpha<1)
		{
			OnChangePromotionLabelAlpha(fLabelPromoAlpha);
			StartCoroutine("IePlayFailLabel");			
		}
		else
		{
			fLabelPromoAlpha = 1;
			OnChangePromotionLabelAlpha(fLabelPromoAlpha);			
		}
	}

	/// <summary>
	/// Mirror of the fade-in: steps down by 0.1 until it is no longer above 0. It then sets alpha
	/// to 0 and empties the label texts.
	/// </summary>
	IEnumerator IePlayEndFailPromoInfo()
	{
		fLabelPromoAlpha -= 0.1f;
		yield return new WaitForSeconds(0.1f);
		
		if(fLabelPromoAlpha>0)
		{
			OnChangePromotionLabelAlpha(fLabelPromoAlpha);
			StartCoroutine("IePlayEndFailPromoInfo");
		}
		else
		{
			fLabelPromoAlpha = 0;
			OnChangePromotionLabelAlpha(fLabelPromoAlpha);
			SetPromotionInfoLabel(string.Empty);
		}
	}
	#endregion Set Data
	
	/// <summary>
	/// After the wait, closes only if this GameObject is still active itself; an inactive panel is
	/// left alone.
	/// </summary>
	IEnumerator ExitAuto( float waitTime = 3f)
	{
		yield return new WaitForSeconds(waitTime);
		
		if(this.gameObject.activeSelf)
		{
    		ClosePanelAndRefreshPromotionResultData();
		}
	}
	
	/// <summary>
	/// Order of steps: restore back-key closing, stop tweens, hide the skip button, reopen the
	/// selection popup on failure, refresh the lobby panels, close the top layer panel, and run the
	/// callback last, after the UI is refreshed.
	/// </summary>
	public void ClosePanelAndRefreshPromotionResultData()
	{
		ArchLogger.DebugHighlight("[Ani] close this panel");
		GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
		
		KillAnimation();
		objSkipBtn.SetActive(false);
		
		CheckOpenPopUpSelectPromotion();
		
		if(Lobby_UIData_Refresher.Instance != null)
		{
			Lobby_UIData_Refresher.Instance.RefreshUIDataInTabCharacterStatus();
			Lobby_UIData_Refresher.Instance.RefreshUIDataInPopUpSelectPromotion();
			Lobby_UIData_Refresher.Instance.RefreshUIDataInMainEnterPicFrame();
		}
		// 승급 인물 패널		
		Lobby_Select_Character.Instance.RefeshTotalUIDataInThisPanel();
			
		// 현재 패널 닫기
		if(LayerControl.Instance!=null)	LayerControl.Instance.CloseLastPanel();

		if(onfinished!=null)
		{
			ArchLogger.DebugHighlight("[Ani] execute onfinished callback");
			onfinished();
			// Clearing the callback after it runs makes it fire at most once, even if this method
			// is reached again.
			onfinished = null;
		}
		else
		{
			ArchLogger.DebugHighlight("[Ani] execute onfinished callback is null");
		}		
	}
	#endregion Promotion Animation


	#region SetObject
	/// <summary>
	/// DOKill stops only tweens whose target is the exact object it is called on. Coroutines
	/// started by this class, such as the fades and the size loops, keep running.
	/// </summary>
	private void KillAnimation()
	{
		sprWhiteEffect.DOKill();		
		transWing_Left.DOKill();
		transWing_Right.DOKill();
		transSpinLight_Front.DOKill();
		transSpinLight_Back.DOKill();		
		
		transSubject.DOKill();
		sprClip.transform.DOKill();
		objLope.transform.DOKill();
		sprSubjectEffect_White.DOKill();		
		transSubjectFrame.DOKill();
		sprCharProfileImg.DOKill();		
		sprEffectPromoRating.DOKill();
		lbName.DOKill();
		transPromoCharGrade.DOKill();		
		lbPromoruInfo.DOKill();
	}
	
	/********************************************************************
	* @brief 승급 애니메이션 활성화 
	* @param[in] _flagActive: ( 불변자 ) true : 활성화 , false : 비활성화
	*********************************************************************/
	public void ActivePoromotion( bool _flagActive )
	{
		objSubject.SetActive(_flagActive);
	}
	
	/***************************************************************************
	* @brief 승급 애니메이션 포지션 변경
	* @param[in] _vPos: ( 불변자 ) 변경할 위치 
	***************************************************************************/
	public void OnChangePromotionPosition ( Vector3 _vPos )
	{
		transSubject.localPosition = _vPos;
	}
	
	/*************************************************************
	* @brief 승급 애니메이션 정보 라벨 설정
	*************************************************************/
	public void SetPromotionInfoLabel( string _sLabel, bool flag = false )
	{
		// With flag false the sub-label text is only emptied, not hidden. With flag true it is
		// shown with the localized Intimacy_Up text in parentheses.
		lbPromoruInfo.text = _sLabel;
		
		if(flag)
		{
			lbPromoruSubInfo.gameObject.SetActive(true);
			lbPromoruSubInfo.text = string.Format("({0})", 
				LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Character, "Intimacy_Up"));
		}
		else
		{
			lbPromoruSubInfo.text = string.Empty;
		}
	}
	
	/***************************************************************************
	* @brief 승급 애니메이션 정보 라벨 사이즈 변경
	* @param[in] _Num: ( 불변자 ) 변경할 사이즈 
	***************************************************************************/
	public void OnChangePromotionFondSize ( int _nNum )
	{
		lbPromoruInfo.fontSize = _nNum;
	}
	
	/***************************************************************************
	* @brief 승급 애니메이션 정보 라벨 알파 변경
	* @param[in] _Num: ( 불변자 ) 변경할 알파값 
	***************************************************************************/
	public void OnChangePromotionLabelAlpha ( float _nNum )
	{
		// Forces both labels to white with the given alpha, overwriting any other tint.
		lbPromoruInfo.color = new Color(1f,1f,1f,_nNum);
		lbPromoruSubInfo.color = new Color(1f,1f,1f,_nNum);
	}
	
	
	/***************************************************************************
	* @brief 승급 애니메이션 정보 라벨 위치값 변경
	* @param[in] _vPos: ( 불변자 ) 변경할 포지션 값 
	***************************************************************************/
	public void OnChangePromotionLabelPosition ( Vector3 _vPos )
	{
		lbPromoruInfo.transform.localPosition = _vPos;
	}

	/***************************************************************************
	* @brief 승급 방패 라이트 변경
	* @param[in] _flagActive: ( 불변자 ) true : 활성화 , false : 비활성화 
	***************************************************************************/
	public void SetActivePromotionRatingLightCover( bool _flagActive )
	{
		sprEffectPromoRating.gameObject.SetActive(_flagActive);
	}	
		
	
	/***************************************************************************
	* @brief 등급 이펙트 X 위치 변경
	* @param[in] PosX: ( 불변자 ) 변경할 X좌표 
	***************************************************************************/
	public void OnChangePromotionRatingPosition ( float PosX )
	{
		// Changes only x and keeps the sparkle's current y.
		sprEffectPromoRating.transform.localPosition = new Vector2(PosX,
			sprEffectPromoRating.transform.localPosition.y);
	}
	
	/***************************************************************************
	* @brief 승급시 나오는 등급 이미지 변경
	* @param[in] _sImgaName: ( 불변자 ) 변경할 이미지 이름 
	***************************************************************************/
	public void OnChangePromotionRatingImage( string _sImgaName )
	{
		sprEffectPromoRating.spriteName = _sImgaName;
	}
	
	/*****************************
	* @brief 승급시 등장하는 별의 
	*				사이즈 변경
	* @param int w: ( 불변 자 ) 변경 할 가로 사이즈
	* @param int h: ( 불변 자 ) 변경 할 세로 사이즈
	*****************************/
	public void SetNextGradeStar_Size( int w, int h )
	{
		// Throws if called before SetNextGradeStar has assigned sprNextGradeStar.
		sprNextGradeStar.SetDimensions(w, h);
	}
	
	/***************************************************************************
	* @brief 승급시 등장하는 별의 활성화 변경
	* @param[in] _faglActive: ( 불변자 ) true : 활성화 , false : 비활성화 
	***************************************************************************/
	public void ActivePromotionRating( bool _faglActive )
	{
		sprNextGradeStar.gameObject.SetActive(_faglActive);
	}
	
	/***************************************************************************
	* @brief 서브젝트 이펙트 활성화 변경
	***************************************************************************/
	public void ActiveSubjectEffect( bool _flagActive )
	{
		sprSubjectEffect_White.gameObject.SetActive(_flagActive);
	}
	
	public void OnChangeAlphaSubjectEffect( float _nNum )
	{
		sprSubjectEffect_White.color = new Color(1f, 1f, 1f, _nNum);
	}
	
	/***************************************************************************
	* @brief 날개 빛 회전 변경
	***************************************************************************/
	public void OnChangeRotationWingEffect( Vector3 _vPos )
	{
		transSpinLight_Front.localRotation = Quaternion.Euler(_vPos);
	}
	
	public void OnChangeRotationWingEffectBack( Vector3 _vPos )
	{
		transSpinLight_Back.localRotation = Quaternion.Euler(_vPos);
	}
	
	/***************************************************************************
	* @brief 왼쪽 날개
	***************************************************************************/
	public void ActiveWingLeftEffect( bool _flagActive )
	{
		sprWing_Left.gameObject.SetActive(_flagActive);
	}
	
	public void OnChangeSizeWingLeftEffect( int w, int h )
	{
		sprWing_Left.SetDimensions(w, h);
	}
	
	public void OnChangeAlphaWingLeftEffect( float _nNum )
	{
		sprWing_Left.color = new Color(1f, 1f, 1f, _nNum);
	}
	
	public void OnChangePositionWingLeft( Vector3 _vPos )
	{
		transWing_Left.localPosition = _vPos;
	}
	
	/***************************************************************************
	* @brief 오른쪽 날개
	***************************************************************************/
	public void ActiveWingRightEffect( bool _flagActive )
	{
		sprWing_Right.gameObject.SetActive(_flagActive);
	}
	
	public void OnChangeSizeWingRight( int w, int h )
	{
		sprWing_Right.SetDimensions(w, h);
	}
	
	public void OnChangeAlphaWingRughtEffect( float _nNum )
	{
		sprWing_Right.color = new Color(1f, 1f, 1f, _nNum);
	}
	
	public void OnChangePositionWingRight( Vector3 _vPos )
	{
		transWing_Right.localPosition = _vPos;
	}
	
	/***************************************************************************
	* @brief 화이트 이펙트
	***************************************************************************/
	public void ActiveWhiteEffect( bool _flagActive )
	{
		sprWhiteEffect.gameObject.SetActive(_flagActive);
	}
	
	public void OnChangeAlphaWhiteEffect( float _nNum )
	{
		sprWhiteEffect.color = new Color(1f, 1f, 1f, _nNum);
	}
	
	/***************************************************************************
	* @brief 서브젝트 프레임 활성화 변경
	***************************************************************************/
	public void SetActiveSubjectBox( bool _flagActive )
	{
		sprSubjectFrame.gameObject.SetActive(_flagActive);
	}
	
	/***************************************************************************
	* @brief 승급 실패시 승급 선택 팝업 다시 열기
	***************************************************************************/
	public void CheckOpenPopUpSelectPromotion()
	{
		// Reactivates the popup that InitObjBeforStartPromoAni closed, but only after a failed
		// promotion.
		if(!isPromoSuccess && Lobby_PopUp_Select_Promotion.Instance != null)
		{
			Lobby_PopUp_Select_Promotion.Instance.gameObject.SetActive(true);
		}
	}

	/***************************************************************************
	* @brief 승급 이펙트 
	***************************************************************************/
	#region Promotion Effect
	private void OnInitWhiteEffect()
	{
		ActiveWhiteEffect(true);
	}
	
	private void OnInitSubjectEffect()
	{
		// Resets the counter and alpha so IePlaySubjectEffect always ramps from the same start.
		fSubjectEffect = 0.2f;
		OnChangeAlphaSubjectEffect(0);
		ActiveSubjectEffect(true);
	}
	
	private void OnInitWing()
	{
		// Wings start at 124x115 with full alpha at (±119, -66). OnInitWingInfo grows them from
		// this size, so this must run first.
		fWingAlpha = 1;
		
		nWingW = 124;
		nWingH = 115;
		
		OnChangeAlphaWingLeftEffect(fWingAlpha);
		OnChangeAlphaWingRughtEffect(fWingAlpha);
		OnChangeSizeWingLeftEffect(nWingW, nWingH);
		OnChangeSizeWingRight(nWingW, nWingH);
		
		OnChangePositionWingLeft(new Vector3(-119,-66,0));
		OnChangePositionWingRight(new Vector3(119, -66, 0));
		ActiveWingLeftEffect(true);
		ActiveWingRightEffect(true);
	}
	
	private void OnInitCharacterUpradeLabel()
	{
		// Success-label setup: size 80 at y -295. IePlaytLabelPromotion shrinks the size from this
		// value.
		nLabelPromoSize = 80;						
	
		OnChangePromotionLabelPosition(new Vector3(1f, -295, 0f));
		OnChangePromotionFondSize(nLabelPromoSize);
	}
	
	void MoveWings()
	{				
		// Wings drift outward to (±129, -37) over 4 s, without snapping, while they fade.
		transWing_Left.DOLocalMove(new Vector3(-129, -37,0), 4f, false);
		transWing_Right.DOLocalMove(new Vector3(129, -37,0), 4f, false);
	}
	
	private void OnInitWingEffect()
	{
		OnChangeRotationWingEffect(new Vector3(0, 0, 0));
		OnChangeRotationWingEffectBack(new Vector3(0, 0, 0));
				
		sprSpinLight_Front.gameObject.SetActive(true);		
		sprSpinLight_Back.gameObject.SetActive(true);
		
		// LocalAxisAdd turns each light by 50 degrees relative to its current angle over 10 s, in
		// opposite directions.
		transSpinLight_Front.DOLocalRotate(new Vector3(0, 0,-50), 10f, RotateMode.LocalAxisAdd);
		transSpinLight_Back.DOLocalRotate(new Vector3(0, 0, 50), 10f, RotateMode.LocalAxisAdd);
	}
	
	private IEnumerator IePlaySubjectEffect()
	{
		// Each 0.1 s step adds 0.2: 0.4, 0.6 and 0.8 are applied, and the step reaching 1.0 clamps
		// and stops.
		fSubjectEffect += 0.2f;
		yield return new WaitForSeconds(0.1f);
		
		if (fSubjectEffect < 1f)
		{
			OnChangeAlphaSubjectEffect(fSubjectEffect);
			StartCoroutine("IePlaySubjectEffect");
		}
		else
		{
			fSubjectEffect = 1f;
			OnChangeAlphaSubjectEffect(fSubjectEffect);
		}
	}
	
	private IEnumerator OnInitWingInfo()
	{
		// Traced from 124x115: the first call gives 248x230, which is applied. The second gives
		// 372, which fails the test, so the size snaps to 356x329, about 0.1 s in all.
		nWingW += 124;
		nWingH += 115;
		yield return new WaitForSeconds(0.05f);
		
		if (nWingW < 356)
		{
			OnChangeSizeWingLeftEffect(nWingW, nWingH);
			OnChangeSizeWingRight(nWingW, nWingH);
			StartCoroutine("OnInitWingInfo");
		}
		else
		{
			nWingW = 356;
			nWingH = 329;
			OnChangeSizeWingLeftEffect(nWingW, nWingH);
			OnChangeSizeWingRight(nWingW, nWingH);
		}
	}
	
	private IEnumerator IePlaytLabelPromotion()
	{
		// Traced from 80: 70 is applied, then 60 fails the test and is set as the final size.
		nLabelPromoSize -= 10;
		yield return new WaitForSeconds(0.05f);
		
		if (nLabelPromoSize > 60)
		{
			OnChangePromotionFondSize(nLabelPromoSize);
			StartCoroutine("IePlaytLabelPromotion");
		}
		else
		{
			nLabelPromoSize = 60;
			OnChangePromotionFondSize(nLabelPromoSize);
		}
	}
	#endregion Promotion Effect
	
	#region 승급 목걸이
	/// <summary>
	/// nFailNum selects the next swing step in OnPlayFailLoopNecklace, and waveTime is each step's
	/// duration.
	/// </summary>
	int nFailNum = 0;
	float waveTime = 0.15f;
	
	/// <summary>
	/// Each call advances one step, and the lope tween's OnComplete makes the next call. Clip and
	/// lope turn to opposite angles whose size shrinks 8, 7, 4, 2, 2, 2, then 0. Step 7's
	/// completion hits default and ends the chain, about 1.05 s after it starts.
	/// </summary>
	void OnPlayFailLoopNecklace()
	{
		nFailNum ++ ;
		
		switch (nFailNum)
		{
			case 1:
				sprClip.transform.DOLocalMoveX(3, waveTime, false);
				sprClip.transform.DOLocalRotate(new Vector3(0, 0, 8), waveTime, RotateMode.Fast);
				objLope.transform.DOLocalRotate(new Vector3(0, 0, -8), waveTime, RotateMode.Fast).OnComplete(OnPlayFailLoopNecklace);
				break;

			case 2:				
				sprClip.transform.DOLocalMoveX(-2, waveTime, false);
				sprClip.transform.DOLocalRotate(new Vector3(0, 0, -7), waveTime, RotateMode.Fast);				
				objLope.transform.DOLocalRotate(new Vector3(0, 0, 7), waveTime, RotateMode.Fast).OnComplete(OnPlayFailLoopNecklace);
				break;
			
			case 3:				
				sprClip.transform.DOLocalMoveX(1, waveTime, false);
				sprClip.transform.DOLocalRotate(new Vector3(0, 0, 4), waveTime, RotateMode.Fast);				
				objLope.transform.DOLocalRotate(new Vector3(0, 0, -4), waveTime, RotateMode.Fast).OnComplete(OnPlayFailLoopNecklace);
				break;
			case 4:				
				sprClip.transform.DOLocalMoveX(-1, waveTime, false);
				sprClip.transform.DOLocalRotate(new Vector3(0, 0, -2), waveTime, RotateMode.Fast);			
				objLope.transform.DOLocalRotate(new Vector3(0, 0, 2), waveTime, RotateMode.Fast).OnComplete(OnPlayFailLoopNecklace);
				break;
			case 5:				
				sprClip.transform.DOLocalMoveX(1, waveTime, false);
				sprClip.transform.DOLocalRotate(new Vector3(0, 0, 2), waveTime, RotateMode.Fast);				
				objLope.transform.DOLocalRotate(new Vector3(0, 0, -2), waveTime, RotateMode.Fast).OnComplete(OnPlayFailLoopNecklace);
				break;
			case 6:				
				sprClip.transform.DOLocalMoveX(-1, waveTime, false);
				sprClip.transform.DOLocalRotate(new Vector3(0, 0, -2), waveTime, RotateMode.Fast);				
				objLope.transform.DOLocalRotate(new Vector3(0, 0, 2), waveTime, RotateMode.Fast).OnComplete(OnPlayFailLoopNecklace);
				break;
			case 7:				
				sprClip.transform.DOLocalMoveX(0, waveTime, false);
				sprClip.transform.DOLocalRotate(new Vector3(0, 0, 0), waveTime, RotateMode.Fast);				
				objLope.transform.DOLocalRotate(new Vector3(0, 0, 0), waveTime, RotateMode.Fast).OnComplete(OnPlayFailLoopNecklace);
				break;
			default:
			break;
		}		
	}
	
	void ReturnUpLoopNecklace()
	{				
		// Sends the subject up to (0, 700) over 1 s, snapping to whole units.
		transSubject.DOLocalMove(new Vector3(0, 700,0), 1f, true);
	}
	
	#endregion 승급 목걸이
	
	void OnClickAniPromotion( GameObject _gameObj )
	{
		// Compares the string that StringUtil.GetLastIndexString derives from the clicked object's
		// name with "Confirm". A null or any other result does nothing.
		string TempTouchedBtnName = StringUtil.GetLastIndexString(_gameObj.name);
		if (TempTouchedBtnName != null)
		{
			if( TempTouchedBtnName == "Confirm" )
			{	
				ClosePanelAndRefreshPromotionResultData();
				return;
			}				
		}
	}
	#endregion SetObject
}

///////////////////////////////////////////////////////////////////////
//
//  BackGroundMapEffect.cs
//  created : 08/08/2016
//
///////////////////////////////////////////////////////////////////////

using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the in-game background sprite through one material that switches between a search shader
/// and a blur shader, and animates that material's properties from coroutines. A search run moves a
/// lamp along two Bezier curves while Walk1 and then Walk2 lerp the search shader's timing
/// properties, and then asks SearchManager to end the search. Skipping or cancelling stops every
/// coroutine on this behaviour and restarts any night blend or deferred map change that was cut
/// off. Map changes are deferred, and day/night changes are refused, while the blur shader is
/// active. Battle, game over and result states switch to the blur shader and set its weight, tint
/// and darkness; currentSequence records the active phase and stops a new search from starting
/// while another phase is running.
/// </summary>
public class BackGroundMapEffect : MonoBehaviourInstance<BackGroundMapEffect> {
	/// <summary>
	/// Starting value for _Duration1 in the new mode: Walk1 lerps from it to 0.8, Walk2 lerps
	/// _Duration2 up to it, and blur mode reuses it for _Duration.
	/// </summary>
	private const float Start_Duration = 0.3f;

	public enum SequenceBG{
		None,		// 无
		Search,		// 搜索
		Battle,		// 战斗
		GameOver,	// 游戏结束
		Result,		// 更改颜色
	};

	/// <summary>
	/// Search starts only from None, and SkipSearch acts only during Search; Init and
	/// SetBlurEffect(false) return it to None.
	/// </summary>
	public SequenceBG currentSequence;

	Shader shaderSearch;
	Shader shaderBlur;
	Texture2D textureDayTime;
	Texture2D textureNightTime;
	Bezier bezierPosition;
	Bezier bezierRotation;
	Transform transBackGround;
	/// <summary>
	/// Target size that ChangeBackGround stretches the sprite to, by dividing these sizes by the
	/// sprite's bounds.
	/// </summary>
	Rect bgRect = new Rect(0, 0, 1280, 768);

	public SpriteRenderer BackGround;
	public UISprite lampSpr;
	public Transform lamp;

	FieldTypeData currentField;
	/// <summary>
	/// Each path that calls SearchManager.End checks this flag first and then sets it, so a single
	/// search run ends through only one of Walk2, SearchStep or SkipSearch.
	/// </summary>
	bool wasShownResult = false;
	/// <summary>
	/// Lets Walk1 start BlendAlpha only once per search; Search clears it.
	/// </summary>
	bool isBlendingAlpha = false;
	/// <summary>
	/// Set in _Awake when the search effect is off; selects the shorter parameter ranges in Init,
	/// Walk1 and Walk2 and turns off the alpha blend.
	/// </summary>
	bool isOldVer = false;
	public bool isInfinitySearchForTest = false;

	BackgroundShader shader;

	/// <summary>
	/// Grid cell rectangle: for example raw 2, column 1 and a 100x50 cell give Rect(200, 50, 100,
	/// 50); with the default sizes every cell is an empty rect at the origin.
	/// </summary>
	public Rect GetRectPos(int raw, int column, float _width = 0, float _height = 0){
		return new Rect (_width*raw, _height*column, _width, _height);
	}

	/// <summary>
	/// Wraps the background material so that each property read or write is first checked with
	/// HasProperty and logged, not applied, when the current shader lacks that property.
	/// IsUsingShader2 is the flag the rest of the class tests to know that the blur shader is on.
	/// </summary>
	class BackgroundShader
	{
		public Shader shader1;
		public Shader shader2;
		public Material material;
		bool isUsingShader2;
		public bool IsUsingShader2 {
			get {
				return isUsingShader2;
			}
		}

		public void SetShader(bool isUseShader2){
			if (isUseShader2) {
				isUsingShader2 = true;
				material.shader = shader2;
			} else {
				isUsingShader2 = false;
				material.shader = shader1;
			}
			ArchLogger.Debug("[BackShader] SwapShader : to {0}", material.shader.name);
		}

		/// <summary>
		/// A missing property reads as 0, which BlendNight would then take as its starting amount.
		/// </summary>
		public float GetFloat(string propertyName){
			if (material.HasProperty (propertyName)) {
				return material.GetFloat (propertyName);
			} else {
				ArchLogger.Error ("[BackShader] GetFloat : does not exist property = {0} / shader name = {1}", propertyName, material.shader.name);
			}
			return 0;
		}

		public void SetFloat(string propertyName, float value){
			if (material.HasProperty (propertyName)) {
				material.SetFloat (propertyName, value);
			} else {
				ArchLogger.Error ("[BackShader] SetFloat : does not exist property = {0} / shader name = {1}", propertyName, material.shader.name);
			}
		}

		public void SetColor(string propertyName, Color color){
			if (material.HasProperty (propertyName)) {
				material.SetColor (propertyName, color);
			} else {
				ArchLogger.Error ("[BackShader] SetColor : does not exist property = {0} / shader name = {1}", propertyName, material.shader.name);
			}
		}

		/// <summary>
		/// A null texture is rejected before the property check, so the previously bound texture
		/// stays in place.
		/// </summary>
		public void SetTexture(string propertyName, Texture2D texture){
			if (texture == null) {
				ArchLogger.Error ("[BackShader] SetTexture: texture is null / property = {0} / shader name = {1}", propertyName, material.shader.name);
				return;
			}
			if (material.HasProperty (propertyName)) {
				material.SetTexture (propertyName, texture);
			} else {
				ArchLogger.Error("[BackShader] SetTexture: does not exist property = {0} / shader name = {1}", propertyName, material.shader.name);
			}
		}
	}

	/// <summary>
	/// The wrapper must point at the material with shader1 set before _UVCorrection is written,
	/// because the checked setters test the current shader. The initial day or night state is
	/// applied without blending, the lamp is hidden, and Init resets the timing properties.
	/// </summary>
	protected override void _Awake(){
		transBackGround = BackGround.transform;

		shader = new BackgroundShader();
		shader.shader1 = Shader.Find ("Arch_Shader/Search");
		shader.shader2 = Shader.Find ("Arch_Shader/Blur");
		shader.material = BackGround.material;

		BackGround.material.shader = shader.shader1;

		// The active search effect uses 0.2; otherwise 0.14 is used and the old-version ranges are
		// selected.
		if (GlobalData.GetActiveSearchEffect ()) {
			shader.SetFloat ("_UVCorrection", 0.2f);	// BG 길이 수정 값 파라미터
		} else {
			isOldVer = true;
			shader.SetFloat ("_UVCorrection", 0.14f);
		}

		// Control points for the lamp's path and tilt; MoveLampAction samples both curves with a
		// parameter that runs from 0 to about 1.
		bezierPosition = new Bezier(Vector3.zero, new Vector3(0, 40.0f, 0), new Vector3(-70, -30.0f, 0), new Vector3(30, -20.0f, 0));
		bezierRotation = new Bezier(Vector3.zero, new Vector3(0, 0, 30.0f), new Vector3(0, 0, -60.0f), new Vector3(0, 0, 15.0f));

		bool isNight = false;
		if (Ingame.inst != null) {
			isNight = Ingame.inst.game.IsNight;

			// Later day/night changes arrive through OnDayAndNightTime and always blend over 2
			// seconds.
			Ingame.inst.eventManager.OnDayAndNightUpdated += OnDayAndNightTime;
			ArchLogger.DebugHighlight ("BackGroundMapEffect");
		}
		if (isNight) {
			OnNightTime (false);
		} else {
			OnDayTime (false);
		}
		InitLamp (0);

		Init ();
	}

	/// <summary>
	/// Resets the search timing properties before each search and after a skip or cancel.
	/// _Duration1 starts at 0 in old mode and at Start_Duration otherwise, which matches where
	/// Walk1's lerp begins.
	/// </summary>
	public void Init(){
		currentSequence = SequenceBG.None;
		if (isOldVer) {
			shader.SetFloat ("_Duration1", 0);
		} else {
			shader.SetFloat ("_Duration1", Start_Duration);	// 스피드 120배 줄기 총 시간(0.7초)
		}
		shader.SetFloat ("_BlendTime", 0);			// Screen 과 Lamp 의 Alpha -> Search 시 lerp
		shader.SetFloat ("_Duration2", 0);			// 스피드 40배 줄기 총 시간(1.0초)
		shader.SetFloat ("_MovingTime", 0);			// Screen 움직임 시간 -> Search 시 lerp
	}

    /// <summary>
    /// Runs after _Awake and loads the first map. Scenario mode uses field 23, but only when the
    /// socket instance exists; otherwise it uses the player's current field type, or 23 when there
    /// is no Ingame.
    /// </summary>
    private IEnumerator Start() {
        if (GlobalData.IsScenarioMode) {
            if (Ingame_Socket.Instance != null) {
                ChangeBackGround(23);
                Ingame_Panel<Ingame_Basic>.inst.SetCurMapPlace(23);
            }
            yield break;
        }

        int StartFieldType = 23;

        if (Ingame.inst != null) {
            StartFieldType = Ingame.inst.player.currentFieldType;
        }

        ChangeBackGround(StartFieldType);

        if (Ingame_Panel<Ingame_Basic>.inst != null) {
            Ingame_Panel<Ingame_Basic>.inst.SetCurMapPlace(StartFieldType);
        }
    }

	public SequenceBG GetSequence(){
		return currentSequence;
	}

	public void SetBackGroundScale(Vector2 _Scale){ // only callback
		BackGround.transform.localScale = _Scale;
	}

	/// <summary>
	/// DOKill stops any running tween on the transform, including a ShakeBG shake, before the new
	/// scale tween starts.
	/// </summary>
	public void JoomIn(float _Scale, float _Time){
		BackGround.transform.DOKill ();
		BackGround.transform.DOScale (_Scale, _Time);
	}

	public void RemoveBG(){
		BackGround.sprite = null;
	}

	Sprite createdSprite;
	/// <summary>
	/// Keeps only one generated sprite alive by destroying the previous one first; the sprite
	/// covers the full texture with a centred pivot.
	/// </summary>
	Sprite CreateBGSprite(Texture2D texture){
		if (createdSprite != null) {
			Destroy (createdSprite);
		}
		createdSprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		return createdSprite;
	}

	/// <summary>
	/// While the blur shader is on, the map type is stored and WaitingChange retries it after the
	/// blur ends; RestartStoppedRoutines uses the stored value if coroutines are stopped in the
	/// meantime.
	/// </summary>
	public void ChangeBackGround(int mapType) {
		if (shader.IsUsingShader2) {
			hasPendingMap = true;
			pendingMapType = mapType;
			StartCoroutine (WaitingChange (mapType));
			return;
		}
		hasPendingMap = false;
		ArchLogger.Debug ("[Background] ChangeBackGround = {0}", mapType);
		FieldTypeData data = GameDB.fieldType.Find (mapType);
		currentField = data;

		if (textureDayTime != null) {
			textureDayTime = null;
		}

		if (textureNightTime != null) {
			textureNightTime = null;
		}

		// MapCode names the day texture in the "Background" bundle, and MapCode plus "N" names the
		// night texture.
		textureDayTime = AssetBundleManager.Instance.LoadFrom<Texture2D> ("Background", data.MapCode);
		shader.SetTexture ("_MainTex", textureDayTime);
		BackGround.sprite = CreateBGSprite (textureDayTime);
		// With Sprite.Create's default of 100 pixels per unit, a 1280x768 texture has bounds of
		// 12.8 by 7.68 units, which gives a scale of (100, 100, 1).
		var size = BackGround.sprite.bounds;
		float w = bgRect.width/size.size.x;
		float h = bgRect.height/size.size.y;
		BackGround.transform.localScale = new Vector3 (w, h, 1.0f);

		// Maps without a night version also bind the day texture to _SubTex, so changing
		// _NightAmount makes no visible difference on them.
		if (data.IsHavingNight) {
			textureNightTime = AssetBundleManager.Instance.LoadFrom<Texture2D> ("Background", data.MapCode + "N");
			shader.SetTexture ("_SubTex", textureNightTime);
		} else {
			shader.SetTexture ("_SubTex", textureDayTime);
		}

		if (SoundManager.Instance != null) {
			// The map type is cast directly to the BGM enum, so field type ids and BGM values must
			// line up.
			SoundManager.Instance.PlaySoundBGM ((SoundBGMType)mapType);
		}

		if (Ingame.inst != null) {
			Ingame.inst.player.SetCurrentFieldType (mapType);
		}

		if (Ingame_Panel<EffectManager>.inst != null) {
			// Reads Ingame.inst without its own check, so it relies on Ingame existing whenever
			// the EffectManager panel does.
			Ingame_Panel<EffectManager>.inst.SetRestrictionAlert (Ingame.inst.player.IsInWarningField (), Ingame.inst.player.IsReservedForeverRestriction ());
		}
	}

	/// <summary>
	/// Polls at the end of every frame until the blur shader is off; the repeated ChangeBackGround
	/// call then goes through and clears hasPendingMap.
	/// </summary>
	IEnumerator WaitingChange(int mapType){
		ArchLogger.Warning ("[Background] WaitingChange = {0}", mapType);
		while (shader.IsUsingShader2) {
			yield return new WaitForEndOfFrame ();
		}
		ChangeBackGround (mapType);
	}

	public void OnDayAndNightTime(bool isNight){
		if (isNight) {
			OnNightTime (true);
		} else {
			OnDayTime (true);
		}
	}

	/// <summary>
	/// Ignored while the blur shader is on; ChangeShader(false) later sets _NightAmount straight
	/// from the game's time of day. While a blend is running, new requests are dropped and that
	/// blend keeps its own target.
	/// </summary>
	void OnNightTime(bool isShowBlending){
		ArchLogger.Debug ("[OnNightTime] isShowBlending = {0}", isShowBlending);
		if (shader.IsUsingShader2) {
			ArchLogger.Warning ("[OnDayTime] using blur shader");
			return;
		}

		if (!isShowBlending) {
			shader.SetFloat ("_NightAmount", 1);
		} else {
			if (!isBlendingNight) {
				StartCoroutine (BlendNight (1, 2));
			} else {
				ArchLogger.Warning ("[OnNightTime] already is blending  = true");
			}
		}
	}

	void OnDayTime(bool isShowBlending){
		ArchLogger.Debug ("[OnDayTime] isShowBlending = {0}", isShowBlending);
		if (shader.IsUsingShader2) {
			ArchLogger.Warning ("[OnDayTime] using blur shader");
			return;
		}
		if (!isShowBlending) {
			shader.SetFloat ("_NightAmount", 0);
		} else {
			if (!isBlendingNight) {
				StartCoroutine (BlendNight (0, 2));
			} else {
				ArchLogger.Warning ("[OnDayTime] already is blending  = true");
			}
		}
	}

	/// <summary>
	/// These four fields let RestartStoppedRoutines rebuild a night blend or a deferred map change
	/// after StopAllCoroutines.
	/// </summary>
	bool isBlendingNight;
	float blendNightTarget;
	bool hasPendingMap;
	int pendingMapType;
	/// <summary>
	/// Lerps from the current _NightAmount to the target. For example, duration 2 gives timeValue
	/// 0.5, so after 1 second the blend is halfway. The loop runs until the elapsed time passes the
	/// duration, and Lerp clamps t at 1. isBlendingNight is cleared on both the normal exit and the
	/// early one.
	/// </summary>
	IEnumerator BlendNight(float toAmount, float duration){
		isBlendingNight = true;
		blendNightTarget = toAmount;
		float currentDuration = 0;
		float timeValue = 0;
		if(duration > 0f){ timeValue = 1 / duration; }

		ArchLogger.Debug ("[BG] BlendNight [START] toAmount {0}", toAmount);
		if (timeValue > 0) {
			float fromAmount = shader.GetFloat ("_NightAmount");
			while (currentDuration <= duration) {
				currentDuration += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
				// Stops partway if the blur shader takes over; switching back later snaps
				// _NightAmount to the current time of day.
				if (shader.IsUsingShader2) {
					ArchLogger.Warning ("[BlendNight] break : isUsingBlurShader = true");
					break;
				}
				shader.SetFloat ("_NightAmount", Mathf.Lerp (fromAmount, toAmount, currentDuration * timeValue));
			}
		} else {
			shader.SetFloat ("_NightAmount", toAmount);
		}
		isBlendingNight = false;

		ArchLogger.Debug ("[BG] BlendNight [End]");
	}

	/// <summary>
	/// Ignored unless the sequence is None, so a running search, battle, game over or result state
	/// blocks it.
	/// </summary>
	public void Search(float searchTimeScale){
		if (((int)currentSequence) != (int)SequenceBG.None) {
			return;
		}

		Init ();
		wasShownResult = false;
		isBlendingAlpha = false;
		currentSequence = SequenceBG.Search;
		StartCoroutine (SearchStep (searchTimeScale));
	}

	float searchStartTime;
	/// <summary>
	/// The lamp animates alongside Walk1 and then Walk2. If Walk2 never ends the search, this
	/// method calls End itself. For example, in new mode with timeScale 0, timeValue1 stays 0,
	/// Walk2's progress never passes 0.8, and the loop exits after one frame.
	/// </summary>
	IEnumerator SearchStep(float searchTimeScale){
		ArchLogger.Debug ("[START] search");

		searchStartTime = Time.time;
		MoveLamp (searchTimeScale);

		wasShownResult = false; // 결과 등장할 때 카메라 중심으로 이동할 시점

		yield return StartCoroutine (Walk1(searchTimeScale));

		if (!wasShownResult) {
			yield return StartCoroutine (Walk2(searchTimeScale));
		}
		if (!wasShownResult) {
			wasShownResult = true;
			if (SearchManager.inst != null) {
				SearchManager.inst.End ();
			}
		}
		ArchLogger.Debug ("[Walk2] SearchStep  End = " + currentSequence);
		currentSequence = SequenceBG.None;

		// The sequence is already None here, so the repeated Search call is accepted; this repeat
		// happens only in debug builds.
		if (isInfinitySearchForTest && Debug.isDebugBuild) {
			Search (searchTimeScale);
		}
	}

	// 드래그로 중단
	public void Interrupt(){
		// Ends the search first, then switches to the blur shader and the Battle state.
		SkipSearch ();
		SetBlurEffect (true);
	}

	// 결과 등장 중 건너뛰기
	public void SkipSearch(){
		ArchLogger.Debug ("***[BackGroundMapEffect] SkipSearch  : currentSequence = {0}", currentSequence);
		// Acts only during a search whose result has not yet been shown. StopAllCoroutines also
		// kills night blends, map waits and the rotate effect, so RestartStoppedRoutines restarts
		// the first two.
		if (currentSequence == SequenceBG.Search) {
			if (wasShownResult == false) {
				wasShownResult = true;
				currentSequence = SequenceBG.None;
				StopAllCoroutines ();
				RestartStoppedRoutines ();
				InitLamp (0);
				Init ();
				SearchManager.inst.End ();
			}
		}
	}

	/// <summary>
	/// Performs the same reset as SkipSearch, but without the state checks and without calling
	/// SearchManager.End; Init returns the sequence to None.
	/// </summary>
	public void CancelSearch(){
		StopAllCoroutines ();
		RestartStoppedRoutines ();
		InitLamp (0);
		Init ();
	}

	void RestartStoppedRoutines(){
		if (isBlendingNight) {
			isBlendingNight = false;
			// Restarts from the current _NightAmount toward the stored target and takes a full 2
			// seconds again.
			StartCoroutine (BlendNight (blendNightTarget, 2));
		}
		if (hasPendingMap) {
			StartCoroutine (WaitingChange (pendingMapType));
		}
	}

	void MoveLamp(float searchTimeScale){
		InitLamp (1);
		StartCoroutine(this.MoveLampAction (searchTimeScale));
	}
	void InitLamp(float alpha){
		lampSpr.alpha = alpha;
		lamp.transform.localPosition = Vector3.zero;
		lamp.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}
	// lamp alpha : 1
	IEnumerator MoveLampAction(float timeScale){
		float currentTime = 0;
		float duration = 1.0f*timeScale; // lamp 모션 시간
		float timeValue = 0;
		float lampAlphaTime = 0.1f*timeScale;
		if (duration > 0f) {
			timeValue = 1f / duration;
		}

		while (currentTime <= duration) {
			currentTime += Time.deltaTime;

			// position
			lamp.transform.localPosition = bezierPosition.GetVector (currentTime * timeValue);
			// rotate
			lamp.transform.localRotation = Quaternion.Euler (bezierRotation.GetVector (currentTime * timeValue));
			yield return new WaitForEndOfFrame ();
		}

		currentTime = 0;
		if (duration > 0f) {
			timeValue = 1f / lampAlphaTime;
		}

		while (currentTime < lampAlphaTime) {
			currentTime += Time.deltaTime;
			lampSpr.alpha = Mathf.Lerp (1.0f, 0f, currentTime * timeValue);
			yield return new WaitForEndOfFrame ();
		}
		InitLamp (0);
	}
	//lamp alpha : All

	IEnumerator Walk1(float timeScale){
		float currentTime = 0;
		float duration = 0.7f*timeScale;					// shader lens dist 1 이동 소요 시간 ( 120배 빠르기 )
		float startBlendTime = duration * 0.643f;	// 0.45f : blend 시작 시점 (Duration 70%)
		float timeValue = 0;
		if(duration > 0f){ timeValue = 1 / duration; }

		while (currentTime <= duration) {
			currentTime += Time.deltaTime;
			// shader dist 1
			if (isOldVer) {
				shader.SetFloat ("_Duration1", Mathf.Lerp (0f, 0.5f, currentTime * timeValue));
			} else {
				shader.SetFloat ("_Duration1", Mathf.Lerp (Start_Duration, 0.8f, currentTime * timeValue));
			}
			// screen 이동 시간
			shader.SetFloat("_MovingTime", Mathf.Lerp(0, 0.5f, currentTime * timeValue));

			yield return new WaitForEndOfFrame ();
			if (currentTime > startBlendTime && !isBlendingAlpha && !isOldVer) {
				isBlendingAlpha = true;
				StartCoroutine (BlendAlpha(timeScale));
			}
		}

		// In new mode this leaves _Duration1 at exactly 0.8, the value Walk2 lerps from.
		if (!isOldVer) {
			shader.SetFloat ("_Duration1", 0.8f);
		}
	}

	/// <summary>
	/// _MovingTime finishes its 0.5-to-1 lerp over 0.7*timeScale, before _Duration1's 0.9*timeScale
	/// window ends. In old mode a 0.1*timeScale rollback of _Duration1 from 1 to 0 follows and ends
	/// the search on its first step. In new mode the search ends as soon as progress passes 0.8,
	/// which is 0.72 s at timeScale 1.
	/// </summary>
	IEnumerator Walk2(float timeScale){
		float currentTime = 0;
		float duration1 = 0.9f*timeScale;		// shader dist 0.5 이동 소요 시간 ( 40배 빠르기 )
		float rollbackScreenTime = 0.1f*timeScale;	// shader dist 0.15 이동 소요 시간 
		float durationMoveTime = 0.7f*timeScale;	// 맵 뒤집어지는 시간
		float timeValue1 = 0, timeValue2 = 0, timeValue3 = 0;
		float totalTime1 = 0;
		if(duration1 > 0f){ timeValue1 = 1 / duration1; }
		if(rollbackScreenTime > 0f){ timeValue2 = 1 / rollbackScreenTime; }
		if(durationMoveTime > 0f){ timeValue3 = 1 / durationMoveTime; }

		if (isOldVer) {
			while (currentTime <= duration1) {
				currentTime += Time.deltaTime;
				shader.SetFloat ("_Duration1", Mathf.Lerp (0.5f, 1f, currentTime * timeValue1));
				shader.SetFloat ("_MovingTime", Mathf.Lerp (0.5f, 1f, currentTime * timeValue3));

				yield return new WaitForEndOfFrame ();
			}

			currentTime = 0;
			while (currentTime <= rollbackScreenTime) {
				currentTime += Time.deltaTime;
				shader.SetFloat ("_Duration1", Mathf.Lerp (1f, 0, currentTime * timeValue2));

				if (wasShownResult == false) {
					wasShownResult = true;
					if (SearchManager.inst != null) {
						SearchManager.inst.End ();
					}
				} else {
					ArchLogger.DebugHighlight ("[search oldver] not called End() /  wasShownResult = true");
				}
				yield return new WaitForEndOfFrame ();
			}
		} else {
			while (currentTime <= duration1) {
				currentTime += Time.deltaTime;
				totalTime1 = currentTime * timeValue1;
				shader.SetFloat ("_Duration1", Mathf.Lerp (0.8f, 1.2f, totalTime1));
				shader.SetFloat ("_Duration2", Mathf.Lerp (0f, Start_Duration, totalTime1));
				shader.SetFloat("_MovingTime", Mathf.Lerp(0.5f, 1f, currentTime * timeValue3));

				if (totalTime1 > 0.8f && !wasShownResult) {
					wasShownResult = true;

					ArchLogger.DebugHighlight ("[End] search[Walk2] = " + (Time.time - searchStartTime) + " / wasShownResult = " + wasShownResult);
					// Puts _Duration1 back at its starting value as the result appears, and then
					// exits before the remaining 20% of the lerp.
					shader.SetFloat ("_Duration1", Start_Duration);
					if (SearchManager.inst != null) {
						SearchManager.inst.End ();
					}
					yield break;
				}
				yield return new WaitForEndOfFrame ();
			}
		}
	}

	// lamp alpha : All
	IEnumerator BlendAlpha(float timeScale){
		float currentTime = 0;
		float duration = 0.7f*timeScale;
		float timeValue = 0;
		if(duration > 0f){ timeValue = 1 / duration; }

		while (currentTime <= duration) {
			currentTime += Time.deltaTime;
			shader.SetFloat("_BlendTime", Mathf.Pow(currentTime * timeValue, 2.0f));
			yield return new WaitForEndOfFrame ();
		}
		shader.SetFloat("_BlendTime", 1.0f);

		ArchLogger.Debug ("[End] search[BlendAlpha] = " + (Time.time - searchStartTime));
	}

	/// <summary>
	/// Strong shakes use four times the strength of weak ones and 50 vibrato instead of 12, with
	/// zero randomness and no snapping.
	/// </summary>
	public void MoveLeftRight(bool isStrong){
		if (isStrong) {
			transBackGround.DOShakePosition (0.5f, new Vector3 (100, 100.0f, 600), 50, 0f, false);
		} else {
			transBackGround.DOShakePosition (0.5f, new Vector3 (25, 25.0f, 300), 12, 0f, false);
		}
	}

	public void MoveUpDown(bool isStrong){
		if (isStrong) {
			transBackGround.DOShakePosition (0.5f, new Vector3 (0, 100, 600), 50, 0f, false);
		} else {
			transBackGround.DOShakePosition (0.5f, new Vector3 (0, 25, 300), 12, 0f, false);
		}
	}

	/// <summary>
	/// The coroutine is started by name so that a new call can stop the one still running. The
	/// default angle of 4 tilts through -4, 4, -2 and 0 degrees over about 0.2 s.
	/// </summary>
	public void RotateEffect(float angle = 4.0f){
		StopCoroutine ("ShowRotateBG");
		StartCoroutine("ShowRotateBG", angle);
	}
	IEnumerator ShowRotateBG(float angle){
		transBackGround.DOLocalRotate (new Vector3 (0, 0, -angle), 0.1f, RotateMode.Fast);
		yield return new WaitForSeconds (0.1f);
		transBackGround.DOLocalRotate (new Vector3 (0, 0, angle), 0.1f, RotateMode.Fast);
		yield return new WaitForSeconds (0.05f);
		transBackGround.DOLocalRotate (new Vector3 (0, 0, -angle*0.5f), 0.05f, RotateMode.Fast);
		yield return new WaitForSeconds (0.05f);
		transBackGround.DOLocalRotate (new Vector3 (0, 0, 0), 0.05f, RotateMode.Fast);
	}

	// DG.Tweening
	public void ShakeBG(int _Virato, float _Time, Vector3 _DicVector){
		// Kills every tween on the transform first, including a running JoomIn scale.
		BackGround.transform.DOKill ();
		BackGround.transform.DOShakePosition (_Time, _DicVector, _Virato, 0f, false);
	}

	/// <summary>
	/// Turning blur on swaps to shader2; for maps with a night version it then shows the current
	/// day or night texture directly as _MainTex and the sprite. Turning it off restores shader1,
	/// snaps _NightAmount to the game's time of day and rebinds the day texture. Both branches
	/// require Ingame.inst.
	/// </summary>
	void ChangeShader(bool isBlur){
		if (isBlur) {
			shader.SetShader (true);
			if (currentField.IsHavingNight) {
				Texture2D texture;
				if (Ingame.inst.game.IsNight) {
					ArchLogger.Debug ("[ChangeShader] Blur ON / _MainTex : Night");
					texture = textureNightTime;
				} else {
					ArchLogger.Debug ("[ChangeShader] Blur ON / _MainTex : Day");
					texture = textureDayTime;
				}
				shader.SetTexture ("_MainTex", texture);
				BackGround.sprite = CreateBGSprite (texture);
			}
		} else {
			shader.SetShader (false);
			if (Ingame.inst.game.IsNight) {
				ArchLogger.Debug ("[ChangeShader] Blur OFF / _MainTex : Night");
				shader.SetFloat ("_NightAmount", 1);
			} else {
				ArchLogger.Debug ("[ChangeShader] Blur OFF / _MainTex : Day");
				shader.SetFloat ("_NightAmount", 0);
			}
			shader.SetTexture ("_MainTex", textureDayTime);
			BackGround.sprite = CreateBGSprite (textureDayTime);
		}
	}

	public void SetBlurEffect(bool BlurOn){
		ArchLogger.Debug ("SET: Blur = " + BlurOn);

		// Resets the position that shakes may have left offset.
		if (transBackGround.localPosition != GlobalConfig.InitBGPos) {
			transBackGround.localPosition = GlobalConfig.InitBGPos;
		}

		if (BlurOn) {
			ChangeShader (true);
			currentSequence = SequenceBG.Battle;
			if (shader.IsUsingShader2) {
				shader.SetColor ("_Color", new Color (0, 0, 0, 0));
				shader.SetFloat ("_Duration", Start_Duration);
				shader.SetFloat ("_Weight", 1.3f);
				shader.SetFloat ("_BlackAmount", 0.33f);
			}
		} else {
			currentSequence = SequenceBG.None;
			// These blur values are zeroed while shader2 is still the material's shader, before
			// ChangeShader swaps it back.
			if (shader.IsUsingShader2) {
				shader.SetFloat ("_Weight", 0.0f);
				shader.SetFloat ("_BlackAmount", 0);
			}
			ChangeShader (false);
		}
	}

	/// <summary>
	/// Tints the sprite and the blur colour, then GameOverStep moves the blur weight from 0 to 2
	/// over 2 s, from 2 to 1 over 1.5 s, and from 1 to 4 over 2 s.
	/// </summary>
	public void GameOver(){
		ChangeShader (true);
		currentSequence = SequenceBG.GameOver;
		BackGround.color = new Color32 (255, 145, 113, 64);
		shader.SetColor ("_Color", new Color (0.29411766f, 0.10980392f, 0.02745098f, 0f));
		StartCoroutine (GameOverStep ());
	}

	IEnumerator GameOverStep(){
		yield return StartCoroutine (MotionBlur (0f, 2f, 2.0f, 0f));
		yield return StartCoroutine (MotionBlur (2f, 1f, 1.5f, 0f));
		yield return StartCoroutine (MotionBlur (1f, 4f, 2.0f, 0f));
	}

	/// <summary>
	/// Waits one frame before each step; Lerp clamps t, so the final step lands on toWegiht. Every
	/// call here passes a starting time of 0.
	/// </summary>
	IEnumerator MotionBlur(float fromWegiht, float toWegiht, float duration, float curTime){
		while (curTime <= duration) {
			yield return new WaitForEndOfFrame ();
			curTime += Time.deltaTime;
			shader.SetFloat ("_Weight", Mathf.Lerp(fromWegiht, toWegiht, curTime/duration));
		}
		yield return null;
	}

	/// <summary>
	/// Result state: blur on with zero weight and a darkness of 0.7, compared with 0.33 during
	/// battle.
	/// </summary>
	public void SetColorDark(){
		currentSequence = SequenceBG.Result;
		ChangeShader (true);
		shader.SetColor ("_Color", new Color (0, 0, 0, 0));
		shader.SetFloat ("_Weight", 0.0f);
		shader.SetFloat ("_BlackAmount", 0.7f);
	}
}

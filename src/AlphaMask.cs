using UnityEngine;
using System.Collections;

public class AlphaMask : MonoBehaviour {
	public UITexture texture;
	public bool isFocusingAni;
	
	UIPanel uiPanel;
	bool isPlaying = false;

	#region init
	/// <summary>
	/// 초기 처리
	/// </summary>
	public void Init()
	{
		uiPanel = GetComponent<UIPanel>();
	}
	
	public void SetDepth(int depth)
	{
		uiPanel.depth = depth;
	}

	#endregion
	
	/*
	 * 마스크 출력 옵션
	 * 		rectX		:	공통, 마스크 출력 위치 X
	 * 		rectY		:	공통, 마스크 출력 위치 Y
	 * 		width		: 	텍스쳐 가로 길이
	 * 		height		: 	텍스쳐 세로 길이
	 * 		isPlay		:	알파 효과 재생 유무
	 */
	void SetMask(float rectX, float rectY, float width, float height, bool isPlay)
	{
        ArchLogger.Debug("[SetMask] rectX = {0} / rectY = {1} / width = {2} / height = {3}", rectX, rectY, width, height);
        texture.gameObject.SetActive(true);
		texture.uvRect = new Rect(rectX, rectY, width, height);
		texture.enabled = true;

		if(isPlay)
		{
			Play();
		}
		else
		{
			isPlaying = false;
			SetProperty("_CutOff", 1.0f);
		}
	}

	/*	마스크 출력
	 * 		maskType	:	마스크 텍스쳐 타입
	 * 		maskPosition:	마스크 위치 타입
	 * 		isPlay		:	(cutoff 값을 0.7~1.0 사이로 ping-pong 효과 넣기 기존 isPlay 값은 true)
	 */
	public void SetMask(MaskScale maskType, MaskPosition maskPosition, bool isPlay = true)
	{
		if(maskType == MaskScale.Frame) 
		{
			texture.SetDimensions(1500, 900);
			texture.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -2.32f));
		}

		SetMask(maskPosition.GetRextX(), maskPosition.GetRextY(), maskType.GetWidth(), maskType.GetHight(), isPlay);
	}

	#region ping-pong
	/// <summary>
	/// cutoff 값을 0.7~1.0 사이로 ping-pong 효과 넣기
	/// </summary>
	public void Play()
	{
		if (isPlaying) {
			return;
		}

		isPlaying = true;
		StartCoroutine(PlayPingPong());
	}

	IEnumerator PlayPingPong()
	{
		yield return StartCoroutine(PalyAlpha(0.5f, false));
		yield return StartCoroutine(PalyAlpha(0.5f, true));
		if (isPlaying) {
			StartCoroutine(PlayPingPong());
		}
	}

	IEnumerator PalyAlpha(float duration, bool isBright)
	{
		float currentDuration = 0;
		float timeValue = 1 / duration;
		float from = 0f;
		float to = 0f;
		
		if(isBright)
		{
			from = 0.7f;
			to = 1f;
		}
		else
		{
			from = 1f;
			to = 0.7f;
		}
		
		while(currentDuration <= duration)
		{
			currentDuration += Time.deltaTime;
			yield return new WaitForEndOfFrame();
            SetProperty("_CutOff", Mathf.SmoothStep(from, to, currentDuration * timeValue));
		}
	}
	#endregion
	void SetProperty(string propertyName, float value)
	{
		if(!texture.material.HasProperty(propertyName))
		{
			ArchLogger.Error("[AlhpaMask] SetProperty : does not exist property = {0} / shader name = {1}", propertyName, texture.material.shader.name);
			return;
		}
		
		texture.enabled = false;
		texture.material.SetFloat(propertyName, value);
		texture.enabled = true;
	}

	public void Stop()
	{
		isPlaying = false;

		texture.enabled = false;
		StopAllCoroutines();
	}

	/// <summary>
	/// 마스크 제거
	/// </summary>
	public void Close()
	{
		Stop();
		texture.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		texture.SetDimensions(1280, 720);
		texture.gameObject.SetActive(false);
	}
}

public static class MaskExtension
{
	/// <summary>
	/// 마스크 가로 길이
	/// </summary>
	public static float GetWidth(this MaskScale maskType)
	{
		switch(maskType) {
			case MaskScale.Profile: 		return 3.26f;
			case MaskScale.SmallButton:		return 2.358f;
			case MaskScale.MiddleButton:	return 1.7f;
			case MaskScale.LargeButton:		return 0f;
			case MaskScale.MailBox:			return 3.5f;
			case MaskScale.PopUp:			return 0.688f;
			case MaskScale.Frame:			return 1.054f;
			case MaskScale.Record:			return 1.25f;
			default:						return 0f;
		}
	}
	
	/// <summary>
	/// 마스크 세로 길이
	/// </summary>
	public static float GetHight(this MaskScale maskType)
	{
		switch(maskType) {
			case MaskScale.Profile: 		return 1.396f;
			case MaskScale.SmallButton:		return 2.765f;
			case MaskScale.MiddleButton:	return 2.9f;
			case MaskScale.LargeButton:		return 0f;
			case MaskScale.MailBox:			return 2.65f;
			case MaskScale.PopUp:			return 0.6f;
			case MaskScale.Frame:			return 0.545f;
			case MaskScale.Record:			return 2.9f;
			default:						return 0f;
		}
	}
	
	/// <summary>
	/// 마스크 X 좌표
	/// </summary>
	public static float GetRextX(this MaskPosition maskPosition)
	{
		switch(maskPosition) {
			case MaskPosition.MainCharacter: 		return -0.9667f; 	//인게임, 연습장 메뉴 (버튼 누르기 전)
			case MaskPosition.SelectCharacter1:		return -0.5064f; 	//인게임, 연습장 메뉴 (캐릭터 버튼 누른 후)
			case MaskPosition.Upgrade:				return -1.05f;	 	//그외 모든 메뉴
			case MaskPosition.MailBox:				return 0.05f;		//우편함
			case MaskPosition.Dictionary:			return -0.33f;		//도감
			case MaskPosition.Frame:				return -0.056f; 	//팝업 창 틀 (다이얼로그 스타일)
			case MaskPosition.PopUp:				return 0.1567f;	 	//일정 시간 뜨고 사라지는 팝업 창
			case MaskPosition.Revival:				return -1.047f;	 	//인게임 부활 버튼만 뜨는 곳
			case MaskPosition.Record:				return -0.57f;	 	//기록
			default:								return 0;
		}
	}
	
	/// <summary>
	/// 마스크 y 좌표
	/// </summary>
	public static float GetRextY(this MaskPosition maskPosition)
	{
		switch(maskPosition) {
			case MaskPosition.MainCharacter: 		return -1.765f; 	//인게임, 연습장 메뉴 (버튼 누르기 전)
			case MaskPosition.SelectCharacter1:		return -0.3155f; 	//인게임, 연습장 메뉴 (캐릭터 버튼 누른 후)
			case MaskPosition.Upgrade:				return -0.192f;	 	//그외 모든 메뉴
			case MaskPosition.MailBox:				return -1.6f;		//우편함
			case MaskPosition.Dictionary:			return -1.6f;		//도감
			case MaskPosition.Frame:				return 0.25f; 		//팝업 창 틀 (다이얼로그 스타일)
			case MaskPosition.PopUp:				return 0.199f;	 	//일정 시간 뜨고 사라지는 팝업 창
			case MaskPosition.Revival:				return -0.192f;	 	//인게임 부활 버튼만 뜨는 곳
			case MaskPosition.Record:				return -2.2f;	 	//기록
			default:								return 0;
		}
		
	}
}

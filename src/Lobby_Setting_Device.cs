/*
 * Shows a one-time code for moving the account to another device. Each time the panel is enabled,
 * it requests a validation code for the current user from the server, displays it, and starts a
 * three-minute countdown coroutine that rewrites the expiry label every second. Disabling the
 * panel clears the code, stops the countdown and calls the request manager's CheckExistDB. A
 * second panel class only plays a sound and closes itself from its Close button.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Valvador;
using Valvador.Http;
using UnityEngine;

public class Lobby_Setting_Device_Copy_ID : Lobby_Panel_Parent
{
	public class ValidationCode
	{
		public string validationCode = string.Empty;
	}
	private static Lobby_Setting_Device_Copy_ID instance;

	UILabel labelTitle;
	UILabel labelGuideTop;
	UILabel labelGUideBottom;
	UILabel labelInstantKey;
	UILabel labelExpireTime;
	IEnumerator enumProcessExpireTime = null;
	TimeSpan expireTime;

	/// <summary>
	/// Fixed platform name used in the title and top guide texts.
	/// </summary>
	private string GetTargetDeviceText()
	{
		return "IOS";
	}

	public void Open()
	{
		LayerControl.Instance.ShowPanel(gameObject);

		labelInstantKey.text = string.Empty;
	}

	public static Lobby_Setting_Device_Copy_ID Instance { get => instance; set => instance = value; }

	public void InitConnectObject()
	{
		labelTitle = GameUtil.Bind<UILabel>(transform, "title");
		labelTitle.text = LocalizationDB.StringFormat("{0}로 보내기", GetTargetDeviceText());

		labelGuideTop = GameUtil.Bind<UILabel>(transform, "bg_guide/label_guide");
		labelGuideTop.text = LocalizationDB.StringFormat("이 화면을 유지한 상태에서,\\n새 {0} 기기에서 \"가져오기\"를 선택해주세요.", GetTargetDeviceText());

		labelGUideBottom = GameUtil.Bind<UILabel>(transform, "bg_guide2/label_guide");
		labelGUideBottom.text = LocalizationDB.Dynamic("계정연동경고문");

		labelInstantKey = GameUtil.Bind<UILabel>(transform, "label_key");
		labelExpireTime = GameUtil.Bind<UILabel>(transform, "bg_guide2/label_expire_time");
	}

	public void OnEnable()
	{
		// The expiry label shows an empty time until the server answers and the countdown starts.
		labelExpireTime.text = LocalizationDB.StringFormat("코드 유효시간: {0}", string.Empty);

		RetrieveInstantKey();
	}

	public void OnDisable()
	{
		labelInstantKey.text = string.Empty;

		if (enumProcessExpireTime != null)
		{
			StopCoroutine(enumProcessExpireTime);
			enumProcessExpireTime = null;
		}

		Lobby_Request_Manager.inst.CheckExistDB();
	}

	IEnumerator ProcessExpireTime()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);

			// Minutes and seconds are read before the subtraction, so each tick shows the time at
			// the start of that second. Starting from 3:00 the ticks show 3:00, 2:59 and so on,
			// and the tick that reads 0:01 brings the span to zero and writes the expired text
			// instead, about 180 seconds in.
			var minutes = expireTime.Minutes;
			var seconds = expireTime.Seconds;

			var remainTime = string.Empty;
			expireTime = expireTime.Subtract(TimeSpan.FromSeconds(1));

			if (minutes > 0)
			{
				remainTime += LocalizationDB.StringFormat("몇분남음", minutes);
				remainTime += " ";
			}

			remainTime += LocalizationDB.StringFormat("몇초남음", seconds);

			labelExpireTime.text = LocalizationDB.StringFormat("코드 유효시간: {0}", remainTime);

			if (expireTime.TotalSeconds <= 0)
			{
				labelExpireTime.text = LocalizationDB.StringFormat("코드 유효시간: {0}", LocalizationDB.Dynamic("만료"));

				enumProcessExpireTime = null;
				yield break;
			}
		}
	}

	void RetrieveInstantKey()
	{
		string url = string.Format("/users/{0}/sendValidationCode", LobbyResult.user.userNum);

		var request = HttpRequestFactory.Get(ApiConstants.Url(url), null);
		RequestDelegate.request<ValidationCode>(request, (err, res) =>
		{
			if (err != null)
			{
				PopUpControl.inst.Alert(err.message, LocalizationDB.Dynamic("서버 연결에 실패 했습니다. 잠시 후 다시 시도해 주세요."), null);
				return;
			}

			// The stored encrypted user number is removed on every successful reply, even if the
			// panel has already closed.
			GlobalData.RemoveEncryptedUserNum();

			// A reply arriving after the panel closed does not start a countdown, since OnDisable
			// has already run and would no longer stop it.
			if (!isActiveAndEnabled)
				return;

			labelInstantKey.text = res.validationCode;

			// Any running countdown is stopped first, so two coroutines never decrement the same
			// expireTime.
			if (enumProcessExpireTime != null)
				StopCoroutine(enumProcessExpireTime);

			expireTime = TimeSpan.FromMinutes(3);
			enumProcessExpireTime = ProcessExpireTime();
			StartCoroutine(enumProcessExpireTime);
		});
	}

	public void OnClickClose(GameObject gameObject)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);
		LayerControl.Instance.CloseLastPanel();
	}
}

public class Lobby_Setting_Device_Initialization : Lobby_Panel_Parent
{
	private static Lobby_Setting_Device_Initialization instance;

	public static Lobby_Setting_Device_Initialization Instance { get => instance; set => instance = value; }

	public void InitConnectObject()
	{
	}

	public void RefeshTotalUIDataInThisPanel()
	{
	}

	public void OnClickSettingDeviceInit(GameObject _gameObj)
	{
		SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN);

		// Only a button whose name ends in Close does anything.
		switch (StringUtil.GetLastIndexString(_gameObj.name))
		{
			case "Close":
				LayerControl.Instance.CloseLastPanel();
				break;
		}
	}
}

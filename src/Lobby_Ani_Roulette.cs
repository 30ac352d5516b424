/*
 * Runs the bear-point roulette animation on a lobby panel and then shows the reward popup.
 * StartAniRoulette chooses the old or new gun parts from IsGunType_Old, resets their poses and
 * starts a chain of coroutines: IeStartBearPointEffect, then IeGunReloadEffect alongside
 * IeStartBearPointItemEffect, which loads each item with LoadGun, spins the magazine with
 * IeSpinReload and fires with IeShotEffect, ending in ShowBearPointReward. SetBearPointRewardData
 * must run before the shot finishes, because ShowBearPointReward reads the reward type, amount,
 * character class, sprite name and popup strings it fills. The back key is set to NONE at the
 * start and to CLOSE once the popup is shown.
 */
using BlackSurvival.Model;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Lobby_Ani_Roulette : Lobby_Panel_Parent
{
	private const int MAX_COUNT_REWARD = 6;

	/// <summary>
	/// Backing field for Instance; nothing in this class assigns it, so callers set it through the
	/// property.
	/// </summary>
	private static Lobby_Ani_Roulette instance;

	public bool IsGunType_Old = true;

	public Transform trGunEffectParent;

	public Transform trOldGunBody;

	public Transform trOldGunReload;

	public Transform trOldGunTrigger;

	public Transform trOldGunHandle;

	public Transform trNewGunBody;

	public Transform trNewGunReload;

	public Transform trNewGunTrigger;

	public Transform trNewGunHandle;

	private Transform trGunBody;

	private Transform trGunReload;

	private Transform trGunTrigger;

	private Transform trGunHandle;

	public Transform trGunShot;

	private Vector3 vector3_PosTrigger;

	/// <summary>
	/// Two magazine sprite frames, index 0 and 1; IeSpinReload alternates between them and LoadGun
	/// shows them in turn.
	/// </summary>
	private string[] arr_szRelodeImg = new string[2];

	private UISprite sprGunShot;

	private UISprite sprGunReload;

	private UISprite sprGunBody;

	public List<RouletteRewardItem> rouletteRewardItems;

	/// <summary>
	/// Gun body alpha on a 0 to 255 scale, cast to byte for Color32 and lowered by
	/// IeChangeGunBodyOpcity.
	/// </summary>
	private float fGunbodyAlpha;

	private float fRotTrigger;

	private int rewardAmount;

	private RouletteRewardType rouletteRewardType;

	private int rewardCharClass;

	private bool IsRandomBoxTwoType;

	/// <summary>
	/// Placeholder texts that SetRewardTextData overwrites before the popup uses them.
	/// </summary>
	private string popUpRouletteRewardTitle = LocalizationDB.Dynamic("베어포인트 보상");

	private string popUpRouletteRewardSubTitle = LocalizationDB.Dynamic("{금화} {50}{골드}");

	private string popUpRouletteRewardSubstance = string.Format("[000000]{0}[-]", LocalizationDB.Dynamic("{금화}를 보상으로 받았습니다."));

	private string rewardSpriteName = string.Empty;

	public static Lobby_Ani_Roulette Instance
	{
		get
		{
			return instance;
		}
		set
		{
			instance = value;
		}
	}

	private void Awake()
	{
		rouletteRewardItems = new List<RouletteRewardItem>();
		for (int i = 0; i < 6; i++)
		{
			// Children must be named with suffixes 1 to 6; InitRewardItems pairs them by index
			// with the reward data entries.
			RouletteRewardItem item = GameUtil.Bind<RouletteRewardItem>(base.transform, string.Format("Img_Ani_Roulette_BearPoint_Reward_{0}", i + 1));
			rouletteRewardItems.Add(item);
		}
		sprGunShot = trGunShot.GetComponent<UISprite>();
	}

	public void InitConnectObject()
	{
	}

	private void InitRewardItems(bool isOldGun)
	{
		// The chosen list needs at least six entries, because the loop below reads list[0] to
		// list[5] without a bounds check.
		List<RouletteRewardData.Entry> list = (!isOldGun) ? RouletteRewardData.newRouletteReward : RouletteRewardData.oldRouletteReward;
		ArchLogger.Debug(list.Count.ToString());
		for (int i = 0; i < 6; i++)
		{
			RouletteRewardData.Entry rouletteRewardData = list[i];
			RouletteRewardItem rouletteRewardItem = rouletteRewardItems[i];
			rouletteRewardItem.Init(rouletteRewardData);
		}
	}

	public void StartAniRoulette()
	{
		GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
		int num = 0;
		foreach (RouletteRewardItem rouletteRewardItem in rouletteRewardItems)
		{
			// Parks every item at the left start point so IeStartBearPointItemEffect can fly them
			// in from there.
			rouletteRewardItem.transform.localPosition = new Vector3(-850f, 160f, 0f);
			num++;
		}
		// Item contents are refreshed on every start, so switching IsGunType_Old between runs
		// swaps the reward set.
		InitRewardItems(IsGunType_Old);
		if (IsGunType_Old)
		{
			trNewGunBody.gameObject.SetActive(false);
			trNewGunReload.gameObject.SetActive(false);
			trNewGunTrigger.gameObject.SetActive(false);
			trNewGunHandle.gameObject.SetActive(false);
			trGunBody = trOldGunBody;
			trGunReload = trOldGunReload;
			trGunTrigger = trOldGunTrigger;
			trGunHandle = trOldGunHandle;
			sprGunReload = trOldGunReload.GetComponent<UISprite>();
			arr_szRelodeImg[0] = "Fx_BearPoint_Pic_oldmagazine_01";
			arr_szRelodeImg[1] = "Fx_BearPoint_Pic_oldmagazine_roll_01";
			vector3_PosTrigger = new Vector3(197f, 110.5f, 0f);
			fRotTrigger = 55f;
		}
		else
		{
			trOldGunBody.gameObject.SetActive(false);
			trOldGunReload.gameObject.SetActive(false);
			trOldGunTrigger.gameObject.SetActive(false);
			trOldGunHandle.gameObject.SetActive(false);
			trGunBody = trNewGunBody;
			trGunReload = trNewGunReload;
			trGunTrigger = trNewGunTrigger;
			trGunHandle = trNewGunHandle;
			sprGunReload = trNewGunReload.GetComponent<UISprite>();
			arr_szRelodeImg[0] = "Fx_BearPoint_Pic_magazine_01";
			arr_szRelodeImg[1] = "Fx_BearPoint_Pic_magazine_roll_01";
			vector3_PosTrigger = new Vector3(193f, 106f, 0f);
			fRotTrigger = 49f;
		}
		trGunBody.gameObject.SetActive(true);
		trGunReload.gameObject.SetActive(true);
		trGunTrigger.gameObject.SetActive(true);
		trGunHandle.gameObject.SetActive(true);
		sprGunReload.gameObject.SetActive(true);
		// Each gun model has its own trigger rest position and pull angle, so the values picked in
		// the branch above are applied only here.
		trGunTrigger.localPosition = vector3_PosTrigger;
		trGunTrigger.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		trGunHandle.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		trGunReload.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		// The flash is parented to the gun body so it moves with it; OnGunShot2 later moves it to
		// trGunEffectParent, so it has to be reattached on every start.
		trGunShot.parent = trGunBody;
		trGunShot.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		sprGunShot.spriteName = "Fx_BearPoint_Pic_fire_01";
		sprGunShot.enabled = false;
		sprGunShot.SetDimensions(160, 160);
		trGunReload.localPosition = new Vector3(306f, 110f, 0f);
		sprGunBody = trGunBody.GetComponent<UISprite>();
		trGunBody.localPosition = new Vector3(-359f, 0f, 0f);
		trGunBody.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		// Resets the fade left by the previous run, where IeChangeGunBodyOpcity ended at 0 and
		// deactivated the body.
		fGunbodyAlpha = 255f;
		sprGunBody.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, (byte)fGunbodyAlpha);
		trGunBody.gameObject.SetActive(true);
		// Started by name, as are the other chained coroutines except LoadGun and
		// IeChangeGunBodyOpcity; IeSpinReload must be started this way for
		// StopCoroutine("IeSpinReload") to stop it.
		StartCoroutine("IeStartBearPointEffect");
	}

	private System.Collections.IEnumerator IeStartBearPointEffect()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("IeGunReloadEffect");
		// The magazine jolts up 5 units for 0.1 s while the recoil coroutine runs, then slides to
		// y 85, its open position for loading.
		trGunReload.localPosition += new Vector3(0f, 5f, 0f);
		yield return new WaitForSeconds(0.1f);
		trGunReload.localPosition += new Vector3(0f, -5f, 0f);
		trGunReload.DOLocalMove(new Vector3(306f, 85f, 0f), 0.15f, true);
		StartCoroutine("IeStartBearPointItemEffect");
	}

	private System.Collections.IEnumerator LoadGun(RouletteRewardItem item)
	{
		// The item shrinks to zero while flying into the magazine, and the magazine shows frame 0
		// then frame 1 as if turning.
		item.transform.DOLocalMove(new Vector3(-50f, 80f, 0f), 0.2f, true).SetEase(Ease.InQuint);
		item.transform.DOScale(new Vector3(0f, 0f, 0f), 0.2f);
		sprGunReload.spriteName = arr_szRelodeImg[0];
		yield return new WaitForSeconds(0.2f);
		sprGunReload.spriteName = arr_szRelodeImg[1];
		yield return new WaitForSeconds(0.1f);
	}

	private System.Collections.IEnumerator IeStartBearPointItemEffect()
	{
		for (int i = 0; i < rouletteRewardItems.Count; i++)
		{
			RouletteRewardItem item2 = rouletteRewardItems[i];
			// Items fan out 200 units apart, so i = 0 lands at x -500 and i = 5 at x 500, arriving
			// 0.2 s after each other.
			item2.transform.DOLocalMove(new Vector3((float)(-500 + i * 200), 160f, 0f), 0.3f, true).SetEase(Ease.OutBack);
			item2.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f).SetEase(Ease.OutElastic);
			SoundManager.Instance.PlaySoundFX(SoundFXType.ROULETTE_ITEM_INPUT);
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(0.3f);
		for (int i = 0; i < rouletteRewardItems.Count; i++)
		{
			RouletteRewardItem item = rouletteRewardItems[i];
			// After overshooting to 1.2 on arrival, all items settle back to scale 1 together over
			// 2 s.
			item.transform.DOScale(new Vector3(1f, 1f, 1f), 2f).SetEase(Ease.OutCirc);
		}
		yield return new WaitForSeconds(2f);
		for (int i = 0; i < rouletteRewardItems.Count; i++)
		{
			// LoadGun is not awaited, so with a 0.1 s stagger and a 0.3 s run several loads
			// overlap.
			StartCoroutine(LoadGun(rouletteRewardItems[i]));
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1f);
		SoundManager.Instance.PlaySoundFX(SoundFXType.ROULETTE_SPIN);
		// Starts the self-restarting magazine spin at frame 1; after 0.7 s it is stopped and frame
		// 0 is forced so the magazine never rests on the roll frame.
		StartCoroutine("IeSpinReload", 1);
		yield return new WaitForSeconds(0.7f);
		StopCoroutine("IeSpinReload");
		sprGunReload.spriteName = arr_szRelodeImg[0];
		yield return new WaitForSeconds(0.5f);
		// The magazine dips 5 units and then closes back to y 110, the position set in
		// StartAniRoulette.
		trGunReload.localPosition += new Vector3(0f, -5f, 0f);
		yield return new WaitForSeconds(0.1f);
		trGunReload.localPosition += new Vector3(0f, 5f, 0f);
		trGunReload.DOLocalMove(new Vector3(306f, 110f, 0f), 0.15f, true);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("IeShotEffect");
	}

	/// <summary>
	/// Waits 0.02 s, shows frame _n, then starts a new instance with the other index, so it flips
	/// until stopped by name; only 0 and 1 are valid indices.
	/// </summary>
	private System.Collections.IEnumerator IeSpinReload(int _n = 0)
	{
		yield return new WaitForSeconds(0.02f);
		sprGunReload.spriteName = arr_szRelodeImg[_n];
		if (_n == 1)
		{
			StartCoroutine("IeSpinReload", 0);
		}
		else
		{
			StartCoroutine("IeSpinReload", 1);
		}
	}

	private System.Collections.IEnumerator IeGunReloadEffect()
	{
		yield return new WaitForSeconds(0.01f);
		SoundManager.Instance.PlaySoundFX(SoundFXType.ROULETTE_TRIGER_BACK);
		// Recoil: the body drops 50 units and tilts 5 degrees while the trigger pulls to
		// fRotTrigger; after 0.15 s both return, and the trigger settles at fRotTrigger - 5 after
		// a wiggle to fRotTrigger + 5.
		trGunBody.DOLocalMove(new Vector3(-359f, -50f, 0f), 0.1f, true);
		trGunBody.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.1f, RotateMode.Fast);
		trGunTrigger.DOLocalRotate(new Vector3(0f, 0f, fRotTrigger), 0.1f, RotateMode.Fast);
		trGunReload.DOLocalMove(new Vector3(303f, 105f, 0f), 0.1f, true);
		yield return new WaitForSeconds(0.1f);
		trGunTrigger.localRotation = Quaternion.Euler(new Vector3(0f, 0f, fRotTrigger + 5f));
		yield return new WaitForSeconds(0.05f);
		trGunBody.DOLocalMove(new Vector3(-359f, 0f, 0f), 0.1f, true);
		trGunBody.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f, RotateMode.Fast);
		trGunReload.DOLocalMove(new Vector3(306f, 110f, 0f), 0.1f, true);
		yield return new WaitForSeconds(0.05f);
		trGunTrigger.localRotation = Quaternion.Euler(new Vector3(0f, 0f, fRotTrigger - 5f));
	}

	/// <summary>
	/// Firing sequence: the trigger snaps to 0, the first flash frame appears, the handle kicks to
	/// -40 degrees and back, and the body turns 10 degrees; OnGunShot2 runs when that turn
	/// completes.
	/// </summary>
	private System.Collections.IEnumerator IeShotEffect()
	{
		yield return new WaitForSeconds(0.01f);
		trGunTrigger.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.01f, RotateMode.Fast);
		SoundManager.Instance.PlaySoundFX(SoundFXType.ROULETTE_GUN_SHOT);
		OnGunShot1();
		trGunHandle.DOLocalRotate(new Vector3(0f, 0f, -40f), 0.03f, RotateMode.Fast);
		yield return new WaitForSeconds(0.03f);
		trGunHandle.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.03f, RotateMode.Fast);
		yield return new WaitForSeconds(0.02f);
		trGunTrigger.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -5f));
		trGunBody.DOLocalRotate(new Vector3(0f, 0f, 10f), 0.03f, RotateMode.Fast).OnComplete(OnGunShot2);
		yield return new WaitForSeconds(0.02f);
		trGunTrigger.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		yield return new WaitForSeconds(0.02f);
		// The body flies off to the upper left and turns 90 degrees while IeChangeGunBodyOpcity
		// fades it out.
		trGunBody.DOLocalMove(new Vector3(-1134f, 446f, 0f), 0.5f, true);
		trGunBody.DOLocalRotate(new Vector3(0f, 0f, 90f), 0.5f, RotateMode.Fast);
		StartCoroutine(IeChangeGunBodyOpcity());
		yield return new WaitForSeconds(0.02f);
		sprGunShot.spriteName = "Fx_BearPoint_Pic_fire_03";
		sprGunShot.SetDimensions(136, 78);
		trGunShot.localPosition = new Vector3(556f, 301f, 0f);
		yield return new WaitForSeconds(0.1f);
		sprGunShot.enabled = false;
		// Runs about 0.2 s after the trigger, while the body is still flying and fading.
		ShowBearPointReward();
	}

	public void OnGunShot1()
	{
		trGunShot.localPosition = new Vector3(767f, 141f, 0f);
		sprGunShot.enabled = true;
	}

	/// <summary>
	/// Second flash frame, resized and moved; reparenting to trGunEffectParent keeps the flash in
	/// place while the body flies away.
	/// </summary>
	public void OnGunShot2()
	{
		sprGunShot.spriteName = "Fx_BearPoint_Pic_fire_02";
		sprGunShot.SetDimensions(320, 100);
		trGunShot.localPosition = new Vector3(866f, 150f, 0f);
		trGunShot.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -4f));
		trGunShot.parent = trGunEffectParent;
	}

	/// <summary>
	/// Each step subtracts 30 and then waits 0.03 s: 255 goes to 225, 195, down to 15, which is
	/// still drawn, and the next step reaches -15, so alpha is clamped to 0 and the body is
	/// deactivated.
	/// </summary>
	private System.Collections.IEnumerator IeChangeGunBodyOpcity()
	{
		fGunbodyAlpha -= 30f;
		yield return new WaitForSeconds(0.03f);
		if (fGunbodyAlpha > 0f)
		{
			sprGunBody.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, (byte)fGunbodyAlpha);
			StartCoroutine(IeChangeGunBodyOpcity());
		}
		else
		{
			fGunbodyAlpha = 0f;
			sprGunBody.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, (byte)fGunbodyAlpha);
			trGunBody.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A list with more than one entry is treated as a mix of boxes: the type becomes NONE and the
	/// amounts are summed. An empty list throws at _rouletteRewardList[0].
	/// </summary>
	public void SetBearPointRewardData(List<RouletteReward> _rouletteRewardList)
	{
		if (_rouletteRewardList.Count > 1)
		{
			IsRandomBoxTwoType = true;
		}
		else
		{
			IsRandomBoxTwoType = false;
		}
		rewardCharClass = 0;
		if (IsRandomBoxTwoType)
		{
			rouletteRewardType = RouletteRewardType.NONE;
			rewardCharClass = 0;
			int num = 0;
			for (byte b = 0; b < _rouletteRewardList.Count; b = (byte)(b + 1))
			{
				num += _rouletteRewardList[b].amount;
			}
			rewardAmount = num;
			rewardSpriteName = rouletteRewardType.GetSpriteName();
		}
		else
		{
			rouletteRewardType = _rouletteRewardList[0].rouletteRewardType;
			rewardAmount = _rouletteRewardList[0].amount;
			// For a character reward, rewardSpriteName keeps its previous value, since
			// ShowBearPointReward uses the character's default skin instead.
			if (rouletteRewardType == RouletteRewardType.CHARACTER)
			{
				rewardCharClass = _rouletteRewardList[0].ctc;
			}
			else
			{
				rewardSpriteName = rouletteRewardType.GetSpriteName();
			}
		}
		// Called here so the popup strings always match the reward data just stored.
		SetRewardTextData();
	}

	public void SetRewardTextData()
	{
		popUpRouletteRewardTitle = LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Bearpoint, "Bearpoint_Reward");
		switch (rouletteRewardType)
		{
		case RouletteRewardType.NONE:
		case RouletteRewardType.OFFENSIVE_SUPPLY_BOX:
		case RouletteRewardType.DEFFENSIVE_SUPPLY_BOX:
		case RouletteRewardType.ICE_BOX:
		case RouletteRewardType.LIGHT_LUNCH_BOX:
			// NONE and every box type share one text that splits the total into three equal
			// counts; integer division means a total of 7 shows 2 of each.
			popUpRouletteRewardSubTitle = LocalizationDB.StringFormat("보급상자 3종 각 {0}개씩", rewardAmount / 3);
			popUpRouletteRewardSubstance = string.Format("[000000]{0}[-]", LocalizationDB.StringFormat("A형보급상자, D형보급상자, 아이스박스를 각 {0}개씩 보상으로 받았습니다.", rewardAmount / 3));
			break;
		case RouletteRewardType.GEM:
			popUpRouletteRewardSubTitle = LocalizationDB.StringFormat("보석 {0}개", rewardAmount);
			popUpRouletteRewardSubstance = string.Format("[000000]{0}[-]", LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Bearpoint_Reward_Desc, "GEM"));
			break;
		case RouletteRewardType.GOLD:
			popUpRouletteRewardSubTitle = LocalizationDB.StringFormat("금화 {0}개", rewardAmount);
			popUpRouletteRewardSubstance = string.Format("[000000]{0}[-]", LocalizationControl.GetTextData(eTextPath_01.Lobby_RUI, eTextPath_02.Bearpoint_Reward_Desc, "GOLD"));
			break;
		case RouletteRewardType.CHARACTER:
		{
			// rewardCharClass comes from the entry's ctc field; its Name is put into the message.
			CharacterClassData character = GameDB.character.Find(rewardCharClass);
			popUpRouletteRewardSubTitle = LocalizationDB.StringFormat("랜덤 캐릭터{0}종", rewardAmount);
			popUpRouletteRewardSubstance = string.Format("[000000]{0}[-]", Korean.ReplaceJosa(LocalizationDB.StringFormat("{0}(을)를 보상으로 받았습니다", character.Name)));
			break;
		}
		}
	}

	public void ShowBearPointReward()
	{
		// Only CHARACTER uses the character image format; every other type shows rewardSpriteName
		// as a sprite.
		switch (rouletteRewardType)
		{
		case RouletteRewardType.CHARACTER:
			PopUpControl.inst.RoulettePopup(popUpRouletteRewardTitle, popUpRouletteRewardSubstance, popUpRouletteRewardSubTitle, PopupImageFormat.CHARACTER, GameDB.character.GetDefaultSkinType(rewardCharClass), new EventDelegate.Callback(GetBearPointRewardUpdateUIAndClosePanel));
			break;
		default:
			PopUpControl.inst.RoulettePopup(popUpRouletteRewardTitle, popUpRouletteRewardSubstance, popUpRouletteRewardSubTitle, PopupImageFormat.SPRITE, rewardSpriteName, new EventDelegate.Callback(GetBearPointRewardUpdateUIAndClosePanel));
			break;
		}
		// Back is allowed again only once the popup is up, so it cannot interrupt the animation.
		GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
	}

	public void GetBearPointRewardUpdateUIAndClosePanel()
	{
		// Currency is refreshed before the panel closes, so the shown balances include the reward.
		MonoBehaviourInstance<Lobby_UIData_Refresher>.Instance.RefreshUIDataInMainCurrency();
		MonoBehaviourInstance<LayerControl>.Instance.CloseLastPanel();
	}
}

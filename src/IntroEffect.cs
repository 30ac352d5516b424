/*
 * Plays the match intro: three lines typed out with an icon flash, a stretched title that settles
 * and pulses, then shades sliding apart to reveal a waiting message. Start chooses the path.
 * Scenario mode skips it. A lobby start runs the full sequence through StartIntro and TextSubShow.
 * Any other start asks the socket, which either skips the intro or jumps to the title stage
 * through WaitOtherPlayers. IntroEnding finishes by pulsing the waiting message until Clear sets
 * isPlayingLastLabel to false, hides everything and destroys this component.
 */
using System.Collections;
using UnityEngine;

public class IntroEffect : MonoBehaviourInstance<IntroEffect>
{
	private GameObject ShadeUp;

	private GameObject ShadeDown;

	private GameObject Shade;

	private GameObject[] TextObject;

	private GameObject[] IconObject;

	/// <summary>
	/// Delay in seconds between typed characters.
	/// </summary>
	private float WordTerm = 0.0331f;

	private UISprite[] EffectObject;

	private string[] szText;

	/// <summary>
	/// Index of the next intro line to type. Once it reaches 3, StartIntro moves on to IntroTerm.
	/// </summary>
	private int nProgress;

	private UILabel[] pLabel;

	private Vector3 vUp;

	private Vector3 vDown;

	/// <summary>
	/// Distance each shade moves per frame in IntroEnding.
	/// </summary>
	private int nMove = 2;

	/// <summary>
	/// Shade and last-text alpha shared across IntroEnding's per-frame restarts. It drops by 2 per
	/// frame only while it is at least 2, so from 255 it stops at 1 and never wraps.
	/// </summary>
	private byte bAlpha = byte.MaxValue;

	private GameObject LastText;

	private GameObject LastTextEffect;

	private UILabel lbLastText;

	private UILabel lbLastTextEffect;

	/// <summary>
	/// Starts true. Clear sets it false, which ends the pulsing loop in IntroEnding.
	/// </summary>
	private bool isPlayingLastLabel = true;

	public bool isPlayingIntro { get; set; }

	protected override void _Awake()
	{
		ConnectObject(base.gameObject);
	}

	public void ConnectObject(GameObject pTarget)
	{
		pTarget.SetActive(value: true);
		Shade = pTarget.transform.FindChild("Spr_Shade").gameObject;
		ShadeUp = pTarget.transform.FindChild("Spr_BgUp").gameObject;
		ShadeDown = pTarget.transform.FindChild("Spr_BgDown").gameObject;
		// The starting shade positions are copied here, and IntroEnding moves these copies
		// outward.
		vUp = ShadeUp.transform.localPosition;
		vDown = ShadeDown.transform.localPosition;
		TextObject = new GameObject[3];
		TextObject[0] = pTarget.transform.FindChild("Label_Text_01").gameObject;
		TextObject[1] = pTarget.transform.FindChild("Label_Text_02").gameObject;
		TextObject[2] = pTarget.transform.FindChild("Label_Text_03").gameObject;
		IconObject = new GameObject[3];
		EffectObject = new UISprite[3];
		IconObject[0] = TextObject[0].transform.FindChild("Sprite").gameObject;
		EffectObject[0] = TextObject[0].transform.FindChild("Effect").GetComponent<UISprite>();
		IconObject[1] = TextObject[1].transform.FindChild("Sprite").gameObject;
		EffectObject[1] = TextObject[1].transform.FindChild("Effect").GetComponent<UISprite>();
		IconObject[2] = TextObject[2].transform.FindChild("Sprite").gameObject;
		EffectObject[2] = TextObject[2].transform.FindChild("Effect").GetComponent<UISprite>();
		pLabel = new UILabel[3];
		pLabel[0] = TextObject[0].GetComponent<UILabel>();
		pLabel[1] = TextObject[1].GetComponent<UILabel>();
		pLabel[2] = TextObject[2].GetComponent<UILabel>();
		pLabel[0].text = string.Empty;
		pLabel[1].text = string.Empty;
		pLabel[2].text = string.Empty;
		// TextSubShow indexes entries 0 to 2 of this array, so it needs at least three lines.
		szText = Ingame.inst.state.SetIntroText();
		LastText = pTarget.transform.FindChild("Label_Text_04").gameObject;
		LastTextEffect = pTarget.transform.FindChild("Label_Text_05").gameObject;
		lbLastText = LastText.GetComponent<UILabel>();
		lbLastTextEffect = LastTextEffect.GetComponent<UILabel>();
		lbLastText.text = LocalizationControl.GetTextData(eTextPath_01.Game_Process, eTextPath_02.Intro, "Intro4");
		lbLastTextEffect.text = lbLastText.text;
	}

	private void SetLastLabelMessage(string msg)
	{
		lbLastText.text = msg;
		lbLastTextEffect.text = msg;
	}

	/// <summary>
	/// The sound manager is initialised before any branch, because the lobby branch plays sounds
	/// immediately.
	/// </summary>
	private void Start()
	{
		SoundManager.Instance.Init();
		if (GlobalData.IsScenarioMode)
		{
			isPlayingIntro = false;
		}
		else if (Ingame_Socket.Instance != null && Ingame_Socket.Instance.IsStartedFromLobby())
		{
			ArchLogger.DebugHighlight("IntroEffect From lobby");
			GetComponent<UIPanel>().alpha = 1f;
			SoundManager.Instance.PlaySoundFX(SoundFXType.INTRO_TEXT);
			SoundManager.Instance.PlaySoundFX(SoundFXType.INTRO_BGM);
			isPlayingIntro = true;
			StartIntro();
		}
		else
		{
			isPlayingIntro = false;
			// Without a socket, the intro stays off and nothing further starts.
			if (Ingame_Socket.Instance == null)
			{
				ArchLogger.Error("[IntroEffect.Start] socket is null");
				return;
			}
			// If the socket reports the game already started, the intro is skipped. Otherwise it
			// goes straight to the title stage while waiting.
			Ingame_Socket.Instance.Ready(delegate(bool wasStarted)
			{
				if (wasStarted)
				{
					Ingame.inst.state.SkipIntro();
				}
				else
				{
					WaitOtherPlayers();
				}
			});
		}
	}

	/// <summary>
	/// Skips the typed lines and starts IntroTerm directly with the panel made visible.
	/// </summary>
	public void WaitOtherPlayers()
	{
		isPlayingIntro = true;
		GetComponent<UIPanel>().alpha = 1f;
		StopCoroutine("IntroTerm");
		StopCoroutine(IntroEnding());
		StartCoroutine(IntroTerm());
	}

	public void StartIntro()
	{
		if (nProgress < 3)
		{
			StartCoroutine(TextSubShow(nProgress));
			return;
		}
		ArchLogger.DebugHighlight("IntroTerm");
		SoundManager.Instance.PlaySoundFX(SoundFXType.INTRO_START);
		StartCoroutine(IntroTerm());
	}

	private IEnumerator TextSubShow(int bType)
	{
		yield return new WaitForSeconds(0.35f);
		StartCoroutine(IconEffect(bType));
		// The loop shows Substring(0, nCount), which is never the whole line. For "abc" it shows
		// "", "a" and "ab", and the full text is set after one more delay.
		for (int nCount = 0; nCount < szText[bType].Length; nCount++)
		{
			yield return new WaitForSeconds(WordTerm);
			pLabel[bType].text = szText[bType].Substring(0, nCount);
		}
		yield return new WaitForSeconds(WordTerm);
		pLabel[bType].text = szText[bType];
		nProgress++;
		if (nProgress >= 3)
		{
			yield return new WaitForSeconds(0.9f);
		}
		StartIntro();
	}

	/// <summary>
	/// Each frame brightens, enlarges and fades the line's effect sprite, then disables it.
	/// </summary>
	private IEnumerator IconEffect(int bType)
	{
		int nSize = 44;
		byte bChange = 10;
		byte bAlpha = byte.MaxValue;
		// The sum is compared as an int, so bColor never wraps. The loop runs 19 frames: color 55
		// up to 235, size 44 up to 80, alpha 255 down to 75.
		for (byte bColor = 55; bColor + bChange < byte.MaxValue; bColor += bChange)
		{
			EffectObject[bType].color = new Color32(bColor, bColor, bColor, bAlpha);
			EffectObject[bType].width = nSize;
			EffectObject[bType].height = nSize;
			nSize += 2;
			bAlpha -= bChange;
			yield return null;
		}
		EffectObject[bType].enabled = false;
	}

	private IEnumerator IntroTerm()
	{
		TextObject[0].SetActive(value: false);
		TextObject[1].SetActive(value: false);
		TextObject[2].SetActive(value: false);
		LastText.SetActive(value: true);
		float fHeight = 0f;
		// Width shrinks from 3 by 0.12 per frame while height grows by 0.06, about 17 frames, then
		// the scale snaps to exactly 1.
		for (float fWidth = 3f; fWidth >= 1f; fWidth -= 0.12f)
		{
			LastText.transform.localScale = new Vector3(fWidth, fHeight, 1f);
			yield return null;
			fHeight += 0.06f;
		}
		LastText.transform.localScale = new Vector3(1f, 1f, 1f);
		LastTextEffect.SetActive(value: true);
		byte bChange = 9;
		float fSize = 1f;
		// From 255 in steps of 9, it runs 28 frames down to alpha 12 while the effect label grows
		// 0.02 per frame. The next value, 3, fails the test before any wrap.
		for (byte bAlpha = byte.MaxValue; bAlpha > 8; bAlpha -= bChange)
		{
			LastTextEffect.GetComponent<UILabel>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, bAlpha);
			LastTextEffect.transform.localScale = new Vector3(fSize, fSize, 1f);
			fSize += 0.02f;
			yield return null;
		}
		LastTextEffect.SetActive(value: false);
		yield return new WaitForSeconds(0.6f);
		ArchLogger.DebugHighlight("IntroEnding");
		StartCoroutine(IntroEnding());
	}

	/// <summary>
	/// Until the upper shade passes y 450, each frame moves both shades, fades them and the title,
	/// then restarts itself.
	/// </summary>
	private IEnumerator IntroEnding()
	{
		if (vUp.y < 450f)
		{
			if (bAlpha >= 2)
			{
				bAlpha -= 2;
			}
			vUp.y += nMove;
			vDown.y -= nMove;
			ShadeUp.transform.localPosition = vUp;
			ShadeDown.transform.localPosition = vDown;
			LastText.GetComponent<UILabel>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, bAlpha);
			Shade.GetComponent<UISprite>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, bAlpha);
			yield return null;
			StartCoroutine(IntroEnding());
			yield break;
		}
		ArchLogger.DebugHighlight("IntroEnding / showText");
		SetLastLabelMessage(LocalizationDB.Dynamic("다른 플레이어들을 기다리고 있습니다."));
		isPlayingIntro = false;
		if (!GlobalData.IsLoadedScene(SceneName.Observer))
		{
			Ingame_Panel<Ingame_Basic>.inst.ReadyGame();
		}
		float alpha = 0f;
		float targetAlpha = 1f;
		while (true)
		{
			if (!isPlayingLastLabel)
			{
				LastText.SetActive(value: false);
				yield break;
			}
			// Lerp closes a deltaTime*3 share of the gap each frame, about 5% at 60 fps, until
			// within 0.05. The flag is checked each frame so Clear can stop it.
			while (Mathf.Abs(alpha - targetAlpha) > 0.05f)
			{
				if (!isPlayingLastLabel)
				{
					LastText.SetActive(value: false);
					yield break;
				}
				alpha = Mathf.Lerp(alpha, targetAlpha, Time.deltaTime * 3f);
				LastText.GetComponent<UILabel>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, (byte)(alpha * 255f));
				yield return new WaitForEndOfFrame();
			}
			// The target flips between 1 and 0. After reaching full opacity, the text holds for
			// 0.5 seconds before fading out.
			targetAlpha = ((!(targetAlpha > 0f)) ? 1f : 0f);
			if (targetAlpha < 1f)
			{
				yield return new WaitForSeconds(0.5f);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Turning off isPlayingLastLabel is what ends the IntroEnding pulse.
	/// </summary>
	public void Clear(bool fromTitle)
	{
		ArchLogger.Debug("Clear");
		isPlayingIntro = false;
		isPlayingLastLabel = false;
		StopCoroutine("IntroEnding");
		LastText.GetComponent<UILabel>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
		LastText.SetActive(value: false);
		Shade.SetActive(value: false);
		ShadeUp.SetActive(value: false);
		ShadeDown.SetActive(value: false);
		TextObject[0].SetActive(value: false);
		TextObject[1].SetActive(value: false);
		TextObject[2].SetActive(value: false);
		Shade.SetActive(value: false);
		ShadeUp.SetActive(value: false);
		ShadeDown.SetActive(value: false);
		// The state's IntroEnd is notified only outside scenario mode and when not cleared from
		// the title.
		if (!GlobalData.IsScenarioMode && !fromTitle)
		{
			Ingame.inst.state.IntroEnd();
		}
		// Destroys this component only, leaving the GameObject in place.
		Object.Destroy(this);
	}

	public bool IsPalyingLastLabel()
	{
		return isPlayingLastLabel;
	}
}

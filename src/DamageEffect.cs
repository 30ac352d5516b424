/*
 * Shows floating damage numbers on two separate displays, the children named Attack and Hit. Each
 * is wrapped in a DamageStruct that lays out up to four digit sprites plus Miss, critical and
 * optional damage-text and minus sprites. SetAttackDamage and SetHitDamage fill in the number,
 * then restart a named coroutine. That coroutine pops the display in, punches it, holds it and
 * fades it out within three seconds. SetVisible(false) turns both calls into no-ops.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DamageEffect : MonoBehaviourInstance<DamageEffect> 
{
    DamageStruct Attack;
    DamageStruct Hit;

    /// <summary>
    /// While false, new damage values are ignored. A display that is already running still
    /// finishes.
    /// </summary>
    bool isVisible = true;

    protected override void _Awake()
	{
        Attack = new DamageStruct(this.transform.FindChild("Attack"));
        Hit = new DamageStruct(this.transform.FindChild("Hit"));
    }

    public void SetVisible(bool isVisible)
    {
        this.isVisible = isVisible;
    }

    public void SetAttackDamage(int nDam = 0, bool _Crit = false)
    {
        if(!isVisible) return;

        Attack.SetActiveCritical(_Crit);    // Cretical 활성화 유무
        Attack.SetDamage(nDam);                // 데미지 연산

        // Restarting by name cancels the earlier timeline, so a new number begins again from the
        // pop-in.
        StopCoroutine("StartAttackVibration");
        StartCoroutine("StartAttackVibration", _Crit);
    }

    /// <summary>
    /// Timeline: 0.05 s fade-in with scale 200%→100%, then a 0.5 s punch. The number holds until
    /// 2.0 s, fades over 1 s, and is hidden at 3.0 s.
    /// </summary>
    IEnumerator StartAttackVibration(bool _Crit)
    {
        float showTime = 0.05f;

        Attack.SetActive(true);

        Attack.SetNumbPos(new Vector2(0, 0));
        Attack.SetFadeAlpha(_Crit, true, showTime);
        Attack.ShowChangeScale(200.0f, 100.0f, showTime);
        yield return new WaitForSeconds(showTime);
        Attack.ShowPunchPosition(_Crit, 0.5f);
        yield return new WaitForSeconds(2 - showTime);
        Attack.SetFadeAlpha(_Crit, false, 1f);
        yield return new WaitForSeconds(1);

        Attack.SetActive(false);
    }

    public void OnStartRandomHit()
    {
        bool isCritical = false;
        
        // The integer Random.Range excludes its maximum, so the roll is 0–4 and one hit in five is
        // critical. The damage drawn is -10 to 119, and any value of zero or less shows Miss.
        if(Random.Range(0, 5) == 0)
        {
            isCritical = true;
        }
        
        SetHitDamage(Random.Range(-10, 120), isCritical);
    }

    public void SetHitDamage(int nDam = 0, bool _Crit = false)
    {
        if(!isVisible) return;

        Hit.SetActiveCritical(_Crit);    // Cretical 활성화 유무
        Hit.SetDamage(nDam);                // 데미지 연산
        // Must follow SetDamage, because the minus position uses the startPosX that SetDamage has
        // just computed.
        Hit.SetActvieOnMinusAndSetPos(nDam);

        StopCoroutine("StartHitVibration");
        StartCoroutine("StartHitVibration", _Crit);
    }

    IEnumerator StartHitVibration(bool _Crit)
    {
        float showTime = 0.05f;

        Hit.SetActive(true);

        Hit.SetNumbPos(new Vector2(0, 0));
        Hit.SetFadeAlpha(_Crit, true, showTime);
        // Hit grows from 10% to 100% while sliding from (0,0) to (-452,-100), all within 0.05 s.
        Hit.ShowChangeScale(10.0f, 100.0f, showTime);
        Hit.MoveLocalPos(new Vector2(0, 0), new Vector2(-452, -100), showTime);
        yield return new WaitForSeconds(showTime);
        Hit.ShowPunchPosition(_Crit, 0.5f);
        yield return new WaitForSeconds(2 - showTime);
        Hit.SetFadeAlpha(_Crit, false, 1f);
        yield return new WaitForSeconds(1);

        Hit.SetActive(false);
    }
}

/// <summary>
/// A struct kept in DamageEffect's fields. Methods are called on those fields directly, so changes
/// such as startPosX persist between calls.
/// </summary>
struct DamageStruct
{
    //TRANSFORN & GAMEOBJECT
    GameObject Parent;
    Transform trParent;

    GameObject Critical; // Critical Sprite 
    GameObject Miss; // Miss Sprite 

    GameObject Numb_01;
    GameObject Numb_02;
    GameObject Numb_03;
    GameObject Numb_04;

    Transform trMinus; // Minus 포지션 조정
    Transform trNumb_01;
    Transform trNumb_02;
    Transform trNumb_03;
    Transform trNumb_04;
    Transform trNumbParent;
    Transform trCritical;
    Transform trDamageText;
    
    //SPRITE
    UISprite[] sprNumbs;
    UISprite sprCritical;

    /// <summary>
    /// Horizontal distance between digit slots, and the number of slots.
    /// </summary>
    const float NumbGapPos_X = 52.0f;
    const int MAX_NUM_CONT = 4;

    float startPosX;
    
    public DamageStruct(Transform _Target)
    {
        this.trParent = _Target;
        this.Parent = _Target.gameObject;
        startPosX = 0;

        trCritical = _Target.FindChild("Critical");

        Critical = trCritical.gameObject;
        sprCritical = Critical.GetComponent<UISprite>();

        trNumbParent = trParent.FindChild("NumbParent");

        Miss = trNumbParent.FindChild("Miss").gameObject;

        trNumb_01 = trNumbParent.FindChild("Numb_01");
        trNumb_02 = trNumbParent.FindChild("Numb_02");
        trNumb_03 = trNumbParent.FindChild("Numb_03");
        trNumb_04 = trNumbParent.FindChild("Numb_04");

        Numb_01 = trNumb_01.gameObject;
        Numb_02 = trNumb_02.gameObject;
        Numb_03 = trNumb_03.gameObject;
        Numb_04 = trNumb_04.gameObject;

        sprNumbs = new UISprite[MAX_NUM_CONT]; // 배열 초기화
        sprNumbs[0] = Numb_01.GetComponent<UISprite>();
        sprNumbs[1] = Numb_02.GetComponent<UISprite>();
        sprNumbs[2] = Numb_03.GetComponent<UISprite>();
        sprNumbs[3] = Numb_04.GetComponent<UISprite>();

		// The damage-text and minus sprites are optional. They are null when absent, and every
		// later use checks for that.
		if(trNumbParent.FindChild("Spr_Damage_Text"))
		{
			trDamageText = trNumbParent.FindChild("Spr_Damage_Text");
		}
		else
		{
			trDamageText = null;
		}

		if(trNumbParent.FindChild("Spr_Minus"))
		{
			trMinus = trNumbParent.FindChild("Spr_Minus");
		}
		else
		{
			trMinus = null;
		}
    }

    public void SetActive(bool flag)
    {
        Parent.SetActive(flag);
    }

    /// <summary>
    /// Builds the sprite name from the character, so the '-' filler needs a sprite named with '-'
    /// too.
    /// </summary>
    void SetNumberImg(char _Numb, int _Select)
    {
        string DamageType = string.Format("Number_Damage_{0}", _Numb);
        sprNumbs[_Select].spriteName = DamageType;
    }

    public void SetNumbPos(Vector3 _Pos)
    {
        trNumbParent.localPosition = _Pos;
    }

    public void SetAlpha(float fAlpha)
    {
        sprCritical.alpha = fAlpha;
        for(int i = 0; i < 4; i++)
        {
            sprNumbs[i].alpha = fAlpha;
        }
    }

    /// <summary>
    /// Slots at or past maxNum get the '-' sprite. maxNum must not exceed the length of damage, or
    /// indexing fails.
    /// </summary>
    void SetActiveNum(int maxNum, string damage)
    {
        for(int num = 0; num < 4; num++)
        {
			if (num < maxNum)
			{
				SetNumberImg(damage[num], num);
			}
			else
			{
				SetNumberImg('-', num);
			}
        }
    }

    /// <summary>
    /// Zero and negative values show Miss, hide the damage text and fill all four slots with '-'.
    /// The previous digit layout is left unchanged.
    /// </summary>
    public void SetDamage(int nDam)
    {
        string str = nDam.ToString();

        if (nDam <= 0)
        {
            SetActiveMiss(true);
            SetActiveDamageText(0);
            SetActiveNum(0, string.Empty);
        }
        else
        {
            // The count returned by GetNumbLength drives both layout and how many characters of
            // str are drawn. Only four slots exist.
            int i = EffectControl.GetNumbLength(nDam);
            SetActiveMiss(false);
            SetActiveDamageText(i);
            SetActiveNum(i, str);
        }
    }

    public void SetParentScale(Vector3 _Pos)
    {
        trNumbParent.localScale = _Pos;
    }

    public void SetFadeAlpha(bool _Crit, bool fadeIn = true, float fadeTime = 0.3f)
    {
        if (fadeIn)
        {
            // The critical sprite fades only for critical hits. The digit group always fades.
            if (_Crit) EffectControl.Play_Alpha_From_To(sprCritical.gameObject, fadeTime, 0, 1, UITweener.Style.Once);
            EffectControl.Play_Alpha_From_To(trNumbParent.gameObject, fadeTime, 0, 1);
        }
        else
        {
            if (_Crit) EffectControl.Play_Alpha_From_To(sprCritical.gameObject, fadeTime, 1, 0, UITweener.Style.Once);
            EffectControl.Play_Alpha_From_To(trNumbParent.gameObject, fadeTime, 1, 0);
        }
    }

    // Local Position 이동
    public void MoveLocalPos(Vector2 _fromLocalPos, Vector2 _toLocalPos, float _time = 0.3f)
    {
        EffectControl.Play_LocalPosition_From_To(trParent.gameObject, _time, _fromLocalPos, _toLocalPos);
    }

    // Punch 효과 (흔들거리면서 소멸)
    public void ShowPunchPosition(bool _Crit, float _time = 0.3f)
    {
        // DOTween's DOPunchPosition takes punch, duration, vibrato and elasticity. The critical
        // sprite shakes harder (30, 32) than the digits (20, 16).
        if(_Crit) trCritical.DOPunchPosition(new Vector3(30,30,0), _time, 32, 50); // Critical 흔들거리기
        trNumbParent.DOPunchPosition(new Vector3(20,20,0), _time, 16, 50);         // Damage 흔들거리기
    }

    // 점점 줄어듬(Scale)
    public void ShowChangeScale(float _fromScalePercent, float _toScalePercent, float _time = 0.3f)
    {
        EffectControl.Play_Scale_From_To(trParent.gameObject, _time, _fromScalePercent, _toScalePercent);
    }

    // Critical Active 여부 확인
    public void SetActiveCritical(bool flag)
    {
        Critical.SetActive(flag);
    }

    private void SetActiveMiss(bool flag)
    {
        Miss.SetActive(flag); // Miss Sprite On / Off
    }

    private void SetActiveDamageText(int _numbLength)
    {
        // The object is toggled only when its state differs. Layout is recomputed only for a
        // non-zero length.
        if(_numbLength == 0)
        {
            if(trDamageText != null && trDamageText.gameObject.activeSelf == true)
            {
                trDamageText.gameObject.SetActive(false);
            }
        }
        else
        {
            if (trDamageText != null && trDamageText.gameObject.activeSelf == false)
            {
                trDamageText.gameObject.SetActive(true);
            }

            SetPosNumbByNumbLength(_numbLength);
        }
    }

    private void SetPosNumbByNumbLength(int _numbLength)
    {
        // Centers the digits. Length 3 gives startPosX -(2 × 0.5 × 52) = -52, which puts the
        // digits at -52, 0 and 52.
        startPosX = -((_numbLength - 1) * 0.5f * NumbGapPos_X); // Numb의 글자가 정확한 가운데 위치

        // 보여지는 Numb 각각 글자 넓이 52씩 떨어짐
        for (int i = 0; i < MAX_NUM_CONT; ++i)
        {
            if (i < _numbLength)
            {
                sprNumbs[i].transform.localPosition = new Vector2(startPosX + (i * NumbGapPos_X), 0);
            }
        }

        // Damage Text를 Numb 가장 뒤쪽에 붙노처리
        float DamageTextPosX = startPosX + (_numbLength * NumbGapPos_X);

        // For length 3 the text lands at -52 + 156 - 26 = 78, at y -20.
        DamageTextPosX -= 26.0f;
        if (trDamageText != null)
        {
            trDamageText.localPosition = new Vector2(DamageTextPosX, -20);
        }
    }

    public void SetActvieOnMinusAndSetPos(int nDam)
    {
        // Minus는 빠짐
        if (nDam <= 0)
        {
            if (trMinus != null && trMinus.gameObject.activeSelf == true)
            {
                trMinus.gameObject.SetActive(false);
            }
        }
        else
        {
            if (trMinus != null)
            {
                if (trMinus.gameObject.activeSelf == false)
                {
                    trMinus.gameObject.SetActive(true);
                }

                trMinus.localPosition = new Vector2(startPosX -NumbGapPos_X, 0);
            }
        }
    }
}

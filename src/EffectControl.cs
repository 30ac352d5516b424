/*
 * Static helpers that prepare NGUI widgets and start one-off tweens on them, plus a few number
 * utilities. Each Play method follows the same path: it activates the GameObject and makes sure
 * the matching NGUI tweener component exists. It then optionally binds a finish callback by target
 * and method name through GetEventCallBack, starts the tween with the tweener's static Begin, and
 * writes the requested loop style. Init_Obj_Before_Play is meant to run first: it leaves the
 * object inactive with a known transform, full alpha and a set size, so a following Play call
 * starts from a predictable state. Nothing is kept between calls; all state lives on the
 * components of the object passed in.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public static class EffectControl 
{

    /// <summary>
    /// Resets the object for a fresh effect: it is deactivated and placed at its parent's origin
    /// with no rotation and unit scale. The UISprite and UITexture checks run separately, so an
    /// object with both gets both reset. Passing 0 for both sizes gives the widget its
    /// pixel-perfect size. Any other pair goes to SetDimensions as given, including a 0 in one of
    /// the two.
    /// </summary>
    public static void Init_Obj_Before_Play(GameObject _gameObject, int _sizeX =0 , int _szieY = 0)
    {
        _gameObject.SetActive(false);
        _gameObject.transform.localPosition = Vector3.zero;
        _gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
        _gameObject.transform.localScale = Vector2.one;

        // The widget is re-enabled and made opaque here, but the object itself stays inactive
        // until a Play call switches it on.
        if (_gameObject.GetComponent<UISprite>())
        {
            _gameObject.GetComponent<UISprite>().enabled = true;
            _gameObject.GetComponent<UISprite>().alpha = 1f;
            
            if (_sizeX == 0 && _szieY == 0)
            {
                _gameObject.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                _gameObject.GetComponent<UISprite>().SetDimensions(_sizeX, _szieY);
            }
        }
        if (_gameObject.GetComponent<UITexture>())
        {
            _gameObject.GetComponent<UITexture>().enabled = true;
            _gameObject.GetComponent<UITexture>().alpha = 1f;            
            if (_sizeX == 0 && _szieY == 0)
            {
                _gameObject.GetComponent<UITexture>().MakePixelPerfect();
            }
            else
            {
                _gameObject.GetComponent<UITexture>().SetDimensions(_sizeX, _szieY);
            }
        }

    }
    /// <summary>
    /// Same reset as the first overload, but with a caller-chosen local position and scale. The
    /// scale defaults to the zero vector, and a zero vector is read as unit scale, so this method
    /// cannot set a zero scale. For example, (0,0) gives (1,1), while (2,2) is applied unchanged.
    /// </summary>
    public static void Init_Obj_Before_Play(GameObject _gameObject, Vector2 _localPosition, Vector2 _localScale = new Vector2(), int _sizeX = 0, int _szieY = 0)
    {
        _gameObject.SetActive(false);
        _gameObject.transform.localPosition = _localPosition;
        _gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);

        if (_gameObject.GetComponent<UISprite>())
        {
            _gameObject.GetComponent<UISprite>().enabled = true;
            _gameObject.GetComponent<UISprite>().alpha = 1f;
            if (_sizeX == 0 && _szieY == 0) 
            {
                _gameObject.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                _gameObject.GetComponent<UISprite>().SetDimensions(_sizeX, _szieY);
            }
        }
        if (_gameObject.GetComponent<UITexture>())
        {
            _gameObject.GetComponent<UITexture>().enabled = true;
            _gameObject.GetComponent<UITexture>().alpha = 1f;
            if (_sizeX == 0 && _szieY == 0) 
            {
                _gameObject.GetComponent<UITexture>().MakePixelPerfect();
            }
            else
            {
                _gameObject.GetComponent<UITexture>().SetDimensions(_sizeX, _szieY);
            }
        }
        if (_localScale == new Vector2())
        {
            _gameObject.transform.localScale = Vector2.one;
        }
        else
        {
            _gameObject.transform.localScale = _localScale;
        }

    }




    /// <summary>
    /// Scales uniformly to a percentage of unit scale: _percent 150 gives a target of 1.5 on both
    /// axes, and 50 gives 0.5. The tween starts from whatever scale the object has now.
    /// </summary>
    public static void Play_Scale(GameObject _gameObject, float _duration, float _percent, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenScale>())
            _gameObject.AddComponent<TweenScale>();

        // When no method name is given, the component's existing onFinished list is left as it
        // was. A callback bound by an earlier call on the same object therefore stays attached.
        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            // GetEventCallBack returns a new list, so any callbacks set before are replaced rather
            // than added to.
            _gameObject.GetComponent<TweenScale>().onFinished = GetEventCallBack(_evenTarget,_onFinishedCallBack);
        }


        // Begin works on the TweenScale found or added above. Multiplying by 0.01 turns the
        // percent into a scale factor.
        TweenScale.Begin(_gameObject, _duration, Vector2.one * _percent * 0.01f);
        _gameObject.GetComponent<TweenScale>().style = _style;
    }
    /// <summary>
    /// Vector overload: the target scale is given directly, so the axes can differ. For example,
    /// (2,1) stretches only horizontally.
    /// </summary>
    public static void Play_Scale(GameObject _gameObject, float _duration, Vector2 _toScale, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenScale>())
            _gameObject.AddComponent<TweenScale>();

        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenScale>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }

        TweenScale.Begin(_gameObject, _duration, _toScale);
        _gameObject.GetComponent<TweenScale>().style = _style;
    }
    /// <summary>
    /// Snaps the scale to _fromPercent before starting, so the run always begins from that value.
    /// For example, from 0 to 100 grows the object from nothing to unit scale, whatever scale it
    /// had before.
    /// </summary>
    public static void Play_Scale_From_To(GameObject _gameObject, float _duration, float _fromPercent, float _toPercent, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenScale>())
            _gameObject.AddComponent<TweenScale>();

        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenScale>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }
        // Written before Begin so that the tween starts from this scale rather than the current
        // one.
        _gameObject.transform.localScale = Vector2.one * _fromPercent * 0.01f;
        TweenScale.Begin(_gameObject, _duration, Vector2.one * _toPercent * 0.01f);
        _gameObject.GetComponent<TweenScale>().style = _style;
    }
    /// <summary>
    /// Vector form of the previous method: the start scale is put on the transform, and the tween
    /// runs from it to _toScale.
    /// </summary>
    public static void Play_Scale_From_To(GameObject _gameObject, float _duration, Vector2 _fromScale, Vector2 _toScale, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenScale>())
            _gameObject.AddComponent<TweenScale>();

        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenScale>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }
        _gameObject.transform.localScale = _fromScale;
        TweenScale.Begin(_gameObject, _duration, _toScale);
        _gameObject.GetComponent<TweenScale>().style = _style;
    }



    /// <summary>
    /// Drives the width of the object's UISprite from _fromWidth to _toWidth, for example 0 to 200
    /// for a bar that grows out. The object needs a UISprite, because both the start width and the
    /// TweenWidth target are taken from it.
    /// </summary>
    public static void Play_Size_Width_From_To(GameObject _gameObject, float _duration, int _fromWidth, int _toWidth, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenWidth>())
            _gameObject.AddComponent<TweenWidth>();

        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenWidth>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }
        // Setting the width first means the tween starts from _fromWidth instead of the current
        // width.
        _gameObject.GetComponent<UISprite>().width = _fromWidth;
        TweenWidth.Begin(_gameObject.GetComponent<UISprite>(), _duration, _toWidth);
        _gameObject.GetComponent<TweenWidth>().style = _style;
    }
    /// <summary>
    /// Height version of the width tween above; it also relies on the object's UISprite for both
    /// the start value and the tween target.
    /// </summary>
    public static void Play_Size_Height_From_To(GameObject _gameObject, float _duration, int _fromHeight, int _toHeight, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenHeight>())
            _gameObject.AddComponent<TweenHeight>();

        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenHeight>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }
        _gameObject.GetComponent<UISprite>().height = _fromHeight;
        TweenHeight.Begin(_gameObject.GetComponent<UISprite>(), _duration, _toHeight);
        _gameObject.GetComponent<TweenHeight>().style = _style;
    }





    /// <summary>
    /// ComPonent에 TweenAlpha가 추가 되지 않았을때 사용
    /// </summary>
    public static void Play_Alpha(GameObject _gameObject, float _duration, float _toAlpha, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenAlpha>())
            _gameObject.AddComponent<TweenAlpha>();

        // A Once tween that has finished switches its component off, so it is switched back on
        // before the new fade.
        _gameObject.GetComponent<TweenAlpha>().enabled = true;

        // Fades from the widget's current alpha to _toAlpha. Unlike the other Play methods, the
        // callback is bound after Begin.
        TweenAlpha.Begin(_gameObject, _duration, _toAlpha);
        _gameObject.GetComponent<TweenAlpha>().style = _style;
        
        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenAlpha>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }
    }
	/// <summary>
	/// Restarts an alpha fade from a fixed value. An existing tweener is first reset to its
	/// beginning. onFinished is always replaced, with an empty list when no method name is given,
	/// so callbacks from earlier runs are dropped here, unlike in the other Play methods. The
	/// optional curve is placed on the tweener before the fade starts.
	/// </summary>
	public static void Play_Alpha_From_To(GameObject _gameObject, float _duration,float _fromAlpha ,float _toAlpha, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null, AnimationCurve _curve = null)
	{
		if (!_gameObject.activeSelf)
			_gameObject.SetActive(true);
		
		if (!_gameObject.GetComponent<TweenAlpha>())
			_gameObject.AddComponent<TweenAlpha>();
		else
			_gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        if (_curve != null)
        {
            Debug.Log("[ADD fade Curve]");
            _gameObject.GetComponent<TweenAlpha>().animationCurve = _curve;
        }
        


        _gameObject.GetComponent<TweenAlpha>().enabled = true;
        _gameObject.GetComponent<TweenAlpha>().onFinished = string.IsNullOrEmpty(_onFinishedCallBack) ? new List<EventDelegate>() : GetEventCallBack(_evenTarget, _onFinishedCallBack);

        // The start alpha is written to each widget kind present (label, sprite and texture), so
        // the fade begins from _fromAlpha. An object with none of them keeps its current alpha as
        // the start.
        if(_gameObject.GetComponent<UILabel>()){
            _gameObject.GetComponent<UILabel>().alpha = _fromAlpha;
        }
        if( _gameObject.GetComponent<UISprite>()){
            _gameObject.GetComponent<UISprite>().alpha = _fromAlpha;
        }
        if( _gameObject.GetComponent<UITexture>()){
            _gameObject.GetComponent<UITexture>().alpha = _fromAlpha;
        }
        
        TweenAlpha.Begin(_gameObject, _duration, _toAlpha);
        _gameObject.GetComponent<TweenAlpha>().style = _style;
    }
    /// <summary>
    /// Tweens the widget colour from its current colour to _toColor.
    /// </summary>
    public static void Play_Color(GameObject _gameObject, float _duration, Color _toColor, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenColor>())
            _gameObject.AddComponent<TweenColor>();

        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenColor>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }

        TweenColor.Begin(_gameObject, _duration, _toColor);
        _gameObject.GetComponent<TweenColor>().style = _style;
    }
    public static void Play_Color_From_To(GameObject _gameObject, float _duration, Color _fromColor, Color _toColor, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenColor>())
            _gameObject.AddComponent<TweenColor>();

        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenColor>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }
        TweenColor.Begin_From_To(_gameObject, _duration, _fromColor ,_toColor);
        _gameObject.GetComponent<TweenColor>().style = _style;
    }


    /// <summary>
    /// ComPonent에 TweenPosition가 추가 되지 않았을때 사용
    /// </summary>

    public static void Play_Position(GameObject _gameObject, float _duration, Vector3 _toVector, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenPosition>())
            _gameObject.AddComponent<TweenPosition>();

        _gameObject.GetComponent<TweenPosition>().enabled = true;
        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenPosition>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }

        // Only the target is given, so the move starts from the object's current position.
        TweenPosition.Begin(_gameObject, _duration, _toVector);
        _gameObject.GetComponent<TweenPosition>().style = _style;
    }
    /// <summary>
    /// Places the object at _FromVector in local space first, so the tween starts there. The false
    /// passed to Begin selects local rather than world space, matching that placement.
    /// </summary>
    public static void Play_LocalPosition_From_To(GameObject _gameObject, float _duration, Vector3 _FromVector, Vector3 _toVector, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenPosition>())
            _gameObject.AddComponent<TweenPosition>();

        _gameObject.GetComponent<TweenPosition>().enabled = true;
        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenPosition>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }
        _gameObject.transform.localPosition = _FromVector;
        TweenPosition.Begin(_gameObject, _duration, _toVector, false);
        _gameObject.GetComponent<TweenPosition>().style = _style;
    }


    /// <summary>
    /// ComPonent에 TweenRotation가 추가 되지 않았을때 사용
    /// </summary>
    public static void Play_Rotation(GameObject _gameObject, float _duration, Quaternion _toQuaternion, UITweener.Style _style = UITweener.Style.Once, MonoBehaviour _evenTarget = null, string _onFinishedCallBack = null)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<TweenRotation>())
            _gameObject.AddComponent<TweenRotation>();
        if (!string.IsNullOrEmpty(_onFinishedCallBack))
        {
            _gameObject.GetComponent<TweenRotation>().onFinished = GetEventCallBack(_evenTarget, _onFinishedCallBack);
        }

        // Rotates from the current rotation to _toQuaternion.
        TweenRotation.Begin(_gameObject, _duration, _toQuaternion);
        _gameObject.GetComponent<TweenRotation>().style = _style;
    }



    /// <summary>
    /// ComPonent에 UISpriteAnimation과 Sprite들은 북마크에서 가져다  쓴다.
    /// </summary>
    public static void Play_UISprite_Animation(GameObject _gameObject, string _namePrefix, int _frame = 60, bool _isLoop = false, bool _isEndActive = false, bool _isReturnAfterSprite = false)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        if (!_gameObject.GetComponent<UISpriteAnimation>())
            _gameObject.AddComponent<UISpriteAnimation>();
        // Every setting is written before the animation component is enabled, so it starts with
        // the new prefix, rate and flags. _frame is frames per second, so 30 sprites at the
        // default 60 take half a second.
        _gameObject.GetComponent<UISpriteAnimation>().namePrefix = _namePrefix;
        _gameObject.GetComponent<UISpriteAnimation>().framesPerSecond = _frame;
        _gameObject.GetComponent<UISpriteAnimation>().loop = _isLoop;
        _gameObject.GetComponent<UISpriteAnimation>().isReturnAfterSprite = _isReturnAfterSprite;
        _gameObject.GetComponent<UISpriteAnimation>().EndActive = _isEndActive;

        _gameObject.GetComponent<UISpriteAnimation>().enabled = true;
    }
    /// <summary>
    /// Activates the object and swaps its UISprite to the sprite named _spriteName in the sprite's
    /// current atlas.
    /// </summary>
    public static void Change_Sprite(GameObject _gameObject, string _spriteName)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        _gameObject.GetComponent<UISprite>().spriteName = _spriteName;
    }
    /// <summary>
    /// Activates the object and replaces the texture shown by its UITexture.
    /// </summary>
    public static void Change_Texture(GameObject _gameObject, Texture _texture)
    {
        if (!_gameObject.activeSelf)
            _gameObject.SetActive(true);

        _gameObject.GetComponent<UITexture>().mainTexture = _texture;
    }



    /// <summary>
    /// Pop effect for a label: it is shown at 1.4 times its size, and DOTween shrinks it back to
    /// unit scale over Time seconds (0.4 by default).
    /// </summary>
    public static void Text_Effect(UILabel label, float Time = 0.4f)
    {
		label.gameObject.SetActive (true);
		label.transform.localScale = new Vector3 (1.4f, 1.4f);
		label.transform.DOScale (1, Time);
	}

	/// <summary>
	/// Builds a one-entry EventDelegate list that calls the named method on EvenTarget when a tween
	/// finishes. A fresh list is made on every call, so assigning it to onFinished replaces earlier
	/// callbacks, and no list is shared between tweeners.
	/// </summary>
	public static List<EventDelegate> GetEventCallBack(MonoBehaviour EvenTarget, string OnFinishedCallBack)
	{
		List<EventDelegate> eventOnFinished = new List<EventDelegate>();
		eventOnFinished.Clear();
		EventDelegate eventOnFinishedFade = new EventDelegate();
		eventOnFinishedFade.Set(EvenTarget, OnFinishedCallBack);
		eventOnFinished.Add(eventOnFinishedFade);
		return eventOnFinished;
	}

    /// <summary>
    /// length = // Ex)  2 => return 1, 11 => return 2
    /// </summary>
    public static int GetNumbLength(int numb)
    {
        // Counts decimal digits by dividing by 10 until nothing is left. The do-while runs at
        // least once, so 0 gives 1. For 100, the quotient goes 10, 1, 0, giving 3. A negative
        // value also gives 1, because the loop stops once the quotient is not positive.
        int length = 0;

        do
        {
            numb /= 10;
            length++;
        }
        while (numb > 0);

        return length;
    }


	#region Random
   /// <summary>
   /// Inclusive integer range: Unity's int Range leaves out its upper bound, so adding 1 to end
   /// makes end reachable. For example, Random(1, 6) returns 1 to 6.
   /// </summary>
   public static int Random(int start, int end)
   {
      return UnityEngine.Random.Range(start ,end + 1); 
   }
   /// <summary>
   /// Unity's float Range already includes both ends, so no adjustment is made here.
   /// </summary>
   public static float Random(float start , float end)
   {
      return UnityEngine.Random.Range(start ,end); 
   }
   //0부터원하는 수만큼 랜덤함수
   public static int Random(int count)
   {
	   // Returns 0 to count - 1; for example, Random(3) gives 0, 1 or 2.
	   return UnityEngine.Random.Range(0, count);   
   }
   
   public static bool RandomHalf()
   {
      // Random(2) is 0 or 1, so this returns true about half the time.
      if(Random(2) == 0)
         return true;
      else
         return false;
   }
   #endregion
	
	
}

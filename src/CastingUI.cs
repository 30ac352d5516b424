/*
 * Drives a singleton timed-casting overlay for resting, curing, bandaging, item use, traps,
 * treasure boxes and potentials. ShowUI or ShowPotentialUI sets the casting type and times,
 * StartCasting fills in the icon and title, and Open fades the panel in. Each frame, Update
 * advances the progress circle and countdown and adds stamina or health once per whole second for
 * cure types. When the countdown reaches zero it runs the callback and OnEnd. Ending either asks
 * the server through EndRest or resets locally through OnEventEndRest, and several branches rely
 * on the declaration order of CastingType.
 */
using UnityEngine;
using System;
using BlackSurvival.Model;

public class CastingUI : MonoBehaviourInstance<CastingUI> {
    private UILabel lbRestTitle;
    private UILabel lbRestTime;
    private UISprite spriteIcon;
    private UISprite maskingSpriteIcon;
    private UISprite progress;
    private UITexture textureIcon;
    /// <summary>
    /// Set while a casting holds state, so a new OnStartRestByType resets progress first;
    /// OnEventEndRest clears it.
    /// </summary>
    private bool RestStatusFlag;
    /// <summary>
    /// NONE means idle; Update, Close, OnEnd, IsCancelType and GetRestStatus all branch on this
    /// value.
    /// </summary>
    private BlackSurvival.Model.CastingType castingType = BlackSurvival.Model.CastingType.NONE;

    private TweenAlpha tweener;

    private float needTime; // total time
    private float progressTick; // for UI
    /// <summary>
    /// Seconds left, counted down in Update and shown as mm:ss; the casting ends once this is zero
    /// or less.
    /// </summary>
    private float remainRestTime = -1f;
    /// <summary>
    /// Next whole second of progress at which RestCall fires; it starts at 1 and goes up by one
    /// each time.
    /// </summary>
    private int checkSec = 1;
    private bool isStart;
    private bool isOpen;

    private GameObject cancelButton;
    private GameObject collider;
    private Action callback;

    /// <summary>
    /// Binds child widgets by path and starts idle, with the collider inactive and progress reset.
    /// </summary>
    protected override void _Awake() {
        this.lbRestTitle = GameUtil.Bind<UILabel>(transform, "Label_Title");
        this.lbRestTime = GameUtil.Bind<UILabel>(transform, "Label_Time");
        this.spriteIcon = GameUtil.Bind<UISprite>(transform, "Sprite_Icon");
        this.textureIcon = GameUtil.Bind<UITexture>(transform, "Texture_Icon");
        this.progress = GameUtil.Bind<UISprite>(transform, "ProgressCircle");
        this.maskingSpriteIcon = GameUtil.Bind<UISprite>(transform, "MaskPanel/Potential_Sprite");
        this.tweener = transform.GetComponent<TweenAlpha>();

        this.cancelButton = transform.FindChild("CancelButton").gameObject;
        this.collider = transform.FindChild("collider").gameObject;

        this.castingType = BlackSurvival.Model.CastingType.NONE;
        collider.SetActive(false);
        ResetProgress();
    }

	/// <summary>
	/// Acts only while the panel is open, and clears isOpen first, so the Close reached again
	/// through OnEventEndRest returns at once. Types declared up to BANDAGE ask the server to end
	/// the rest when a socket exists; other types reset locally.
	/// </summary>
	public void Close() {
        if (!this.IsOpened()) {
			return;
		}

        isOpen = false;
        if (Ingame_Socket.Instance != null && castingType <= BlackSurvival.Model.CastingType.BANDAGE) {
            Ingame_Socket.Instance.EndRest();
        } else {
            this.OnEventEndRest();
        }

        GlobalData.BackKeyStatusInScence = BackKeyStatus.NONE;
        this.tweener.PlayReverse();
	}

    /// <summary>
    /// Fades in only when the widget's alpha is below 1, so calling it on a fully shown panel does
    /// nothing; it also sets the back-key state to CLOSE.
    /// </summary>
    private void Open() {
        if (!this.IsClosed()) {
            return;
        }
        GlobalData.BackKeyStatusInScence = BackKeyStatus.CLOSE;
        isOpen = true;
        this.tweener.PlayForward();
    }

    #region Openable
    private bool IsClosed() {
        return this.transform.GetComponent<UIWidget>().alpha < 1f ? true : false;
    }

    public bool IsOpened() {
        return isOpen;
    }
    #endregion
    #region Caluculate
    /// <summary>
    /// Counts the whole ticks needed to close the gap to the maximum, rounded up. Example: health
    /// 37 of 100 with tick 10 gives 63 / 10 = 6.3, so 7. Any type other than HP_CURE or ST_CURE
    /// returns 0.
    /// </summary>
    public int GetRestRemainTime(CastingType type, float tick) {
        float min = 0f;
        float max = 0f;

        switch (type) {
            case CastingType.HP_CURE:
                min = Ingame.inst.player.GetHealth();
                max = Ingame.inst.player.GetMaxHealth();
                break;
            case CastingType.ST_CURE:
                min = Ingame.inst.player.GetStamina();
                max = Ingame.inst.player.GetMaxStamina();
                break;
            default:
                return 0;//BandageTime
        }

        return Mathf.CeilToInt((max - min) / tick);
    }

    #endregion

    public void ShowUI(CastingType type, Action callback = null, Texture2D texture = null) {
        this.castingType = type;
        this.OnStartRestByType(type, callback, texture);
        this.Open();
    }

    /// <summary>
    /// Takes whole seconds from the caller and skips OnStartRestByType; the icon comes from the
    /// given sprite name and is shown through the masked sprite.
    /// </summary>
    public void ShowPotentialUI(int duration, string sprite) {
        this.castingType = BlackSurvival.Model.CastingType.DURATION_POTENTIAL;
        this.RestStatusFlag = true;
        this.remainRestTime = (float)duration;
        this.needTime = (float)duration;
        this.Open();
        this.StartCasting(this.castingType, null, sprite);
    }
    
    /// <summary>
    /// ResetProgress must run before the new times and callback are set, because it zeroes needTime
    /// and clears callback. Cure types compute their time from the current gap and the rest panel's
    /// tick, BANDAGE uses the panel's cure time, and all other types use fixed times.
    /// </summary>
    public void OnStartRestByType(CastingType type, Action callback = null, Texture2D texture = null) {
        if (this.RestStatusFlag) {
            ResetProgress();
        }

        RestStatusFlag = true;
        switch (type) {
            case CastingType.ST_CURE:
                this.remainRestTime = GetRestRemainTime(type, Ingame_Panel<Ingame_Rest>.inst.GetStaminaTick());
                this.needTime = (float)GetRestRemainTime(type, Ingame_Panel<Ingame_Rest>.inst.GetStaminaTick());
                break;
            case CastingType.HP_CURE:
                this.remainRestTime = GetRestRemainTime(type, Ingame_Panel<Ingame_Rest>.inst.GetHealthTick());
                this.needTime = (float)GetRestRemainTime(type, Ingame_Panel<Ingame_Rest>.inst.GetHealthTick());
                break;
            case CastingType.BANDAGE:
                this.remainRestTime = Ingame_Panel<Ingame_Rest>.inst.GetCureTime();
                this.needTime = Ingame_Panel<Ingame_Rest>.inst.GetCureTime();
                break;
            case BlackSurvival.Model.CastingType.USE_ITEM_SKILL:
                this.remainRestTime = 2f; 
                this.needTime = 2f;
                break;
            case BlackSurvival.Model.CastingType.TRAP:
                this.remainRestTime = 1f; 
                this.needTime = 1f;
                break;
            case CastingType.USE_ITEM:
                this.remainRestTime = 0.5f; 
                this.needTime = 0.5f;
                break;
            default:
                this.remainRestTime = 1f; 
                this.needTime = 1f;
                break;
        }

        ArchLogger.DebugHighlight("[CastingUI] remainTime = {0} / needTime = {1} / stTick = {2} / hpTic = {3} ",
            remainRestTime,
            needTime,
            Ingame_Panel<Ingame_Rest>.inst.GetStaminaTick(),
            Ingame_Panel<Ingame_Rest>.inst.GetHealthTick());

        this.callback = callback;

        this.StartCasting(type, texture);
        ArchLogger.LogTrace("EffectManager", "OnStartRestByType", "{0} {1}", type, this.remainRestTime);
    }

    public void StartCasting(CastingType type, Texture2D texture, string potentialSprite = "") {
        if (type == CastingType.DURATION_POTENTIAL) {
            maskingSpriteIcon.gameObject.SetActive(true);
            maskingSpriteIcon.spriteName = potentialSprite;
            spriteIcon.gameObject.SetActive(false);
            textureIcon.gameObject.SetActive(false);
        } else if (type >= CastingType.TREASUREBOX_BASIC) {
            maskingSpriteIcon.gameObject.SetActive(false);
            spriteIcon.gameObject.SetActive(false);
            textureIcon.gameObject.SetActive(true);
            textureIcon.mainTexture = texture;
        } else {
            maskingSpriteIcon.gameObject.SetActive(false);
            spriteIcon.gameObject.SetActive(true);
            textureIcon.gameObject.SetActive(false);
            spriteIcon.spriteName = CastingTypeExtension.GetIconSprite(type);
        }

        this.lbRestTitle.text = CastingTypeExtension.GetTitle(type);
        RefreshRemainTime();
        this.isStart = true;
    }

    public bool GetRestStatus() {
        if (this.castingType != BlackSurvival.Model.CastingType.NONE)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Relies on enum order: types declared up to and including BANDAGE count as cancel types.
    /// </summary>
    public bool IsCancelType() {
        return this.castingType <= BlackSurvival.Model.CastingType.BANDAGE ? true : false;
    }

    public BlackSurvival.Model.CastingType getCastingType() {
        return this.castingType;
    }

    void Update() {
        if (this.isStart) {
            progressTick += Time.deltaTime;
            // Mathf.Lerp clamps the ratio, so the circle stops at full even if progressTick passes
            // needTime.
            progress.fillAmount = Mathf.Lerp(0f, 1f, progressTick/ needTime);
            remainRestTime -= Time.deltaTime;
            RefreshRemainTime();
            

            // Fires once per whole second of progress: with needTime 7, RestCall runs as
            // progressTick passes 1, 2 and so on.
            if (progressTick > this.checkSec) {
                this.RestCall(this.castingType);
                this.checkSec += 1;
            }

            if (this.remainRestTime <= 0f) {
                this.isStart = false;
                // The callback runs before OnEnd, while castingType still holds the finished type.
                if (callback != null) {
                    callback();
                }
                this.OnEnd();
            }
        } else {
            // While idle this calls Close every frame, and Close returns at once unless the panel
            // is still open.
            if (castingType == BlackSurvival.Model.CastingType.NONE) {
                this.Close();
            }
        }
    }    

    private void ResetProgress() {
        this.progressTick = 0f;
        this.checkSec = 1;
        this.isStart = false;
        this.needTime = 0;
        this.callback = null;
    }

    /// <summary>
    /// Finish path: cancel types and potentials end locally, and every other type asks the server
    /// through EndRest when a socket exists.
    /// </summary>
    public void OnEnd() {
        if (!this.IsCancelType()) {
            if (this.castingType == BlackSurvival.Model.CastingType.DURATION_POTENTIAL) {
                this.OnEventEndRest();
            } else if (Ingame_Socket.Instance != null) {
                Ingame_Socket.Instance.EndRest();
            }
        } else {
            this.OnEventEndRest();
        }
    }

    /// <summary>
    /// A potential that still has time left is reported to the server as cancelled. After that, all
    /// casting state is cleared, a FieldCasting game status returns to Idle, an item popup still in
    /// CALL becomes FAILED, and the panel closes.
    /// </summary>
    public void OnEventEndRest() {
        if (this.castingType == BlackSurvival.Model.CastingType.DURATION_POTENTIAL && remainRestTime > 0) {
            Ingame_Socket.Instance.PotentialCancel();
        }

        this.ResetProgress();
        this.RestStatusFlag = false;
        this.castingType = BlackSurvival.Model.CastingType.NONE;
        if (Ingame.inst.game.gameStatus == GameContext.IngameStatus.FieldCasting) {
            Ingame.inst.game.gameStatus = GameContext.IngameStatus.Idle;
        }

        if(Ingame_Panel<Ingame_ItemPopup>.inst.GetItemPopUpStatus() ==  ItemPopupStatus.CALL)
        {
            Ingame_Panel<Ingame_ItemPopup>.inst.SetItemPopUpStatus(ItemPopupStatus.FAILED);
        }
       

        if (textureIcon.mainTexture != null) {
            textureIcon.mainTexture = null;
        }

        this.Close();
    }

    /// <summary>
    /// Only the two cure types change the player; every other type just waits out its time.
    /// </summary>
    private void RestCall(CastingType type) {
        switch (type) {
            case CastingType.ST_CURE:
                Ingame.inst.player.AddStamina(Ingame_Panel<Ingame_Rest>.inst.GetStaminaTick(), 0);
                break;

            case CastingType.HP_CURE:
                Ingame.inst.player.AddHealth(Ingame_Panel<Ingame_Rest>.inst.GetHealthTick(), 0);
                break;
        }
    }

    /// <summary>
    /// Rounds up before splitting into minutes and seconds: 75.2 becomes 76, shown as 01:16, and a
    /// slightly negative value rounds to 0, shown as 00:00.
    /// </summary>
    private void RefreshRemainTime() {
        this.lbRestTime.text = string.Format("{0:00}:{1:00}", Mathf.CeilToInt(remainRestTime) / 60, Mathf.CeilToInt(remainRestTime) % 60);
    }
}

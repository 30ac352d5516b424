/*
 * Shows the rest panel with its three choices: stamina recovery, health recovery and injury
 * treatment. On open, it fills the choice labels from rest data, taken from the socket when one
 * exists or built from the field defaults otherwise. A click reads the chosen option from the
 * button's name and maps it to a casting type. Injury treatment also needs enough stamina. Unless
 * a rest is already running, it then starts the casting UI and closes the main collider, after
 * server confirmation when online.
 */
using UnityEngine;
using DG.Tweening;
using BlackSurvival.Model;

public class Ingame_Rest : Ingame_Panel<Ingame_Rest>
{
    private UILabel lbTitle;
    private UILabel lbHealth;
    private UILabel lbStamina;
    private UILabel lbInjury;

    /// <summary>
    /// Default values used only when there is no socket; InitRest overwrites them with whatever
    /// rest data arrives.
    /// </summary>
    private float healthTic = 2f;
    private float staminaTic = 3f;
    private float cureTime = 15f;
    private float consumeStamina = 20f;
	/// <summary>
	/// The child paths fix the button order: Box_01 is stamina, Box_02 health and Box_03 injury,
	/// matching ids 1, 2 and 3 in OnClickStartRest.
	/// </summary>
	protected override void _Awake()
    {
        SetOption(Options.Closable);
        lbTitle = base.transform.FindChild("TitleLabel").GetComponent<UILabel>();
        lbStamina = base.transform.FindChild("Box_01/Label").GetComponent<UILabel>();
        lbHealth = base.transform.FindChild("Box_02/Label").GetComponent<UILabel>();
        lbInjury = base.transform.FindChild("Box_03/Label").GetComponent<UILabel>();
    }

    protected override void OnOpen()
    {

        lbTitle.text = LocalizationDB.Dynamic("휴식이 필요해...");
        
        if (Ingame_Socket.Instance != null)
        {
            // The labels stay unfilled until this callback runs.
            Ingame_Socket.Instance.GetRestInfomation((restData) =>
            {
                InitRest(restData);
            });
        }
        else
        {
            var restData = new RestResult();

            restData.healthTic = healthTic;
            restData.staminaTic = staminaTic;
            restData.cureTime = cureTime;
            restData.staminaRequire = consumeStamina;
            InitRest(restData);
        }
    }

    public void Vibration(string _Text)
    {
        
        // The title is only replaced and shaken while the panel is fully opaque.
        if (getAlpha() == 1)
        {
            lbTitle.text = string.Format("[FF0000]{0}[-]", _Text);
            transform.DOShakePosition(0.5f, 5, 10, 90f);
        }
    }

    public void OnClickStartRest(GameObject _Target)
    {
        int id = -1;

        // The object name must have an underscore before the number, as in "Box_3"; if parsing
        // fails, id is 0 and no case matches.
        int.TryParse(_Target.name.Split('_')[1], out id);
        CastingType catingType = CastingType.NONE;

        ArchLogger.Debug("[START REST] = " + id);
        
        switch (id)
        {
            case 1:
                catingType = CastingType.ST_CURE;
                break;
            case 2:
                catingType = CastingType.HP_CURE;
                break;
            case 3:
                // Stamina must reach cost + 1, so with a cost of 20, stamina 20.5 is refused and
                // 21 passes.
                if (Ingame.inst.player.GetStamina() < consumeStamina + 1)
                {
                    Vibration(LocalizationDB.Dynamic("스테미너가 부족해"));
                }
                else
                { 
                    catingType = CastingType.BANDAGE;
                }
                break;
        }

        // Also reached when stamina was too low, so that path logs this warning too.
        if (catingType == CastingType.NONE)
        {
            ArchLogger.Warning("[Ingame_Rest.OnClickStartRest] catingType is none");
            return;
        }

        SoundManager.Instance.PlaySoundFX(SoundFXType.UI_BTN_WEAK);

        // A new rest starts only when none is in progress; otherwise an action log entry is shown
        // instead.
        if (!CastingUI.inst.GetRestStatus())
        {

            if (Ingame_Socket.Instance != null)
            {
                // When online, the collider closes and the UI opens only after the server confirms
                // the rest.
                Ingame_Socket.Instance.StartRest(catingType, () =>
                {
                    Ingame_MainCollider.Instance.Close();
                    CastingUI.inst.ShowUI(catingType, null, null);    
                });
            }
            else
            {
                CastingUI.inst.ShowUI(catingType, null, null);
                Ingame_MainCollider.Instance.Close();
            }
        }
        else
        {
            Ingame_Basic.inst.MakeActionLog(AllLogType.LOG, LocalizationDB.Dynamic("이미회복중이야!"), string.Empty);
        }
    }

    void InitRest(RestResult restData)
    {
        SetHealTic(restData.healthTic);
        SetStaminaTic(restData.staminaTic);
        SetCureTime(restData.cureTime, restData.staminaRequire);
    }

    void SetHealTic(float tic)
    {
        healthTic = tic;
        lbHealth.text = LocalizationDB.StringFormat("[38FF29]체력을 회복한다[-]\\n1초마다 [38FF29]{0}[-]회복", healthTic);
    }

    void SetStaminaTic(float tic)
    {
        staminaTic = tic;
        lbStamina.text = LocalizationDB.StringFormat("[1BD9F3]스테미너를 회복한다[-]\\n1초마다  [1BD9F3]{0}[-]회복", staminaTic);
    }

    /// <summary>
    /// The second argument is the stamina cost, stored in consumeStamina and checked by the bandage
    /// case.
    /// </summary>
    void SetCureTime(float time, float consumeTime)
    {
        cureTime = time;
        consumeStamina = consumeTime;
        lbInjury.text = LocalizationDB.StringFormat("[D973ED]{0}초에 걸쳐 부상을 치료한다[-]\\n스테미너 [D973ED]{1}[-] 소모", cureTime, consumeStamina);
    }

    /// <summary>
    /// Returns the latest value from rest data, or the default if none has arrived.
    /// </summary>
    public float GetCureTime()
    {
        return cureTime;
    }

    public float GetHealthTick()
    {
        return healthTic;
    }

    public float GetStaminaTick()
    {
        return staminaTic;
    }
}

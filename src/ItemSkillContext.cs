/*
 * Holds the live state of one item skill. SkillStatus values received through Activate or Update
 * set its stack, duration and cooldown, and a per-tick observer counts both timers down between
 * updates. The constructor subscribes Progress and only Deactivate unsubscribes it, so a context
 * that is never deactivated keeps ticking and stays referenced by IngameProgress. Each of the
 * three public calls notifies the event manager after it changes state.
 */
using BlackSurvival.Model;

public class ItemSkillContext
{
    public readonly ItemSkillData data;
    
    public float cooltime;
    public float duration;
    
    public int stackCount;
    public int maxStackCount;
    

    public ItemSkillContext(ItemSkillData data)
    {
        SingletonMonoBehaviour<IngameProgress>.Instance.UpdateObservers += Progress;

        this.data = data;
    }

    private void UpdateStatus(SkillStatus skillStatus)
    {
        SetStack(skillStatus.stackCount, skillStatus.maxStack);
        duration = skillStatus.remainDuration;
        cooltime = skillStatus.remainCooltime;
    }

    public void Activate(SkillStatus skillStatus)
    {
        UpdateStatus(skillStatus);
        
        Ingame.inst.eventManager.ItemSkillActivated(this);
    }

    public void Update(SkillStatus skillStatus)
    {
        UpdateStatus(skillStatus);

        Ingame.inst.eventManager.ItemSkillUpdated(this);
    }

    public void Deactivate()
    {
        SingletonMonoBehaviour<IngameProgress>.Instance.UpdateObservers -= Progress;

        Ingame.inst.eventManager.ItemSkillDeactivated(this);
    }

    private void SetStack(int stackCount, int maxStackCount)
    {
        this.stackCount = stackCount;
        this.maxStackCount = maxStackCount;
    }

    private void Progress(float tick)
    {
        if (duration > 0)
        {
            // Overshoot is clamped: a duration of 0.3 with a tick of 0.5 goes to -0.2, then to 0.
            // Timers at zero or below are left untouched.
            duration -= tick;
            if (duration < 0)
            {
                duration = 0;
            }
        }

        if (cooltime > 0)
        {
            cooltime -= tick;
            if (cooltime < 0)
            {
                cooltime = 0;
            }
        }
    }

    public virtual string GetSkillName()
    {
        return data.GetName();
    }

    public virtual string GetSkillIcon()
    {
        return data.GetIconSprite();
    }
}

/*
 * Builds and runs the client-side state for a character's specialty skill.
 * CharacterSkillContextFactory.Create picks a subclass by specialty. Several specialties share one
 * subclass, any specialty not listed gets the base class, and each subclass narrows CheckEnable.
 * The base context subscribes to the per-tick progress observer and to the battle start, update
 * and end events. It takes server SkillStatus snapshots through Init, Update, Activate and
 * Deactivate, counts duration and cooltime down locally, and reduces everything to one Status.
 * That Status is sent to the event manager only when it changes, and the server must confirm the
 * end of a duration before the skill leaves the active state.
 */
using BlackSurvival.Model;
using System;

namespace BlackSurvival.Model
{
    public class CharacterSkillContextFactory
    {
        /// <summary>
        /// Returns a new context on every call; the switch only decides which CheckEnable rules,
        /// curse type or button behaviour the specialty gets.
        /// </summary>
        public static CharacterSkillContext Create(CharacterSpecialtyData characterSpecialtyData)
        {
            switch (characterSpecialtyData.specialty) {
                case Specialty.DOG_FIGHT:           return new CharacterSkillContext_DogFight(characterSpecialtyData);      // 투견짓
                case Specialty.BATTLE_17VS1:        return new CharacterSkillContext_CombatOnlyPlayer(characterSpecialtyData);
                case Specialty.THROW:               return new CharacterSkillContext_Throw(characterSpecialtyData);         // 투척의 달인
                case Specialty.CUT_INJURY:          return new CharacterSkillContext_CombatOnlyPlayer(characterSpecialtyData); 
                case Specialty.HUMAN_TORPEDO:       return new CharacterSkillContext_CombatOnlyWaterside(characterSpecialtyData); // 인간어뢰
                case Specialty.MISFORTUNE:          return new CharacterSkillContext_CursePlayer(characterSpecialtyData);   // 불운
                case Specialty.DOUBLE_BARRELED:     return new CharacterSkillContext_DoubleBarreled(characterSpecialtyData);// 이중 연사
                case Specialty.CLUTCH_HITTER:       return new CharacterSkillContext_ClutchHitter(characterSpecialtyData);  // 결정타
                case Specialty.ATTRACT_BALL:        return new CharacterSkillContext_CombatOnlyPlayer(characterSpecialtyData); 
                case Specialty.REVENGE_PLAY:        return new CharacterSkillContext_RevengePlay(characterSpecialtyData);   // 복수 플레이
                case Specialty.MANLESS_ROBOT:       return new CharacterSkillContext_ManlessRobot(characterSpecialtyData);  // 무인 로봇
                case Specialty.JUDGEMENT:           return new CharacterSkillContext_CombatOnlyPlayer(characterSpecialtyData); // 심판의 시간
                case Specialty.STIGMA:              return new CharacterSkillContext_CursePlayer(characterSpecialtyData);   // 오명
                case Specialty.DISSONANCES:         return new CharacterSkillContext_CombatOnlyPlayer(characterSpecialtyData);
                case Specialty.PEACEMAKER:          return new CharacterSkillContext_FieldMinimapPublic(characterSpecialtyData);    // 피스메이커
                case Specialty.NOEXC:               return new CharacterSkillContext_FieldMinimapPublic(characterSpecialtyData); 
                case Specialty.ALMA_LADRON:         return new CharacterSkillContext_CombatOnlyPlayer(characterSpecialtyData);
                case Specialty.UNFAIR_BARGAIN:      return new CharacterSkillContext_CombatOnlyPlayer(characterSpecialtyData);
                case Specialty.AANL:                return new CharacterSkillContext_CombatOnlyPlayer(characterSpecialtyData);
                case Specialty.EYE_OF_AZRAEL:       return new CharacterSkillContext_FieldMinimap(characterSpecialtyData);    // 아즈라엘의 눈
                case Specialty.LEGSHOT:             return new CharacterSkillContext_LegShot(characterSpecialtyData);       // 다리 놓아 / 하체 조준
                case Specialty.RELEASE:             return new CharacterSkillContext_PassiveReference(characterSpecialtyData);  // 해방
                case Specialty.KEEP_PAIN:           return new CharacterSkillContext_KeepPain(characterSpecialtyData);         // 고통을 유지해
                // Specialties not named above get the base rules: the skill is unavailable only
                // while a duration or cooltime runs or while the player is in a POWCAMP field.
                default:                            return new CharacterSkillContext(characterSpecialtyData);
            }
        }
    }

    public class CharacterSkillContext
    {
        /// <summary>
        /// Hidden so that no context can exist without its specialty data, which nearly every
        /// method reads.
        /// </summary>
        private CharacterSkillContext() { }
        public CharacterSkillContext(CharacterSpecialtyData characterSpecialtyData) {
            // UpdateObservers drives the Progress countdowns, and the battle events keep
            // currentEnemy current and re-run UpdateStatus.
            SingletonMonoBehaviour<IngameProgress>.Instance.UpdateObservers += Progress;
            Ingame.inst.eventManager.OnStartBattle += OnStartBattle;
            Ingame.inst.eventManager.OnUpdateBattle += UpdateStatus;
            Ingame.inst.eventManager.OnEndBattle += OnEndBattle;

            this.characterSpecialtyData = characterSpecialtyData;
            // CheckEnable and CheckCurseType are virtual, so subclass overrides run here before
            // the subclass constructor body does; with no argument the target is null.
            this.isEnable = CheckEnable();
            this.isCurseType = CheckCurseType();
        }

        public readonly CharacterSpecialtyData characterSpecialtyData;
        /// <summary>
        /// Set once in the constructor; UpdateStatus calls CheckEnable again rather than reading
        /// this field.
        /// </summary>
        public bool isEnable = false;

        /// <summary>
        /// Mirrors the server flag, but Status is derived from the running flags, not from this.
        /// </summary>
        public bool isActivate = false;
        /// <summary>
        /// Seconds left. Progress counts this down only while isDurationRunning is set, and does
        /// the same for cooltime while isCooltimeRunning is set.
        /// </summary>
        public float duration = 0f;
        public float cooltime = 0f;
        public int stack = 0;
        public int maxStack;
        public string lastTarget = null;
        public CurseType isCurseType = CurseType.NONE;
        public Status status = Status.Disable;

        /// <summary>
        /// Records which countdown is live; when UpdateStatus picks the Status, a running duration
        /// outranks a running cooltime.
        /// </summary>
        private bool isCooltimeRunning = false;
        private bool isDurationRunning = false;
        /// <summary>
        /// Opponent of the current battle, or null outside one; it is passed to CheckEnable so that
        /// target-based rules can apply.
        /// </summary>
        private BattleUserInfo currentEnemy = null;

        #region API

        /// <summary>
        /// Loads a full server snapshot. UpdateStack sets duration first, so any remaining duration
        /// restarts the duration countdown, and a remaining cooltime restarts only when no duration
        /// remains. Example: remainDuration 0 and remainCooltime 12 start a 12-second cooldown.
        /// </summary>
        public void Init(SkillStatus skillStatus)
        {
            isActivate = skillStatus.isActivated;
            UpdateStack(skillStatus);
            lastTarget = skillStatus.lastTarget;
            cooltime = skillStatus.remainCooltime;

            if (duration > 0)
            {
                StartDuration(stack, duration);
            }
            else if (cooltime > 0)
            {
                StartCooltime(cooltime);
            }

            UpdateStatus();
        }

        private void UpdateStack(SkillStatus skillStatus)
        {
            // MYSELF keeps the server stack against a cap of 99999. ENEMY forces stack and
            // duration to zero, so Init never starts a duration for it. Any other type uses the
            // stack, cap and duration exactly as sent.
            if (isCurseType == CurseType.MYSELF) {
                this.SetStack(skillStatus.stackCount, 99999);
                duration = skillStatus.remainDuration;
            } else if (isCurseType == CurseType.ENEMY) {
                this.SetStack(0, 0);
                duration = 0;
            } else {
                this.SetStack(skillStatus.stackCount, skillStatus.maxStack);
                duration = skillStatus.remainDuration;
            }
            
        }

        public Specialty GetSpecialty()
        {
            return characterSpecialtyData.specialty;
        }

        public SkillActivateType GetActivateType() {
            return characterSpecialtyData.specialtyData.activateType;
        }

        /// <summary>
        /// Applies a server snapshot without touching the countdown flags. A new remainDuration
        /// only replaces the number, so it matters only if a duration is already running.
        /// </summary>
        public void Update(SkillStatus skillStatus)
        {
            ArchLogger.Debug("[CharacterSkillContext] updated: {0}, count: {1}, target: {2}", 
                GetSkillName(), skillStatus.stackCount, skillStatus.lastTarget);

            UpdateStack(skillStatus);
            this.SetLastTarget(skillStatus.lastTarget);
            UpdateStatus();
        }

        private void OnStartBattle(BattleMode battleMode, BattleUserInfo enemyInfo) {
            currentEnemy = enemyInfo;
            UpdateStatus();
        }

        private void OnEndBattle(BattleMode battleMode, BattleUserInfo enemyInfo) {
            currentEnemy = null;
            UpdateStatus();
        }

        /// <summary>
        /// Priority order: Activate while a duration runs, Cooldown while a cooltime runs, Enable
        /// when CheckEnable passes for the current enemy, otherwise Disable. Repeated calls with no
        /// change send nothing.
        /// </summary>
        public void UpdateStatus() {
            Status next = Status.Disable;
            if (isDurationRunning) {
                next = Status.Activate;
            } else if (isCooltimeRunning) {
                next = Status.Cooldown;
            } else if (CheckEnable(currentEnemy)) {
                next = Status.Enable;
            } 

            if (status != next) {
                status = next;
                Ingame.inst.eventManager.UpdateSkillStatus(characterSpecialtyData, next);
            }
        }

        protected void ChangeSkillButton(string name, string icon) {
            Ingame.inst.eventManager.ChangeSkillButton(characterSpecialtyData, name, icon);
        }

        /// <summary>
        /// Every stack change is broadcast, including the forced 0 of 0 for ENEMY curses.
        /// </summary>
        private void SetStack(int stack, int maxStack)
        {
            this.stack = stack;
            this.maxStack = maxStack;

            Ingame.inst.eventManager.UpdateSkillStack(characterSpecialtyData, stack, maxStack);
        }

        private void SetLastTarget(string lastTarget)
        {
            this.lastTarget = lastTarget;
        }

        /// <summary>
        /// A remainDuration of zero or less is treated as an immediate deactivation with the same
        /// snapshot, so its remainCooltime still starts the cooldown.
        /// </summary>
        public void Activate(SkillStatus skillStatus)
        {
            ArchLogger.Debug("[SkillActivate] {0} duration: {1}", characterSpecialtyData.GetName(), skillStatus.remainDuration);
            isActivate = true;

            if (skillStatus.remainDuration > 0)
            {
                StartDuration(skillStatus.stackCount, skillStatus.remainDuration);
            }
            else
            {
                Deactivate(skillStatus);
            }            
        }

        /// <summary>
        /// Drops any running duration without contacting the server. It then starts the cooltime
        /// only if remainCooltime is positive; otherwise the status can go straight back to Enable
        /// or Disable.
        /// </summary>
        public void Deactivate(SkillStatus skillStatus)
        {
            ArchLogger.Debug("[SkillDeactivate] {0} cooltime: {1}", characterSpecialtyData.GetName(), skillStatus.remainCooltime);
            isActivate = false;

            if (isDurationRunning) {
                isDurationRunning = false;
                duration = 0;
            }
            
            if (skillStatus.remainCooltime > 0)
            {
                StartCooltime(skillStatus.remainCooltime);
            }
            UpdateStatus();
        }

        /// <summary>
        /// Overwrites any cooltime that is already counting down; the duration-finish reply also
        /// reaches this method.
        /// </summary>
        private void StartCooltime(float cooltime)
        {
            ArchLogger.Debug("[SkillStartCooltime] {0}: {1}", characterSpecialtyData.GetName(), cooltime);
            this.cooltime = cooltime;
            isCooltimeRunning = true;
            Ingame.inst.eventManager.StartSkillCooltime(characterSpecialtyData, cooltime); 
            UpdateStatus();
        }

        /// <summary>
        /// The tick is subtracted from each live countdown. When a countdown reaches zero it is
        /// clamped, and its finish handler fires once, because the greater-than-zero guard stops
        /// any further subtraction. Example: cooltime 1.5 with ticks of 1 gives 0.5, then -0.5,
        /// which is clamped to 0 and followed by OnFinishCooltime.
        /// </summary>
        private void Progress(float tick)
        {
            if (isCooltimeRunning && cooltime > 0) {
                cooltime -= tick;
                if (cooltime <= 0) {
                    cooltime = 0;
                    OnFinishCooltime();
                }
            }

            if (isDurationRunning && duration > 0) {
                duration -= tick;
                if (duration <= 0) {
                    duration = 0;
                    OnFinishDuration();
                }
            }
        }

        private void OnFinishCooltime()
        {
            isCooltimeRunning = false;
            ArchLogger.Debug("OnFinishCooltime");
            cooltime = 0;
            UpdateStatus();
        }

        /// <summary>
        /// The flag is set before UpdateStatus so that the status becomes Activate in the same
        /// call.
        /// </summary>
        private void StartDuration(int stack, float duration)
        {
            this.duration = duration;
            isDurationRunning = true;
            Ingame.inst.eventManager.StartSkillDuration(characterSpecialtyData, stack, duration); 
            UpdateStatus();
        }

        /// <summary>
        /// Local state changes only in the server reply. Until the reply arrives, isDurationRunning
        /// stays true with duration 0, so the status stays Activate and Progress does nothing
        /// further.
        /// </summary>
        private void OnFinishDuration()
        {
            ArchLogger.Debug("OnFinishDuration");
            Ingame_Socket.Instance.FinishSkillDuration((int) characterSpecialtyData.specialty
                , (skillStatus) => {
                    // OnSuccess
                    this.isActivate = false;
                    this.isDurationRunning = false;
                    this.duration = 0;

                    // The reply snapshot refreshes stack and duration before any cooltime starts.
                    this.UpdateStack(skillStatus);

                    if (skillStatus.remainCooltime > 0)
                    {
                        this.StartCooltime(skillStatus.remainCooltime);
                    }

                    this.UpdateStatus();
                }
            );
        }
        #endregion

        /// <summary>
        /// Base rule that every subclass shown calls first: it returns false while either countdown
        /// runs or while the player's field is POWCAMP. attackTarget is not used at this level.
        /// </summary>
        public virtual bool CheckEnable(BattleUserInfo attackTarget = null) {
            if (isDurationRunning || isCooltimeRunning) {
                return false;
            }


            var fieldType = (FieldType)Ingame.inst.player.currentFieldType;
            if (fieldType == FieldType.POWCAMP) {
                return false;
            }
            return true;
        }

        public virtual string GetNotiName() {
            return characterSpecialtyData.GetName();
        }

        public virtual string GetSkillName() {
            return characterSpecialtyData.GetName();
        }

        public virtual string GetSkillIcon() {
            return characterSpecialtyData.GetIconSprite();
        }

        /// <summary>
        /// Specialty id reported as the one being used; ManlessRobot switches it by equipped
        /// weapon.
        /// </summary>
        public virtual int GetActivatedSpecialty() {
            return (int) characterSpecialtyData.specialty;
        }

        public virtual VarietyLocation GetVarietyLocation() {
            return VarietyLocation.NONE;
        }

        /// <summary>
        /// Read once, by the constructor, into isCurseType; CursePlayer overrides it to return
        /// ENEMY.
        /// </summary>
        public virtual CurseType CheckCurseType() {
            return CurseType.NONE;
        }

        public enum CurseType {
            NONE, ENEMY, MYSELF
        }

        public enum Status {
            Disable
            , Enable
            , Activate
            , Cooldown
        }
    }
}

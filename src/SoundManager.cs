/*
 * Keeps one persistent audio controller that turns game requests into FMOD Studio event instances:
 * area ambience, named loops, one-shot effects, and character and monster voices. Most cues live
 * inside a few shared multi-cue events, and a cue is picked by seeking the event's timeline to a
 * fixed second before starting it. One-shots are started and then stopped and released by a
 * coroutine after a fixed delay. Long-lived sounds each sit in their own field or dictionary
 * entry, so a new sound in the same slot stops and releases the old one first. SetSoundLoader must
 * run before playback, because every play method reads its event banks from the loader (GetFX for
 * effects and ambience, GetVoice for voices), and the user's bgm and soundEffect flags decide
 * whether anything plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BlackSurvival.Model;
/// <summary>
/// Component holding all sound state; reached through Instance so that callers share one object
/// that survives scene loads.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; Awake overwrites it with whichever component awoke last.
    /// </summary>
    private static SoundManager instance;
    /// <summary>
    /// Signature of the stop-and-release step that CheckNRelease runs when a one-shot's delay ends.
    /// </summary>
    private delegate bool CallBackDelegate(FMOD.Studio.EventInstance _instance);
    FMOD.Studio.EVENT_CALLBACK FMOD_Callback;
    /// <summary>
    /// Null until SetSoundLoader runs; PlaySoundBGM, PlaySoundLoop, StopSoundLoop, PlaySoundFX and
    /// PlaySoundVoice_Character log an error and return while it is null.
    /// </summary>
    SoundLoader loader = null;

    /// <summary>
    /// Current ambience instance; null after StopSoundBGM, and IsPlaying_BGM only checks whether it
    /// is non-null.
    /// </summary>
    FMOD.Studio.EventInstance eBgm;
    /// <summary>
    /// Slot for the last monster voice; each new monster voice stops and releases the one held here
    /// first.
    /// </summary>
    FMOD.Studio.EventInstance eMonster;
    /// <summary>
    /// Slot for the player's own in-game voice, kept apart from eEnemy so the two can overlap while
    /// each one cuts off its own previous line.
    /// </summary>
    FMOD.Studio.EventInstance eCharacter;
    /// <summary>
    /// Slot for the opposing character's voice, filled when flagEnemy is true.
    /// </summary>
    FMOD.Studio.EventInstance eEnemy;
    /// <summary>
    /// Heartbeat loop that lasts until StopSoundHeartBeat; it is not tied to a timed release like
    /// the one-shots.
    /// </summary>
    FMOD.Studio.EventInstance eHeartBeatLoop;

    /// <summary>
    /// At most one loop per SoundFXType; an entry is added only after its event has started, and
    /// StopSoundLoop removes it.
    /// </summary>
    Dictionary<SoundFXType, FMOD.Studio.EventInstance> loopSounds;

    /// <summary>
    /// Bound to the static StopSoundAll, because a field initializer cannot refer to an instance
    /// method.
    /// </summary>
    CallBackDelegate stopCallBack = new CallBackDelegate(StopSoundAll);
    /// <summary>
    /// Area type of the last switch, compared in PlaySoundBGM; StopSoundBGM leaves it set, so
    /// replaying the same type afterwards takes the same-type branch, finds eBgm null and builds a
    /// new instance.
    /// </summary>
    SoundBGMType currentBgmType;

    /// <summary>
    /// Lazy singleton: returns the cached component, or else one found in the scene, or else a new
    /// GameObject with the component added, whose Awake also assigns the field.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                if (instance == null)
                {
                    GameObject manager_obj = new GameObject("SoundManager");
                    instance = manager_obj.AddComponent<SoundManager>();
                }
            }
            return instance;
        }

        // Lets other code replace the shared instance directly.
        set
        {
            SoundManager.instance = value;
        }
    }

    /// <summary>
    /// Claims the singleton slot and marks the object to survive scene changes, so sounds held in
    /// fields are not torn down by a scene load.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        // Created here, so PlaySoundLoop and StopSoundLoop depend on Awake having run.
        loopSounds = new Dictionary<SoundFXType, FMOD.Studio.EventInstance>();
    }

    /// <summary>
    /// Must be called before playback; the loader supplies the FX and voice banks that every play
    /// method reads.
    /// </summary>
    public void SetSoundLoader(SoundLoader loader)
    {
        this.loader = loader;
    }

    public void Init()
    {
    }

    /// <summary>
    /// Switches the area ambience. A new type stops the old instance at once and starts the mapped
    /// event at full volume. The same type only rebuilds the instance when it is missing or no
    /// longer valid, so a running track is not restarted.
    /// </summary>
    public void PlaySoundBGM(SoundBGMType _soundTpye)
    {
        if (loader == null)
        {
            ArchLogger.Error("[PlaySoundBGM] loader is null");
            return;
        }

        if (loader.GetFX() == null)
        {
            ArchLogger.Error("[PlaySoundBGM] Fmod SoundSystem is null");
            return;
        }

        // With background music off the call returns without stopping whatever is already playing;
        // StopSoundBGM does that part.
        if (!LobbyResult.user.bgm)
        {
            return;
        }

        // Example: PlaySoundBGM(A1) twice in a row starts the sea ambience once, and the second
        // call just logs and leaves it running.
        if (currentBgmType == _soundTpye)
        {
            ArchLogger.Debug("[SoundManager] this bgm is same as current bgm {0}", _soundTpye);
            if (eBgm != null)
            {
                // A handle that FMOD no longer considers valid is replaced by a fresh instance of
                // the same type.
                if (eBgm.isValid() == false)
                {
                    ArchLogger.Debug("[SoundManager] current bgm is null {0} : isValid = false", _soundTpye);
                    eBgm = GetBgmInstance(_soundTpye);
                    if (eBgm != null)
                    {
                        eBgm.setVolume(1);
                        eBgm.start();
                    }
                }
                else
                {
                    ArchLogger.Debug("[SoundManager] current bgm is null {0} : isValid = true", _soundTpye);
                }
            }
            else
            {
                ArchLogger.Debug("[SoundManager] current bgm is not null {0}", _soundTpye);
                eBgm = GetBgmInstance(_soundTpye);
                if (eBgm != null)
                {
                    eBgm.setVolume(1);
                    eBgm.start();
                }
                else
                {
                    ArchLogger.Error("[SoundManager] can't find event bgm 1 : {0}", _soundTpye);
                }
            }
        }
        else
        {
            // The type is recorded before the lookup, so if the lookup fails, a later call with
            // the same type takes the same-type branch, finds eBgm null and tries the lookup
            // again.
            currentBgmType = _soundTpye;

            if (eBgm != null)
            {
                // The old track is stopped immediately and released before the new one starts, so
                // two ambiences never overlap.
                eBgm.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                eBgm.release();
            }

            eBgm = GetBgmInstance(_soundTpye);
            if (eBgm != null)
            {
                eBgm.setVolume(1);
                eBgm.start();
            }
            else
            {
                ArchLogger.Error("[SoundManager] can't find event bgm 2 : {0}", _soundTpye);
            }
        }
    }

    /// <summary>
    /// Several area types share one ambience event; Lobby and Rank have their own. Any type not
    /// listed returns null, which PlaySoundBGM logs as a missing event.
    /// </summary>
    private FMOD.Studio.EventInstance GetBgmInstance(SoundBGMType bgmType)
    {
        switch (bgmType)
        {
            case SoundBGMType.A1:
            case SoundBGMType.F4:
            case SoundBGMType.F8:
                return loader.GetFX().GetEvent("event:/AMB/AMB_SEA");
            case SoundBGMType.A4:
            case SoundBGMType.B2:
            case SoundBGMType.B3:
            case SoundBGMType.C1:
            case SoundBGMType.C7:
                return loader.GetFX().GetEvent("event:/AMB/AMB_Outside_2(town)");
            case SoundBGMType.C2:
            case SoundBGMType.D1:
            case SoundBGMType.D5:
            case SoundBGMType.E2:
            case SoundBGMType.B8:
                return loader.GetFX().GetEvent("event:/AMB/AMB_Outside_1");
            case SoundBGMType.A3:
            case SoundBGMType.B6:
            case SoundBGMType.C6:
                return loader.GetFX().GetEvent("event:/AMB/AMB_Inner");
            case SoundBGMType.B5:
            case SoundBGMType.D3:
            case SoundBGMType.E3:
            case SoundBGMType.E5:
            case SoundBGMType.E7:
                return loader.GetFX().GetEvent("event:/AMB/AMB_Forest");
            case SoundBGMType.C4:
            case SoundBGMType.S1:
                return loader.GetFX().GetEvent("event:/AMB/AMB_Laboratory");
            case SoundBGMType.Lobby:
                return loader.GetFX().GetEvent("event:/AMB/Lobby");
            case SoundBGMType.Rank:
                return loader.GetFX().GetEvent("event:/AMB/Rank");
            default:
                return null;
        }
    }

    /// <summary>
    /// Starts a named loop and tracks it in loopSounds until StopSoundLoop ends it. Only INTRO_TEXT
    /// has an event; any other type logs a warning and an error, and nothing is stored.
    /// </summary>
    public void PlaySoundLoop(SoundFXType soundType)
    {
        if (loader == null)
        {
            ArchLogger.Error("[PlaySoundLoop] loader is null");
            return;
        }

        if (loader.GetFX() == null)
        {
            ArchLogger.Error("[PlaySoundLoop] FX stuido is null");
            return;
        }

        // This check runs before the user and settings checks, so a loop that is already tracked
        // is started again even when sound effects are now off.
        if (loopSounds.ContainsKey(soundType))
        {
            ArchLogger.Warning("[PlaySoundLoop] {0} is already playing", soundType.ToString());
            var existEvent = loopSounds[soundType];
            if (existEvent != null)
            {
                existEvent.start();
            }
            return;
        }

        // Unlike PlaySoundBGM, this method handles a missing user record and simply returns.
        if (LobbyResult.user == null)
        {
            ArchLogger.Debug("[PlaySoundLoop] LobbyResult.user  is null");
            return;
        }

        if (!LobbyResult.user.soundEffect)
        {
            ArchLogger.Debug("[PlaySoundLoop] soundEffect is off", soundType.ToString());
            return;
        }
        FMOD.Studio.EventInstance soundLoop = null;
        switch (soundType)
        {
            case SoundFXType.INTRO_TEXT:
                soundLoop = loader.GetFX().GetEvent("event:/SFX/Intro");
                break;
            default:
                ArchLogger.Warning("[PlaySoundLoop] {0} does not exsit", soundType.ToString());
                break;
        }
        if (soundLoop != null)
        {
            // Rewinds to zero so the loop always begins at the start of the Intro event.
            soundLoop.setTimelinePositionBySecond(0);
            soundLoop.start();
            // The ContainsKey check above guarantees this Add never meets a duplicate key.
            loopSounds.Add(soundType, soundLoop);
        }
        else
        {
            ArchLogger.Error("[PlaySoundLoop] {0} loopEvent is null", soundType.ToString());
        }
    }

    /// <summary>
    /// Stops a tracked loop with a fade and forgets it; asking for a type that is not tracked only
    /// logs.
    /// </summary>
    public void StopSoundLoop(SoundFXType soundType)
    {
        if (loader == null)
        {
            ArchLogger.Error("[StopSoundLoop] loader is null");
            return;
        }

        if (loader.GetFX() == null)
        {
            ArchLogger.Error("[StopSoundLoop] FX stuido is null");
            return;
        }

        if (LobbyResult.user == null)
        {
            ArchLogger.Debug("[StopSoundLoop] LobbyResult.user  is null");
            return;
        }

        // When effects are off and the loop is not tracked, the method returns quietly; a loop
        // that is still tracked goes on to be stopped even with effects off.
        if (!LobbyResult.user.soundEffect && !loopSounds.ContainsKey(soundType))
        {
            ArchLogger.Debug("[StopSoundLoop] soundEffect is off", soundType.ToString());
            return;
        }

        if (!loopSounds.ContainsKey(soundType))
        {
            ArchLogger.Warning("[StopSoundLoop] {0} does not exsit in loopSounds", soundType.ToString());
            return;
        }

        FMOD.Studio.EventInstance soundStop = loopSounds[soundType];
        // ALLOWFADEOUT lets the loop fade out instead of cutting off.
        if (soundStop != null && soundStop.isValid())
        {
            soundStop.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            soundStop.release();
            loopSounds.Remove(soundType);
        }
        else
        {
            // The entry is removed in this branch too, so a dead handle cannot keep blocking a new
            // PlaySoundLoop for the same type.
            ArchLogger.Error("[StopSoundLoop] {0} stopEvent is null ", soundType.ToString());
            loopSounds.Remove(soundType);
        }
    }

    /// <summary>
    /// Maps an effect type to an event path, a cue second, and an optional lifetime and volume
    /// (defaults 5 s and 1), then plays it as a self-releasing one-shot. Example: UI_POPUP_OPEN
    /// seeks event:/SFX/UI to 1000 ms and is released 5 s later.
    /// </summary>
    public void PlaySoundFX(SoundFXType _soundType)
    {
        if (loader == null)
        {
            ArchLogger.Error("[PlaySoundFX] loader is null");
            return;
        }

        if (loader.GetFX() == null)
        {
            ArchLogger.Error("[PlaySoundFX] FX stuido is null");
            return;
        }

        // Effects are silent when there is no user record or when the user's effects flag is off.
        if (LobbyResult.user == null || LobbyResult.user.soundEffect == false)
        {
            return;
        }

        // Local handle that hides the field of the same name; only the WAITROOM_READY_WOLF case
        // uses it.
        FMOD.Studio.EventInstance pFx = null;
        switch (_soundType)
        {
            case SoundFXType.UI_BTN:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 0);
                break;
            case SoundFXType.UI_POPUP_OPEN:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 1);
                break;
            case SoundFXType.UI_SLIDE:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 2);
                break;
            case SoundFXType.UI_POPUP_CLOSE:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 3);
                break;
            case SoundFXType.UI_BTN_WEAK:
                // UI_BTN_WEAK shares cue 2 of the UI event with UI_SLIDE.
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 2);
                break;
            case SoundFXType.UI_BTN_READY:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 4);
                break;
            case SoundFXType.UI_BTN_PURCHASE:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 8);
                break;
            case SoundFXType.UI_CHAT:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 9);
                break;
            case SoundFXType.UPGRADE_START:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 10);
                break;
            case SoundFXType.UPGRADE_SUCCESS:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Upgrade", 0);
                break;
            case SoundFXType.UPGRADE_FAIL:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Upgrade", 6);
                break;
            case SoundFXType.WAITROOM_READY:
                // The ambience fades out first so the ready cue, held for 10 s, plays on its own.
                StopSoundBGM();
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Upgrade", 10, 10f);
                break;
            case SoundFXType.WAITROOM_STAMP:
                // Stamp cue plays at 0.7 volume and is released after 3 s.
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 0, 3f, 0.7f);
                break;
            case SoundFXType.WAITROOM_READY_DRAGON:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 3);
                break;
            case SoundFXType.WAITROOM_READY_BEAR:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 5);
                break;
            case SoundFXType.WAITROOM_READY_LION:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 7);
                break;
            case SoundFXType.WAITROOM_READY_WOLF:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 9);
                // Fetches a second instance of the Ready event, seeks it to 9 s and releases it
                // without starting it; the audible cue comes from the call above.
                pFx = loader.GetFX().GetEvent("event:/SFX/Ready");
                pFx.setTimelinePositionBySecond(9);
                pFx.release();
                break;
            case SoundFXType.WAITROOM_READY_FOX:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 11);
                break;
            case SoundFXType.WAITROOM_READY_ELEPHANT:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 14);
                break;
            case SoundFXType.WAITROOM_READY_BUFFALO:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 16);
                break;
            case SoundFXType.WAITROOM_READY_HORSE:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 19);
                break;
            case SoundFXType.WAITROOM_READY_RABBIT:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 21);
                break;
            case SoundFXType.WAITROOM_READY_MOUSE:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Ready", 22);
                break;
            case SoundFXType.WIN_SCENARIO:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Upgrade", 26);
                break;
            case SoundFXType.RESULT_LEAGUE_UP:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Upgrade", 34);
                break;
            case SoundFXType.RESULT:
                // RESULT reuses the same UI cue as UI_BTN.
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 0);
                break;
            case SoundFXType.RESULT_NUMBER:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 12);
                break;
            case SoundFXType.ROULETTE_TRIGER_BACK:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/BearPoint", 0);
                break;
            case SoundFXType.ROULETTE_ITEM_INPUT:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/BearPoint", 1);
                break;
            case SoundFXType.ROULETTE_SPIN:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/BearPoint", 2);
                break;
            case SoundFXType.ROULETTE_GUN_SHOT:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/BearPoint", 3);
                break;
            case SoundFXType.ROULETTE_REWARD_OPEN:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/BearPoint", 5);
                break;
            case SoundFXType.DEAD:
                // Death and win cues keep their instance for 10 s instead of the default 5 s
                // before release.
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Upgrade", 20, 10f);
                break;
            case SoundFXType.WIN:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Upgrade", 26, 10f);
                break;
            case SoundFXType.SEARCH_MEET_RUNAWAY:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 20);
                break;
            case SoundFXType.HIT_MISS:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Hit", 0);
                break;
            case SoundFXType.HIT_CRITICAL:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Hit", 1);
                break;
            case SoundFXType.INTRO_START:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Intro", 1);
                break;
            case SoundFXType.INTRO_BGM:
                CheckEventInstanceAndPlaySound_Fx("event:/SFX/Intro", 2);
                break;
            default:
                // Types without their own case are matched in this if/else chain; a type matched
                // nowhere only logs a warning.
                if (_soundType == SoundFXType.SEARCH_WALK)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 22);
                }
                else if (_soundType == SoundFXType.SEARCH)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 0);
                }
                else if (_soundType == SoundFXType.SEARCH_EXP)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 3);
                }
                else if (_soundType == SoundFXType.USE_TRAP)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 6);
                }
                else if (_soundType == SoundFXType.SEARCH_TRAP)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 7);
                }
                else if (_soundType == SoundFXType.SEARCH_BODY)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 8);
                }
                else if (_soundType == SoundFXType.SEARCH_ITEM_LOW)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 12);
                }
                else if (_soundType == SoundFXType.SEARCH_ITEM_HIGH)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 14);
                }
                else if (_soundType == SoundFXType.SEARCH_EXHAUSTED)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 17);
                }
                else if (_soundType == SoundFXType.ITEM_GET)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 0);
                }
                else if (_soundType == SoundFXType.ITEM_FULL)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 1);
                }
                else if (_soundType == SoundFXType.USE_EAT)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 2);
                }
                else if (_soundType == SoundFXType.USE_DRINK)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 4);
                }
                else if (_soundType == SoundFXType.USE_ARROW)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 8);
                }
                else if (_soundType == SoundFXType.USE_BULLET)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 10);
                }
                else if (_soundType == SoundFXType.USE_LAPTOP)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 11);
                }
                else if (_soundType == SoundFXType.USE_LAPTOP_OK)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 14);
                }
                else if (_soundType == SoundFXType.USE_LAPTOP_FAIL)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 17);
                }
                else if (_soundType == SoundFXType.USE_PASSWORD)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 20);
                }
                else if (_soundType == SoundFXType.USE_SILENCER)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 22);
                }
                else if (_soundType == SoundFXType.USE_WHETSTONE)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 23);
                }
                else if (_soundType == SoundFXType.USE_NAIL)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 25);
                }
                else if (_soundType == SoundFXType.USE_BLACKIRON)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 26);
                }
                else if (_soundType == SoundFXType.USE_BLACKIRON_FAIL)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 28);
                }
                else if (_soundType == SoundFXType.USE_QUEENOFHEART)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 30);
                }
                else if (_soundType == SoundFXType.USE_DIMMAK)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 33);
                }
                else if (_soundType == SoundFXType.USE_ZEPHYROS)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 36);
                }
                else if (_soundType == SoundFXType.USE_STIMULANT)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 38);
                }
                else if (_soundType == SoundFXType.USE_RADAR)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 41);
                }
                else if (_soundType == SoundFXType.USE_HEARTBEAT)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 43);
                }
                else if (_soundType == SoundFXType.USE_OPG)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 46);
                }
                else if (_soundType == SoundFXType.ITEM_TAKEOFF)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 3);
                }
                else if (_soundType == SoundFXType.ITEM_EQUIP)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 6);
                }
                else if (_soundType == SoundFXType.ITEM_DUMP)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Item", 7);
                }
                else if (_soundType == SoundFXType.COMMAND_MOVE)
                {
                    // COMMAND_MOVE plays the same Search cue at 22 s as SEARCH_WALK.
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 22);
                }
                else if (_soundType == SoundFXType.COMMAND_STANCE)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Search", 25);
                }
                else if (_soundType == SoundFXType.EFFECT_LEVELUP)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectStatus", 0);
                }
                else if (_soundType == SoundFXType.EFFECT_HP)
                {
                    // Health cue plays at half volume and is released after 1 s; the stamina cue
                    // below plays at half volume for 2 s.
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectStatus", 4, 1f, 0.5f);
                }
                else if (_soundType == SoundFXType.EFFECT_STAMINA)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectStatus", 8, 2f, 0.5f);
                }
                else if (_soundType == SoundFXType.EFFECT_HEARTBEAT)
                {
                    // Plays the heartbeat cue once as a timed one-shot, separate from the held
                    // loop in PlaySoundHeartBeat.
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectStatus", 12);
                }
                else if (_soundType == SoundFXType.EFFECT_BROKEN)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectStatus", 16);
                }
                else if (_soundType == SoundFXType.EFFECT_HALFBROKEN)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectStatus", 26);
                }
                else if (_soundType == SoundFXType.EFFECT_BLUNT)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 20);
                }
                else if (_soundType == SoundFXType.EFFECT_RELOAD)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/UI", 24);
                }
                else if (_soundType == SoundFXType.EFFECT_MET)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectEvent", 0);
                }
                else if (_soundType == SoundFXType.EFFECT_WOUNDED)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectEvent", 5);
                }
                else if (_soundType == SoundFXType.EFFECT_DEAD)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectEvent", 17);
                }
                else if (_soundType == SoundFXType.EFFECT_LOUD)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectEvent", 22);
                }
                else if (_soundType == SoundFXType.EFFECT_GUN)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectEvent", 8);
                }
                else if (_soundType == SoundFXType.EFFECT_SIREN)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/EffectEvent", 11);
                }
                else if (_soundType == SoundFXType.BGM_PART_CITY_FENCE)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/BGM_Part", 0);
                }
                else if (_soundType == SoundFXType.BGM_PART_FACTORY_CHAIN_1)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/BGM_Part", 1);
                }
                else if (_soundType == SoundFXType.BGM_PART_FACTORY_CHAIN_2)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/BGM_Part", 2);
                }
                else if (_soundType == SoundFXType.BGM_PART_FACTORY_LATCH)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/BGM_Part", 3);
                }
                else if (_soundType == SoundFXType.BGM_PART_FACTORY_METAL_GATE)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/BGM_Part", 4);
                }
                else if (_soundType == SoundFXType.BGM_PART_FACTORY_METAL_SQUEAK_2)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/BGM_Part", 5);
                }
                else if (_soundType == SoundFXType.WEAPON_GUN)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Hit", 9);
                }
                else if (_soundType == SoundFXType.WEAPON_BOW)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Hit", 8);
                }
                else if (_soundType == SoundFXType.WEAPON_THROW)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Hit", 7);
                }
                else if (_soundType == SoundFXType.WEAPON_BLADE)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Hit", 5);
                }
                else if (_soundType == SoundFXType.WEAPON_PIERCE)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Hit", 6);
                }
                else if (_soundType == SoundFXType.WEAPON_PUNCH)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Hit", 3);
                }
                else if (_soundType == SoundFXType.WEAPON_BLUNT)
                {
                    CheckEventInstanceAndPlaySound_Fx("event:/SFX/Hit", 4);
                }
                else
                {
                    ArchLogger.Warning("[PlaySoundFX] {0} does not exsit", _soundType.ToString());
                }
                break;
        }
    }

    /// <summary>
    /// Picks the use sound for an equipped item and routes it through PlaySoundFX, so the same
    /// loader and settings checks apply; HEARTBIT_SENSOR and RADAR share one sound, and other items
    /// make no sound.
    /// </summary>
    public void PlayItemEquip(Item item)
    {
        switch (item)
        {
            case Item.SILENCER:
                Instance.PlaySoundFX(SoundFXType.USE_SILENCER);
                break;
            case Item.WHETSTONE:
                Instance.PlaySoundFX(SoundFXType.USE_WHETSTONE);
                break;
            case Item.NAIL:
                Instance.PlaySoundFX(SoundFXType.USE_NAIL);
                break;
            case Item.HEARTBIT_SENSOR:
            case Item.RADAR:
                Instance.PlaySoundFX(SoundFXType.USE_RADAR);
                break;
            case Item.SYSTEM_PASSCODE:
                Instance.PlaySoundFX(SoundFXType.USE_PASSWORD);
                break;
            case Item.STIMULANT:
                Instance.PlaySoundFX(SoundFXType.USE_STIMULANT);
                break;
            case Item.OPG:
                Instance.PlaySoundFX(SoundFXType.USE_OPG);
                break;
            case Item.BOOTS_OF_ZEPHYRUS:
                Instance.PlaySoundFX(SoundFXType.USE_ZEPHYROS);
                break;
            case Item.ARROW:
                Instance.PlaySoundFX(SoundFXType.USE_ARROW);
                break;
            case Item.BULLET:
                Instance.PlaySoundFX(SoundFXType.USE_BULLET);
                break;
            case Item.NETWORK_PC:
                Instance.PlaySoundFX(SoundFXType.USE_LAPTOP);
                break;
            case Item.JEOMHYEOLBUB:
                Instance.PlaySoundFX(SoundFXType.USE_DIMMAK);
                break;
            case Item.QUEEN_OF_HEART:
                Instance.PlaySoundFX(SoundFXType.USE_QUEENOFHEART);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 캐릭터 사운드
    /// </summary>
    /// <param name="_charClass">캐릭터 클래스</param>
    /// <param name="_situation">사운드 클래스</param>
    public void PlaySoundVoice_Character(int _charClass, SoundTotalSituation _situation)
    {
        // Lobby character voice: only one lobby voice plays at a time through the pFx field, and
        // it is released 10 s after it starts.
        if (loader == null)
        {
            ArchLogger.Error("[PlaySoundVoice_Character] loader is null");
            return;
        }

        if (loader.GetVoice() == null)
        {
            ArchLogger.Error("[PlaySoundVoice_Character] Voice stuido is null");
            return;
        }
        // Reads the user record without a null check, unlike PlaySoundLoop and PlaySoundFX.
        if (!LobbyResult.user.soundEffect)
        {
            return;
        }

        // The previous voice is only stopped here; its own pending CheckNRelease coroutine still
        // releases it when its delay ends.
        if (pFx != null)
        {
            pFx.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            pFx = null;
        }

        float _time = 10f;
        // The event name is the SoundCharacter enum name for the given integer, so class values
        // and event names must line up.
        pFx = loader.GetVoice().GetEvent(string.Format("event:/Character/{0}", ((SoundCharacter)_charClass).ToString()));
        if (pFx != null)
        {
            // The situation's integer value is used directly as the timeline second where that
            // situation's line begins.
            pFx.setTimelinePositionBySecond((int)_situation);
            CheckSound(pFx, _time);
        }
    }


    public void PlaySoundVoice_Character_InGame(int _CharSkin, SoundTotalSituation _situation, bool flagEnemy = false)
    {
        // Converts a skin to its character class and a general situation to a character situation,
        // then forwards to the overload below.
        PlaySoundVoice_Character_InGame(ModelEncoder.GetCharacterClassBySkinType(_CharSkin), Change2CharacterSitu(_situation), flagEnemy);
    }


    /// <summary>
    /// 캐릭터 사운드
    /// </summary>
    /// <param name="_charClass">캐릭터 클래스</param>
    /// <param name="_situation">사운드 클래스</param>
    public void PlaySoundVoice_Character_InGame(int _charClass, SoundCharSituation _situation, bool flagEnemy = false)
    {
        // Unlike the lobby voice, this method does not check the loader for null before using it.
        if (loader.GetVoice() == null)
        {
            return;
        }

        if (!LobbyResult.user.soundEffect)
        {
            return;
        }

        // flagEnemy picks which slot to use; each slot stops and releases its previous voice
        // immediately before the new one starts.
        if (flagEnemy)
        {
            if (eEnemy != null)
            {
                eEnemy.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                eEnemy.release();
                eEnemy = null;
            }
            // After the block above, eEnemy is null here, so a new instance is fetched on every
            // call.
            if (eEnemy == null)
            {
                eEnemy = loader.GetVoice().GetEvent(string.Format("event:/Character/{0}", ((SoundCharacter)_charClass).ToString()));
            }
            if (eEnemy != null)
            {
                // Seeks to the second given by the situation's integer value, as in the lobby
                // voice.
                eEnemy.setTimelinePositionBySecond((int)_situation);
                eEnemy.start();
            }
        }
        else
        {
            if (eCharacter != null)
            {
                eCharacter.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                eCharacter.release();
                eCharacter = null;
            }
            // As in the enemy branch, the slot is null at this point, so a new instance is
            // fetched.
            if (eCharacter == null)
            {
                eCharacter = loader.GetVoice().GetEvent(string.Format("event:/Character/{0}", ((SoundCharacter)_charClass).ToString()));
            }
            if (eCharacter != null)
            {
                eCharacter.setTimelinePositionBySecond((int)_situation);
                eCharacter.start();
            }
        }



    }//void PlaySoundVoice_Character_InGame(....)


    /// <summary>
    /// 몬스터 사운드
    /// </summary>
    /// <param name="_monster">몬스터 클래스</param>
    /// <param name="_situation">사운드 클래스</param>
    public void PlaySoundVoice_Monster(int _monster, SoundTotalSituation _situation)
    {
        // Checks both banks, converts the situation (lobby-only situations become NONE), then
        // forwards to the overload below.
        if (loader.GetVoice() == null)
        {
            return;
        }

        if (loader.GetFX() == null)
        {
            return;
        }

        PlaySoundVoice_Monster(_monster, Change2MonsterSitu(_situation));
    }


    /// <summary>
    /// 몬스터 사운드
    /// </summary>
    /// <param name="_monster">몬스터 클래스</param>
    /// <param name="_situation">사운드 클래스</param>
    public void PlaySoundVoice_Monster(int _monster, SoundMonsterSituation _situation)
    {
        if (loader.GetVoice() == null)
        {
            return;
        }

        if (loader.GetFX() == null)
        {
            return;
        }

        if (!LobbyResult.user.soundEffect)
        {
            return;
        }

        string soundPath = string.Empty;
        // Two monster classes use fixed event names; every other value uses the SoundMonster enum
        // name for the same integer.
        switch ((MonsterClass)_monster)
        {
            case MonsterClass.WICKELINE:
                soundPath = "Dr.Wickline";
                break;

            case MonsterClass.MAGE:
                soundPath = "Mr.Meiji";
                break;

            default:
                soundPath = ((SoundMonster)_monster).ToString();
                break;
        }

        // Only one monster voice plays at a time: the old one is cut off and released before the
        // next one starts.
        if (eMonster != null)
        {
            eMonster.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            eMonster.release();
            eMonster = null;
        }
        if (eMonster == null)
        {
            // A monster value of 7 is loaded from the voice bank; every other monster is loaded
            // from the FX bank under the same Monster path.
            if (_monster == 7)
            {
                eMonster = loader.GetVoice().GetEvent(string.Format("event:/Monster/{0}", soundPath));
            }
            else
            {
                eMonster = loader.GetFX().GetEvent(string.Format("event:/Monster/{0}", soundPath));
            }
        }
        if (eMonster != null)
        {
            eMonster.setTimelinePositionBySecond((int)_situation);
            eMonster.start();
        }
        // Logged on every call that gets this far, even when no event was found.
        ArchLogger.Debug("[PlayMonsterSound] " + _situation.ToString() +
            "soundPath = eventPath : " + string.Format("event:/Monster/{0}", soundPath) + "/ TimeLinePos : " + ((int)_situation));
    }

    /// <summary>
    /// Plays an opponent's reaction: a nonzero monster class takes priority over the skin, a skin
    /// alone plays the enemy character voice, and zero for both plays nothing.
    /// </summary>
    public void EnemySound(int _charSkin, int _mobClass, SoundTotalSituation _Situation)
    {
        if (_mobClass != 0)
        {
            // 몬스터
            Instance.PlaySoundVoice_Monster(_mobClass, _Situation);
        }
        else
        {
            if (_charSkin != 0)
            {
                // 상대 캐릭터
                Instance.PlaySoundVoice_Character_InGame(_charSkin, _Situation, true);
            }
        }
    }

    /// <summary>
    /// Voice slot used by PlaySoundVoice_Character; locals of the same name in PlaySoundFX and
    /// CheckEventInstanceAndPlaySound_Fx hide it, so one-shots never touch it.
    /// </summary>
    FMOD.Studio.EventInstance pFx;
    /// <summary>
    /// Starts the heartbeat by seeking the EffectStatus event to 12 s; while the loop is held,
    /// repeated calls do nothing, so heartbeats never stack.
    /// </summary>
    public void PlaySoundHeartBeat()
    {
        if (loader.GetFX() == null)
        {
            return;
        }

        if (!LobbyResult.user.soundEffect)
        {
            return;
        }


        if (eHeartBeatLoop == null)
        {
            eHeartBeatLoop = loader.GetFX().GetEvent("event:/SFX/EffectStatus");
            if (eHeartBeatLoop != null)
            {
                eHeartBeatLoop.setTimelinePositionBySecond(12);
                eHeartBeatLoop.start();
            }
        }
    }

    /// <summary>
    /// Fades the heartbeat out, releases it and clears the field so the next PlaySoundHeartBeat
    /// creates a new one.
    /// </summary>
    public void StopSoundHeartBeat()
    {
        if (eHeartBeatLoop != null)
        {
            eHeartBeatLoop.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            eHeartBeatLoop.release();
            eHeartBeatLoop = null;
        }
    }

    public bool IsPlayingHeartBeat()
    {
        // Reflects only whether the field is set, not FMOD's playback state.
        return (eHeartBeatLoop != null) ? true : false;
    }

    /// <summary>
    /// Stops at once and releases; returns false and does nothing for a null handle.
    /// </summary>
    private static bool StopSoundAll(FMOD.Studio.EventInstance _instance)
    {
        if (_instance != null)
        {
            _instance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            _instance.release();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Fades the ambience out and clears eBgm; currentBgmType is kept.
    /// </summary>
    public void StopSoundBGM()
    {
        if (eBgm != null)
        {
            eBgm.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            eBgm.release();
            eBgm = null;
        }
    }

    public bool IsPlaying_BGM()
    {
        // True only while eBgm is set, whatever FMOD reports about playback.
        if (eBgm != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hands a one-shot to a coroutine on this component, which starts it and releases it later; a
    /// null instance is ignored.
    /// </summary>
    void CheckSound(FMOD.Studio.EventInstance _instance, float _fTime)
    {
        if (_instance != null)
        {
            StartCoroutine(CheckNRelease(_instance, _fTime));
        }
    }

    /// <summary>
    /// Starts the instance, waits the given number of seconds in Unity's scaled time, then stops
    /// and releases it through stopCallBack. A cue longer than the delay is cut off, for example
    /// any Upgrade cue past the default 5 s.
    /// </summary>
    IEnumerator CheckNRelease(FMOD.Studio.EventInstance _instance, float _fTime)
    {
        if (_instance != null)
        {
            _instance.start();
        }

        yield return new WaitForSeconds(_fTime);

        //자동 호출
        stopCallBack.Invoke(_instance);
    }

    /// <summary>
    /// 몬스터 사운드 재생을 위한 시점 매칭 
    /// </summary>
    /// <param name="_Situ"></param>
    /// <returns></returns>
    SoundMonsterSituation Change2MonsterSitu(SoundTotalSituation _Situ)
    {
        // Monsters have no lobby lines, so ABILLITY, SELECT and START become NONE, and HIT maps to
        // DAMAGED; situations not listed, such as WIN and LOSE, stay NONE.
        SoundMonsterSituation _situ = SoundMonsterSituation.NONE;
        switch (_Situ)
        {
            case SoundTotalSituation.NONE: _situ = SoundMonsterSituation.NONE; break;
            case SoundTotalSituation.ABILLITY: _situ = SoundMonsterSituation.NONE; break;
            case SoundTotalSituation.SELECT: _situ = SoundMonsterSituation.NONE; break;
            case SoundTotalSituation.START: _situ = SoundMonsterSituation.NONE; break;
            case SoundTotalSituation.MEET: _situ = SoundMonsterSituation.MEET; break;
            case SoundTotalSituation.ATTACK: _situ = SoundMonsterSituation.ATTACK; break;
            case SoundTotalSituation.HIT: _situ = SoundMonsterSituation.DAMAGED; break;
            case SoundTotalSituation.DIE: _situ = SoundMonsterSituation.DIE; break;
        }
        return _situ;
    }

    /// <summary>
    /// 캐릭터 및 애너 사운드 재생을 위한 시점 매칭 
    /// </summary>
    /// <param name="_Situ"></param>
    /// <returns></returns>
    SoundCharSituation Change2CharacterSitu(SoundTotalSituation _Situ)
    {
        // Maps each listed situation to the character situation of the same name; any other value
        // stays NONE.
        SoundCharSituation _situ = SoundCharSituation.NONE;
        switch (_Situ)
        {
            case SoundTotalSituation.NONE: _situ = SoundCharSituation.NONE; break;
            case SoundTotalSituation.ABILLITY: _situ = SoundCharSituation.ABILLITY; break;
            case SoundTotalSituation.SELECT: _situ = SoundCharSituation.SELECT; break;
            case SoundTotalSituation.START: _situ = SoundCharSituation.START; break;
            case SoundTotalSituation.MEET: _situ = SoundCharSituation.MEET; break;
            case SoundTotalSituation.ATTACK: _situ = SoundCharSituation.ATTACK; break;
            case SoundTotalSituation.HIT: _situ = SoundCharSituation.HIT; break;
            case SoundTotalSituation.DIE: _situ = SoundCharSituation.DIE; break;
            case SoundTotalSituation.WIN: _situ = SoundCharSituation.WIN; break;
            case SoundTotalSituation.LOSE: _situ = SoundCharSituation.LOSE; break;
        }
        return _situ;
    }

    #region valid function

    /// <summary>
    /// Shared one-shot path for PlaySoundFX: fetch the event, seek to the cue, set the volume, then
    /// start it and schedule its release after time seconds.
    /// </summary>
    void CheckEventInstanceAndPlaySound_Fx(string soundPath, int secondTimeLine, float time = 5f, float volume = 1)
    {
        // Local handle that hides the pFx field, so one-shots never replace the lobby voice slot.
        FMOD.Studio.EventInstance pFx = null;

        pFx = loader.GetFX().GetEvent(soundPath);
        if (pFx != null)
        {
            // setTimelinePosition takes milliseconds, so a cue second of 26 becomes 26000.
            pFx.setTimelinePosition(secondTimeLine * 1000);
            pFx.setVolume(volume);
            CheckSound(pFx, time);
        }
    }

    #endregion
}

// Stand-in for the FMOD Studio runtime and its Unity integration (FMOD, FMOD.Studio, FMOD_StudioSystem):
// banks load from files that exist, event instances keep their state, nothing is heard.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_FILE_NOTFOUND, ERR_INVALID_HANDLE }
}

namespace FMOD.Studio
{
    public enum LOAD_BANK_FLAGS { NORMAL }

    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED, STARTING, STOPPING }

    public delegate RESULT EVENT_CALLBACK(int type, global::System.IntPtr eventInstance, global::System.IntPtr parameters);

    public static class UnityUtil
    {
        public static void ForceLoadLowLevelBinary() { }
    }

    public class Bank
    {
        internal string path;
    }

    public class System
    {
        internal readonly List<Bank> banks = new List<Bank>();

        public RESULT loadBankFile(string filename, LOAD_BANK_FLAGS flags, out Bank bank)
        {
            bank = null;
            // Any existing file loads and is never read; FMOD rejects a file that is not a valid
            // bank.
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename)) return RESULT.ERR_FILE_NOTFOUND;
            bank = new Bank { path = filename };
            banks.Add(bank);
            return RESULT.OK;
        }

        public RESULT unloadAll()
        {
            banks.Clear();
            return RESULT.OK;
        }
    }

    public class EventInstance
    {
        internal string path;
        internal bool released;
        internal PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
        internal float volume = 1f;
        internal int timelinePosition;   // milliseconds

        public bool isValid() { return !released; }

        public RESULT start()
        {
            if (released) return RESULT.ERR_INVALID_HANDLE;
            state = PLAYBACK_STATE.PLAYING;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (released) return RESULT.ERR_INVALID_HANDLE;
            // The mode is ignored and the state goes straight to STOPPED, where FMOD's
            // ALLOWFADEOUT passes through STOPPING first.
            state = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        public RESULT release()
        {
            released = true;
            state = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        public RESULT setVolume(float volume)
        {
            if (released) return RESULT.ERR_INVALID_HANDLE;
            this.volume = volume;
            return RESULT.OK;
        }

        public RESULT setTimelinePosition(int position)
        {
            if (released) return RESULT.ERR_INVALID_HANDLE;
            timelinePosition = position;
            return RESULT.OK;
        }

        public RESULT setTimelinePositionBySecond(int seconds)
        {
            return setTimelinePosition(seconds * 1000);
        }
    }
}

// The integration's component: owns a Studio system and makes event instances by path once a bank is loaded.
public class FMOD_StudioSystem : MonoBehaviour
{
    FMOD.Studio.System system = new FMOD.Studio.System();

    public FMOD.Studio.System System { get { return system; } }

    public FMOD.Studio.EventInstance GetEvent(string path)
    {
        if (system.banks.Count == 0)
        {
            Debug.Log("[FMOD] event not found (no bank loaded): " + path);
            return null;
        }
        // Any path gives an instance once some bank is loaded, where FMOD fails for an event that
        // no loaded bank holds.
        return new FMOD.Studio.EventInstance { path = path };
    }
}

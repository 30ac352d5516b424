// Stand-ins for UnityEngine's Animator, AnimationEvent and legacy Animation: nothing moves. Of a clip,
// an Animator holds only its events (set by a scene or prefab line): once the Animator has played as
// long as an event's time (game time while its object is in the scene and active, from its start, once
// through), the event's function is sent by name to the object's behaviours, as Unity's are.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public AnimationEvent[] events;
        float played;
        bool stopped;
        static readonly List<Animator> all = new List<Animator>();

        public Animator() { all.Add(this); }

        public void Play(string stateName) { }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
        public void Stop() { stopped = true; }

        // Each frame, from the host's loop.
        internal static void Advance(float delta)
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToArray())
            {
                if (a.events == null || a.stopped || !a.on || !a.go.Live) continue;
                float from = a.played;
                a.played += delta;
                foreach (AnimationEvent e in a.events)
                    if (e.time >= from && e.time < a.played && !a.destroyed) a.go.SendMessage(e.functionName, null, SendMessageOptions.RequireReceiver);
            }
        }

        internal static void Reset() { all.Clear(); }
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public bool Play() { return false; }
        public void Stop() { }
    }
}

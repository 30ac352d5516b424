// Stand-ins for UnityEngine's Animator and legacy Animation: no clips exist, so nothing plays and
// nothing moves.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
        public void Stop() { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public bool Play() { return false; }
        public void Stop() { }
    }
}

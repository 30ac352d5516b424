// Stand-in for UnityEngine's AudioSource (the game's sound goes through FMOD): holds no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
    }
}

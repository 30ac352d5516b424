// Stand-in for UnityEngine.SocialPlatforms: the achievement record that platform sign-in SDKs hand back.
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        bool completed { get; }
    }
}

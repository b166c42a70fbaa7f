// Stand-in for UnityEngine.SocialPlatforms (Unity engine): ISocialPlatform, which PlayGamesPlatform implements (GPGHelper imports the namespace).
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}

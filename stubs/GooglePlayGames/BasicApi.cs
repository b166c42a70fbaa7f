// Stand-in for GooglePlayGames.BasicApi (Google Play Games plugin): PlayGamesClientConfiguration and CommonStatusCodes.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public enum CommonStatusCodes
    {
        Success = 0,
        SignInRequired = 4,
        Canceled = 16
    }
}

// Stand-in for GameSparks.Api.Messages (GameSparks SDK): the server's pushed AchievementEarnedMessage.
using System;

namespace GameSparks.Api.Messages
{
    public class AchievementEarnedMessage
    {
        public static Action<AchievementEarnedMessage> Listener;

        internal AchievementEarnedMessage(string achievementName)
        {
            AchievementName = achievementName;
        }

        public string AchievementName { get; private set; }
    }
}

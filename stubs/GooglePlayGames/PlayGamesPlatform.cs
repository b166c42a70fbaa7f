// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin): signs in one local player and hands out server auth codes.
using System;
using GooglePlayGames.BasicApi;
using Standins;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // Host-facing: the Google account on this device.
        public static string LocalUserId = "google-player-1";
        public static string LocalUserName = "Google Player";

        private static PlayGamesPlatform instance;
        private bool authenticated;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        /// <summary>
        /// The configuration is ignored in this stub, whereas the plugin uses it to set up its
        /// client.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        // Host-facing: signs out and forgets the instance, as a fresh start of the app.
        public static void Reset()
        {
            instance = null;
        }

        public void Authenticate(Action<bool> callback)
        {
            ServiceRunner.Post(0f, () =>
            {
                authenticated = Application.internetReachability != NetworkReachability.NotReachable;
                if (DebugLogEnabled)
                    Debug.Log("PlayGamesPlatform: sign-in " + (authenticated ? "succeeded" : "failed"));
                if (callback != null)
                    callback(authenticated);
            });
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        public void SignOut()
        {
            authenticated = false;
        }

        public string GetUserDisplayName()
        {
            return authenticated ? LocalUserName : string.Empty;
        }

        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
        {
            CommonStatusCodes status = authenticated ? CommonStatusCodes.Success : CommonStatusCodes.SignInRequired;
            string code = authenticated ? GoogleAccounts.Issue(LocalUserId, LocalUserName) : null;
            ServiceRunner.Post(0f, () => callback(status, code));
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using System;

    /// <summary>
    /// Token access for a player: email directly or through a callback with a status code, and the
    /// access token. It also fetches an id token for a server client id and sets rationale text.
    /// </summary>
    internal interface TokenClient
    {
        // Methods
        string GetEmail();

        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}

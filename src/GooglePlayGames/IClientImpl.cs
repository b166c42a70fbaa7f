namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native.PInvoke;
    using System;

    /// <summary>
    /// Platform hooks. One builds a PlatformConfiguration, another builds a TokenClient for a
    /// player id with a reset flag, and a third fetches PlayerStats for a native client pointer.
    /// The stats and a CommonStatusCodes value go to a callback.
    /// </summary>
    internal interface IClientImpl
    {
        // Methods
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(string playerId, bool reset);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }
}

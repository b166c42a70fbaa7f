namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Whether a read may use cache or must use the network; ReadCacheOrNetwork is zero, the
    /// default.
    /// </summary>
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }
}

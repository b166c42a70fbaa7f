/*
 * A Result that also carries the loaded PlayerStats, read through getPlayerStats.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    using Common.Api;

    public interface Stats_LoadPlayerStatsResult : Result
    {
        // Methods
        PlayerStats getPlayerStats();
    }
}

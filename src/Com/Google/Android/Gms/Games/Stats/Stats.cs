/*
 * Starts loading player statistics through a GoogleApiClient and returns a PendingResult for the
 * loaded object.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    using Common.Api;

    public interface Stats
    {
        // Methods
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}

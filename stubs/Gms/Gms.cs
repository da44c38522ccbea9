// Stand-in for the Google Play services bindings (Com.Google.Android.Gms): empty declarations of the types
// that the game's own interfaces name.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public interface GoogleApiClient
    {
    }

    public interface PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}

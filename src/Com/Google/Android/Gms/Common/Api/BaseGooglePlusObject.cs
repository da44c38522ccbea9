/*
 * Declares generic result contracts: every Result exposes a Status, a callback receives one typed
 * result, and the stats result also carries player stats.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {

        Status getStatus();
	}

    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats_LoadPlayerStatsResult : Result
    {

        PlayerStats getPlayerStats();
    }

}

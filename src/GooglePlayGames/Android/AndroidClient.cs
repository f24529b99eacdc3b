/*
 * Wraps a caller's delegate so that a loaded player-stats result arrives as a status code plus the
 * stats object.
 */
using System;

using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Android
{
    internal partial class AndroidClient : IClientImpl
    {
        private partial class StatsResultCallback : Com.Google.Android.Gms.Common.Api.ResultCallbackProxy<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject>
        {
            private readonly Action<int, Com.Google.Android.Gms.Games.Stats.PlayerStats> callback;

            public StatsResultCallback(Action<int, Com.Google.Android.Gms.Games.Stats.PlayerStats> callback)
            {
                this.callback = callback;
            }

            public override void OnResult(Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject arg_Result_1)
            {
                // The status code is not checked here, so the delegate must decide whether the
                // stats it receives are usable.
                callback(arg_Result_1.getStatus().getStatusCode(), arg_Result_1.getPlayerStats());
            }
        }
    }
}

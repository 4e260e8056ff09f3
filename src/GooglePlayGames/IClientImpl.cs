/*
 * Internal contract for platform-specific services: it builds a native platform configuration,
 * creates a TokenClient for a player id with a reset flag, and fetches player stats for a native
 * API client pointer, delivering a status code and the stats through a callback.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;
    using GooglePlayGames.OurUtils;
    using GooglePlayGames.Native.PInvoke;

    using Types = GooglePlayGames.OurUtils.Types;

    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(string playerId, bool reset);

        void GetPlayerStats(
            System.IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    }
}

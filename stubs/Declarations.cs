// Stand-ins for the Google Play Games and Google Play services names that src/Com and
// src/GooglePlayGames only declare against: empty, since no job calls them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { }
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.OurUtils
{
    public static class Types { }
}

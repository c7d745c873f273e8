// Play Games stand-in: bare declarations of the types that the plugin's files in src/ name and nothing calls.
namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }

    public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
}

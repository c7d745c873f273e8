// Engine stand-in: the social API that a platform (Play Games) plugs into when activated.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
    }
}

namespace UnityEngine.Advertisements
{
    // Ads stand-in: an ad is always ready, and showing one prints that it was shown.
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show() { Console.WriteLine("[ad] an advertisement was shown"); }
    }
}

using System;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Delegate used to determine if matches are autolaunching when using auto-match buttons.
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

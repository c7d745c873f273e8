using System;
using System.Linq;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate containing an Invitation discovered from a system message while playing,
    /// whether or not the invitation was auto-accepted (using a resolution strategy).
    /// </summary>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

using System;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Delegate for handling a match.
    /// </summary>
    /// <param name="match">Match.</param>
    /// <param name="shouldAutoLaunch">If true, the match is in state MyTurn or Final,
    /// and the invitation that arrived should be accepted automatically. Otherwise,
    /// the player should confirm that acceptance is desired.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Invitation delegate passed
    /// to <see cref="PlayGamesClientConfiguration.Builder.WithInvitationDelegate"/>.
    /// </summary>
    /// <param name="invitation">The invitation that was received.</param>
    /// <param name="shouldAutoAccept">If true, the invitation was
    /// received from the notification bar and should be auto-accepted. Otherwise, it
    /// was received on the status listener and should be displayed on the UI with
    /// an invitation prompt so that the player can accept or reject it.</param>
    public delegate void InvitationReceivedDelegate(
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The numbers start at 1, so default(LeaderboardTimeSpan), which is 0, names no member.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Score for today.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Score for the last seven days.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// All time score.
        /// </summary>
        AllTime = 3
    }
    /// <summary>
    /// This also starts at 1, so zero names no member.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Loads scores where the leaderboard has highest score
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Loads scores near the local user&#39;s score.
        /// </summary>
        PlayerCentered = 2
    }
    /// <summary>
    /// This also starts at 1, so zero names no member.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Leaderboard for all players.
        /// </summary>
        Public = 1,
        /// <summary>
        /// Leaderboard for all of the player&#39;s social circle.
        /// </summary>
        Social = 2
    }
}

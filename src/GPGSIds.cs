/// <summary>
/// Holds the leaderboard ID string as a constant that can be looked up by name.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_high_scores = "YOUR_LEADERBOARD_ID";
}

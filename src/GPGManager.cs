using System;
using UnityEngine;
#if UNITY_ANDROID
using GooglePlayGames;
using GooglePlayGames.BasicApi;
#endif

public class GPGManager
{
    private readonly string leaderboardKey = "LEADERBOARD_ID_PLACEHOLDER";

#if UNITY_ANDROID
    public void Initialize()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
    }

    public void Authenticate(Action action)
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success && action != null)
            {
                action();
            }
        });
    }

    public void PostScore(int score, Action action)
    {
        Social.ReportScore(score, leaderboardKey, (bool success) =>
        {
            if (success && action != null)
            {
                action();
            }
        });
    }

    public void LoadScore(Action<int> action)
    {
        PlayGamesPlatform.Instance.LoadScores(leaderboardKey, LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) =>
        {
            if (data.Valid)
            {
                action((int)data.PlayerScore.value);
            }
        });
    }
    
    public void ShowLeaderboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardKey);
    }
#else
    // Play Games is only on Android: elsewhere there is no sign-in, score or leaderboard.
    public void Initialize() { }
    public void Authenticate(Action action) { }
    public void PostScore(int score, Action action) { }
    public void LoadScore(Action<int> action) { }
    public void ShowLeaderboard() { }
#endif
}

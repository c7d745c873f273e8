// Play Games stand-in: sign-in succeeds for a local player, and a leaderboard keeps the best score
// reported to it for each player, for the run.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static readonly Dictionary<string, Dictionary<string, long>> leaderboards = new Dictionary<string, Dictionary<string, long>>();
        readonly LocalUser user = new LocalUser();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; private set; }

        public ILocalUser localUser => user;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                if (!leaderboards.TryGetValue(board, out var scores)) leaderboards[board] = scores = new Dictionary<string, long>();
                scores[user.id] = Math.Max(score, scores.TryGetValue(user.id, out long best) ? best : 0);
            }
            callback?.Invoke(user.authenticated);
        }

        // Answers the player's stored score on the board, 0 when there is none.
        public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            long stored = 0;
            if (leaderboards.TryGetValue(board, out var scores)) scores.TryGetValue(user.id, out stored);
            callback(new LeaderboardScoreData { Valid = user.authenticated, PlayerScore = new Score { value = stored } });
        }

        public void ShowLeaderboardUI(string board)
        {
            Console.WriteLine("[leaderboard] " + board);
            if (!leaderboards.TryGetValue(board, out var scores)) return;
            int rank = 1;
            foreach (var row in scores.OrderByDescending(s => s.Value)) Console.WriteLine($"[leaderboard] {rank++}. {row.Key} {row.Value}");
        }

        class LocalUser : ILocalUser
        {
            public readonly string id = "local player";
            public bool authenticated;

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        class Score : IScore
        {
            public long value { get; set; }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public class LeaderboardScoreData
    {
        public bool Valid { get; internal set; }
        public IScore PlayerScore { get; internal set; }
    }
}

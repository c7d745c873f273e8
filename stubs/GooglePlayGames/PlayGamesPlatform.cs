// Play Games stand-in: sign-in succeeds for a local player, and a leaderboard keeps the best score
// reported to it for each player, and keeps them between starts in a file when the example names one.
using System;
using System.Collections.Generic;
using System.IO;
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

        // The server's storage: the example names a file and reads it; the tests name none and keep the scores in memory.
        static string file;

        public static bool DebugLogEnabled { get; set; }

        public static void Load(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (string[] f in File.ReadAllLines(path).Select(line => line.Split('\t')))
            {
                if (!leaderboards.TryGetValue(f[0], out var scores)) leaderboards[f[0]] = scores = new Dictionary<string, long>();
                scores[f[1]] = long.Parse(f[2]);
            }
        }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, leaderboards.SelectMany(board => board.Value.Select(row => board.Key + "\t" + row.Key + "\t" + row.Value)));
        }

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

/*
 * Drives the menu scene, build index 0: its Start button, the sign-in that enables the Leaderboard
 * button, and how the local best score and the cloud score are brought level. GPGManager reads and
 * posts the cloud score, and DataManager holds the local best. Host.Load rebuilds the menu and the
 * following Step runs its Start methods.
 */
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartButtonLoadsTheSnakeGame()
    {
        Play.Load(0);
        Assert.True(Program.Click("Start"));
        // The active scene is checked only after a frame, when loads that were asked for take
        // effect.
        Host.Step();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Play.Find<SnakeController>());
    }

    static int CloudScore()
    {
        // The value -1 is left only if LoadScore has not called back by the time it returns.
        int score = -1;
        new GPGManager().LoadScore(s => score = s);
        return score;
    }

    [Fact]
    public void SignInEnablesTheLeaderboardAndAHigherCloudScoreBecomesTheLocalBest()
    {
        Play.Load(0);
        new GPGManager().PostScore(500, null);
        // Host.Load builds the scene without running any Start, so the button is not yet
        // interactable before the Step.
        Host.Load(0);
        Assert.False(Play.Named("Leaderboard").GetComponent<Button>().interactable);
        Host.Step();
        Assert.True(Play.Named("Leaderboard").GetComponent<Button>().interactable);
        Assert.Equal(CloudScore(), new DataManager().GetBestScore());
        Assert.True(new DataManager().GetBestScore() >= 500);
    }

    [Fact]
    public void AHigherLocalBestIsPostedToTheLeaderboard()
    {
        Play.Load(0);
        // Makes the local best 100 above the cloud score, so the sign-in during the Step must post
        // it.
        int best = CloudScore() + 100;
        new DataManager().SetBestScore(best);
        Host.Load(0);
        Host.Step();
        Assert.Equal(best, CloudScore());
        Assert.Equal(best, new DataManager().GetBestScore());
    }

    [Fact]
    public void TheLeaderboardShowsOnlyAfterSignIn()
    {
        Play.Load(0);
        new GPGManager().PostScore(77, null);
        Host.Load(0);
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Assert.False(Program.Click("Leaderboard"));
            Host.Step();
            Assert.True(Program.Click("Leaderboard"));
        }
        finally
        {
            Console.SetOut(console);
        }
        // Console output is captured during the clicks, and the listing printed there must rank
        // the local player first.
        Assert.Contains("1. local player", output.ToString());
    }
}

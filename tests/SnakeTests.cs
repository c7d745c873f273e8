/*
 * Tests that play the game frame by frame through Play and Host. Each test first loads scene 1
 * with PlayerPrefs cleared, and time stays stopped until a tap. Then it swipes, steps frames or
 * calls game-mode and ghost methods directly, and checks the snake, the ghosts, the UI texts and
 * the values DataManager stores. The asserted positions imply the head moves 0.1 units per frame
 * once time runs. Several tests stop time after calling EatADot and step once, so the scene
 * updates while nothing moves.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Direction = CharacterController.Direction;

public class SnakeTests
{
    /// <summary>
    /// Looked up again on every access, so after Host.Load reloads the scene it returns the new
    /// scene's snake rather than a destroyed one.
    /// </summary>
    static SnakeController Snake => Play.Find<SnakeController>();
    static MainFirstGameMode Main => Play.Find<MainFirstGameMode>();
    /// <summary>
    /// Named throws when no object has the name. Only the enabled flag of the first Behaviour found
    /// is read, not whether the object is active.
    /// </summary>
    static bool Shown(string name) => Play.Named(name).GetComponent<Behaviour>().enabled;
    static string Text(string name) => Play.Named(name).GetComponent<Text>().text;

    /// <summary>
    /// Adds up each SnakePart's extent along its own heading, the x scale for horizontal parts and
    /// the y scale for vertical ones, so the sum can be compared with the snake's length.
    /// </summary>
    static float BodyLength() => Host.Objects.Select(o => o.GetComponent<SnakePart>()).Where(p => p != null)
        .Sum(p => p.direction == Direction.Left || p.direction == Direction.Right ? p.transform.localScale.x : p.transform.localScale.y);

    // The start of a game where the snake kills Blinky head-on, then stops in a corner where Blinky
    // reaches it side-on.
    static void PlayUntilBlinkyDies()
    {
        Play.Tap();
        Host.Step(110);
        Play.Swipe(0, 100, 101);
        // The frame counts above only work for the current speeds and maze, so this check makes
        // every test built on this helper fail here if they change.
        Assert.Equal(GhostController.State.Dead, Play.Find<BlinkyController>().GetState());
    }

    static void PlayUntilDeath()
    {
        PlayUntilBlinkyDies();
        Play.Swipe(100, 0, 1);
        // Stops in the first frame where time is stopped, meaning game over. The cap of 1000
        // frames keeps a game that never ends from hanging the test.
        for (int i = 0; i < 1000 && Time.timeScale > 0; i++) Host.Step();
    }

    [Fact]
    public void TimeStandsStillUntilATap()
    {
        Play.Load(1);
        // Set after Play.Load, because Play.Load deletes all stored values. The reload then shows
        // this best score.
        new DataManager().SetBestScore(7);
        Host.Load(1);
        Host.Step(50);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new Vector3(9.5f, -10.5f, 0), Snake.transform.position);
        Assert.Equal("7", Text("Best"));
        Assert.True(Shown("Instruction"));

        Play.Tap();
        Host.Step(10);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Instruction"));
        // The tap's own frame adds no time, so 10 frames at 0.1 move the head from 9.5 to 8.5.
        Assert.Equal(new Vector3(8.5f, -10.5f, 0), Snake.transform.position);
    }

    [Fact]
    public void ASwipeTurnsTheSnakeAtTheNextOpenCrossingAndTheBodyFollows()
    {
        Play.Load(1);
        Play.Tap();
        Play.Swipe(0, 100, 100);
        Assert.Equal(Direction.Up, Snake.GetDirection());
        Assert.Equal(1.5f, Snake.transform.position.x, 4);
        Assert.True(Snake.transform.position.y > -9f);
        // The last SnakePart found is the tail. Its heading Up shows the whole body has passed the
        // turn.
        Assert.Equal(Direction.Up, Host.Objects.Select(o => o.GetComponent<SnakePart>()).Last(p => p != null).direction);
        Assert.Equal(Snake.length, BodyLength(), 3);
    }

    [Fact]
    public void ASwipeStraightBackIsRefused()
    {
        Play.Load(1);
        Play.Tap();
        Play.Swipe(100, 0, 30);
        Assert.Equal(Direction.Left, Snake.GetDirection());
        // Thirty frames at 0.1 take the head from 9.5 to 6.5, so the refused swipe costs no
        // movement.
        Assert.Equal(new Vector3(6.5f, -10.5f, 0), Snake.transform.position);
    }

    [Fact]
    public void EatingADotScoresGrowsTheSnakeAndPutsNewDotsOnFreeCrossings()
    {
        Play.Load(1);
        Play.Tap();
        // Runs at most 100 frames, stopping once the score text leaves "0".
        for (int i = 0; i < 100 && Text("Score") == "0"; i++) Host.Step();
        Assert.Equal(1, Snake.GetComponent<AudioSource>().timesPlayed);
        Assert.Equal(0.125f, Snake.currentGrowth);
        // the growth is paid out before the tail moves
        Transform tail = Host.Objects.Last(o => o.GetComponent<SnakePart>() != null).transform;
        // Where the tail ends, on its right-hand side.
        float TailEnd() => tail.position.x + tail.localScale.x / 2;
        float end = TailEnd();
        Host.Step();
        Assert.Equal(end, TailEnd(), 4);
        Host.Step();
        // The growth of 0.125 pays out 0.1 in the first frame, so the tail stays put. In the next
        // frame the last 0.025 is paid out, so the tail moves 0.1 - 0.025 = 0.075. The length
        // becomes 2 + 0.125 = 2.125.
        Assert.Equal(end - 0.075f, TailEnd(), 4);
        Assert.Equal(2.125f, Snake.length, 4);
        var dots = GameObject.FindGameObjectsWithTag("Dot");
        var crossings = GameObject.FindGameObjectsWithTag("Crossing").Select(c => c.transform.position).ToList();
        Assert.Equal(5, dots.Length);
        Assert.All(dots, d => Assert.Contains(d.transform.position, crossings));
        for (int i = 0; i < 20; i++)
        {
            Main.EatADot(GameObject.FindGameObjectsWithTag("Dot")[0]);
            Time.timeScale = 0;
            Host.Step();
            dots = GameObject.FindGameObjectsWithTag("Dot");
            // Positions are compared as strings, so this count fails if two dots share a crossing.
            Assert.Equal(dots.Length, dots.Select(d => d.transform.position.ToString()).Distinct().Count());
        }
    }

    [Fact]
    public void GhostsLeaveStandbyAt16And32And64Dots()
    {
        Play.Load(1);
        Play.Tap();
        GhostController pinky = Play.Find<PinkyController>(), inky = Play.Find<InkyController>(), clyde = Play.Find<ClydeController>();
        for (int score = 1; score <= 64; score++)
        {
            Main.EatADot(GameObject.FindGameObjectsWithTag("Dot")[0]);
            Time.timeScale = 0;
            Host.Step();
            // Checked after every dot, so each ghost must start chasing exactly at its count and
            // not one dot earlier.
            Assert.Equal(score >= 16, pinky.GetState() == GhostController.State.Chasing);
            Assert.Equal(score >= 32, inky.GetState() == GhostController.State.Chasing);
            Assert.Equal(score >= 64, clyde.GetState() == GhostController.State.Chasing);
        }
        Time.timeScale = 1;
        Host.Step(60);
        // With time running again, Pinky climbs above y = -7 within 60 frames.
        Assert.True(pinky.transform.position.y > -7f);
    }

    [Fact]
    public void TheTunnelTakesTheHeadToItsExitAndABlockStartsThere()
    {
        Play.Load(1);
        Play.Tap();
        Play.Swipe(0, 100, 100);
        Play.Swipe(-100, 0, 49);
        // After 49 frames on the tunnel row the head is at x 0.6. The next frame wraps it to the
        // far side.
        Assert.Equal(new Vector3(0.6f, -4.5f, 0), Snake.transform.position);
        Host.Step();
        Assert.Equal(new Vector3(13.4f, -4.5f, 0), Snake.transform.position);
        Assert.Equal(Direction.Left, Snake.GetDirection());
        // The new body block is the first SnakePart past x 13, on the head's row and heading the
        // same way.
        SnakePart first = Host.Objects.Select(o => o.GetComponent<SnakePart>()).First(p => p != null && p.transform.position.x > 13);
        Assert.Equal(Direction.Left, first.direction);
        Assert.Equal(-4.5f, first.transform.position.y);
    }

    [Fact]
    public void EachGhostChasesBySItsOwnRule()
    {
        Play.Load(1);
        GhostController blinky = Play.Find<BlinkyController>(), pinky = Play.Find<PinkyController>();
        GhostController inky = Play.Find<InkyController>(), clyde = Play.Find<ClydeController>();
        Direction Choice(GhostController ghost, float x, float y)
        {
            ghost.transform.position = new Vector3(x, y, 0);
            ghost.SetState(GhostController.State.Chasing);
            // Clearing the direction lets each call start from the same state, whatever the last
            // choice was.
            ghost.SetDirection(Direction.None);
            ghost.ChooseDirection();
            return ghost.direction;
        }
        // the snake at (9.5, -10.5) heading left
        Assert.Equal(Direction.Down, Choice(blinky, 13.5f, -4.5f));
        // From the same spot as Blinky, Pinky chooses differently, so the two aim at different
        // targets.
        Assert.Equal(Direction.Left, Choice(pinky, 13.5f, -4.5f));
        // Inky aims by Blinky's mirror: (2 * 7.5 - Blinky's x, 2 * -10.5 - Blinky's y) from where he is
        blinky.transform.position = new Vector3(1.5f, -16.5f, 0);
        // Blinky at (1.5, -16.5) mirrors to (15 - 1.5, -21 + 16.5) = (13.5, -4.5), which is right
        // of Inky.
        Assert.Equal(Direction.Right, Choice(inky, 5.5f, -4.5f));
        blinky.transform.position = new Vector3(13.5f, -1.5f, 0);
        // Blinky at (13.5, -1.5) mirrors to (1.5, -19.5), which is below Inky.
        Assert.Equal(Direction.Down, Choice(inky, 5.5f, -4.5f));
        // Clyde chases from farther than 8, else goes to his corner at (0.5, -30.5)
        Snake.transform.position = new Vector3(9.5f, -1.5f, 0);
        // Clyde is sqrt(4² + 9²) ≈ 9.85 from the snake, more than 8, so he chases upward.
        Assert.Equal(Direction.Up, Choice(clyde, 13.5f, -10.5f));
        // Here Clyde is sqrt(4² + 3²) = 5 away, so he heads down toward his corner.
        Assert.Equal(Direction.Down, Choice(clyde, 13.5f, -4.5f));
    }

    [Fact]
    public void KilledGhostRunsHomeComesBackToLifeAndLeavesTheHouse()
    {
        Play.Load(1);
        PlayUntilBlinkyDies();
        GhostController blinky = Play.Find<BlinkyController>();
        Vector3 inside = Play.Find<GhostHouseInside>().transform.position;
        int frame = 0;
        while (blinky.transform.position != inside && frame++ < 600) Host.Step();
        Assert.Equal(inside, blinky.transform.position);
        Host.Step(60);
        Assert.Equal(GhostController.State.Chasing, blinky.GetState());
        // Being more than 1.5 above the inside point shows he has left the house, not only
        // revived.
        Assert.True(blinky.transform.position.y > inside.y + 1.5f);
    }

    [Fact]
    public void WhenAGhostReachesTheSnakeTheGameIsOverAndTheStatsAreStored()
    {
        Play.Load(1);
        PlayUntilDeath();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("GameOver"));
        // Play.Load cleared the best score, so any score from this game is a new record.
        Assert.True(Shown("NewRecord"));
        var data = new DataManager();
        Assert.Equal(1, data.GetNumberOfTry());
        Assert.True(data.GetPlayTime() > 10);
        Assert.Equal(int.Parse(Text("Score")), data.GetBestScore());
        Assert.Equal(Text("Score"), Text("GameOverScore"));
    }

    [Fact]
    public void RestartReloadsTheGameAndKeepsTheBestScore()
    {
        Play.Load(1);
        PlayUntilDeath();
        int best = new DataManager().GetBestScore();
        // Click must report success for the test to go on.
        Assert.True(Program.Click("Restart"));
        // Two frames let the reloaded scene come up.
        Host.Step(2);
        Assert.Equal("0", Text("Score"));
        Assert.Equal(best.ToString(), Text("Best"));
        Assert.False(Shown("GameOver"));

        // a tap at game over reloads it too
        Play.Tap();
        // Ends the game directly, without playing it down.
        Main.TriggerDeath();
        Play.Tap();
        Assert.False(Shown("GameOver"));
        // The reloaded scene waits for a tap again, so time is stopped.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TheHeadDiesOnItsBodyOnlyAhead()
    {
        Play.Load(1);
        Play.Tap();
        Host.Step();
        Vector3 head = Snake.transform.position;
        var behind = new GameObject("SnakeBody") { tag = "Snake" };
        behind.AddComponent<BoxCollider2D>();
        // The head runs left, so +x is behind it. A block 0.8 behind must not end the game.
        behind.transform.position = new Vector3(head.x + 0.8f, head.y, 0);
        Host.Step(3);
        Assert.Equal(1, Time.timeScale);
        var ahead = new GameObject("SnakeBody") { tag = "Snake" };
        ahead.AddComponent<BoxCollider2D>();
        // A block 1.2 ahead, toward -x, ends the game within 3 frames.
        ahead.transform.position = new Vector3(head.x - 1.2f, head.y, 0);
        Host.Step(3);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("GameOver"));
    }

    // Blinky runs up to the crossing at (5.5, -4.5) as the snake runs left on that row.
    static void MeetSideOn(float snakeX)
    {
        Play.Load(1);
        Play.Tap();
        GhostController blinky = Play.Find<BlinkyController>();
        // Blinky starts 0.85 below the shared crossing.
        blinky.transform.position = new Vector3(5.5f, -5.35f, 0);
        blinky.SetNextPosition(Host.Objects.First(o => o.tag == "Crossing" && o.transform.position == new Vector3(5.5f, -4.5f, 0)).transform);
        Snake.transform.position = new Vector3(snakeX, -4.5f, 0);
        Snake.SetNextPosition(Host.Objects.First(o => o.tag == "Crossing" && o.transform.position == new Vector3(5.5f, -4.5f, 0)).transform);
        Host.Step();
    }

    [Fact]
    public void SideOnTheSnakeDiesOnlyWhenItIsNearerTheGhostsNextCrossing()
    {
        // At 6.5 the snake is 1.0 from the crossing, farther than Blinky's 0.85, so Blinky dies
        // and play goes on.
        MeetSideOn(6.5f);
        Assert.Equal(GhostController.State.Dead, Play.Find<BlinkyController>().GetState());
        Assert.Equal(1, Time.timeScale);

        // At 6.0 the snake is only 0.5 away, nearer than Blinky, so the snake dies. MeetSideOn
        // reloads, so this case starts fresh.
        MeetSideOn(6.0f);
        Assert.Equal(GhostController.State.Chasing, Play.Find<BlinkyController>().GetState());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void AnAdShowsOnlyWhenActiveTheBestIsHighAndItIsANewDayOrLongEnough()
    {
        Play.Load(1);
        var data = new DataManager();
        AdvertisementManager ads = Play.Find<AdvertisementManager>();
        // Stores the inputs, reloads so the manager reads them, and returns how many ads this one
        // update displayed. It also replaces ads, which is why the later direct call uses the
        // latest manager.
        int Shows(bool active, int best, DateTime lastPlay, float sinceLast)
        {
            data.SetBestScore(best);
            data.SetLastPlayDate(lastPlay);
            data.SetTimeSinceLastAdvertisement(sinceLast);
            Host.Load(1);
            Host.Step();
            ads = Play.Find<AdvertisementManager>();
            ads.active = active;
            int before = data.GetNumberOfAdsDisplayed();
            ads.UpdateAdvertisement();
            return data.GetNumberOfAdsDisplayed() - before;
        }
        // A new day with a best of 16 shows an ad. The elapsed time then resets to 0 and the last
        // play date becomes today.
        Assert.Equal(1, Shows(true, 16, DateTime.Now.AddDays(-1), 0));
        Assert.Equal(0f, data.GetTimeSinceLastAdvertisement());
        Assert.Equal(DateTime.Now.Date, data.GetLastPlayDate());
        // On the same day, 241 of elapsed time is enough.
        Assert.Equal(1, Shows(true, 16, DateTime.Now, 241));
        // the ad shown starts the period again
        int shown = data.GetNumberOfAdsDisplayed();
        ads.UpdateAdvertisement();
        Assert.Equal(shown, data.GetNumberOfAdsDisplayed());
        // 100 is not enough, and a refused ad leaves the stored time unchanged.
        Assert.Equal(0, Shows(true, 16, DateTime.Now, 100));
        Assert.Equal(100f, data.GetTimeSinceLastAdvertisement());
        // A best of 15 is refused even on a new day with 300 elapsed.
        Assert.Equal(0, Shows(true, 15, DateTime.Now.AddDays(-1), 300));
        Assert.Equal(0, Shows(false, 16, DateTime.Now.AddDays(-1), 300));
    }

    [Fact]
    public void TheCameraFitsAScreenNarrowerThan16By9()
    {
        Play.Load(1);
        GameObject camera = Play.Named("Camera");
        // On a 1080 × 1920 screen the size is 8 × 1920 / 1080 ≈ 14.22. The camera sits at minus
        // that height and its collider stays 16 wide.
        Assert.Equal(8f * 1920 / 1080, camera.GetComponent<Camera>().orthographicSize, 4);
        Assert.Equal(-8f * 1920 / 1080, camera.transform.position.y, 4);
        Assert.Equal(16f, camera.GetComponent<BoxCollider2D>().size.x, 4);

        // On a landscape screen the size is 6.5 instead.
        Host.SetScreen(1920, 1080);
        Host.Load(1);
        Host.Step();
        Assert.Equal(6.5f, Play.Named("Camera").GetComponent<Camera>().orthographicSize);
    }
}

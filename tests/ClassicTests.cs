/*
 * Plays the maze game of build index 2 frame by frame and checks its rules: the start and lives,
 * steering, scoring, when ghosts are released, ghost modes, meeting ghosts, the level change and
 * the shape of the generated maze. Every test loads the scene through Load with a fixed random
 * seed, feeds taps and swipes through Play and advances time with Host.Step. At 0.02 s a frame and
 * a time scale of 1, 50 frames make one second. Several tests call MainScript methods such as
 * RemoveDot and HitGhost directly to skip play, then read the outcome from tagged objects, UI
 * texts and the ghosts' states.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Direction = CharacterController.Direction;
using State = GhostController.State;

public class ClassicTests
{
    static MainScript Main => Play.Find<MainScript>();
    static PacmanController Pacman => Play.Find<PacmanController>();
    static GhostController Blinky => Play.Find<BlinkyController>();
    /// <summary>
    /// An object counts as shown when the Behaviour it returns from GetComponent is enabled.
    /// </summary>
    static bool Shown(string name) => Play.Named(name).GetComponent<Behaviour>().enabled;
    static string Text(string name) => Play.Named(name).GetComponent<UnityEngine.UI.Text>().text;
    /// <summary>
    /// Energizers count along with dots, so this is the number of both kinds still in the scene.
    /// </summary>
    static int Dots() => GameObject.FindGameObjectsWithTag("Dot").Length + GameObject.FindGameObjectsWithTag("Energizer").Length;

    /// <summary>
    /// The seed is set before the scene loads, so everything the scene draws from Random comes out
    /// the same on each run with that seed.
    /// </summary>
    static void Load(int seed = 1)
    {
        Random.InitState(seed);
        Play.Load(2);
    }

    [Fact]
    public void TheGameStartsAtLevel1WithThreeLivesInAMadeMazeAndWaitsForATap()
    {
        Load();
        // One second passes with no tap. The start prompt must still show and Pacman must still
        // stand at (13.5, -23.5), which the maze test below counts as column 13, row 23.
        Host.Step(50);
        Assert.Equal("LEVEL 1", Text("Level"));
        Assert.True(Shown("Level") && Shown("StartText") && Shown("Life1") && Shown("Life2"));
        // More than 300 walls and more than 300 dots show that a full maze was built.
        Assert.True(GameObject.FindGameObjectsWithTag("Wall").Length > 300);
        Assert.True(Dots() > 300);
        Assert.Equal(new Vector3(13.5f, -23.5f, 0), Pacman.transform.position);

        Play.Tap();
        // Five frames after the tap are enough for the prompt to hide and Pacman to leave its
        // spawn.
        Host.Step(5);
        Assert.False(Shown("StartText"));
        Assert.NotEqual(new Vector3(13.5f, -23.5f, 0), Pacman.transform.position);
    }

    [Fact]
    public void ASwipeShowsItsArrowTurnsBackBetweenCrossingsAndThePacmanStopsAtAWall()
    {
        Load();
        Play.Tap();
        Host.Step(3);
        Direction heading = Pacman.GetDirection();
        Assert.Equal(Direction.Left, heading);
        Play.Swipe(100, 0, 1);
        // The heading and the arrows are read right after Play.Swipe with no Host.Step in between.
        // The heading must be Right, and Right must show in place of Left.
        Assert.Equal(Direction.Right, Pacman.GetDirection());
        Assert.True(Shown("Right"));
        Assert.False(Shown("Left"));
        // Steps in chunks of 20 frames until Pacman's position stops changing. Vector3's == is
        // approximate, so a drift under 1e-5 counts as standing still.
        Vector3 last;
        do
        {
            last = Pacman.transform.position;
            Host.Step(20);
        }
        while (last != Pacman.transform.position);
        Assert.Equal(Direction.None, Pacman.direction);
        // A ray cast to the right from 0.3 past where Pacman stopped, on Pacman's layer mask, must
        // hit a Wall first. So Pacman stopped against a wall.
        Assert.True(Physics2D.Raycast(last + new Vector3(0.3f, 0, 0), Vector2.right, Mathf.Infinity, Main.pacmanLayerMask).transform.tag == "Wall");
    }

    [Fact]
    public void DotsAndEnergizersScoreAndAnEnergizerFrightensTheGhosts()
    {
        Load();
        int dots = Dots();
        Play.Tap();
        // Waits at most 100 frames, two seconds, for the first dot to be eaten. That dot gives 10
        // points and removes exactly one Dot or Energizer.
        for (int i = 0; i < 100 && Text("Score") == "0"; i++) Host.Step();
        Assert.Equal("10", Text("Score"));
        Assert.Equal(dots - 1, Dots());

        // An energizer removed directly adds 50, taking the score from 10 to 60. Within one frame
        // it must frighten both the global mode and Blinky.
        Main.RemoveDot("Energizer");
        Host.Step();
        Assert.Equal("60", Text("Score"));
        Assert.Equal(State.Frightened, Main.GetState());
        Assert.Equal(State.Frightened, Blinky.GetState());
    }

    [Fact]
    public void InkyLeavesStandbyAt30DotsEatenAndClydeAt60()
    {
        Load();
        GhostController inky = Play.Find<InkyController>(), clyde = Play.Find<ClydeController>();
        // No frame runs in this loop, so any release must happen inside RemoveDot. Inky must leave
        // standby from the 30th dot on and not at the 29th; Clyde must leave from the 60th dot on.
        for (int eaten = 1; eaten <= 60; eaten++)
        {
            Main.RemoveDot("Dot");
            Assert.Equal(eaten >= 30, inky.GetState() != State.Standby);
            Assert.Equal(eaten >= 60, clyde.GetState() != State.Standby);
        }
    }

    [Fact]
    public void ScatterAndChaseTakeTurnsAndFrightenedWarnsThenGivesBackTheEarlierMode()
    {
        Load();
        Play.Tap();
        // 151 frames are 3.02 s of game time. By then the global mode and Pinky must be Chasing,
        // and over the next 301 frames, 6.02 s, Pinky must move and the mode must turn back to
        // Scattering.
        Host.Step(3 * 50 + 1);
        Assert.Equal(State.Chasing, Main.GetState());
        GhostController pinky = Play.Find<PinkyController>();
        Assert.Equal(State.Chasing, pinky.GetState());
        Vector3 pinkyAt = pinky.transform.position;
        Host.Step(6 * 50 + 1);
        Assert.NotEqual(pinkyAt, pinky.transform.position);
        Assert.Equal(State.Scattering, Main.GetState());

        Host.Step(50);
        // The energizer is eaten one second later. After 140 frames, 2.8 s, Blinky must be
        // frightened with no endFrightened trigger yet. By 160 frames, 3.2 s, that trigger must
        // have fired exactly once while Blinky stays frightened.
        Main.RemoveDot("Energizer");
        Host.Step(140);
        Assert.Equal(State.Frightened, Blinky.GetState());
        Assert.False(Blinky.GetComponent<Animator>().timesTriggered.ContainsKey("endFrightened"));
        Host.Step(20);
        Assert.Equal(1, Blinky.GetComponent<Animator>().timesTriggered["endFrightened"]);
        Assert.Equal(State.Frightened, Blinky.GetState());
        // By 210 frames, 4.2 s, the fright is over, and both the global mode and Blinky are back
        // to Scattering, the mode before the energizer.
        Host.Step(50);
        Assert.Equal(State.Scattering, Main.GetState());
        Assert.Equal(State.Scattering, Blinky.GetState());
    }

    /// <summary>
    /// Puts Blinky on Pacman and runs one frame so that its physics step sees the two overlap. At a
    /// time scale of 0 no physics step runs, and the meeting would not register.
    /// </summary>
    static void MeetBlinky()
    {
        Blinky.transform.position = Pacman.transform.position;
        Host.Step();
    }

    [Fact]
    public void AFrightenedGhostMetDiesAndGoesHomeOtherwiseALifeIsLost()
    {
        Load();
        Play.Tap();
        Host.Step(10);
        Main.RemoveDot("Energizer");
        Host.Step();
        // The score is read after the energizer, so the difference below counts only what meeting
        // the ghost adds. The range of 200 to 210 leaves room for one 10-point dot eaten in the
        // same frames.
        int score = int.Parse(Text("Score"));
        MeetBlinky();
        Host.Step();
        Assert.Equal(State.Dead, Blinky.GetState());
        Assert.InRange(int.Parse(Text("Score")) - score, 200, 210);
        Vector3 inside = Play.Find<GhostHouseInside>().transform.position;
        // Waits up to 3000 frames, 60 s, for the dead Blinky to reach the position of the
        // GhostHouseInside object.
        for (int i = 0; i < 3000 && Blinky.transform.position != inside; i++) Host.Step();
        Assert.Equal(inside, Blinky.transform.position);

        // After four more seconds, meeting Blinky must cost a life: Life2 hides, the start prompt
        // returns, time stops and Pacman is back at its spawn.
        Host.Step(4 * 50);
        MeetBlinky();
        Assert.False(Shown("Life2"));
        Assert.True(Shown("Life1") && Shown("StartText"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new Vector3(13.5f, -23.5f, 0), Pacman.transform.position);
    }

    [Fact]
    public void HitGhostKillsOnlyAFrightenedGhostAndTheLastLifeEndsTheGame()
    {
        Load();
        Main.RemoveDot("Energizer");
        // HitGhost is called with no frames stepped. After the energizer, Blinky dies, and Life2
        // still showing proves that hitting Blinky and then Inky cost no life.
        Main.HitGhost("Blinky");
        Main.HitGhost("Inky");
        Assert.Equal(State.Dead, Blinky.GetState());
        Assert.True(Shown("Life2"));

        // A fresh load has no energizer eaten, so hitting Blinky takes a life and leaves Blinky
        // Scattering.
        Load();
        Main.HitGhost("Blinky");
        Host.Step();
        Assert.Equal(State.Scattering, Blinky.GetState());
        Assert.False(Shown("Life2"));
        Assert.True(Shown("Life1"));
        Main.HitGhost("Pinky");
        Host.Step();
        Assert.False(Shown("Life1"));
        Assert.False(Shown("GameOver"));
        // The third hit takes the last life. The game-over text and the black screen must show at
        // once, before any frame runs.
        Main.HitGhost("Clyde");
        Assert.True(Shown("GameOver") && Shown("BlackScreen"));
        Host.Step();
        // After one more frame, a tap must lead to the scene named pacmanMenu.
        Play.Tap();
        Assert.Equal("pacmanMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EatingTheLastDotRaisesTheLevelAndMakesANewMaze()
    {
        Load();
        GameObject maze = Play.Find<MazeGenerator>().generatedMaze;
        // Removes all dots but one. If 320 were placed, 319 are removed, so Pacman eats the last
        // one itself once the tap starts play.
        for (int i = Dots(); i > 1; i--) Main.RemoveDot("Dot");
        Play.Tap();
        // Allows up to 100 frames, two seconds, for the last dot. The next level then waits for a
        // tap with time stopped.
        for (int i = 0; i < 100 && Text("Level") == "LEVEL 1"; i++) Host.Step();
        Assert.Equal("LEVEL 2", Text("Level"));
        Assert.True(Shown("Level") && Shown("StartText"));
        Assert.Equal(0, Time.timeScale);
        // The old maze object reads as gone only after this frame runs, and by then a new maze
        // with more than 300 dots is in place.
        Host.Step();
        Assert.False(maze);
        Assert.True(Dots() > 300);
        Play.Tap();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheMazeHasNoDeadEndKeepsTheSpawnCellsOpenAndCountsItsDots()
    {
        // Seeds 1 to 5 each load a maze, and each maze is checked the same way.
        for (int seed = 1; seed <= 5; seed++)
        {
            Load(seed);
            var open = new HashSet<(int, int)>();
            // A wall at (x, y) maps to cell (column x, row -y), truncated to int. A wall at (4,
            // -7) gives cell (4, 7).
            var walls = GameObject.FindGameObjectsWithTag("Wall").Select(w => ((int)w.transform.position.x, (int)-w.transform.position.y)).ToHashSet();
            for (int c = 0; c < MazeGenerator.width; c++)
                for (int r = 0; r < MazeGenerator.height; r++)
                    if (!walls.Contains((c, r))) open.Add((c, r));
            // The walls set holds each cell once, and open holds only grid cells that are not
            // walls. So this sum equals the grid size only if every wall lies inside the
            // width-by-height grid.
            Assert.Equal(MazeGenerator.width * MazeGenerator.height, walls.Count + open.Count);
            // Cell (13, 23) is Pacman's spawn. Column 13, rows 13 to 15, must also stay open, and
            // those three cells are left out of the dead-end check below.
            Assert.Contains((13, 23), open);
            Assert.Contains((13, 13), open);
            Assert.Contains((13, 14), open);
            Assert.Contains((13, 15), open);
            var crossings = GameObject.FindGameObjectsWithTag("Crossing").Select(w => ((int)w.transform.position.x, (int)-w.transform.position.y)).ToHashSet();
            // Every other open cell needs at least two open neighbours, so no cell is a dead end.
            // A cell must carry a Crossing exactly when it opens both sideways and up or down, so
            // a cell open only left and right is not a crossing. Cells off the grid never count as
            // open.
            foreach (var (c, r) in open.Where(cell => cell.Item1 != 13 || cell.Item2 < 13 || cell.Item2 > 15))
            {
                bool horizontal = open.Contains((c - 1, r)) || open.Contains((c + 1, r));
                bool vertical = open.Contains((c, r - 1)) || open.Contains((c, r + 1));
                int waysOut = new[] { (c - 1, r), (c + 1, r), (c, r - 1), (c, r + 1) }.Count(open.Contains);
                Assert.True(waysOut >= 2);
                Assert.Equal(horizontal && vertical, crossings.Contains((c, r)));
            }
            int placed = Dots();
            // Every removal but the last must keep level 1, and the last raises it to level 2 with
            // no frame in between. So the level change happens inside RemoveDot.
            for (int i = 1; i < placed; i++) Main.RemoveDot("Dot");
            Assert.Equal("LEVEL 1", Text("Level"));
            Main.RemoveDot("Dot");
            Assert.Equal("LEVEL 2", Text("Level"));
        }
    }
}

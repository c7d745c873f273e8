// The scenes of the game, built in code as the engine would load them, with their inspector values.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Host.Register(0, "pacmanMenu", Menu);
        Host.Register(1, "snake", Snake);
        Host.Register(2, "classic", Classic);
    }

    static GameObject Make(string name, string tag = "Untagged", string layer = "Default", float x = 0, float y = 0, float size = 0)
    {
        var o = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        o.transform.position = new Vector3(x, y, 0);
        if (size > 0)
        {
            o.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        }
        return o;
    }

    static T Add<T>(GameObject o, Transform parent = null) where T : Component, new()
    {
        o.transform.parent = parent;
        return o.AddComponent<T>();
    }

    static Text Label(string name, string text, Transform canvas, bool shown = true)
    {
        Text label = Add<Text>(Make(name), canvas);
        label.text = text;
        label.enabled = shown;
        return label;
    }

    static void Menu()
    {
        Transform canvas = Add<Canvas>(Make("Canvas")).transform;
        Button start = Add<Button>(Make("Start"), canvas);
        start.onClick.AddListener(start.gameObject.AddComponent<StartButtonScript>().StartLevel);
        Button leaderboard = Add<Button>(Make("Leaderboard"), canvas);
        leaderboard.interactable = false;
        leaderboard.onClick.AddListener(leaderboard.gameObject.AddComponent<LeaderboardButtonScript>().DisplayLeaderboard);
        Make("PlayGames").AddComponent<GPGInitializer>().leaderboardButton = leaderboard;
    }

    // The snake's maze: # wall, . path with a crossing, o the same with a dot, - path, S the snake's
    // head, T a tunnel's entrance, X its exit, O outside the ghost house, h its door, H inside it.
    static readonly string[] snakeMaze =
    {
        "###############",
        "#o...........o#",
        "#.###.###.###.#",
        "#.###.###.###.#",
        "TX...........XT",
        "#.###.###.###.#",
        "#.###..O..###.#",
        "#.#####h#####.#",
        "#.#####H#####.#",
        "#.###########.#",
        "#o.......S...o#",
        "###############",
    };

    static void Snake()
    {
        GameObject dotPrefab = Host.Prefab(Make("Dot", "Dot", "Dot", size: 0.3f));
        Transform outside = null, inside = null, head = null;
        TunnelScript leftTunnel = null, rightTunnel = null;
        Transform leftExit = null, rightExit = null;
        for (int r = 0; r < snakeMaze.Length; r++)
        {
            for (int c = 0; c < snakeMaze[r].Length; c++)
            {
                float x = c + 0.5f, y = -r - 0.5f;
                switch (snakeMaze[r][c])
                {
                    case '#': Make("Wall", "Wall", "Wall", x, y, 1); break;
                    case 'o': Object.Instantiate(dotPrefab, new Vector3(x, y, 0), Quaternion.identity); goto case '.';
                    case 'S': head = Make("Snake", "Snake", "Character", x, y, 1).transform; goto case '.';
                    case '.': Make("Crossing", "Crossing", "Crossing", x, y, 0.5f); break;
                    case 'O': outside = Make("GhostHouseOutside", "GhostHouseOutside", "GhostHouse", x, y, 0.5f).transform; break;
                    case 'H': inside = Make("GhostHouseInside", "GhostHouseInside", "GhostPath", x, y, 0.5f).transform; break;
                    case 'X':
                        if (c == 1) leftExit = Make("TunnelExit", "TunnelExit", "Crossing", x, y, 0.5f).transform;
                        else rightExit = Make("TunnelExit", "TunnelExit", "Crossing", x, y, 0.5f).transform;
                        break;
                    case 'T':
                        if (c == 0) leftTunnel = Make("TunnelEnter", "TunnelEnter", "Crossing", x, y, 0.5f).AddComponent<TunnelScript>();
                        else rightTunnel = Make("TunnelEnter", "TunnelEnter", "Crossing", x, y, 0.5f).AddComponent<TunnelScript>();
                        break;
                }
            }
        }
        leftTunnel.tunnelExit = rightExit;
        rightTunnel.tunnelExit = leftExit;
        outside.gameObject.AddComponent<GhostHouseOutside>().ghostHouseInside = inside;
        inside.gameObject.AddComponent<GhostHouseInside>().ghostHouseOutside = outside;

        GameObject bodyPrefab = Host.Prefab(Make("SnakeBody", "Snake", "Body", size: 1));
        bodyPrefab.AddComponent<SnakePart>();
        SnakePart firstPart = Make("SnakeBody", "Snake", "Body", head.position.x + 0.5625f + 1, head.position.y, 1).AddComponent<SnakePart>();
        firstPart.transform.localScale = new Vector3(2, 1.125f, 1);
        firstPart.direction = CharacterController.Direction.Left;
        head.gameObject.AddComponent<Animator>();
        head.gameObject.AddComponent<AudioSource>();
        SnakeController snake = head.gameObject.AddComponent<SnakeController>();
        snake.layerMask = LayerMask.GetMask("Wall", "Crossing");
        snake.movementPerFrame = 0.1f;
        snake.snakeBodyPrefab = bodyPrefab;
        snake.firstSnakePart = firstPart;
        snake.growthPerDot = 0.125f;

        Ghost<BlinkyController>("Blinky", outside.position, GhostController.State.Chasing);
        Ghost<PinkyController>("Pinky", inside.position, GhostController.State.Standby);
        Ghost<InkyController>("Inky", inside.position, GhostController.State.Standby);
        Ghost<ClydeController>("Clyde", inside.position, GhostController.State.Standby);

        Transform hud = Add<Canvas>(Make("HUD")).transform;
        Transform gameOver = Add<Canvas>(Make("GameOver")).transform;
        gameOver.GetComponent<Canvas>().enabled = false;
        MainFirstGameMode main = Make("GameMode").AddComponent<MainFirstGameMode>();
        main.numberOfDotToSpwan = 2;
        main.dotsPrefab = dotPrefab;
        main.scoreUI = Label("Score", "0", hud);
        main.bestScoreUI = Label("Best", "0", hud);
        main.instruction = Label("Instruction", "Tap to start, swipe to turn", hud);
        main.gameOverScoreUI = Label("GameOverScore", "0", gameOver);
        main.gameOverNewRecord = Label("NewRecord", "New record!", gameOver, false);
        main.gameOverCanvas = gameOver.GetComponent<Canvas>();
        Button restart = Add<Button>(Make("Restart"), gameOver);
        restart.onClick.AddListener(restart.gameObject.AddComponent<RestartButtonScript>().RestartLevel);
        Make("Advertisement").AddComponent<AdvertisementManager>().active = true;

        GameObject camera = Make("Camera", "MainCamera", "UI", 7.5f, -6.5f, 1);
        camera.AddComponent<Camera>().orthographicSize = 6.5f;
        camera.AddComponent<CameraResizer>().cameraWidth = 8f;
    }

    // The classic game: MainScript makes the maze with MazeGenerator, then the characters from its prefabs.
    static void Classic()
    {
        Transform outside = Make("GhostHouseOutside", "GhostHouseOutside", "GhostHouse", 13.5f, -13.5f, 0.5f).transform;
        Transform inside = Make("GhostHouseInside", "GhostHouseInside", "GhostPath", 13.5f, -15.5f, 0.5f).transform;
        outside.gameObject.AddComponent<GhostHouseOutside>().ghostHouseInside = inside;
        inside.gameObject.AddComponent<GhostHouseInside>().ghostHouseOutside = outside;

        GameObject main = Make("Main");
        MazeGenerator maze = main.AddComponent<MazeGenerator>();
        maze.wallPrefab = Host.Prefab(Make("Wall", "Wall", "Wall", size: 1));
        maze.crossingPrefab = Host.Prefab(Make("Crossing", "Crossing", "Crossing", size: 0.5f));
        maze.dotPrefab = Host.Prefab(Make("Dot", "Dot", "Dot", size: 0.3f));
        maze.energizerPrefab = Host.Prefab(Make("Energizer", "Energizer", "Dot", size: 0.5f));

        MainScript game = main.AddComponent<MainScript>();
        game.gameMode = MainScript.GameMode.ProceduralMaze;
        game.scatterDuration = 3;
        game.chaseDuration = 6;
        game.frightenDuration = 4;
        game.pacmanMovementPerFrame = 0.1f;
        game.normalGhostMovementPerFrame = 0.04f;
        game.frightenedGhostMovementPerFrame = 0.025f;
        game.deadGhostMovementPerFrame = 0.1f;
        game.pacmanLayerMask = LayerMask.GetMask("Wall", "Crossing");
        game.ghostLayerMask = LayerMask.GetMask("Wall", "Crossing", "GhostHouse");
        game.ghostHouse = outside;
        GameObject pacman = Host.Prefab(Make("Pacman", "Pacman", "Character", 13.5f, -23.5f, 1));
        pacman.AddComponent<Animator>();
        pacman.AddComponent<PacmanController>();
        game.pacmanPrefab = pacman;
        game.blinkyPrefab = Host.Prefab(Ghost<BlinkyController>("Blinky", outside.position, GhostController.State.Chasing));
        game.pinkyPrefab = Host.Prefab(Ghost<PinkyController>("Pinky", inside.position, GhostController.State.Chasing));
        game.inkyPrefab = Host.Prefab(Ghost<InkyController>("Inky", inside.position, GhostController.State.Chasing));
        game.clydePrefab = Host.Prefab(Ghost<ClydeController>("Clyde", inside.position, GhostController.State.Chasing));

        Transform canvas = Add<Canvas>(Make("Canvas")).transform;
        game.scoreIndication = Label("Score", "0", canvas);
        game.levelIndication = Label("Level", "LEVEL 1", canvas);
        game.leftIndication = Label("Left", "<", canvas, false);
        game.rightIndication = Label("Right", ">", canvas, false);
        game.upIndication = Label("Up", "^", canvas, false);
        game.downIndication = Label("Down", "v", canvas, false);
        game.startIndication = Label("StartText", "Tap to start", canvas);
        game.gameoverIndication = Label("GameOver", "GAME OVER", canvas, false);
        game.life1Indication = Add<Image>(Make("Life1"), canvas);
        game.life2Indication = Add<Image>(Make("Life2"), canvas);
        game.blackScreen = Add<Image>(Make("BlackScreen"), canvas);
        game.blackScreen.enabled = false;

        Make("Camera", "MainCamera", "UI", 14, -15.5f).AddComponent<Camera>().orthographicSize = 16;
    }

    static GameObject Ghost<T>(string name, Vector3 position, GhostController.State state) where T : GhostController, new()
    {
        GameObject o = Make(name, name, "Character", position.x, position.y, 1);
        o.AddComponent<Animator>();
        T ghost = o.AddComponent<T>();
        ghost.layerMask = LayerMask.GetMask("Wall", "Crossing", "GhostHouse");
        ghost.state = state;
        ghost.direction = state == GhostController.State.Standby ? CharacterController.Direction.None : CharacterController.Direction.Left;
        ghost.movementPerFrame = ghost.normalSpeed = 0.05f;
        ghost.frightenedSpeed = 0.025f;
        ghost.deadSpeed = 0.1f;
        return o;
    }
}

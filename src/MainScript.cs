/*
 * Runs one Pacman-style session. It builds a procedural maze or uses a fixed pickup count, spawns
 * Pacman and four ghosts, and drives one global ghost mode that alternates between scatter and
 * chase on timers and switches to frightened when an energizer is eaten. The public RemoveDot and
 * HitGhost take eaten pickups by tag and ghost contacts by name; they update the score, release
 * Inky and then Clyde, and lead to Continue, GameOver or Win. Between rounds the game is frozen
 * with Time.timeScale = 0, and Update resumes it on any key. InitCharacters must run before
 * SetState, because SetState reads every ghost's state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainScript : MonoBehaviour
{
	[Header("Settings")]
	public GameMode gameMode;
	/// <summary>
	/// Start sets this to TouchScreen before InitCharacters copies it into each new Pacman.
	/// </summary>
	public PacmanController.Controller controller;
	/// <summary>
	/// The three durations are in seconds and are compared in FixedUpdate with timers built from
	/// Time.deltaTime.
	/// </summary>
	public int scatterDuration;
	public int chaseDuration;
	public int frightenDuration;
	public float pacmanMovementPerFrame;
	public float normalGhostMovementPerFrame;
	public float frightenedGhostMovementPerFrame;
	public float deadGhostMovementPerFrame;
	
	[Header("Prefabs")]
	public GameObject pacmanPrefab;
	public GameObject blinkyPrefab;
	public GameObject pinkyPrefab;
	public GameObject inkyPrefab;
	public GameObject clydePrefab;
	public GameObject dotsPrefab;

	[Header("UI")]
	public Text scoreIndication;
	public Text levelIndication;
	public Text leftIndication;
	public Text rightIndication;
	public Text upIndication;
	public Text downIndication;
	public Text startIndication;
	public Text gameoverIndication;
	public Image life1Indication;
	public Image life2Indication;
	public Image blackScreen;

	public Transform ghostHouse;

	State state;
	int life;

	/// <summary>
	/// Total pickups for the level. The difference dot - dotLeft is the number eaten so far, which
	/// RemoveDot uses to release Inky and Clyde.
	/// </summary>
	int dot;
	int dotLeft;
	int score;
	int level;
	/// <summary>
	/// Seconds spent in the current scatter or chase phase. Only the non-frightened branch of
	/// FixedUpdate advances it, so a frightened period pauses the cycle rather than resetting it.
	/// </summary>
	float timer;
	float frightenTimer;
	
	PacmanController pacman;
	public LayerMask pacmanLayerMask;
	BlinkyController blinky;
	PinkyController pinky;
	InkyController inky;
	ClydeController clyde;
	public LayerMask ghostLayerMask;

	/// <summary>
	/// The global ghost mode. lastGhostState holds the mode to return to when frightened ends.
	/// </summary>
	GhostController.State ghostState;
	GhostController.State lastGhostState;

	public enum State
	{
		Start, InGame, Gameover, Win
	}

	public enum GameMode
	{
		ProceduralMaze, Classic
	}

	/// <summary>
	/// Starts at level 1 with three lives, frozen until Update sees a key.
	/// </summary>
	void Start()
	{
		controller = PacmanController.Controller.TouchScreen;
		
		level = 1;
		life = 3;

		state = State.Start;
		startIndication.enabled = true;
		levelIndication.enabled = true;
		Time.timeScale = 0;

		Initialization ();
	}

	void Update()
	{
		switch (state)
		{
		case State.Start:
			// Unfreezes time and hides the prompts, so the characters built in Initialization
			// start moving.
			if (Input.anyKeyDown)
			{
				Time.timeScale = 1;
				startIndication.enabled = false;
				levelIndication.enabled = false;
				state = State.InGame;
			}
			break;
		case State.InGame:
			break;
		case State.Gameover:
			if(Input.anyKeyDown)
			{
				Application.LoadLevel("pacmanMenu");
			}
			break;
		// Win has already rebuilt the level, so resuming works the same way as in Start.
		case State.Win:
			if(Input.anyKeyDown)
			{
				Time.timeScale = 1;
				startIndication.enabled = false;
				levelIndication.enabled = false;
				state = State.InGame;
			}
			break;
		}
	}

	void Initialization()
	{
		if(gameMode == GameMode.ProceduralMaze)
		{
			// InstantiateTheMaze returns the number of pickups it placed, and that number becomes
			// the win target.
			MazeGenerator mazeGenerator = GetComponent<MazeGenerator>();
			mazeGenerator.GenerateMazeGrid();
			dot = mazeGenerator.InstantiateTheMaze();
		}
		else if(gameMode == GameMode.Classic)
		{
			// Every RemoveDot call counts down, energizers included, so 244 calls finish a classic
			// level.
			dot = 244;
		}
		
		dotLeft = dot;
		timer = 0;
		frightenTimer = 0;
		
		InitCharacters();
		
		// All ghosts get Scattering first, then Inky and Clyde are parked in Standby with no
		// direction until RemoveDot releases them.
		ghostState = GhostController.State.Scattering;
		SetState(ghostState);
		
		inky.SetState(GhostController.State.Standby);
		inky.SetDirection(CharacterController.Direction.None);
		
		clyde.SetState(GhostController.State.Standby);
		clyde.SetDirection(CharacterController.Direction.None);
	}

	/// <summary>
	/// Each ghost targets the new Pacman's transform. Inky also needs Blinky's transform, so Blinky
	/// must be created before Inky.
	/// </summary>
	void InitCharacters()
	{
		GameObject pacman_instance = Instantiate(pacmanPrefab);
		pacman = pacman_instance.GetComponent<PacmanController>();
		pacman.movementPerFrame = pacmanMovementPerFrame;
		pacman.layerMask = pacmanLayerMask;
		pacman.controller = controller;
		pacman.leftIndication = leftIndication;
		pacman.rightIndication = rightIndication;
		pacman.upIndication = upIndication;
		pacman.downIndication = downIndication;

		GameObject blinky_instance = Instantiate(blinkyPrefab);
		blinky = blinky_instance.GetComponent<BlinkyController>();
		blinky.normalSpeed = normalGhostMovementPerFrame;
		blinky.frightenedSpeed = frightenedGhostMovementPerFrame;
		blinky.deadSpeed = deadGhostMovementPerFrame;
		blinky.layerMask = ghostLayerMask;
		blinky.target = pacman_instance.transform;
		blinky.ghostHouse = ghostHouse;

		GameObject pinky_instance = Instantiate(pinkyPrefab);
		pinky = pinky_instance.GetComponent<PinkyController>();
		pinky.normalSpeed = normalGhostMovementPerFrame;
		pinky.frightenedSpeed = frightenedGhostMovementPerFrame;
		pinky.deadSpeed = deadGhostMovementPerFrame;
		pinky.layerMask = ghostLayerMask;
		pinky.target = pacman_instance.transform;
		pinky.ghostHouse = ghostHouse;

		GameObject inky_instance = Instantiate(inkyPrefab);
		inky = inky_instance.GetComponent<InkyController>();
		inky.normalSpeed = normalGhostMovementPerFrame;
		inky.frightenedSpeed = frightenedGhostMovementPerFrame;
		inky.deadSpeed = deadGhostMovementPerFrame;
		inky.layerMask = ghostLayerMask;
		inky.target = pacman_instance.transform;
		inky.ghostHouse = ghostHouse;
		inky.blinky = blinky.transform;

		GameObject clyde_instance = Instantiate(clydePrefab);
		clyde = clyde_instance.GetComponent<ClydeController>();
		clyde.normalSpeed = normalGhostMovementPerFrame;
		clyde.frightenedSpeed = frightenedGhostMovementPerFrame;
		clyde.deadSpeed = deadGhostMovementPerFrame;
		clyde.layerMask = ghostLayerMask;
		clyde.target = pacman_instance.transform;
		clyde.ghostHouse = ghostHouse;
	}

	void FixedUpdate()
	{
		scoreIndication.text = score.ToString ();

		if (ghostState == GhostController.State.Frightened)
		{
			// On reaching frightenDuration, the mode returns to the one saved on entry. Standby
			// ghosts were never switched, so their animators only get "idle" to undo the
			// "frightened" trigger.
			frightenTimer += Time.deltaTime;

			if (frightenTimer >= frightenDuration)
			{
				frightenTimer = 0;
				SetState(lastGhostState);

				if(blinky.GetState() == GhostController.State.Standby)
				{
					blinky.GetComponent<Animator>().SetTrigger("idle");
				}
				
				if(pinky.GetState() == GhostController.State.Standby)
				{
					pinky.GetComponent<Animator>().SetTrigger("idle");
				}
				
				if(inky.GetState() == GhostController.State.Standby)
				{
					inky.GetComponent<Animator>().SetTrigger("idle");
				}
				
				if(clyde.GetState() == GhostController.State.Standby)
				{
					clyde.GetComponent<Animator>().SetTrigger("idle");
				}
			}
			else if(frightenTimer >= (frightenDuration - 1) && (frightenTimer - Time.deltaTime) < (frightenDuration - 1))
			{
				// Fires on exactly one step, when the timer crosses frightenDuration - 1. For
				// example, with a duration of 6 and a deltaTime of 0.02, a step moving from 4.99
				// to 5.01 triggers it; on the next step the previous value of 5.01 is no longer
				// below 5.
				blinky.TriggerAnimEndFrightened();
				pinky.TriggerAnimEndFrightened();
				inky.TriggerAnimEndFrightened();
				clyde.TriggerAnimEndFrightened();
			}
		}
		else
		{
			timer += Time.deltaTime;

			// Only one switch can happen per step, and the timer restarts at 0 for the new phase.
			if (ghostState == GhostController.State.Chasing && timer >= chaseDuration)
			{
				timer = 0;
				SetState(GhostController.State.Scattering);
			}
			else if (ghostState == GhostController.State.Scattering && timer >= scatterDuration)
			{
				timer = 0;
				SetState(GhostController.State.Chasing);
			}
		}
	}

	void Continue()
	{
		// life has already been decremented by Die. The icons show the lives left beyond the
		// current one: 3 shows two icons, 2 shows one, 1 shows none.
		if (life == 3)
		{
			life2Indication.enabled = true;
			life1Indication.enabled = true;
		}
		else if (life == 2)
		{
			life2Indication.enabled = false;
			life1Indication.enabled = true;
		}
		else if (life == 1)
		{
			life2Indication.enabled = false;
			life1Indication.enabled = false;
		}

		// Rebuilds every character from its prefab. Score, dotLeft and the maze are kept, so eaten
		// pickups stay eaten.
		Destroy (pacman.gameObject);
		Destroy (blinky.gameObject);
		Destroy (pinky.gameObject);
		Destroy (inky.gameObject);
		Destroy (clyde.gameObject);

		InitCharacters();
		
		timer = 0;
		frightenTimer = 0;
		
		ghostState = GhostController.State.Scattering;
		SetState(ghostState);
		
		inky.SetState(GhostController.State.Standby);
		inky.SetDirection(CharacterController.Direction.None);
		
		clyde.SetState(GhostController.State.Standby);
		clyde.SetDirection(CharacterController.Direction.None);
		
		// Freezes the game, hides the direction indicators and returns to Start, so the next key
		// resumes play.
		Time.timeScale = 0;

		leftIndication.enabled = false;
		rightIndication.enabled = false;
		upIndication.enabled = false;
		downIndication.enabled = false;

		startIndication.enabled = true;
		state = State.Start;
	}

	void GameOver()
	{
		Debug.Log ("GameOver");

		Destroy (pacman.gameObject);
		Destroy (blinky.gameObject);
		Destroy (pinky.gameObject);
		Destroy (inky.gameObject);
		Destroy (clyde.gameObject);


		// Only procedural mode owns a generated maze object to remove.
		if (gameMode == GameMode.ProceduralMaze)
		{
			Destroy (GetComponent<MazeGenerator>().generatedMaze);
		}


		Time.timeScale = 0;
		blackScreen.enabled = true;
		gameoverIndication.enabled = true;
		state = State.Gameover;
	}

	void Win()
	{
		Debug.Log ("Win");

		Destroy (pacman.gameObject);
		Destroy (blinky.gameObject);
		Destroy (pinky.gameObject);
		Destroy (inky.gameObject);
		Destroy (clyde.gameObject);

		if (gameMode == GameMode.ProceduralMaze)
		{
			Destroy (GetComponent<MazeGenerator>().generatedMaze);
		}

		Time.timeScale = 0;
		// level is incremented before Initialization, so the "LEVEL n" text shows the new level
		// while the rebuilt maze waits for a key.
		level++;
		levelIndication.text = "LEVEL " + level.ToString();
		levelIndication.enabled = true;
		startIndication.enabled = true;
		state = State.Win;

		// The old characters were destroyed above, so Initialization's new spawns do not overlap
		// them. The count and timers are reset here as well.
		Initialization ();

		// Classic mode has a fixed count, so a fresh set of pickups is spawned to match the reset
		// dotLeft.
		if(gameMode == GameMode.Classic)
		{
			Instantiate(dotsPrefab);
		}
	}

	void SetState(GhostController.State newState)
	{
		// The mode to return to is recorded only when entering frightened, so a second energizer
		// does not overwrite it with Frightened.
		if (newState == GhostController.State.Frightened && ghostState != GhostController.State.Frightened)
		{
			lastGhostState = ghostState;
		}
		ghostState = newState;
		
		// Each ghost follows the same rule. A non-Standby ghost in a different state, including a
		// Dead one, is switched to the new mode. A Standby ghost keeps Standby and only plays the
		// frightened animation. An already frightened ghost replays that animation when another
		// energizer arrives.
		if (blinky.GetState() != GhostController.State.Standby && blinky.GetState() != ghostState)
		{
			blinky.SetState(ghostState);
		}
		else if (blinky.GetState() == GhostController.State.Standby && ghostState == GhostController.State.Frightened)
		{
			blinky.GetComponent<Animator>().SetTrigger("frightened");
		}
		else if (blinky.GetState() == GhostController.State.Frightened && ghostState == GhostController.State.Frightened)
		{
			blinky.GetComponent<Animator>().SetTrigger("frightened");
		}
		
		if (pinky.GetState() != GhostController.State.Standby && pinky.GetState() != ghostState)
		{
			pinky.SetState(ghostState);
		}
		else if (pinky.GetState() == GhostController.State.Standby && ghostState == GhostController.State.Frightened)
		{
			pinky.GetComponent<Animator>().SetTrigger("frightened");
		}
		else if (pinky.GetState() == GhostController.State.Frightened && ghostState == GhostController.State.Frightened)
		{
			pinky.GetComponent<Animator>().SetTrigger("frightened");
		}
		
		if (inky.GetState() != GhostController.State.Standby && inky.GetState() != ghostState)
		{
			inky.SetState(ghostState);
		}
		else if (inky.GetState() == GhostController.State.Standby && ghostState == GhostController.State.Frightened)
		{
			inky.GetComponent<Animator>().SetTrigger("frightened");
		}
		else if (inky.GetState() == GhostController.State.Frightened && ghostState == GhostController.State.Frightened)
		{
			inky.GetComponent<Animator>().SetTrigger("frightened");
		}
		
		if (clyde.GetState() != GhostController.State.Standby && clyde.GetState() != ghostState)
		{
			clyde.SetState(ghostState);
		}
		else if (clyde.GetState() == GhostController.State.Standby && ghostState == GhostController.State.Frightened)
		{
			clyde.GetComponent<Animator>().SetTrigger("frightened");
		}
		else if (clyde.GetState() == GhostController.State.Frightened && ghostState == GhostController.State.Frightened)
		{
			clyde.GetComponent<Animator>().SetTrigger("frightened");
		}
	}

	/// <summary>
	/// Returns the global mode, not any single ghost's state.
	/// </summary>
	public GhostController.State GetState()
	{
		return ghostState;
	}

	public void RemoveDot(string tag)
	{
		// Counts down for every tag, while only "Dot" and "Energizer" score.
		dotLeft--;

		if (tag == "Dot")
		{
			score += 10;
		}
		else if (tag == "Energizer")
		{
			score += 50;
			// Resetting the timer makes a second energizer restart the full frightened duration.
			frightenTimer = 0;
			SetState(GhostController.State.Frightened);
		}

		// Winning takes precedence over releases. Otherwise, at 30 eaten Inky takes the current
		// global mode, and once Inky is out and 60 are eaten Clyde does the same. With 244
		// pickups, the 30th call releases Inky and the 60th releases Clyde.
		if (dotLeft <= 0)
		{
			Win();
		}
		else if ((dot - dotLeft) >= 60 && inky.GetState() != GhostController.State.Standby)
		{
			if(clyde.GetState() == GhostController.State.Standby)
			{
				clyde.SetState(ghostState);
			}
		}
		else if ((dot - dotLeft) >= 30 && inky.GetState() == GhostController.State.Standby)
		{
			inky.SetState(ghostState);
		}
	}

	public void HitGhost(string name)
	{
		// During frightened mode, touching a frightened ghost kills it for 200 points, touching a
		// chasing or scattering ghost kills Pacman, and touching a Dead or Standby ghost does
		// nothing.
		if (ghostState == GhostController.State.Frightened)
		{
			if (name == "Blinky")
			{
				if (blinky.GetState() == GhostController.State.Frightened)
				{
					blinky.SetState(GhostController.State.Dead);
					score += 200;
				}
				else if (blinky.GetState() == GhostController.State.Chasing
				         || blinky.GetState() == GhostController.State.Scattering)
				{
					Die();
				}
			}
			else if (name == "Pinky")
			{
				if (pinky.GetState() == GhostController.State.Frightened)
				{
					pinky.SetState(GhostController.State.Dead);
					score += 200;
				}
				else if (pinky.GetState() == GhostController.State.Chasing
				         || pinky.GetState() == GhostController.State.Scattering)
				{
					Die();
				}
			}
			else if (name == "Inky")
			{
				if (inky.GetState() == GhostController.State.Frightened)
				{
					inky.SetState(GhostController.State.Dead);
					score += 200;
				}
				else if (inky.GetState() == GhostController.State.Chasing
				         || inky.GetState() == GhostController.State.Scattering)
				{
					Die();
				}
			}
			else if (name == "Clyde")
			{
				if (clyde.GetState() == GhostController.State.Frightened)
				{
					clyde.SetState(GhostController.State.Dead);
					score += 200;
				}
				else if (clyde.GetState() == GhostController.State.Chasing
				         || clyde.GetState() == GhostController.State.Scattering)
				{
					Die();
				}
			}			
		}
		else
		{
			// Outside frightened mode every contact ends in Die, whatever that ghost's own state.
			Die();
		}
	}

	void Die()
	{
		Debug.Log ("Die");

		// Starting from three lives, the first two deaths call Continue and the third calls
		// GameOver.
		life--;

		if (life > 0)
		{
			Continue();
		}
		else
		{
			GameOver();
		}
	}
}

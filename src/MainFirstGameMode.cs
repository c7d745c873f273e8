/*
 * Runs one round: paused until a key is pressed, then live scoring, and a key press after game
 * over reloads the scene. Each eaten dot scores a point and spawns new dots at free crossings.
 * Fixed scores release the waiting ghosts. TriggerDeath pauses the game, saves statistics through
 * DataManager and shows the game-over canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainFirstGameMode : MonoBehaviour
{
    public enum State { Start, InGame, Gameover, Win };
    private State state;

    [Header("Settings")]
    public int numberOfDotToSpwan;

    [Header("Prefabs")]
    public GameObject dotsPrefab;

    GameObject[] dotSpawns;
    private int score;
    private int bestScore;

    [Header("UI")]
    public Text scoreUI;
    public Text bestScoreUI;
    public Text instruction;
    public Canvas gameOverCanvas;
    public Text gameOverScoreUI;
    public Text gameOverNewRecord;

    private DataManager dataManager;

    // Start is called before the first frame update
    void Start()
    {
        state = State.Start;
        // Time.timeScale 0 stops FixedUpdate, so ghosts and the snake stay frozen until the first
        // key press.
        Time.timeScale = 0;
        score = 0;
        dataManager = new DataManager();
        bestScore = dataManager.GetBestScore();
        bestScoreUI.text = bestScore.ToString();

        dotSpawns = GameObject.FindGameObjectsWithTag("Crossing");
    }

    // Update is called once per frame
    void Update()
    {
        scoreUI.text = score.ToString();
        // bestScore follows the live score on screen, which is why UpdateData compares against the
        // stored best instead.
        if (score > bestScore)
        {
            bestScore = score;
            bestScoreUI.text = bestScore.ToString();
        }

        switch (state)
        {
            case State.Start:
                if (Input.anyKeyDown)
                {
                    Time.timeScale = 1;
                    state = State.InGame;
                    instruction.enabled = false;
                }
                break;
            case State.InGame:
                break;
            case State.Gameover:
                if (Input.anyKeyDown)
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                }
                break;
            case State.Win:
                break;
            default:
                break;
        }
    }
    private void FixedUpdate()
    {

    }
    /// <summary>
    /// Crossings that already hold a Dot are removed from the candidates. The eaten dot still
    /// counts, because Destroy runs only after spawning. Up to numberOfDotToSpwan new dots then go
    /// to distinct random free crossings; spawning stops early if none remain.
    /// </summary>
    public void EatADot(GameObject dot)
    {

        List<GameObject> spawnList = new List<GameObject>(dotSpawns);
        GameObject[] leftDotsInScene = GameObject.FindGameObjectsWithTag("Dot");
        for (int k = 0; k < leftDotsInScene.Length; k++)
        {
            spawnList.RemoveAll(spawn => spawn.transform.position == leftDotsInScene[k].transform.position);
        }
        for (int i = 0; i < numberOfDotToSpwan; i++)
        {
            if (spawnList.Count == 0)
            {
                break;
            }
            int j = Random.Range(0, spawnList.Count);
            Instantiate(dotsPrefab, spawnList[j].transform.position, Quaternion.identity);
            spawnList.RemoveAt(j);
        }
        Destroy(dot);
        score++;

        PinkyController pinky = FindObjectOfType<PinkyController>();
        InkyController inky = FindObjectOfType<InkyController>();
        ClydeController clyde = FindObjectOfType<ClydeController>();
        // Exactly one ghost can be released per dot, and only at the exact scores 16, 32 and 64,
        // so a ghost missing at its score stays in Standby.
        if (pinky && pinky.GetState() == GhostController.State.Standby && score == 16)
        {
            pinky.SetState(GhostController.State.Chasing);
        }
        else if (inky && inky.GetState() == GhostController.State.Standby && score == 32)
        {
            inky.SetState(GhostController.State.Chasing);
        }
        else if (clyde && clyde.GetState() == GhostController.State.Standby && score == 64)
        {
            clyde.SetState(GhostController.State.Chasing);
        }
    }

    public void TriggerDeath()
    {
        state = State.Gameover;
        Time.timeScale = 0;
        UpdateData();
        Debug.Log("score : " + score + " length : " + (2 + score * 0.25f*0.5f) + " in " + Time.timeSinceLevelLoad + " sec");

        if (gameOverCanvas)
        {
            gameOverCanvas.enabled = true;
        }
    }

    void UpdateData()
    {
        dataManager.IncrementPlayTime(Time.timeSinceLevelLoad);
        dataManager.IncrementNumberOfTry(1);

        gameOverScoreUI.text = score.ToString();

        // The record is judged against the saved best, not bestScore, because Update has already
        // raised bestScore to match the score.
        if (score > dataManager.GetBestScore())
        {
            dataManager.SetBestScore(score);
            gameOverNewRecord.enabled = true;
        }
        AdvertisementManager advertisementManager = FindObjectOfType<AdvertisementManager>();
        if (advertisementManager != null)
        {
            advertisementManager.UpdateAdvertisement();
        }
    }
}

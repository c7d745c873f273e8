/*
 * Opens the leaderboard when DisplayLeaderboard is called, creating a new GPGManager on each call.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class LeaderboardButtonScript : MonoBehaviour
{
    private GPGManager gpgManager;
    void Start()
    {
    }

    void Update()
    {

    }
    public void DisplayLeaderboard()
    {
        gpgManager = new GPGManager();
        gpgManager.ShowLeaderboard();
    }
}

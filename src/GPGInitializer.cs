/*
 * Signs in to Play Games at start; only on success does it enable the leaderboard button and
 * reconcile the best score.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPGInitializer : MonoBehaviour
{
	public Button leaderboardButton;

	private GPGManager gpgManager;

    private void Start()
    {
        gpgManager = new GPGManager();
	    gpgManager.Initialize();
        gpgManager.Authenticate(AuthenticationCallback);
    }

	private void AuthenticationCallback()
	{
		leaderboardButton.interactable = true;
        gpgManager.LoadScore(LoadScoreCallback);
	}

	private void LoadScoreCallback(int loadedScore)
	{
		DataManager dataManager = new DataManager();
		int bestScore = dataManager.GetBestScore();
		// The higher score wins: a larger server score overwrites the local one, a larger local
		// score is posted, and equal scores need nothing.
		if (loadedScore > bestScore)
		{
			dataManager.SetBestScore(loadedScore);
		}
		else if (bestScore > loadedScore)
		{
			gpgManager.PostScore(bestScore, null);	
		}
	}
}

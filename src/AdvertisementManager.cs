/*
 * Decides when to show a Unity Ads advertisement, keeping an unscaled elapsed-time counter that is
 * stored through DataManager so it survives restarts.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertisementManager : MonoBehaviour
{
	public bool active;
	public int minimumBestScore = 16;
	public float advertisementPeriodInSecond = 240; // 4 minutes

	private float timeSinceLastAdvertisement;
	private DataManager dataManager;

	private void Start()
	{
		dataManager = new DataManager();
		timeSinceLastAdvertisement = dataManager.GetTimeSinceLastAdvertisement();
	}

	private void Update()
	{
		// Dividing by timeScale gives real seconds (at scale 0.5, a scaled 0.01 becomes 0.02), and
		// frames at scale 0 add nothing.
		if (Time.timeScale > 0)
			timeSinceLastAdvertisement += Time.deltaTime / Time.timeScale;
	}

	public void UpdateAdvertisement()
	{
		DateTime lastPlayDate = dataManager.GetLastPlayDate();
		int bestScore = dataManager.GetBestScore();

		// A calendar day different from the last shown ad's date bypasses the period check, and
		// this includes the default date returned when none is stored.
		if (active && bestScore >= minimumBestScore && Advertisement.IsReady() && 
			(DateTime.Now.Date.CompareTo(lastPlayDate.Date) != 0 || timeSinceLastAdvertisement > advertisementPeriodInSecond))
		{
			timeSinceLastAdvertisement = 0f;
			dataManager.SetTimeSinceLastAdvertisement(0f);
			dataManager.SetLastPlayDate(DateTime.Now);
			dataManager.IncrementNumberOfAdsDisplayed();
			Advertisement.Show();
		}
		else
		{
			dataManager.SetTimeSinceLastAdvertisement(timeSinceLastAdvertisement);
		}
	}
}

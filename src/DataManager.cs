/*
 * Thin wrapper over PlayerPrefs holding six player statistics under fixed keys. Every getter reads
 * straight from PlayerPrefs, so a missing key gives that API's default of 0 or 0f, and the
 * Increment methods read the stored value and write back the sum.
 */
using System;
using UnityEngine;

public class DataManager
{
    private readonly string playTimeKey = "playTime";
    private readonly string numberOfTryKey = "numberOfTry";
    private readonly string bestScoreKey = "bestScore";
    private readonly string lastPlayDateKey = "lastPlayDate";
    private readonly string numberOfAdsDisplayedKey = "numberOfAdsDisplayed";
    private readonly string timeSinceLastAdvertisementKey = "timeSinceLastAdvertisement";

    public float GetPlayTime()
    {
        return PlayerPrefs.GetFloat(playTimeKey);
    }

    public int GetNumberOfTry()
    {
        return PlayerPrefs.GetInt(numberOfTryKey);
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt(bestScoreKey);
    }

    public DateTime GetLastPlayDate()
    {
        try
        {
            // Parses the short date pattern of the current culture (null provider). A missing key
            // reads as an empty string, which fails to parse and falls to the catch, and a value
            // written under another culture may fail the same way.
            return DateTime.ParseExact(PlayerPrefs.GetString(lastPlayDateKey), "d", null);
        }
        catch (Exception)
        {
            // DateTime.MinValue stands for no stored date, so it will not match today's date.
            return new DateTime();
        }
    }

    public int GetNumberOfAdsDisplayed()
    {
        return PlayerPrefs.GetInt(numberOfAdsDisplayedKey);
    }

    public float GetTimeSinceLastAdvertisement()
    {
        return PlayerPrefs.GetFloat(timeSinceLastAdvertisementKey);
    }

    public void SetPlayTime(float playTime)
    {
        PlayerPrefs.SetFloat(playTimeKey, playTime);
    }

    public void SetNumberOfTry(int numberOfTry)
    {
        PlayerPrefs.SetInt(numberOfTryKey, numberOfTry);
    }

    public void SetBestScore(int bestScore)
    {
        PlayerPrefs.SetInt(bestScoreKey, bestScore);
    }

    public void SetLastPlayDate(DateTime lastPlayDate)
    {
        // The "d" format drops the time of day, so only the calendar day survives the round trip.
        PlayerPrefs.SetString(lastPlayDateKey, lastPlayDate.ToString("d"));
    }

    public void SetNumberOfAdsDisplayed(int numberOfAdsDisplayed)
    {
        PlayerPrefs.SetInt(numberOfAdsDisplayedKey, numberOfAdsDisplayed);
    }

    public void SetTimeSinceLastAdvertisement(float timeSinceLastAdvertisement)
    {
        PlayerPrefs.SetFloat(timeSinceLastAdvertisementKey, timeSinceLastAdvertisement);
    }

    public void IncrementPlayTime(float playTime)
    {
        // Adds to the stored total; with nothing stored, the sum starts from 0.
        PlayerPrefs.SetFloat(playTimeKey, GetPlayTime() + playTime);
    }

    public void IncrementNumberOfTry(int numberOfTry = 1)
    {
        PlayerPrefs.SetInt(numberOfTryKey, GetNumberOfTry() + numberOfTry);
    }
    
    public void IncrementNumberOfAdsDisplayed(int numberOfAdsDisplayed = 1)
    {
        PlayerPrefs.SetInt(numberOfAdsDisplayedKey, GetNumberOfAdsDisplayed() + numberOfAdsDisplayed);
    }

    public void IncrementTimeSinceLastAdvertisement(float timeSinceLastAdvertisement)
    {
        PlayerPrefs.SetFloat(timeSinceLastAdvertisementKey, GetTimeSinceLastAdvertisement() + timeSinceLastAdvertisement);
    }

    public void ResetData()
    {
        // Clears every PlayerPrefs key of the application, not only the six above, so the log that
        // follows shows the defaults.
        PlayerPrefs.DeleteAll();
        LogAllData();
        Debug.Log("all datas have been reset");
    }

    public void LogAllData()
    {
        Debug.Log(bestScoreKey + " : " + GetBestScore());
        Debug.Log(lastPlayDateKey + " : " + GetLastPlayDate());
        Debug.Log(numberOfAdsDisplayedKey + " : " + GetNumberOfAdsDisplayed());
        Debug.Log(numberOfTryKey + " : " + GetNumberOfTry());
        Debug.Log(playTimeKey + " : " + GetPlayTime());
        Debug.Log(timeSinceLastAdvertisementKey + " : " + GetTimeSinceLastAdvertisement());
    }
}

/*
 * Checks that DataManager's stored statistics add up, read back, and return to their defaults
 * after ResetData.
 */
using System;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataManagerTests
{
    [Fact]
    public void StoredStatsReadBackAndResetDataClearsThem()
    {
        // PlayerPrefs is static and shared across tests, so it is cleared first so the counts
        // start from zero.
        PlayerPrefs.DeleteAll();
        var data = new DataManager();
        data.IncrementPlayTime(12.5f);
        data.IncrementPlayTime(2.5f);
        data.IncrementNumberOfTry();
        data.IncrementNumberOfTry();
        data.SetBestScore(42);
        data.SetLastPlayDate(new DateTime(2026, 12, 17));
        data.IncrementNumberOfAdsDisplayed();
        data.IncrementTimeSinceLastAdvertisement(30f);
        data.LogAllData();

        // Play time is the sum of the two increments: 12.5 + 2.5 = 15.
        Assert.Equal(15f, data.GetPlayTime());
        Assert.Equal(2, data.GetNumberOfTry());
        Assert.Equal(42, data.GetBestScore());
        Assert.Equal(new DateTime(2026, 12, 17), data.GetLastPlayDate());
        Assert.Equal(1, data.GetNumberOfAdsDisplayed());
        Assert.Equal(30f, data.GetTimeSinceLastAdvertisement());

        data.ResetData();
        Assert.Equal(0f, data.GetPlayTime());
        Assert.Equal(0, data.GetNumberOfTry());
        Assert.Equal(0, data.GetBestScore());
        // After the reset, the last play date reads back as the default DateTime.
        Assert.Equal(new DateTime(), data.GetLastPlayDate());
        Assert.Equal(0, data.GetNumberOfAdsDisplayed());
    }
}

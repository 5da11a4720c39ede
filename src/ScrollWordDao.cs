/*
 * Keeps the scroll-word quota as JSON in PlayerPrefs. Finishing a play spends a charge, and an
 * empty quota records the time. CheckRefreshTime sets the count back to countPerRefresh after
 * refreshInterval hours.
 */
using System;
using UnityEngine;

public class ScrollWordDao
{
    private const string DATA_KEY = "_scroll_word_data";

    public static ScrollWordDataEntity LoadData()
    {
        // Yields null for an absent key or for any failure while reading; ScrollWordData then
        // falls back to defaults.
        ScrollWordDataEntity dataEntity = null;
        try
        {
            if (PlayerPrefs.HasKey(DATA_KEY))
            {
                string json = PlayerPrefs.GetString(DATA_KEY);
                dataEntity = JsonUtil.DeserializeObject<ScrollWordDataEntity>(json);
            }
        }
        catch
        {
        }

        return dataEntity;
    }

    public static void SaveData()
    {
        string json = JsonUtil.SerializeObject(ScrollWordData.Data);
        PlayerPrefs.SetString(DATA_KEY, json);
    }

    /// <summary>
    /// Works in memory only and clamps the count at zero; SaveData must follow for the change to
    /// persist.
    /// </summary>
    public static void FinishPlayOne()
    {
        DateTime now = DateTime.Now;
        if (ScrollWordData.Data.nowCount > 0)
        {
            ScrollWordData.Data.nowCount--; //减去一个
        }

        if (ScrollWordData.Data.nowCount <= 0)
        {
            ScrollWordData.Data.lastRefreshDate = DateUtil.FormateDateTime(now);
        }
    }

    public static void CheckRefreshTime()
    {
        if (ScrollWordData.Data.nowCount <= 0)
        {
            DateTime lastTime = DateUtil.ParseDateTimeOrNow(ScrollWordData.Data.lastRefreshDate);
            DateTime now = DateTime.Now;
            // Example: an interval of 12 with a stamp at 09:00 allows a refill from 21:00 on.
            if ((now - lastTime).TotalHours >= ScrollWordConfig.Instance.refreshInterval)
            {
                ScrollWordData.Data.nowCount = ScrollWordConfig.Instance.countPerRefresh;
                SaveData();
            }
        }
    }

    public static void FinishGuid()
    {
        // Writes to PlayerPrefs only when the flag first turns true.
        if (!ScrollWordData.Data.finishGuid)
        {
            ScrollWordData.Data.finishGuid = true;
            SaveData();
        }
    }
}

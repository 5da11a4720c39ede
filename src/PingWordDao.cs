/*
 * Saves the ping-word quota as JSON under its own PlayerPrefs key. FinishPlayOne spends one play
 * and stamps the time when none are left. CheckRefreshTime restores countPerRefresh once
 * refreshInterval hours have passed.
 */
using System;
using UnityEngine;

public class PingWordDao
{
    private const string DATA_KEY = "_ping_word_data";

    public static PingWordDataEntity LoadData()
    {
        // A missing key or any exception gives null, which PingWordData replaces with defaults.
        PingWordDataEntity dataEntity = null;
        try
        {
            if (PlayerPrefs.HasKey(DATA_KEY))
            {
                string json = PlayerPrefs.GetString(DATA_KEY);
                dataEntity = JsonUtil.DeserializeObject<PingWordDataEntity>(json);
            }
        }
        catch
        {
        }

        return dataEntity;
    }

    public static void SaveData()
    {
        string json = JsonUtil.SerializeObject(PingWordData.Data);
        PlayerPrefs.SetString(DATA_KEY, json);
    }

    /// <summary>
    /// Only updates memory, and a count of zero stays at zero.
    /// </summary>
    public static void FinishPlayOne()
    {
        DateTime now = DateTime.Now;
        if (PingWordData.Data.nowCount > 0)
        {
            PingWordData.Data.nowCount--; //减去一个
        }

        if (PingWordData.Data.nowCount <= 0)
        {
            PingWordData.Data.lastRefreshDate = DateUtil.FormateDateTime(now);
        }
    }

    public static void CheckRefreshTime()
    {
        if (PingWordData.Data.nowCount <= 0)
        {
            DateTime lastTime = DateUtil.ParseDateTimeOrNow(PingWordData.Data.lastRefreshDate);
            DateTime now = DateTime.Now;
            // With an interval of 6 and a stamp at 08:00, checks from 14:00 on refill the quota
            // and save it.
            if ((now - lastTime).TotalHours >= PingWordConfig.Instance.refreshInterval)
            {
                PingWordData.Data.nowCount = PingWordConfig.Instance.countPerRefresh;
                SaveData();
            }
        }
    }

    public static void FinishGuid()
    {
        // Saves only the first time the guide is completed.
        if (!PingWordData.Data.finishGuid)
        {
            PingWordData.Data.finishGuid = true;
            SaveData();
        }
    }
}

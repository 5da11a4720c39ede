/*
 * Saves the picture-word mode quota as JSON in PlayerPrefs and runs its cycle. Each finished play
 * uses one charge, and an empty quota is stamped with the current time. CheckRefreshTime refills
 * it once refreshInterval hours have passed.
 */
using System;

using UnityEngine;

public class LinkPictureWordDao
{
    private const string DATA_KEY = "_link_word_data";

    public static LinkPictureWordDataEntity LoadData()
    {
        // Returns null when the key is absent or when reading or parsing throws;
        // LinkPictureWordData then builds fresh defaults.
        LinkPictureWordDataEntity dataEntity = null;
        try
        {
            if (PlayerPrefs.HasKey(DATA_KEY))
            {
                string json = PlayerPrefs.GetString(DATA_KEY);
                dataEntity = JsonUtil.DeserializeObject<LinkPictureWordDataEntity>(json);
            }
        }
        catch
        {
        }

        return dataEntity;
    }

    public static void SaveData()
    {
        string json = JsonUtil.SerializeObject(LinkPictureWordData.Data);
        PlayerPrefs.SetString(DATA_KEY, json);
    }

    /// <summary>
    /// Changes stay in memory until SaveData runs, and the count never drops below zero.
    /// </summary>
    public static void FinishPlayOne()
    {
        DateTime now = DateTime.Now;
        if (LinkPictureWordData.Data.nowCount > 0)
        {
            LinkPictureWordData.Data.nowCount--; //减去一个
        }

        if (LinkPictureWordData.Data.nowCount <= 0)
        {
            LinkPictureWordData.Data.lastRefreshDate = DateUtil.FormateDateTime(now);
        }
    }

    public static void CheckRefreshTime()
    {
        if (LinkPictureWordData.Data.nowCount <= 0)
        {
            DateTime lastTime = DateUtil.ParseDateTimeOrNow(LinkPictureWordData.Data.lastRefreshDate);
            DateTime now = DateTime.Now;
            // Example: with refreshInterval 4 and a stamp at 10:00, a check at 14:00 or later
            // refills to countPerRefresh.
            if ((now - lastTime).TotalHours >= LinkPictureWordConfig.Instance.refreshInterval)
            {
                LinkPictureWordData.Data.nowCount = LinkPictureWordConfig.Instance.countPerRefresh;
                SaveData();
            }
        }
    }

    public static void FinishGuid()
    {
        if (!LinkPictureWordData.Data.finishGuid)
        {
            LinkPictureWordData.Data.finishGuid = true;
            SaveData();
        }
    }
}

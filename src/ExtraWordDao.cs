/*
 * Tracks bonus-word progress in GameData.Instance.ExtraWord. The threshold for the next reward
 * comes from ExtraWordConfig and depends on how many rewards have already been claimed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExtraWordDao
{
    public static bool IsFull()
    {
        int exCount = GetExCountByReward(GameData.Instance.ExtraWord.RewardCount);
        return GameData.Instance.ExtraWord.ExtraWordCount >= exCount;
    }

    public static int GetExCountByReward(int rewardCount)
    {
        ExtraWordRewardDomain reward = ExtraWordConfig.Instance.GetReward(rewardCount);
        return reward.wordCount;
    }

    public static int GetNowExCount()
    {
        ExtraWordRewardDomain reward = ExtraWordConfig.Instance.GetReward(GameData.Instance.ExtraWord.RewardCount);
        return reward.wordCount;
    }

    /// <summary>
    /// Subtracts the threshold instead of resetting, so the surplus carries over: a threshold of 10
    /// with 13 words leaves 3. The raised RewardCount then selects the next threshold, and both
    /// values are written to PlayerPrefs.
    /// </summary>
    public static void GetReward()
    {
        int exCount = GetExCountByReward(GameData.Instance.ExtraWord.RewardCount);

        GameData.Instance.ExtraWord.ExtraWordCount = GameData.Instance.ExtraWord.ExtraWordCount - exCount;
        PlayerPrefs.SetInt("ExtraWordCount", GameData.Instance.ExtraWord.ExtraWordCount);

        GameData.Instance.ExtraWord.RewardCount++;
        Debug.Log("更新领取次数到:" + GameData.Instance.ExtraWord.RewardCount);
        PlayerPrefs.SetInt("RewardCount", GameData.Instance.ExtraWord.RewardCount);
    }
}

/*
 * Loads the bonus-word reward table from Resources on first use and returns the tier that matches
 * how many times the reward has been claimed. Once the claims run past the table, every later
 * claim gets the last tier.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/ExtraWordConfig", fileName = "ExtraWordConfig")]
public class ExtraWordConfig : ScriptableObject
{
    private static ExtraWordConfig _instance;
    [Header("规则说明：")]
    [Header("序号为领取的次数，如果次数超过则以最后一个为准")]
    [Header("wordCount为每次领取需要的单词数")]
    [Header("gold为奖励的金币")]
    public ExtraWordRewardDomain[] rewards = new ExtraWordRewardDomain[5];

    public static ExtraWordConfig Instance
    {
        get
        {
            if (_instance == null)
                _instance = Resources.Load<ExtraWordConfig>("Config/ExtraWordConfig");
            return _instance;
        }
    }

    /// <summary>
    /// With five tiers, a count of 2 gives rewards[2], a count of 7 gives rewards[4], and -3 is
    /// raised to 0, giving rewards[0].
    /// </summary>
    public ExtraWordRewardDomain GetReward(int hasGetCount)
    {
        ExtraWordRewardDomain reward = null;

        if (hasGetCount >= rewards.Length)
        {
            reward = rewards[rewards.Length - 1];
        }
        else
        {
            hasGetCount = hasGetCount < 0 ? 0 : hasGetCount;
            reward = rewards[hasGetCount];
        }

        return reward;
    }

}

[System.Serializable]
public class ExtraWordRewardDomain
{
    public int wordCount;
    public int gold;
}

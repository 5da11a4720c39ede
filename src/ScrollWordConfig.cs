/*
 * Config for the scroll-word mode, loaded from Resources the first time Instance is used. It holds
 * the refresh settings and the reward for each word length.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/ScrollWordConfig", fileName = "ScrollWordConfig")]
public class ScrollWordConfig : ScriptableObject {
    private static ScrollWordConfig _instance;
    public static ScrollWordConfig Instance {
        get {
            if (_instance == null) {
                _instance = Resources.Load<ScrollWordConfig>("Config/ScrollWordConfig");
            }
            return _instance;
        }
    }

    [Header("刷新时间间隔(小时)")]
    public float refreshInterval = 24;

    [Header("每次刷新后可以玩的次数")]
    public int countPerRefresh = 3;

    [Header("单词长度对应的奖励")]
    public int towLetterReward = 2;
    public int threeLetterReward = 3;
    public int fourLetterReward = 4;
    public int fiveLetterReward = 5;
    public int sixLetterReward = 6;
    /// <summary>
    /// Lengths below 2 give 0 and lengths 2 to 5 give their own field. Any length of 6 or more gets
    /// sixLetterReward; for example, length 9 pays the same as length 6.
    /// </summary>
    public int GetRewardByLetterLength(int length)
	{
        int rewardCount = 0;
		if (length < 2)
		{
            rewardCount = 0;
		}
		else if (length == 2)
		{
            rewardCount = towLetterReward;
        }
		else if (length == 3)
		{
            rewardCount = threeLetterReward;
        }
		else if (length == 4)
		{
            rewardCount = fourLetterReward;
        }
		else if (length == 5)
		{
            rewardCount = fiveLetterReward;
        }
		else
		{
            rewardCount = sixLetterReward;
        }
        return rewardCount;
	}
}

/*
 * Holds the start-up game settings in one asset, which is loaded from Resources on first access
 * and kept in a static field for later reads.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/GameInitConfig", fileName = "GameInitConfig")]
public class GameInitConfig : ScriptableObject
{
    private static GameInitConfig _instance;
    [Header("默认的主题")]
    [ThemesType]
    public int defaultThemeType;

    [Header("是否关掉商店内购项去广告")]
    public bool closeShopAdsRemove;
    [Tooltip("提示花费")]
    public int hintCost = 50;

    [Header("签到奖励配置")]
    public DailyRewardDomain[] dailyRewards = new DailyRewardDomain[7];

    [Tooltip("节过关奖励")]
    public int sectionFinishReward = 50;
    [Tooltip("章过关奖励")]
    public int chapterFinishReward = 100;

    [Header("VIP每天奖励的金币")]
    public int vipGoldPerDay = 480;

    public static GameInitConfig Instance
    {
        get
        {
            // Later reads reuse the cached asset. If the load returns null, the next access tries
            // again.
            if (_instance == null)
                _instance = Resources.Load<GameInitConfig>("Config/GameInitConfig");
            return _instance;
        }
    }
}

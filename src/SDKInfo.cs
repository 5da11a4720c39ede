/*
 * Holds the game's tunable settings on a component stored in a Resources prefab. They cover ad
 * placements and pacing, reward and cooldown values, rating prompts, notifications, spin wheel
 * values, dictionary gift lists, and piggy bank and relax mode settings. On first use, Inst loads
 * the prefab and returns its component directly, without instantiating it, then attaches the
 * ChristmasGoods asset. The nested serializable classes are plain data edited in the inspector.
 */
using System;
using UnityEngine;

/// <summary>
/// SDK内的非通用类
/// </summary>
public class SDKInfo : MonoBehaviour
{
#region 单例
    private static SDKInfo _inst;

    public static string CONTACTURL = "https://www.facebook.com/ExampleStudioPage";
    public static SDKInfo Inst
    {
        get
        {
            // A missing prefab throws instead of returning null, so a misnamed or removed asset
            // fails on first access. christmasGoods is set from Config/ChristmasGoods whenever the
            // instance is loaded, replacing any value set on the prefab, and it becomes null if
            // that asset is absent.
            if (_inst == null)
            {
                GameObject prefab = Resources.Load<GameObject>("SDKInfo");
                if (prefab == null)
                {
                    throw new UnityException("no SDKInfo pfb");
                }
                _inst = prefab.GetComponent<SDKInfo>();
                _inst.christmasGoods = Resources.Load<ChristmasGoods>("Config/ChristmasGoods");
            }
            return _inst;
        }
    }

#endregion
    /// <summary>
    /// 圣诞礼包
    /// </summary>
    public ChristmasGoods christmasGoods;
    public string[] product_coins;

    public int GoldX2StartChapter = 0;
    public int GoldX3StartChapter = 0;

    public DoubleAdsState _doubleAdsState;  // 双倍金币条件

    public AdsInfos _AdsInfos = new AdsInfos();  // 广告配置
    public string APPURL = "https://play.google.com/store/apps/details?id=com.example.wordgame";   // app下载地址
    public string ShareContent = "Amazing word game!Let's play together!";  // 分享信息
    public int FiveLevelCD = 20;                 // 五颗星视频领取冷却
    public int FiveLevelCoinRewordCD = 20;       // 五颗星视频奖励冷却时间
    public int FiveLevelAdsAddCD = 10;           // 五颗星增加视频增加倍数和冷却时间类型
    public int HintTimesAdsShow = 5;             // 提示次数为0多少次后会显示视频广告

    public int StartGold = 100;                  // 修改金币获取的初始值
    public Dic_Info _DicInfos = new Dic_Info();  // 字典相关配置信息

    public PiggyBankConfig PiggyBankConfig = new PiggyBankConfig();

    public RelaxGameConfig RelaxGameConfig = new RelaxGameConfig();

    /// <summary>
    /// 是否开启好评引导选项
    /// </summary>
    public int Evaluate_A = 3;
    public int Evaluate_A_Gold = 5;
    /// <summary>
    /// 是否开启提交反馈选项
    /// </summary>
    public int Evaluate_B = 4;
    public int Evaluate_B_Gold = 10;

    /// <summary>
    /// push相关的，当该选项打开时，首先在游戏结束后的第一天弹出推送
    /// </summary>
    public int Notify_Delay = 1;                // 签到时间后多少天再弹
    /// <summary>
    /// Uses a 24-hour clock, so 12 is noon.
    /// </summary>
    public int Notify_TimeIn24Hour = 12;        // 在一天的哪个小时里弹窗
    /// <summary>
    /// 翻倍金币的有效天数
    /// </summary>
    public float FirstDoubleGoldDays = 2;
    public float SecondDoubleGoldDays = 5;
    public float ThirdDoubleGoldDays = 7;
    /// <summary>
    /// 转盘中各项的概率
    /// </summary>
    public SpinRate _spinRate = new SpinRate();

    /// <summary>
    /// 转盘观看视频失败次数
    /// </summary>
    public int spinShowFailTimes = 5;
    /// <summary>
    /// 转盘延迟秒数
    /// </summary>
    public int spinDelayTimeInMinute = 5;
    /// <summary>
    /// 转盘开始章节
    /// </summary>
    public int spinStartChapter = 4;
}

/// <summary>
/// Serializable, so it is edited in the inspector as part of SDKInfo.
/// </summary>
[System.Serializable]
public class Dic_Info
{
    public string StartAppVersion;              // 起始统计礼包版本
    public bool IsOrderedByLetter;              // 词典是否按顺序排序
    public bool IsReduceGiftOfOldVersion;       // 是否减少老版本礼包数
    public int[] GiftWordsList;                 // 词典礼包词列表
    public int[] GiftGoldsList;                 // 词典礼包金币列表
}

[System.Serializable]
public class PiggyBankConfig
{
    /// <summary>
    /// Chapter values received from Android reach the piggy bank manager through
    /// SDKBridge.UpdatePigChapters.
    /// </summary>
    [Header("章节配置只是个说明，真正的配置在as项目中")]
    public int ThresholdChapter;
    public int FullBankChapter;
    public float Price;
    public int fullAmount;  // 满金额
    public int overFlowAmount;  // 多少金币告诉玩家储蓄罐已满
    public int PerLevelReward;  // 过一关得到的金币数
    public string skuId;
}

[System.Serializable]
public class RelaxGameConfig
{
    public int AccessibleChapter;  // 开放章节
    public int levelInterval;       // 关卡间隔
}

[Serializable]
public class SpinRate
{
    /// <summary>
    /// Eight outcomes with equal defaults of 10 each, for a total of 80.
    /// </summary>
    public int HintX2 = 10;
    public int GoldX160 = 10;
    public int HintX1 = 10;
    public int GoldX20 = 10;
    public int Sale = 10;
    public int GoldX40 = 10;
    public int Empty = 10;
    public int GoldX80 = 10;
}

/// <summary>
/// 广告信息类，放广告所有平台配置和策略配置
/// </summary>
[System.Serializable]
public class AdsInfos
{
    //---------Facebook广告-------------
    public string Admob_AppID = "YOUR_ADMOB_APP_ID";
    public string BannerID_FB = "YOUR_FB_BANNER_PLACEMENT_ID";
    public string InterstitialID_FB = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
    public string VideoID_FB = "YOUR_FB_VIDEO_PLACEMENT_ID";

    //---------admob广告-------------
    public string BannerID_Admob = "ca-app-pub-3940256099942544/6300978111";
    public string VideoID_Admob = "ca-app-pub-3940256099942544/5224354917";
    public string InterstitialID_Admob = "ca-app-pub-3940256099942544/1033173712";

    /// <summary>
    /// This field has no initializer, so it is 0 unless set in the inspector.
    /// </summary>
    public float AdsFailRewardDelayTime;

    public int StartChapter;
                    public int GoldAdsStartChapter = 2;  // 充值奖励开启章节
    public int GoldAdsDelay = 3;        // 充值奖励cd秒数
    public int GoldAdsRewards = 50;     // 广告奖励金币数
    public bool IsRewardImmediate = true;  // 是否立即发送奖励金币
    public bool IsGoldAdsDoubleValid = true;    // 充值奖励双倍奖励是否有效，有效才会在商店里加倍奖励金币

    [Tooltip("插屏广告播放间隔关数")]
    public int PlayTimes = 1;  // 插屏广告播放间隔
    public float TimeDelay = 5;           // 广告延迟显示时间 s
    public float ShopVideoDelay = 5;           // 商店视频延迟显示时间 s
    public int StartSection = 1;          // 开始显示广告的大关卡index
    public int StartLevel = 2;            // 开始显示广告的全局关卡index

    /// <summary>
    /// 300 seconds is five minutes between shop ads.
    /// </summary>
    [Tooltip("商店广告间隔,单位秒")]
    public int shopAdsInterval = 300;

}

/// <summary>
/// Java method names used by SDKBridge: CaptureByCamera uses Share, and the purchase calls use Pay.
/// They are static readonly rather than const, so they are read from this class at run time.
/// </summary>
public static class Java_Method
{
    public static readonly string Share = "shareImg";
    public static readonly string Pay = "pay";
}

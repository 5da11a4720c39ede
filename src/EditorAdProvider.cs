/*
 * Simulates the ad SDK in the editor with three overlays instantiated from Resources prefabs: a
 * banner, an interstitial and a rewarded video. Showing an ad turns its overlay on and stores the
 * caller's callbacks. Pressing a button on the overlay hides it and goes through the AdCallback
 * methods, which run those callbacks. The availability and cooldown checks always return true, so
 * every ad path can be exercised.
 */
using System;
using UnityEngine;

/// <summary>
/// 广告sdk在编辑器中的实现
/// </summary>
public class EditorAdProvider : AdProvider, AdCallback
{
    GameObject _bannerAd;
    GameObject _interstitialAd;
    GameObject _videoAd;

    Action interstitialCloseAction;
    Action rewardedAction;
    Action failToRewardAction;

    /// <summary>
    /// The prefabs must exist under Resources, and their children named Close, Interrupt and Reward
    /// must carry Button components; otherwise Find or GetComponent yields null and wiring the
    /// listeners throws.
    /// </summary>
    public EditorAdProvider()
    {
        var bannerAdPrefab = Resources.Load("BannerAd");
        var interstitialAdPrefab = Resources.Load("InterstitialAd");
        var videoAdPrefab = Resources.Load("VideoAd");

        _bannerAd = UnityEngine.Object.Instantiate(bannerAdPrefab) as GameObject;
        _bannerAd.SetActive(false);

        _interstitialAd = UnityEngine.Object.Instantiate(interstitialAdPrefab) as GameObject;
        _interstitialAd.SetActive(false);

        _videoAd = UnityEngine.Object.Instantiate(videoAdPrefab) as GameObject;
        _videoAd.SetActive(false);

        var button = _interstitialAd.transform.Find("Close").GetComponent<UnityEngine.UI.Button>();
        button.onClick.AddListener(interstitialCloseListener);

        button = _videoAd.transform.Find("Interrupt").GetComponent<UnityEngine.UI.Button>();
        button.onClick.AddListener(rewardInterruptListener);

        button = _videoAd.transform.Find("Reward").GetComponent<UnityEngine.UI.Button>();
        button.onClick.AddListener(rewardListener);
    }

    void rewardInterruptListener()
    {
        _videoAd.SetActive(false);
        OnFailToReward();
    }

    void rewardListener()
    {
        _videoAd.SetActive(false);
        OnReward();
    }

    void interstitialCloseListener()
    {
        _interstitialAd.SetActive(false);
        OnInterstitalClose();
    }

    public void ShowAds_SmallBanner()
    {
        // Both banner sizes reuse one overlay and change only the height of its first child Image,
        // keeping the current width: 100 here and 200 for the large banner.
        RectTransform rect = (_bannerAd.GetComponentInChildren<UnityEngine.UI.Image>().transform as RectTransform);
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, 100);

        _bannerAd.SetActive(true);
    }

    public void ShowAds_LargeBanner()
    {
        RectTransform rect = (_bannerAd.GetComponentInChildren<UnityEngine.UI.Image>().transform as RectTransform);
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, 200);

        _bannerAd.SetActive(true);
    }

    public void HideAds_Banner()
    {
        _bannerAd.SetActive(false);
    }

    public void ShowAds_Video(Action reward, Action fail = null)
    {
        // The callbacks are stored before the overlay appears. The Reward button later runs the
        // reward callback through OnReward, and the Interrupt button runs the fail callback
        // through OnFailToReward.
        rewardedAction = reward;
        failToRewardAction = fail;
        _videoAd.SetActive(true);
    }

    public void ShowAds_Interstitial_Immedicately(Action onClose = null)
    {
        _interstitialAd.SetActive(true);
        interstitialCloseAction = onClose;
    }

    /// <summary>
    /// These counters are static, so they are shared by all instances. Only every third
    /// ShowAds_Interstitial call displays an ad: with the count starting at 0, calls 0, 3 and 6
    /// show it, while calls 1, 2, 4 and 5 do nothing. A skipped call neither stores nor invokes its
    /// onClose.
    /// </summary>
    static int interstitialModule = 3;
    static int videoModule = 3;

    int interstitialCount = 0;
    int videoCount = 0;
    public void ShowAds_Interstitial(Action onClose = null)
    {
        if (interstitialCount % interstitialModule == 0)
        {
            _interstitialAd.SetActive(true);
            interstitialCloseAction = onClose;
        }
        interstitialCount++;
    }

    public bool HasInterstitial()
    {
        return true;
    }

    public bool HasVideo()
    {
        return true;
    }

    /// <summary>
    /// The close action is cleared after it runs, so it fires at most once per show. OnReward and
    /// OnFailToReward keep their actions until the next ShowAds_Video replaces them.
    /// </summary>
    public void OnInterstitalClose()
    {
        Debug.Log("interstitial close");
        if (interstitialCloseAction != null)
        {
            interstitialCloseAction();
            interstitialCloseAction = null;
        }
    }

    public void OnReward()
    {
        Debug.Log("reward video reward");
        if (rewardedAction != null)
        {
            rewardedAction();
        }
    }

    public void OnFailToReward()
    {
        if (failToRewardAction != null)
        {
            failToRewardAction();
        }
        Debug.Log("reward video fail to reward");
    }

    public bool IsInterstitialCdRight()
    {
        return true;
    }
}

/*
 * Implements AdProvider for device builds by passing every call, with its callbacks, unchanged to
 * the lazily created SDKBridge singleton. When no Android presenter is available, as outside
 * Android, the bridge makes the show calls do nothing and the availability checks return false.
 */
using System;
using UnityEngine;

public class AndroidAdProvider : AdProvider
{



    public bool HasInterstitial()
    {
        return SDKBridge.GetInstance().HasInterstitial();
    }

    public bool HasVideo()
    {
        return SDKBridge.GetInstance().HasVideo();
    }

    public void ShowAds_LargeBanner()
    {
        SDKBridge.GetInstance().ShowAds_LargeBanner();
    }

    public void HideAds_Banner()
    {
        SDKBridge.GetInstance().HideAds_Banner();
    }

    public void ShowAds_SmallBanner()
    {
        SDKBridge.GetInstance().ShowAds_SmallBanner();
    }

    /// <summary>
    /// The bridge keeps only the latest reward and fail callbacks, so a second call made before the
    /// first ad finishes replaces them.
    /// </summary>
    public void ShowAds_Video(Action reward, Action fail = null)
    {
        SDKBridge.GetInstance().ShowAds_Video(reward, fail);
    }

    public void ShowAds_Interstitial_Immedicately(Action onClose = null)
    {
        SDKBridge.GetInstance().ShowAds_Interstitial_Immedicately(onClose);
    }

    public void ShowAds_Interstitial(Action onClose = null)
    {
        SDKBridge.GetInstance().ShowAds_Interstitial(onClose);
    }

    public bool IsInterstitialCdRight()
    {
        return SDKBridge.GetInstance().IsInterstitialCdRight();
    }
}

/*
 * Counts clicks on the shuffle button, logging each one, and shows an interstitial ad once the
 * count reaches clickCount, shuffle ads are enabled and an ad is loaded.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShuffleAdsBtt : MonoBehaviour, IPointerClickHandler
{
    int _nowClickCount = 0;
    public int clickCount = 3;

    public void OnPointerClick(PointerEventData eventData)
    {
        _nowClickCount++;
        SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_SHUFFLE);

        if (SDKBridge.GetInstance().ShuffleAd() 
            && AdProviderCaptain.getInstance().HasInterstitial()
            && _nowClickCount >= clickCount)
        {
            // The count resets only when an ad shows or on enable, so with clickCount 3 an ad
            // missing at the third click is tried again on the fourth.
            _nowClickCount = 0;
            AdProviderCaptain.getInstance().ShowAds_Interstitial_Immedicately();
            SDKBridge.GetInstance().Analytic(AnalyticConstant.INTERSTITIAL_LEVEL_SHUFFLE);
        }
    }
    void OnEnable()
    {
        _nowClickCount = 0;
    }
}

/*
 * Declares the ad calls an implementation must supply: banners, interstitials, and rewarded videos
 * whose outcome is reported through callbacks.
 */
using System;

public interface AdProvider
{
	void ShowAds_SmallBanner();
	void ShowAds_LargeBanner();
	void HideAds_Banner();
	void ShowAds_Video(Action reward, Action fail = null);
	void ShowAds_Interstitial_Immedicately(Action onClose = null);
	void ShowAds_Interstitial(Action onClose = null);
	bool HasInterstitial();
	bool IsInterstitialCdRight();
	bool HasVideo();

}

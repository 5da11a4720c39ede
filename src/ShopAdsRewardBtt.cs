/*
 * Button that grants gold for watching a rewarded video, limited to one use per configured
 * interval. CanShow checks VIP status, ad availability and the time since the last reward, which
 * LastTimeStamp stores in PlayerPrefs. Claim plays the video. On success the time is recorded and
 * coins fly to the shop while input is blocked. The button then fades out and the enclosing
 * GoodContainer re-lays out.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopAdsRewardBtt : MonoBehaviour
{
    private const string LAST_TIME_KEY = "_show_ads_lasttime";

    public Transform goldPos;

    public AnimationCurve goldFlyCure;

    public Image[] bttImages;

    public Text[] bttTxtes;

    public int rewardGold = 50;

    /// <summary>
    /// -1 marks a value not yet read; the getter loads the stored value whenever the cached one is
    /// zero or below.
    /// </summary>
    private int _lastTimeStamp = -1;

    private int LastTimeStamp
    {
        get
        {
            if (_lastTimeStamp <= 0)
            {
                // A missing key yields 1, so the first check passes as soon as the clock exceeds
                // the interval.
                _lastTimeStamp = PlayerPrefs.GetInt(LAST_TIME_KEY, 1);
            }
            return _lastTimeStamp;
        }
        set
        {
            _lastTimeStamp = value;
            PlayerPrefs.SetInt(LAST_TIME_KEY, _lastTimeStamp);
        }
    }

    public bool CanShow()
    {
        if (!MonoSingleton<GameData>.Instance.VipData.valid && AdProviderCaptain.getInstance().HasVideo())
        {
            long timeStamp = DateUtil.GetTimeStamp(DateTime.Now);
            // LastTimeStamp is kept in units a thousand times coarser than GetTimeStamp returns,
            // which is why the sum is multiplied by 1000. For example, last 1000 and interval 300
            // require a stamp of at least 1,300,000.
            if (timeStamp >= (LastTimeStamp + SDKInfo.Inst._AdsInfos.shopAdsInterval) * 1000L)
            {
                return true;
            }
        }
        return false;
    }

    private void FinishAds()
    {
        // Dividing by 1000 matches the unit that CanShow multiplies back.
        LastTimeStamp = (int)(DateUtil.GetTimeStamp(DateTime.Now) / 1000);
    }

    public void Claim()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        GameData.isAdsCalled = false;
        SDKBridge.GetInstance().Analytic(AnalyticConstant.REWARD_STORE_GET_FIFTY);
        AdProviderCaptain.getInstance().ShowAds_Video(delegate
        {
            DoFinishAds(value: true);
        }, delegate
        {
            DoFinishAds(value: false);
        });
    }

    public void show()
    {
        foreach (Image target in bttImages)
        {
            target.DOFade(1f, 0f);
        }
        foreach (Text target in bttTxtes)
        {
            target.DOFade(1f, 0f);
        }
        base.gameObject.SetActive(true);
    }

    private void DoFinishAds(bool value)
    {
        if (value)
        {
            FinishAds();
            // Input stays disabled until the coin flight callback runs.
            UIEventSystem.EnableInput = false;
            UIFlyGoldUItil.CreateFlyCoins(DoFlyGold: false, CoinShop.Instance.transform, goldPos.position, rewardGold, goldFlyCure, delegate
            {
                UIEventSystem.EnableInput = true;
                float fadeTime = 0.5f;
                foreach (Image target in bttImages)
                {
                    target.DOFade(0f, fadeTime);
                }
                foreach (Text target in bttTxtes)
                {
                    target.DOFade(0f, fadeTime);
                }
                Common_Expand.delayCall(this, delegate
                {
                    GetComponentInParent<GoodContainer>().Refresh();
                    base.gameObject.SetActive(false);
                }, fadeTime);
            }, 15);
        }
        else
        {
            Debug.Log("看广告失败！");
        }
    }
}

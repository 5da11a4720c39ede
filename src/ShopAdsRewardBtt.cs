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

    private int _lastTimeStamp = -1;

    private int LastTimeStamp
    {
        get
        {
            if (_lastTimeStamp <= 0)
            {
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
            if (timeStamp >= (LastTimeStamp + SDKInfo.Inst._AdsInfos.shopAdsInterval) * 1000L)
            {
                return true;
            }
        }
        return false;
    }

    private void FinishAds()
    {
        int num = (int)(DateUtil.GetTimeStamp(DateTime.Now) / 1000);
        LastTimeStamp = num;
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
        Image[] array = bttImages;
        foreach (Image target in array)
        {
            target.DOFade(1f, 0f);
        }
        Text[] array2 = bttTxtes;
        foreach (Text target2 in array2)
        {
            target2.DOFade(1f, 0f);
        }
        base.gameObject.SetActive(true);
    }

    private void DoFinishAds(bool value)
    {
        if (value)
        {
            FinishAds();
            UIEventSystem.EnableInput = false;
            UIFlyGoldUItil.CreateFlyCoins(DoFlyGold: false, CoinShop.Instance.transform, goldPos.position, rewardGold, goldFlyCure, delegate
            {
                UIEventSystem.EnableInput = true;
                float num = 0.5f;
                Image[] array = bttImages;
                foreach (Image target in array)
                {
                    target.DOFade(0f, num);
                }
                Text[] array2 = bttTxtes;
                foreach (Text target2 in array2)
                {
                    target2.DOFade(0f, num);
                }
                Common_Expand.delayCall(this, delegate
                {
                    GetComponentInParent<GoodContainer>().Refresh();
                    base.gameObject.SetActive(false);
                }, num);
            }, 15);
        }
        else
        {
            Debug.Log("看广告失败！");
        }
    }
}

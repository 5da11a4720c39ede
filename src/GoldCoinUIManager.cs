using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the panel that starts a timed gold-doubling bonus and lets an ad extend it. Instance or
/// AsyPreLoad creates one inactive copy from the prefab, and Show activates it and moves its Scaler
/// in. CloseButtonClick moves the Scaler out and adds time to GameData.CoinRewardTimeLeftSeconds,
/// either directly or through AdsCallBack after a rewarded video. Start fills the texts from the
/// SDKInfo cooldown minutes and hides the ads button when no video is available.
/// </summary>
public class GoldCoinUIManager : MonoBehaviour
{
    private static GoldCoinUIManager _instance;
    [SerializeField]
    protected Text _Content;
    [SerializeField]
    protected Text _TextAds;
    [SerializeField]
    protected RectTransform Button_Close;
    [SerializeField]
    protected RectTransform Button_Ads;
    [SerializeField]
    protected Vector2 closePos;
    public static GoldCoinUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GoldCoinUIManager>();
                if (_instance == null)
                {
                    _instance =
                        Instantiate(
                            ResourceManager.LoadMono<GoldCoinUIManager>("Prefab/Canvas",
                                "TripleGoldCoinBoardCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }
    public static IEnumerator AsyPreLoad()
    {
        // Waits one frame before checking for an existing instance, then yields each frame until
        // the load callback has created the copy.
        yield return null;
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/TripleGoldCoinBoardCanvas";
            AsynResourceLoader.Instance.Load<GoldCoinUIManager>(path,(GoldCoinUIManager obj) =>
            {
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            while (wait)
            {
                yield return null;
            }
        }
    }
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    private GameObject scaler;
    public void Show()
    {
        // Scaler is looked up again on every Show and close rather than cached once.
        scaler = transform.Find("Scaler").gameObject;
        gameObject.SetActive(true);
        UIMovement.GetInstance().UI_MyMoveIn(scaler);

        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().ShowAds_SmallBanner();
        }
    }
    /// <summary>
    /// close button click
    /// </summary>
    public void CloseButtonClick(bool isAds)
    {
        scaler = transform.Find("Scaler").gameObject;
        UIMovement.GetInstance().UI_MyMoveOut(scaler);
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().HideAds_Banner();
        }
        if (isAds)
        {
            GameData.isAdsCalled = false;
            SDKBridge.GetInstance().Analytic(AnalyticConstant.REWARD_DOUBLE_COIN_DOUBLE);
            AdProviderCaptain.getInstance().ShowAds_Video(() => { AdsCallBack(true); }, () => { AdsCallBack(false); });
        }
        else
        {
            // Without an ad, the bonus time grows by FiveLevelCoinRewordCD minutes, converted to
            // seconds.
            GameData.CoinRewardTimeLeftSeconds += SDKInfo.Inst.FiveLevelCoinRewordCD * 60;
        }
    }
    
    void AdsCallBack(bool isReward)
    {
        // GameData.isAdsCalled, reset in CloseButtonClick, lets only the first ad callback add
        // time.
        if (GameData.isAdsCalled)
        {
            return;
        }
        GameData.isAdsCalled = true;
        // With CoinRewordCD 5 and AdsAddCD 3, a rewarded ad adds (3 + 5) × 60 = 480 s, and a
        // failed ad adds 5 × 60 = 300 s.
        GameData.CoinRewardTimeLeftSeconds += (isReward ? (SDKInfo.Inst.FiveLevelAdsAddCD + SDKInfo.Inst.FiveLevelCoinRewordCD) : SDKInfo.Inst.FiveLevelCoinRewordCD) * 60;
    }

    void Start()
    {
        _Content.text = "Gold will be doubled in " + SDKInfo.Inst.FiveLevelCoinRewordCD + " minutes !";
        _TextAds.text = "+" + SDKInfo.Inst.FiveLevelAdsAddCD + "min";
        // The button group entry animation is delayed by 0.01 s instead of starting in Start
        // itself.
        this.delayCall(() =>
        {
            Aux_BtnAni.grpIn("GoldCoin");
        }, 0.01f);
        // Without a video, the ads button is hidden and the close button moves to the serialized
        // closePos.
        if (!AdProviderCaptain.getInstance().HasVideo())
        {
            Button_Close.anchoredPosition = closePos;
            Button_Ads.gameObject.SetActive(false);
        }
    }
}

/*
 * Shows the result of a spin or a dictionary gift and pays it out. initReward is called on the new
 * instance: it stores the reward and reveals the matching icon, text, buttons and particles. After
 * 0.8 seconds it adds the claim button and, when allowed, the double-by-video button.
 * OnButtonClick and AdsCallBack both animate everything out through MoveOut, grant the coins or
 * hints, and then either consume a spin or advance the dictionary gift count, depending on
 * isDicGift. A video claim is paid from AdsCallBack rather than OnButtonClick, and
 * GameData.isAdsCalled lets only the first ad callback pay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class SpineRewardManager : MonoBehaviour
{

    [SerializeField]
    GameObject Go_Rewards;
    [SerializeField]
    GameObject ImageRewards;
    [SerializeField]
    GameObject Partical_RewardNull_RC;
    [SerializeField]
    GameObject Partical_RewardNull_XH;
    [SerializeField]
    GameObject Partical_Reward_RC;
    [SerializeField]
    GameObject Partical_Reward_XH;
    [SerializeField]
    GameObject Button_Claim;
    [SerializeField]
    GameObject Button_Ads;
    [SerializeField]
    GameObject Button_Quit;
    [SerializeField]
    GameObject Button_Buy;
    [SerializeField]
    GameObject Button_GiveUp;
    [SerializeField]
    Text Text_Reward;
    [SerializeField]
    Image Image_Curtain;
    [SerializeField]
    Image Image_Bar;
    [SerializeField]
    Color _emptyColor;
    [Header("购买的金币数量")]
    public int speicaliGoldValue = 480;
    [Header("购买的商店序号")]
    public int pIdIndex = 8;
    /// <summary>
    /// Stays Empty until initReward stores the real result; both payout methods pay whatever is
    /// stored here.
    /// </summary>
    SpinReward _reward = SpinReward.Empty;
    ParticleSystem[] _systems;
    /// <summary>
    /// Overwritten on every initReward call, whose parameter defaults to false, so a call that
    /// omits it marks the popup as a spin reward.
    /// </summary>
    bool isDicGift = true;


    public void initReward(SpinReward reward,bool  isDicGift=false)
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("win_star_show");

        // 悬浮的banner
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().ShowAds_SmallBanner();
        }

        this.isDicGift = isDicGift;
        GetComponent<Canvas>().worldCamera = Camera.main;
        // 具体的星星
        _reward = reward;
        // Icons are looked up by enum value, so HintX1 activates the child named ImageReward4 and
        // Gold_Dic activates ImageReward8; a missing child makes this line throw a null reference
        // exception.
        ImageRewards.transform.Find("ImageReward" + ((int)_reward)).gameObject.SetActive(true);

        // 背景底部奖励动画
        ImageRewards.transform.DOScale(0.0f, 1.0f).From().SetEase(Ease.OutBack);

        // 显示内容文字
        switch (_reward)
        {
            // Empty and Sale get their own exit buttons here; the other rewards rely on the claim
            // button shown after the delay.
            case SpinReward.Empty:
                Text_Reward.text = "TRY NEXT TIME";
                Image_Bar.color = _emptyColor;
                Button_Quit.SetActive(true);
                break;
            case SpinReward.GoldX160:
                Text_Reward.text = "Gold x160";
                break;
            case SpinReward.GoldX80:
                Text_Reward.text = "Gold x80";
                break;
            case SpinReward.GoldX40:
                Text_Reward.text = "Gold x40";
                break;
            case SpinReward.GoldX20:
                Text_Reward.text = "Gold x20";
                break;
            case SpinReward.HintX1:
                Text_Reward.text = "Hint x1";
                break;
            case SpinReward.HintX2:
                Text_Reward.text = "Hint x2";
                break;
            case SpinReward.Sale:
                Text_Reward.text = "Special Offer";
                Button_Buy.SetActive(true);
                Button_GiveUp.SetActive(true);
                break;
            case SpinReward.Gold_Dic:
                Text_Reward.text = "Gold x" + GameData.Dic_CurrentGiftGold;
                break;
        }

        // 显示按钮点击
        Common_Expand.delayCall(this, () =>
        {
            // The claim button appears only for real rewards. The video button also needs an
            // available video, double ads not set to Close, and, for a dictionary gift,
            // isGoldDouble false; without the video button the claim button moves to world x 0.
            if (_reward != SpinReward.Empty && _reward != SpinReward.Sale)
            {
                Button_Claim.SetActive(true);
                if (AdProviderCaptain.getInstance().HasVideo() && SDKInfo.Inst._doubleAdsState != DoubleAdsState.Close
                   && (_reward != SpinReward.Gold_Dic || !GameData.isGoldDouble))
                {
                    Button_Ads.SetActive(true);
                }
                else
                {
                    Vector2 pos = Button_Claim.transform.position;
                    pos.x = 0;
                    Button_Claim.transform.position = pos;
                }
            }
        }, 0.8f);

        // 隐藏遮罩
        Image_Curtain.DOFade(0.0f, 0.5f).From();
        MyDotweenAdd.FadeFrom(Image_Bar.gameObject, 0, 0.5f, Ease.Linear);

        // Only the floating particles of the chosen set go into _systems, so MoveOut can stop
        // their emission.
        if (_reward == SpinReward.Empty)
        {
            Partical_RewardNull_RC.SetActive(true);
            Partical_RewardNull_XH.SetActive(true);
            _systems = Partical_RewardNull_XH.
                GetComponentsInChildren<ParticleSystem>();
        }
        else
        {
            Partical_Reward_RC.SetActive(true);
            Partical_Reward_XH.SetActive(true);
            _systems = Partical_Reward_XH.
                GetComponentsInChildren<ParticleSystem>();
        }


    }

    /// <summary>
    /// Turning emission off stops new particles while live ones play out; every active button, the
    /// icon and both star effects then scale away, and the object is destroyed when the curtain's
    /// 0.5-second fade completes.
    /// </summary>
    void MoveOut()
    {

        // 关闭浮尘
        if (_systems != null)
        {
            for (int i = 0, len = _systems.Length; i < len; i++)
            {
                var module = _systems[i].emission;
                module.enabled = false;
            }
        }


        //关闭按钮
        MoveOut(Button_Ads);
        MoveOut(Button_Buy);
        MoveOut(Button_Claim);
        MoveOut(Button_GiveUp);
        MoveOut(Button_Quit);

        // 关闭显示图标
        MoveOut(ImageRewards);
        //关闭星星亮光
        MoveOut(Partical_Reward_XH);
        MoveOut(Partical_RewardNull_XH);
        // 关闭显示内容文字
        MyDotweenAdd.FadeTo(Go_Rewards, 0.0f, 0.5f, Ease.Linear);
        // 隐藏遮罩
        Image_Curtain.DOFade(0.0f, 0.5f).OnComplete(() =>
        {
            Image_Curtain.gameObject.SetActive(false);
            Destroy(gameObject);
        });
    }

    void MoveOut(GameObject go)
    {
        // Inactive objects are skipped, so hidden buttons are neither tweened nor toggled.
        if (go.activeInHierarchy)
        {
            go.transform.DOScale(0.0f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                go.SetActive(false);
            });
        }
    }

    /** 购买完成的回调 */
    void OnFinishBuy(string pid)
    {
        // Adds the fixed speicaliGoldValue, 480 by default, whatever pid is passed in.
        MonoSingleton<GameData>.Instance.AddGold(speicaliGoldValue);
    }

    /// <summary>
    /// index selects the action: 0 shows an interstitial and then claims, 1 routes the claim
    /// through a rewarded video, 2 starts buying product_coins[pIdIndex] and closes, and 3 just
    /// claims.
    /// </summary>
    public void OnButtonClick(int index)
    {
        // Returns early while the OnButtonClick_SpinReward lock is held, so repeated taps within
        // the 1-second window are dropped.
        if (Common_Expand.isTimeLock("OnButtonClick_SpinReward", 1f))
            return;

        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // isSmall stays false and rate stays 1 on this path, so every amount below equals its base
        // value.
        bool isSmall = false;
        int rate = 1;
        ////悬浮的banner
        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().HideAds_Banner();
        }
        switch (index)
        {
            case 0:
                //插屏
                AdProviderCaptain.getInstance().ShowAds_Interstitial_Immedicately();
                SDKBridge.GetInstance().Analytic(AnalyticConstant.INTERSTITIAL_LUCK_SPIN);
                break;
            case 1:
                // Cleared so that the first ad callback, success or failure, pays out exactly
                // once.
                GameData.isAdsCalled = false;
                if (isDicGift)
                {
                    SDKBridge.GetInstance().Analytic(AnalyticConstant.REWARD_DICTIONARY_DOUBLE);
                }
                else
                {
                    SDKBridge.GetInstance().Analytic(AnalyticConstant.REWARD_LUCK_SPIN_DOUBLE);
                }
                AdProviderCaptain.getInstance().ShowAds_Video(() =>
                {
                    AdsCallBack(true);
                }, () =>
                {
                    AdsCallBack(false);
                });
                // Returns before MoveOut and the payout; AdsCallBack does both when the video
                // finishes or fails.
                return;
            case 2:
                // The popup closes and the spin is consumed right away, while the gold arrives
                // only when OnFinishBuy runs.
                SDKBridge.GetInstance().BuyByProductId(SDKInfo.Inst.product_coins[pIdIndex], OnFinishBuy);
                break;
            case 3:
                break;
        }

        MoveOut();

        // Sale grants nothing here; its value comes only from OnFinishBuy.
        switch (_reward)
        {
            case SpinReward.GoldX20:
                CreateGameLevel.Instance.CreateFlyCoins(isSmall, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, 20, 130 * rate, false);
                break;
            case SpinReward.GoldX40:
                CreateGameLevel.Instance.CreateFlyCoins(isSmall, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, 40, 130 * rate, false);
                break;
            case SpinReward.GoldX80:
                CreateGameLevel.Instance.CreateFlyCoins(isSmall, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, 80, 130 * rate, false);
                break;
            case SpinReward.GoldX160:
                CreateGameLevel.Instance.CreateFlyCoins(isSmall, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, 160, 130 * rate, false);
                break;
            case SpinReward.HintX1:
                GameData.FreeHintTimes += 1 * rate;
                break;
            case SpinReward.HintX2:
                GameData.FreeHintTimes += 2 * rate;
                break;
            case SpinReward.Sale:
                break;
            case SpinReward.Gold_Dic:
                CreateGameLevel.Instance.CreateFlyCoins(isSmall, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, GameData.Dic_CurrentGiftGold, 130 * rate, false);
                break;
            default:
                break;
        }

        // Spin rewards consume a spin; dictionary gifts add Dic_CurrentGiftCount to the
        // opened-gift total instead.
        if (!isDicGift)
        {
            // 消耗转盘次数
            CreateGameLevel.Instance.spinUsed();
        }
        else
        {
            GameData.Dic_GiftOpenCount += GameData.Dic_CurrentGiftCount;
        }

    }

    /// <summary>
    /// Also runs when the video fails, with isReward false, so a failed ad still pays the base
    /// reward.
    /// </summary>
    private void AdsCallBack(bool isReward)
    {
        if (GameData.isAdsCalled)
        {
            return;
        }

        Debug.Log("adsCallBack @" + Time.time);
        GameData.isAdsCalled = true;
        MoveOut();

        switch (_reward)
        {
            case SpinReward.GoldX20:
                // Coin amounts match OnButtonClick; only the first CreateFlyCoins argument follows
                // isReward.
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, 20, 130, false);
                break;
            case SpinReward.GoldX40:
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, 40, 130, false);
                break;
            case SpinReward.GoldX80:
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, 80, 130, false);
                break;
            case SpinReward.GoldX160:
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, 160, 130, false);
                break;
            case SpinReward.HintX1:
                // Hint rewards grow by BoolToInt(isReward): HintX1 adds one plus that value, and
                // HintX2 adds twice the HintX1 total.
                GameData.FreeHintTimes += 1 + Common_Expand.BoolToInt(isReward);
                break;
            case SpinReward.HintX2:
                GameData.FreeHintTimes += 2 * (1 + Common_Expand.BoolToInt(isReward));
                break;
            case SpinReward.Sale:
                break;
            case SpinReward.Gold_Dic:
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position, null, GameData.Dic_CurrentGiftGold, 130, false);
                break;
            default:
                break;
        }


        if (!isDicGift)
        {
            // 消耗转盘次数
            CreateGameLevel.Instance.spinUsed();
        }
        else
        {
            GameData.Dic_GiftOpenCount += GameData.Dic_CurrentGiftCount;
        }
    }
}

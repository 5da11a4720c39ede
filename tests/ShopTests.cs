/*
 * Drives the coin shop and its nearby offers through the UI and checks gold, flags and PlayerPrefs
 * after each step. The tested store purchases take effect once Pay answers their product id, and
 * not before. Shop videos pay when watched to the end and then wait an interval. Closing the shop
 * without buying offers a coin video. The ad provider switches banner, interstitial and video
 * views. Gold doubling runs from a stored start time, and VIP and Christmas goods follow the
 * store's answers. OpenShop is used after a boot in most tests, and Gold reads the current
 * balance.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Read from GameData on each access, so every assert sees the balance as it stands at that
    /// step.
    /// </summary>
    private static int Gold => GameData.Instance.GetGoldValue();

    // Opens the shop from the start screen's coin box; its normal goods as the shipped canvas holds them.
    private static NormalGoodContainer OpenShop()
    {
        CommonUIManager.Instance.coinBoxBtt.OnButtonClick();
        EngineLoop.Run(1f);
        Assert.True(CoinShop.Instance.gameObject.activeInHierarchy);
        // Takes the first NormalGoodContainer under the normal shop, which the tests use for the
        // coin packs, the two-day double offer, remove-ads and the video button.
        return CoinShop.Instance.normalShop.GetComponentsInChildren<NormalGoodContainer>()[0];
    }

    [Fact]
    public void ShopListsItsGoodsAsksTheStoreForEachAndPaysOnlyWhenItAnswers()
    {
        BootWithoutDaily();
        NormalGoodContainer goods = OpenShop();
        ShopBuyCoinBtt[] packs = goods.buyGoldBttsRoot.GetComponentsInChildren<ShopBuyCoinBtt>();
        // Six coin packs in child order, each checked as its gold text joined to the text of its
        // Price child.
        Assert.Equal(new[] { "200 $0.99", "600 $2.99", "1500 $4.99", "3500 $9.99", "8000 $19.99", "20000 $49.99" },
            packs.Select(p => p.goldText.text + " " + p.transform.Find("Price").GetComponent<Text>().text));
        ShopBuyDoubleBtt twoDays = goods.dobuleBuyRoot.GetComponentsInChildren<ShopBuyDoubleBtt>()[0];
        CoinRemoveAdsBtt removeAds = goods.alwaysRemoveAdsBtt.GetComponentsInChildren<CoinRemoveAdsBtt>()[0];
        // Every pack's ani object, the double offer's ani object and the remove-ads button all
        // start active.
        Assert.True(packs.All(p => p.ani.gameObject.activeSelf) && twoDays.ani.gameObject.activeSelf && removeAds.gameObject.activeSelf);
        Assert.True(twoDays.Text_Price.gameObject.activeSelf);
        Assert.Equal("$1.99", twoDays.Text_Price.text);

        // Four clicks with no store answer: each logs its product request in click order, while
        // gold stays at the starting 100 and the ads, double and paying-player flags stay false.
        packs[0].OnClick();
        packs[1].OnClick();
        removeAds.OnClick();
        twoDays.OnClick();
        EngineLoop.Run(1f);
        Assert.Equal(new[] { "buy product coins_200", "buy product coins_600", "buy product remove_ads", "buy product gold_double_1" },
            Debug.logs.FindAll(l => l.StartsWith("buy product")));
        Assert.Equal(100, Gold);
        Assert.False(GameData.Instance.isAdsRemove);
        Assert.False(GameData.isGoldDouble);
        Assert.False(GameData.isRMBPlayer);

        // Each purchase takes effect only once Pay answers its product: remove_ads sets
        // isAdsRemove and hides its button, coins_600 gives 100 + 600 = 700, and gold_double_1
        // starts doubling.
        removeAds.OnClick();
        Pay("remove_ads");
        EngineLoop.Run(1f);
        Assert.True(GameData.Instance.isAdsRemove);
        Assert.False(removeAds.gameObject.activeSelf);
        packs[1].OnClick();
        Pay("coins_600");
        Assert.Equal(700, Gold);
        twoDays.OnClick();
        Pay("gold_double_1");
        // Two days is 2 * 86400 = 172800 seconds, and the two-second slack covers time passing
        // between Pay and the read.
        Assert.InRange(GameData.CoinRewardTimeLeftSeconds, 2 * 86400 - 2, 2 * 86400);
        Assert.True(twoDays.IsPurchased && twoDays.Go_Get.activeSelf);
        // An answered purchase marks the player as paying and the shop as having sold something.
        Assert.True(GameData.isRMBPlayer && CoinShop.Instance.hasBuySomeThing);

        // With something bought, Escape closes the shop and leaves the coin video panel shut,
        // unlike the closing test below.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(1f);
        Assert.False(CoinShop.Instance.gameObject.activeInHierarchy);
        Assert.False(AdsRewardPanel.Instance.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ShopVideoPaysWhenWatchedAndThenWaitsItsInterval()
    {
        BootWithoutDaily();
        ShopAdsRewardBtt video = OpenShop().adsRewardBtt;
        Assert.True(video.gameObject.activeSelf);

        // A video cut short pays nothing and leaves the button usable, while one watched to the
        // end adds 50 (100 to 150) and hides the button.
        video.Claim();
        Watch(toTheEnd: false);
        EngineLoop.Run(3f);
        Assert.Equal(100, Gold);
        Assert.True(video.CanShow());

        video.Claim();
        Watch(toTheEnd: true);
        EngineLoop.Run(3f);
        Assert.Equal(150, Gold);
        Assert.False(video.gameObject.activeSelf);
        Assert.False(video.CanShow());

        // A later start finds the time of the last video and waits the interval the settings give.
        int interval = SDKInfo.Inst._AdsInfos.shopAdsInterval;
        int watchedAt = PlayerPrefs.GetInt("_show_ads_lasttime");
        // Each pass restarts with the recorded time moved back by wait: five short of the interval
        // the button stays hidden, and at exactly the interval it shows again.
        foreach (int wait in new[] { interval - 5, interval })
        {
            NewStart();
            PlayerPrefs.SetInt("_show_ads_lasttime", watchedAt - wait);
            BootWithoutDaily();
            Assert.Equal(wait == interval, OpenShop().adsRewardBtt.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ClosingTheShopWithoutBuyingOffersCoinsForAVideo()
    {
        BootWithoutDaily();
        OpenShop();
        // With nothing bought, Escape closes the shop and opens the video panel offering 50 gold.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(1f);
        AdsRewardPanel panel = AdsRewardPanel.Instance;
        Assert.False(CoinShop.Instance.gameObject.activeInHierarchy);
        Assert.True(panel.gameObject.activeInHierarchy);
        Assert.Equal("50", panel.goldTxt.text);

        // The unwatched video closes the panel with no gold, and the second round watches to the
        // end and pays 50, for 150.
        panel.Claim();
        Watch(toTheEnd: false);
        EngineLoop.Run(1f);
        Assert.False(panel.gameObject.activeInHierarchy);
        Assert.Equal(100, Gold);

        OpenShop();
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(1f);
        panel.Claim();
        Watch(toTheEnd: true);
        EngineLoop.Run(3f);
        Assert.False(panel.gameObject.activeInHierarchy);
        Assert.Equal(150, Gold);
    }

    [Fact]
    public void OneAdProviderShowsBannersInterstitialsAndVideos()
    {
        // The provider is one shared instance, and here it is EditorAdProvider.
        AdProvider ads = AdProviderCaptain.getInstance();
        Assert.IsType<EditorAdProvider>(ads);
        Assert.Same(ads, AdProviderCaptain.getInstance());
        // Reads the provider's non-public _bannerAd, _interstitialAd and _videoAd fields by
        // reflection to get the GameObjects it switches on and off.
        FieldInfo[] views = Array.ConvertAll(new[] { "_bannerAd", "_interstitialAd", "_videoAd" }, n => typeof(EditorAdProvider).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance));
        GameObject banner = (GameObject)views[0].GetValue(ads), interstitial = (GameObject)views[1].GetValue(ads);

        ads.ShowAds_SmallBanner();
        Assert.True(banner.activeSelf);
        ads.HideAds_Banner();
        Assert.False(banner.activeSelf);

        int closed = 0;
        // Of four requests the interstitial shows when i % 3 == 0, that is for i = 0 and i = 3.
        // Clicking Close on each shown one gives the expected count of 2.
        for (int i = 0; i < 4; i++)
        {
            ads.ShowAds_Interstitial(() => closed++);
            Assert.Equal(i % 3 == 0, interstitial.activeSelf);
            if (interstitial.activeSelf) interstitial.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
        }
        Assert.Equal(2, closed);

        string result = null;
        // The fail callback runs for a video stopped early, and the reward callback for one
        // watched through.
        ads.ShowAds_Video(() => result = "reward", () => result = "fail");
        Watch(toTheEnd: false);
        Assert.Equal("fail", result);
        ads.ShowAds_Video(() => result = "reward", () => result = "fail");
        Watch(toTheEnd: true);
        Assert.Equal("reward", result);

        // On Android the provider goes through SDKBridge, whose native side answers.
        AdProvider android = new AndroidAdProvider();
        Assert.False(android.HasVideo());
        android.ShowAds_Video(() => result = "native reward", () => result = "native fail");
        // The bridge's failure and reward answers each reach the matching callback passed to the
        // last ShowAds_Video call.
        SDKBridge.GetInstance().OnFailToReward();
        Assert.Equal("native fail", result);
        SDKBridge.GetInstance().OnReward();
        Assert.Equal("native reward", result);
    }

    [Fact]
    public void GoldDoublingPanelAddsMinutesAndMoreAfterAVideo()
    {
        Boot();
        GoldCoinUIManager panel = GoldCoinUIManager.Instance;
        // Closing without an ad grants 20 minutes, checked as 1200 seconds with two seconds of
        // slack.
        panel.Show();
        EngineLoop.Run(1f);
        Assert.True(panel.gameObject.activeInHierarchy);
        Assert.Equal("Gold will be doubled in 20 minutes !", panel.transform.Find("_Content").GetComponent<Text>().text);
        Assert.Equal("+10min", panel.transform.Find("_TextAds").GetComponent<Text>().text);
        panel.CloseButtonClick(isAds: false);
        EngineLoop.Run(1f);
        Assert.False(panel.gameObject.activeInHierarchy);
        Assert.True(GameData.isGoldDouble);
        Assert.InRange(GameData.CoinRewardTimeLeftSeconds, 20 * 60 - 2, 20 * 60);

        // Backdates the stored start by 600 seconds so 10 of the 20 minutes remain. A fully
        // watched video then leaves 10 * 60 + 30 * 60 = 2400 seconds.
        PlayerPrefs.SetString("CoinRewardStartTime", (GameData.GetTimeStampToInt64() - 600).ToString());
        panel.Show();
        EngineLoop.Run(1f);
        panel.CloseButtonClick(isAds: true);
        Watch(toTheEnd: true);
        Assert.InRange(GameData.CoinRewardTimeLeftSeconds, 10 * 60 + 30 * 60 - 2, 10 * 60 + 30 * 60);

        // While gold is doubled, the daily reward the start screen offers pays twice its gold.
        DailyReward daily = DailyReward.Instance;
        Assert.True(daily.gameObject.activeInHierarchy);
        daily.CloseButtonClick();
        EngineLoop.Run(3f);
        // The daily reward's 20 gold is doubled to 40 on top of the starting 100.
        Assert.Equal(100 + 2 * 20, Gold);
    }

    [Fact]
    public void GoldDoublingEndsWhenItsTimeIsUp()
    {
        Boot();
        GoldCoinUIManager panel = GoldCoinUIManager.Instance;
        panel.Show();
        EngineLoop.Run(1f);
        // An ad that is not watched through still grants the plain 20 minutes.
        panel.CloseButtonClick(isAds: true);
        Watch(toTheEnd: false);
        Assert.InRange(GameData.CoinRewardTimeLeftSeconds, 20 * 60 - 2, 20 * 60);

        long now = GameData.GetTimeStampToInt64();
        // Set 5 seconds short of 20 minutes ago, gold is still doubled. Set exactly 20 minutes
        // ago, doubling has ended and no time is left.
        PlayerPrefs.SetString("CoinRewardStartTime", (now - 20 * 60 + 5).ToString());
        Assert.True(GameData.isGoldDouble);
        PlayerPrefs.SetString("CoinRewardStartTime", (now - 20 * 60).ToString());
        Assert.False(GameData.isGoldDouble);
        Assert.Equal(0, GameData.CoinRewardTimeLeftSeconds);

        DailyReward.Instance.CloseButtonClick();
        EngineLoop.Run(3f);
        // With doubling over, the daily reward pays its plain 20.
        Assert.Equal(100 + 20, Gold);
    }

    private static void SubscriptionInfo(string json)
    {
        // Passes the JSON to SDKBridge's non-public IapSubsInfos instance method by reflection.
        // The VIP tests use it to set the subscription list.
        typeof(SDKBridge).GetMethod("IapSubsInfos", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(SDKBridge.GetInstance(), new object[] { json });
    }

    [Fact]
    public void VipIsSubscribedThroughTheStoreAndValidOnlyWhenItAnswers()
    {
        SDKBridge.GetInstance().VipActivate("1");
        BootWithoutDaily();
        Assert.False(VipRewardPanel.Instance.gameObject.activeInHierarchy);
        VipBuyPanel panel = VipBuyPanel.Instance;
        VipBuyBtt button = StartUIManager.Instance.VipPurchaseButton.GetComponent<VipBuyBtt>();
        Assert.True(button.gameObject.activeInHierarchy);

        // The VIP button opens the buy panel at $4.99. Subscribing only logs the store request, so
        // VIP, ad removal and the VIP flag stay off until Pay answers vip_monthly.
        button.OnBttClick();
        EngineLoop.Run(1f);
        Assert.True(panel.gameObject.activeInHierarchy);
        Assert.Equal("$4.99", panel.priceText.text);
        panel.OnSubscribeClick();
        EngineLoop.Run(1f);
        Assert.Contains("buy product vip_monthly", Debug.logs);
        Assert.False(GameData.Instance.VipData.valid);
        Assert.False(GameData.Instance.isAdsRemove);
        Assert.False(button.vipFlag.activeSelf);

        // The answer closes the panel, makes VIP valid and auto-renewing, removes ads, shows the
        // flag and saves JSON with valid true under Vip_data_key.
        Pay("vip_monthly");
        EngineLoop.Run(1f);
        Assert.False(panel.gameObject.activeInHierarchy);
        Assert.True(GameData.Instance.VipData.valid && GameData.Instance.VipData.autoRenewing);
        Assert.True(GameData.Instance.isAdsRemove);
        Assert.True(button.vipFlag.activeSelf);
        Assert.Contains("\"valid\":true", PlayerPrefs.GetString("Vip_data_key"));

        // A VIP is offered no video for coins in the shop.
        Assert.False(OpenShop().adsRewardBtt.gameObject.activeSelf);
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(1f);
        Assert.False(AdsRewardPanel.Instance.gameObject.activeInHierarchy);
    }

    [Fact]
    public void VipRewardIsOfferedOnceADayWhileSubscribed()
    {
        // One auto-renewing vip_monthly entry makes VIP valid at boot. The VIP reward panel then
        // opens with 480 gold, paid once: 100 + 480 = 580.
        SubscriptionInfo("{\"subs\":[{\"id\":\"vip_monthly\",\"time\":1700000000000,\"autoRenewing\":true}]}");
        BootWithoutDaily();
        VipRewardPanel panel = VipRewardPanel.Instance;
        Assert.True(GameData.Instance.VipData.valid);
        Assert.True(panel.gameObject.activeInHierarchy);
        Assert.Equal("+480", panel.goldText.text);
        panel.OnClaimButtonClick();
        EngineLoop.Run(1f);
        Assert.False(panel.gameObject.activeInHierarchy);
        Assert.Equal(100 + 480, Gold);
        Assert.False(GameData.Instance.HasVipReward());

        // Setting the last VIP reward time back a day makes the reward due again.
        GameData.Instance.SetRewardVipTime(DateUtil.GetTimeStamp(DateTime.Now.AddDays(-1)));
        Assert.True(GameData.Instance.HasVipReward());

        // The subscription has run out: no reward is paid.
        SubscriptionInfo("{\"subs\":[]}");
        Assert.False(GameData.Instance.VipData.valid);
        Assert.False(GameData.Instance.HasVipReward());
        panel.Show();
        EngineLoop.Run(1f);
        panel.OnClaimButtonClick();
        Assert.Equal(100 + 480, Gold);
    }

    [Fact]
    public void ChristmasGoodsComeFromTheirConfigAndPayOnlyWhenTheStoreAnswers()
    {
        BootWithoutDaily();
        CoinShop shop = CoinShop.Instance;
        ChristmasGoodContainer christmas = shop.christmasShop.GetComponent<ChristmasGoodContainer>();
        ShopBuyCoinBtt_Christmas popular = christmas.transform.Find("shop_content/goods/Christmas2").GetComponent<ShopBuyCoinBtt_Christmas>();
        OpenShop();
        // Off Android SDKBridge never says it is Christmas: the normal goods show.
        Assert.True(shop.normalShop.activeSelf);
        Assert.False(shop.christmasShop.activeSelf);
        // Switches the containers by hand to show the Christmas goods, which after a second show
        // $2.99, 1200 coins and the POPULAR label.
        shop.normalShop.SetActive(false);
        shop.christmasShop.SetActive(true);
        EngineLoop.Run(1f);
        Assert.True(popular.gameObject.activeSelf);
        Assert.Equal("$2.99", popular.transform.Find("CoinButton/discounted").GetComponent<Text>().text);
        Assert.Equal("1200", popular.transform.Find("Coin").GetComponent<Text>().text);
        Assert.Equal("POPULAR", popular.transform.Find("Label/Text").GetComponent<Text>().text);

        // The click pays nothing until Pay answers christmas_coins_2, which adds 1200 for 1300 and
        // also removes ads.
        popular.OnClick();
        Assert.Equal(100, Gold);
        Pay("christmas_coins_2");
        Assert.Equal(1300, Gold);
        Assert.True(GameData.Instance.isAdsRemove);
    }
}

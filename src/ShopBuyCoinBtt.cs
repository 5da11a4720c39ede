/*
 * Coin pack button set up by a product index and a gold amount. A finished purchase grants the
 * gold, may remove ads, and refreshes the enclosing shop page.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyCoinBtt : MonoBehaviour
{
    [Header("SDKInfo中配置的内购ID序号")]
    public int pIdIndex;

    [Header("购买的金币数量")]
    public int gold;

    public Aux_BtnAni ani;

    public Text goldText;

    public GameObject removeAdsFlag;

    [Header("是否去广告")]
    public bool removeAds = true;

    private void Start()
    {
        goldText.text = gold + string.Empty;
        // The remove-ads badge appears only when shop ad removal is enabled and this pack grants
        // it, which matches the check in OnFinishBuy.
        if (GameInitConfig.Instance.closeShopAdsRemove)
        {
            removeAdsFlag.SetActive(false);
        }
        else
        {
            removeAdsFlag.SetActive(removeAds);
        }
    }

    public void OnClick()
    {
        SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_STORE, AnalyticConstant.KEY_COIN, gold.ToString());
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        string pId = SDKInfo.Inst.product_coins[pIdIndex];
        SDKBridge.GetInstance().BuyByProductId(pId, OnFinishBuy);
    }

    private void OnFinishBuy(string pId)
    {
        GameData.isRMBPlayer = true;
        MonoSingleton<GameData>.Instance.AddGold(gold);
        if (!GameInitConfig.Instance.closeShopAdsRemove && removeAds)
        {
            MonoSingleton<GameData>.Instance.RemoveAds();
        }
        // Suppresses the ad reward offer when the shop closes.
        CoinShop.Instance.hasBuySomeThing = true;
        GetComponentInParent<GoodContainer>().Refresh();
    }
}

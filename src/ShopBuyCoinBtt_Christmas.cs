/*
 * Holiday coin pack button whose price, coins, discount, label and colors come from the configured
 * holiday goods entry at pIdIndex. Awake looks up child elements by fixed paths, Start fills them
 * from the entry, and OnClick buys the entry's product id. Completing the purchase grants the
 * coins, may remove ads, and refreshes the enclosing shop page.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyCoinBtt_Christmas : MonoBehaviour
{
    [Header("SDKInfo中配置的圣诞商品的位次")]
    public int pIdIndex;

    private Text goldText;

    private GameObject removeAdsFlag;

    private Text discountedPrice;

    private DiscountAdGoldGood _adGoldGood;

    private Text _oldPrice;

    private Text coinAmount;

    private GameObject label;

    private Text labelText;

    private Text freeText;

    private Image bg;

    private GameObject discountLabel;

    private Text discountAmount;

    private void Awake()
    {
        // If a child is missing, Find returns null and this line throws.
        goldText = transform.Find("CoinButton/price").GetComponent<Text>();
        discountedPrice = transform.Find("CoinButton/discounted").GetComponent<Text>();
        _oldPrice = transform.Find("CoinButton/old_price").GetComponent<Text>();
        removeAdsFlag = transform.Find("AdsImage").gameObject;
        discountLabel = transform.Find("discount").gameObject;
        discountAmount = transform.Find("discount/amount").GetComponent<Text>();
        label = transform.Find("Label").gameObject;
        labelText = transform.Find("Label/Text").GetComponent<Text>();
        coinAmount = transform.Find("Coin").GetComponent<Text>();
        freeText = transform.Find("free").GetComponent<Text>();
        bg = GetComponent<Image>();
    }

    private void Start()
    {
        // OnClick and OnFinishBuy read this entry, so they depend on Start having run first.
        _adGoldGood = SDKInfo.Inst.christmasGoods.goods[pIdIndex];
        // A zero discount shows the single price and the free text. Any other value shows the old
        // and discounted prices with the discount badge.
        if (_adGoldGood.discount_percent == 0)
        {
            discountedPrice.gameObject.SetActive(false);
            _oldPrice.gameObject.SetActive(false);
            goldText.gameObject.SetActive(true);
            discountLabel.SetActive(false);
            freeText.gameObject.SetActive(true);
        }
        else
        {
            discountedPrice.gameObject.SetActive(true);
            _oldPrice.gameObject.SetActive(true);
            goldText.gameObject.SetActive(false);
            discountLabel.SetActive(true);
            freeText.gameObject.SetActive(false);
        }
        // Both price texts show the base price. For example, price 4.99, discounted 2.99 and 40
        // percent show $4.99 as the old price, $2.99 as the discounted price and 40 on the badge.
        goldText.text = "$" + _adGoldGood.price;
        _oldPrice.text = "$" + _adGoldGood.price;
        discountedPrice.text = "$" + _adGoldGood.discounted_price;
        discountAmount.text = _adGoldGood.discount_percent.ToString();
        coinAmount.text = _adGoldGood.coin.ToString();
        freeText.text = $"{_adGoldGood.discount_percent}% Free";
        // The label is shown only when the label text is not empty.
        label.SetActive(!string.IsNullOrEmpty(_adGoldGood.label_text));
        label.GetComponent<Image>().color = _adGoldGood.label_bg;
        labelText.text = _adGoldGood.label_text;
        bg.color = _adGoldGood.bg;
        // When the global switch is off, the badge is hidden whatever the entry says.
        if (GameInitConfig.Instance.closeShopAdsRemove)
        {
            removeAdsFlag.SetActive(false);
        }
        else
        {
            removeAdsFlag.SetActive(_adGoldGood.removeAd);
        }
    }

    public void OnClick()
    {
        SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_STORE, AnalyticConstant.KEY_COIN, _adGoldGood.coin.ToString());
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        SDKBridge.GetInstance().BuyByProductId(_adGoldGood.id, OnFinishBuy);
    }

    private void OnFinishBuy(string pId)
    {
        GameData.isRMBPlayer = true;
        MonoSingleton<GameData>.Instance.AddGold(_adGoldGood.coin);
        if (!GameInitConfig.Instance.closeShopAdsRemove && _adGoldGood.removeAd)
        {
            MonoSingleton<GameData>.Instance.RemoveAds();
        }
        // Stops the shop from offering the ad reward on close.
        CoinShop.Instance.hasBuySomeThing = true;
        GetComponentInParent<GoodContainer>().Refresh();
    }
}

/*
 * Button for a gold-doubling offer that lasts a set number of days. Ownership is kept per index in
 * GameData and is also inferred from SDKBridge's restored product ids. RefreshStatus switches
 * between the price view and the owned view. Each purchase or restore also refreshes the enclosing
 * shop page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyDoubleBtt : MonoBehaviour
{
    [Header("SDKInfo中配置的内购ID序号")]
    public int pIdIndex;

    [Header("双倍的天数")]
    public float day;

    [Header("双倍的序号")]
    public int index;

    [Header("按钮动画")]
    public Aux_BtnAni ani;

    public Text Text_Time;

    public Text Text_Price;

    public Image Image_Button;

    public GameObject Go_Get;

    public Sprite bttImageSprite;

    public Color TextPriceColor;

    private void OnEnable()
    {
        string item = SDKInfo.Inst.product_coins[pIdIndex];
        // A product listed as restored is saved as owned before the view is drawn.
        if (SDKBridge.GetInstance()._restorePIds.Contains(item))
        {
            GameData.SetGoldDoublePurchased(index);
        }
        RefreshStatus();
    }

    private void RefreshStatus()
    {
        bool flag = GameData.IsGoldDoublePurchased(index) == 1;
        if (flag)
        {
            Text_Time.gameObject.SetActive(value: false);
            Go_Get.SetActive(value: true);
            Text_Price.gameObject.SetActive(value: false);
            Image_Button.sprite = bttImageSprite;
            // Owned offers disable both the image and its Button, so they can no longer be
            // clicked.
            Image_Button.enabled = false;
            Image_Button.transform.GetComponent<Button>().enabled = false;
        }
        else
        {
            Text_Time.gameObject.SetActive(value: false);
            Go_Get.SetActive(value: false);
            Text_Price.gameObject.SetActive(value: true);
            Text_Price.color = TextPriceColor;
            Image_Button.sprite = bttImageSprite;
        }
    }

    public void OnClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        string pId = SDKInfo.Inst.product_coins[pIdIndex];
        SDKBridge.GetInstance().BuyByProductId(pId, OnFinishBuy);
    }

    private void OnFinishBuy(string pId)
    {
        GameData.isRMBPlayer = true;
        // Adds the duration in seconds to the remaining doubling time. For example, day 1.5 adds
        // 129600.
        GameData.CoinRewardTimeLeftSeconds += (int)(day * 24f * 60f * 60f);
        GameData.SetGoldDoublePurchased(index);
        RefreshStatus();
        GetComponentInParent<GoodContainer>().Refresh();
        CoinShop.Instance.hasBuySomeThing = true;
    }

    public bool IsPurchased
    {
        get
        {
            // The offer counts as owned if either the saved flag or the restore list says so.
            if (GameData.IsGoldDoublePurchased(index) == 1)
            {
                return true;
            }
            string item = SDKInfo.Inst.product_coins[pIdIndex];
            if (SDKBridge.GetInstance()._restorePIds.Contains(item))
            {
                return true;
            }
            return false;
        }
    }

    public string PId => SDKInfo.Inst.product_coins[pIdIndex];

    public void Restore()
    {
        GameData.SetGoldDoublePurchased(index);
        RefreshStatus();
        // Unlike OnEnable, this path also refreshes the page layout and records a purchase.
        GetComponentInParent<GoodContainer>().Refresh();
        CoinShop.Instance.hasBuySomeThing = true;
    }
}

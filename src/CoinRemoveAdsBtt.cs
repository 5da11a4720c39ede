using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinRemoveAdsBtt : MonoBehaviour
{
    [Header("SDKInfo中配置的内购ID序号")]
    public int pIdIndex;

    public Aux_BtnAni bttAni;

    public Image[] bttImages;

    public Text[] bttTxtes;

    private void OnEnable()
    {
        if (MonoSingleton<GameData>.Instance.isAdsRemove || GameInitConfig.Instance.closeShopAdsRemove)
        {
            base.gameObject.SetActive(false);
            return;
        }
        base.gameObject.SetActive(true);
        Image[] array = bttImages;
        foreach (Image image in array)
        {
            Color color = image.color;
            color.a = 1f;
            image.color = color;
        }
        Text[] array2 = bttTxtes;
        foreach (Text text in array2)
        {
            Color color2 = text.color;
            color2.a = 1f;
            text.color = color2;
        }
        bttAni.ui_in(null);
    }

    public void OnClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        string text = SDKInfo.Inst.product_coins[pIdIndex];
        if (MonoSingleton<GameData>.Instance.isAdsRemove)
        {
            OnFinishBuy(text);
        }
        else
        {
            SDKBridge.GetInstance().BuyByProductId(text, OnFinishBuy);
        }
    }

    private void OnFinishBuy(string pId)
    {
        GameData.isRMBPlayer = true;
        MonoSingleton<GameData>.Instance.RemoveAds();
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
        CoinShop.Instance.hasBuySomeThing = true;
    }
}

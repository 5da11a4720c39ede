/*
 * Button that buys ad removal. It hides itself once ads are removed or the option is switched off,
 * and after a purchase it fades out before asking the enclosing GoodContainer to re-lay out.
 */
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
        // Full opacity is restored here because a previous purchase faded every image and text to
        // zero.
        foreach (Image image in bttImages)
        {
            Color color = image.color;
            color.a = 1f;
            image.color = color;
        }
        foreach (Text text in bttTxtes)
        {
            Color color = text.color;
            color.a = 1f;
            text.color = color;
        }
        bttAni.ui_in(null);
    }

    public void OnClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        string text = SDKInfo.Inst.product_coins[pIdIndex];
        // When ads are already removed, the store call is skipped and the completion path runs
        // directly.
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
        float fadeTime = 0.5f;
        foreach (Image target in bttImages)
        {
            target.DOFade(0f, fadeTime);
        }
        foreach (Text target in bttTxtes)
        {
            target.DOFade(0f, fadeTime);
        }
        // The container refresh and the deactivation wait until the 0.5 s fade has finished.
        Common_Expand.delayCall(this, delegate
        {
            GetComponentInParent<GoodContainer>().Refresh();
            base.gameObject.SetActive(false);
        }, fadeTime);
        // Recording a purchase keeps CoinShop from offering the ad reward panel when it closes.
        CoinShop.Instance.hasBuySomeThing = true;
    }
}

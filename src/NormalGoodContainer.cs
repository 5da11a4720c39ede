/*
 * Lays out the standard coin shop page: a row of gold-doubling offers above the coin packs, plus
 * optional remove-ads and ad-reward buttons. Awake gathers the buttons once. Each enable resets
 * the scroll position, sets the optional buttons, runs SetStatusGoldAndDay and starts a random
 * reveal of the visible buttons. SetStatusGoldAndDay is the shared layout step that Refresh,
 * Restore and OnFinishBuyDouble also reach. It locks or unlocks the doubling row by chapter
 * progress, hides the row once every offer is bought, and sets the scroll content height.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalGoodContainer : GoodContainer
{
    /// <summary>
    /// Top offset given to the coin packs when the doubling row is hidden; it is also counted in
    /// the content height in that case.
    /// </summary>
    public float noDoubleTopPadding;

    public float scrollContentHeightAdd;

    [SerializeField]
    private GameObject ActivePart;

    [SerializeField]
    private GameObject LockPart;

    public RectTransform buyGoldBttsRoot;

    public RectTransform dobuleBuyRoot;

    public ShopAdsRewardBtt adsRewardBtt;

    public RectTransform alwaysRemoveAdsBtt;

    public RectTransform scrollContent;

    private List<ShopBuyCoinBtt> buyGoldBtts = new List<ShopBuyCoinBtt>();

    private List<ShopBuyDoubleBtt> buyDoubleBtts = new List<ShopBuyDoubleBtt>();

    private List<GameObject> coinButtons = new List<GameObject>();

    public override void Refresh()
    {
        SetStatusGoldAndDay();
    }

    private void Awake()
    {
        ShopBuyDoubleBtt[] doubleBtts = dobuleBuyRoot.GetComponentsInChildren<ShopBuyDoubleBtt>();
        if (doubleBtts != null)
        {
            for (int i = 0; i < doubleBtts.Length; i++)
            {
                buyDoubleBtts.Add(doubleBtts[i]);
            }
        }
        // Only direct children that carry a ShopBuyCoinBtt are collected; other children are
        // ignored.
        for (int j = 0; j < buyGoldBttsRoot.childCount; j++)
        {
            ShopBuyCoinBtt coinBtt = buyGoldBttsRoot.GetChild(j).GetComponent<ShopBuyCoinBtt>();
            if (coinBtt != null)
            {
                buyGoldBtts.Add(coinBtt);
            }
        }
    }

    private void OnEnable()
    {
        scrollContent.anchoredPosition = new Vector2(-9f, -57.55f);
        if (MonoSingleton<GameData>.Instance.isAdsRemove || GameInitConfig.Instance.closeShopAdsRemove)
        {
            alwaysRemoveAdsBtt.gameObject.SetActive(false);
        }
        else
        {
            alwaysRemoveAdsBtt.gameObject.SetActive(true);
        }
        if (adsRewardBtt.CanShow())
        {
            adsRewardBtt.show();
        }
        else
        {
            adsRewardBtt.gameObject.SetActive(false);
        }
        // This runs before the loops below so that doubling buttons already hidden by the chapter
        // lock are left out of the reveal.
        SetStatusGoldAndDay();
        // Registers Restore so that a restored purchase reported through SDKBridge updates this
        // page.
        SDKBridge.GetInstance().SetRestoreFun(Restore);
        coinButtons.Clear();
        for (int i = 0; i < buyGoldBtts.Count; i++)
        {
            ShopBuyCoinBtt shopBuyCoinBtt = buyGoldBtts[i];
            // The animated child is hidden rather than the button itself, and the reveal coroutine
            // shows it again.
            coinButtons.Add(shopBuyCoinBtt.ani.gameObject);
            shopBuyCoinBtt.ani.gameObject.SetActive(false);
        }
        for (int j = 0; j < buyDoubleBtts.Count; j++)
        {
            ShopBuyDoubleBtt shopBuyDoubleBtt = buyDoubleBtts[j];
            if (shopBuyDoubleBtt.gameObject.activeSelf)
            {
                coinButtons.Add(shopBuyDoubleBtt.ani.gameObject);
                shopBuyDoubleBtt.ani.gameObject.SetActive(false);
            }
        }

        StartCoroutine(RandomShowButton(coinButtons));
    }

    private IEnumerator RandomShowButton(List<GameObject> buttons)
    {
        while (buttons.Count > 0)
        {
            // Same random reveal as the holiday page: one button every 0.05 s, consuming the list.
            int index = UnityEngine.Random.Range(0, buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.05f);
            buttons.RemoveAt(index);
        }
    }

    public void SetStatusGoldAndDay()
    {
        float contentHeight = 0f;
        // Before the configured chapter, the doubling offers are locked and their buttons are
        // hidden.
        if (MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex < SDKInfo.Inst.GoldX2StartChapter)
        {
            ActivePart.SetActive(false);
            LockPart.SetActive(true);
            for (int i = 0; i < buyDoubleBtts.Count; i++)
            {
                buyDoubleBtts[i].gameObject.SetActive(false);
            }
        }
        else
        {
            ActivePart.SetActive(true);
            LockPart.SetActive(false);
            bool flag = true;
            for (int j = 0; j < buyDoubleBtts.Count; j++)
            {
                ShopBuyDoubleBtt shopBuyDoubleBtt = buyDoubleBtts[j];
                shopBuyDoubleBtt.gameObject.SetActive(true);
                if (!shopBuyDoubleBtt.IsPurchased)
                {
                    flag = false;
                }
            }
            // The row is collapsed only when every offer is owned and the row is currently shown.
            // The coin packs then move up to the padding offset.
            if (flag && dobuleBuyRoot.gameObject.activeInHierarchy)
            {
                dobuleBuyRoot.gameObject.SetActive(false);
                Vector2 anchoredPosition = buyGoldBttsRoot.anchoredPosition;
                anchoredPosition.y = -noDoubleTopPadding;
                buyGoldBttsRoot.anchoredPosition = anchoredPosition;
            }
        }
        // Height example: row 200, packs 600, both optional buttons visible and an add of 40 gives
        // 840. With the row hidden and padding 30, the same values give 670.
        if (dobuleBuyRoot.gameObject.activeSelf)
        {
            contentHeight += dobuleBuyRoot.sizeDelta.y;
        }
        else
        {
            contentHeight += noDoubleTopPadding;
        }
        contentHeight += buyGoldBttsRoot.sizeDelta.y;
        if (MonoSingleton<GameData>.Instance.isAdsRemove || GameInitConfig.Instance.closeShopAdsRemove)
        {
            contentHeight -= alwaysRemoveAdsBtt.sizeDelta.y;
        }
        if (!adsRewardBtt.CanShow())
        {
            RectTransform rectTransform = (RectTransform)adsRewardBtt.transform;
            contentHeight -= rectTransform.sizeDelta.y;
        }
        else
        {
            // When the reward button may be shown, it is made visible and opaque again here.
            adsRewardBtt.show();
        }
        contentHeight += scrollContentHeightAdd;
        Vector2 sizeDelta = scrollContent.sizeDelta;
        sizeDelta.y = contentHeight;
        scrollContent.sizeDelta = sizeDelta;
    }

    private void Restore(string CoinId)
    {
        // Only the first doubling button with a matching product id is restored. The layout is
        // recomputed even if no button matched.
        for (int i = 0; i < buyDoubleBtts.Count; i++)
        {
            ShopBuyDoubleBtt shopBuyDoubleBtt = buyDoubleBtts[i];
            if (shopBuyDoubleBtt.PId == CoinId)
            {
                shopBuyDoubleBtt.Restore();
                break;
            }
        }
        SetStatusGoldAndDay();
    }

    public void OnFinishBuyDouble()
    {
        bool flag = true;
        for (int i = 0; i < buyDoubleBtts.Count; i++)
        {
            ShopBuyDoubleBtt shopBuyDoubleBtt = buyDoubleBtts[i];
            shopBuyDoubleBtt.gameObject.SetActive(true);
            if (!shopBuyDoubleBtt.IsPurchased)
            {
                flag = false;
            }
        }
        // When all offers are owned, the content position is lowered by the row height before
        // Refresh collapses the row.
        if (flag)
        {
            Vector2 anchoredPosition = scrollContent.anchoredPosition;
            anchoredPosition.y -= dobuleBuyRoot.sizeDelta.y;
            scrollContent.anchoredPosition = anchoredPosition;
        }
        Refresh();
    }
}

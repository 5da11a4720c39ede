/*
 * Lays out and animates the holiday shop page. On enable it gathers every holiday coin button
 * under the goods node and hides them, shows or hides the remove-ads and ad-reward buttons, and
 * sizes the scroll content. It then starts a coroutine that reveals the hidden buttons one at a
 * time in random order. Refresh is called by purchase buttons through the GoodContainer base, and
 * it only recomputes the content height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChristmasGoodContainer : GoodContainer
{
    public ShopAdsRewardBtt adsRewardBtt;

    public RectTransform RemoveAdsBtt;

    public RectTransform scrollContent;

    private RectTransform banner;

    private RectTransform goods;

    private List<ShopBuyCoinBtt_Christmas> randomShowObjects = new List<ShopBuyCoinBtt_Christmas>();

    private void Awake()
    {
        goods = transform.Find("shop_content/goods") as RectTransform;
        banner = scrollContent.Find("banner").GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        // Clearing first keeps buttons from being added twice when the page is enabled again. The
        // reveal coroutine also empties this same list as it runs.
        randomShowObjects.Clear();
        for (int i = 0; i < goods.childCount; i++)
        {
            ShopBuyCoinBtt_Christmas buyBtt = goods.GetChild(i).gameObject.GetComponent<ShopBuyCoinBtt_Christmas>();
            if (buyBtt != null)
            {
                randomShowObjects.Add(buyBtt);
                buyBtt.gameObject.SetActive(false);
            }
        }
        if (MonoSingleton<GameData>.Instance.isAdsRemove || GameInitConfig.Instance.closeShopAdsRemove)
        {
            RemoveAdsBtt.gameObject.SetActive(false);
        }
        else
        {
            RemoveAdsBtt.gameObject.SetActive(true);
        }
        if (adsRewardBtt.CanShow())
        {
            adsRewardBtt.show();
        }
        else
        {
            adsRewardBtt.gameObject.SetActive(false);
        }
        updateHeight();
        StartCoroutine(RandomShowButton(randomShowObjects));
    }

    private IEnumerator RandomShowButton(List<ShopBuyCoinBtt_Christmas> buttons)
    {
        while (buttons.Count > 0)
        {
            // Each pass shows a random remaining button, waits 0.05 s and removes it from the
            // list. With 10 buttons the last one appears after about 0.45 s, and the passed list
            // is empty when the coroutine ends.
            int index = Random.Range(0, buttons.Count);
            buttons[index].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.05f);
            buttons.RemoveAt(index);
        }
    }

    private void updateHeight()
    {
        // Height is banner plus goods plus a 50 margin, minus the height of each optional button
        // that is hidden. For example, banner 300 and goods 900 with both 120-high buttons hidden
        // gives 1250 − 240 = 1010.
        float contentHeight = banner.sizeDelta.y + goods.sizeDelta.y + 50f;
        if (MonoSingleton<GameData>.Instance.isAdsRemove || GameInitConfig.Instance.closeShopAdsRemove)
        {
            contentHeight -= RemoveAdsBtt.sizeDelta.y;
        }
        if (!adsRewardBtt.CanShow())
        {
            RectTransform rectTransform = (RectTransform)adsRewardBtt.transform;
            contentHeight -= rectTransform.sizeDelta.y;
        }
        Vector2 sizeDelta = scrollContent.sizeDelta;
        sizeDelta.y = contentHeight;
        scrollContent.sizeDelta = sizeDelta;
    }

    public override void Refresh()
    {
        updateHeight();
    }
}

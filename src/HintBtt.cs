/*
 * Handles clicks on the hint button and keeps its badge in step with the player's hint resources.
 * A click first uses a free hint if any remain; otherwise it opens the coin shop when gold is
 * below the hint cost, or deducts the cost and reveals a hint. After enough clicks it may also
 * show an interstitial ad. Refresh then chooses which badge to show and restarts a coroutine that
 * wobbles that badge at random intervals. The click counter and the ad flag persist across clicks,
 * and Clear resets them each time the button is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

// ReSharper disable once CheckNamespace
public class HintBtt : MonoBehaviour, IPointerClickHandler
{
    public Text freeTxt;

    public Image goldHintImg;

    public Image adsHintImg;

    public Image vipHintImg;

    /// <summary>
    /// Counts clicks that reached the hint logic, including free hints and clicks that opened the
    /// shop. Compared against SDKInfo.Inst.HintTimesAdsShow to decide when to show an interstitial.
    /// </summary>
    private int _clickCount;
    /// <summary>
    /// Set when an interstitial is shown; Clear uses it to decide whether to zero the counter.
    /// </summary>
    private bool _hasShowAds;


    /// <summary>
    /// The badge that Image_Hint_Move wobbles; stays null until ShowAdsTip runs.
    /// </summary>
    private Image _currentImg;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_HINT);

        // Stopping by string name only affects a coroutine that was started by that same string.
        MonoSingleton<WordsManager>.Instance.StopCoroutine("WaitHintShine");
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

        // Does nothing, not even counting the click, once every character has already been hinted.
        if (CreateGameLevel.Instance.unhintCharCount() <= 0)
            return;

        if (GameData.FreeHintTimes > 0)
        {
            GameData.FreeHintTimes--;

            MonoSingleton<LevelSounds>.Instance.PlayAudio("hint");
            CreateGameLevel.Instance.CreateHintWordIndex();
        }
        else
        {
            int gold_value = MonoSingleton<GameData>.Instance.GetGoldValue();

            if (gold_value < GameInitConfig.Instance.hintCost)
            {
                CoinShop.Instance.Show(true);
                // Runs the CoinButton group-in animation 0.01 s after the shop opens rather than
                // in the same call.
                this.delayCall(() => { Aux_BtnAni.grpIn("CoinButton", null); }, 0.01f);
            }
            else
            {
                MonoSingleton<LevelSounds>.Instance.PlayAudio("hint");

                if (SDKBridge.GetInstance().HintAd())
                {
                    if (!MonoSingleton<GameData>.Instance.isAdsRemove)
                    {
                        // Example with HintTimesAdsShow = 3: the counter reaches 3 on the fourth
                        // paid click, the ad shows, the counter resets to 0, and the increment
                        // below makes it 1.
                        if (_clickCount >= SDKInfo.Inst.HintTimesAdsShow)
                        {
                            _hasShowAds = true;
                            _clickCount = 0;
                            AdProviderCaptain.getInstance().ShowAds_Interstitial_Immedicately();
                            SDKBridge.GetInstance()
                                .Analytic(AnalyticConstant.INTERSTITIAL_LEVEL_HINT);
                            Debug.Log("show inter " + _clickCount);
                        }
                    }
                }

                // Gold is deducted whether or not an ad was shown.
                MonoSingleton<GameData>.Instance.AddGold(-GameInitConfig.Instance.hintCost);

                CreateGameLevel.Instance.CreateHintWordIndex();
            }
        }

        _clickCount++;

        Refresh();
    }

    private void OnEnable()
    {
        Clear();
        Debug.Log("Hint btt  onEnable");
    }

    public void Clear()
    {
        // The counter is zeroed only when an ad has been shown since the last Clear, so partial
        // progress toward the next ad survives re-enabling.
        if (_hasShowAds)
        {
            _clickCount = 0;
        }

        _hasShowAds = false;

        Refresh();
    }

    private void Refresh()
    {
        if (GameData.FreeHintTimes > 0)
        {
            goldHintImg.gameObject.SetActive(false);
            adsHintImg.gameObject.SetActive(false);
            vipHintImg.gameObject.SetActive(false);
            freeTxt.gameObject.SetActive(true);
            freeTxt.text = "x" + GameData.FreeHintTimes;
        }
        else
        {
            ShowAdsTip();
        }

        // Stopping before starting keeps a single wobble loop running, even though Refresh is
        // called after every click.
        StopCoroutine("Image_Hint_Move");
        StartCoroutine("Image_Hint_Move");
    }

    private void ShowAdsTip()
    {
        freeTxt.gameObject.SetActive(false);
        goldHintImg.gameObject.SetActive(false);
        adsHintImg.gameObject.SetActive(false);
        vipHintImg.gameObject.SetActive(false);

        // When free hints are used up, a valid VIP shows the VIP badge and everyone else sees the
        // gold badge. The ads badge is always left hidden here.
        if (MonoSingleton<GameData>.Instance.VipData.valid)
        {
            vipHintImg.gameObject.SetActive(true);
            _currentImg = vipHintImg;
            return;
        }

        goldHintImg.gameObject.SetActive(true);
        _currentImg = goldHintImg;
    }

    private void showVipTip()
    {
        freeTxt.gameObject.SetActive(false);
        goldHintImg.gameObject.SetActive(false);
        adsHintImg.gameObject.SetActive(false);
        vipHintImg.gameObject.SetActive(false);

        vipHintImg.gameObject.SetActive(true);
        _currentImg = vipHintImg;
    }

    IEnumerator Image_Hint_Move()
    {
        // The integer overload of Random.Range excludes its upper bound, so the wait is a whole
        // number of seconds from 8 to 15.
        yield return new WaitForSeconds(Random.Range(8, 16));
        if (_currentImg != null)
        {
            _currentImg.transform.DOPunchRotation(new Vector3(0, 0, 8.0f), 3, 2);
        }

        // Restarts itself by name, so the loop continues until Refresh or the object stops it.
        this.StartCoroutine("Image_Hint_Move");
    }
}

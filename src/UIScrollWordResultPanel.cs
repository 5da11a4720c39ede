/*
 * Runs the result screen of the scroll-word mini game. Show totals the gold for the selected words
 * and reveals the ribbon, coin, tip, background effect and buttons on a timed schedule. The
 * buttons then lead to claiming the gold as flying coins, playing again or quitting. Closing goes
 * through DoClose, which plays the exit animations and deactivates the panel.
 * UIEventSystem.EnableInput is turned off during each transition and back on by a delayed or
 * completion callback.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIScrollWordResultPanel : MonoBehaviour
{
    public GameObject scaler;
    public Text addGoldTxt;
    public GameObject goldValueTip;
    public GameObject goldImage;
    public Transform goldPos;
    public GameObject caidai;
    public Transform giftAniPos;
    public AnimationCurve goldFlyCurve;
    [NonSerialized] public UIScrollWordPanel panel;
    public RectTransform dropList;
    public Aux_BtnAni claimBtt;
    public Aux_BtnAni quitBtt;
    public Aux_BtnAni playBtt;
    public Animation tipAni;
    public Aux_BtnAni dropTitleAni;
    public GameObject backGround;
    public Text playBttTxt;
    public SkeletonAnimation bgEffectAni;
    private bool isDrop;
    private const string BTT_TAG = "ScrollWordBtt";
    /// <summary>
    /// Total computed by Show and paid out by OkBtt.
    /// </summary>
    private int _rewardGold;
    public bool debug;
    public bool debugFlyGold;
    
    private void Awake()
    {
        RectTransform rect = (RectTransform)quitBtt.transform;
        // The quit button's designed x is saved before any centering, so RandomShowQuitAndPlayBtt
        // can restore it when both buttons are shown.
        _quitBttOldPosX = rect.anchoredPosition.x;
    }

    private void Update()
    {
        // Inspector toggles for testing: each fires once and clears itself; the coin test flies
        // 100 coins with the double flag set.
        if (debug)
        {
            debug = false;
            DoClose();
        }

        if (debugFlyGold)
        {
            debugFlyGold = false;
            CreateLargeCoins(true, 100, null);
        }
    }


    public void Show()
    {
        Glb<SndMgr>.Inst.stopBgm(false);
        LevelSounds.Instance.PlayAudio("win");
        UIMovement.GetInstance().UI_MyMoveIn(scaler);
        AdProviderCaptain.getInstance().ShowAds_SmallBanner();
        claimBtt.gameObject.SetActive(false);
        quitBtt.gameObject.SetActive(false);
        playBtt.gameObject.SetActive(false);
        caidai.SetActive(false);
        goldImage.SetActive(false);
        tipAni.gameObject.SetActive(false);
        bgEffectAni.gameObject.SetActive(false);
        int gold = 0;
        // The reward is looked up per word by its letter count and summed; e.g. CAT and TREE give
        // GetRewardByLetterLength(3) + GetRewardByLetterLength(4).
        for (int i = 0; i < panel.selectedPanel.AllSelectedWords.Count; i++)
        {
            string word = panel.selectedPanel.AllSelectedWords[i];
            int singleGold = ScrollWordConfig.Instance.GetRewardByLetterLength(word.Length);
            gold += singleGold;
        }

        _rewardGold = gold;
        addGoldTxt.text = "+" + gold;
        InitVictoryAni();
        dropTitleAni.ui_in();
        // Staged reveal: ribbon and coin at 0.5 s, background effect at 0.8 s, tip and buttons at
        // 1.1 s.
        this.delayCall(() =>
        {
            caidai.SetActive(true);
            goldImage.SetActive(true);
            SectionCoinAni(true);
        }, 0.5f);
        this.delayCall(() =>
        {
            tipAni.gameObject.SetActive(true);
            tipAni.Play("UI_ScrollWordGoldTip_show");
        }, 1.1f);
        this.delayCall(() =>
        {
            bgEffectAni.gameObject.SetActive(true);
            var render = bgEffectAni.GetComponent<MeshRenderer>();
            // The renderer stays off for 0.01 s, across the SetAnimation call below, so the effect
            // is first drawn on its rc track; when rc completes, xh loops.
            render.enabled = false;
            this.delayCall(() => { render.enabled = true; }, 0.01f);
            var trackEntry = bgEffectAni.AnimationState.SetAnimation(0, "rc", false);
            trackEntry.Complete += (obj =>
            {
                bgEffectAni.AnimationState.SetAnimation(0, "xh", true);
            });
        }, 0.8f);
        this.delayCall(() =>
        {
            // With gold to claim only the claim button appears; with none, quit and play are shown
            // straight away.
            if (gold > 0)
            {
                claimBtt.gameObject.SetActive(true);
                claimBtt.ui_in();
            }
            else
            {
                UpdatePlayBttTxt();
                quitBtt.gameObject.SetActive(true);
                RandomShowQuitAndPlayBtt();
            }
        }, 1.1f);
    }

    private float _quitBttOldPosX;

    /// <summary>
    /// Shows quit and play according to which ones are active. With both, quit goes back to its
    /// saved x and the two appear in random order, the second 0.2 s after the first
    /// (Random.Range(0, 2) returns 0 or 1, so 50/50). With quit alone it is centred at x = 0. If
    /// quit is inactive, only play gets ui_in.
    /// </summary>
    private void RandomShowQuitAndPlayBtt()
    {
        if (quitBtt.gameObject.activeSelf)
        {
            if (playBtt.gameObject.activeSelf)
            {
                RectTransform rect = (RectTransform)quitBtt.transform;
                Vector2 pos = rect.anchoredPosition;
                pos.x = _quitBttOldPosX;
                rect.anchoredPosition = pos;
                // Both are hidden first so the chosen button appears on its own before the other.
                quitBtt.gameObject.SetActive(false);
                playBtt.gameObject.SetActive(false);
                if (Random.Range(0, 2) == 0)
                {
                    quitBtt.gameObject.SetActive(true);
                    quitBtt.ui_in();
                    this.delayCall(() =>
                    {
                        playBtt.gameObject.SetActive(true);
                        playBtt.ui_in();
                    }, 0.2f);
                }
                else
                {
                    playBtt.gameObject.SetActive(true);
                    playBtt.ui_in();
                    this.delayCall(() =>
                    {
                        quitBtt.gameObject.SetActive(true);
                        quitBtt.ui_in();
                    }, 0.2f);
                }
            }
            else
            {
                RectTransform rect = (RectTransform)quitBtt.transform;
                Vector2 pos = rect.anchoredPosition;
                pos.x = 0; 
                rect.anchoredPosition = pos;
                quitBtt.ui_in();
            }
           
        }
        else
        {
           
            playBtt.ui_in();
        }
    }

    public void OkBtt()
    {
        // Input stays off until the coin flight's end callback runs; the claim button gets ui_out
        // while quit and play return at 0.25 s.
        UIEventSystem.EnableInput = false;
        LevelSounds.Instance.PlayAudio("btn_click");
        AdProviderCaptain.getInstance().ShowAds_Interstitial_Immedicately();
        SDKBridge.GetInstance().Analytic(AnalyticConstant.INTERSTITIAL_SMALL_GAME_LEVEL_PASS);
        claimBtt.ui_out();
        this.delayCall(() => { claimBtt.gameObject.SetActive(false); }, 0.3f);
        this.delayCall(() =>
        {
            quitBtt.gameObject.SetActive(true);
            // Play's active state must be set before RandomShowQuitAndPlayBtt, which branches on
            // it.
            UpdatePlayBttTxt();
            RandomShowQuitAndPlayBtt();
        }, 0.25f);
        CreateLargeCoins(GameData.isGoldDouble, _rewardGold, () => { UIEventSystem.EnableInput = true; });
    }

    public void Hide()
    {
        UIMovement.GetInstance().UI_MyMoveOut(scaler);
        this.delayCall(() => { gameObject.SetActive(false); }, 0.3f);
    }
    
    private void OnEnable()
    {
        // Reset so the first ToggleDropList after enabling opens the list.
        isDrop = false;
    }

    private void UpdatePlayBttTxt()
    {
        if (ScrollWordData.Data.nowCount > 0)
        {
            playBtt.gameObject.SetActive(true);
            // The label shows the remaining count over the per-refresh count, e.g. 2/5; with no
            // plays left the play button is hidden.
            playBttTxt.text = ScrollWordData.Data.nowCount + "/" + ScrollWordConfig.Instance.countPerRefresh;
        }
        else
        {
            playBtt.gameObject.SetActive(false);
        }
    }

    public void ToggleDropList()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        UIEventSystem.EnableInput = false;
        // Closing calls ui_in on the claim button and reshows quit and play, then scales the list
        // to zero height. Opening calls ui_out on every active button and scales the list to full
        // height. DOKill first stops a half-finished scale tween so quick toggles do not overlap.
        if (isDrop)
        {
            isDrop = false;
            if (claimBtt.gameObject.activeSelf)
            {
                claimBtt.ui_in();
            }

            RandomShowQuitAndPlayBtt();
            dropList.DOKill();
            dropList.DOScaleY(0, 0.3f);
        }
        else
        {
            isDrop = true;
            if (claimBtt.gameObject.activeSelf)
            {
                claimBtt.ui_out();
            }

            if (quitBtt.gameObject.activeSelf)
            {
                quitBtt.ui_out();
            }

            if (playBtt.gameObject.activeSelf)
            {
                playBtt.ui_out();
            }

            dropList.DOKill();
            dropList.DOScaleY(1, 0.3f);
        }

        // Input is off for the 0.3 s the scale tween takes.
        this.delayCall(() => { UIEventSystem.EnableInput = true; }, 0.3f);
    }

    public void Quit()
    {
        UIEventSystem.EnableInput = false;
        LevelSounds.Instance.PlayAudio("btn_click");
        DoClose();
        // Waits 0.3 s after DoClose before exiting the scroll-word panel; input comes back only
        // when Exit's callback runs.
        this.delayCall(() =>
        {
            PausedUIManager manager = PausedPanel.Instance.UIManager;
            UIScrollWordPanel.Instance.Exit(() =>
            {
                UIEventSystem.EnableInput = true;
                ExtraPlayPanel.Instance.quiteAction.Invoke();
            });
        }, 0.3f);
    
    }

    private void DoClose()
    {
        tipAni.Play("UI_ScrollWordGoldTip_hide");
        SectionCoinAni(false);
        AdProviderCaptain.getInstance().HideAds_Banner();
        if (playBtt.gameObject.activeSelf)
        {
            playBtt.ui_out();
        }

        if (claimBtt.gameObject.activeSelf)
        {
            claimBtt.ui_out();
        }

        if (quitBtt.gameObject.activeSelf)
        {
            quitBtt.ui_out();
        }

        // After 0.3 s the title gets ui_out and MyDotweenAdd.FadeTo runs on the background (target
        // 0, 0.3 s). Its completion callback sets the CanvasGroup alpha back to 1 so the next
        // showing starts opaque, then deactivates the panel.
        this.delayCall(() =>
        {
            tipAni.gameObject.SetActive(false);
            dropTitleAni.ui_out();
            MyDotweenAdd.FadeTo(backGround, 0, 0.3f, Ease.Linear);
            MyDotweenAdd.FadeTo(backGround, 0, 0.3f, Ease.Linear, () =>
            {
                backGround.GetComponent<CanvasGroup>().alpha = 1;
                gameObject.SetActive(false);
            });
        }, 0.3f);
    }

    public void ContinuePlay()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        if (ScrollWordData.Data.nowCount > 0)
        {
            UIEventSystem.EnableInput = false;
            DoClose();
            // 0.6 s is DoClose's 0.3 s delay plus its 0.3 s fade, so the next round begins after
            // the panel has closed.
            this.delayCall(() =>
            {
                UIScrollWordPanel.Instance.ReadyAndBegin();
                UIEventSystem.EnableInput = true;
            }, 0.6f);
        }
    }

    private void SectionCoinAni(bool show)
    {
        float dur = 0.5f;
        // Showing pops the ribbon and coin from scale 0 to 1 over 0.5 s; hiding shrinks both and
        // deactivates them once the coin's tween completes.
        if (show)
        {
            caidai.SetActive(true);
            caidai.transform.localScale = Vector3.zero;
            caidai.transform.DOScale(1, dur);
            goldImage.gameObject.SetActive(true);
            goldImage.transform.localScale = Vector3.zero;
            goldImage.transform.DOScale(1, dur);
            goldValueTip.SetActive(true);
            LevelSounds.Instance.PlayAudio("win_star_show");
        }
        else
        {
            caidai.transform.DOScale(0, dur);
            goldImage.transform.DOScale(0, dur).OnComplete(() =>
            {
                goldImage.gameObject.SetActive(false);
                caidai.gameObject.SetActive(false);
            });
        }
    }

    private void InitVictoryAni()
    {
        Transform pickEffect = PoolMaster.GetInstance()
            .SpawnItem(PoolType.PSGift, giftAniPos.position, Quaternion.identity);
        // The pooled effect is reset to unit scale, and every child renderer gets sorting order 6
        // so it draws in a fixed order against the panel.
        pickEffect.transform.localScale = Vector3.one;
        Renderer[] renders = pickEffect.GetComponentsInChildren<Renderer>();
        foreach (Renderer re in renders)
        {
            re.sortingOrder = 6;
        }
    }

    private void CreateLargeCoins(bool isDouble, int goldCount, Action endCall = null)
    {
        // endCall is passed on unchanged; in OkBtt it is what turns input back on.
        UIFlyGoldUItil.CreateFlyCoins(isDouble, goldImage.transform, goldPos.position, goldCount, goldFlyCurve, endCall, 15);
    }
}

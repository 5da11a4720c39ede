/*
 * Drives the results panel shown after a word round: it plays staged entry effects, awards gold,
 * and offers claim, quit or play-again buttons. Show sets the reward to the word count times
 * rewardPerWord and stores it in _rewardGold for OkBtt. It then uses delayCall at 0.5, 0.8 and 1.1
 * s to bring in the ribbon and coin, the background effect, the tip and the buttons. OkBtt flies
 * the coins and swaps to quit/play. Quit and ContinuePlay both run DoClose before handing control
 * back to the owning panel. UIEventSystem.EnableInput is turned off during these transitions and
 * turned back on in their completion callbacks.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PingWordResultPanel : MonoBehaviour
{
    public GameObject scaler;

    public Text addGoldTxt;

    public Text wordCountTxt;

    public GameObject goldValueTip;

    public GameObject goldImage;

    public Transform goldPos;

    public GameObject caidai;

    public Transform giftAniPos;

    public AnimationCurve goldFlyCurve;

    [NonSerialized]
    public PingWordPanel panel;

    public Aux_BtnAni claimBtt;

    public Aux_BtnAni quitBtt;

    public Aux_BtnAni playBtt;

    public Animation tipAni;

    public Aux_BtnAni dropTitleAni;

    public GameObject backGround;

    public Text playBttTxt;

    public Spine.Unity.SkeletonAnimation bgEffectAni;

    /// <summary>
    /// Reset on enable but not read anywhere in this class.
    /// </summary>
    private bool isDrop;

    private int _rewardGold;

    public bool debug;

    public bool debugFlyGold;

    private float _quitBttOldPosX;

    private void Awake()
    {
        RectTransform t = quitBtt.transform as RectTransform;
        // Stores the designed x of the quit button so RandomShowQuitAndPlayBtt can restore it
        // after centering the button alone.
        _quitBttOldPosX = t.anchoredPosition.x;
    }

    // Update is called once per frame
    private void Update()
    {
        // Inspector toggles that clear themselves, so each tick fires the action exactly once.
        if (debug)
        {
            debug = false;
            DoClose();
        }

        if (debugFlyGold)
        {
            debugFlyGold = false;
            // Test flight of 100 coins with doubling on.
            CreateLargeCoins(true, 100);
        }
    }

    public void Show()
    {
        Glb<SndMgr>.Inst.stopBgm(false);
        MonoSingleton<LevelSounds>.Instance.PlayAudio("win");

        UIMovement.GetInstance().UI_MyMoveIn(scaler);
        AdProviderCaptain.getInstance().ShowAds_SmallBanner();

        // Hides every button and effect first, so the delayed calls below reveal them in a fixed
        // order no matter what state the last round left.
        claimBtt.gameObject.SetActive(false);
        quitBtt.gameObject.SetActive(false);
        playBtt.gameObject.SetActive(false);
        caidai.SetActive(false);
        goldImage.SetActive(false);
        tipAni.gameObject.SetActive(false);
        bgEffectAni.gameObject.SetActive(false);

        int wordCount = panel.countShow.WordCount;
        // For example, 7 words with rewardPerWord 5 gives 35, which appears as "+35" and is later
        // used by OkBtt.
        int gold = wordCount * PingWordConfig.Instance.rewardPerWord;
        _rewardGold = gold;


        addGoldTxt.text = "+" + gold;
        wordCountTxt.text = wordCount + "";

        InitVictoryAni();

        dropTitleAni.ui_in();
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
            // Keeps the skeleton hidden until 0.01 s after activation, after the SetAnimation call
            // below has already run.
            render.enabled = false;
            this.delayCall(() => { render.enabled = true; }, 0.01f);
            // Plays "rc" once, then loops "xh" when it completes.
            bgEffectAni.AnimationState.SetAnimation(0, "rc", false).Complete += obj =>
            {
                bgEffectAni.AnimationState.SetAnimation(0, "xh", true);
            };
        }, 0.8f);

        this.delayCall(() =>
        {
            // A zero reward, for example from no words, skips the claim step and goes straight to
            // quit/play.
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
        }
            , 1.1f);
    }

    private void RandomShowQuitAndPlayBtt()
    {
        // With both buttons active, it restores the quit button's stored x, hides both, and with
        // even odds brings one in 0.2 s before the other. With only quit active, it centers quit
        // at x = 0. With quit inactive, only play animates.
        if (quitBtt.gameObject.activeSelf)
        {
            if (playBtt.gameObject.activeSelf)
            {
                RectTransform tran = quitBtt.transform as RectTransform;
                Vector2 posVec2 = tran.anchoredPosition;
                posVec2.x = _quitBttOldPosX;
                tran.anchoredPosition = posVec2;

                quitBtt.gameObject.SetActive(false);
                playBtt.gameObject.SetActive(false);

                // The integer Random.Range(0, 2) returns 0 or 1, giving a 50/50 order.
                if (Random.Range(0, 2) == 0)
                {
                    quitBtt.gameObject.SetActive(true);
                    quitBtt.ui_in();
                    this.delayCall(() =>
                    {
                        playBtt.gameObject.SetActive(true);
                        playBtt.ui_in();
                    }, .2f);
                }
                else
                {
                    playBtt.gameObject.SetActive(true);
                    playBtt.ui_in();
                    this.delayCall(() =>
                    {
                        quitBtt.gameObject.SetActive(true);
                        quitBtt.ui_in();
                    }, .2f);
                }
            }
            else
            {
                RectTransform tran = quitBtt.transform as RectTransform;
                Vector2 posVec2 = tran.anchoredPosition;
                posVec2.x = 0;
                tran.anchoredPosition = posVec2;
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
        // Input stays off until the coin flight's end callback re-enables it.
        UIEventSystem.EnableInput = false;
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        AdProviderCaptain.getInstance().ShowAds_Interstitial_Immedicately();
        SDKBridge.GetInstance().Analytic(AnalyticConstant.INTERSTITIAL_SMALL_GAME_LEVEL_PASS);

        claimBtt.ui_out();
        this.delayCall(() => { claimBtt.gameObject.SetActive(false); }, 0.3f);
        // Runs at 0.25 s, slightly before the claim button is deactivated at 0.3 s, so the
        // replacement buttons start entering while claim is still leaving.
        this.delayCall(() =>
        {
            quitBtt.gameObject.SetActive(true);
            UpdatePlayBttTxt();
            RandomShowQuitAndPlayBtt();
        }, 0.25f);

        CreateLargeCoins(GameData.isGoldDouble, _rewardGold, () => { UIEventSystem.EnableInput = true; });
    }

    public void Hide()
    {
        UIMovement.GetInstance().UI_MyMoveOut(scaler);
        this.delayCall(() => { this.gameObject.SetActive(false); }, 0.3f);
    }

    private void OnEnable()
    {
        isDrop = false;
    }


    private void UpdatePlayBttTxt()
    {
        // Shows the remaining plays against countPerRefresh, for example "2/5", or hides the play
        // button when none remain.
        if (PingWordData.Data.nowCount > 0)
        {
            playBtt.gameObject.SetActive(true);
            playBttTxt.text = PingWordData.Data.nowCount + "/" + PingWordConfig.Instance.countPerRefresh;
        }
        else
        {
            playBtt.gameObject.SetActive(false);
        }
    }

    public void Quit()
    {
        UIEventSystem.EnableInput = false;
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

        // DoClose needs about 0.6 s in total: a 0.3 s delay, then a 0.3 s fade. panel.Exit starts
        // midway through, and input stays off until Exit calls back.
        DoClose();

        this.delayCall(() =>
        {
            var mngr = PausedPanel.Instance.UIManager;
            panel.Exit(() =>
            {
                UIEventSystem.EnableInput = true;
                ExtraPlayPanel.Instance.quiteAction();
            });
        }, 0.3f);
    }


    private void DoClose()
    {
        tipAni.Play("UI_ScrollWordGoldTip_hide");
        SectionCoinAni(false);
        AdProviderCaptain.getInstance().HideAds_Banner();

        // Only buttons that are currently active animate out.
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

        this.delayCall(() =>
        {
            tipAni.gameObject.SetActive(false);
            dropTitleAni.ui_out();

            MyDotweenAdd.FadeTo(backGround, 0, 0.3f, Ease.Linear, null);
            // When the fade completes, the CanvasGroup alpha is put back to 1 so the next Show
            // starts opaque, and then the panel is deactivated.
            MyDotweenAdd.FadeTo(backGround, 0, 0.3f, Ease.Linear, () =>
            {
                backGround.gameObject.GetComponent<CanvasGroup>().alpha = 1;
                this.gameObject.SetActive(false);
            });
        }, 0.3f);
    }

    public void ContinuePlay()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // Does nothing when no plays remain; the play button is hidden in that case anyway.
        if (PingWordData.Data.nowCount > 0)
        {
            UIEventSystem.EnableInput = false;
            DoClose();

            // The 0.6 s delay matches DoClose's 0.3 s wait plus 0.3 s fade before the next round
            // begins.
            this.delayCall(() =>
            {
                panel.ReadyAndBegin();
                UIEventSystem.EnableInput = true;
            }, 0.6f);
        }
    }


    private void SectionCoinAni(bool show)
    {
        float aniTime = 0.5f;

        // Showing scales the ribbon and coin from 0 to 1 over 0.5 s. Hiding scales them to 0 and
        // deactivates both only after the coin tween finishes. goldValueTip is switched on here
        // but never switched off.
        if (show)
        {
            caidai.SetActive(true);
            caidai.transform.localScale = Vector3.zero;
            caidai.transform.DOScale(1, aniTime);

            goldImage.gameObject.SetActive(true);
            goldImage.transform.localScale = Vector3.zero;
            goldImage.transform.DOScale(1, aniTime);

            goldValueTip.SetActive(true);

            MonoSingleton<LevelSounds>.Instance.PlayAudio("win_star_show");
        }
        else
        {
            caidai.transform.DOScale(0, aniTime);
            goldImage.transform.DOScale(0, aniTime).OnComplete(() =>
            {
                goldImage.gameObject.SetActive(false);
                caidai.gameObject.SetActive(false);
            });
        }
    }

    private void InitVictoryAni()
    {
        // Spawns a pooled PSGift at giftAniPos and raises every child renderer to sorting order 6.
        Transform trans = PoolMaster.GetInstance().SpawnItem(PoolType.PSGift, giftAniPos.position, Quaternion.identity);

        trans.transform.localScale = Vector3.one;
        Renderer[] rendererCom = trans.GetComponentsInChildren<Renderer>();
        foreach (Renderer render in rendererCom)
        {
            render.sortingOrder = 6;
        }
    }


    private void CreateLargeCoins(bool isDouble, int goldCount, Action endCall = null)
    {
        UIFlyGoldUItil.CreateFlyCoins(isDouble, goldImage.transform, goldPos.position, goldCount, goldFlyCurve,
            endCall, 15);
    }
}

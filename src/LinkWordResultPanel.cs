/*
 * Runs the end-of-round reward screen. Show sets the reward to the found-word count times the
 * per-word reward, then brings in the title, ribbon, coin icon, tip and background effect on
 * staggered delays. It then shows either a claim button or the quit/play buttons. Claiming flies
 * coins to a target and then reveals quit/play. Quit and ContinuePlay both run DoClose, then after
 * a delay either leave the panel or start another round. Input is switched off during these
 * transitions and switched back on in their completion callbacks. The panel field must be set
 * before Show is called.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 单词结算视图
/// </summary>
public class LinkWordResultPanel : MonoBehaviour
{
    public GameObject scaler;
    public Text addGoldTxt;
    public Text wordCountTxt;
    public GameObject goldValueTip;
      
    public GameObject goldImage;//人民币图片
    public Transform goldPos;//最终加到的地方
    public GameObject caidai;//彩带
    public Transform giftAniPos;
    public AnimationCurve goldFlyCurve;
    [NonSerialized]
    public LinkPictureWordPanel panel;

    public Aux_BtnAni claimBtt;//领取按钮
    public Aux_BtnAni quitBtt;
    public Aux_BtnAni playBtt;
    public Animation tipAni;
    public Aux_BtnAni dropTitleAni;//弹出消失title动画
    public GameObject backGround;
    public Text playBttTxt;
    public Spine.Unity.SkeletonAnimation bgEffectAni;
    private const string BTT_TAG = "ScrollWordBtt";
    private bool isDrop = false;
    /// <summary>
    /// Holds the quit button's designed horizontal anchor, so it can be restored after the button
    /// has been centred for being shown alone.
    /// </summary>
    private float _quitBttOldPosX;
    /// <summary>
    /// Set in Show and read by OkBtt, so the coins that fly match the amount displayed.
    /// </summary>
    private int _rewardGold;//领取的奖励钱数

    /// <summary>
    /// Inspector toggles checked each frame in Update; each one resets itself after firing once.
    /// </summary>
    public bool debug = false;
    public bool debugFlyGold = false;
    
    private void Awake()
    {
        // Captured in Awake, before RandomShowQuitAndPlayBtt can move the button to x = 0.
        RectTransform trans = (RectTransform)quitBtt.transform;
        _quitBttOldPosX = trans.anchoredPosition.x;
    }
    private void Update()
    {
        if (debug)
        {
            debug = false;
            DoClose();
        }
        if (debugFlyGold)
        {
            debugFlyGold = false;
            CreateLargeCoins(true, 100);
        }
    }
    
    public void Show()
    {
        Glb<SndMgr>.Inst.stopBgm();  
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
        // For example, 7 words with rewardPerWord 10 give 70, shown as "+70". Zero words give 0,
        // which later takes the branch without a claim button.
        int gold = panel.TotalWordCount * LinkPictureWordConfig.Instance.rewardPerWord;
        _rewardGold = gold;
        addGoldTxt.text = "+"+gold;
        wordCountTxt.text = $"{panel.TotalWordCount}";
        InitVictoryAni();
        dropTitleAni.ui_in();
        // Order of the delays: ribbon and coin icon at 0.5s, background effect at 0.8s, then tip
        // and buttons together at 1.1s.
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
            MeshRenderer render = bgEffectAni.GetComponent<MeshRenderer>();
            // Keeps the newly activated effect hidden for 0.01s, so it only appears once the "rc"
            // animation has been applied.
            render.enabled = false;
            this.delayCall(() =>
            {
                render.enabled = true;
            }, 0.01f);
            // "rc" plays once on track 0, and its Complete handler switches the track to "xh"
            // looping.
            bgEffectAni.AnimationState.SetAnimation(0, "rc", false).Complete += (obj) =>
            {
                bgEffectAni.AnimationState.SetAnimation(0, "xh", true);
            };
        }, 0.8f);
        this.delayCall(() =>
        {
            // With a reward, the player must claim first and OkBtt reveals quit/play afterwards;
            // without one, they appear straight away.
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
    /// <summary>
    /// When both buttons are active, quit gets its original x back and the two slide in in random
    /// order, 0.2s apart. When only quit is active, it is centred at x = 0. When quit is inactive,
    /// only play's entry animation runs.
    /// </summary>
    private void RandomShowQuitAndPlayBtt()
    {
        if (quitBtt.gameObject.activeSelf)
        {
            if (playBtt.gameObject.activeSelf)
            {
                RectTransform quitBttTrans = (RectTransform)quitBtt.transform;
                Vector2 anchorPos = quitBttTrans.anchoredPosition;
                anchorPos.x = _quitBttOldPosX;
                quitBttTrans.anchoredPosition = anchorPos;

                quitBtt.gameObject.SetActive(false);
                playBtt.gameObject.SetActive(false);

                // Range(0, 2) returns 0 or 1, which chooses the button that enters first.
                if (UnityEngine.Random.Range(0, 2) == 0)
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
                RectTransform quitBttTrans = (RectTransform)quitBtt.transform;
                Vector2 anchorPos = quitBttTrans.anchoredPosition;
                anchorPos.x = 0;
                quitBttTrans.anchoredPosition = anchorPos;

                quitBtt.ui_in();
            } 
        }
        else
        {
            playBtt.ui_in();
        }
    }

    public void OkBtt()//点击领取
    {
        // Input stays off until the coin flight's end callback turns it back on.
        UIEventSystem.EnableInput = false;
        LevelSounds.Instance.PlayAudio("btn_click");
        AdProviderCaptain.getInstance().ShowAds_Interstitial_Immedicately();
        SDKBridge.GetInstance().Analytic(AnalyticConstant.INTERSTITIAL_SMALL_GAME_LEVEL_PASS);
        claimBtt.ui_out();

        this.delayCall(() =>
        {
            claimBtt.gameObject.SetActive(false);
        }, 0.3f);
        
        // Quit/play start entering at 0.25s, while the claim button is deactivated at 0.3s after
        // its exit animation.
        this.delayCall(() =>
        {
            quitBtt.gameObject.SetActive(true);
            UpdatePlayBttTxt();
            RandomShowQuitAndPlayBtt();
        }, 0.25f);

        // Whether the coin flight is doubled comes from GameData.isGoldDouble; the amount is the
        // one computed in Show.
        CreateLargeCoins(GameData.isGoldDouble, _rewardGold,()=> 
        {
            UIEventSystem.EnableInput = true;
        });
       
    }

    public void Hide()
    {
        UIMovement.GetInstance().UI_MyMoveOut(scaler);
        this.delayCall(() =>
        {
            gameObject.SetActive(false);
        }, 0.3f);
    }


    private void OnEnable()
    {
        isDrop = false;
    }

    private void UpdatePlayBttTxt()
    {
        // Play is offered only while rounds remain; its label reads, for example, "2/5" when
        // nowCount is 2 and countPerRefresh is 5.
        if (LinkPictureWordData.Data.nowCount > 0)
        {
            playBtt.gameObject.SetActive(true);
            playBttTxt.text = $"{LinkPictureWordData.Data.nowCount}/{LinkPictureWordConfig.Instance.countPerRefresh}";
        }
        else
        {
            playBtt.gameObject.SetActive(false);
        }
    }
    public void Quit()//点击退出
    {
        UIEventSystem.EnableInput = false;
        LevelSounds.Instance.PlayAudio("btn_click");
        DoClose();
        // The 0.3s wait lets DoClose's button exit animations run before the panel exits; input
        // returns in Exit's callback.
        this.delayCall(()=> 
        {
            panel.Exit(()=> 
            {
                UIEventSystem.EnableInput = true;
                ExtraPlayPanel.Instance.quiteAction();
            });
        }, 0.3f);
    }
    private void DoClose()
    { 
        // Buttons exit at once. After 0.3s the title leaves and the background fades to 0, then
        // its CanvasGroup alpha is set back to 1 so the next Show starts opaque, and the object is
        // deactivated.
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
        this.delayCall(() =>
        {
            tipAni.gameObject.SetActive(false);
            dropTitleAni.ui_out();
            MyDotweenAdd.FadeTo(backGround,0,0.3f);
            MyDotweenAdd.FadeTo(backGround, 0, 0.3f,endFun: () => 
            {
                backGround.GetComponent<CanvasGroup>().alpha = 1;
                gameObject.SetActive(false);
            });
        }, 0.3f);
        
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinuePlay()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        // When no rounds remain, only the click sound plays. Otherwise the 0.6s delay covers
        // DoClose's 0.3s button exit plus its 0.3s fade.
        if (LinkPictureWordData.Data.nowCount > 0)
        {
            UIEventSystem.EnableInput = false;
            DoClose();
            this.delayCall(()=> 
            {
                panel.ReadyAndBegin();
                UIEventSystem.EnableInput = true;
            }, 0.6f);
        }
    }

    /// <summary>
    /// Showing scales the ribbon and coin icon from 0 to 1 over 0.5s. Hiding scales them to 0 and
    /// deactivates both when the coin icon's tween completes.
    /// </summary>
    private void SectionCoinAni(bool show)
    {
        float time = 0.5f;
        if (show)
        {
            caidai.SetActive(true);
            caidai.transform.localScale = Vector3.zero;
            caidai.transform.DOScale(1, time);

            goldImage.gameObject.SetActive(true);
            goldImage.transform.localScale = Vector3.zero;
            goldImage.transform.DOScale(1, time);

            goldValueTip.SetActive(true);

            LevelSounds.Instance.PlayAudio("win_star_show");
        }
        else
        {
            caidai.transform.DOScale(0, time);
            goldImage.transform.DOScale(0, time).OnComplete(() =>
            {
                goldImage.gameObject.SetActive(false);
                caidai.gameObject.SetActive(false);
            }); 
        }
    }

    private void InitVictoryAni()
    {
        // Spawns the gift effect from the pool at giftAniPos and sets every child renderer to
        // sorting order 6.
        var vfx = PoolMaster.GetInstance().SpawnItem(PoolType.PSGift, giftAniPos.position, Quaternion.identity);
        vfx.transform.localScale = Vector3.one;
        var rs = vfx.GetComponentsInChildren<Renderer>();
        foreach (var r in rs)
        {
            r.sortingOrder = 6;
        }
    }

    private void CreateLargeCoins(bool isDouble,int goldCount, Action endCall = null)
    {
        // The coins start from the coin icon and fly to goldPos, following goldFlyCurve.
        UIFlyGoldUItil.CreateFlyCoins(isDouble, goldImage.transform, goldPos.position, goldCount,goldFlyCurve, endCall);
    }

}

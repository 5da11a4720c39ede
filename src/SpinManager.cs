/*
 * Runs the lucky-spin wheel popup: it slides in, shows either a cooldown countdown or a ready
 * start button, spins the wheel to a weighted random result, then hands that result to a reward
 * popup. A spin starts directly when GameData.isReadyToSpin is true, and otherwise only through a
 * rewarded video whose success callback is DoRotate. GameData.isReadyToSpin, GameData.isAdsCalled
 * and the local isRotating decide which path runs and whether a close is accepted. After the wheel
 * stops, the popup either closes itself and consumes the spin, or returns to the cooldown state
 * with the countdown restarted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using Spine.Unity;

/// <summary>
/// The order must match the weight list built in GetReward, because the rolled list index is cast
/// straight to this enum; Gold_Dic has no weight there, so GetReward never returns it.
/// </summary>
public enum SpinReward
{
    GoldX20,
    GoldX40,
    GoldX80,
    GoldX160,
    HintX1,
    HintX2,
    Empty,
    Sale,
    Gold_Dic
}

public class SpinManager : MonoBehaviour
{
    public RectTransform _spin;
    public RectTransform _rewards;
    public AnimationCurve _spinMoveInCurve;

    public AnimationCurve _ShineCurve;
    public AnimationCurve _ShineTimeCurve;
    public AnimationCurve _RotateCurve;

    public GameObject _TimeLeftGo;
    public GameObject _CDCross;

    public GameObject _BackgroudMask;
    public GameObject _CloseButton;
    public GameObject _rewardCanvas;

    public GameObject _partical_whiteLight;
    public GameObject _partical_BG;
    public GameObject _partical_Rotate;
    public GameObject _partical_shine;

    public Sprite sprite_Start;
    public Sprite sprite_AdsRotate;


    public LampShine[] _lights;
    public UnityEngine.UI.Image Image_Curtain;
    public UnityEngine.UI.Image Image_Start;
    /// <summary>
    /// True from the start of a spin until the reward popup is created; while it is set,
    /// OnCloseButtonClick ignores every close.
    /// </summary>
    bool isRotating = false;

    public Button _StartButton;
    public Text _TextTimeLeft;
    public Color _ColorCD;
    public GameObject _HandAnim_Go;
    public SkeletonAnimation _HandAnim;


    // Use this for initialization
    void Start()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        // From() animates the curtain up from full transparency to its current alpha, and the
        // wheel down from anchored Y 1000 to its placed position.
        Image_Curtain.DOFade(0.0f, 0.5f).From();
        _spin.DOAnchorPosY(1000, 0.5f, false).From().SetEase(Ease.OutBack).OnComplete(() =>
        {
            // The close button is revealed only after the slide-in completes, so it cannot be
            // pressed while the wheel is still arriving.
            _CloseButton.SetActive(true);
            _CloseButton.transform.DOScale(0.0f, 0.5f).From().SetEase(Ease.OutBack);
        });


        // During cooldown the start button stays usable only when a rewarded video is available,
        // showing the ad sprite; otherwise it is disabled, tinted with _ColorCD and crossed out.
        if (!GameData.isReadyToSpin)
        {

            if (AdProviderCaptain.getInstance().HasVideo())
            {
                Image_Start.sprite = sprite_AdsRotate;
            }
            else
            {
                _StartButton.enabled = false;
                _HandAnim_Go.SetActive(false);
                Image_Start.color = _ColorCD;
                _CDCross.SetActive(true);
            }
            StartCoroutine("CountDown");
            MyDotweenAdd.FadeFrom(_TimeLeftGo, 0f, 0.5f, Ease.Linear);
        }
        else
        {
            _TimeLeftGo.SetActive(false);
        }

        if (SDKBridge.GetInstance().FloatingWindowBanner())
        {
            AdProviderCaptain.getInstance().ShowAds_SmallBanner();
        }

    }

    /// <summary>
    /// Polls every 0.5 seconds rather than every frame; SpinCDTimeLeft is split into minutes and
    /// seconds, so 125 shows as 02:05. When isReadyToSpin turns true, the button switches to the
    /// ready state and the timer hides.
    /// </summary>
    IEnumerator CountDown()
    {
        _TimeLeftGo.SetActive(true);
        while (!GameData.isReadyToSpin)
        {
            _TextTimeLeft.text = string.Format("{0:D2}:{1:D2}",
              GameData.SpinCDTimeLeft / 60, GameData.SpinCDTimeLeft % 60);

            yield return new WaitForSeconds(0.5f);
        }

        changeToNoCD();
        _TimeLeftGo.SetActive(false);
    }

    /// <summary>
    /// Each of the three state setters writes the enabled flag, hand, colour, sprite and cross, so
    /// whichever one runs last fully defines the button.
    /// </summary>
    private void changeToCDAndAd()
    {
        _StartButton.enabled = true;

        _HandAnim_Go.SetActive(true);
        // The Spine animation state may not exist yet, so the looping "dj" animation is started
        // only when it does.
        if (_HandAnim.state != null)
        {
            _HandAnim.state.SetAnimation(0, "dj", true);
        }

        Image_Start.color = Color.white;
        Image_Start.sprite = sprite_AdsRotate;
        _CDCross.SetActive(false);

    }

    private void changeToCDAndNoAd()
    {
        _StartButton.enabled = false;

        _HandAnim_Go.SetActive(false);
        Image_Start.color = _ColorCD;
        Image_Start.sprite = sprite_Start;
        _CDCross.SetActive(true);

    }

    private void changeToNoCD()
    {
        _StartButton.enabled = true;

        _HandAnim_Go.SetActive(true);
        if (_HandAnim.state != null)
        {
            _HandAnim.state.SetAnimation(0, "dj", true);
        }

        Image_Start.color = Color.white;
        Image_Start.sprite = sprite_Start;
        _CDCross.SetActive(false);

    }

    public void OnStartButtonClick()
    {
        // This lock key is shared with DoRotate, which restarts it when a spin actually begins.
        if (Common_Expand.isTimeLock("OnStartButtonClick_Spin", 10f))
            return;


        // After 0.1 seconds the button is disabled and the hand plays its one-shot "tc" animation,
        // hiding itself when that animation completes.
        Common_Expand.delayCall(this, () =>
        {
            _StartButton.enabled = false;
            _HandAnim.state.SetAnimation(0, "tc", false).Complete += t =>
            {
                _HandAnim_Go.SetActive(false);
            };
        }, 0.1f);
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // Cleared before either path so DoRotate runs once for this click; DoRotate sets it again
        // on entry and ignores later calls until the next click.
        GameData.isAdsCalled = false;
        if (!GameData.isReadyToSpin)
        {
            // On cooldown a spin costs a rewarded video: success spins the wheel, and failure
            // restores the cooldown button state through adInCd.
            AdProviderCaptain.getInstance().ShowAds_Video(DoRotate, onFailReward);
            SDKBridge.GetInstance().Analytic(AnalyticConstant.REWARD_LUCK_SPIN_ONE_MORE);
            SDKBridge.GetInstance().Analytic(AnalyticConstant.CLICK_LUCK_SPIN_ONE_MORE);
        }
        else
        {
            // A ready spin is used up before rotating, so any later click goes through the video
            // path.
            GameData.isReadyToSpin = false;
            DoRotate();
        }

    }

    /// <summary>
    /// Picks the cooldown look by whether a video can be shown right now; called on enable, on ad
    /// failure and after a spin that leaves the popup open.
    /// </summary>
    private void adInCd()
    {
        if (AdProviderCaptain.getInstance().HasVideo())
        {
            changeToCDAndAd();
        }
        else
        {
            changeToCDAndNoAd();
        }

    }

    void OnEnable()
    {
        // OnEnable runs before Start, so the cooldown button state is in place before the first
        // frame.
        if (!GameData.isReadyToSpin)
        {
            adInCd();
        }
    }

    private void onFailReward()
    {
        adInCd();
    }

    private void DoRotate()
    {
        if (GameData.isAdsCalled)
        {
            return;
        }
        GameData.isAdsCalled = true;

        // Restarting the same key with the same 10 seconds makes the lock count from the spin
        // itself rather than from the click.
        Common_Expand.ResetTimeLock("OnStartButtonClick_Spin");
        Common_Expand.isTimeLock("OnStartButtonClick_Spin", 10f);

        Common_Expand.delayCall(this, () =>
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("wheel", "wheel");
        }, 0.1f);

        isRotating = true;
        // The target angle shifts by 45 degrees per reward index, so index 0 stops at -7177.5 and
        // index 2 at -7087.5; FastBeyond360 keeps all the full turns instead of taking the
        // shortest route, and _RotateCurve shapes the 6-second easing.
        int index = GetReward();
        _rewards.DORotate(new Vector3(0, 0, -7177.5f + index * 45), 6, RotateMode.FastBeyond360).
            SetEase(_RotateCurve).OnComplete(() =>
            {

                // The white light is activated on first use and restarted on later spins, because
                // SetActive(true) on an already active object would not replay it.
                if (!_partical_whiteLight.activeInHierarchy)
                {
                    _partical_whiteLight.SetActive(true);
                }
                else
                {
                    _partical_whiteLight.GetComponent<ParticleSystem>().Stop();
                    _partical_whiteLight.GetComponent<ParticleSystem>().Play();
                }
                MonoSingleton<LevelSounds>.Instance.StopTagAudio("wheel");
                MonoSingleton<LevelSounds>.Instance.PlayAudio("wheel_end");

                //悬浮的banner
                if (SDKBridge.GetInstance().FloatingWindowBanner())
                {
                    AdProviderCaptain.getInstance().HideAds_Banner();
                }
                // The reward popup appears 1.5 seconds after the wheel stops; isRotating stays
                // true until then, so close clicks are ignored through the whole spin and pause.
                Common_Expand.delayCall(this, () =>
                {
                    // 奖励界面
                    GameObject rewardCanvas = Instantiate(_rewardCanvas);
                    // The wheel index is cast directly to SpinReward, relying on the shared order
                    // with GetReward's list.
                    rewardCanvas.GetComponent<SpineRewardManager>().initReward((SpinReward)index);

                    isRotating = false;
                    // With no ready spin left or no video to offer, the wheel closes itself 0.2
                    // seconds later as a non-click close, which consumes the spin; otherwise it
                    // stays open in the cooldown state with the countdown running again.
                    if (!GameData.isReadyToSpin || !AdProviderCaptain.getInstance().HasVideo())
                    {
                        // 消失UI界面
                        Common_Expand.delayCall(this, () =>
                        {
                            OnCloseButtonClick(false);
                        }, 0.2f);
                    }
                    else
                    {
                        adInCd();
                        StartCoroutine("CountDown");
                    }


                }, 1.5f);
            });
        // Same activate-or-restart rule as the white light, applied to the three spin effects.
        if (!_partical_BG.activeInHierarchy)
        {
            _partical_BG.SetActive(true);
            _partical_Rotate.SetActive(true);
            _partical_shine.SetActive(true);
        }
        else
        {
            _partical_BG.GetComponent<ParticleSystem>().Stop();
            _partical_BG.GetComponent<ParticleSystem>().Play();
            _partical_Rotate.GetComponent<ParticleSystem>().Stop();
            _partical_Rotate.GetComponent<ParticleSystem>().Play();
            _partical_shine.GetComponent<ParticleSystem>().Stop();
            _partical_shine.GetComponent<ParticleSystem>().Play();
        }

        // 震动
        _spin.DOShakeAnchorPos(6, 10, 100, 90, false, true).SetEase(_RotateCurve);
        // 光点
        for (int i = 0, len = _lights.Length; i < len; i++)
        {
            // Every lamp starts its shine pattern with the same curves and timing arguments.
            _lights[i].StartShine(_ShineTimeCurve, _ShineCurve, 4, 0.2f, 2);
        }
    }

    /// <summary>
    /// Weighted roll over the eight configured rates: the roll falls in [0, total), and the first
    /// index whose running sum exceeds it wins. With weights 10,10,10,10,10,10,30,10 the total is
    /// 100, and a roll of 65 passes sums 10 to 60 and lands on index 6, Empty, because 65 &lt; 90.
    /// If every weight is 0, Range(0,0) returns 0, no sum exceeds it, and the default Empty is
    /// returned.
    /// </summary>
    public int GetReward()
    {
        int rewardIndex = (int)SpinReward.Empty;
        List<int> lists = new List<int>();
        lists.Add(SDKInfo.Inst._spinRate.GoldX20);
        lists.Add(SDKInfo.Inst._spinRate.GoldX40);
        lists.Add(SDKInfo.Inst._spinRate.GoldX80);
        lists.Add(SDKInfo.Inst._spinRate.GoldX160);
        lists.Add(SDKInfo.Inst._spinRate.HintX1);
        lists.Add(SDKInfo.Inst._spinRate.HintX2);
        lists.Add(SDKInfo.Inst._spinRate.Empty);
        lists.Add(SDKInfo.Inst._spinRate.Sale);

        //GoldX20 0
        //GoldX40 1
        //GoldX80 2
        //GoldX160 3
        //HintX1 4
        //HintX2 5
        //Empty 6
        //Sale 7
        int allrate = 0;
        int rateSum = 0;
        for (int i = 0, len = lists.Count; i < len; i++)
        {
            allrate += lists[i];
        }
        int roll = UnityEngine.Random.Range(0, allrate);
        for (int i = 0, len = lists.Count; i < len; i++)
        {
            rateSum = rateSum + lists[i];
            if (roll < rateSum)
            {
                rewardIndex = i;
                break;
            }
        }
        return rewardIndex;
    }

    /// <summary>
    /// isClick is false when the wheel closes itself after a spin.
    /// </summary>
    public void OnCloseButtonClick(bool isClick = true)
    {
        // 如果正在旋转界面中判定点击无效
        if (isRotating)
        {
            return;
        }

        if (Common_Expand.isTimeLock("onCloseButtonClick_Spin", 1f))
            return;

        MoveOut();
        // A spin is consumed when the popup closes while on cooldown, or on any automatic close
        // after a spin.
        if (!GameData.isReadyToSpin || !isClick)
        {
            CreateGameLevel.Instance.spinUsed();
        }

        // Only manual closes hide the floating banner here; on the automatic path it was already
        // hidden when the wheel stopped.
        if (isClick)
        {
            if (SDKBridge.GetInstance().FloatingWindowBanner())
            {
                AdProviderCaptain.getInstance().HideAds_Banner();
            }
        }
    }

    private void MoveOut()
    {
        Image_Curtain.DOFade(0.0f, 0.5f);
        MyDotweenAdd.FadeTo(_spin.gameObject, 0.0f, 0.5f, Ease.Linear);
        // Destruction waits an extra 0.5 seconds when the white light effect is still active in
        // the hierarchy; otherwise it happens as soon as the wheel has scaled out.
        _spin.DOScale(0.0f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
         {
             _spin.gameObject.SetActive(false);
             if (_partical_whiteLight.activeInHierarchy)
             {
                 Common_Expand.delayCall(this, () =>
                 {
                     Destroy(gameObject);
                 }, 0.5f);
             }
             else
             {
                 Destroy(gameObject);
             }

             _BackgroudMask.SetActive(false);

         });

        _CloseButton.transform.DOScale(0.0f, 0.5f).SetEase(Ease.InBack);
        MyDotweenAdd.FadeTo(_TimeLeftGo, 0.0f, 0.4f, Ease.Linear);

    }

}

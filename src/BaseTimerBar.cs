/*
 * Counts a bar down from totalTime to zero and shows the time left as minutes and seconds through
 * hooks that subclasses provide. Begin arms the countdown and stores a finish callback. Each
 * frame, Update subtracts frame time, but only while no UIFloatPanel is visible, and calls the
 * callback once when the time reaches zero. Refresh then redraws the text and bar width. When the
 * time left first drops to five seconds or less, Refresh starts a coroutine that plays the
 * attached AudioSource and blinks between warn and normal colours until time runs out. That audio
 * is paused while the float panel is shown and resumed afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseTimerBar : MonoBehaviour
{
    [Header("总时长")]
    public float totalTime = 30;
    /// <summary>
    /// Full bar width at full time. Refresh scales it linearly with the time left.
    /// </summary>
    public float barTotalWidth = 493;

    public RectTransform bar;
    public RectTransform textRoot;

    public AnimationCurve PingPongCurve;

    public bool debug;

    private AudioSource _audio;
    private Action _onFinish;
    private float _leftTime;
    private bool _active;
    /// <summary>
    /// Compared with &lt;=, so the warning starts on the first Refresh where 5 seconds or less
    /// remain.
    /// </summary>
    private float _warnBeginLeftTime = 5;
    /// <summary>
    /// Latches the warning so BeginWarn starts at most once per Begin. Begin clears it again.
    /// </summary>
    private bool _hasBeginWarn;
    /// <summary>
    /// True while the warning audio is paused because the float panel is showing.
    /// </summary>
    private bool _paused = false;

    protected abstract void SetText(int minute, int second);

    protected abstract void ShowWarnColor(float time);
    protected abstract void ShowNormalColor(float time);

    private AudioSource Audio
    {
        get
        {
            if (_audio == null)
            {
                _audio = GetComponent<AudioSource>();
            }

            return _audio;
        }
    }

    public bool Active
    {
        get { return _active; }
    }

    public float LeftTime
    {
        get { return _leftTime; }
    }

    public void Stop()
    {
        Audio.Stop();
        _active = false;
        StopAllCoroutines();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        ShowNormalColor(0);
        transform.DOKill();
        transform.DOScale(1, 0.3f);
        Common_Expand.delayCall(this, () => { TimeJump(); }, 0.2f);
    }

    void OnShowTxtAni()
    {
        transform.DOKill();
        transform.DOScale(1, 0.3f);
        Common_Expand.delayCall(this, () => { TimeJump(); }, 0.2f);
    }

    private void TimeJump()
    {
        textRoot.DOKill();
        textRoot.localScale = Vector3.one;
        var duration = 0.5f;

        // The 0.5 s tween toward 1.5 is shaped by PingPongCurve. The text returns to scale 1 only
        // if that curve ends at 0.
        textRoot.DOScale(1.5f, duration).SetEase(PingPongCurve);
    }

    public void Hide()
    {
        transform.DOKill();
        transform.DOScale(0, 0.3f);
        // Deactivation waits 0.3 s, the same length as the shrink tween.
        Common_Expand.delayCall(this, () =>
        {
            gameObject.SetActive(false);
        }, 0.3f);
    }
    public void Begin(Action onFinish)
    {
        _onFinish = onFinish;
        _leftTime = totalTime;
        Refresh();
        _active = true;
        _hasBeginWarn = false;
        // Stops a blink coroutine left over from an earlier run. The audio is not stopped here.
        StopAllCoroutines();
    }
    protected string GetTimeShowStr(int value)
    {
        // Pads to two digits: 7 gives "07", and 12 gives "12".
        if (value > 9)
            return value + string.Empty;
        return "0" + value;
    }

    void Refresh()
    {
        // Both parts are truncated. For example, 75.4 s left gives min 1 and second 15, and 0.9 s
        // left shows 00:00.
        var min = (int) (_leftTime / 60);
        var second = (int) (_leftTime % 60);
        SetText(min, second);
        // Example: with totalTime 30 and 15 s left, the bar is 493 * 15 / 30 = 246.5 wide.
        var width = barTotalWidth * _leftTime / totalTime;
        var size = bar.sizeDelta;
        size.x = width;
        bar.sizeDelta = size;

        // 小于5秒时开始警告
        if (_leftTime <= _warnBeginLeftTime && !_hasBeginWarn)
        {
            _hasBeginWarn = true;
            _paused = false;
            StartCoroutine(BeginWarn());
        }

    }

    void Update()
    {
        // 判断声音是否开启
        if (MonoSingleton<SoundManger>.Instance != null)
        {
            Audio.mute = !MonoSingleton<SoundManger>.Instance.IsAudioOpen;
        }

        if (_active)
        {
            // Time advances only when no float panel exists or it is hidden, so an open panel
            // freezes the countdown.
            if (UIFloatPanel.Instance == null || !UIFloatPanel.Instance.gameObject.activeSelf)
            {
                _leftTime -= Time.deltaTime;
                if (_leftTime > 0)
                {
                }
                else
                {
                    // Clamps the time and deactivates before the callback runs, so the callback
                    // sees Active as false and the timer cannot fire twice.
                    _leftTime = 0;
                    _active = false;
                    if (_onFinish != null)
                    {
                        _onFinish();
                    }
                }

                // Still runs on the finishing frame, so the bar is drawn at zero width.
                Refresh();

                if (_hasBeginWarn && _paused)
                {
                    _paused = false;
                    Audio.UnPause();
                }
            }
            else if (_hasBeginWarn && !_paused)
            {
                _paused = true;
                Audio.Pause();
            }
        }

        // Inspector toggle that restarts the timer once with no callback.
        if (debug)
        {
            debug = false;
            Begin(null);
        }
    }

    IEnumerator BeginWarn()
    {
        Audio.Play();
        yield return null;
        // Repeats warn/normal blink cycles while time remains, then leaves the warn colour
        // showing.
        while (_leftTime > 0)
        {
            yield return WarnLight();
        }

        ShowWarnColor(0.15f);
    }

    IEnumerator WarnLight()
    {
        var time = 0.15f;
        ShowWarnColor(0.15f);
        var beginTime = Time.time;
        // Each half of the blink lasts 0.15 s of game time but ends early once time hits zero.
        while (beginTime + time > Time.time && _leftTime > 0)
        {
            yield return null;
        }

        if (_leftTime > 0)
        {
            ShowNormalColor(time);
            beginTime = Time.time;
            while (beginTime + time > Time.time && _leftTime > 0)
            {
                yield return null;
            }
        }
    }
}

/*
 * Counts totalTime seconds down while no UIFloatPanel is showing, drawing the remaining time as
 * mm:ss text and as a bar whose width shrinks in proportion. Begin resets and starts the count.
 * Update subtracts frame time and calls the finish callback once at zero. Refresh redraws, and on
 * first entering the last five seconds it starts the warning audio and blinking text. Show and
 * Hide only scale the bar in and out, and Stop halts counting, audio and blinking without hiding
 * the bar.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.UI;

public class LinkTimeBar : MonoBehaviour
{
    [Header("总时长")]
    public float totalTime=30f;
    public RectTransform bar;
    public Text txt;
    public float barTotalWidth = 493;
    
    private float _warnBeginLeftTime = 5;
    public AnimationCurve PingPongCurve;
    public Color normalColor;
    public Color warnColor;
    public bool debug;
    private AudioSource _audio;
    private AudioSource Audio
    {
        get
        {
            if (_audio ==null)
            {
                _audio = GetComponent<AudioSource>();
            }
            return _audio;
        }
    }
    /// <summary>
    /// Stops counting without calling the finish callback.
    /// </summary>
    public void Stop()
    {
        Audio.Stop();
        _active = false;
        StopAllCoroutines();
    }
    #region 激活
    public void Show()
    {
        this.gameObject.SetActive(true);
        txt.color = normalColor;
        // Kills any running scale tween first, so Show and Hide do not overlap.
        transform.DOKill();
        transform.DOScale(1, 0.3f);
        Common_Expand.delayCall(this, () =>
        {
            TimeJump();
        }, 0.2f);
    }

    private void TimeJump()
    {
        txt.transform.DOKill();
        txt.transform.localScale= Vector3.one;
        float time = 0.5f;
        txt.transform.DOScale(1.5f,time).SetEase(PingPongCurve);
    }

    public void Hide()
    {
        transform.DOKill();
        transform.DOScale(0, 0.3f);
        Common_Expand.delayCall(this, () =>
        {
            this.gameObject.SetActive(false);
        }, 0.3f);
    }

    #endregion //进出


    private System.Action _onFinish;

    private float _leftTime ;
    private bool _active;
    public bool Active { get { return _active; } }
    public float LeftTime { get { return _leftTime; } }
    private bool _hasBeginWarn;
    private bool _paused;
    /// <summary>
    /// Also stops any warning blink from an earlier round and resets the text color, so a new round
    /// starts without the warning.
    /// </summary>
    public void Begin(Action onFinish)
    {
        _onFinish = onFinish;
        _leftTime = totalTime;
        Refresh();
        _active = true;
        _hasBeginWarn = false;
        StopAllCoroutines();
        txt.DOKill();
        txt.color = normalColor;
    }

    /// <summary>
    /// For example, 65.7 s left gives minute 1 and second 5, shown as "01:05". With totalTime 30
    /// and barTotalWidth 493, 15 s left gives a width of 246.5.
    /// </summary>
    private void Refresh()
    {
        int minute = (int)(_leftTime / 60);
        int second = (int)(_leftTime % 60);
        var timeMsg = string.Empty;
        if (minute < 10)
        {
            timeMsg += "0" + minute+":";
        }
        else
        {
            timeMsg += minute+":";
        }
        if (second < 10)
        {
            timeMsg += "0" + second;
        }
        else
        {
            timeMsg += second;
        }
        txt.text = timeMsg;
        float width = barTotalWidth * _leftTime / totalTime;
        var size = bar.sizeDelta;
        size.x = width;
        bar.sizeDelta = size;
        // _hasBeginWarn lets the warning start once per round; with the default threshold, it
        // starts at or below 5 s.
        if (_leftTime<= _warnBeginLeftTime &&!_hasBeginWarn)
        {
            _hasBeginWarn = true;
            _paused = false;
            StartCoroutine(BeginWarn());
        }
    }
    
    void Update ()
    {
        if (MonoSingleton<SoundManger>.Instance != null)
        {
            Audio.mute = !MonoSingleton<SoundManger>.Instance.IsAudioOpen;
        }
        if (_active)
        {
            // Time runs only while no UIFloatPanel is up, and the warning audio is paused and
            // resumed along with it.
            if (UIFloatPanel.Instance==null||!UIFloatPanel.Instance.gameObject.activeSelf)
            {
                _leftTime -= Time.deltaTime;
                // The time is clamped at zero and the bar deactivated before the callback, so the
                // callback fires once; Refresh then still draws 00:00.
                if (_leftTime <= 0)
                {
                    _leftTime = 0;
                    _active = false;
                    if (_onFinish != null)
                    {
                        _onFinish();
                    }
                }
                Refresh();
                if (_hasBeginWarn&&_paused)
                {
                    _paused = false;
                    Audio.UnPause();
                }
            }
            else
            {
                if (_hasBeginWarn&&!_paused)
                {
                    _paused = true;
                    Audio.Pause();
                }
            }
            
        }

        if (debug)
        {
            debug = false;
            Begin(null);
        }
    }

    /// <summary>
    /// Blinks until time runs out, then fades the text to warnColor and leaves it there.
    /// </summary>
    private IEnumerator BeginWarn()
    {
        Audio.Play();
        yield return null;
        while (_leftTime > 0)
        {
            yield return WarnLight();
        }
        txt.DOKill();
        txt.DOColor(warnColor,0.15f);
    }

    /// <summary>
    /// One blink is 0.15 s to warnColor and 0.15 s back, cut short as soon as time reaches zero.
    /// </summary>
    private IEnumerator WarnLight()
    {
        float time = 0.15f;
        txt.DOColor(warnColor,time);
        float beginTime = Time.time;
        while (beginTime+time> Time.time&&_leftTime>0)
        {
            yield return null;
        }
        if (_leftTime > 0)
        {
            txt.DOColor(normalColor, time);
            beginTime = Time.time;
            while (beginTime + time > Time.time && _leftTime > 0)
            {
                yield return null;
            }
        }
    }
}

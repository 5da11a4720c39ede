/*
 * Bonus-mode start button. While plays remain, it replays its Spine animation every five seconds.
 * With none left, OnEnable turns the stored last-refresh date into a deadline on the
 * realtimeSinceStartup clock, and Update redraws an hh:mm:ss countdown until the deadline passes;
 * it then asks ScrollWordDao to refresh and slides the timer out. A click opens UIScrollWordPanel
 * only while plays remain.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class ScrollWordBtt : MonoBehaviour
{
    public GameObject bttRoot;
    public SkeletonAnimation bttAni;
    public Text timeTxt;
    public Vector3 timeTxtOutPos;
    public Animator timeAni;
    public bool debugShow;
    public bool debugHide;
    public Color timeShowColor = Color.white;

    private MeshRenderer _renderer;
    private float _nextAniTime;
    /// <summary>
    /// Refill deadline on Time.realtimeSinceStartup, so the countdown ignores time scale.
    /// </summary>
    private float _nextRefreshTime;
    private int _h;
    private int _m;
    private int _s;
    private string bttAniName = "animation";

    private MeshRenderer BttRenderer
    {
        get
        {
            if (_renderer == null)
            {
                _renderer = bttAni.GetComponent<MeshRenderer>();
            }

            return _renderer;
        }
    }

    void OnEnable()
    {
        _nextAniTime = Time.time + 5f;
        ScrollWordDao.CheckRefreshTime();
        if (ScrollWordData.Data.nowCount > 0)
        {
            timeTxt.gameObject.SetActive(false);
            // The tint is set on the shared material, so every renderer using that material
            // changes too.
            BttRenderer.sharedMaterial.color = Color.white;
        }
        else
        {
            DateTime now = DateTime.Now;
            DateTime lastRefresh = DateUtil.ParseDateTimeOrNow(ScrollWordData.Data.lastRefreshDate);
            TimeSpan passed = now - lastRefresh;
            // With a two-hour interval, 30 minutes since the last refresh and realtimeSinceStartup
            // at 100, the deadline is 100 - 1800 + 7200 = 5500, so the text starts at 01:30:00.
            _nextRefreshTime = (float)(Time.realtimeSinceStartup - passed.TotalSeconds +
                                       ScrollWordConfig.Instance.refreshInterval * 3600f);
            timeTxt.gameObject.SetActive(true);
            RefreshTimeTxt();
            DoShowTime();
            RefreshTime();
        }
    }

    public void OnButtonClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        // With no plays left, the click only plays the sound.
        if (ScrollWordData.Data.nowCount <= 0)
        {
            return;
        }

        Glb<SndMgr>.Inst.changeBgm("game", true, true, false);
        StartUIManager.Instance.HideLogo();
        // Input stays off for the half second the logo exit animation gets before the start screen
        // is swapped for the panel.
        UIEventSystem.EnableInput = false;
        Function.delayCall(delegate
        {
            StartUIManager.Instance.gameObject.SetActive(false);
            UIScrollWordPanel.Instance.Show();
            UIEventSystem.EnableInput = true;
        }, 0.5f);
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);
    }

    void Update()
    {
        if (_nextAniTime < Time.time)
        {
            _nextAniTime = Time.time + 5f;
            bttAni.AnimationState.SetAnimation(0, bttAniName, false);
        }

        RefreshTime();
        if (debugShow)
        {
            debugShow = false;
            DoShowTime();
        }

        if (debugHide)
        {
            debugHide = false;
            DoHideTime();
        }
    }

    private void RefreshTimeTxt()
    {
        string str = string.Empty;
        // Pads each part to two digits, so 1 h 5 m 9 s reads 01:05:09.
        str += (_h >= 10 ? _h.ToString() : "0" + _h) + ":";
        str += (_m >= 10 ? _m.ToString() : "0" + _m) + ":";
        str += _s >= 10 ? _s.ToString() : "0" + _s;
        timeTxt.text = str;
    }

    private void RefreshTime()
    {
        if (ScrollWordData.Data.nowCount > 0)
        {
            return;
        }

        // Deadline reached: show 00:00:00, let ScrollWordDao refresh the count and slide the timer
        // out.
        if (_nextRefreshTime <= Time.realtimeSinceStartup)
        {
            _h = 0;
            _m = 0;
            _s = 0;
            RefreshTimeTxt();
            ScrollWordDao.CheckRefreshTime();
            DoHideTime();
        }
        else
        {
            // For example, 3725.4 s gives 1 h; the 125.4 s left gives 2 m and 5 s. The text is
            // rebuilt only when a shown digit changes.
            float remain = _nextRefreshTime - Time.realtimeSinceStartup;
            int h = (int)(remain / 3600f);
            remain %= 3600f;
            int m = (int)(remain / 60f);
            int s = (int)(remain % 60f);
            if (_h != h || _m != m || _s != s)
            {
                _h = h;
                _m = m;
                _s = s;
                RefreshTimeTxt();
            }
        }
    }

    private void DoShowTime()
    {
        timeTxt.gameObject.SetActive(true);
        _nextAniTime = Time.time + 5f;
        timeTxt.rectTransform.anchoredPosition = timeTxtOutPos;
        timeAni.SetTrigger("in");
        Common_Expand.delayCall(this, () => { BttRenderer.sharedMaterial.DOColor(timeShowColor, 0.8f); }, 0.5f);
    }

    private void DoHideTime()
    {
        _nextAniTime = Time.time + 5f;
        bttAni.AnimationState.SetAnimation(0, bttAniName, false);
        BttRenderer.sharedMaterial.DOColor(Color.white, 0.8f);
        timeAni.SetTrigger("out");
        Common_Expand.delayCall(this, () => { timeAni.gameObject.SetActive(false); }, 0.5f);
    }
}

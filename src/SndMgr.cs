/*
 * Drives three audio channels: background music that fades out and in on a switch and leaves a
 * silent gap between plays, a looping ambience track with its own fade, and one-shot effects
 * batched per frame. A request only records the wanted clip in _nextBgmClip or _nextAmbClip and
 * starts a fade coroutine when none is running. The coroutine reads the latest request after
 * fading out, so later calls replace earlier ones. Each fade restores the stored user volume when
 * it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Diagnostics;
using System;
using Debug = UnityEngine.Debug;

public class SndMgr : MonoBehaviour {

    /// <summary>
    /// Sentinel for a pending "stop and play nothing" request, kept distinct from null, which means
    /// nothing is pending.
    /// </summary>
    private static readonly System.Object _muteClip = new System.Object();
    [SerializeField]
    AudioSource _bgm;
    [SerializeField]
    AudioSource _amb;
    [SerializeField]
    AudioSource _snd;
    [SerializeField]
    string _curBgmGrpKey = string.Empty;
    [SerializeField]
    float _bgmBlankTime = 10;       //背景音乐播完后,空白时间.
    [SerializeField]
    float _bgmFadeTime = 3;         //背景音乐淡入淡出时间.
    [SerializeField]
    float _ambFadeTime = 3;         //环境音淡入淡出时间.
    bool _loop;
    bool _endStop;
    float _settingBgmVol;
    float _settingAmbVol;
    float _settingSndVol;
    float _blankTimeLeft;
    [SerializeField] Dictionary<string, string> _bgmList = new Dictionary<string, string>();       // <bgm_grp_nm, <bgm>>
    /// <summary>
    /// Keyed by clip, so a clip requested several times in one frame plays once, at the last volume
    /// given.
    /// </summary>
    Dictionary<AudioClip, float> _sndPlayBuf = new Dictionary<AudioClip, float>(32);
    Dictionary<string, AudioClip> _bgmDict = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Non-null while a music fade runs; playBgm and BgmVol check it so they neither start a second
    /// fade nor fight the running one.
    /// </summary>
    IEnumerator _coBgmfade;
    IEnumerator _coAmbfade;
    System.Object _nextBgmClip;
    System.Object _nextAmbClip;
    public float BgmVol
    {
        get => _settingBgmVol;
        set
        {
            _settingBgmVol = value;
            // During a fade the new value is not applied directly; the coroutine sets the source
            // to _settingBgmVol when it ends.
            if (_coBgmfade == null)
            {
                _bgm.volume = value;
            }
        }
    }
    public float AmbVol
    {
        get => _settingAmbVol;
        set
        {
            _settingAmbVol = value;
            if (_coAmbfade == null)
            {
                _amb.volume = value;
            }
        }
    }
    public float SndVol
    {
        get => _settingSndVol;
        set
        {
            _settingSndVol = value;
            _snd.volume = value;
        }
    }

    void Awake()
    {
        _settingBgmVol = _bgm.volume;
        _settingAmbVol = _amb.volume;
        _settingSndVol = _snd.volume;
        _amb.loop = true;
        _bgmList.Add("map", "bgm_map_loop");
        _bgmList.Add("game", "bgm_fight_loop");
        _bgmList.Add("event", "bgm_event_loop");

        foreach (var item in _bgmList.Keys)
        {
            // Resources.Load yields null for a missing clip; the null is stored, and changeBgm
            // then ignores that key.
            AudioClip audio = Resources.Load("Sounds/Musics/" + _bgmList[item]) as AudioClip;
                _bgmDict.Add(item, audio);
        }


     


    }

    void Update()
    {
        // Queued effects fire on the shared _snd source, then the queue is emptied so each plays
        // once.
        if (_sndPlayBuf.Count > 0)
        {
            foreach (var entry in _sndPlayBuf)
            {
                var sndClip = entry.Key;
                var vol = entry.Value;
                _snd.PlayOneShot(sndClip, vol);
            }
            _sndPlayBuf.Clear();
        }
        // When the looping clip stops and no gap is pending, it restarts at once and a gap of
        // _bgmBlankTime is armed. A later stop waits out that gap (10 s by default) before
        // replaying. End-stop or a busy fade keeps the music silent.
        if (_bgm.isPlaying == false)
        {
            if (_blankTimeLeft > 0)
            {
                _blankTimeLeft -= Time.smoothDeltaTime;
                return;
            }else if (_endStop)         // 是否停止
            {
                return;
            }else if (_coBgmfade != null)       // 启动淡入淡出
            {
                return;
            }else if (_loop)        // 是否循环播放
            {
                playBgm(_bgm.clip);
            }
            _blankTimeLeft = _bgmBlankTime;
        }
    }
    /// <summary>
    /// Records the group, loop and end-stop flags, but switches the clip only when changeNow is
    /// true. Returns without change when music is off or the lookup gives null.
    /// </summary>
    public void changeBgm(string targetBgmGrpKey, bool changeNow = false, bool sLoop = false, bool endStop = false)
    {
        if (!MonoSingleton<SoundManger>.Instance.getIsMusicOpen())
            return;

        var targetClip = _bgmDict.getVal(targetBgmGrpKey, null);
        if (targetClip == null)
        {
            return;
        }
        _curBgmGrpKey = targetBgmGrpKey;
        _loop = sLoop;
        _endStop = endStop;
        if (changeNow)
            randBgm();
    }
    public void stopBgm(bool stopNow = false)
    {
        // Immediate stop: drops any pending clip, kills a running fade and restores the setting
        // volume, so the next play starts unattenuated.
        if (stopNow)
        {
            _nextBgmClip = null;        // remove already set
            if (_coBgmfade != null)
            {
                StopCoroutine(_coBgmfade);
                _coBgmfade = null;
            }
            _loop = false;
            _endStop = true;
            _bgm.Stop();
            _bgm.volume = _settingBgmVol;
            _blankTimeLeft = 0;
        }else
        {
            // Gentle stop: the sentinel makes the fade coroutine fade out and then play nothing.
            _nextBgmClip = _muteClip;        // remove already set
            if (_coBgmfade != null)
            {
                StopCoroutine(_coBgmfade);
            }
            _loop = false;
            _endStop = true;
            // The new fade-out starts from whatever volume the interrupted fade left and still
            // lasts the full _bgmFadeTime, because its rate comes from the current volume.
            StartCoroutine(_coBgmfade = coBgmFade(false));
        }
    }
    void randBgm()
    {
        var targetClip = _bgmDict.getVal(_curBgmGrpKey, null);
        if (targetClip == null)
        {
            return;
        }
        playBgm(targetClip);
    }
    void playBgm(AudioClip bgmClip)
    {
        if (_bgm.isPlaying && _bgm.clip == bgmClip)
        {
            return;
        }
        if (bgmClip == null)
        {
            _nextBgmClip = _muteClip;
        }else
        {
            _nextBgmClip = bgmClip;
        }
        // The running fade will pick up the new _nextBgmClip, so no second coroutine is started.
        if (_coBgmfade != null)
        {
            return;
        }
        // fadeIn is true only when something was audible, so starting from silence plays at full
        // volume with no ramp.
        StartCoroutine(_coBgmfade = coBgmFade(_bgm.isPlaying));
    }

    IEnumerator coBgmFade(bool fadeIn)
    {
        if (_bgmFadeTime > 0 && _bgm.isPlaying)
        {
            // The rate makes the fade last exactly _bgmFadeTime; for example, volume 0.6 over 3 s
            // drops by 0.2 per second.
            var fadeFactor = _bgm.volume / _bgmFadeTime;
            while (_bgm.volume > 0)
            {
                if (_bgm.isPlaying == false)
                {
                    break;
                }
                _bgm.volume -= fadeFactor * Time.smoothDeltaTime;
                yield return null;
            }
        }
        _bgm.Stop();
        _bgm.volume = _settingBgmVol;
        if (_nextBgmClip != null && _nextBgmClip != _muteClip)
        {
            // The clip loops natively only when looping was asked for and end-stop is off;
            // otherwise it plays once.
            if (_loop && _endStop == false)
            {
                _bgm.loop = true;
            }else
            {
                _bgm.loop = false;
            }
            _bgm.clip = (AudioClip)_nextBgmClip;
            _bgm.Play();
            _nextBgmClip = null;
            if (fadeIn && _bgmFadeTime > 0)
            {
                var fadeFactor = _settingBgmVol / _bgmFadeTime;
                _bgm.volume = 0f;
                while (_bgm.volume < _settingBgmVol)
                {
                    if (_bgm.isPlaying == false)
                    {
                        break;
                    }
                    _bgm.volume += fadeFactor * Time.smoothDeltaTime;
                    yield return null;
                }
                _bgm.volume = _settingBgmVol;
            }
            // A request that arrived during the fade-in is chained into a new fade, which first
            // fades this clip out.
            if (_nextBgmClip != null)
            {
                StartCoroutine(_coBgmfade = coBgmFade(_bgm.isPlaying));
                yield break;
            }
        }else
        {
            _nextBgmClip = null;
        }
        // Clearing the handle lets the next playBgm start a fresh fade and lets BgmVol apply
        // directly again.
        _coBgmfade = null;
    }

    /// <summary>
    /// Follows the same request pattern as playBgm for the ambience source, but checks neither the
    /// audio nor the music setting.
    /// </summary>
    public void playAmbSnd(AudioClip sndClip)
    {
        if (_amb.isPlaying && _amb.clip == sndClip)
        {
            return;
        }
        if (sndClip == null)
        {
            _nextAmbClip = _muteClip;
        }else
        {
            _nextAmbClip = sndClip;
        }
        if (_coAmbfade != null)
        {
            return;
        }
        StartCoroutine(_coAmbfade = coAmbFade());
    }

    /// <summary>
    /// Unlike coBgmFade, a new ambience clip always fades in when _ambFadeTime is positive; looping
    /// comes from _amb.loop, which Awake sets.
    /// </summary>
    IEnumerator coAmbFade()
    {
        if (_ambFadeTime > 0 && _amb.isPlaying)
        {
            var fadeFactor = _amb.volume / _ambFadeTime;
            while (_amb.volume > 0)
            {
                if (_amb.isPlaying == false)
                {
                    break;
                }
                _amb.volume -= fadeFactor * Time.smoothDeltaTime;
                yield return null;
            }
        }
        _amb.Stop();
        _amb.volume = _settingAmbVol;
        if (_nextAmbClip != null && _nextAmbClip != _muteClip)
        {
            _amb.clip = (AudioClip)_nextAmbClip;
            _amb.Play();
            _nextAmbClip = null;
            if (_ambFadeTime > 0)
            {
                var fadeFactor = _settingAmbVol / _ambFadeTime;
                _amb.volume = 0f;
                while (_amb.volume < _settingAmbVol)
                {
                    if (_amb.isPlaying == false)
                    {
                        break;
                    }
                    _amb.volume += fadeFactor * Time.smoothDeltaTime;
                    yield return null;
                }
                _amb.volume = _settingAmbVol;
            }
            if (_nextAmbClip != null)
            {
                StartCoroutine(_coAmbfade = coAmbFade());
                yield break;
            }
        }else
        {
            _nextAmbClip = null;
        }
        _coAmbfade = null;
    }

    /// <summary>
    /// The audio setting is checked when the request is made, not when a delayed sound fires. The
    /// default delay of -1, or 0, queues the clip for the next Update.
    /// </summary>
    public void playSnd(AudioClip sndClip, float delay = -1, float vol = 1f)
    {
        if (!MonoSingleton<SoundManger>.Instance.getIsAudioOpen())
            return;
        
        if (sndClip == null)
        {
            return;
        }
        if (delay > 0)
        {
            StartCoroutine(delaySnd(sndClip, delay, vol));
            return;
        }
        _sndPlayBuf[sndClip] = vol;
    }

    private IEnumerator delaySnd(AudioClip sndClip, float delay,float vol = 1f)
    {
        while(delay > 0)
        {
            delay -= Time.smoothDeltaTime;
            yield return null;
        }
        _sndPlayBuf[sndClip] = vol;
        yield break;
    }
}

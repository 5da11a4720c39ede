/*
 * Runs three AudioSources: a music channel that picks random clips from keyed groups and waits a
 * blank interval after each track, a looping ambient channel, and a one-shot effect channel. A
 * request for new music or ambience only records the next clip. One fade coroutine per channel
 * then fades out, swaps the clip, fades in, and starts itself again if another request arrived
 * meanwhile. Effect requests are buffered per clip and played in Update, so one clip requested
 * several times in a frame plays once. The volume properties store the user level that every fade
 * returns to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CommonCode
{
    public class SndMgr : MonoBehaviour
    {
        #region 嵌入式用

        [SerializeField] AudioSource _bgm;
        [SerializeField] string _curBgmGrpKey = string.Empty;
        /// <summary>
        /// Each entry pairs a group key with a clip reference; entries that share a key form one
        /// group.
        /// </summary>
        [SerializeField] KeyRefAudio[] _bgmList;
        /// <summary>
        /// Seconds of silence after the music stops before Update starts the next track.
        /// </summary>
        [SerializeField] float _bgmBlankTime = 10.0f;
        [SerializeField] float _bgmFadeTime = 3.0f;
        [SerializeField] float _ambFadeTime = 3.0f;
        /// <summary>
        /// _loop replays the same clip; _endStop stops Update from starting anything once the music
        /// ends.
        /// </summary>
        bool _loop;
        bool _endStop;
        /// <summary>
        /// User volume levels; the fades end by setting the sources back to these.
        /// </summary>
        float _settingBgmVol, _settingAmbVol, _settingSndVol;
        float _blankTimeLeft;
        IEnumerator _coBgmfade;
        /// <summary>
        /// Clip waiting for the fade coroutine: an AudioClip, _muteClip to fade to silence, or null
        /// when nothing is waiting.
        /// </summary>
        object _nextBgmClip;
        IEnumerator _coAmbfade;
        object _nextAmbClip;
        /// <summary>
        /// Effects queued for the current frame, keyed by clip so duplicates collapse into one
        /// entry; the value is the volume.
        /// </summary>
        Dictionary<AudioClip, float> _sndPlayBuf = new Dictionary<AudioClip, float>(32);
        Dictionary<string, List<RefAudioClip>> _bgmDict = new Dictionary<string, List<RefAudioClip>>(32);
        [SerializeField] AudioSource _amb;
        [SerializeField] AudioSource _snd;
        /// <summary>
        /// Sentinel distinct from null, so a pending stop can be told apart from nothing pending.
        /// </summary>
        static readonly object _muteClip = new object();

        #endregion
        public float BgmVol
        {
            get { return _settingBgmVol; }
            // While a fade runs, only the stored level changes; the fade reads the stored level
            // instead of being overridden mid-way.
            set { _settingBgmVol = value; if(_coBgmfade == null) _bgm.volume = value; }
        }
        public float AmbVol
        {
            get { return _settingAmbVol; }
            set { _settingAmbVol = value; if(_coAmbfade == null) _amb.volume = value; }
        }
        public float SndVol
        {
            get { return _settingSndVol; }
            set { _settingSndVol = value; _snd.volume = value; }
        }

        /// <summary>
        /// Takes the inspector volumes as the user settings. Groups the _bgmList entries by key
        /// into _bgmDict, with same-key entries appended to one list in inspector order.
        /// </summary>
        void Awake()
        {
            _settingBgmVol = _bgm.volume;
            _settingAmbVol = _amb.volume;
            _settingSndVol = _snd.volume;

            _amb.loop = true;

            for(int i = 0; i < _bgmList.Length; ++i)
            {
                var keyRef = _bgmList[i];
                var grp = _bgmDict.getVal(keyRef._key, null);
                if(grp == null)
                {
                    grp = new List<RefAudioClip>(8);
                    _bgmDict[keyRef._key] = grp;
                }
                grp.Add(keyRef._val);
            }
        }

        void Update()
        {
            // Plays every buffered effect once at its queued volume, then empties the buffer for
            // the next frame.
            if(_sndPlayBuf.Count > 0)
            {
                foreach(var playpair in _sndPlayBuf)
                {
                    var clip = playpair.Key;
                    var vol = playpair.Value;
                    _snd.PlayOneShot(clip, vol);
                }

                _sndPlayBuf.Clear();
            }

            // Once music has stopped, the blank time is counted down first. Then stop-at-end and
            // any running fade are honoured, and only after that is a track replayed or picked.
            if(_bgm.isPlaying == false)
            {
                //   播放完了
                if(0.0f < _blankTimeLeft)
                {
                    _blankTimeLeft -= Time.smoothDeltaTime;
                    return;
                }
                if(_endStop)
                {
                    return;
                }
                if(_coBgmfade != null)
                {
                    //   淡出中
                    return;
                }
                // Replays the current clip; playBgm does not skip it because the source is not
                // playing.
                if(_loop)
                {
                    this.playBgm(_bgm.clip);
                }
                else
                {
                    this.randBgm();
                }
                // Set even when nothing started, so an unknown or empty group is retried only once
                // per blank interval, e.g. every 10 seconds at the default.
                _blankTimeLeft = _bgmBlankTime;
            }
        }

        /// <summary>
        /// Unknown keys are ignored and leave every setting untouched. Without changeNow, the new
        /// group takes effect when the current track ends and Update calls randBgm.
        /// </summary>
        public void changeBgm(string targetBgmGrpKey, bool changeNow = false, bool sLoop = false, bool endStop = false)
        {
            var grp = _bgmDict.getVal(targetBgmGrpKey, null);
            if(grp == null)
            {
                return;
            }
            _curBgmGrpKey = targetBgmGrpKey;
            _loop = sLoop;
            _endStop = endStop;
            if(changeNow)
            {
                this.randBgm();
            }
        }

        /// <summary>
        /// Finds the clip's group by loading each entry through loaded and comparing. If nothing
        /// matches, the current group key is kept, and the clip still plays.
        /// </summary>
        public void changeBgm(AudioClip clip, bool sLoop = false, bool endStop = false)
        {
            for(int i = 0; i < _bgmList.Length; ++i)
            {
                var keyRef = _bgmList[i];
                if(keyRef._val.loaded == clip)
                {
                    _curBgmGrpKey = keyRef._key;
                    break;
                }
            }
            _loop = sLoop;
            _endStop = endStop;

            this.playBgm(clip);
        }

        public void stopBgm(bool stopNow = false)
        {
            // An immediate stop cancels any fade, restores the user volume and clears the blank
            // time; both paths set _endStop so Update does not restart the music.
            if(stopNow)
            {
                _nextBgmClip = null;
                if(_coBgmfade != null)
                {
                    StopCoroutine(_coBgmfade);
                    _coBgmfade = null;
                }
                _loop = false;
                _endStop = true;
                _bgm.Stop();
                _bgm.volume = _settingBgmVol;
                _blankTimeLeft = 0.0f;
            }
            else
            {
                // Replaces any running fade with a new fade to silence, starting from the current
                // volume.
                _nextBgmClip = _muteClip;
                if(_coBgmfade != null)
                {
                    StopCoroutine(_coBgmfade);
                }
                _loop = false;
                _endStop = true;
                StartCoroutine(_coBgmfade = coBgmFade(false));
            }
        }

        /// <summary>
        /// Picks one entry of the current group via randGet and loads it synchronously; a missing
        /// asset makes playBgm queue a mute.
        /// </summary>
        void randBgm()
        {
            var grp = _bgmDict.getVal(_curBgmGrpKey, null);
            if(grp == null)
            {
                return;
            }
            var musicPack = grp.randGet();
            this.playBgm(musicPack.loaded);
        }

        /// <summary>
        /// Requests are merged: while a fade runs, only _nextBgmClip is updated. The last request
        /// made before the clip swap wins, and a request made during fade-in is picked up by the
        /// restart at the end.
        /// </summary>
        void playBgm(AudioClip bgmClip)
        {
            // Asking for the clip already playing does nothing, so it is not restarted.
            if(_bgm.isPlaying && _bgm.clip == bgmClip)
            {
                return;
            }

            if(bgmClip == null)
            {
                _nextBgmClip = _muteClip;
            }
            else
            {
                _nextBgmClip = bgmClip;
            }

            if(_coBgmfade != null)
            {
                return;
            }
            // Fades in only when something was already playing; from silence the new clip starts
            // at the user volume.
            StartCoroutine(_coBgmfade = coBgmFade(_bgm.isPlaying));
        }

        /// <summary>
        /// The fade-out lowers the volume linearly from its current level to zero over
        /// _bgmFadeTime, e.g. 0.6 over 3 seconds is 0.2 per second. It ends early if the source
        /// stops by itself.
        /// </summary>
        IEnumerator coBgmFade(bool fadeIn)
        {
            if(0.0f < _bgmFadeTime && _bgm.isPlaying)
            {
                float fadeFactor = _bgm.volume / _bgmFadeTime;
                while(_bgm.volume > 0.0f)
                {
                    if(!_bgm.isPlaying)
                    {
                        break;
                    }
                    _bgm.volume -= fadeFactor * Time.smoothDeltaTime;
                    yield return null;
                }
            }

            //  将当前的音乐是停下来
            _bgm.Stop();
            _bgm.volume = _settingBgmVol;

            // When a real clip is waiting it is started; a mute request or an empty slot leaves
            // the source stopped.
            if(_nextBgmClip != null && _nextBgmClip != _muteClip)
            {
                //   エンドレスでループさせる場合音を切る（基本エンドレスではタイミング悪くて曲が止まっちゃうから）
                //   endStopの場合にtrueだと鳴らしつ続けるのでダメ
                if(_loop && !_endStop)
                {
                    _bgm.loop = true;
                }
                else
                {
                    _bgm.loop = false;
                }
                _bgm.clip = _nextBgmClip as AudioClip;
                _bgm.Play();
                _nextBgmClip = null;

                if(fadeIn && 0.0f < _bgmFadeTime)
                {
                    // The fade-in rate comes from the user level, e.g. 0.9 over 3 seconds is 0.3
                    // per second; the assignment after the loop removes any overshoot.
                    float fadeFactor = _settingBgmVol / _bgmFadeTime;
                    _bgm.volume = 0.0f;
                    while(_bgm.volume < _settingBgmVol)
                    {
                        if(!_bgm.isPlaying)
                        {
                            break;
                        }

                        _bgm.volume += fadeFactor * Time.smoothDeltaTime;
                        yield return null;
                    }
                    _bgm.volume = _settingBgmVol;
                }
                //   予約されてた場合
                if(_nextBgmClip != null)
                {
                    // Another clip was requested during fade-in, so a new coroutine fades out what
                    // just started. _coBgmfade now points to that coroutine, so it must not be
                    // cleared here.
                    StartCoroutine(_coBgmfade = coBgmFade(_bgm.isPlaying));
                    yield break;
                }
            }
            else
            {
                _nextBgmClip = null;
            }
            // Cleared only when no request is waiting, so the next playBgm starts a new fade.
            _coBgmfade = null;
        }

        /// <summary>
        /// Uses the same merging scheme as playBgm for the looping ambient source; a null clip
        /// fades the ambience out.
        /// </summary>
        public void playAmbSnd(AudioClip sndClip)
        {
            if(_amb.isPlaying && _amb.clip == sndClip)
            {
                return;
            }

            if(sndClip == null)
            {
                _nextAmbClip = _muteClip;
            }
            else
            {
                _nextAmbClip = sndClip;
            }

            if(_coAmbfade != null)
            {
                return;
            }
            StartCoroutine(_coAmbfade = coAmbFade());
        }
        /// <summary>
        /// Unlike the music fade, ambience fades in whenever the fade time is positive, even when
        /// starting from silence.
        /// </summary>
        IEnumerator coAmbFade()
        {
            if(0.0f < _ambFadeTime && _amb.isPlaying)
            {
                float fadeFactor = _amb.volume / _ambFadeTime;
                while(_amb.volume > 0.0f)
                {
                    if(!_amb.isPlaying)
                    {
                        break;
                    }
                    _amb.volume -= fadeFactor * Time.smoothDeltaTime;
                    yield return null;
                }
            }
            // The source is stopped and reset to the user level here, so a mute request ends with
            // the volume ready for later plays.
            _amb.Stop();
            _amb.volume = _settingAmbVol;

            if(_nextAmbClip != null && _nextAmbClip != _muteClip)
            {
                _amb.clip = _nextAmbClip as AudioClip;
                _amb.Play();
                _nextAmbClip = null;

                if(0.0f < _ambFadeTime)
                {
                    float fadeFactor = _settingAmbVol / _ambFadeTime;
                    _amb.volume = 0.0f;
                    while(_amb.volume < _settingAmbVol)
                    {
                        if(!_amb.isPlaying)
                        {
                            break;
                        }

                        _amb.volume += fadeFactor * Time.smoothDeltaTime;
                        yield return null;
                    }
                    _amb.volume = _settingAmbVol;
                }
                //   予約されてた場合
                if(_nextAmbClip != null)
                {
                    // A request made during fade-in restarts the cycle, fading out the clip that
                    // just began.
                    StartCoroutine(_coAmbfade = coAmbFade());
                    yield break;
                }
            }
            else
            {
                _nextAmbClip = null;
            }
            _coAmbfade = null;
        }

        /// <summary>
        /// Null clips are ignored. A positive delay sends the clip through delaySnd; otherwise it
        /// joins this frame's buffer and replaces any volume already queued. For example, calls at
        /// 0.5 and then 0.8 in one frame play the clip once at 0.8.
        /// </summary>
        public void playSnd(AudioClip sndClip, float delay = -1.0f, float vol = 1.0f)
        {

            if(sndClip == null)
            {
                return;
            }

            if(0.0f < delay)
            {
                StartCoroutine(delaySnd(sndClip, delay, vol));
            }
            else
            {
                _sndPlayBuf[sndClip] = vol;
            }
        }
        /// <summary>
        /// Counts down by smoothed frame time, so the wait ends on a whole frame; the clip then
        /// goes through the same buffer as an immediate sound.
        /// </summary>
        IEnumerator delaySnd(AudioClip sndClip, float delay, float vol = 1.0f)
        {
            while(0.0f < delay)
            {
                delay -= Time.smoothDeltaTime;
                yield return null;
            }
            _sndPlayBuf[sndClip] = vol;
        }
    }
}

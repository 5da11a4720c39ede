/*
 * Plays grouped in, out, default and click tween sets on a UI object. Each instance registers
 * under a tag in a static registry, so grpIn and grpOut can animate every object sharing a tag and
 * fire a callback when all have finished. Tweens are moved onto the object in Awake. A deferred
 * start resets them and restores the transform, then plays the in set unless auto-start is off.
 * Clicks play the click set, then the default set resumes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using CommonCode;

//控制按钮的动画
public class Aux_BtnAni : MonoBehaviour, IPointerClickHandler
{
    //ui动画组
    [SerializeField]
    Tween[] _in;
    [SerializeField]
    Tween[] _out;
    [SerializeField]
    Tween[] _default;
    [SerializeField]
    Tween[] _click;

    [SerializeField]
    string _tag = string.Empty;
    [SerializeField]
    bool _autoStart = true;
    List<Tween> _allTween;
    public Action endCall;

    /// <summary>
    /// Registry of live instances by tag; an empty tag is stored as "base"; entries are added in
    /// Awake and removed in OnDestroy.
    /// </summary>
    static Dictionary<string, HashSet<Aux_BtnAni>> _glbList = new Dictionary<string, HashSet<Aux_BtnAni>>(32);

    /// <summary>
    /// Creates the tag's set on first use; the HashSet ignores a second registration of the same
    /// instance.
    /// </summary>
    static void reg(Aux_BtnAni btnAni)
    {
        string tag = btnAni._tag.Length > 0 ? btnAni._tag : "base";
        HashSet<Aux_BtnAni> grp;
        _glbList.TryGetValue(tag, out grp);
        if (grp == null)
        {
            grp = new HashSet<Aux_BtnAni>();
            _glbList[tag] = grp;
        }
        grp.Add(btnAni);
    }

    static void remove(Aux_BtnAni btnAni)
    {
        string tag = btnAni._tag.Length > 0 ? btnAni._tag : "base";
        HashSet<Aux_BtnAni> grp;
        _glbList.TryGetValue(tag, out grp);
        if (grp == null)
        {
            return;
        }
        grp.Remove(btnAni);
    }

    /// <summary>
    /// Plays the in set on every object of the tag; a missing tag returns without calling endCall.
    /// </summary>
    public static void grpIn(string tag = "base", Action endCall = null)
    {
        HashSet<Aux_BtnAni> grp;
        _glbList.TryGetValue(tag, out grp);
        if (grp == null){
            return;
        }
        // Shared counter across the group: endCall fires when the number of finished objects
        // equals the group size, e.g. the third completion in a group of three.
        int endCount = 0;
        Action localEndCall = () =>
        {
            endCount++;
            if (endCount == grp.Count && endCall != null)
            {
                endCall();
            }
        };
        foreach (var item in grp)
        {
            item.ui_in(localEndCall);
        }
    }

    public static void grpOut(string tag = "base", Action endCall = null)
    {
        HashSet<Aux_BtnAni> grp;
        _glbList.TryGetValue(tag, out grp);
        if (grp == null)
        {
            return;
        }
        int endCount = 0;
        Action localEndCall = () =>
        {
            endCount++;
            if (endCount == grp.Count && endCall != null)
            {
                endCall();
            }
        };
        foreach (var item in grp)
        {
            item.ui_out(localEndCall);
        }
    }

    /// <summary>
    /// Tweens living on other objects are copied onto this one before registration, so every tween
    /// later enabled or replayed belongs to this object.
    /// </summary>
    void Awake()
    {
        initTween(_default);
        initTween(_click);
        initTween(_out);
        initTween(_in);
        reg(this);
    }

    void OnDestroy()
    {
        remove(this);
    }

    /// <summary>
    /// The transform is captured now and restored after the deferred reset, undoing whatever the
    /// tweens' reset applied to position, rotation or scale.
    /// </summary>
    void Start()
    {
        Transform trans = base.transform;
        Vector3 oriPos = trans.localPosition;
        Quaternion oriRot = trans.localRotation;
        Vector3 oriScale = trans.localScale;
        this.delayCall(() =>
        {
            disableAll();
            trans.localPosition = oriPos;
            trans.localRotation = oriRot;
            trans.localScale = oriScale;
            if (_autoStart)
            {
                ui_in(endCall);
            }
        }, 0);
    }

    /// <summary>
    /// For each tween on another object, adds a component of the same type here, copies its
    /// settings and swaps the array entry to the copy; tweens already on this object are kept.
    /// </summary>
    void initTween(Tween[] tweenList)
    {
        for (int i = 0; i < tweenList.Length; i++)
        {
            Tween copy;
            if (tweenList[i].gameObject != base.gameObject)
            {
                copy = base.gameObject.AddComponent(tweenList[i].GetType()) as Tween;
                tweenList[i].copyTo(copy);
                tweenList[i] = copy;
            }
        }
    }

    /// <summary>
    /// Disables every enabled tween; with reset true each is replayed first, and the combined list
    /// is built once and reused.
    /// </summary>
    void disableAll(bool reset = true)
    {
        if (_allTween == null)
        {
            _allTween = new List<Tween>(_in.Length + _out.Length + _default.Length + _click.Length);
            if (_in.Length > 0)
            {
                _allTween.AddRange(_in);
            }
            if (_out.Length > 0)
            {
                _allTween.AddRange(_out);
            }
            if (_default.Length > 0)
            {
                _allTween.AddRange(_default);
            }
            if (_click.Length > 0)
            {
                _allTween.AddRange(_click);
            }
        }
        foreach (var tween in _allTween)
        {
            if (tween.enabled)
            {
                if (reset)
                {
                    tween.replay();
                }
                tween.enabled = false;
            }
        }
    }

    /// <summary>
    /// True from the start of an in or out animation until all of its tweens have ended.
    /// </summary>
    bool _inTween;
    public bool rInTween
    {
        get
        {
            return _inTween;
        }
    }

    int _aniFrame;
    /// <summary>
    /// Marks the frame the animation started, so a click in the same frame is ignored.
    /// </summary>
    public void ui_in(Action endCall = null)
    {
        if (_in.Length > 0)
        {
            _aniFrame = Time.frameCount;
            _inTween = true;
            int endCount = 0;
            UnityEngine.Events.UnityAction uiInEndCall = () =>
            {
                endCount++;
                // Only when every in tween has ended do the default tweens restart, endCall run
                // and the busy flag clear.
                if (endCount == _in.Length)
                {
                    foreach (var item in _default)
                    {
                        item.replay();
                    }
                    if (endCall != null)
                    {
                        endCall();
                    }
                    _inTween = false;
                }
            };
            foreach (var item in _in)
            {
                item.replay();
                // Removing before adding keeps this same delegate from being attached twice to one
                // tween.
                item._onEnd.RemoveListener(uiInEndCall);
                item._onEnd.AddListener(uiInEndCall);
            }
        }
        else
        {
            foreach (var item in _default)
            {
                item.replay();
            }
            if (endCall != null)
            {
                endCall();
            }
        }
    }

    /// <summary>
    /// Stops all tweens without resetting, so the out animation starts from the current pose; with
    /// no out tweens endCall runs at once.
    /// </summary>
    public void ui_out(Action endCall = null)
    {
        disableAll(false);
        if (_out.Length > 0)
        {
            _aniFrame = Time.frameCount;
            _inTween = true;
            int endCount = 0;
            UnityEngine.Events.UnityAction uiOutEndCall = () =>
            {
                endCount++;
                if (endCount == _out.Length)
                {
                    if (endCall != null)
                    {
                        endCall();
                    }
                    _inTween = false;
                }
            };
            foreach (var item in _out)
            {
                // Clears earlier end listeners so finishing the out animation cannot trigger
                // in-completion callbacks.
                item._onEnd.RemoveAllListeners();
                item._onEnd.AddListener(uiOutEndCall);
                item.replay();
            }
        }
        else if(endCall!=null)
        {
            endCall();
        }
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Ignores a click while an in or out animation runs, from the frame it started, so their
        // tweens are not stopped before they end.
        if (_inTween || _aniFrame == Time.frameCount)
        {
            return;
        }
        // Stops all tweens without reset, then replays the click set; the default set restarts
        // only after every click tween has ended.
        if (_click.Length > 0)
        {
            disableAll(false);
            //click tween
            int endCount = 0;
            UnityEngine.Events.UnityAction localEndCall = () =>
            {
                endCount++;
                if (endCount == _click.Length)
                {
                    foreach (var item in _default)
                    {
                        item.replay();
                    }
                }
            };
            foreach (var item in _click)
            {
                item._onEnd.RemoveAllListeners();
                item._onEnd.AddListener(localEndCall);
                item.replay();
            }
        }
    }
}

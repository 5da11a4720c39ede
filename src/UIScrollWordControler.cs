/*
 * Turns pointer presses and drags on a line word's letters into a contiguous selection. On release
 * it checks the joined letters against the panel's word creator. A match marks the span correct,
 * adds the word to the selected-words panel and sends a pooled particle effect from each letter
 * along a curved path to the word's expected slot. The panel's scroll is held until every effect
 * has landed. A miss marks the span wrong and clears the selection. Effects are reused from a list
 * and destroyed once this component is destroyed.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UIScrollWordControler : MonoBehaviour
{
    [System.NonSerialized]
    public UIScrollWordPanel panel;
    /// <summary>
    /// Letter where the press began; null when nothing is being selected.
    /// </summary>
    private UIScrollLineAbc _currentClickDownAbc;
    /// <summary>
    /// Selected letters in line order; while a press is active its first entry is the pressed
    /// letter.
    /// </summary>
    private List<UIScrollLineAbc> _allSelectAbcs = new List<UIScrollLineAbc>();
    public float flyTime = 1f;
    public AnimationCurve flyCure;

    public ParticleSystem effectPre;
    public float effectFlyDelay;
    public float effectScale = 1.0f;
    /// <summary>
    /// After destruction, effects returned by pending delayed calls are destroyed instead of
    /// pooled.
    /// </summary>
    private bool _hasDestroy = false;

    /// <summary>
    /// Takes the oldest pooled effect or instantiates effectPre, then activates and plays it.
    /// </summary>
    private ParticleSystem GetEffectFromPool()
    {
        ParticleSystem effect;
        if (_pool.Count > 0)
        {
            effect = _pool[0];
            _pool.RemoveAt(0);
        }
        else
        {
            effect = GameObject.Instantiate(effectPre);
        }
        effect.gameObject.SetActive(true);
        effect.Play();
        return effect;
    }

    private void ReleaseEffect(ParticleSystem effect)
    {
        if(_hasDestroy)
        {
            Destroy(effect.gameObject);
            return;
        }
        effect.gameObject.SetActive(false);
        _pool.Add(effect);
    }

    /// <summary>
    /// Destroys pooled effects; effects still in flight are handled by ReleaseEffect through
    /// _hasDestroy.
    /// </summary>
    private void OnDestroy()
    {
        _hasDestroy = true;
        for (int i = 0; i < _pool.Count; i++)
        {
            Destroy(_pool[i].gameObject);
        }
        _pool.Clear();
    }

    private List<ParticleSystem> _pool = new List<ParticleSystem>();

    private void Start()
    {
        panel = GetComponent<UIScrollWordPanel>();
    }

    /// <summary>
    /// Uses plain assignment, so any handlers previously set on these members are replaced.
    /// </summary>
    public void ListenAbc(UIScrollLineAbc abc)
    {
        abc.onClickDown = OnClickDown;
        abc.onClickUp = OnClickUp;
        abc.onExit = OnExit;
        abc.onReleaseEvent = OnRelease;
    }

    /// <summary>
    /// Callback registered through ListenSelectFrame. It acts only while the press is on this line
    /// word. If the line has scrolled above the view the selection is dropped, and a negative
    /// nowMouseIndex means no letter is under the pointer.
    /// </summary>
    private void OnSelectFrameUpdate(UIScrollLineWord word)
    {
        if(_currentClickDownAbc != null && _currentClickDownAbc.gameObject.activeSelf && _currentClickDownAbc.lineWord == word)
        {
            if(IsOutScreen(word))
            {
                CancelNowSelectAbcs();
                return;
            }
            if(word.nowMouseIndex < 0)
            {
                return;
            }
            var abc = word.NowAbcs[word.nowMouseIndex];
            // Comparing with the last selected letter avoids handling the same letter again while
            // the pointer rests on it; the list is non-empty because the press added its letter.
            if(abc != null && abc != _allSelectAbcs[_allSelectAbcs.Count - 1])
            {
                OnEnter(abc);
            }
        }
    }

    /// <summary>
    /// A positive anchored y is treated as scrolled off the top.
    /// </summary>
    private bool IsOutScreen(UIScrollLineWord word)
    {
        RectTransform trans = (RectTransform)word.transform;
        return trans.anchoredPosition.y > 0;
    }

    /// <summary>
    /// Drops the selection state when the pressed letter raises its release event; no visuals are
    /// reset here.
    /// </summary>
    private void OnRelease(UIScrollLineAbc abc)
    {
        if (abc == _currentClickDownAbc)
        {
            _currentClickDownAbc = null;
            _allSelectAbcs.Clear();
        }
    }

    /// <summary>
    /// Ignored while paused. Any earlier selection is cancelled first, then letters already in a
    /// found word or off screen are refused.
    /// </summary>
    private void OnClickDown(UIScrollLineAbc abc)
    {
        if(panel.IsPaused)
        {
            return;
        }
        //已选中词句的字符不可选中
        CancelNowSelectAbcs();
        if(abc.selected)
        {
            return;
        }
        if(IsOutScreen(abc.lineWord))
        {
            return;
        }
        _currentClickDownAbc = abc;
        _currentClickDownAbc.ShowSelectAni(true);
        // Resetting the pointer index stops the first callback from acting on a stale letter.
        _currentClickDownAbc.lineWord.nowMouseIndex = -1;
        _currentClickDownAbc.lineWord.ListenSelectFrame(_currentClickDownAbc.indexOfLine, OnSelectFrameUpdate);
        _allSelectAbcs.Add(_currentClickDownAbc);
        PlayAudio();
    }

    private void OnClickUp(UIScrollLineAbc abc)
    {
        if(_currentClickDownAbc != null && _currentClickDownAbc.gameObject.activeSelf && !_currentClickDownAbc.selected)
        {
            // Letters are joined in order, for example H, E, L, P gives "HELP". The creator stores
            // uppercase words and List.Contains compares exactly, so only uppercase letters can
            // match.
            string nowSelectWord = string.Empty;
            for(int i = 0; i < _allSelectAbcs.Count; ++i)
            {
                nowSelectWord += _allSelectAbcs[i].Abc;
            }
            if(panel.WordCreator.ContainsWord(nowSelectWord))
            {
                _currentClickDownAbc.lineWord.CorrectSelect(_allSelectAbcs[0].indexOfLine, _allSelectAbcs[_allSelectAbcs.Count - 1].indexOfLine);
                Vector3 wordExpectPos;//字最终动画应该飞向的位置
                var word = panel.selectedPanel.AddSelectedWord(nowSelectWord, out wordExpectPos);
                MonoSingleton<LevelSounds>.Instance.PlayAudio("word_got");

                // The same list is passed, so it must be read before it is cleared. Clearing
                // before CancelNowSelectAbcs keeps the letters' selected look, since cancel would
                // otherwise call ShowSelectAni(false) on each of them.
                ShowSelectWordFlyAni(_allSelectAbcs, word, wordExpectPos);
                _allSelectAbcs.Clear();
                CancelNowSelectAbcs();
            }
            else
            {
                MonoSingleton<LevelSounds>.Instance.PlayAudio("word_wrong");
                _currentClickDownAbc.lineWord.ErrorSelect(_allSelectAbcs[0].indexOfLine, _allSelectAbcs[_allSelectAbcs.Count - 1].indexOfLine);
                ShowSelectFrame(false);
                _currentClickDownAbc.lineWord.CancelListenSelectFrame();
                _currentClickDownAbc = null;
                _allSelectAbcs.Clear();
            }
        }
        else
        {
            // Covers a release with no press, or after the pressed letter became inactive or part
            // of a found word.
            CancelNowSelectAbcs();
        }
    }

    //移动操作
    private void OnEnter(UIScrollLineAbc abc)
    {
        //获取鼠标进入的abc
        if (_currentClickDownAbc == null || !_currentClickDownAbc.gameObject.activeSelf || abc.selected)
        {
            return;
        }

        // Only letters on the pressed line word can join the selection.
        if (abc.lineWord == _currentClickDownAbc.lineWord)
        {
            UIScrollLineAbc lastAbc = _allSelectAbcs[_allSelectAbcs.Count - 1];
            // Extends right by walking nextAbc from the last selected letter. For example, last
            // index 2 and target 5 adds 3, 4, then 5. If the chain ends first, the target is not
            // added but the letters walked so far stay selected.
            if (lastAbc.indexOfLine < abc.indexOfLine)//向右滑动
            {
                bool setOk = true;
                while (lastAbc.nextAbc != abc)
                {
                    lastAbc = lastAbc.nextAbc;
                    if (lastAbc == null)//中间存在律空位置
                    {
                        setOk = false;
                        break;
                    }
                    _allSelectAbcs.Add(lastAbc);
                    lastAbc.ShowSelectAni(true);
                }
                if (setOk)
                {
                    _allSelectAbcs.Add(abc);
                    abc.ShowSelectAni(true);
                }
            }
            else if (lastAbc.indexOfLine > abc.indexOfLine &&
                abc.indexOfLine >= _currentClickDownAbc.indexOfLine &&
                _allSelectAbcs.Contains(abc)) //对应的位置时向左滑动,且到达下滑位置
            {
                //通过鼠标向回滑动取消选中
                //向左移动..取消选中..
                int preSelectIndex = _allSelectAbcs.IndexOf(abc);
                // Shrinks the selection when the pointer moves back onto a selected letter at or
                // right of the pressed one: selected 1 to 5 with the pointer back on 3 drops 5,
                // then 4.
                for (int i = _allSelectAbcs.Count - 1; i > preSelectIndex; i--)
                {
                    UIScrollLineAbc deselectedAbc = _allSelectAbcs[i];
                    _allSelectAbcs.RemoveAt(i);
                    deselectedAbc.ShowSelectAni(false);
                }
            }
            // The frame is redrawn and the sound played on every enter that reaches here, even
            // when the selection did not change.
            ShowSelectFrame(true);
            PlayAudio();
        }
    }

    private void OnExit(UIScrollLineAbc abc)
    {
    }

    /// <summary>
    /// Showing requires an active press and a non-empty selection, as it reads the first and last
    /// entries.
    /// </summary>
    private void ShowSelectFrame(bool value)
    {
        if(value)
        {
            _currentClickDownAbc.lineWord.ShowSelectFrame(_allSelectAbcs[0].indexOfLine, _allSelectAbcs[_allSelectAbcs.Count - 1].indexOfLine);
        }
        else
        {
            _currentClickDownAbc.lineWord.HideSelectFrame();
        }
    }

    /// <summary>
    /// Can be called with no selection. It always ends with nothing selected and letter visuals are
    /// reset only if the pressed letter is still active.
    /// </summary>
    private void CancelNowSelectAbcs()
    {
        if (_currentClickDownAbc != null)
        {
            ShowSelectFrame(false);
            _currentClickDownAbc.lineWord.CancelListenSelectFrame();
        }
        if (_currentClickDownAbc != null && _currentClickDownAbc.gameObject.activeSelf)
        {
            for (int i = 0; i < _allSelectAbcs.Count; ++i)
            {
                _allSelectAbcs[i].ShowSelectAni(false);
            }
        }
        _allSelectAbcs.Clear();
        _currentClickDownAbc = null;
    }

    private void PlayAudio()
    {
        // The sound index is one more than the selection size: three letters play
        // "word_lined_combo4".
        MonoSingleton<LevelSounds>.Instance.PlayAudio("word_lined_combo" + (_allSelectAbcs.Count + 1));
    }

    //飞翔动画处理
    private void ShowSelectWordFlyAni(List<UIScrollLineAbc> abcs, UIScrollCorrectWord word, Vector3 toPos)
    {
        // The target is shifted by the word's txtOffSet, and the word stays hidden until the first
        // effect lands.
        toPos += (Vector3)word.txtOffSet;
        word.gameObject.SetActive(false);
        // Cutting the chain after the last selected letter stops the coroutine there.
        abcs[abcs.Count - 1].nextAbc = null;
        UIScrollLineAbc from = abcs[0];
        UIScrollLineAbc to = abcs[abcs.Count - 1];
        List<UIScrollLineAbc> beginSelectedAbcs = new List<UIScrollLineAbc>(abcs);
        // Holds the selected panel's scroll so wordExpectPos stays where the word will appear.
        panel.selectedPanel.waitFlyWord = true;

        // count tracks landed effects and index tracks launched ones; index spreads the landing
        // points 50 units apart in x: 0, 50, 100.
        int count = 0;
        int maxCount = abcs.Count;
        int index = 0;
        float scaleMul = 1f;
        // A random sign picks the side the arcs bend toward; all letters of this word bend the
        // same way.
        if(UnityEngine.Random.Range(0, 2) == 0)
        {
            scaleMul = -1;
        }
        panel.StartCoroutine(ShowSelectPSAni(from, null, (UIScrollLineAbc abc) =>
        {
            var effect = GetEffectFromPool();
            effect.transform.position = abc.transform.position;
            effect.transform.localScale = Vector3.one * effectScale;
            // After effectFlyDelay, a three-point path is built: the letter's position, a
            // sideways-bent midpoint and the landing point. Begin x 0 and end x 400 give a
            // midpoint of 200; with sign -1 and offset 120 it becomes 80.
            Function.delayCall(() => 
            {
                Vector3[] path = new Vector3[3];
                Vector3 beginPos = abc.transform.position;
                float dis = 50 * index;
                index++;
                Vector3 endEffect = toPos;
                endEffect.x += dis;
                path[0] = beginPos;
                path[2] = endEffect;

                Vector3 fly1Pos = (beginPos + endEffect) * 0.5f;
                // The letter's position is read at 494 before the letter is released.
                abc.Release();
                Vector3 cameraPos = Camera.main.transform.position;
                float delta = Screen.width * 0.5f;
                // The integer overload gives 100 to 149; the result is then clamped to the camera
                // x plus or minus half the screen width.
                fly1Pos.x += UnityEngine.Random.Range(100, 150) * scaleMul;
                if(fly1Pos.x > cameraPos.x + delta)
                {
                    fly1Pos.x = cameraPos.x + delta;
                }
                else if(fly1Pos.x < cameraPos.x - delta)
                {
                    fly1Pos.x = cameraPos.x - delta;
                }
                path[1] = fly1Pos;
                // CatmullRom path through the three points, resolution 10, eased by flyCure over
                // flyTime.
                effect.transform.DOPath(path, flyTime, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(flyCure).OnComplete(() =>
                {
                    // The first landing reveals the word; the last clears waitFlyWord so the
                    // panel's Update runs the deferred scroll.
                    if (word != null && count == 0)
                    {
                        word.ScrollShowWord();
                    }
                    count++;
                    if (count >= maxCount)
                    {
                        panel.selectedPanel.waitFlyWord = false;
                    }
                    effect.Stop();
                    // The effect is stopped now and pooled 0.3s later instead of at once.
                    Function.delayCall(() => 
                    {
                        ReleaseEffect(effect);
                    }, 0.3f);
                });
            }, effectFlyDelay);
        }));
    }

    /// <summary>
    /// For each letter along nextAbc, this spawns a blast, plays the grow animation and calls the
    /// callback, waiting 0.12s between letters; four letters finish launching about 0.36s after the
    /// first. nextAbc is read before the callback runs.
    /// </summary>
    IEnumerator ShowSelectPSAni(UIScrollLineAbc abc, System.Action onFinish, System.Action<UIScrollLineAbc> onShowAbcFun = null)
    {
        UIScrollLineAbc nowAbc = abc;
        while (nowAbc != null)
        {
            CreatePSBlast(nowAbc.gameObject);
            nowAbc.ShowGrowAni();
            UIScrollLineAbc shownAbc = nowAbc;
            nowAbc = nowAbc.nextAbc;
            if (onShowAbcFun != null)
            {
                onShowAbcFun(shownAbc);
            }
            yield return new UnityEngine.WaitForSeconds(0.12f);
        }
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// Spawns a blast from PoolMaster at the letter's position with sorting order 4.
    /// </summary>
    private void CreatePSBlast(GameObject parent)
    {
        Transform blast = PoolMaster.GetInstance().SpawnItem(PoolType.PSBlast, parent.transform.position, Quaternion.identity);
        blast.transform.localScale = Vector3.one;
        blast.GetComponent<Renderer>().sortingOrder = 4;
    }
}

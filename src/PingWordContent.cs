/*
 * The letters of the word-spelling bonus game: Create lays out a word's letters in slots, shuffled
 * unless given, for PingWordControler to reorder; also the in, out and pass (skip) animations.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PingWordContent : MonoBehaviour
{
    public PingLetterText letterPre;
    public RectTransform letterRoot;
    public float letterSpace = 110f;
    public float maxWidth = 880f;
    public float aniTime = 0.25f;

    /// <summary>
    /// Created on first use by the Pool property.
    /// </summary>
    private MonoObjPool<PingLetterText> _pool;
    private PingWordControler _controller;
    private PingWordPanel _panel;
    /// <summary>
    /// The letters of the current word, kept in creation order. A letter's slot is its index, not
    /// its place in this list.
    /// </summary>
    private List<PingLetterText> _letters = new List<PingLetterText>();
    private string _word;

    public string Word
    {
        get { return _word; }
    }

    // Hands the letters over (to fly away); the taker releases them.
    public List<PingLetterText> TakeLetters()
    {
        // The list is copied, then emptied. A later Create or ShowOutAni therefore cannot release
        // letters that are still flying; the caller must free them with the static ReleaseLetters.
        List<PingLetterText> letters = new List<PingLetterText>(_letters);
        _letters.Clear();
        return letters;
    }

    public PingWordControler controller
    {
        // Found on the same GameObject on first use, and handed this content. Create calls it
        // before any letter is wired, so content is set before any input arrives.
        get
        {
            if (_controller == null)
            {
                _controller = GetComponent<PingWordControler>();
                _controller.content = this;
            }
            return _controller;
        }
    }

    public PingWordPanel Panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = GetComponentInParent<PingWordPanel>();
            }
            return _panel;
        }
    }

    private MonoObjPool<PingLetterText> Pool
    {
        get
        {
            if (_pool == null)
            {
                // The template is hidden so that every copy starts inactive until GetFromPool
                // shows it. ban stays false, so released letters are hidden and reused rather than
                // destroyed.
                letterPre.gameObject.SetActive(false);
                _pool = new MonoObjPool<PingLetterText>();
                _pool.pre = letterPre;
                _pool.root = letterRoot;
            }
            return _pool;
        }
    }

    public void Create(string word, List<string> letters = null)
    {
        // Old letters go back to the pool and any drag is dropped before the new word is laid out.
        ReleaseLetters();
        controller.ResetState();
        _word = word;
        if (letters == null)
        {
            // A shuffle that spells the word is turned by one letter.
            string shuffled = word.shuffle();
            // For example, "AB" shuffled back to "AB" becomes "BA". A one-letter word cannot be
            // rotated and is left as it is.
            if (shuffled == word && word.Length > 1)
            {
                shuffled = word.Substring(1) + word[0];
            }
            letters = new List<string>();
            foreach (char c in shuffled)
            {
                letters.Add(c.ToString());
            }
        }
        int count = letters.Count;
        // Spacing shrinks so the row fits maxWidth. Ten letters get 88 (880 / 10), while five
        // letters keep 110. With no letters the division gives infinity, Min keeps 110, and the
        // loop does not run.
        float space = Mathf.Min(letterSpace, maxWidth / count);
        // The row is centred on zero. Five letters spaced 110 sit at -220, -110, 0, 110 and 220.
        float startX = -space * (count - 1) / 2f;
        for (int i = 0; i < count; i++)
        {
            PingLetterText letter = Pool.GetFromPool();
            // Each letter's index starts as its slot; dragging swaps these indices.
            letter.index = i;
            letter.SetLetter(letters[i]);
            Vector2 pos = new Vector2(startX + space * i, 0);
            // The home position is stored so BackToInitPos and slot swaps can return the letter to
            // it.
            letter.SetInitAnchorPos(pos);
            ((RectTransform)letter.transform).anchoredPosition = pos;
            letter.ShowNormalAni();
            controller.Listen(letter);
            letter.transform.localScale = Vector3.zero;
            // Letters pop in one after another, each 0.05 seconds after the previous one.
            letter.transform.DOScale(1f, aniTime).SetDelay(i * 0.05f).SetEase(Ease.OutBack);
            _letters.Add(letter);
        }
    }

    /// <summary>
    /// Each letter is written into the slot given by its index. Letters with indices 2, 0 and 1
    /// holding "T", "C" and "A" give "CAT". This relies on the indices being 0 to n-1 with no
    /// repeats, which the swaps in OnEnter keep.
    /// </summary>
    public string SpelledWord()
    {
        string[] slots = new string[_letters.Count];
        for (int i = 0; i < _letters.Count; i++)
        {
            slots[_letters[i].index] = _letters[i].Letter;
        }
        return string.Concat(slots);
    }

    private void ReleaseLetters()
    {
        ReleaseLetters(_letters);
        _letters.Clear();
    }

    /// <summary>
    /// Static so the controller can also free letters it took with TakeLetters. Tweens are killed
    /// and the scale is reset first, so a reused letter does not keep animating or stay shrunk.
    /// </summary>
    public static void ReleaseLetters(List<PingLetterText> letters)
    {
        for (int i = 0; i < letters.Count; i++)
        {
            letters[i].transform.DOKill();
            letters[i].transform.localScale = Vector3.one;
            letters[i].Release();
        }
    }

    public void ShowInAni()
    {
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(1f, aniTime).SetEase(Ease.OutBack);
    }

    public void ShowOutAni(bool hasAni)
    {
        controller.ResetState();
        transform.DOKill();
        if (hasAni)
        {
            // Letters are released only when the shrink finishes. The content stays at scale zero
            // until ShowInAni resets it.
            transform.DOScale(0f, aniTime).SetEase(Ease.InBack).OnComplete(() => { ReleaseLetters(); });
        }
        else
        {
            ReleaseLetters();
            // Without animation the letters go at once and the content's scale is restored.
            transform.localScale = Vector3.one;
        }
    }

    public void ShowPassAni(Action onFinish)
    {
        controller.ResetState();
        for (int i = 0; i < _letters.Count; i++)
        {
            _letters[i].ban = true;
            _letters[i].transform.DOKill();
            // Each letter starts shrinking 0.06 seconds after the one before it, and each shrink
            // lasts 0.15 seconds.
            _letters[i].transform.DOScale(0f, 0.15f).SetDelay(i * 0.06f).SetEase(Ease.InBack);
        }
        // The wait covers every shrink. With four letters the last one ends at 0.18 + 0.15 = 0.33
        // seconds, and the wait is 4 * 0.06 + 0.15 = 0.39 seconds.
        this.delayCall(() =>
        {
            ReleaseLetters();
            // onFinish is called with no null check, so callers must pass one.
            onFinish();
        }, _letters.Count * 0.06f + 0.15f);
    }
}

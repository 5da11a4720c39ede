/*
 * Lays out selected words left to right in rows inside contentRoot, starting a new row lineHeight
 * lower when the next word would pass the content width. Word views come from a pool that is
 * created on first use with wordPre as its template. AddSelectedWord places each word and reports
 * the world position it will have once the content has scrolled. It then scrolls at once, or,
 * while waitFlyWord is set, leaves the scroll for Update to run after the flag is cleared. When a
 * scroll tween ends, words on rows that have moved above the view are released back to the pool.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollSelectedWordsPanel : MonoBehaviour
{
    public int maxRow = 2;
    public float lineHeight = 100f;
    public UIScrollCorrectWord wordPre;
    public RectTransform contentRoot;
    /// <summary>
    /// Cursor for the next word: x grows by each word's width, y drops by lineHeight on every wrap,
    /// so y stays at zero or below.
    /// </summary>
    private Vector2 _nowAnchorPos = Vector2.zero;
    public bool debug;
    public bool clear;
    public bool debugShow;
    public string debugWord;
    private List<string> _allSelectedWords = new List<string>();
    private List<UIScrollCorrectWord> _allWords = new List<UIScrollCorrectWord>();
    private MonoObjPool<UIScrollCorrectWord> _pool;
    [System.NonSerialized]
    public bool waitFlyWord;

    /// <summary>
    /// Built on first access, including from OnDestroy, with wordPre as template and this transform
    /// as root.
    /// </summary>
    private MonoObjPool<UIScrollCorrectWord> Pool
    {
        get
        {
            if (_pool == null)
            {
                _pool = new MonoObjPool<UIScrollCorrectWord>();
                _pool.pre = wordPre;
                _pool.root = this.transform;
            }
            return _pool;
        }
    }

    /// <summary>
    /// Returns the live list itself, so Clear also empties what callers hold.
    /// </summary>
    public List<string> AllSelectedWords
    {
        get 
        {
            return _allSelectedWords;
        }
    }

    private void Start()
    {
        // The template stays hidden so only pooled copies are seen.
        wordPre.gameObject.SetActive(false);
    }

    public void AddSelectedWord(string word)
    {
        Vector3 temp;
        AddSelectedWord(word, out temp);
    }

    /// <summary>
    /// wordExpectPos is the world position the word will have once the content reaches its target
    /// scroll, which is where fly animations should land.
    /// </summary>
    public UIScrollCorrectWord AddSelectedWord(string word, out Vector3 wordExpectPos)
    {
        wordExpectPos = Vector3.zero;
        _allSelectedWords.Add(word);
        UIScrollCorrectWord uiWord = Pool.GetFromPool();
        
        uiWord.transform.SetParent(contentRoot);
        uiWord.transform.localRotation = Quaternion.identity;
        uiWord.transform.localScale = Vector3.one;
        uiWord.SetWord(word);
        uiWord.gameObject.SetActive(true);
        _allWords.Add(uiWord);
        Vector2 contentSize = contentRoot.sizeDelta;
        Vector2 pos = Vector2.zero;
        
        RectTransform uiWordTrans = (RectTransform)uiWord.transform;
        Vector2 wordSize = uiWordTrans.sizeDelta;
        // Wrap example: content width 600, cursor x 450, word width 200 gives 650 > 600, so the
        // word starts at x 0 one row lower.
        if (wordSize.x + _nowAnchorPos.x > contentSize.x)
        {
            _nowAnchorPos.x = 0;
            _nowAnchorPos.y -= lineHeight;
        }
        uiWordTrans.anchoredPosition = _nowAnchorPos;
        _nowAnchorPos.x += wordSize.x;

        //运算预期位置
        float contentBestY = Mathf.Abs(_nowAnchorPos.y) - lineHeight;
        // Target scroll keeps the current row and the one above it in view: cursor y -200 with
        // lineHeight 100 gives 100; rows 0 and -100 give 0.
        contentBestY = contentBestY < 0 ? 0 : contentBestY;
        var contentAnchorPos = contentRoot.anchoredPosition;
        float offsetDis = contentBestY - contentAnchorPos.y;
        // The word is moved by the pending scroll offset just long enough to read its world
        // position, then put back, because the content has not moved yet.
        Vector2 uiWordLocalPos = uiWordTrans.localPosition;
        Vector2 newLocalPos = uiWordLocalPos;
        newLocalPos.y += offsetDis;
        uiWordTrans.localPosition = newLocalPos;
        wordExpectPos = uiWordTrans.position;
        uiWordTrans.localPosition = uiWordLocalPos;

        // While a fly animation is running, the scroll is deferred so the expected position stays
        // valid until it lands.
        if (!waitFlyWord)
        {
            RefreshContentPos();
            _waitScroll = false;
        }
        else
        {
            _waitScroll = true;
        }
        return uiWord;
    }
    /// <summary>
    /// Tweens the content to the target scroll over 0.3s, then releases words whose row is fully
    /// above the view. With target 100, row y 0 is released (0 &gt; -100) and row -100 stays. The
    /// list is walked backwards so RemoveAt skips no entries.
    /// </summary>
    private void RefreshContentPos()
    {
        if (_allWords.Count == 0)
        {
            return;
        }
        float contentBestY = Mathf.Abs(_nowAnchorPos.y) - lineHeight;
        contentBestY = contentBestY < 0 ? 0 : contentBestY;
        //content一次向上移动一行
        if (contentRoot.anchoredPosition.y != contentBestY)
        {
            contentRoot.DOAnchorPosY(contentBestY, 0.3f).OnComplete(() =>
            {
                for (int i = _allWords.Count - 1; i >= 0; i--)
                {
                    var word = _allWords[i];
                    RectTransform wordTrans = (RectTransform)word.transform;
                    if (wordTrans.anchoredPosition.y > -contentBestY)
                    {
                        _allWords.RemoveAt(i);
                        word.Release();
                    }
                }
            });
        }
    }
    /// <summary>
    /// Returns every shown word to the pool and resets the cursor, the content offset and both wait
    /// flags.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < _allWords.Count; i++)
        {
            _allWords[i].Release();
        }
        _nowAnchorPos = Vector2.zero;
        _allWords.Clear();
        _allSelectedWords.Clear();
        contentRoot.anchoredPosition = Vector3.zero;
        waitFlyWord = false;
        _waitScroll = false;
    }

    /// <summary>
    /// Starts just below its own height plus 10 and slides up to y 0 over 0.3s.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        RectTransform rect = (RectTransform)transform;
        Vector2 pos = new Vector2(0, -rect.sizeDelta.y - 10);
        rect.anchoredPosition = pos;
        rect.DOAnchorPosY(0, 0.3f);
    }

    /// <summary>
    /// Slides down to the same offset that Show starts from; the object stays active.
    /// </summary>
    public void Hide()
    {
        RectTransform rect = (RectTransform)transform;
        float posY = -rect.sizeDelta.y - 10;
        rect.DOAnchorPosY(posY, 0.3f);
    }

    private void OnDestroy()
    {
        Pool.ban = true;
        Pool.ReleaseAll();
    }

    /// <summary>
    /// Set when a word arrived while waitFlyWord was true.
    /// </summary>
    private bool _waitScroll = false;
    private void Update()
    {
        if(debug)
        {
            debug = false;
            AddSelectedWord(debugWord);
        }

        if(clear)
        {
            clear = false;
            Clear();
        }

        if (debugShow)
        {
            debugShow = false;
            RectTransform rect = (RectTransform)transform;
            // A y of zero or more counts as shown.
            if(rect.anchoredPosition.y >= 0)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        // Runs one scroll on the first frame after the flag clears, even if several words arrived
        // meanwhile, because the target uses the latest cursor.
        if (_waitScroll && !waitFlyWord)
        {
            _waitScroll = false;
            RefreshContentPos();
        }
    }
}

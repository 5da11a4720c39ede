/*
 * The board of the picture-linking bonus game: pictures on one side, their words shuffled on the
 * other; the player draws a line from one to the other kind. A wrong link ends the board.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LinkContentPanel : MonoBehaviour
{
    public LinkPictureCom picturePre;
    public LinkWord wordPre;
    public LinkLine linePre;
    public RectTransform pictureRoot;
    public RectTransform wordRoot;
    public RectTransform lineRoot;
    public float pictureSpace = 260f;
    public float wordSpace = 260f;
    public float aniTime = 0.3f;

    /// <summary>
    /// Pools are built once, in InitPools on the first Create, and then reused for every later
    /// board.
    /// </summary>
    private MonoObjPool<LinkPictureCom> _picturePool;
    private MonoObjPool<LinkWord> _wordPool;
    private MonoObjPool<LinkLine> _linePool;
    private List<LinkPictureCom> _pictures = new List<LinkPictureCom>();
    private List<LinkWord> _words = new List<LinkWord>();
    private List<LinkLine> _lines = new List<LinkLine>();
    private LinkPictureWordPanel _panel;

    /// <summary>
    /// State of the one drag in progress: the line following the pointer, its fixed start, the item
    /// pressed, and the item of the other kind currently under the pointer.
    /// </summary>
    private LinkLine _dragLine;
    private Vector3 _dragFrom;
    private LinkPictureCom _downPicture;
    private LinkPictureCom _enterPicture;
    private LinkWord _downWord;
    private LinkWord _enterWord;
    /// <summary>
    /// Starts true, so no link can begin before Create builds a board.
    /// </summary>
    private bool _finished = true;

    private LinkPictureWordPanel Panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = GetComponentInParent<LinkPictureWordPanel>();
            }
            return _panel;
        }
    }

    private void InitPools()
    {
        if (_picturePool != null)
        {
            return;
        }
        // The templates are deactivated so they never show as items themselves; the pools clone
        // them.
        picturePre.gameObject.SetActive(false);
        wordPre.gameObject.SetActive(false);
        linePre.gameObject.SetActive(false);
        _picturePool = new MonoObjPool<LinkPictureCom>();
        _picturePool.pre = picturePre;
        _picturePool.root = pictureRoot;
        _wordPool = new MonoObjPool<LinkWord>();
        _wordPool.pre = wordPre;
        _wordPool.root = wordRoot;
        _linePool = new MonoObjPool<LinkLine>();
        _linePool.pre = linePre;
        _linePool.root = lineRoot;
    }

    // names gives the words' order from the top; without it they are shuffled.
    public void Create(List<LinkPictureCombinationDomain> combinations, List<string> names = null)
    {
        InitPools();
        // Create can be called on a board that is still up: the previous items and any drag in
        // progress are released first.
        ReleaseAll(_pictures, _words, _lines);
        ClearDrag();
        if (names == null)
        {
            names = new List<string>();
            for (int i = 0; i < combinations.Count; i++)
            {
                // Inserting each name at a random index from 0 to Count (the upper bound of the
                // int Range is exclusive) yields a random order. For example, names A, B, C can
                // end up as C, A, B.
                names.Insert(UnityEngine.Random.Range(0, names.Count + 1), combinations[i].name);
            }
        }
        // Centres the column on y 0. With 4 pictures and a 260 spacing, top is 390, giving y 390,
        // 130, -130 and -390.
        float top = (combinations.Count - 1) * pictureSpace / 2f;
        for (int i = 0; i < combinations.Count; i++)
        {
            LinkPictureCom picture = _picturePool.GetFromPool();
            // Pooled items may return shrunk to zero by ShowOutAni or turned by ShowRotateAni, so
            // scale and rotation are reset.
            picture.transform.localScale = Vector3.one;
            picture.transform.localRotation = Quaternion.identity;
            ((RectTransform)picture.transform).anchoredPosition = new Vector2(0, top - i * pictureSpace);
            picture.ShowImgs(combinations[i].sprites, combinations[i].name.ToUpper());
            picture.onClickDown = OnPictureDown;
            picture.onClickUp = OnPictureUp;
            picture.onEnter = OnPictureEnter;
            picture.onExit = OnPictureExit;
            _pictures.Add(picture);
        }
        // Recomputed for the words column, whose count comes from names and may differ from the
        // pictures when names is passed in.
        top = (names.Count - 1) * wordSpace / 2f;
        for (int i = 0; i < names.Count; i++)
        {
            LinkWord word = _wordPool.GetFromPool();
            word.transform.localScale = Vector3.one;
            ((RectTransform)word.transform).anchoredPosition = new Vector2(0, top - i * wordSpace);
            word.ShowWord(names[i].ToUpper());
            word.onClickDown = OnWordDown;
            word.onClickUp = OnWordUp;
            word.onEnter = OnWordEnter;
            word.onExit = OnWordExit;
            _words.Add(word);
        }
        // Only after both columns are built can links start.
        _finished = false;
    }

    public void ShowInAni()
    {
        for (int i = 0; i < _pictures.Count; i++)
        {
            // Items pop in one after another, 0.05 s apart; the pictures and the words columns
            // start together.
            PopIn(_pictures[i].transform, i * 0.05f);
        }
        for (int i = 0; i < _words.Count; i++)
        {
            PopIn(_words[i].transform, i * 0.05f);
        }
    }

    private void PopIn(Transform item, float delay)
    {
        item.DOKill();
        item.localScale = Vector3.zero;
        item.DOScale(1f, aniTime).SetDelay(delay).SetEase(Ease.OutBack);
    }

    public void ShowOutAni()
    {
        // The live lists are emptied and copies are shrunk instead. A Create called before the
        // delayed release then starts from empty lists, and the shrinking items are still released
        // by the delayed call.
        _finished = true;
        ClearDrag();
        List<LinkPictureCom> pictures = new List<LinkPictureCom>(_pictures);
        List<LinkWord> words = new List<LinkWord>(_words);
        List<LinkLine> lines = new List<LinkLine>(_lines);
        _pictures.Clear();
        _words.Clear();
        _lines.Clear();
        for (int i = 0; i < pictures.Count; i++)
        {
            pictures[i].transform.DOKill();
            pictures[i].transform.DOScale(0f, aniTime).SetEase(Ease.InBack);
        }
        for (int i = 0; i < words.Count; i++)
        {
            words[i].transform.DOKill();
            words[i].transform.DOScale(0f, aniTime).SetEase(Ease.InBack);
        }
        for (int i = 0; i < lines.Count; i++)
        {
            lines[i].FadeOut();
        }
        // Releases the items once the shrink has had aniTime to finish.
        this.delayCall(() => { ReleaseAll(pictures, words, lines); }, aniTime);
    }

    private void ReleaseAll(List<LinkPictureCom> pictures, List<LinkWord> words, List<LinkLine> lines)
    {
        for (int i = 0; i < pictures.Count; i++)
        {
            pictures[i].transform.DOKill();
            pictures[i].Release();
        }
        for (int i = 0; i < words.Count; i++)
        {
            words[i].transform.DOKill();
            words[i].Release();
        }
        for (int i = 0; i < lines.Count; i++)
        {
            lines[i].Release();
        }
        pictures.Clear();
        words.Clear();
        lines.Clear();
    }

    private void ClearDrag()
    {
        if (_dragLine != null)
        {
            _lines.Remove(_dragLine);
            // The unfinished line is both removed from _lines and returned to its pool, so it is
            // never released twice.
            _dragLine.Release();
            _dragLine = null;
        }
        _downPicture = null;
        _enterPicture = null;
        _downWord = null;
        _enterWord = null;
    }

    private bool CanStartLink()
    {
        // A link can start only on a live board, with no other drag going on, while UI input is
        // enabled.
        return !_finished && _dragLine == null && UIEventSystem.EnableInput;
    }

    private void StartLine(Vector3 from)
    {
        _dragFrom = from;
        _dragLine = _linePool.GetFromPool();
        _dragLine.ShowNormalAni();
        _dragLine.Link(from, from);
        _lines.Add(_dragLine);
    }

    void Update()
    {
        if (_dragLine != null)
        {
            // While dragging, the line stretches from its fixed start to the pointer converted
            // into world space each frame.
            _dragLine.Link(_dragFrom, Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }

    private void OnPictureDown(LinkPictureCom picture)
    {
        // Items already linked cannot start a new line.
        if (!CanStartLink() || picture.hasLinked)
        {
            return;
        }
        _downPicture = picture;
        StartLine(picture.linkPoint.transform.position);
    }

    private void OnWordDown(LinkWord word)
    {
        if (!CanStartLink() || word.hasLinked)
        {
            return;
        }
        _downWord = word;
        StartLine(word.linkPoint.position);
    }

    private void OnPictureEnter(LinkPictureCom picture)
    {
        // Hovering counts only when the drag started on a word, so passing over other pictures
        // while dragging from a picture is ignored.
        if (_downWord != null)
        {
            _enterPicture = picture;
        }
    }

    private void OnPictureExit(LinkPictureCom picture)
    {
        if (_enterPicture == picture)
        {
            _enterPicture = null;
        }
    }

    private void OnWordEnter(LinkWord word)
    {
        // The mirror of OnPictureEnter: a word is taken as the target only when the drag started
        // on a picture.
        if (_downPicture != null)
        {
            _enterWord = word;
        }
    }

    private void OnWordExit(LinkWord word)
    {
        if (_enterWord == word)
        {
            _enterWord = null;
        }
    }

    private void OnPictureUp(LinkPictureCom picture)
    {
        // Only the release on the item where the drag started ends the link; releases reported by
        // other pictures are ignored.
        if (picture == _downPicture)
        {
            EndLink();
        }
    }

    private void OnWordUp(LinkWord word)
    {
        if (word == _downWord)
        {
            EndLink();
        }
    }

    private void EndLink()
    {
        // The pressed item gives one side of the pair and the hovered item the other; at most one
        // of each pair of fields is set.
        LinkPictureCom picture = _downPicture != null ? _downPicture : _enterPicture;
        LinkWord word = _downWord != null ? _downWord : _enterWord;
        // The line is taken out of _dragLine before ClearDrag, which would otherwise release it
        // before it can be kept as a finished link.
        LinkLine line = _dragLine;
        _dragLine = null;
        ClearDrag();
        // The line is discarded when nothing of the other kind was under the pointer, the board
        // has ended, or either item is already linked.
        if (_finished || picture == null || word == null || picture.hasLinked || word.hasLinked)
        {
            _lines.Remove(line);
            line.Release();
            return;
        }
        line.Link(picture.linkPoint.transform.position, word.linkPoint.position);
        // A pair is correct when both items carry the same Word. The line then stays on the board,
        // and both items are marked so they cannot be linked again.
        if (picture.Word == word.Word)
        {
            picture.hasLinked = true;
            word.hasLinked = true;
            line.ShowRightAni();
            picture.ShowRightAni();
            Panel.AddCorrectLinkCount();
            // The board succeeds once every picture is linked; words are not checked, so extra
            // words may stay unlinked.
            if (_pictures.TrueForAll(p => p.hasLinked))
            {
                _finished = true;
                Panel.ShowRightTip();
            }
        }
        else
        {
            line.ShowErrorAni();
            picture.ShowRotateAni();
            // A single wrong pair ends the whole board at once, and no further links can start.
            _finished = true;
            Panel.ShowErrorTip();
        }
    }
}

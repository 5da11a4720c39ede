/*
 * Drives one card-style button in a vertically laid-out scroll list that opens an extra play mode.
 * A click first tweens the parent scroll rect so the card sits in a fixed vertical band. It then
 * selects the card, or calls the ExtraPanelBaseBtt on the same object if the card was already
 * selected. Selection is shared through one static field, so selecting a card un-highlights the
 * previous one and tweens both between their small and large layouts. While the play count is zero
 * the card shows a lock and an hh:mm:ss countdown, rechecked every frame until it unlocks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

[DisallowMultipleComponent]
public class ExtraPanelShowBtt : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Each select/unselect pair below is applied instantly by SetLock and tweened over 0.3 seconds
    /// by HighLight; the selected values apply only while this card is _nowBtt.
    /// </summary>
    public Vector2 unSelectSize = new Vector2(599, 252);
    public Vector2 selectSize = new Vector2(766, 316);

    public Vector2 contentUnSelectSize = new Vector2(538, 212);
    public Vector2 contentSelectSize = new Vector2(634, 253);

    public Vector2 contentUnSelectPos = new Vector2(0, 10);
    public Vector2 contentSelectPos = Vector2.zero;

    public RectTransform content;
    public Image bg;
    public Image icon;
    public ExtraPanelCountShow countShow;
    public GameObject lockRoot;
    public Text timeTxt;
    /// <summary>
    /// Scale of countShow while unselected; a selected card uses scale 1.
    /// </summary>
    public float unSelectCountShowScale = 0.775f;

    public Color selectBgColor = Color.yellow;
    public Color normalBgColor;
    public Color normalIconColor;
    public Color lockBgColor;
    public Color lockIconColor;

    /// <summary>
    /// Static, so it is shared by every instance; Select replaces it, which keeps a single selected
    /// card at a time.
    /// </summary>
    protected static ExtraPanelShowBtt _nowBtt;
    /// <summary>
    /// A deadline on the Time.realtimeSinceStartup clock, copied from EpBtt.NextRefreshTime when
    /// the card is found locked in OnEnable.
    /// </summary>
    private float _nextRefreshTime = 0;
    /// <summary>
    /// Last displayed hours, minutes and seconds; RefreshTime rewrites the text only when one of
    /// them changes.
    /// </summary>
    private int _h = 0;
    private int _m = 0;
    private int _s = 0;
    private ExtraPanelBaseBtt _epBtt;
    /// <summary>
    /// Cached lazily; expects an ExtraPanelBaseBtt on the same GameObject.
    /// </summary>
    private ExtraPanelBaseBtt EpBtt
    {
        get
        {
            if (_epBtt == null)
            {
                _epBtt = GetComponent<ExtraPanelBaseBtt>();
            }

            return _epBtt;
        }
    }

    private Aux_BtnAni _bttAni;
    /// <summary>
    /// Searches children including inactive ones, so the animation can be toggled while its object
    /// is hidden.
    /// </summary>
    private Aux_BtnAni bttAni
    {
        get
        {
            if (_bttAni == null)
            {
                _bttAni = GetComponentInChildren<Aux_BtnAni>(true);
            }
            return _bttAni;
        }
    }

    /// <summary>
    /// Set only by SetLock; HighLight reads it so a locked card keeps the lock background even when
    /// selected.
    /// </summary>
    private bool _locked = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        //计算当前位置
        RectTransform scrollRect = (RectTransform)transform.parent;
        RectTransform nowRect = (RectTransform)transform;
        Vector2 nowPos = nowRect.anchoredPosition;
        Vector2 srPos = scrollRect.anchoredPosition;
        // Keeps the card's position plus the scroll offset between -300 and -20. For example,
        // nowPos.y = -500 and srPos.y = 100 give -400, so srPos.y becomes -300 - (-500) = 200.
        if (srPos.y + nowPos.y < -300)
        {
            srPos.y = -300 - nowPos.y;
        }
        if (srPos.y + nowPos.y > -20)
        {
            srPos.y = -20 - nowPos.y;
        }
        // Kills any running scroll tween so that quick clicks do not leave two tweens fighting
        // over the position.
        scrollRect.DOKill();
        scrollRect.DOAnchorPosY(srPos.y, 0.3f);

        // The first click on a card selects it; a click on the already selected card enters the
        // mode.
        if (_nowBtt != this)
        {
            Select();
        }
        else
        {
            EnterEvent();
        }
    }

    public void EnterEvent()  
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        EpBtt.OnClick();
    }

    protected virtual void OnEnable()
    {
        if (_nowBtt == this)
        {
            bttAni.enabled = true;
        }
        else
        {
            bttAni.enabled = false;
        }
        // Refreshes the count before NowCount is read to choose between the locked and unlocked
        // state.
        EpBtt.CheckRefreshTime();
        if (EpBtt.NowCount > 0)
        {
            SetLock(false);
        }
        else
        {
            SetLock(true);
            _nextRefreshTime = EpBtt.NextRefreshTime;
            RefreshTimeTxt();
            // Runs one countdown step now, so the text is correct before the first Update.
            RefreshTime();
        }
    }

    protected void SetLock(bool value)
    {
        _locked = value;
        RectTransform rect = (RectTransform)transform;
        Vector2 size = rect.sizeDelta;
        if (value)
        {
            countShow.gameObject.SetActive(false);
            lockRoot.SetActive(true);
            bg.color = lockBgColor;
            icon.color = lockIconColor;
        }
        else
        {
            countShow.gameObject.SetActive(true);
            countShow.Show(EpBtt.NowCount, EpBtt.TotalCount);
            lockRoot.SetActive(false);
            icon.color = normalIconColor;
            if (_nowBtt == this)
            {
                bg.color = selectBgColor;
            }
            else
            {
                bg.color = normalBgColor;
            }
        }
        
        // Applies the layout without tweening, unlike HighLight, so a card enabled or unlocked
        // mid-session snaps straight to its size.
        if(_nowBtt == this)
        {
            size = selectSize;
            bttAni.enabled = false;
            content.anchoredPosition = contentSelectPos;
            content.sizeDelta = contentSelectSize;
            countShow.transform.localScale = Vector3.one;
        }
        else
        {
            size = unSelectSize;
            bttAni.enabled = true;
            content.anchoredPosition = contentUnSelectPos;
            content.sizeDelta = contentUnSelectSize;
            countShow.transform.localScale = Vector3.one * unSelectCountShowScale;
        }
        rect.sizeDelta = size;
    }

    public void Select()
    {
        // The old card is shrunk before _nowBtt moves, because HighLight itself never touches
        // _nowBtt.
        if (_nowBtt != null && _nowBtt != this)
        {
            _nowBtt.HighLight(false);
        }
        _nowBtt = this;
        HighLight(true);
    }
    public void HighLight(bool value)
    {
        if (value)
        {
            if(_locked)
            {
                bg.color = lockBgColor;
            }
            else
            {
                bg.color = selectBgColor;
            }
            
        }
        else
        {
            if(_locked)
            {
                bg.color = lockBgColor;
            }
            else
            {
                bg.color = normalBgColor;
            }
            
        }
        // The button animation runs only while locked, whatever the selection.
        if (!(_locked))
        {
            bttAni.enabled = false;
        }
        else
        {
            bttAni.enabled = true;
        }
        
        RectTransform rect = (RectTransform)transform;
        Vector2 size = unSelectSize;
        Vector2 contentSize = contentUnSelectSize;
        Vector2 contentPos = contentUnSelectPos;
        float countShowScale = unSelectCountShowScale;
        if (value)
        {
            size = selectSize;
            contentSize = contentSelectSize;
            contentPos = contentSelectPos;
            countShowScale = 1;
        }
        rect.DOKill();
        rect.DOSizeDelta(size, 0.3f);
        content.DOKill();
        content.DOSizeDelta(contentSize, 0.3f);
        content.DOAnchorPos(contentPos, 0.3f);

        countShow.transform.DOKill();
        countShow.transform.DOScale(countShowScale, 0.3f);

        // Started by name so the StopCoroutine call can cancel a layout loop left running by an
        // earlier highlight.
        StopCoroutine("DoUpdateLayout");
        StartCoroutine("DoUpdateLayout");
    }

    IEnumerator DoUpdateLayout()
    {
        var vlg = GetComponentInParent<VerticalLayoutGroup>();
        // Waits a frame, then forces the parent layout every frame for 0.3 seconds, matching the
        // size tweens, so the sibling cards follow the changing height.
        yield return null;
        var beginTime = Time.time;
        while(beginTime + 0.3f > Time.time)
        {
            vlg.SetLayoutVertical();
            yield return null;
        }
    }

    private void RefreshTimeTxt()
    {
        string str = string.Empty;
        str += GetTimeStr(_h) + ":";
        str += GetTimeStr(_m) + ":";
        str += GetTimeStr(_s);
        timeTxt.text = str;
    }

    /// <summary>
    /// Pads single digits, e.g. 5 becomes "05"; values of 10 and above are printed as they are.
    /// </summary>
    private string GetTimeStr(int value)
    {
        if (value > 9)
        {
            return value + string.Empty;
        }
        return "0" + value;
    }

    private void RefreshTime()
    {
        if (EpBtt.NowCount > 0)
        {
        }
        else
        {
            // The deadline has passed: show 00:00:00, let EpBtt recompute its count, and unlock.
            if(_nextRefreshTime <= Time.realtimeSinceStartup)
            {
                _h = 0;
                _m = 0;
                _s = 0;
                RefreshTimeTxt();
                EpBtt.CheckRefreshTime();
                SetLock(false);
            }
            else
            {
                // For example, 3725.4 seconds left gives h = 1, remainder 125.4, m = 2, s = 5,
                // shown as "01:02:05".
                float subTime = _nextRefreshTime - Time.realtimeSinceStartup;
                int h = (int)(subTime / 60 / 60);
                subTime = subTime % (60 * 60);
                int m = (int)(subTime / 60);
                int s = (int)(subTime % 60);
                if(_h != h || m != _m || _s != s)
                {
                    _h = h;
                    _m = m;
                    _s = s;
                    RefreshTimeTxt();
                }
            }
        }
    }

    private void Update()
    {
        RefreshTime();
    }
}

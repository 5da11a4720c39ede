/*
 * Displays one word as a pointer-sensitive UI label that forwards down, up, enter and exit events
 * to public callbacks and returns itself through Release. ShowWord writes the word into the main
 * text and both shadow texts, widens the label to fit, and then moves linkPoint by the TextSpacing
 * offset.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LinkWord : MonoBehaviour,IPoolObj<LinkWord>, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Action<LinkWord> onClickDown;
    public Action<LinkWord> onClickUp;
    public Action<LinkWord> onEnter;
    public Action<LinkWord> onExit;

    private Action<LinkWord> _releaseFun;

    public RectTransform linkPoint;
    public Text txt;
    public Text shadowTxt;
    public Text shadow2Txt;
    [NonSerialized]
    public bool hasLinked =false;

    public bool debug;
    public string debugWord;
    public float widthAdd = 20;
    private string _word;
    public string Word
    {
        get { return _word; }
    }
    private TextSpacing _txtSpacing;

    private TextSpacing TxtSpacing
    {
        get
        {
            if (_txtSpacing == null)
            {
                _txtSpacing = txt.GetComponent<TextSpacing>();
            }
            return _txtSpacing;
        }
    }
    public void ShowWord(string word)
    {
        _word = word;
        txt.text = _word;
        shadowTxt.text= _word;
        shadow2Txt.text = _word;
        RectTransform rectT = (RectTransform)transform;
        var size = rectT.sizeDelta;
        // The width is the text's preferred width plus widthAdd; for example, 120 + 20 gives 140.
        size.x = txt.preferredWidth+ widthAdd;
        rectT.sizeDelta = size;
        StartCoroutine(DelayCal());
    }

    /// <summary>
    /// One frame after ShowWord, moves linkPoint to an x of minus TextSpacing.AddX, keeping its y.
    /// </summary>
    private IEnumerator DelayCal()
    {
        yield return null;
        var pos = linkPoint.anchoredPosition;
        pos.x = -TxtSpacing.AddX;
        linkPoint.anchoredPosition = pos;
    }

    public void SetReleaseFun(Action<LinkWord> callFun)
    {
        _releaseFun = callFun;
    }

    /// <summary>
    /// hasLinked is cleared before the label is handed back for reuse.
    /// </summary>
    public void Release()
    {
        hasLinked = false;
        if (_releaseFun!=null)
        {
            _releaseFun(this);
        }
    }


    /// <summary>
    /// debug is a one-shot trigger that shows debugWord.
    /// </summary>
    private void Update()
    {
        if (debug)
        {
            debug = false;
            ShowWord(debugWord);
        }
    }
    #region IPointer

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (onClickDown != null)
        {
            onClickDown(this);
        }
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (onClickUp != null)
        {
            onClickUp(this);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter(this);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit(this);
        }
    }
    #endregion
}

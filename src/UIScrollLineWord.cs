/*
 * Builds one row of letter tiles from a string and tracks selection on it. CreateLine takes
 * letters from the panel's pool, chains them through their neighbour links and places them left to
 * right. While listening, Update stretches a selection frame from a start letter toward the mouse
 * and reports which letter the mouse has passed. CorrectSelect takes a run of letters out of the
 * row by nulling their slots, so the frame, ErrorSelect and Release all skip those slots. Release
 * hands remaining letters back and then returns the row through its pool callback or destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fenrirel;

public class UIScrollLineWord : MonoBehaviour,IPoolObj<UIScrollLineWord>
{
    /// <summary>
    /// This one object is shared by every letter on the row, so changing it affects them all on
    /// their next SetABC.
    /// </summary>
    public UIScrollLineAbcSetting set = new UIScrollLineAbcSetting();
    public System.Action<UIScrollLineWord> onRelease;
    private System.Action<UIScrollLineWord> _releaseFun;
    private System.Action<UIScrollLineWord> _selectFrameUpdateFun;
    public UIScrollWordPanel panel;
    [Header("选择框")]
    public RectTransform selectFrame;
    [Header("测试用")]
    public bool debug;
    public string debugStr;
    public string debugDesignWord;
    public int debugDesignBeginIndex;
    [System.NonSerialized]
    public int nowMouseIndex = -1;
    [System.NonSerialized]
    public string designWord;
    [System.NonSerialized]
    public int designWordBeginIndex;
    [System.NonSerialized]
    public bool hasSelected;

    private List<UIScrollLineAbc> _nowAbcs = new List<UIScrollLineAbc>();
    public List<UIScrollLineAbc> NowAbcs{
        get{
            return _nowAbcs;
        }
    }
    public void CreateLine(string fullStr)
    {
        // Letters from an earlier call are destroyed here, not given back to the pool.
        for (int i = 0; i < _nowAbcs.Count; i++)
        {
            Destroy(_nowAbcs[i].gameObject);
        }
        _nowAbcs.Clear();
        int length = fullStr.Length;
        string upperStr = fullStr.ToUpper();
        float padding = 0f;
        UIScrollLineAbc preAbc = null;
        for(int i=0;i<length;i++)
        {
            string eachLetter = upperStr.Substring(i,1);
            // Whitespace adds half a tile of gap and no letter, and the neighbour chain runs
            // across it: in "AB C", B's next letter is C.
            if(eachLetter.Trim() == string.Empty)
            {
                padding += set.size * 0.5f;
            }
            else{
                UIScrollLineAbc newAbc = panel.GetAbcFromPool();
                newAbc.transform.SetParent(transform);
                newAbc.transform.localScale = Vector3.one;
                newAbc.transform.localRotation = Quaternion.identity;
                newAbc.set = set;
                newAbc.SetABC(eachLetter);
                newAbc.preAbc = preAbc;
                if(preAbc!= null){
                    preAbc.nextAbc = newAbc;
                }
                newAbc.nextAbc = null;
                newAbc.lineWord = this;
                //设置索引
                newAbc.indexOfLine = i;
                preAbc = newAbc;
                RectTransform rect = (RectTransform)newAbc.transform;
                Vector2 position = Vector2.zero;
                position.x = padding;
                rect.anchoredPosition = position;
                newAbc.gameObject.SetActive(true);
                // Example: size 100, not tight, space 10, "AB" puts A at 0 and B at 110 and ends
                // padding at 220; the final space is taken off below, giving a row 210 wide.
                padding += newAbc.Width + set.space;
                _nowAbcs.Add(newAbc);
            }
        }
        RectTransform selfRect = (RectTransform)transform;
        if(length > 0){
            padding -= set.space;
        }
        Vector2 sizeDelta = selfRect.sizeDelta;
        sizeDelta.x = padding;
        selfRect.sizeDelta = sizeDelta;
        // The frame starts hidden, as tall as the row and at x 0.
        selectFrame.gameObject.SetActive(false);
        Vector2 frameDelta = selectFrame.sizeDelta;
        frameDelta.y = sizeDelta.y;
        selectFrame.sizeDelta = frameDelta;
        selectFrame.anchoredPosition = Vector2.zero;
    }
    public float Width{
        get{
            RectTransform selfRect = (RectTransform)transform;
            return selfRect.sizeDelta.x;
        }
    }
    public void Release()
    {
        // The callback runs before any letter is released, while the row is still filled.
        if(onRelease != null){
            onRelease(this);
        }
        foreach (var eachAbc in _nowAbcs)
        {
            // Slots nulled by CorrectSelect are skipped; those letters are no longer reached from
            // this row.
            if(eachAbc != null)
            {
                eachAbc.Release();
            }
        }
        _nowAbcs.Clear();
        _listenSelectFrame = false;
        hasSelected = false;
        if(_releaseFun != null)
        {
            _releaseFun(this);
        }else{
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // Inspector test switch: builds debugStr and sets the design word and its start index.
        if(debug){
            debug = false;
            CreateLine(debugStr);
            designWord = debugDesignWord;
            designWordBeginIndex = debugDesignBeginIndex;
        }
        if(_listenSelectFrame)
        {
            // If the start letter has been taken by a correct selection, listening stops and the
            // frame hides.
            if(_nowAbcs[_selectBeginIndex] == null)
            {
                selectFrame.gameObject.SetActive(false);
                _listenSelectFrame = false;
                nowMouseIndex = -1;
                return;
            }
            else
            {
                selectFrame.gameObject.SetActive(true);
            }
            RectTransform beginRect = (RectTransform)_nowAbcs[_selectBeginIndex].transform;
            float beginT = beginRect.anchoredPosition.x;
            
            Vector2 mousePosition;
            // Converts the mouse into this row's local space using the panel canvas camera, to
            // compare it with the letters' anchored x.
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform,Input.mousePosition,panel.PanelCanvas.worldCamera,out mousePosition);
            
            float endLimit = beginRect.anchoredPosition.x + beginRect.sizeDelta.x;

            // The frame always covers at least the start letter. The loop stops at a taken slot,
            // or past the first letter whose right edge is beyond the mouse.
            float endT = System.Math.Max(endLimit,mousePosition.x);
            float whileEndT = endLimit;
            nowMouseIndex = _selectBeginIndex;
            for (int i = _selectBeginIndex; i < _nowAbcs.Count; i++)
            {
                UIScrollLineAbc abc = _nowAbcs[i];
                if(abc == null){
                    break;
                }
                RectTransform eachRect = (RectTransform)abc.transform;
                float abcWidth = eachRect.sizeDelta.x;
                if(mousePosition.x > eachRect.anchoredPosition.x + abcWidth * 0.5f){
                    nowMouseIndex = i;
                }
                float newEnd = eachRect.anchoredPosition.x + abcWidth;
                whileEndT = newEnd;
                if(whileEndT > endT)
                {
                    break;
                }
            }
            // This clamps the end to the mouse x or to the end of the unbroken run of letters.
            // Example: 100-wide letters at 0, 110 and 220, start 0, mouse at 170: the loop stops
            // at letter 1 (edge 210), the frame spans 0..170 and nowMouseIndex is 1.
            endT = Mathf.Min(endT,whileEndT);

            Vector2 frameOffset = selectFrame.anchoredPosition;
            frameOffset.x = beginT;
            selectFrame.anchoredPosition = frameOffset;
            Vector2 frameSize = selectFrame.sizeDelta;
            frameSize.x = endT - beginT;
            selectFrame.sizeDelta = frameSize;
            if(_selectFrameUpdateFun != null)
            {
                // Called after every resize, so the listener can read nowMouseIndex.
                _selectFrameUpdateFun(this);
            }
        }
    }

    public void SetReleaseFun(System.Action<UIScrollLineWord> callFun)
    {
        _releaseFun = callFun;
    }
    bool _listenSelectFrame;
    int _selectBeginIndex;
    /// <summary>
    /// The indices are slots in the letter list. The slot at endIndex must hold a letter, or
    /// reading its nextAbc throws. The chain is cut on both sides so the run is apart from its
    /// neighbours, and the slots are nulled without releasing those letters.
    /// </summary>
    public void CorrectSelect(int beginIndex,int endIndex)
    {
        if(_nowAbcs[beginIndex] == null)
        {
            return;
        }
        hasSelected = true;
        UIScrollLineAbc preAbc = _nowAbcs[beginIndex].preAbc;
        if(preAbc != null){
            preAbc.nextAbc = null;
        }
        UIScrollLineAbc nextAbc = _nowAbcs[endIndex].nextAbc;
        if(nextAbc != null){
            nextAbc.preAbc = null;
        }
        for (int i = beginIndex; i <= endIndex; i++)
        {
            _nowAbcs[i].selected = true;
            _nowAbcs[i].ShowCorrectAni();
            _nowAbcs[i] = null;
        }
    }
    public void ShowSelectFrame(int beginIndex,int endIndex)
    {
        // Ignored while the frame is following the mouse, so the live frame is not overwritten.
        if(!_listenSelectFrame)
        {
            if(_nowAbcs[beginIndex] == null)
            {
                selectFrame.gameObject.SetActive(false);
                _listenSelectFrame = false;
                return;
            }else{
                selectFrame.gameObject.SetActive(true);
            }
            RectTransform beginRect = (RectTransform)_nowAbcs[beginIndex].transform;
            float beginT = beginRect.anchoredPosition.x;
            // Searches back from endIndex for the last letter still present; the start letter is
            // known to be present, so the search always finds one.
            for (int i = endIndex; i >= beginIndex; i--)
            {
                if(_nowAbcs[i] != null)
                {
                    beginRect = (RectTransform)_nowAbcs[i].transform;
                    break;
                }
            }
            float endT = beginRect.anchoredPosition.x + beginRect.sizeDelta.x;

            Vector2 frameOffset = selectFrame.anchoredPosition;
            frameOffset.x = beginT;
            selectFrame.anchoredPosition = frameOffset;
            Vector2 frameSize = selectFrame.sizeDelta;
            frameSize.x = endT - beginT;
            selectFrame.sizeDelta = frameSize;
        }
    }
    public void HideSelectFrame()
    {
        selectFrame.gameObject.SetActive(false);
    }

    public void ErrorSelect(int beginIndex,int endIndex)
    {
        // Letters already taken by a correct selection are skipped.
        for (int i = beginIndex; i <= endIndex; i++)
        {
            if(_nowAbcs[i] != null)
            {
                _nowAbcs[i].ShowErrorAni();
            }
        }
    }

    /// <summary>
    /// Starts the per-frame tracking in Update from beginIndex; CancelListenSelectFrame ends it and
    /// hides the frame.
    /// </summary>
    public void ListenSelectFrame(int beginIndex,System.Action<UIScrollLineWord> onFrameUpdate)
    {
        _selectFrameUpdateFun = onFrameUpdate;
        _listenSelectFrame = true;
        _selectBeginIndex = beginIndex;
        selectFrame.gameObject.SetActive(true);
    }
    public void CancelListenSelectFrame()
    {
        _listenSelectFrame = false;
        selectFrame.gameObject.SetActive(false);
    }
}

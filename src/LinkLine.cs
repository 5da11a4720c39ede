/*
 * Draws a two-point LineRenderer and tints it through a MaterialPropertyBlock, with short
 * coroutine animations that fade the alpha out or blend to a success color. Link sets the
 * endpoints. ShowNormalAni and ShowErrorAni snap the color, ShowRightAni blends to rightColor, and
 * FadeOut drops the alpha to zero. Every color change passes through DoSetColor, which records
 * _nowColor so that the next animation starts from the color on screen. SetColor and each
 * animation stop all running coroutines first, so a new color request cancels any fade already in
 * progress. Release hands the line back through onRelease and then through the callback set by
 * SetReleaseFun.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LinkLine : MonoBehaviour, IPoolObj<LinkLine>
{
    public Action<LinkLine> onRelease;
    private Action<LinkLine> _releaseFun;
    public float width = 100f;
    public int sortingOrder = 100;
    public float z;
    public Color normalColor= Color.white;
    public Color rightColor = Color.green;
    public Color errorColor= Color.red;
    /// <summary>
    /// Last color written by DoSetColor; the fades read it as their starting point.
    /// </summary>
    private Color _nowColor = Color.white;

    private LineRenderer _lineRender;
    /// <summary>
    /// Shader ID of "_Color". It is set only once mpBlock has been read, and DoSetColor reads
    /// mpBlock before it uses this ID.
    /// </summary>
    private int colorID;

    private LineRenderer lineRender
    {
        get
        {
            if (_lineRender==null)
            {
                _lineRender = GetComponent<LineRenderer>();
            }
            return _lineRender;
        }
    }
    /// <summary>
    /// Width and sorting order are applied only here, so later changes to the public fields do not
    /// reach the renderer.
    /// </summary>
    void Start ()
	{
		lineRender.sortingOrder = sortingOrder;
		lineRender.startWidth = width;
        lineRender.endWidth = width;
    }

    private MaterialPropertyBlock _mpBlock;
    private MaterialPropertyBlock mpBlock
    {
        get
        {
            if (_mpBlock == null)
            {
                _mpBlock = new MaterialPropertyBlock();
                colorID = Shader.PropertyToID("_Color");
            }
            return _mpBlock;
        }
    }

    public bool mDebug;
    public bool debug;
    private Vector3 _downPos;
    private bool _down;
    
    /// <summary>
    /// With debug on, holding the right mouse button draws a line from the press point to the
    /// cursor. Releasing to the right of the start shows the success color, otherwise the error
    /// color, and then the line fades out.
    /// </summary>
    void Update ()
	{
	    if (!debug)
	    {
	        return;
	    }
        if (Input.GetMouseButtonDown(1))
	    {
	        ShowNormalAni();
	        _down = true;
	        _downPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	    }
        if (_down)
        {
            var toPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Link(_downPos, toPos);
        }
        if (Input.GetMouseButtonUp(1))
	    {
	        _down = false;
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x> _downPos.x)
	        {
	            ShowRightAni();
	        }
	        else
	        {
	            ShowErrorAni();
            }
	        FadeOut();
	    }
	}
    
    public void Link(Vector3 fromPos,Vector3 toPos)
    {
        // Both ends are forced onto the same z, so the line lies in one plane whatever depth the
        // caller passes.
        fromPos.z = z;
        toPos.z = z;
        lineRender.positionCount = 2;
        lineRender.SetPosition(0, fromPos);
        lineRender.SetPosition(1, toPos);
    }
   
    #region  按钮动画

    public void ShowNormalAni()
    {
        SetColor(normalColor);
    }
    public void ShowRightAni()
    {
        StopAllCoroutines();
        StartCoroutine(DoFadeToColor(rightColor));
    }

    public void ShowErrorAni()
    {
        SetColor(errorColor);
    }

    private void SetColor(Color color)
    {
        StopAllCoroutines();
        DoSetColor(color);
    }

    /// <summary>
    /// Writing through a property block tints this renderer without creating a separate material
    /// instance.
    /// </summary>
    private void DoSetColor(Color color)
    {
        lineRender.GetPropertyBlock(mpBlock);
        mpBlock.SetColor(colorID, color);
        lineRender.SetPropertyBlock(mpBlock);
        _nowColor = color;
    }

    public void FadeOut()
    {
        StopAllCoroutines();
        // Coroutines cannot start on an inactive GameObject, so in that case the alpha is set to
        // zero at once instead of being animated.
        if (gameObject.activeSelf)
        {
            StartCoroutine(DoFadeOut());
        }
        else
        {
            var tempColor = _nowColor;
            tempColor.a = 0;
            SetColor(tempColor);
        }
    }

    #endregion //纯代码动画


    /// <summary>
    /// Waits one frame, then lowers the alpha linearly from its current value to zero over 0.5 s;
    /// with a starting alpha of 1, the alpha is 0.5 after 0.25 s. The final SetColor forces exactly
    /// zero, because the loop stops before t reaches the full time.
    /// </summary>
    private IEnumerator DoFadeOut()
    {
        yield return null;
        Color color = _nowColor;
        float time = 0.5f;
        float beginA = color.a;
        float beginTime = Time.time;
        while (beginTime + time > Time.time)
        {
            float t = Time.time - beginTime;
            float a = Mathf.Lerp(beginA, 0, t / time);
            color.a = a;
            DoSetColor(color);
            yield return null;
        }
        color.a = 0;
        SetColor(color);
    }

    /// <summary>
    /// Blends from the current color to toColor over 0.3 s, reaching the halfway color at 0.15 s,
    /// and finally sets toColor exactly.
    /// </summary>
    private IEnumerator DoFadeToColor(Color toColor)
    {
        yield return null;
        Color fromColor = _nowColor;
        float time = 0.3f;
        float  beginTime = Time.time;
        while (beginTime + time > Time.time)
        {
            float t = Time.time - beginTime;
            Color color = Color.Lerp(fromColor, toColor, t / time);
            DoSetColor(color);
            yield return null;
        }
        SetColor(toColor);
    }

    public void SetReleaseFun(Action<LinkLine> callFun)
    {
        _releaseFun = callFun;
    }

    /// <summary>
    /// Calls onRelease before the pool callback, and skips either one when it is null.
    /// </summary>
    public void Release()
    {
        if (onRelease!=null)
        {
            onRelease(this);
        }
        if (_releaseFun!=null)
        {
            _releaseFun(this);
        }
        
    }
}

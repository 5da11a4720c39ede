/*
 * A pooled letter tile drawn as three stacked Text layers. Every pointer and drag handler passes
 * the event to the matching optional callback unless ban is set, leaving all game logic to the
 * owner. The owner records a home anchored position, can glide the tile there or elsewhere, and
 * switches between normal, pressed and right color sets. The right state also plays a
 * grow-and-settle scale animation. Release clears ban, re-enables raycasts and hands the tile back
 * through the function given to SetReleaseFun.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;
using Fenrirel;
using Fenrirel.Delay;

public class PingLetterText : MonoBehaviour,IPointerDownHandler, IPointerUpHandler, IDragHandler, IDropHandler, IEndDragHandler, IBeginDragHandler, IPointerEnterHandler , IPoolObj<PingLetterText>
{
    public System.Action<PingLetterText> onClickDown;
    public System.Action<PingLetterText> onClickUp;
    public System.Action<PingLetterText> onBeginDrag;
    public System.Action<PingLetterText> onDrag;
    public System.Action<PingLetterText> onDrop;
    public System.Action<PingLetterText> onEndDrag;
    public System.Action<PingLetterText> onEnter;
    /// <summary>
    /// Set by the pool through SetReleaseFun; Release calls it to return the tile.
    /// </summary>
    private System.Action<PingLetterText> _releaseFun;
    public Text shadowTxt, midTxt, topTxt;
    public RectTransform txtRoot;
    /// <summary>
    /// Toggling its raycastTarget decides whether the tile receives pointer events at all.
    /// </summary>
    public Graphic raycastTarget;
    public PingLetterTextColor normalColor;
    public PingLetterTextColor rightColor;
    public PingLetterTextColor pressColor;
    public int index;
    /// <summary>
    /// Blocks all callbacks while true; it is not serialized, and Release resets it so a reused
    /// tile starts unblocked.
    /// </summary>
    [System.NonSerialized]
    public bool ban;
    private string _letter;
    private Vector2 _initPos;
    public string Letter
    { get { return _letter; } }

    public Vector2 InitPos
    { get { return _initPos; } }

    public void SetLetter(string letter)
    {
        _letter = letter;
        shadowTxt.text = _letter;
        midTxt.text = _letter;
        topTxt.text = _letter;
    }

    public void EnableRaycast( bool value )
    {
        raycastTarget.raycastTarget = value;
    }

    /// <summary>
    /// Only records the position for BackToInitPos; it does not move the tile.
    /// </summary>
    public void SetInitAnchorPos( Vector2 pos )
    {
        _initPos = pos;

    }

    public void ShowNormalAni( bool hasFade = false)
    {
        if( hasFade )
            normalColor.FadeApply( this );
        else
           normalColor.Apply( this );
    }

    public void BackToInitPos()
    {
        FadeToAnchorPos( _initPos );
    }

    public void FadeToAnchorPos( Vector2 toPos )
    {
        // Stopping by name works because the coroutine is also started by name, so a new move
        // cancels the one still running.
        StopCoroutine("DoPos");
        StartCoroutine("DoPos", toPos);
    }

    /// <summary>
    /// Lerps anchoredPosition over 0.15 s; at t = 0.075 the tile is halfway. On the frame t reaches
    /// 0.15 the loop exits and the tile snaps exactly onto the target.
    /// </summary>
    IEnumerator DoPos( Vector2 toPos)
    {
        RectTransform rt = transform as RectTransform;
        Vector2 nowPos = rt.anchoredPosition;
        float time = 0.15f;
        float t = 0;
        while (t < time)
        {
            t += Time.deltaTime;
            if( t >= time)
            {
                break;
            }
            Vector2 tempPos = Vector2.Lerp(nowPos, toPos, t / time);
            rt.anchoredPosition = tempPos;
            yield return null;
        }
        rt.anchoredPosition = toPos;
    }

    public void ShowRightAni()
    {
        
        rightColor.FadeApply(this);
        ShowGrowAni();
    }

    void ShowGrowAni()
    {

        // Stops earlier tweens on txtRoot before restarting the animation from zero scale.
        txtRoot.DOKill() ;
        txtRoot.KillDelay();

        txtRoot.DOKill();
        txtRoot.localScale = Vector3.zero;
        // Grows from 0 to 1.5 over 0.3 s; 0.35 s after the start it shrinks back to 1 over 0.15 s,
        // ending at about 0.5 s.
        txtRoot.DOScale(1.5f, 0.3f);
        txtRoot.Delay(() =>
        {
            txtRoot.DOScale(1, 0.15f);
        }, 0.35f);
    }

    public void ShowPressAni()
    {
        
        pressColor.FadeApply(this);
    }

    /// <summary>
    /// Each handler ignores the event while ban is true and otherwise passes this tile to its
    /// callback if one is set.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (ban)
            return;
        if( onClickDown != null)
        {
            onClickDown(this);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (ban)
            return;
        if (onClickUp != null)
        {
            onClickUp( this);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (ban)
            return;
        if (onDrag != null)
        {
            onDrag(this);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (ban)
            return;
        if (onDrop != null)
        {
            onDrop(this);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (ban)
            return;
        if (onEndDrag != null)
        {
            onEndDrag(this);
        }
    }

    /// <summary>
    /// An explicit interface implementation, reachable only through the interface, which is how the
    /// EventSystem calls it.
    /// </summary>
    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (ban)
            return;
        if (onBeginDrag != null)
        {
            onBeginDrag(this);
        }
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (ban)
            return;
        if (onEnter != null)
        {
            onEnter(this);
        }
    }

	#region IPoolObj implementation
	public void SetReleaseFun (System.Action<PingLetterText> callFun)
	{
		_releaseFun = callFun;
	}

    /// <summary>
    /// Resets ban and raycasting before handing the tile back, so the next user gets a tile that
    /// responds to input.
    /// </summary>
    public void Release ()
	{
        ban = false;
        EnableRaycast(true);
        if (_releaseFun != null) {
			_releaseFun( this );
		}
	}
	#endregion



    [System.Serializable]
    public class PingLetterTextColor
    {
        public Color shadowColor;
        public Color midColor;
        public Color topColor;

        public void Apply(PingLetterText plt)
        {
            plt.shadowTxt.color = shadowColor;
            plt.midTxt.color = midColor;
            plt.topTxt.color = topColor;
        }

        public void FadeApply( PingLetterText plt )
        {
            // Uses a fixed 0.2 s fade; tweens already running on each layer are killed first so
            // fades do not overlap.
            float time = 0.2f;

            plt.shadowTxt.DOKill();
            plt.shadowTxt.DOColor(shadowColor, time);
            plt.midTxt.DOKill();
            plt.midTxt.DOColor(midColor, time);
            plt.topTxt.DOKill();
            plt.topTxt.DOColor(topColor, time);
        }
    }
}

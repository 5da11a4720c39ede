/*
 * A poolable letter tile in a row of letters. It passes pointer events on through optional
 * callbacks and keeps links to the letters before and after it, its row and its index. It plays
 * DOTween colour and scale effects for grow, select and error. Release resets every visual change
 * and then returns the tile through the pool callback or destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Fenrirel;
using Fenrirel.Delay;

public class UIScrollLineAbc : UIScrollBaseAbc,
    IPointerClickHandler,IPointerEnterHandler,IPointerDownHandler,IPointerExitHandler,IPointerUpHandler,
    IPoolObj<UIScrollLineAbc>
{
    public System.Action<UIScrollLineAbc> onClick;
    public System.Action<UIScrollLineAbc> onEnter;
    public System.Action<UIScrollLineAbc> onClickDown;
    public System.Action<UIScrollLineAbc> onClickUp;
    public System.Action<UIScrollLineAbc> onExit;
    public System.Action<UIScrollLineAbc> onReleaseEvent;
    public Color selectColor = Color.green;
    public Color errorColor = Color.red;
    [System.NonSerialized]
    public UIScrollLineAbc preAbc;
    [System.NonSerialized]
    public UIScrollLineAbc nextAbc;
    [System.NonSerialized]
    public UIScrollLineWord lineWord;
    [System.NonSerialized]
    public int indexOfLine;
    [System.NonSerialized]
    public bool selected;
    public Animator abcAni;
    public bool debug;
    private System.Action<UIScrollLineAbc> _releaseFun;
    private Image[] _allImages;

    void Awake()
    {
        // Caches every Image below this object, inactive ones included, so fading and Release can
        // reach them all.
        _allImages = GetComponentsInChildren<Image>(true);
    }
    public void Release()
    {
        // The release event fires before any reset, so listeners still see the letter as it was.
        if(onReleaseEvent != null){
            onReleaseEvent(this);
        }
        selected = false;
        if(_allImages != null){
            // Sets alpha back to 1 to undo any fade from ShowDisapperAni.
            for (int i = 0; i < _allImages.Length; i++)
            {
                Image eachImg = _allImages[i];
                Color eachColor = eachImg.color;
                eachColor.a = 1f;
                eachImg.color = eachColor;
            }
        }
        abcAni.Play("idle");
        // Updating with zero time applies the idle pose now rather than on the next frame.
        abcAni.Update(0f);
        abcImg.DOKill();
        abcImg.color = Color.white;
        // Links and material are cleared only on the pool path; a destroyed letter does not need
        // them.
        if(_releaseFun != null)
        {
            preAbc = null;
            nextAbc = null;
            lineWord = null;
            abcImg.material = null;
            _releaseFun(this);
        }else{
            Destroy(gameObject);
        }
    }
    public void SetReleaseFun(System.Action<UIScrollLineAbc> callFun)
    {
        _releaseFun = callFun;
    }
    public void ShowGrowAni()
    {
        // Kills running colour and scale tweens and pending delays so repeated calls do not stack.
        abcImg.DOKill();
        abcImg.KillDelay();
        abcImg.rectTransform.DOKill();
        abcImg.DOColor(selectColor,0.3f);
        abcImg.transform.localScale = Vector3.zero;
        // Scale goes from 0 to 1.5 over 0.3 s, then at 0.35 s settles back to 1 over 0.15 s.
        abcImg.rectTransform.DOScale(1.5f,0.3f);
        DelayCallExtention.Delay(abcImg, ()=>{
            abcImg.rectTransform.DOScale(1f,0.15f);
        }, 0.35f);
    }
    public void ShowSelectAni(bool value)
    {
        abcImg.DOKill();
        abcImg.KillDelay();
        abcImg.rectTransform.DOKill();
        if(value)
        {
            // Pulses to 1.3 and back over 0.3 s in total; deselecting only fades the colour back
            // to white.
            abcImg.DOColor(selectColor,0.3f);
            abcImg.rectTransform.DOScale(1.3f,0.15f);
            DelayCallExtention.Delay(abcImg, ()=>{
                abcImg.rectTransform.DOScale(1f,0.15f);
            }, 0.15f);
        }
        else
        {
            abcImg.DOColor(Color.white,0.3f);
        }
    }

    public void OnShowFlyEffect()
    {
        
    }

    public void ShowCorrectAni()
    {
    }

    public void ShowErrorAni()
    {
        abcImg.DOColor(errorColor,0.3f);
        // After 0.3 s the colour goes back to white unless the letter was selected in the
        // meantime.
        Common_Expand.delayCall(abcImg,()=>{
            if(!selected){
                abcImg.DOColor(Color.white,0.3f);
            }
        },0.3f);
        abcAni.Play("UI_LetterRotation");
    }
    
    /// <summary>
    /// Splits 0.3 s into quarters: 0 to 30° in the first, 30° to −30° across the middle two, −30°
    /// to 0 in the last, and then resets the angle.
    /// </summary>
    private IEnumerator DoErrorShake()
    {
        float angle = 30f;
        float duration = 0.3f;
        float beginTime = Time.time;
        float tempDuration = duration / 4f;
        Vector3 tempAngle = Vector3.zero;
        while(beginTime + duration > Time.time)
        {
            float t = Time.time - beginTime;
            if(t > tempDuration * 3)
            {
                tempAngle.z = Mathf.Lerp(-angle,0,(t - tempDuration * 3) / tempDuration);
            }
            else if(t > tempDuration)
            {
                tempAngle.z = Mathf.Lerp(angle,-angle,(t - tempDuration) / (tempDuration * 2));
            }
            else
            {
                tempAngle.z = Mathf.Lerp(0,angle,t/tempDuration);
            }
            abcImg.transform.localEulerAngles = tempAngle;
            yield return null;
        }
        abcImg.transform.localEulerAngles = Vector3.zero;
    }

    public void ShowDisapperAni()
    {
        // Without the cached images there is nothing to fade.
        if(_allImages == null){
            return;
        }
        // Uses the string form so the running fade can be stopped by name before a new one starts.
        StopCoroutine("DoDisapper");
        StartCoroutine("DoDisapper");
    }
    private IEnumerator DoDisapper()
    {
        // Waits one frame before fading starts.
        yield return null;
        float time = .3f;
        float speed = 1f/time;
        float beginTime = Time.time;
        while(beginTime + time > Time.time)
        {
            for (int i = 0; i < _allImages.Length; i++)
            {
                Image eachImg = _allImages[i];
                Color eachColor = eachImg.color;
                // Removes 1/0.3 of alpha per second, so a fully opaque image reaches 0 in about
                // 0.3 s; the value is clamped at 0.
                eachColor.a -= speed * Time.deltaTime;
                eachColor.a = eachColor.a <0?0:eachColor.a;
                eachImg.color = eachColor;
            }
            yield return null;
        }
    }
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Each pointer handler passes only this letter to its callback and does nothing when no
        // callback is set.
        if(onClick != null){
            onClick(this);
        }
    }
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if(onEnter != null){
            onEnter(this);
        }
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if(onClickDown != null){
            onClickDown(this);
        }
    }
    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if(onExit != null){
            onExit(this);
        }
    }
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if(onClickUp != null){
            onClickUp(this);
        }
    }

    void Update()
    {
        // Inspector test switch that plays the error animation once.
        if(debug){
            debug = false;
            ShowErrorAni();
        }
    }
}

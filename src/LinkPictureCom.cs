/*
 * Shows a picture card built from sprites in imgs, forwards UI pointer events on the card to
 * public callbacks, and plays either a random rotation wobble or a success effect. ShowImgs fills
 * the images and stores the word the card stands for. ShowRightAni reveals rightBtt and spawns
 * pooled particle blasts over each image. Release clears the linked state and hides rightBtt
 * before handing the card back through releaseFun.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LinkPictureCom : MonoBehaviour, IPoolObj<LinkPictureCom>, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Action<LinkPictureCom> onClickDown;
    public Action<LinkPictureCom> onClickUp;
    public Action<LinkPictureCom> onEnter;
    public Action<LinkPictureCom> onExit;

    public Action<LinkPictureCom> releaseFun;

    public Image[] imgs = new Image[2];
    public GameObject linkPoint;

    public Aux_BtnAni rightBtt;

    public float rotateTime;
    public AnimationCurve rotationCure;
    public float rotateZ = 100f;

    /// <summary>
    /// Not serialized, so it starts false on each new instance; Release clears it again when the
    /// card goes back to the pool.
    /// </summary>
    [NonSerialized]
    public bool hasLinked;

    public bool debug;
    public bool debugRotate;
    public bool debugRight;

    public List<Sprite> debugSprites = new List<Sprite>();

    private string _word;
    public string Word
    {
        get { return _word; }
    }

    /// <summary>
    /// The angle is rotateZ scaled by a random factor in [0.9, 1.1], with a random sign, because
    /// the integer Random.Range(0,2) yields 0 or 1. With rotateZ 100, the target is between 90 and
    /// 110 degrees in either direction. The duration is jittered the same way, and the rotation
    /// snaps back to identity when the tween completes.
    /// </summary>
    public void ShowRotateAni()
    {
        float dz = rotateZ* UnityEngine.Random.Range(0.9f,1.1f);
        if (UnityEngine.Random.Range(0,2)==0)
        {
            dz *= -1;
        }
       transform.DORotate(new Vector3(0, 0, dz), rotateTime* UnityEngine.Random.Range(0.9f, 1.1f)).SetEase(rotationCure).OnComplete(()=>
        {
            transform.rotation = Quaternion.identity;
        });
    }

    public void ShowRightAni()
    {
        rightBtt.gameObject.SetActive(true);
        rightBtt.ui_in();
        StartCoroutine(ShowSelectPSAni());
    }
    
    /// <summary>
    /// Each sprite goes to the image with the same index, so sprites must not outnumber imgs;
    /// images beyond sprites.Count keep their earlier sprite. rightBtt is hidden so that a reused
    /// card starts without the success mark.
    /// </summary>
    public void ShowImgs(List<Sprite> sprites,string word)
    {
        rightBtt.gameObject.SetActive(false);
        _word = word;
        for (int i = 0; i < sprites.Count; i++)
        {
            var img = imgs[i];
            img.sprite = sprites[i];
            img.SetNativeSize();
        }
    }

    /// <summary>
    /// Spawns one blast per image, 0.05 s apart, then runs onFinish if one was given.
    /// </summary>
    private IEnumerator ShowSelectPSAni(Action onFinish=null)
    {
        for (int i = 0; i < imgs.Length; i++)
        {
            CreatePSBlast(imgs[i].transform.position);
            yield return new WaitForSeconds(0.05f);
        }
        yield return null;
        if (onFinish != null)
        {
            onFinish();
        }
    }

    private void CreatePSBlast(Vector3 pos)
    {
        Transform blast = PoolMaster.GetInstance().SpawnItem(PoolType.PSBlast, pos, Quaternion.identity);
        blast.transform.localScale = Vector3.one;
        // Sorting order 4 sets where the effect draws relative to other renderers.
        blast.GetComponent<Renderer>().sortingOrder = 4;
    }
    


    /// <summary>
    /// The inspector flags act as one-shot triggers: each is cleared before its action runs.
    /// </summary>
    void Update()
    {
        if (debug)
        {
            debug = false;
            ShowImgs(debugSprites,null);
        }
        if (debugRotate)
        {
            debugRotate = false;
            ShowRotateAni();
        }
        if (debugRight)
        {
            debugRight = false;
            ShowRightAni();
        }
    }
    #region Release

    public void SetReleaseFun(Action<LinkPictureCom> callFun)
    {
        releaseFun = callFun;
    }

    public void Release()
    {
        rightBtt.gameObject.SetActive(false);
        hasLinked = false;
        if (releaseFun != null)
        {
            releaseFun(this);
        }
    }

    #endregion //放回对象池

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

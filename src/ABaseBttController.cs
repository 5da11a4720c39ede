/*
 * Base of the top-bar buttons: shows a button by popping it in from zero scale and hides it by
 * shrinking it away, then deactivating it.
 */
using System;
using DG.Tweening;
using UnityEngine;

public abstract class ABaseBttController : MonoBehaviour
{
    public float aniTime = 0.3f;

    public void ShowBttWithAni(bool show, Action onFinish = null)
    {
        transform.DOKill();
        if (show)
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(1f, aniTime).SetEase(Ease.OutBack).OnComplete(() =>
            {
                if (onFinish != null)
                {
                    onFinish();
                }
            });
        }
        else if (!gameObject.activeSelf)
        {
            if (onFinish != null)
            {
                onFinish();
            }
        }
        else
        {
            transform.DOScale(0f, aniTime).SetEase(Ease.InBack).OnComplete(() =>
            {
                gameObject.SetActive(false);
                transform.localScale = Vector3.one;
                if (onFinish != null)
                {
                    onFinish();
                }
            });
        }
    }
}

/*
 * Moves a set of letters into this object and slides each one along x so they sit side by side by
 * glyph width. When the tween time is up it releases every letter and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UIScrollFlyWord : MonoBehaviour
{
    private List<UIScrollLineAbc> _abcs = new List<UIScrollLineAbc>();
    public void SetAbcs(List<UIScrollLineAbc> list,float duration)
    {
        _abcs.Clear();
        float padding = 0f;
        for (int i = 0; i < list.Count; i++)
        {
            UIScrollLineAbc abc = list[i];
            _abcs.Add(abc);
            // SetParent keeps world position by default, so each letter starts where it was and
            // only its x is tweened to the new spot.
            abc.transform.SetParent(transform);
            RectTransform rect = (RectTransform)abc.transform;
            rect.DOAnchorPosX(padding,duration);
            // Example: glyph widths 30 and 40 send the letters to x 0 and 30.
            padding += abc.TightWidth;
        }
        // Runs once the tweens end; Release puts each letter back in its pool or destroys it, and
        // only then is this holder destroyed.
        Common_Expand.delayCall(this,()=>{
            for (int i = 0; i < _abcs.Count; i++)
            {
                _abcs[i].Release();
            }
            Destroy(gameObject);
        },duration);
    }
}

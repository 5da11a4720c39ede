/*
 * Bounces a square's "Word" child: its anchored Y moves 40 up over 0.6 s along a curve while it
 * scales to 1.3.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 关卡创造方法类，有一些杂七杂八的强行放在里面
/// </summary>
public class CreateLvUtil : MonoBehaviour {

   public void mapJump(GameObject go)
    {


        Transform word = go.GetComponent<Square>().transform.Find("Word");
        // The curve is read from a PlayUIManager on this same GameObject.
        AnimationCurve PingPongCurve = GetComponent<PlayUIManager>().PingPongCurve;
        var tempPos = word.GetComponent<RectTransform>().anchoredPosition;
        word.GetComponent<RectTransform>().DOAnchorPosY(tempPos.y + 40, 0.6f).SetEase(PingPongCurve);
        word.transform.DOScale(1.3f, 0.15f).SetEase(Ease.OutSine);

    }
}

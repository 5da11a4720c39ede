/*
 * Fades a UI Image toward full opacity again and again for a set time after StartShine is called.
 * Start makes the image transparent white. The shine coroutine then keeps tweening its alpha to 1,
 * with each tween's length read from a curve over the elapsed time.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LampShine : MonoBehaviour
{
    private Image _light;
    private float _minTime;
    private float _maxTime;
    private float _endTime;
    private float _startTime;

   
    private  AnimationCurve _shineCurve;
    private  AnimationCurve _curve;

    private void Start()
    {
        _light = GetComponent<Image>();
        Color color = Color.white;
        color.a = 0;
        _light.color = color;
    }

    public void StartShine(AnimationCurve curve,AnimationCurve curveShine ,float stayTime, float minTime = 0.2f, float maxTime = 2)
    {
        _startTime = Time.time;
        _endTime = Time.time + stayTime;
        _curve = curve;
        _shineCurve = curveShine;
        _minTime = minTime;
        _maxTime = maxTime;
        StartCoroutine(shine());
    }

    private IEnumerator shine()
    {
        yield return new WaitForSeconds(Random.Range(0f, 0.5f));

        while (Time.time<_endTime)
        {
            // The curve is sampled at seconds since StartShine, scaled by _maxTime, then clamped
            // to [_minTime, _maxTime]; e.g. max 2 and a curve value of 0.05 give 0.1, which is
            // raised to 0.2.
            float fadeTime = _curve.Evaluate(Time.time - _startTime)*_maxTime;

            if (fadeTime<_minTime)
            {
                fadeTime = _minTime;
            }else if (fadeTime>_maxTime)
            {
                fadeTime = _maxTime;
            }
            
            
            _light.DOFade(1, fadeTime).SetEase(_shineCurve);
            // The next tween starts after this one's duration plus up to 1 s; the loop stops once
            // Time.time reaches _endTime.
            yield return new WaitForSeconds(fadeTime+Random.Range(0f,1f));
        }
    }
}

/*
 * Makes a UI element drift around the anchored position it had at Awake. It keeps going while the
 * object is enabled: a coroutine picks a random nearby target, starts a linear DOTween move to it
 * and waits for that move to finish before picking the next.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CharAnim : MonoBehaviour {
    public float speed = 1f;
    public int radius = 3;
    private RectTransform _rectTransform;
    private Vector2 _homePos;
    private Coroutine _randomRoutine;
    /// <summary>
    /// The home position is read once, so every drift target is measured from where the element
    /// started and the offsets never add up.
    /// </summary>
    void Awake()
    {
        _rectTransform = this.transform as RectTransform;
        _homePos = _rectTransform.anchoredPosition;
    }
    void OnEnable()
    {
        _randomRoutine = StartCoroutine(random());
    }

    void OnDisable()
    {
        // The routine is started again in OnEnable, so disabling and re-enabling the object
        // restarts drifting from its current position.
        if (_randomRoutine != null)
            StopCoroutine(_randomRoutine);
    }
    /// <summary>
    /// Random.Range(0, 10) returns 0..9; only 6..9 give 1, so the sign is +1 in 4 of 10 cases and
    /// -1 in 6.
    /// </summary>
    private int dir()
    {
        return Random.Range(0, 10) > 5 ? 1 : -1;
    }
    private IEnumerator random()
    {
        while (true)
        {
            // Each axis offset is between half and all of radius, so with radius 3 the target lies
            // 1.5 to 3 units from home on both x and y, never at home itself.
            float amoutX = dir() * Random.Range(0.5f, 1.0f)*radius;
            float amoutY = dir() * Random.Range(0.5f, 1.0f)*radius;
            Vector2 now = _rectTransform.anchoredPosition;
            Vector2 dest = new Vector2(_homePos.x+amoutX, _homePos.y+amoutY);
            // The duration keeps the speed constant: a move of 3 units at speed 1 takes 3 s. The
            // wait matches it, so tweens never overlap.
            float duration = Vector2.Distance(now, dest) / speed;
            _rectTransform.DOAnchorPos(dest, duration).SetEase(Ease.Linear);
            yield return new WaitForSeconds(duration);
        }
    }
}

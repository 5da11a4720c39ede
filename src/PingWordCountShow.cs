/*
 * Counts the words spelled in one round of the word-spelling bonus game and shows the count.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PingWordCountShow : MonoBehaviour
{
    public Text countText;

    private int _wordCount;

    public int WordCount
    {
        get { return _wordCount; }
    }

    public void Clear()
    {
        _wordCount = 0;
        countText.text = "0";
    }

    public void AddCount()
    {
        _wordCount++;
        countText.text = _wordCount.ToString();
        countText.transform.DOKill();
        countText.transform.localScale = Vector3.one;
        countText.transform.DOScale(1.3f, 0.15f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            countText.transform.DOScale(1f, 0.15f).SetEase(Ease.InSine);
        });
    }
}

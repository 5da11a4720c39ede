/*
 * Counts the words spelled in one round of the word-spelling bonus game and shows the count.
 */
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
    }
}

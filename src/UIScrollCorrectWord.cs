/*
 * Shows the word for a correct answer as a pooled label. SetWord fills the text and widens the
 * background to fit it; ScrollShowWord then clears the text and types the word back in one
 * character at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 正确的单词背景
/// </summary>
public class UIScrollCorrectWord : BaseMonoPoolObj<UIScrollCorrectWord>
{
    public Text txt;
    private string _word;
    [Header("文本与左上角偏移量")]
    public Vector2 txtOffSet = new Vector2(22f,-24f);
    public float padding = 20;
    public bool debug;
    public string debugStr;
    public void SetWord(string word){
        _word = word;
        txt.text = word;
        RectTransform rect = (RectTransform)transform;
        // Example: preferred text width 80 with padding 20 makes the background 120 wide.
        float wid = txt.preferredWidth + padding * 2;
        Vector2 newSize = rect.sizeDelta;
        newSize.x = wid;
        rect.sizeDelta = newSize;
    }	

    public void ScrollShowWord(){
        gameObject.SetActive(true);
        // The text is cleared even when no word was set, so the label then stays empty.
        txt.text = string.Empty;
        if(_word != null){
            // Stops an earlier reveal so two reveals never write to the text at once.
            StopAllCoroutines();
            StartCoroutine(DoScroll());
        }
    }

    private IEnumerator DoScroll()
    {
        int nowCount = 0;
        int wordCount = _word.Length;
        // Shows the first 0..Length-1 characters with 0.12 s between steps, then the full word; a
        // four-letter word takes about 0.48 s, and an empty word is shown at once.
        while(nowCount < wordCount){
            txt.text = _word.Substring(0,nowCount);
            yield return new WaitForSeconds(0.12f);
            nowCount += 1;
        }
        txt.text = _word;
    }
    void Update()
    {
        // Inspector test switch: it runs SetWord once with debugStr and then clears itself.
        if(debug){
            debug = false;
            SetWord(debugStr);
        }
    }
}

/*
 * Opens and closes the list of the level's extra words. OnButtonClickShow activates the list
 * canvas, adds one WordsText entry per word and slides this object into view. OnButtonClickClose
 * deactivates the canvas, destroys those entries so the next show does not duplicate them, and
 * slides this object away, both over 2 s with curve.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExtraWordsList : MonoBehaviour
{
    public AnimationCurve curve;
    [HideInInspector]
    public void OnButtonClickClose()
    {
        ExtraWordsListUIManager.Instance.gameObject.SetActive(false);

        var wordsImage = ExtraWordsListUIManager.Instance.ExtraWordsListImage.transform.Find("WordsImage");
        // Passing true also collects texts on inactive children, so every entry created by
        // OnButtonClickShow is removed.
        var texts = wordsImage.GetComponentsInChildren<Text>(true);
        foreach (var text in texts)
        {
            Destroy(text.gameObject);
        }

        transform.DOLocalMove(new Vector3(0, 964, 0), 2f).SetEase(curve);
    }

    public void OnButtonClickShow()
    {
        ExtraWordsListUIManager.Instance.gameObject.SetActive(true);
        foreach (var item in CreateGameLevel.Instance.extraWords)
        {
            var wordText = ResourceManager.LoadObject("Prefab", "WordsText") as GameObject;

            var obj = Instantiate(wordText);
            obj.GetComponent<Text>().text = item;

            var wordsImage = ExtraWordsListUIManager.Instance.ExtraWordsListImage.transform.Find("WordsImage");
            obj.transform.SetParent(wordsImage);
        }
        transform.DOLocalMove(new Vector3(0, 52, 0), 2f).SetEase(curve);
    }
}

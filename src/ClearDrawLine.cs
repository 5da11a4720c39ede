/*
 * Ends a letter-drag selection on pointer up. When any letters are selected, it resets their
 * colour and scale, hands the selection to WordsManager and CreateGameLevel for evaluation, then
 * resets WordsManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
   
public class ClearDrawLine : MonoBehaviour,IPointerUpHandler,IPointerDownHandler
{
	public void OnPointerDown(PointerEventData eventData)
	{
		CreateGameLevel.Instance.SelectedWord = string.Empty;
	}
	public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("OnPointerUp game object: "+this.gameObject.name);
		CreateGameLevel.Instance.selecteIndex = 0;
        if (MonoSingleton<WordsManager>.Instance.SelectedWords.Count == 0)
	    {
	        return;
	    }

        CreateGameLevel.Instance.isValidSelectedWords = true;
		ClearColor();
		MonoSingleton<WordsManager>.Instance.ResetWords();
        MonoSingleton<WordsManager>.Instance.PassSelectedWords();

        CreateGameLevel.Instance.ExcuteSelectedResult();
		MonoSingleton<WordsManager>.Instance.ResetWordsManager();
		MonoSingleton<WordsManager>.Instance.isEnter = false;
	}

	public void ClearColor()
	{
		// Shrinks by 0.05 per letter beyond three in the level word: a 3-letter word gives 1.0, a
		// 7-letter word 0.8.
		float scale = 1f - (CreateGameLevel.Instance.dataInfo.Word.Length - 3) * 0.05f;
		foreach (var letter in MonoSingleton<WordsManager>.Instance.SelectedWords)
		{
			letter.GetComponent<Image>().color = Color.white;
			letter.transform.DOKill();
			letter.transform.DOScale(scale, 1);
		}
	}
}

/*
 * On every OnGUI call, hands the LevelGrid to this ScrollRect as its content once the grid is
 * taller than this viewport, undoing LevelGrid's unhooking.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelScrollRect : MonoBehaviour {
    void OnGUI () {
        AddLevelScrollRect();
    }
   
    void AddLevelScrollRect () {
		var height = MonoSingleton<LevelGrid>.Instance.GetComponent<RectTransform>().sizeDelta.y ;
		if (height > GetComponent<RectTransform>().sizeDelta.y) {
			
			GetComponent<ScrollRect>().content = MonoSingleton<LevelGrid>.Instance.GetComponent<RectTransform>();
		}
	}
}

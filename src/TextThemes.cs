/*
 * Colours this object's Text with EasterColor in the Easter theme state and with CheeseColor in
 * every other state. This happens on Start, which also registers the text with ThemesUIGamePlay so
 * that each theme switch calls ExcuteThemes again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextThemes : MonoBehaviour {
    public Color32 CheeseColor;
    public Color32 EasterColor;
    // Use this for initialization
    void Start () {
        MonoSingleton<ThemesUIGamePlay>.Instance.TextImages.Add(gameObject);
        ExcuteThemes();
    }
	
	public void ExcuteThemes()
    {
        if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter)
        {
            GetComponent<Text>().color = EasterColor;
        }
        else
        {
            GetComponent<Text>().color = CheeseColor;
        }
    }
}

/*
 * The title of the shared top bar: empty on the start screen, the chapter name over the chapter
 * list, the section name over the level list and the level number in play.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleText : MonoBehaviour
{
    public Text txt;

    public void SetMode(TitleMode mode)
    {
        var data = GameData.Instance;
        switch (mode)
        {
            case TitleMode.Chapter:
                txt.text = data.ChapterName;
                break;
            case TitleMode.Section:
                txt.text = data.SectionName;
                break;
            case TitleMode.Level:
                txt.text = data.SectionName + " " + (data.LevelIndex + 1);
                break;
            default:
                txt.text = string.Empty;
                break;
        }
    }

    public void ShowTitle(bool show)
    {
        txt.gameObject.SetActive(show);
    }
}

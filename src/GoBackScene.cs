/*
 * Returns to the chapter screen by loading the scene named ChapterScene when clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoBackScene : MonoBehaviour
{
    public void OnButtonClick()
    {
        SceneManager.LoadScene("ChapterScene");
    }
}

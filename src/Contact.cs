/*
 * Plays the click sound, then opens the contact address held in CONTACTURL using
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Contact : MonoBehaviour {
    public static string CONTACTURL = "https://www.contact-page.example/studio-page";

    public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        Application.OpenURL(CONTACTURL);
    }
}

/*
 * A button handler that plays the click sound and opens the contact address in CONTACTURL through
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Comtact : MonoBehaviour
{
    public static string CONTACTURL = "https://www.contact-page.example/studio-page";

    public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        Application.OpenURL(CONTACTURL);
    }

}

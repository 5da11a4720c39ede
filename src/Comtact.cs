/*
 * A button handler that plays the click sound and opens the address in SDKInfo.Inst.APPURL through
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
        Application.OpenURL(SDKInfo.Inst.APPURL);
    }

}

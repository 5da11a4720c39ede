/*
 * A button handler that only plays the click sound effect.
 */
using UnityEngine;

public class AdsFree : MonoBehaviour {

    public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
    }
}

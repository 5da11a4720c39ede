/*
 * Plays the assigned SoundData through SoundPlayer whenever this UI element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIClickSound : MonoBehaviour,IPointerClickHandler {
    public SoundData sound;

    public void OnPointerClick(PointerEventData eventData) {

        SoundPlayer.PlaySound(sound);
    }
}

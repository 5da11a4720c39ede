/*
 * Plays the button's "show" animation at random intervals while the button is enabled, and opens
 * the extra play panel from the start screen when clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExtraPlayOpenBtt : MonoBehaviour, IPointerClickHandler
{
    public Animator ani;

    float _nextPlayTime;

    public float minInterval = 5f;
    public float maxInterval = 6f;

    string _showParam = "show";

    public void OnPointerClick(PointerEventData eventData)
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        ExtraPlayPanel.Instance.Show(ExtraPlayPanel.FromUI.StartUI);
    }

    private void OnEnable()
    {
        // Random.Range with floats includes both ends, so the first trigger comes 5 to 6 seconds
        // after enabling.
        _nextPlayTime = Time.time + Random.Range(minInterval,maxInterval);
    }

    private void OnDisable()
    {
        ani.Play("idle");
        // Update(0) applies the idle state at once, before disabling finishes.
        ani.Update(0);
    }

    private void Update()
    {
        if (_nextPlayTime < Time.time)
        {
            ani.SetTrigger(_showParam);
            _nextPlayTime = Time.time + Random.Range(minInterval, maxInterval);
        }
    }
}

/*
 * Fades the ready tip in and holds it for 2 s. It then shrinks and fades it over 0.3 s while
 * playing the start sound, calls onFinish and deactivates itself.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class PingWordReadyTip : MonoBehaviour
{
    private const string GO_SOUND = "Event_start3";
    public Transform txtRoot;
    public CanvasGroup cGroup;

    public void Ready(System.Action onFinish)
    {
        this.gameObject.SetActive(true);
        cGroup.alpha = 0;
        cGroup.DOFade(1, 0.3f);
        // Stops any earlier countdown so that a repeated Ready does not call onFinish twice.
        StopAllCoroutines();
        StartCoroutine(DoTimer(onFinish));
    }

    IEnumerator DoTimer(System.Action onFinish)
    {
        txtRoot.transform.localScale = Vector3.one;
        float fadeTime = 0.3f;
        txtRoot.DOScale(1, fadeTime);
        cGroup.DOFade(1, fadeTime);

        yield return new WaitForSeconds(2);
        txtRoot.transform.DOScale(0, fadeTime);
        cGroup.DOFade(0, fadeTime);

        MonoSingleton<LevelSounds>.Instance.PlayAudio(GO_SOUND);

        yield return new WaitForSeconds(fadeTime);
        if (onFinish != null)
            onFinish();
        this.gameObject.SetActive(false);
    }

}

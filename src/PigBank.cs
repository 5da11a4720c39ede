/*
 * Drives a piggy-bank UI figure through partial, full, overflow and collect looks by playing
 * Animator states and swapping the eye sprite. Two coin objects take part only in the overflow
 * look, which a looping coroutine runs. stopOverFlow is called before every state change, so the
 * coins are hidden, rewound and put back, and at most one loop runs at a time. Once collect sets
 * collecting, partial, full and overflow return without effect for as long as it stays true.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PigBank : MonoBehaviour
{
    public GameObject coin1;
    public GameObject coin2;
    public Animator Animator;
    public Image eye;
    public Sprite closedEyeSp;
    public Sprite smiledEyeSp;

    /// <summary>
    /// Coin1's anchored position taken in Awake. Both coins are put back here, so coin2 shares
    /// coin1's rest position.
    /// </summary>
    private Vector3 coinInit;

    public Animator coin1Anim;
    public Animator coin2Anim;

    /// <summary>
    /// Set by collect and checked by every other look; nothing in this class clears it.
    /// </summary>
    public bool collecting = false;

    void Awake()
    {
        coinInit = coin1.GetComponent<RectTransform>().anchoredPosition;
    }

    public void @partial()
    {
        if (collecting) return;
        stopOverFlow();
        Animator.Play("partial");
        eye.sprite = closedEyeSp;
    }

    public void full()
    {
        if (collecting) return;
        stopOverFlow();
        Animator.Play("full");
        eye.sprite = smiledEyeSp;
    }

    /// <summary>
    /// The eye sprite is set before the reset. The reset leaves the eye alone, so the order does
    /// not change the result.
    /// </summary>
    public void overflow()
    {
        if (collecting) return;
        eye.sprite = smiledEyeSp;
        stopOverFlow();
        StartCoroutine(OverFlowRoutine());
    }

    public void collect()
    {
        collecting = true;
        stopOverFlow();
        Animator.Play("collect");
    }

    /// <summary>
    /// StopAllCoroutines ends any running overflow loop. Zeroing the playback time and calling
    /// Rebind puts both coin animators back to their default state. Both coins then get coin1's
    /// colour with alpha 0.
    /// </summary>
    public void stopOverFlow()
    {
        StopAllCoroutines();
        coin1Anim.StopPlayback();
        coin2Anim.StopPlayback();
        coin1Anim.playbackTime = 0;
        coin2Anim.playbackTime = 0;
        coin1Anim.Rebind();
        coin2Anim.Rebind();
        coin1.SetActive(false);
        coin2.SetActive(false);
        coin1.GetComponent<RectTransform>().anchoredPosition = coinInit;
        Color coinColor = coin1.GetComponent<Image>().color;
        coinColor.a = 0;
        coin1.GetComponent<Image>().color = coinColor;
        coin2.GetComponent<RectTransform>().anchoredPosition = coinInit;
        coin2.GetComponent<Image>().color = coinColor;
    }

    /// <summary>
    /// The coins are activated here and not in overflow, so they show only while this loop runs.
    /// </summary>
    System.Collections.IEnumerator OverFlowRoutine()
    {
        coin1Anim.Rebind();
        coin2Anim.Rebind();
        coin1.SetActive(true);
        coin2.SetActive(true);
        // One cycle takes 2 + 0.15 + 3 + 3 = 8.15 s. Overflow plays, coin1 starts after 2 s, and
        // coin2 starts 0.15 s later with the same "coin1" state. Overflow is then replayed twice,
        // 3 s apart, and the cycle repeats until stopOverFlow stops it.
        while (true)
        {
            Animator.Play("overflow");
            yield return new WaitForSeconds(2);
            coin1Anim.Play("coin1", 0, 0);
            yield return new WaitForSeconds(0.15f);
            coin2Anim.Play("coin1", 0, 0);

            for (int i = 0; i < 2; ++i)
            {
                Animator.Play("overflow");
                yield return new WaitForSeconds(3);
            }
        }
    }
}

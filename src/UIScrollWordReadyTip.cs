/*
 * Plays a three-step countdown before a round: fades a canvas group in, swaps a number sprite and
 * plays a sound each second, then calls the callback and fades out. Calling Ready again restarts
 * the countdown.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class UIScrollWordReadyTip : MonoBehaviour
{
	#region Layout property (UnityEditor)
	public Image timeImg;
	public CanvasGroup cGroup;
	#endregion

	#region State property
	/// <summary> 倒计时对应的声音字符名称 </summary>
	private const string Event_start1 = @"Event_start1";
	private const string Event_start3 = @"Event_start3";
	[Header("数字对应的Sprite")]
	public Sprite[] numSprites = new Sprite[3];
	/// <summary> 倒计时图片大小 </summary>
	public float imgSize = 100;
	#endregion

	#region Methods of built in
	public void Ready(System.Action onFinish)
    {
        this.gameObject.SetActive(true);
        cGroup.alpha = 0;
        cGroup.DOFade(1, 0.3f);
        StopAllCoroutines();
        StartCoroutine(DoTimer(onFinish));
    }

    /// <summary>
    /// 执行倒计时
    /// </summary>
    private IEnumerator DoTimer(System.Action onFinish)
    {
        // Shows numSprites[2], then [1], then [0] one second apart, so index n-1 holds number n;
        // the final number plays the other sound. onFinish runs about a second after it, before
        // the fade-out deactivates the object.
        float totalTime = 3;
        int numIndex = (int)totalTime;
        timeImg.sprite = numSprites[numIndex - 1];
        CalculateImgSize();
        MonoSingleton<LevelSounds>.Instance.PlayAudio(Event_start1);
        yield return null;
        while (true)
        {
            yield return new WaitForSeconds(1);
            totalTime--;
            if (totalTime <= 0)
            {
                break;

            }
            numIndex = (int)totalTime;
            timeImg.sprite = numSprites[numIndex - 1];
            CalculateImgSize();
            
            if (numIndex > 1)
            {
                MonoSingleton<LevelSounds>.Instance.PlayAudio(Event_start1);
            } else
            {
                MonoSingleton<LevelSounds>.Instance.PlayAudio(Event_start3);
            }
        }
        yield return null;
        if (onFinish != null)
        {
            onFinish();
        }

        cGroup.DOFade(0, 0.3f).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }

	/// <summary>
	/// 计算图片大小
	/// </summary>
	private void CalculateImgSize()
	{
		// Scales the native size to height imgSize while keeping the aspect ratio: a 50×80 sprite
		// with imgSize 100 becomes 62.5×100.
		timeImg.SetNativeSize();
		RectTransform rectTrans = timeImg.transform as RectTransform;
		Vector2 oriSize = rectTrans.sizeDelta;

		float newWidth = imgSize * oriSize.x / oriSize.y;
		oriSize.y = imgSize;
		oriSize.x = newWidth;
		rectTrans.sizeDelta = oriSize;
	}

	#endregion
}

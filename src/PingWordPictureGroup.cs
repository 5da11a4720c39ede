/*
 * Moves a left and a right picture between off-screen and on-screen anchor points. Show sets the
 * sprites and limits their height. ShowAni flies both images in along an arc and then plays a
 * squash-and-stretch scale. OutAni flies them back out and hides them. The _showing flag is shared
 * by both, so an out animation that ends late does not hide images that ShowAni has just shown
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PingWordPictureGroup : MonoBehaviour
{
    public Image leftImage;
    public Image rightImage;

    public RectTransform leftOutPoint;
    public RectTransform leftInPoint;

    public RectTransform rightOutPoint;
    public RectTransform rightInPoint;

    public AnimationCurve pathCure;
    public AnimationCurve scaleCure;

    public float maxHeight = 120;
    /// <summary>
    /// The base scale for both images. Awake applies it, and the squash tween multiplies by it.
    /// </summary>
    public float imageScale = 2.7f;
    public float showTime = 0.3f;

    public bool debug;

    /// <summary>
    /// Set by ShowAni and cleared by OutAni. The out tweens' callbacks check it before deactivating
    /// an image.
    /// </summary>
    bool _showing;

    private void Awake()
    {
        leftImage.gameObject.SetActive(false);
        rightImage.gameObject.SetActive(false);

        leftImage.transform.localScale = Vector3.one * imageScale;
        rightImage.transform.localScale = Vector3.one * imageScale;
    }

	public void HideImages()
    {
        leftImage.gameObject.SetActive(false);
        rightImage.gameObject.SetActive(false);
    }

    public void Show(Sprite leftSprite, Sprite rightSprite)
    {
        leftImage.sprite = leftSprite;
        leftImage.SetNativeSize();
        //检查宽高比，非常不标准的图片如果大于尺寸限制，缩小
        RectTransform tr = leftImage.rectTransform;

        Vector2 leftSize = tr.sizeDelta;
        // Scales an image down to maxHeight and keeps its aspect ratio. For example, native
        // 200x300 with maxHeight 120 becomes 80x120. Width is not limited.
        if (leftSize.y > maxHeight)
        {
            float width = leftSize.x * maxHeight / leftSize.y;
            leftSize.x = width;
            leftSize.y = maxHeight;
            tr.sizeDelta = leftSize;
        }

        rightImage.sprite = rightSprite;
        rightImage.SetNativeSize();
        //检查宽高比，非常不标准的图片如果大于尺寸限制，缩小
        tr = rightImage.rectTransform;

        Vector2 rightSize = tr.sizeDelta;
        if (rightSize.y > maxHeight)
        {
            float width = rightSize.x * maxHeight / rightSize.y;
            rightSize.x = width;
            rightSize.y = maxHeight;
            tr.sizeDelta = rightSize;
        }
    }

    public void ShowAni()
    {
        _showing = true;
        leftImage.gameObject.SetActive(true);
        rightImage.gameObject.SetActive(true);
        DoShowAni(leftImage.rectTransform, leftOutPoint.anchoredPosition, leftInPoint.anchoredPosition);
        DoShowAni(rightImage.rectTransform, rightOutPoint.anchoredPosition, rightInPoint.anchoredPosition);
    }

    public void OutAni()
    {
        _showing = false;
        DoOutAni(leftImage.rectTransform, leftInPoint.anchoredPosition, leftOutPoint.anchoredPosition, () =>
        {
            if (_showing == false)
                leftImage.gameObject.SetActive(false);
        });
        DoOutAni(rightImage.rectTransform, rightInPoint.anchoredPosition, rightOutPoint.anchoredPosition, () =>
        {
            if (_showing == false)
                rightImage.gameObject.SetActive(false);
        });
    }

    public bool IsOut()
    {
        // The images count as out when the left one is inactive or sits at x -100 or further left.
        // Only the left image is checked.
        if (leftImage.gameObject.activeSelf == false || leftImage.rectTransform.anchoredPosition.x <= -100)
            return true;
        return false;
    }

    void DoShowAni(RectTransform image, Vector2 fromPos, Vector2 toPos)
    {
        image.anchoredPosition = fromPos;

        Vector2 moveVec = toPos - fromPos;

        //0.3、路径  0.8、放大
        DOTween.To(() => 0f, (val) =>
        {
            Vector2 newPos = fromPos + moveVec * val;
            // Position moves linearly from fromPos to toPos, and the vertical offset adds 128
            // times pathCure at that point of the 0.3 s tween.
            newPos.y += 128 * pathCure.Evaluate(val);
            image.anchoredPosition = newPos;
        }, 1f, 0.3f)
        .SetEase(Ease.Linear)
        .OnComplete(() =>
        {
            DOTween.To(() => 0f, (val) =>
            {
                // The squash value s is scaleCure times 0.25, giving x = (1+s) and y = (1-s) times
                // imageScale. A curve value of 0.4 gives s = 0.1, so x is 2.97 and y is 2.43 at
                // scale 2.7.
                float scale = scaleCure.Evaluate(val) * 0.25f;
                image.transform.localScale = new Vector3(1 + scale, 1 - scale, 1) * imageScale;
            }, 1f, 0.8f)
            .SetEase(Ease.Linear);
        });
    }

    void DoOutAni(RectTransform image, Vector2 fromPos, Vector2 toPos, System.Action onFinish = null)
    {
        // Snaps the image to fromPos first, so the out path starts from the in-point even if the
        // image was mid-flight.
        image.anchoredPosition = fromPos;

        Vector2 moveVec = toPos - fromPos;

        //0.3、路径  0.8、放大
        DOTween.To(() => 0f, (val) =>
        {
            Vector2 newPos = fromPos + moveVec * val;
            newPos.y += 128 * pathCure.Evaluate(val);
            image.anchoredPosition = newPos;
        }, 1f, 0.3f)
        .SetEase(Ease.Linear)
        .OnComplete(() =>
        {
            if (onFinish != null)
                onFinish();
        });
    }

    private void Update()
    {
        if (debug)
        {
            debug = false;
            // Inspector toggle that clears itself. It flies the images in when the left one is
            // left of -100, and out otherwise.
            if (leftImage.rectTransform.anchoredPosition.x < -100)
                ShowAni();
            else
                OutAni();
        }
    }
}

/*
 * Applies the current theme's sprite to this Image by name and can resize it to a target height.
 * The lookup tries ThemeManager.NowTheme.abc first, then its images. An empty name or a missing
 * sprite hides the image by setting alpha to zero.
 */
using UnityEngine;
using UnityEngine.UI;
public class Picture : MonoBehaviour
{

    public string ImageName;

    public Color color = Color.white;

    public bool isSetNSize = true;

    public float sizeHeight = -1;

    public bool isStarLetter;

    public AnimationCurve loop;

    private float _alpha = 1f;
    public float alpha
    {
        get
        {
            return _alpha;
        }

        // Stored only; it takes effect on the next ExcuteThemes.
        set
        {
            _alpha = value;
        }
    }

    void Start()
    {
        ExcuteThemes();
    }

    private Image _img;
    private Image Img
    {
        get
        {
            if (_img == null)
            {
                _img = GetComponent<Image>();
            }
            return _img;
        }
    }

    public void ExcutePosition()
    {
    }
    public void ExcuteThemes()
    {
        if (ImageName == string.Empty)
        {
            Color32 c = Img.color;
            c.a = 0;
            Img.color = c;
            return;
        }
        Color c2 = Img.color;
        c2.a = alpha;
        Sprite sprite = ThemeManager.NowTheme.abc.GetSprite(ImageName);
        if (sprite == null)
        {
            sprite = ThemeManager.NowTheme.images.GetSprite(ImageName);
        }
        if (sprite == null)
        {
            // The previous sprite stays in place but becomes invisible.
            c2.a = 0;
        }
        else
        {
            Img.sprite = sprite;
        }
        Img.color = c2;


        if (isSetNSize)
        {
            Img.SetNativeSize();
        }
        // A value of -1 keeps the size. Otherwise the height is 90% of sizeHeight and the width
        // keeps the current aspect, with a minimum of 100 unless isStarLetter is set. Example:
        // sizeHeight 100 on a 60x120 image gives height 90 and width 45, raised to 100.
        if (sizeHeight != -1)
        {
            Vector2 nSize = Img.rectTransform.sizeDelta;
            float nSizeX = nSize.x;
            float nSizeY = nSize.y;
            float rate = (sizeHeight - sizeHeight / 10);
            float targetX = nSizeX * (rate / nSizeY);
            if (!isStarLetter && targetX < 100f)
            {
                targetX = 100f;
            }
            Img.rectTransform.sizeDelta = new Vector2(targetX, rate);

        }


    }
}

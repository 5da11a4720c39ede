/*
 * Replaces the Image sprite with the current theme's sprite for spriteId, optionally resizing the
 * Image to that sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;
public class ImageThemeHandler : AThemeHandler
{
    public string spriteId;
    private Image _image;

    [Header("是否使用Sprite原始大小")]
    public bool useSpriteSize;
    private Image Img
    {
        get
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }

            return _image;
        }
    }

    protected override void DoTheme()
    {
        Sprite curSprite = ThemeManager.NowTheme.images.GetSprite(spriteId);
        // With no sprite for this id, the Image keeps its old sprite.
        if (curSprite != null)
        {
            Img.sprite = curSprite;
            if (useSpriteSize)
            {
                Img.SetNativeSize();
            }

        }
    }
}

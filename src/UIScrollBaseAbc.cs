/*
 * Sizes a single letter tile. The settings class holds the tile size, the gap between tiles, how
 * much of the height the glyph takes and whether tiles pack tightly. The letter sprite is looked
 * up by its string, scaled to a height of size × fitFactor with its aspect ratio kept, and then
 * the tile's own rect is set to either a fixed square or the glyph's width.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Fenrirel;


[System.Serializable]
public class UIScrollLineAbcSetting
{
    [Header("为true时，紧凑排列")]
    public bool tight;
    public SpriteConfig abcSprites;
    public float size = 100;    
    [Header("字母间隔")]
    public float space = 10;
    /// <summary>
    /// Share of the tile height given to the glyph; 0.8 with size 100 makes the glyph 80 tall.
    /// </summary>
    public float fitFactor = 0.8f;
}

public class UIScrollBaseAbc : MonoBehaviour
{
    public Image abcImg;
    private string _abc;
    /// <summary>
    /// Not serialized because it is assigned at runtime; UIScrollLineWord gives every letter on a
    /// row the same settings object.
    /// </summary>
    [System.NonSerialized]
    public UIScrollLineAbcSetting set = new UIScrollLineAbcSetting();
    
    public string Abc
    {
        get{
            return _abc;
        }
    }
    protected void DoTheme()
    {
        // With no letter set yet, the image and rect are left as they are.
        if(_abc != null)
        {
            abcImg.sprite = set.abcSprites.GetSprite(_abc);
            abcImg.color = Color.white;
            abcImg.SetNativeSize();
            RectTransform abcRect = (RectTransform)(abcImg.transform);
            abcRect.localScale = Vector3.one;
            Vector2 oldDelta = abcRect.sizeDelta;

            float newHeight = set.size * set.fitFactor;
            // Example: native sprite 60×40, size 100, fitFactor 0.8 gives height 80 and ratio 2,
            // so the glyph becomes 120×80. A sprite with zero native height would make the ratio
            // non-finite.
            float wHeightR = newHeight / oldDelta.y;
            oldDelta.y = newHeight;

            oldDelta.x *= wHeightR;

            abcRect.sizeDelta = oldDelta;

            RectTransform selfRect = (RectTransform)(transform);

            Vector2 selfDelta;
            // Tight mode widens the glyph by 1/fitFactor, so 120 becomes a 150×100 tile; otherwise
            // every tile is 100×100 whatever its glyph.
            if(set.tight){
                selfDelta = oldDelta;
                selfDelta.y = set.size;
                // Stops a division by zero; a fitFactor of zero or less keeps the glyph width as
                // the tile width.
                if(set.fitFactor > 0){
                    selfDelta.x /= set.fitFactor;
                }
            }else{
                selfDelta = new Vector2(set.size,set.size);
            }
            selfRect.sizeDelta = selfDelta;
        }
    }

    public void SetABC(string abc)
    {
        _abc = abc;
        DoTheme();
    }

    public float Width{
        get{
            RectTransform selfRect = (RectTransform)transform;
            return selfRect.sizeDelta.x;
        }
    }
    /// <summary>
    /// Width of the glyph alone, not the tile; UIScrollFlyWord packs letters by this value.
    /// </summary>
    public float TightWidth{
        get{
            RectTransform imgRect = (RectTransform)abcImg.transform;
            return imgRect.sizeDelta.x;
        }
    }
}

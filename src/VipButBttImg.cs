/*
 * Shows validSprite or invalidSprite on one Image by a flag that VipBuyBtt sets every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipButBttImg:MonoBehaviour
{
    public Image img;
    public Sprite validSprite;
    public Sprite invalidSprite;

    public void SetValid(bool value)
    {
        if (value)
        {
            img.sprite = validSprite;
        }
        else
        {
            img.sprite = invalidSprite;
        }
    }
}

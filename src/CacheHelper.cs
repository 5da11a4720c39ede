/*
 * Holds serializable pairs that map an index to a sprite on one Image, or to one color shared by a
 * group of Texts, plus a serializable gold test record.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UIImg_Spr_Pairs
{
    public UnityEngine.UI.Image _image;
    public Sprite[] _sprites;

    public void RefreshSpr(int index, bool isReset = false)
    {
        // An index at or past the sprite count leaves the image unchanged; with isReset the image
        // is resized to the new sprite's native size.
        if (_image != null && _sprites.Length > index) {
            _image.sprite = _sprites[index];
            if (isReset) {
                _image.SetNativeSize();
            }
        }
    }

}

[System.Serializable]
public class UIText_Color_Pairs
{
    public UnityEngine.UI.Text[] _texts;
    public Color32[] _colors;

    public void RefreshColor(int index)
    {
        // One color index is applied to every text, and an out-of-range index changes none of
        // them.
        if (_colors.Length > index)
        {
            for (int i = 0, max = _texts.Length; i < max; i++) {
                _texts[i].color = _colors[index];
            }
        }
    }
}

[System.Serializable]
public class TestData
{
    public int gold;
    public bool changeGold;
}

public class GameLevelCacheHelper {}
public class GameLevelRuntime {
    private List<int> hint;
}

/*
 * Styles a letter tile with a background colour chosen by key and a theme letter sprite scaled to
 * the tile size. Awake builds the colour table that ExcuteBackgournd reads, and Start applies both
 * layers. ExcuteWordAlpha updates only the letter's opacity, without relayout.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

public class Square : MonoBehaviour
{

    private Dictionary<string, Color> BgColors;

    public Image bg;

    public Image wordImg;

    public string SquareBg;

    public string SquareBgColor;

    [Header("显示字母时背景颜色")]
    public ThemeImageColorDomain[] bgWordColors = new ThemeImageColorDomain[0];

    public string word;

    public float alpha;

    public float bgAlpha;

    public float size;

    public bool isHint;

    void Awake()
    {
        // Every table colour has zero alpha; ExcuteBackgournd then applies bgAlpha to all keys
        // except "Transparent".
        BgColors = new Dictionary<string, Color>();
        BgColors["Transparent"] = new Color(255f, 255f, 255f, 0f);
        BgColors["Empty"] = new Color32(203, 199, 156, 0);
        BgColors["Word"] = new Color32(122, 187, 74, 0);
        BgColors["Star"] = new Color32(119, 167, 198, 0);
        BgColors["StarMap"] = new Color32(164, 207, 208, 0);
    }
    public void Start()
    {
        ExcuteThemes();
    }

    /// <summary>
    /// Returns the colour of the first entry that matches the current theme, or else the built-in
    /// default with zero alpha.
    /// </summary>
    Color GetBgWordColor()
    {
        Color c = new Color32(237, 217, 50, 0);
        for (var i = 0; i < bgWordColors.Length; i++)
        {
            var domain = bgWordColors[i];
            if (domain.theme == ThemeManager.NowTheme.type)
            {
                c = domain.color;
                break;
            }
        }
        return c;
    }

    public void ExcuteThemes()
    {
        ExcuteBackgournd();
        ExcuteWord();
    }
    public void ExcuteBackgournd()
    {
        

        // "Word" uses the theme colour list and never touches BgColors. Any other key needs Awake
        // to have run. An unknown key keeps the current colour but still gets bgAlpha.
        if (SquareBgColor == "Word")
        {
            bg.color = GetBgWordColor();
        }
        else if (BgColors.ContainsKey(SquareBgColor))
        {
            bg.color = BgColors[SquareBgColor];
        }


        if (SquareBgColor != "Transparent")
        {
            Color c = bg.color;
            c.a = bgAlpha;
            bg.color = c;
        }
    }
    public void ExcuteWord()
    {
        Color c = wordImg.color;


        // Alpha is applied before the empty check, so hidden letters keep it too.
        c.a = alpha;
        wordImg.color = c;

        if (word == string.Empty)
        {
            wordImg.gameObject.SetActive(false);
        }
        else
        {
            wordImg.gameObject.SetActive(true);
            wordImg.sprite = ThemeManager.NowTheme.abc.GetSprite(word.ToUpper());
            wordImg.SetNativeSize();
            Vector2 nSize = wordImg.rectTransform.sizeDelta;
            float nSizeX = nSize.x;
            float nSizeY = nSize.y;
            // The height is 90% of size, the width keeps the sprite's aspect, and the letter is
            // shifted down by size/20. Example: size 100 with a native 80x100 sprite gives 72x90,
            // shifted down by 5.
            float rate = (size - size / 10);
            float targetX = nSizeX * (rate / nSizeY);
            wordImg.rectTransform.sizeDelta = new Vector2(targetX, rate);
            wordImg.rectTransform.anchoredPosition = new Vector3(0, -size / 20);
        }
    }

    public void ExcuteWordAlpha()
    {
        Color c = wordImg.color;
        c.a = alpha;
        wordImg.color = c;
    }
}

/*
 * Sets the Image colour to the entry in colors whose theme matches the handler's current theme
 * type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ImageColorThemeHandler:AThemeHandler
{
    private Image _image;
    public ThemeImageColorDomain[] colors = new ThemeImageColorDomain[0];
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
        // With no matching entry, the colour falls back to white. With duplicate entries for one
        // theme, the first one wins, because the loop breaks on the first match.
        Color color = Color.white;
        for (int i = 0; i < colors.Length; i++)
        {
            ThemeImageColorDomain domain = colors[i];
            if (domain.theme == _themeType)
            {
                color = domain.color;
                
                break;
            }
        }

        Img.color = color;
    }
}

[Serializable]
public class ThemeImageColorDomain
{
    [ThemesType]
    public int theme;

    public Color color = Color.white;
}

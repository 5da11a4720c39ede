/*
 * Fills one letter tile: the letter sprite comes from the theme config, and the background tint
 * from the first bgColors entry with a matching theme, or white if none matches. With no config
 * the sprite is left unchanged, but the tint is still set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeUIItemWord : MonoBehaviour
{
	public Image bg;
	public Image word;
    public ThemeImageColorDomain[] bgColors = new ThemeImageColorDomain[0];

	public void SetABC(int themeType, string abc)
	{
		ThemeConfig config = ThemeGroupConfig.Instance.GetConfig(themeType);
		if (config != null)
		{
			word.sprite = config.abc.GetSprite(abc);
			word.SetNativeSize();
		}
		bg.color = GetBgColor(themeType);
	}
	private Color GetBgColor(int themeType)
	{
		Color color = Color.white;
        for (int i = 0; i < bgColors.Length; i++)
        {
            if (bgColors[i].theme == themeType)
            {
                color = bgColors[i].color;
                break;
            }
        }
		return color;
	}
}

/*
 * Holds the active theme. The type is saved in PlayerPrefs, with the configured default, and
 * NowTheme resolves and caches its ThemeConfig; LoadTheme switches themes and announces the
 * change.
 */
using UnityEngine;


public class ThemeManager
{
    private const string THEME_TYPE = "Theme_Type";
    private static  int CurrentThemeType
    {
        get { return PlayerPrefs.GetInt(THEME_TYPE,GameInitConfig.Instance.defaultThemeType); }
        set { PlayerPrefs.SetInt(THEME_TYPE, value); }
    }
    /// <summary>
    /// 当前主题改变事件
    /// </summary>
    public static System.Action<int> onThemeChangeEvent;

    private static ThemeConfig _nowTheme;
    /// <summary>
    /// 当前主题
    /// </summary>
    public static ThemeConfig NowTheme
    {
        get
        {
            // If the saved type has no config, the first configured theme is used.
            if (_nowTheme == null)
            {
                _nowTheme = ThemeGroupConfig.Instance.GetConfig(CurrentThemeType);
                if (_nowTheme == null && ThemeGroupConfig.Instance.themes.Count>0)
                {
                    _nowTheme = ThemeGroupConfig.Instance.themes[0];
                }
            }
            return _nowTheme;
        }
    }
    /// <summary>
    /// 切换主题
    /// </summary>
    public static void LoadTheme(int type)
    {
        // The current type or one with no config changes nothing and fires no event.
        if (type != NowTheme.type)
        {
            ThemeConfig themeConfig = ThemeGroupConfig.Instance.GetConfig(type);
            if (themeConfig != null)
            {
                // The cache is updated before the event, so listeners already see the new theme.
                _nowTheme = themeConfig;
                if(onThemeChangeEvent != null)
                    onThemeChangeEvent(type);
                CurrentThemeType = type;
            }
        }
    }



    
}

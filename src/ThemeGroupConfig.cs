/*
 * Theme list asset, loaded once from Resources at Themes/ThemeGroupConfig and then cached.
 * GetConfig scans it in order and returns the first theme whose type matches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "WordCookie/Theme/ThemeGroupConfig", fileName = "ThemeGroupConfig")]
public class ThemeGroupConfig : ScriptableObject
{
    private const string ASSET_NAME = "Themes/ThemeGroupConfig";
    private static ThemeGroupConfig _instance;

    public List<ThemeConfig> themes;

    public static ThemeGroupConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<ThemeGroupConfig>(ASSET_NAME);
            }

            return _instance;
        }
    }

    public ThemeConfig GetConfig(int type)
    {
        for (int i = 0; i < themes.Count; i++)
        {
            if (themes[i].type == type)
            {
                return themes[i];
            }
        }

        // With no match it logs a warning and returns null, which callers must handle.
        Debug.LogWarning("未找到主题:" + type);
        return null;
    }
}

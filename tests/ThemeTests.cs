/*
 * Checks theme switching from a settings panel. Picking Easter marks its item, saves type 3 and
 * its name to PlayerPrefs, reskins the logo and lasts through a new start. Inside a level the
 * switch reaches parts built with ImageThemeHandler or TextThemes, and the word tiles. OpenThemes
 * opens the list from a given panel, and Themed builds a bare part with its graphic added before
 * its handler.
 */
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ThemeTests : GameTest
{
    /// <summary>
    /// Opens the theme list from the given panel and returns the item buttons under its root.
    /// </summary>
    private static ThemeUIItemBtt[] OpenThemes(PausedUIManager panel)
    {
        panel.OnButtonThemes();
        EngineLoop.Run(1f);
        return ThemesUIManager.Instance.root.GetComponentsInChildren<ThemeUIItemBtt>();
    }

    // A themed part of a view: its graphic and its theme component.
    private static T Themed<T, G>(string name) where T : Component where G : Component
    {
        var go = new GameObject(name);
        go.AddComponent<G>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Name of the skin on the logo's Spine skeleton, which the tests read to see which theme is
    /// applied.
    /// </summary>
    private static string LogoSkin() => ThemesUIGamePlay.Instance.logo.GetComponent<SkeletonAnimation>().skeleton.Skin.Name;

    [Fact]
    public void ChoosingAThemeSavesItAndANewStartKeepsIt()
    {
        Boot();
        PausedUIManager settings = SettingUIPanel.Instance.UIManager;
        CommonUIManager.Instance.setBtt.OnButtonClick();
        EngineLoop.Run(1f);
        ThemeUIItemBtt[] items = OpenThemes(settings);
        Assert.True(ThemesUIManager.Instance.isThemes);
        Assert.Equal(ThemeGroupConfig.Instance.themes.Select(t => t.type), items.Select(i => i.ThemeType));
        // An item whose frame has alpha 1 is the selected one: only type 0 at first, and after
        // clicking Easter only type 3.
        Assert.Equal(new[] { 0 }, items.Where(i => i.frame.color.a == 1).Select(i => i.ThemeType));
        Assert.Equal("original", LogoSkin());

        items.First(i => i.ThemeType == (int)ThemesState.Easter).Click();
        Assert.Equal(new[] { 3 }, items.Where(i => i.frame.color.a == 1).Select(i => i.ThemeType));
        // Choosing saves both the type number and the state name, and reskins the logo at once.
        Assert.Equal(3, PlayerPrefs.GetInt("Theme_Type"));
        Assert.Equal("Easter", PlayerPrefs.GetString("ThemesState"));
        Assert.Equal(ThemesState.Easter, GameData.Instance.Themes.ThemesState);
        Assert.Equal("Easter", LogoSkin());
        ThemesUIManager.Instance.OnButtonClose();
        EngineLoop.Run(1f);
        Assert.False(ThemesUIManager.Instance.gameObject.activeSelf);
        Assert.False(ThemesUIManager.Instance.isThemes);

        // After a new start the saved type 3 is loaded again.
        NewStart();
        Boot();
        Assert.Equal(3, ThemeManager.NowTheme.type);
        Assert.Equal(ThemesState.Easter, GameData.Instance.Themes.ThemesState);
        Assert.Equal("Easter", LogoSkin());
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ASwitchInALevelReachesEveryThemedPart()
    {
        // The themed parts are made after the level opens, and one step later they show the
        // current Cheese sprite and color.
        CreateGameLevel level = PlayTests.OpenLevel();
        var shown = Themed<ImageThemeHandler, Image>("Shown");
        shown.spriteId = "Solved";
        var hidden = Themed<ImageThemeHandler, Image>("Hidden");
        hidden.spriteId = "Lock";
        var text = Themed<TextThemes, Text>("Title");
        text.CheeseColor = new Color32(1, 2, 3, 255);
        text.EasterColor = new Color32(4, 5, 6, 255);
        EngineLoop.Step();
        Assert.Equal("Cheese_Solved", shown.GetComponent<Image>().sprite.name);
        Assert.Equal((Color)text.CheeseColor, text.GetComponent<Text>().color);
        // Hidden is switched off before the change. It keeps Cheese_Lock through the switch and
        // shows Easter_Lock only once it is active again.
        hidden.gameObject.SetActive(false);

        CommonUIManager.Instance.setBtt.OnButtonClick();
        EngineLoop.Run(1f);
        OpenThemes(PausedPanel.Instance.UIManager).First(i => i.ThemeType == (int)ThemesState.Easter).Click();

        ThemeConfig easter = ThemeGroupConfig.Instance.GetConfig(3);
        Assert.Equal("Easter_Solved", shown.GetComponent<Image>().sprite.name);
        Assert.Equal((Color)text.EasterColor, text.GetComponent<Text>().color);
        // Every word tile's sprite is the very object Easter's abc set returns for the tile's
        // Picture ImageName.
        Assert.All(level.words, w => Assert.Same(easter.abc.GetSprite(w.GetComponent<Picture>().ImageName), w.GetComponent<Image>().sprite));
        Assert.Equal("Cheese_Lock", hidden.GetComponent<Image>().sprite.name);
        hidden.gameObject.SetActive(true);
        Assert.Equal("Easter_Lock", hidden.GetComponent<Image>().sprite.name);

        // The theme already shown, or one with no config, changes nothing.
        ThemeManager.LoadTheme(3);
        ThemeManager.LoadTheme(9);
        Assert.Equal(3, ThemeManager.NowTheme.type);
        Assert.Equal(3, PlayerPrefs.GetInt("Theme_Type"));
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }
}

/*
 * Tests the developer console prefab and the on-screen debug log. They toggle console switches and
 * check the PlayerPrefs and GameData statics those switches change, including the section chooser.
 * A further test checks that opening a level writes its words into the GamePlayCacheDebug asset.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DevConsoleTests : GameTest
{
    [Fact]
    public void ConsoleSwitchesSetTheirPrefsAndGameData()
    {
        PlayerPrefs.SetInt("Coin", 500);
        TestConsole prefab = Resources.Load<TestConsole>("TestConsole");
        // The flag is set on the loaded prefab before it is instantiated. The boot then clears the
        // stored prefs, so the 500 coins are gone and gold starts at 100.
        prefab.clearCacheData = true;
        TestConsole console = Object.Instantiate(prefab);
        Boot();
        Assert.Same(console, TestConsole.Instance);
        Assert.Equal(100, GameData.Instance.GetGoldValue());

        console.IsChristmas = true;
        Assert.Equal(1, PlayerPrefs.GetInt("KEY_IS_CHRISTMAS"));
        PiggyBankManager.Instance.Activate();
        GameData.FreeHintTimes = 2;
        // Both flags are acted on during the next frame: free hints go from 2 to 5, the piggy bank
        // is deactivated, and both flags are set back to false.
        console.addFreeHint = console.resetPiggyActivate = true;
        EngineLoop.Step();
        Assert.Equal(5, GameData.FreeHintTimes);
        Assert.False(PiggyBankManager.Instance.Activated());
        Assert.False(console.addFreeHint || console.resetPiggyActivate);

        InputField section = new GameObject().AddComponent<InputField>();
        section.text = "7";
        // The field shows 2 while the stored index is 1, and the chosen section is MORNING.
        console.OnChapterSetionLevelChange(TestConsole.TYPE_SECTION, section);
        Assert.Equal("2", section.text);
        Assert.Equal(1, PlayerPrefs.GetInt("SolvedSectionIndex"));
        Assert.Equal("MORNING", GameData.Instance.solvedLevel.SectionName);
    }

    [Fact]
    public void DebugConsoleShowsTheLastLinesItIsGiven()
    {
        for (int i = 1; i <= 21; i++) ("line " + i).logConsole();
        Text log = Object.FindObjectOfType<DebugConsole>().GetComponentInChildren<Text>();
        string[] lines = log.text.Split('\n');
        Assert.Equal(20, lines.Length);
        Assert.Equal("<color=#ffffffff>line 2</color>", lines[0]);
        "red".logConsole(Color.red, true);
        // With true as the last argument, earlier lines are cleared, so only the red line remains.
        Assert.Equal("<color=#ff0000ff>red</color>", log.text);
    }

    [Fact]
    public void OpenLevelWritesItsWordsIntoTheCacheDebugAsset()
    {
        Boot();
        StartUIManager.Instance.GetComponent<PlayButtonUIManager>().OnPlayButtonClick();
        EngineLoop.Run(1f);
        PlayerPrefs.SetString("000W", "1");
        PlayUIManager.Instance.gameObject.SetActive(false);
        // Turning the play screen off and on again opens the level once more, which rewrites the
        // cache asset with the solved word CAT.
        PlayUIManager.Instance.gameObject.SetActive(true);

        GamePlayCacheDebug cache = Resources.Load<GamePlayCacheDebug>("GamePlayCacheDebug");
        Assert.Equal(new[] { "CAT" }, cache.solvedWords);
        Assert.Same(CreateGameLevel.Instance.SelectedWords, cache.SelectedWords);
    }
}

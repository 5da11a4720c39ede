/*
 * Tests the three first-time guides shown by ShadeUIManager: the swipe guide on level 0-0-0, the
 * bonus-word guide on 0-1-0 and the star guide on 1-0-0. OpenAt writes the progress and opens the
 * level without presetting isNG, so each guide's flag starts unset unless the test sets it. Each
 * test then checks that only the guided word is accepted, that the flag is written when the guide
 * ends, and that a new start does not show it again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests : GameTest
{
    // Opens the level as the player's progress stands at it; the guides not named stay to be done.
    private static CreateGameLevel OpenAt(int chapter, int section, int level)
    {
        PlayerPrefs.SetInt("SolvedChapterIndex", chapter);
        PlayerPrefs.SetInt("SolvedSectionIndex", section);
        PlayerPrefs.SetInt("SolvedLevelIndex", level);
        return OpenLevel(false);
    }

    /// <summary>
    /// True only when the shade is active and the named hint child is showing.
    /// </summary>
    private static bool Shown(string text) => ShadeUIManager.Instance.gameObject.activeSelf
        && ShadeUIManager.Instance.transform.Find("HintImage/" + text).gameObject.activeSelf;

    // A new start on the same progress opens the level with no guide.
    private void AssertNotShownAgain(int chapter, int section, int level)
    {
        // NewStart keeps the same prefs file, so the guide flags written during the test carry
        // over.
        NewStart();
        OpenAt(chapter, section, level);
        Assert.False(ShadeUIManager.Instance.gameObject.activeSelf);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void FirstSwipeGuideLeadsThroughTheFirstLevelOnce()
    {
        CreateGameLevel level = OpenAt(0, 0, 0);
        ShadeUIManager guide = ShadeUIManager.Instance;
        Assert.True(GameData.Instance.IsNewPlay);
        Assert.True(Shown("LegText"));
        Assert.Equal("ACT", guide.answer);

        // Only the guided word's letters can be taken.
        Spell("CAT");
        // A word other than the guided one is not accepted, even though it is an answer.
        Assert.Empty(level.solvedWords);
        Spell("ACT");
        EngineLoop.Run(1f);
        Assert.True(Shown("GelText"));
        Assert.Equal("CAT", guide.answer);
        // isNG stays 0 after the first word and turns to 1 only after the second.
        Assert.Equal(0, PlayerPrefs.GetInt("isNG"));
        Spell("CAT");
        EngineLoop.Run(1f);
        Assert.False(guide.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isNG"));
        Assert.True(level.isPassGame);

        // Back to the first level as not yet passed, the guide's flag kept.
        foreach (string key in new[] { "000W", "000State", "_Finish_lv_value_key" }) PlayerPrefs.DeleteKey(key);
        AssertNotShownAgain(0, 0, 0);
    }

    [Fact]
    public void FirstSwipeGuideLeftAfterItsFirstWordEndsOnTheLastAfterANewStart()
    {
        // Leaving after the first word resumes the guide at its second word, CAT, on the next
        // start.
        OpenAt(0, 0, 0);
        Spell("ACT");
        NewStart();
        CreateGameLevel level = OpenAt(0, 0, 0);
        Assert.True(Shown("GelText"));
        Spell("CAT");
        EngineLoop.Run(1f);
        Assert.Equal(1, PlayerPrefs.GetInt("isNG"));
        // Once the guide ends, the hint button is enabled.
        Assert.True(level.transform.Find("Root/bottomBorder/HintButtonBackGround").GetComponent<Button>().enabled);
    }

    [Fact]
    public void BonusWordGuideOnTheSecondSectionsFirstLevelOnce()
    {
        // isNG is preset so the swipe guide does not run on this level.
        PlayerPrefs.SetInt("isNG", 1);
        CreateGameLevel level = OpenAt(0, 1, 0);
        ShadeUIManager guide = ShadeUIManager.Instance;
        Assert.True(guide.gameObject.activeSelf);
        Assert.Equal("ARE", guide.ExtraWordAnswer);
        // The guided word ARE is a bonus word, not one of the level's answers.
        Assert.DoesNotContain("ARE", level.answers);

        Spell("RAT");
        Assert.Empty(level.solvedWords);
        Spell("ARE");
        EngineLoop.Run(1f);
        Assert.Equal(SelectedResult.Extra, level.SelectedResult);
        Assert.True(Shown("EwText"));
        Assert.True(guide.transform.Find("ExtraWordButton").gameObject.activeSelf);
        guide.EwButtonClick();
        EngineLoop.Run(1f);
        Assert.True(guide.OkBtt.activeSelf);
        // isExtraWord stays 0 until OK is pressed.
        Assert.Equal(0, PlayerPrefs.GetInt("isExtraWord"));
        guide.OkEwButton();
        EngineLoop.Run(1f);
        Assert.False(guide.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isExtraWord"));

        AssertNotShownAgain(0, 1, 0);
    }

    [Fact]
    public void StarGuideOnTheStarLevelOnce()
    {
        PlayerPrefs.SetInt("isNG", 1);
        CreateGameLevel level = OpenAt(1, 0, 0);
        ShadeUIManager guide = ShadeUIManager.Instance;
        Assert.True(Shown("StarText"));
        Assert.Equal(level.dataInfo.starWord, guide.StarAnswer);

        Spell("HAT");
        Assert.Empty(level.solvedWords);
        Spell("ARTH"); // a drag on past the star word's letters keeps them
        EngineLoop.Run(1f);
        Assert.False(guide.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isStar"));
        // The star word ART is stored at the star word's index among the solved words.
        Assert.Equal("ART", level.solvedWords[level.dataInfo.starWordIndex()]);

        AssertNotShownAgain(1, 0, 0);
    }
}

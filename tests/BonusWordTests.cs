/*
 * Tests for the bonus-word jar. Each test seeds PlayerPrefs with progress and counters, boots with
 * OpenLevel, spells words through the shared Spell helper, then drives the bottle button and the
 * jar. It asserts on saved keys, gold and UI text. The static properties read the singletons on
 * every access, so after NewStart they point at whatever the next boot creates. Jar actions go
 * through Click, which runs the engine long enough for payouts and animations to settle before the
 * checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BonusWordTests : GameTest
{
    private static int Gold => GameData.Instance.GetGoldValue();
    private static BottleAnimation Bottle => PlayUIManager.Instance.bottle;
    private static ExtraWords Jar => ExtraWords.Instance;

    // Opens level 1-2-1 (letters RATE; the first with the bottle), its guides and today's daily reward done,
    // after `found` bonus words and `claims` claims.
    private static CreateGameLevel OpenLevel(int found = 0, int claims = 0)
    {
        // The three date keys are the same ones BootWithoutDaily writes, so no daily pop-up covers
        // the start screen.
        PlayerPrefs.SetInt("year", System.DateTime.Today.Year);
        PlayerPrefs.SetInt("month", System.DateTime.Today.Month);
        PlayerPrefs.SetInt("day", System.DateTime.Today.Day);
        PlayerPrefs.SetInt("isNG", 1);
        PlayerPrefs.SetInt("isExtraWord", 1);
        PlayerPrefs.SetInt("SolvedSectionIndex", 1);
        // The counters are written only when positive, so the defaults leave the keys absent, as
        // on a first start.
        if (found > 0) PlayerPrefs.SetInt("ExtraWordCount", found);
        if (claims > 0) PlayerPrefs.SetInt("RewardCount", claims);
        Boot();
        StartUIManager.Instance.GetComponent<PlayButtonUIManager>().OnPlayButtonClick();
        EngineLoop.Run(2f);
        return CreateGameLevel.Instance;
    }

    private static void OpenJar()
    {
        Bottle.OnButtonClick();
        EngineLoop.Run(1f);
        Assert.True(Jar.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Every test passes false, so the twice path of OnButtonClickClose is never taken here.
    /// </summary>
    private static void Click(bool twice)
    {
        Jar.OnButtonClickClose(twice);
        EngineLoop.Run(3f);
    }

    /// <summary>
    /// The label reads CLAIM when the jar is full and CLOSE otherwise; the tests use it to tell the
    /// two states apart.
    /// </summary>
    private static string CloseText => Jar.transform.Find("CloseButton").GetComponentInChildren<Text>().text;

    private static Text Counter(string name) => Jar.transform.Find("Canvas/FoundImage/" + name).GetComponent<Text>();

    /// <summary>
    /// AdsButton is non-public and read by reflection; if the field were renamed, GetField would
    /// return null and GetValue would throw.
    /// </summary>
    private static GameObject AdsButton => (GameObject)typeof(ExtraWords).GetField("AdsButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Jar);

    [Fact]
    public void BonusWordsAreSavedWithTheLevelCountedAndShownByBottleAndCounter()
    {
        CreateGameLevel level = OpenLevel();
        Spell("EAT");
        Spell("TEA");
        Assert.Equal(SelectedResult.Extra, level.SelectedResult);
        // Both words are saved under one level key, joined by an underscore in the order they were
        // found.
        Assert.Equal("EAT_TEA", PlayerPrefs.GetString("010Extra"));
        Assert.Equal(2, GameData.Instance.ExtraWord.ExtraWordCount);
        Assert.Equal(2, PlayerPrefs.GetInt("ExtraWordCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("ExtraWordsTotalCount"));
        Assert.Equal("xh", Bottle.bottleAnimation.AnimationName);
        OpenJar();
        // The target is 5 before any claim: with 2 found, the counter reads 2/5.
        Assert.Equal("2/5", Counter("ResultText").text);
        Click(false);

        Spell("EAR");
        Spell("ATE");
        Spell("AT");
        // EAR, ATE and AT bring the count to the target of 5, and the bottle switches from xh to
        // xh2.
        Assert.Equal("xh2", Bottle.bottleAnimation.AnimationName);

        // NewStart keeps the prefs file, so the reloaded level restores all five words in order
        // along with both counts.
        NewStart();
        level = OpenLevel();
        Assert.Equal(new[] { "EAT", "TEA", "EAR", "ATE", "AT" }, level.extraWords);
        Assert.Equal(5, GameData.Instance.ExtraWord.ExtraWordCount);
        Assert.Equal(5, GameData.Instance.ExtraWord.ExtraWordTotalCount);
        Assert.Equal("xh2", Bottle.bottleAnimation.AnimationName);
        // A word already in the jar gives Repeat and leaves the count at 5.
        Spell("AT");
        Assert.Equal(SelectedResult.Repeat, level.SelectedResult);
        Assert.Equal(5, PlayerPrefs.GetInt("ExtraWordCount"));
    }

    [Fact]
    public void TheJarListsTheWordsOpensHelpAndListAndClaimPaysTheTierIntoTheCoinBox()
    {
        // Four saved words plus AT make 5, which fills the jar for the first claim.
        OpenLevel(found: 4);
        Spell("AT");
        OpenJar();
        Assert.True(Bottle.isExtraWord);
        Assert.Equal("CLAIM", CloseText);
        Assert.Equal("+25", Counter("CoinText").text);
        Assert.False(Counter("ResultText").gameObject.activeSelf);

        Jar.OnButtonDropDown();
        EngineLoop.Run(1f);
        // Each word in the drop-down text is followed by three spaces.
        Assert.Equal("AT   ", Jar.transform.Find("PanelImage/ExtraWordsText").GetComponent<Text>().text);

        Jar.OnExHelpClick();
        EngineLoop.Run(1f);
        EwUIManager help = EwUIManager.Instance;
        Assert.True(help.root.activeInHierarchy);
        help.GoButtonClick(true);
        EngineLoop.Run(1f);
        Assert.Equal(1f, help.m_Scrollbar.value);
        help.CloseButtonClick(true);
        EngineLoop.Run(1f);
        Assert.False(help.root.activeInHierarchy);

        ExtraWordsListUIManager listCanvas = ExtraWordsListUIManager.Instance;
        ExtraWordsList list = listCanvas.ExtraWordsListImage.GetComponent<ExtraWordsList>();
        list.OnButtonClickShow();
        EngineLoop.Run(1f);
        Transform words = listCanvas.ExtraWordsListImage.transform.Find("WordsImage");
        // Opening the list a second time must show AT once, not twice, so closing it clears the
        // word rows.
        Assert.Equal(new[] { "AT" }, words.GetComponentsInChildren<Text>().Select(t => t.text));
        list.OnButtonClickClose();
        EngineLoop.Run(1f);
        Assert.False(listCanvas.gameObject.activeSelf);
        Assert.Empty(words.GetComponentsInChildren<Text>());
        list.OnButtonClickShow();
        EngineLoop.Run(1f);
        Assert.Equal(new[] { "AT" }, words.GetComponentsInChildren<Text>().Select(t => t.text));
        list.OnButtonClickClose();
        EngineLoop.Run(1f);

        // The claim adds the +25 tier to the starting 100 gold, giving 125. It resets
        // ExtraWordCount to 0, raises RewardCount to 1 and turns the button label to CLOSE.
        Click(false);
        Assert.Equal(125, Gold);
        Assert.Equal("125", CommonUIManager.Instance.coinBoxBtt.coinText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("ExtraWordCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("RewardCount"));
        Assert.Equal("CLOSE", CloseText);
        Assert.Equal("xh", Bottle.bottleAnimation.AnimationName);

        Click(false);
        Assert.False(Jar.gameObject.activeSelf);
        Assert.False(Bottle.isExtraWord);
        OpenJar();
        // After one claim the next target is 10.
        Assert.Equal("0/10", Counter("ResultText").text);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ClaimsPastTheTableKeepTheLastTierAndLeftoverWordsCount()
    {
        // With 4 claims made, the next claim reads +50, and the target is 25.
        OpenLevel(found: 27, claims: 4);
        OpenJar();
        Assert.Equal("+50", Counter("CoinText").text);
        Assert.False(AdsButton.activeSelf); // the shipped double state, Default, offers no double button
        Click(false);
        // 100 + 50 = 150 gold. The 27 found words minus the 25 claimed leave 2, so the counter
        // later reads 2/25.
        Assert.Equal(150, Gold);
        Assert.Equal(5, PlayerPrefs.GetInt("RewardCount"));
        Click(false);
        OpenJar();
        Assert.Equal("2/25", Counter("ResultText").text);
    }

    [Fact]
    public void ANotFullJarOnlyCloses()
    {
        // At 4 of 5 the jar is not full, so it offers only CLOSE and no ads button.
        OpenLevel(found: 4);
        OpenJar();
        Assert.Equal("CLOSE", CloseText);
        Assert.False(AdsButton.activeSelf);
        // Escape closes the jar like the close button. It pays nothing and leaves the count at 4.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Run(2f);
        Assert.False(Jar.gameObject.activeSelf);
        Assert.False(Bottle.isExtraWord);
        Assert.Equal(100, Gold);
        Assert.Equal(4, PlayerPrefs.GetInt("ExtraWordCount"));
    }
}

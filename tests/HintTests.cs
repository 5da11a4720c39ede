/*
 * Drives the hint button, the star word and the butterfly through the real play screen, then
 * checks the grid, the gold and the saved keys they change. Each test seeds progress in
 * PlayerPrefs, opens a level with OpenLevel, and acts only through ClickHint, Spell and the engine
 * loop. It reads results back with Status, Coins and a reflected private field. The gold
 * assertions assume a balance of 100 on a freshly opened level.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class HintTests : GameTest
{
    // Opens level (c, s, l) from the start screen's Play, with the first-level and star guides done.
    private static CreateGameLevel OpenLevel(int c, int s, int l)
    {
        PlayerPrefs.SetInt("isNG", 1);
        PlayerPrefs.SetInt("isStar", 1);
        // The three Solved indices are written before Boot so the booted game starts with its
        // progress at level (c, s, l); Play then opens that level.
        PlayerPrefs.SetInt("SolvedChapterIndex", c);
        PlayerPrefs.SetInt("SolvedSectionIndex", s);
        PlayerPrefs.SetInt("SolvedLevelIndex", l);
        Boot();
        StartUIManager.Instance.GetComponent<PlayButtonUIManager>().OnPlayButtonClick();
        // Two seconds of engine time let the move into the play screen finish before
        // CreateGameLevel.Instance is read.
        EngineLoop.Run(2f);
        return CreateGameLevel.Instance;
    }

    private static void ClickHint()
    {
        ((IPointerClickHandler)PlayUIManager.Instance.hintBtt).OnPointerClick(new PointerEventData(null));
        // Half a second lets the reveal and any gold change settle before the caller asserts.
        EngineLoop.Run(0.5f);
    }

    private static string Status(CreateGameLevel level, string word) =>
        string.Join(",", level.cell_maxtrix[level.answers.IndexOf(word)].Select(c => c.status + ":" + c.square.word));

    private static int Coins => GameData.Instance.GetGoldValue();

    private static CreateGameLevel.CellInfo ButterflyCell(CreateGameLevel level) =>
        (CreateGameLevel.CellInfo)typeof(CreateGameLevel).GetField("butterflyLocation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level);

    [Fact]
    public void HintButtonSpendsGoldToRevealALetter()
    {
        CreateGameLevel level = OpenLevel(0, 0, 0);

        ClickHint();

        // The first paid hint opens the first letter of the first answer, ACT. The saved Hint key
        // is prefixed by the chapter, section and level digits, 000 here.
        Assert.Equal(100 - GameInitConfig.Instance.hintCost, Coins);
        Assert.Equal("Hint:A,Empty:WordEmpty,Empty:WordEmpty", Row(level, 0));
        Assert.Equal("[{\"word\":\"ACT\",\"letter_index\":0}]", PlayerPrefs.GetString("000Hint"));
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void HintIsFreeThenGoldThenTheShopAndNothingOnceAllIsShown()
    {
        // Two free hints are spent before any gold is.
        PlayerPrefs.SetInt("FreeHintTimes", 2);
        CreateGameLevel level = OpenLevel(0, 0, 0);
        HintBtt hint = PlayUIManager.Instance.hintBtt;

        ClickHint();
        Assert.Equal(1, GameData.FreeHintTimes);
        // freeTxt shows the free hints still left, x1 after the first click.
        Assert.Equal("x1", hint.freeTxt.text);
        ClickHint();
        Assert.Equal(0, GameData.FreeHintTimes);
        // Both free hints leave the gold at 100, and the button switches to its gold icon.
        Assert.Equal(100, Coins);
        Assert.True(hint.goldHintImg.gameObject.activeSelf);
        Assert.False(hint.freeTxt.gameObject.activeSelf);
        // ACT and CAT hold six letters, and two are now shown, leaving 4.
        Assert.Equal(4, level.unhintCharCount());

        ClickHint();
        ClickHint();
        // Two paid hints take all 100 coins, so each costs half of it here.
        Assert.Equal(0, Coins);
        Assert.Equal(2, level.unhintCharCount());

        // Too little gold: the coin shop opens and nothing is shown.
        ClickHint();
        Assert.True(CoinShop.Instance.gameObject.activeInHierarchy);
        Assert.Equal(2, level.unhintCharCount());
        Assert.Equal(0, Coins);

        // The sixth click would bring the interstitial, but only where the native side allows hint ads: never here.
        GameData.Instance.AddGold(100);
        ClickHint();
        ClickHint();
        // The 100 coins added buy the last two letters, so every letter of both answers is now
        // shown.
        Assert.Equal(0, level.unhintCharCount());
        Assert.Equal("Hint:C,Hint:A,Hint:T", Row(level, 1));
        var interstitial = (GameObject)typeof(EditorAdProvider).GetField("_interstitialAd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdProviderCaptain.getInstance());
        Assert.False(interstitial.activeSelf);

        // Nothing left to show: the click neither spends nor opens anything.
        GameData.Instance.AddGold(100);
        GameData.FreeHintTimes = 1;
        ClickHint();
        Assert.Equal(100, Coins);
        Assert.Equal(1, GameData.FreeHintTimes);
    }

    [Fact]
    public void SolvingTheStarWordFliesItsLettersToTheStarCells()
    {
        CreateGameLevel level = OpenLevel(1, 0, 0);
        // ART is the star word of level 1-0-0. Its cells show Star, and the MapStar cells in HAT,
        // TEA and HEAR are where its letters go.
        Assert.Equal("Star:Star,Star:Star,Star:Star", Status(level, "ART"));
        Assert.Equal("Empty:WordEmpty,StarHint:MapStar,Empty:WordEmpty", Status(level, "HAT"));
        Assert.Equal("StarHint:MapStar,Empty:WordEmpty,Empty:WordEmpty", Status(level, "TEA"));
        Assert.Equal("Empty:WordEmpty,Empty:WordEmpty,Empty:WordEmpty,StarHint:MapStar", Status(level, "HEAR"));

        Spell("ART");
        EngineLoop.Run(3f);

        Assert.Equal("Filled:A,Filled:R,Filled:T", Status(level, "ART"));
        // After ART is spelled, its A, T and R land as hints on the MapStar cells of HAT, TEA and
        // HEAR, and no gold is paid.
        Assert.Equal("Empty:WordEmpty,Hint:A,Empty:WordEmpty", Status(level, "HAT"));
        Assert.Equal("Hint:T,Empty:WordEmpty,Empty:WordEmpty", Status(level, "TEA"));
        Assert.Equal("Empty:WordEmpty,Empty:WordEmpty,Empty:WordEmpty,Hint:R", Status(level, "HEAR"));
        Assert.Equal("1", PlayerPrefs.GetString("100IsStarComplete"));
        Assert.Equal(100, Coins);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));

        // After a restart, both the solved star word and the flown hint come back from the saved
        // keys.
        NewStart();
        level = OpenLevel(1, 0, 0);
        Assert.Equal("Filled:A,Filled:R,Filled:T", Status(level, "ART"));
        Assert.Equal("Empty:WordEmpty,Empty:WordEmpty,Empty:WordEmpty,Hint:R", Status(level, "HEAR"));
    }

    [Fact]
    public void StarCellsAreHintedLastAndASolvedStarCellKeepsItsWord()
    {
        // With 99 free hints, gold never limits the clicks.
        PlayerPrefs.SetInt("FreeHintTimes", 99);
        CreateGameLevel level = OpenLevel(1, 0, 0);
        Spell("TEA");
        // TEA's first cell was a star cell; once TEA is solved it shows T, not a star hint.
        Assert.Equal("Filled:T,Filled:E,Filled:A", Status(level, "TEA"));

        // Hints take every empty cell first, then the star cells left, then the star word.
        while (level.cell_maxtrix.Any(w => w.Any(c => c.status == CreateGameLevel.CellStatus.Empty))) ClickHint();
        // What is left is HAT's and HEAR's star cells plus ART's three letters: 2 + 3 = 5.
        Assert.Equal(5, level.unhintCharCount());
        ClickHint();
        Assert.Equal("Hint:H,Hint:A,Hint:T", Status(level, "HAT"));
        Assert.Equal("Hint:H,Hint:E,Hint:A,StarHint:MapStar", Status(level, "HEAR"));
        ClickHint();
        Assert.Equal("Star:Star,Star:Star,Star:Star", Status(level, "ART"));
        ClickHint();
        // Only after both star cells are hinted does a click reach the star word itself, opening
        // its A.
        Assert.Equal("Hint:A,Star:Star,Star:Star", Status(level, "ART"));

        // With no star cell left to fly to, solving the star word only records it.
        Spell("ART");
        EngineLoop.Run(3f);
        Assert.Equal("Filled:T,Filled:E,Filled:A", Status(level, "TEA"));
        Assert.Equal("1", PlayerPrefs.GetString("100IsStarComplete"));
        // Once ART is solved, its hint entry is gone from the level's saved hint list.
        Assert.DoesNotContain(PlayerPrefs.GetString("100Hint"), "ART");
    }

    [Fact]
    public void TheButterflySettlesOnAnEmptyCellAndPaysWhenItsWordIsSolved()
    {
        CreateGameLevel level = OpenLevel(0, 1, 1);
        // Five seconds let the butterfly fly in and land on its cell.
        EngineLoop.Run(5f);
        CreateGameLevel.CellInfo seat = ButterflyCell(level);
        Assert.True(level.butterflyAni.activeInHierarchy);
        Assert.Equal(CreateGameLevel.CellStatus.Empty, seat.status);

        // Spelling the word of the butterfly's cell solves the cell it sits on.
        Spell(level.answers[seat.wordIndex]);
        EngineLoop.Run(3f);

        // Landing and then solving pays bufferflyCoin once, on top of the starting 100.
        Assert.Equal(100 + GameData.Instance.bufferflyCoin, Coins);
        CreateGameLevel.CellInfo next = ButterflyCell(level);
        Assert.Equal(CreateGameLevel.CellStatus.Empty, next.status);
        // The butterfly then moves to an empty cell of a different answer.
        Assert.NotEqual(seat.wordIndex, next.wordIndex);
        Assert.True(level.butterflyAni.activeInHierarchy);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void TheButterflyPaysOnlyWhenLandedAndOnlyOnAnUnsolvedLevel()
    {
        // Solved while still flying in: it is sent on to another empty cell without paying.
        CreateGameLevel level = OpenLevel(0, 1, 1);
        // The cell is read right after opening, while the butterfly is still on its way in.
        CreateGameLevel.CellInfo seat = ButterflyCell(level);
        Spell(level.answers[seat.wordIndex]);
        EngineLoop.Run(5f);
        Assert.Equal(100, Coins);
        Assert.Equal(CreateGameLevel.CellStatus.Empty, ButterflyCell(level).status);

        // Another word sends it on to another empty cell, also without paying.
        seat = ButterflyCell(level);
        // solvedWords maps answer indices to words, so ContainsValue skips answers already solved.
        string other = level.answers.First(w => !level.solvedWords.ContainsValue(w) && w != level.answers[seat.wordIndex]);
        Spell(other);
        EngineLoop.Run(3f);
        Assert.Equal(100, Coins);
        Assert.NotSame(seat, ButterflyCell(level));
        Assert.Equal(CreateGameLevel.CellStatus.Empty, ButterflyCell(level).status);

        // A level passed before has no butterfly.
        NewStart();
        // Marking level 0-1-1 as solved before opening it stands for a level passed earlier.
        PlayerPrefs.SetString("011State", "solved");
        level = OpenLevel(0, 1, 1);
        EngineLoop.Run(5f);
        Assert.Null(level.butterflyAni);
        // Even after two answers are spelled, no butterfly reward reaches the gold.
        foreach (string word in level.answers.Take(2)) Spell(word);
        Assert.Equal(100, Coins);
    }
}

/*
 * Plays the first level, whose answers are ACT and CAT, through the start screen. It checks what
 * the grid, the letter wheel, the saved keys and the combo counters show after each word is
 * judged. Each test opens the level with OpenLevel, feeds words with Spell, and reads state back
 * from CreateGameLevel, WordsManager and PlayerPrefs. Reopening the screen and NewStart show that
 * progress comes back from the saved keys.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{

    [Fact]
    public void PlayOpensTheCurrentLevelWithItsGridAndWheel()
    {
        CreateGameLevel level = OpenLevel(false);

        Assert.False(StartUIManager.Instance.gameObject.activeSelf);
        Assert.True(PlayUIManager.Instance.gameObject.activeInHierarchy);
        Assert.Equal(new[] { "ACT", "CAT" }, level.answers);
        Assert.Equal("Empty:WordEmpty,Empty:WordEmpty,Empty:WordEmpty", Row(level, 1));
        // Two three-letter answers give six grid squares.
        Assert.Equal(6, level.AreaPanel.GetComponentsInChildren<Square>().Length);
        // The wheel's sprite names, sorted and joined, spell the level's letters, here A, C and T.
        Assert.Equal("ACT", string.Concat(level.words.Select(w => w.GetComponent<Image>().sprite.name).OrderBy(n => n)));
        Assert.All(level.words, w => Assert.Same(Shuffle.Instance.selectWord.transform, w.transform.parent));
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void SpellingAnAnswerFillsItsRowAndSavesIt()
    {
        CreateGameLevel level = OpenLevel();

        Spell("CAT");

        Assert.Equal(SelectedResult.Correct, level.SelectedResult);
        Assert.Equal("Filled:C,Filled:A,Filled:T", Row(level, 1));
        // solvedWords is keyed by the answer's index, and CAT is answer 1.
        Assert.Equal("CAT", level.solvedWords[1]);
        // The level's W key holds the indices of the solved answers, here just 1.
        Assert.Equal("1", PlayerPrefs.GetString("000W"));
        Assert.Equal(1, WordsManager.Instance.SolveCombo);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void WordsAreJudgedAnswerRepeatBonusOrError()
    {
        CreateGameLevel level = OpenLevel();
        WordsManager feedback = WordsManager.Instance;

        Spell("ACT");
        Spell("ACT");
        Assert.Equal(SelectedResult.Repeat, level.SelectedResult);
        // A repeated answer leaves the W key at ACT's index 0 and resets the solve combo.
        Assert.Equal("0", PlayerPrefs.GetString("000W"));
        Assert.Equal(0, feedback.SolveCombo);

        // Wheel letters are read from their sprite names in upper case; the word bank holds lower case.
        level.words.First(w => w.GetComponent<Picture>().ImageName == "A").GetComponent<Image>().sprite.name = "a";
        Spell("AT");
        Assert.Equal(SelectedResult.Extra, level.SelectedResult);
        // AT is not an answer but is a word, so it is kept in the level's Extra key and counted
        // once.
        Assert.Equal("AT", PlayerPrefs.GetString("000Extra"));
        Assert.Equal(1, GameData.Instance.ExtraWord.ExtraWordCount);
        Assert.Equal(1, PlayerPrefs.GetInt("ExtraWordsTotalCount"));
        Spell("AT");
        Assert.Equal(SelectedResult.Repeat, level.SelectedResult);
        Assert.Equal(1, PlayerPrefs.GetInt("ExtraWordCount"));

        Spell("TA");
        Assert.Equal(SelectedResult.Error, level.SelectedResult);
        Spell("C");
        Assert.Equal(SelectedResult.Error, level.SelectedResult);
        // Both TA and C are errors, and each adds one to FailCombo.
        Assert.Equal(2, feedback.FailCombo);
        Assert.Equal("AT", PlayerPrefs.GetString("000Extra"));
        Assert.Single(level.solvedWords);

        Spell("CAT");
        Assert.Equal(SelectedResult.Correct, level.SelectedResult);
        Assert.Equal(0, feedback.FailCombo);
        // Solving CAT, the last answer, resets the fail combo and passes the level.
        Assert.True(level.isPassGame);
    }

    [Fact]
    public void ProgressIsShownAgainOnReopenAndAfterANewStart()
    {
        CreateGameLevel level = OpenLevel();
        Spell("ACT");
        Spell("AT");
        // The hint goes to CAT, the only unsolved answer, at letter 0.
        level.CreateHintWordIndex();
        Assert.Equal("[{\"word\":\"CAT\",\"letter_index\":0}]", PlayerPrefs.GetString("000Hint"));

        PlayUIManager.Instance.gameObject.SetActive(false);
        // Hiding and reshowing the play screen makes it redraw from saved state.
        EngineLoop.Run(1f);
        PlayUIManager.Instance.gameObject.SetActive(true);
        EngineLoop.Run(1f);
        Assert.Equal("Filled:A,Filled:C,Filled:T", Row(level, 0));
        Assert.Equal("Hint:C,Empty:WordEmpty,Empty:WordEmpty", Row(level, 1));

        NewStart();
        level = OpenLevel();
        Assert.Equal("Filled:A,Filled:C,Filled:T", Row(level, 0));
        Assert.Equal("Hint:C,Empty:WordEmpty,Empty:WordEmpty", Row(level, 1));
        Assert.True(level.cell_maxtrix[1][0].square.isHint);
        Spell("AT");
        Assert.Equal(SelectedResult.Repeat, level.SelectedResult);

        // A level with more answers than the one before it keeps its saved rows.
        PlayerPrefs.SetString("002W", "0_5");
        GameData.Instance.SetCurrentLv(0, 0, 2);
        // Display redraws the level now set as current, 0-0-2.
        level.Display();
        Assert.Equal("Filled:S,Filled:T,Filled:O,Filled:P", Row(level, 5));
        Assert.Equal("0_5", PlayerPrefs.GetString("002W"));
    }

    [Fact]
    public void ShuffleMovesTheWheelLettersAmongTheirPlaces()
    {
        CreateGameLevel level = OpenLevel();
        Vector3[] places = level.words.Select(w => w.transform.position).ToArray();
        ShuffleAdsBtt shuffleAds = PlayUIManager.Instance.transform.Find("Root/bottomBorder/ShuffleButtonBackGround").GetComponent<ShuffleAdsBtt>();

        bool moved = false;
        // At least three shuffles run, then up to eight until a letter has moved, so a shuffle
        // that happens to leave every letter in place doesn't fail the test.
        for (int click = 0; click < 8 && (click < 3 || !moved); click++)
        {
            shuffleAds.OnPointerClick(new PointerEventData(null));
            Shuffle.Instance.OnShuffleBtnClick();
            EngineLoop.Run(1.2f);
            Vector3[] now = level.words.Select(w => w.transform.position).ToArray();
            // Each letter must sit on one of the starting places, and no two letters may share a
            // place.
            Assert.All(now, p => Assert.Contains(places, q => (p - q).magnitude < 0.01f));
            Assert.Equal(places.Length, now.Distinct().Count());
            moved |= Enumerable.Range(0, now.Length).Any(i => (now[i] - places[i]).magnitude > 0.01f);
        }
        Assert.True(moved);

        // Every third click may show an interstitial, but only where the native side allows shuffle ads: never here.
        var interstitial = (GameObject)typeof(EditorAdProvider).GetField("_interstitialAd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdProviderCaptain.getInstance());
        Assert.False(interstitial.activeSelf);
    }
}

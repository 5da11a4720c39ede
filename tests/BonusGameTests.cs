/*
 * Runs the game's bonus modes end to end through the shared GameTest helpers (Boot, SavedProgress,
 * OpenLevel, Spell and EngineLoop), using the Instance singletons, PlayerPrefs and Debug.logs that
 * the game itself uses. Each test reaches a mode from the start screen chooser or from the win
 * screen switch. It drives the mode with pointer handlers called with null events or with
 * Input.mousePosition plus single frames. After each input it runs the engine loop for a fixed
 * time or until a condition holds, so that the game's own updates can act before the asserts read
 * panels, play counts, saved JSON, payout texts and coins. Most tests end by checking that no log
 * line begins with "Exception".
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BonusGameTests : GameTest
{
    /// <summary>
    /// Clicks the start screen's open button with a null event, then runs a second of engine time
    /// before reading ExtraPlayPanel.Instance, so whatever the click starts has time to act.
    /// </summary>
    static ExtraPlayPanel OpenChooser()
    {
        StartUIManager.Instance.transform.Find("ExtraPlayOpenBtt").GetComponent<ExtraPlayOpenBtt>().OnPointerClick(null);
        EngineLoop.Run(1f);
        return ExtraPlayPanel.Instance;
    }

    /// <summary>
    /// Takes the first T under the chooser, inactive ones included because of the true argument,
    /// and returns the ExtraPanelShowBtt on that same object; with no match, indexing [0] throws.
    /// </summary>
    static ExtraPanelShowBtt Card<T>() where T : ExtraPanelBaseBtt =>
        ExtraPlayPanel.Instance.GetComponentsInChildren<T>(true)[0].GetComponent<ExtraPanelShowBtt>();

    // Boots, opens the chooser on the start screen and taps the game's card: twice, as only ScrollWord's comes selected.
    static void Enter<T>() where T : ExtraPanelBaseBtt
    {
        Boot();
        OpenChooser();
        ExtraPanelShowBtt card = Card<T>();
        if (typeof(T) != typeof(ExtraPanelScrollWordBtt)) card.OnPointerClick(null);
        card.OnPointerClick(null);
        EngineLoop.Run(1f);
    }

    /// <summary>
    /// Fails on any log entry that starts with "Exception", whether or not the game went on running
    /// after it.
    /// </summary>
    static void AssertNoException() => Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));

    /// <summary>
    /// The payout tests read this after OkBtt and three seconds of loop; they expect 100 plus the
    /// payout, e.g. 100 + 7 = 107.
    /// </summary>
    static int Coins() => GameData.Instance.GetGoldValue();

    [Fact]
    public void StartScreenChooserSelectsOnTheFirstTapAndEntersOnTheSecond()
    {
        Boot();
        ExtraPlayPanel chooser = OpenChooser();
        Assert.True(chooser.gameObject.activeSelf);
        Assert.Equal(ExtraPlayPanel.FromUI.StartUI, chooser.From);
        // All three cards are active and none shows its lock.
        Assert.Equal(3, chooser.btts.Count(b => b.activeSelf && !b.GetComponent<ExtraPanelShowBtt>().lockRoot.activeSelf));
        ExtraPanelShowBtt ping = Card<ExtraPanelPingWordBtt>();
        // Expects three Image children under the ping card's countShow while nowCount is 3.
        Assert.Equal(3, ping.countShow.GetComponentsInChildren<Image>().Length);

        // The first tap only selects the card: the chooser stays open and no play is spent.
        ping.OnPointerClick(null);
        EngineLoop.Run(1f);
        Assert.True(chooser.gameObject.activeSelf);
        Assert.Equal(3, PingWordData.Data.nowCount);

        // The second tap enters the mode and spends one play, 3 to 2, and the new count is already
        // saved as JSON under "_ping_word_data".
        ping.OnPointerClick(null);
        EngineLoop.Run(1f);
        Assert.False(chooser.gameObject.activeSelf);
        Assert.False(StartUIManager.Instance.gameObject.activeSelf);
        Assert.True(PingWordPanel.Instance.gameObject.activeSelf);
        Assert.Equal(2, PingWordData.Data.nowCount);
        Assert.Contains("\"nowCount\":2", PlayerPrefs.GetString("_ping_word_data"));
        AssertNoException();
    }

    static void SpellAll(CreateGameLevel level)
    {
        // Iterates over a copy, so Spell can change level.answers without breaking the
        // enumeration.
        foreach (string answer in level.answers.ToList()) Spell(answer);
    }

    [Fact]
    public void WinScreenSwitchShowsAfterTheConfiguredNumberOfPassedLevelsAndOpensTheChooser()
    {
        // The first won level must not show the switch; the second must. The switch therefore
        // appears after two passed levels.
        SavedProgress(1, 0, 0, 101);
        CreateGameLevel level = OpenLevel();
        GameObject gameSwitch = level.GameSwitch.gameObject;
        SpellAll(level);
        Assert.True(EngineLoop.RunUntil(() => PlayUIManager.Instance.isWinEnd, 10f));
        Assert.False(gameSwitch.activeInHierarchy);
        // Moves on to the next level; the three seconds let it come up before its words are
        // spelled.
        level.OnButtonNextAnimation(false);
        EngineLoop.Run(3f);
        SpellAll(level);
        Assert.True(EngineLoop.RunUntil(() => gameSwitch.activeInHierarchy, 10f));

        // Opened from the win screen, the chooser records PlayUI as its origin.
        level.GameSwitch.Button_Switch();
        EngineLoop.Run(1f);
        Assert.Equal(ExtraPlayPanel.FromUI.PlayUI, ExtraPlayPanel.Instance.From);
        ExtraPanelShowBtt link = Card<ExtraPanelLinkPictureWordBtt>();
        // Two taps, because only ScrollWord's card comes selected.
        link.OnPointerClick(null);
        link.OnPointerClick(null);
        EngineLoop.Run(1f);
        Assert.False(PlayUIManager.Instance.Root.activeSelf);
        Assert.True(LinkPictureWordPanel.Instance.gameObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void WinScreenSwitchCountsOnlyLevelsPassedFromTheConfiguredChapterAndStartsAgainWhenShown()
    {
        Boot();
        ExtraGameSwitch gameSwitch = CreateGameLevel.Instance.GameSwitch;
        // Passes in chapter 0 are not counted, so after two of them CanSwitch stays false. Two
        // passes in chapter 1 are enough, and Show starts the count again.
        GameData.Instance.ChapterIndex = 0;
        gameSwitch.OnLevelPass();
        gameSwitch.OnLevelPass();
        Assert.False(gameSwitch.CanSwitch());
        GameData.Instance.ChapterIndex = 1;
        gameSwitch.OnLevelPass();
        gameSwitch.OnLevelPass();
        Assert.True(gameSwitch.CanSwitch());
        gameSwitch.Show();
        Assert.False(gameSwitch.CanSwitch());
    }

    static string PlayData(DateTime lastRefresh, int count) =>
        "{\"lastRefreshDate\":\"" + DateUtil.FormateDateTime(lastRefresh) + "\",\"nowCount\":" + count + ",\"finishGuid\":true}";

    [Fact]
    public void PlaysRefillOnceTheRefreshTimeHasPassedSinceTheLastOneWasUsed()
    {
        // Ping spent its last play 23 hours ago, so it is still locked. Link's 24.01 hours are
        // past the refresh time. Scroll has one play left from two days ago.
        PlayerPrefs.SetString("_ping_word_data", PlayData(DateTime.Now.AddHours(-23), 0));
        PlayerPrefs.SetString("_link_word_data", PlayData(DateTime.Now.AddHours(-24.01), 0));
        PlayerPrefs.SetString("_scroll_word_data", PlayData(DateTime.Now.AddDays(-2), 1));
        Boot();
        ExtraPlayPanel chooser = OpenChooser();
        ExtraPanelShowBtt ping = Card<ExtraPanelPingWordBtt>(), link = Card<ExtraPanelLinkPictureWordBtt>();
        Assert.True(ping.lockRoot.activeSelf);
        Assert.False(ping.countShow.gameObject.activeSelf);
        // 24 h minus the 23 h already passed leaves one hour; a few seconds have gone by, so the
        // clock reads 00:59:xx.
        Assert.StartsWith("00:59:", ping.timeTxt.text);
        Assert.False(link.lockRoot.activeSelf);
        // Link was refilled to 3 on boot, and the refill is saved as well.
        Assert.Equal(3, LinkPictureWordData.Data.nowCount);
        Assert.Contains("\"nowCount\":3", PlayerPrefs.GetString("_link_word_data"));

        // Two taps on a locked card: the chooser stays open and the count stays at 0.
        ping.OnPointerClick(null);
        ping.OnPointerClick(null);
        EngineLoop.Run(1f);
        Assert.True(chooser.gameObject.activeSelf);
        Assert.Equal(0, PingWordData.Data.nowCount);

        // The last play: its refresh time counts from now, not from the last refill two days ago.
        Card<ExtraPanelScrollWordBtt>().OnPointerClick(null);
        Card<ExtraPanelScrollWordBtt>().OnPointerClick(null);
        EngineLoop.Run(1f);
        Assert.Equal(0, ScrollWordData.Data.nowCount);
        // Leaves the mode through the paused panel's quit button, back to the start screen.
        PausedPanel.Instance.UIManager.OnButtonQuit();
        EngineLoop.Run(1f);
        OpenChooser();
        ExtraPanelShowBtt scroll = Card<ExtraPanelScrollWordBtt>();
        Assert.True(scroll.lockRoot.activeSelf);
        Assert.StartsWith("23:59:", scroll.timeTxt.text);
        AssertNoException();
    }

    // Presses the line's letter at from, moves over the letter at to (then back left of the first's middle), and lets go.
    static void Select(UIScrollLineWord line, int from, int to, bool back = false)
    {
        UIScrollLineAbc first = line.NowAbcs[from], last = line.NowAbcs[to];
        ((IPointerDownHandler)first).OnPointerDown(null);
        // Moves the pointer through Input.mousePosition and then steps one frame, so the line sees
        // the move in its own update; 0.75 of Width puts the pointer right of the last letter's
        // middle.
        Input.mousePosition = last.transform.position + new Vector3(last.Width * 0.75f, 0);
        EngineLoop.Step();
        if (back)
        {
            // 0.25 of Width lies left of the first letter's middle.
            Input.mousePosition = first.transform.position + new Vector3(first.Width * 0.25f, 0);
            EngineLoop.Step();
        }
        ((IPointerUpHandler)last).OnPointerUp(null);
    }

    static UIScrollLineWord Line(string word)
    {
        UIScrollWordPanel panel = UIScrollWordPanel.Instance;
        Assert.True(EngineLoop.RunUntil(() => panel.contentRoot.GetComponentsInChildren<UIScrollLineWord>().Any(l => l.designWord == word)));
        return panel.contentRoot.GetComponentsInChildren<UIScrollLineWord>().First(l => l.designWord == word);
    }

    [Fact]
    public void ScrollWordCountsTheWordsSelectedInTheRisingLinesAndPaysByTheirLength()
    {
        Enter<ExtraPanelScrollWordBtt>();
        UIScrollWordPanel panel = UIScrollWordPanel.Instance;
        Assert.True(panel.gameObject.activeSelf);
        Assert.False(panel.scroll);
        UIScrollLineWord cat = Line("CAT"), book = Line("BOOK");
        Select(cat, 2, 4);
        Select(book, 1, 4);
        // The words are listed in the order they were selected.
        Assert.Equal(new[] { "CAT", "BOOK" }, panel.selectedPanel.AllSelectedWords);
        // No AudioSource under LevelSounds may be looping while this mode is open.
        Assert.DoesNotContain(LevelSounds.Instance.GetComponentsInChildren<AudioSource>(), a => a.loop);

        UIScrollWordResultPanel result = panel.resultPanel;
        // Waits up to 60 seconds for the round to end and the payout text to be filled.
        Assert.True(EngineLoop.RunUntil(() => result.addGoldTxt.text != "", 60f));
        // 3 letters for CAT plus 4 for BOOK give +7.
        Assert.Equal("+7", result.addGoldTxt.text);
        EngineLoop.Run(1.5f);
        result.OkBtt();
        EngineLoop.Run(3f);
        Assert.Equal(107, Coins());
        // Entering spent one of the three plays, so 2/3 remain.
        Assert.Equal("2/3", result.playBttTxt.text);
        result.Quit();
        EngineLoop.Run(1f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(StartUIManager.Instance.gameObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void ScrollWordTakesOnlyDictionaryWordsOfThreeToSixLettersInUnusedLetters()
    {
        Enter<ExtraPanelScrollWordBtt>();
        UIScrollWordPanel panel = UIScrollWordPanel.Instance;
        UIScrollLineWord line = Line("CAT");
        // None of these four is taken. The first spans only two letters, and the last is dragged
        // back left of its first letter's middle before release.
        Select(line, 0, 1);
        Select(line, 0, 2);
        Select(line, 3, 5);
        Select(line, 2, 4, back: true);
        Assert.Empty(panel.selectedPanel.AllSelectedWords);
        Select(line, 2, 4);
        // This span covers slots 2 to 4, which CAT has already used, so it is refused.
        Select(line, 0, 5);
        Assert.Equal(new[] { "CAT" }, panel.selectedPanel.AllSelectedWords);
        // A letter used in an accepted word leaves its slot as null.
        Assert.Null(line.NowAbcs[2]);
        AssertNoException();
    }

    static PingLetterText[] Letters(PingWordContent content) => content.GetComponentsInChildren<PingLetterText>();

    // Drags a letter over another (they swap slots) and lets go.
    static void Drag(PingLetterText letter, PingLetterText over)
    {
        letter.OnPointerDown(null);
        ((IPointerEnterHandler)over).OnPointerEnter(null);
        letter.OnPointerUp(null);
    }

    // Brings each letter of the word into its slot by dragging it over the letter there.
    static void Spell(PingWordContent content)
    {
        string word = content.Word;
        // Only later slots are searched for the needed letter, because slots before i are already
        // right. Letters are read again on each pass because a swap changes their index. For "CAT"
        // laid out as "TAC": at i = 0 slot 0 holds T, so the C in slot 2 is dragged over it and
        // the two swap, giving "CAT".
        for (int i = 0; i < word.Length; i++)
        {
            PingLetterText[] letters = Letters(content);
            PingLetterText at = letters.First(l => l.index == i);
            if (at.Letter != word.Substring(i, 1))
            {
                Drag(letters.First(l => l.index > i && l.Letter == word.Substring(i, 1)), at);
            }
        }
    }

    static PingWordPanel PingWord()
    {
        PingWordPanel panel = PingWordPanel.Instance;
        // The board is ready for drags once input is enabled, a word is set and no word is flying.
        Assert.True(EngineLoop.RunUntil(() => UIEventSystem.EnableInput && panel.wordContent.Word != null && !panel.wordContent.controller.FlyingWord));
        return panel;
    }

    [Fact]
    public void PingWordCountsEachPairWordSpelledBeforeTheTimeRunsOutAndPaysPerWord()
    {
        Enter<ExtraPanelPingWordBtt>();
        PingWordPanel panel = PingWord();
        Assert.True(panel.timeBar.Active);
        string first = panel.wordContent.Word;
        // The word is taken from LinkPictureWordConfig's word list.
        Assert.Contains(LinkPictureWordConfig.Instance.allWords, w => w.name == first);
        Spell(panel.wordContent);
        Assert.True(EngineLoop.RunUntil(() => panel.wordContent.Word != first));
        Assert.Equal(1, panel.countShow.WordCount);

        PingWord();
        string second = panel.wordContent.Word;
        // Passing brings the next word without counting one.
        panel.Pass();
        Assert.True(EngineLoop.RunUntil(() => panel.wordContent.Word != second));
        Spell(PingWord().wordContent);
        PingWordResultPanel result = panel.resultPanel;
        Assert.True(EngineLoop.RunUntil(() => result.addGoldTxt.text != "", 40f));
        // Two words at 10 each give +20, and coins go from 100 to 120.
        Assert.Equal("+20", result.addGoldTxt.text);
        Assert.Equal("2", result.wordCountTxt.text);
        EngineLoop.Run(1.5f);
        result.OkBtt();
        EngineLoop.Run(3f);
        Assert.Equal(120, Coins());
        result.Quit();
        EngineLoop.Run(1f);
        Assert.True(StartUIManager.Instance.gameObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void PingWordAcceptsOnlyTheLettersInTheWordsOrder()
    {
        Enter<ExtraPanelPingWordBtt>();
        PingWordPanel panel = PingWord();
        PingWordContent content = panel.wordContent;
        string word = content.Word;
        // The letters start as the word's letters in another order.
        Assert.Equal(word.OrderBy(c => c), content.SpelledWord().OrderBy(c => c));
        Assert.NotEqual(word, content.SpelledWord());

        PingLetterText[] letters = Letters(content);
        PingLetterText a = letters.First(l => l.index == 0), b = letters.First(l => l.Letter != a.Letter);
        Drag(b, a);
        // If swapping the first letter with a different one happens to spell the word, it is
        // swapped back, so the board is never left spelled.
        if (content.SpelledWord() == word)
        {
            Drag(a, b);
        }
        Assert.Equal(0, panel.countShow.WordCount);
        Assert.False(content.controller.FlyingWord);

        Spell(content);
        // A completed word starts flying at once, before any loop time runs.
        Assert.True(content.controller.FlyingWord);
        // The pair's pictures go out before the next pair comes in.
        GameObject picture = panel.pictureGroup.leftImage.gameObject;
        Assert.True(EngineLoop.RunUntil(() => !picture.activeSelf));
        Assert.True(EngineLoop.RunUntil(() => picture.activeSelf));
        Assert.Equal(1, panel.countShow.WordCount);
        AssertNoException();
    }

    // Presses one, moves over the other, lets go.
    static void Link(Component from, Component to)
    {
        ((IPointerDownHandler)from).OnPointerDown(null);
        ((IPointerEnterHandler)to).OnPointerEnter(null);
        ((IPointerUpHandler)from).OnPointerUp(null);
    }

    static LinkPictureCom[] Pictures(LinkPictureWordPanel panel)
    {
        // Waits until the timer runs and the board holds at least one picture, which happens after
        // the ready tip.
        Assert.True(EngineLoop.RunUntil(() => panel.timeBar.Active && panel.contenPanel.GetComponentsInChildren<LinkPictureCom>().Length > 0));
        return panel.contenPanel.GetComponentsInChildren<LinkPictureCom>();
    }

    static LinkWord WordOf(LinkPictureWordPanel panel, LinkPictureCom picture) =>
        panel.contenPanel.GetComponentsInChildren<LinkWord>().First(w => w.Word == picture.Word);

    [Fact]
    public void LinkPictureCountsEachPictureLinkedToItsWordAndPaysPerLink()
    {
        Enter<ExtraPanelLinkPictureWordBtt>();
        LinkPictureWordPanel panel = LinkPictureWordPanel.Instance;
        Assert.True(panel.readyTip.activeSelf);
        Assert.False(panel.timeBar.Active);

        LinkPictureCom[] pictures = Pictures(panel);
        // The first board is fixed: these three words in this order.
        Assert.Equal(new[] { "RAINBOW", "STARFISH", "SUNFLOWER" }, pictures.Select(p => p.Word));
        foreach (LinkPictureCom picture in pictures)
        {
            Link(picture, WordOf(panel, picture));
        }
        Assert.Equal(3, panel.TotalWordCount);
        // The right tip shows and then hides before the next board comes in.
        Assert.True(EngineLoop.RunUntil(() => panel.rightTip.activeSelf));
        Assert.True(EngineLoop.RunUntil(() => !panel.rightTip.activeSelf));

        pictures = Pictures(panel);
        Assert.InRange(pictures.Length, 2, 4);
        Assert.DoesNotContain(pictures, p => p.hasLinked);
        // The words on the new board are exactly the words of its pictures, compared in sorted
        // order.
        Assert.Equal(pictures.Select(p => p.Word).OrderBy(w => w), panel.contenPanel.GetComponentsInChildren<LinkWord>().Select(w => w.Word).OrderBy(w => w));
        // Linking from the word to the picture counts as well.
        Link(WordOf(panel, pictures[0]), pictures[0]);
        LinkWordResultPanel result = panel.resultPanel;
        Assert.True(EngineLoop.RunUntil(() => result.addGoldTxt.text != "", 40f));
        // Four links in all, 3 on the first board and 1 here, at 2 each give +8, and coins reach
        // 108.
        Assert.Equal("+8", result.addGoldTxt.text);
        EngineLoop.Run(1.5f);
        result.OkBtt();
        EngineLoop.Run(3f);
        Assert.Equal(108, Coins());
        result.ContinuePlay();
        EngineLoop.Run(1f);
        // Entering took the plays from 3 to 2, and ContinuePlay spends another, leaving 1.
        Assert.Equal(1, LinkPictureWordData.Data.nowCount);
        Assert.True(panel.readyTip.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void LinkPictureEndsTheBoardOnAWrongLinkKeepingTheRightOnes()
    {
        Enter<ExtraPanelLinkPictureWordBtt>();
        LinkPictureWordPanel panel = LinkPictureWordPanel.Instance;
        LinkPictureCom[] pictures = Pictures(panel);
        LinkWord right = WordOf(panel, pictures[0]), wrong = WordOf(panel, pictures[1]);
        Link(right, pictures[0]);
        // Picture 0 is already linked and the right word is already used, so neither drag counts
        // and neither shows an error.
        Link(pictures[0], wrong);
        Link(pictures[1], right);
        Assert.Equal(1, panel.TotalWordCount);
        Assert.False(panel.errorTip.activeSelf);

        // The word of picture 1 dropped on picture 2 is a real mismatch: the count stays at 1, the
        // error tip shows and hides, and a fresh board with no links follows.
        Link(wrong, pictures[2]);
        Assert.Equal(1, panel.TotalWordCount);
        Assert.True(EngineLoop.RunUntil(() => panel.errorTip.activeSelf));
        Assert.True(EngineLoop.RunUntil(() => !panel.errorTip.activeSelf));
        Assert.DoesNotContain(Pictures(panel), p => p.hasLinked);
        AssertNoException();
    }
}

/*
 * Walks saved progress through passing levels, section and chapter ends, the chapter and level
 * lists, replays and the collection. It checks the gold, the Solved indices, the per-level keys in
 * PlayerPrefs, and which panels are shown. Tests seed progress with SavedProgress, open a level
 * with OpenLevel or ReplayLevel, win it with Pass and then call the win screen's handlers.
 * EngineLoop runs between steps so animations and panel moves finish before anything is asserted.
 * Sections and Rows reduce the chapter panel's flags and the level list's modes to comma-joined
 * strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{
    // From the boot with no daily pop-up, the start screen's Play opens the current level.
    private static CreateGameLevel OpenLevel()
    {
        BootWithoutDaily();
        StartUIManager.Instance.GetComponent<PlayButtonUIManager>().OnPlayButtonClick();
        EngineLoop.Run(2f);
        return CreateGameLevel.Instance;
    }

    private static GameObject PlayButton(string name) => PlayUIManager.Instance.transform.Find("Root/" + name).gameObject;

    // Spells every answer and waits for the win's buttons.
    private static void Pass(CreateGameLevel level)
    {
        // The answers are copied first, so changes to level.answers while spelling cannot break
        // the loop.
        foreach (string answer in level.answers.ToList()) Spell(answer);
        // RunUntil gives up after ten seconds and returns false, which fails the assertion.
        Assert.True(EngineLoop.RunUntil(() => PlayUIManager.Instance.isWinEnd, 10f));
    }

    // With the first section passed, the chapter panel opens its level list and a solved level plays again.
    private static CreateGameLevel ReplayLevel(int index)
    {
        // Progress sits at chapter 0, section 1, level 0, with a finish value of 2, so all of
        // section 0 counts as solved.
        SavedProgress(0, 1, 0, 2);
        Boot();
        ChapterUIPanel.Instance.ShowFromRight(true);
        EngineLoop.Run(1f);
        Click(ChapterUIPanel.Instance.NowChapters[0].Sections[0]);
        EngineLoop.Run(1f);
        // The index picks a level button of section 0 in list order.
        LevelUIManager.Instance.GetComponentsInChildren<LevelButton>()[index].GetComponent<Button>().onClick.Invoke();
        EngineLoop.Run(2f);
        return CreateGameLevel.Instance;
    }

    /// <summary>
    /// The section flags are read as sprite names across all chapters, in order.
    /// </summary>
    private static string Sections() =>
        string.Join(",", ChapterUIPanel.Instance.NowChapters.SelectMany(c => c.Sections).Select(b => b.flagImg.sprite.name));

    private static string Rows() =>
        string.Join(",", LevelUIManager.Instance.GetComponentsInChildren<LevelButton>().Select(b => b.mode));

    /// <summary>
    /// The click goes straight to the section button's handler.
    /// </summary>
    private static void Click(ChapterUISectionBtt section) => ((IPointerClickHandler)section).OnPointerClick(new PointerEventData(null));

    [Fact]
    public void PassingALevelSavesProgressAndNextPlaysTheNext()
    {
        CreateGameLevel level = OpenLevel();

        Pass(level);
        Assert.Equal("Next", PlayButton("NextButton").transform.Find("Text").GetComponent<Text>().text);
        // Passing level 0-0-0 moves the saved level index to 1 and sets the finish value to 0.
        Assert.Equal(1, PlayerPrefs.GetInt("SolvedLevelIndex"));
        Assert.Equal(0, PlayerPrefs.GetInt("_Finish_lv_value_key"));
        // The State keys use the same chapter-section-level prefix: 000 is now solved, and 001 is
        // not yet.
        Assert.Equal("solved", PlayerPrefs.GetString("000State"));
        Assert.Equal("notSolved", PlayerPrefs.GetString("001State"));
        // An ordinary level pays no gold.
        Assert.Equal(100, GameData.Instance.GetGoldValue());

        // Passing false takes the plain Next path to level 0-0-1, whose answers are ATE, EAT and
        // TEA.
        level.OnButtonNextAnimation(false);
        EngineLoop.Run(3f);
        Assert.Equal(new[] { "ATE", "EAT", "TEA" }, level.answers);
        Assert.Equal(1, GameData.Instance.LevelIndex);
        Assert.False(level.isPassGame);
        Assert.False(PlayButton("NextButton").activeSelf);
        // The faded grid squares come back fully opaque on the new level.
        Assert.All(level.aniMap, s => Assert.Equal(1f, s.GetComponent<Image>().color.a));
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ThePlus50VideoComesAfterTheConfiguredWinsAndPaysWhenWatched()
    {
        CreateGameLevel level = ReplayLevel(0);
        // The replayed levels are won GoldAdsDelay times in a row; only the last win should show
        // the video button.
        for (int win = 1; win <= SDKInfo.Inst._AdsInfos.GoldAdsDelay; win++)
        {
            // After the first win, Next moves on before the level is spelled again.
            if (win > 1)
            {
                level.OnButtonNextAnimation(false);
                EngineLoop.Run(3f);
            }
            foreach (string answer in level.answers.ToList()) Spell(answer);
            Assert.True(EngineLoop.RunUntil(() => PlayButton("NextButton").activeSelf, 10f));
            EngineLoop.Run(1f);
            Assert.Equal(win == SDKInfo.Inst._AdsInfos.GoldAdsDelay, PlayButton("GoldAdsButton").activeSelf);
        }

        // The video is opened, then Watch(true) completes it, which pays GoldAdsRewards and hides
        // the button.
        level.OnGoldAdsButtonClick();
        EngineLoop.Step();
        Watch(true);
        EngineLoop.Run(2f);
        Assert.Equal(100 + SDKInfo.Inst._AdsInfos.GoldAdsRewards, GameData.Instance.GetGoldValue());
        Assert.False(PlayButton("GoldAdsButton").activeSelf);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ASectionEndPaysItsRewardDoubledByAVideoAndShowsTheChapters()
    {
        // Progress sits on level 0-0-2, the last of section 0, so passing it ends the section.
        SavedProgress(0, 0, 2, 1);
        CreateGameLevel level = OpenLevel();

        Pass(level);
        Assert.Equal("Claim", PlayButton("NextButton").transform.Find("Text").GetComponent<Text>().text);
        Assert.True(PlayButton("AdsButton").activeSelf);
        // The section end moves the saved indices to section 1, level 0.
        Assert.Equal(new[] { 0, 1, 0 }, new[] { PlayerPrefs.GetInt("SolvedChapterIndex"), PlayerPrefs.GetInt("SolvedSectionIndex"), PlayerPrefs.GetInt("SolvedLevelIndex") });

        // Passing true takes the video path; once the video is watched, the section reward is paid
        // twice.
        level.OnButtonNextAnimation(true);
        EngineLoop.Step();
        Watch(true);
        // The wait lasts until the play screen is hidden and the chapter panel has taken over.
        Assert.True(EngineLoop.RunUntil(() => !PlayUIManager.Instance.gameObject.activeSelf));
        Assert.Equal(100 + 2 * GameInitConfig.Instance.sectionFinishReward, GameData.Instance.GetGoldValue());
        Assert.True(ChapterUIPanel.Instance.gameObject.activeInHierarchy);
        // The finished section first shows as it was, then turns solved as the next one opens.
        Assert.Equal("noSovledFlag,lockFlag,lockFlag", Sections());
        EngineLoop.Run(2f);
        Assert.Equal("sovledFlag,noSovledFlag,lockFlag", Sections());
        // Input is enabled again once the panel moves are done.
        Assert.True(UIEventSystem.EnableInput);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AChapterEndPaysItsRewardAndShowsTheChapterClear()
    {
        // Level 0-1-1 ends chapter 0, so passing it leads to the chapter reward.
        SavedProgress(0, 1, 1, 100);
        CreateGameLevel level = OpenLevel();
        Pass(level);
        int gold = GameData.Instance.GetGoldValue();

        level.OnButtonNextAnimation(false);
        EngineLoop.Run(4f);
        Assert.Equal(gold + GameInitConfig.Instance.chapterFinishReward, GameData.Instance.GetGoldValue());
        // The solved level now points at the first level of chapter 1.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { GameData.Instance.solvedLevel.ChapterIndex, GameData.Instance.solvedLevel.SectionIndex, GameData.Instance.solvedLevel.LevelIndex });
        ThemeClearUIManager clear = ThemeClearUIManager.Instance;
        Assert.True(clear.gameObject.activeInHierarchy);
        Assert.Equal(0, clear.ChapterIndex);
        // The chapter clear screen shows chapter 0's collection picture.
        Assert.Equal("Collection001", clear.CollectionImage.GetComponent<Image>().sprite.name);
        Assert.True(ChapterUIPanel.Instance.gameObject.activeInHierarchy);

        // Escape closes only the chapter clear: the chapters stay, with nothing logged.
        int logged = Debug.logs.Count;
        PressEscape();
        EngineLoop.Run(1f);
        Assert.Empty(Debug.logs.Skip(logged));
        // By Unity's convention a destroyed object converts to false, so this checks that the
        // clear screen was destroyed, not just hidden.
        Assert.False(clear);
        Assert.True(ChapterUIPanel.Instance.gameObject.activeInHierarchy);
        Assert.Equal("sovledFlag,sovledFlag,noSovledFlag", Sections());
        // Only the finished chapter shows its clear image.
        Assert.True(ChapterUIPanel.Instance.NowChapters[0].head.clearImg.gameObject.activeSelf);
        Assert.False(ChapterUIPanel.Instance.NowChapters[1].head.clearImg.gameObject.activeSelf);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void TheChapterPanelOpensASectionsLevelsAndALevelPlaysIt()
    {
        SavedProgress(0, 1, 0, 2);
        Boot();
        ChapterUIPanel chapters = ChapterUIPanel.Instance;
        chapters.ShowFromRight(true);
        EngineLoop.Run(1f);
        Assert.Equal("sovledFlag,noSovledFlag,lockFlag", Sections());

        // Chapter 1 is locked, so clicking its section opens no level list.
        Click(chapters.NowChapters[1].Sections[0]);
        EngineLoop.Run(1f);
        Assert.False(LevelUIManager.Instance.gameObject.activeSelf);

        Click(chapters.NowChapters[0].Sections[1]);
        EngineLoop.Run(1f);
        Assert.True(LevelUIManager.Instance.gameObject.activeInHierarchy);
        Assert.False(chapters.gameObject.activeSelf);
        Assert.Equal("MORNING", CommonUIManager.Instance.titleText.txt.text);
        // In section 1, level 0 is open but unsolved and level 1 is locked.
        Assert.Equal("NoSolved,Lock", Rows());

        CommonUIManager.Instance.returnBtt.OnReturnButtonClick();
        EngineLoop.Run(1f);
        Click(chapters.NowChapters[0].Sections[0]);
        EngineLoop.Run(1f);
        // Every level of the passed section 0 lists as solved.
        Assert.Equal("Solved,Solved,Solved", Rows());

        LevelUIManager.Instance.GetComponentsInChildren<LevelButton>()[1].GetComponent<Button>().onClick.Invoke();
        EngineLoop.Run(2f);
        Assert.False(LevelUIManager.Instance.gameObject.activeSelf);
        Assert.True(PlayUIManager.Instance.gameObject.activeInHierarchy);
        Assert.Equal(new[] { "ATE", "EAT", "TEA" }, CreateGameLevel.Instance.answers);
        // The title names the level being played; it differs from the section title shown in the
        // list.
        Assert.Equal("DAWN 2", CommonUIManager.Instance.titleText.txt.text);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ALaterSectionOfTheChapterListsItsLevelsLocked()
    {
        // The developer console puts progress back to the first section while a level of the second is open.
        SavedProgress(0, 1, 0, 2);
        OpenLevel();
        InputField section = Object.Instantiate(Resources.Load<InputField>("TestConsole/Section"));
        section.text = "1";
        // The console input moves the section back to 1 while level 0-1-0 is still on screen.
        TestConsole.Instance.OnChapterSetionLevelChange(TestConsole.TYPE_SECTION, section);
        PausedPanel.Instance.UIManager.OnButtonQuit();
        EngineLoop.Run(1.5f);
        Assert.True(LevelUIManager.Instance.gameObject.activeInHierarchy);
        Assert.Equal("Lock,Lock", Rows());
        // Every listed level is locked, with its button disabled.
        Assert.All(LevelUIManager.Instance.GetComponentsInChildren<LevelButton>(), b => Assert.False(b.GetComponent<Button>().enabled));
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void BackLeadsFromALevelToTheChaptersAndOnToTheStart()
    {
        SavedProgress(0, 1, 0, 2);
        OpenLevel();
        // Quitting from the pause menu returns to the level list of the open section.
        PausedPanel.Instance.UIManager.OnButtonQuit();
        EngineLoop.Run(1.5f);
        Assert.False(PlayUIManager.Instance.gameObject.activeSelf);
        Assert.True(LevelUIManager.Instance.gameObject.activeInHierarchy);
        ReturnButton back = CommonUIManager.Instance.returnBtt;
        Assert.True(back.gameObject.activeSelf);

        back.OnReturnButtonClick();
        EngineLoop.Run(1f);
        Assert.False(LevelUIManager.Instance.gameObject.activeSelf);
        Assert.True(ChapterUIPanel.Instance.gameObject.activeInHierarchy);
        // One step back reaches the chapters, and the return button switches to chapter mode.
        Assert.Equal(ReturnMode.ChapterMode, back.ReturnMode);
        Assert.Equal("SUNRISE", CommonUIManager.Instance.titleText.txt.text);

        back.OnReturnButtonClick();
        EngineLoop.Run(1f);
        Assert.False(ChapterUIPanel.Instance.gameObject.activeSelf);
        Assert.True(StartUIManager.Instance.gameObject.activeInHierarchy);
        Assert.False(back.gameObject.activeSelf);
        // On the start screen the return button is gone and the settings button is back.
        Assert.True(CommonUIManager.Instance.setBtt.gameObject.activeSelf);
        Assert.True(UIEventSystem.EnableInput);

        StartUIManager.Instance.GetComponent<PlayButtonUIManager>().OnPlayButtonClick();
        EngineLoop.Run(2f);
        Assert.True(PlayUIManager.Instance.gameObject.activeInHierarchy);
        // Play opens the saved current level, 0-1-0.
        Assert.Equal(new[] { "ART", "RAT", "TAR", "RATE", "TEAR" }, CreateGameLevel.Instance.answers);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void TheCollectionShowsFinishedChaptersInColour()
    {
        // Progress at chapter 1 means chapter 0 counts as finished, so only its collection item is
        // in colour.
        SavedProgress(1, 0, 0, 101);
        BootWithoutDaily();
        StartUIManager.Instance.GetComponent<Collection>().OnButtonClick();
        EngineLoop.Run(1f);
        CollectionUIManager collection = CollectionUIManager.Instance;
        Assert.True(collection.Scaler.activeInHierarchy);
        Assert.True(collection.isCollection);
        Image[] items = collection.Scaler.GetComponentsInChildren<CollectionText>().Select(t => t.GetComponent<Image>()).ToArray();
        Assert.Equal(new[] { "Collection001", "Collection002" }, items.Select(i => i.sprite.name));
        Assert.Equal(new[] { collection.solvedColor, collection.notSolvedColor }, items.Select(i => i.color));

        collection.CloseButtonClick(true);
        EngineLoop.Run(1f);
        Assert.False(collection.gameObject.activeSelf);
        Assert.False(collection.isCollection);

        // Escape closes only the collection: the start screen stays, with no quit dialog.
        StartUIManager.Instance.GetComponent<Collection>().OnButtonClick();
        EngineLoop.Run(1f);
        PressEscape();
        Assert.False(collection.gameObject.activeSelf);
        Assert.True(StartUIManager.Instance.gameObject.activeSelf);
        // Escape closes only the collection, and the start screen stays in its Show mode.
        Assert.Equal("Show", StartUIManager.Instance.mode);

        new GameObject().AddComponent<GoBackScene>().OnButtonClick();
        EngineLoop.Step();
        // GoBackScene loads the chapter scene.
        Assert.Equal("ChapterScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ReplayingAnEarlierLevelNeitherMovesProgressNorPaysAgain()
    {
        // Replaying level 0-0-2 while progress is further on.
        CreateGameLevel level = ReplayLevel(2);

        Pass(level);
        Assert.Equal("Next", PlayButton("NextButton").transform.Find("Text").GetComponent<Text>().text);
        level.OnButtonNextAnimation(false);
        EngineLoop.Run(3f);
        // A replay pays nothing and moves neither the finish value nor the saved indices.
        Assert.Equal(100, GameData.Instance.GetGoldValue());
        Assert.Equal(2, GameData.Instance.FinishLvValue);
        Assert.Equal(new[] { 0, 1, 0 }, new[] { PlayerPrefs.GetInt("SolvedChapterIndex"), PlayerPrefs.GetInt("SolvedSectionIndex"), PlayerPrefs.GetInt("SolvedLevelIndex") });
        Assert.True(PlayUIManager.Instance.gameObject.activeSelf);
        // Next still plays on, here into 0-1-0.
        Assert.Equal(new[] { "ART", "RAT", "TAR", "RATE", "TEAR" }, level.answers);
    }

    [Fact]
    public void PassingTheLastLevelLeavesEveryLevelSolved()
    {
        // Level and section values are ordered so that 99 of either still comes below the next
        // section or chapter.
        Assert.True(RuntimeSolvedLevelData.GetValue(0, 0, 99) < RuntimeSolvedLevelData.GetValue(0, 1, 0));
        Assert.True(RuntimeSolvedLevelData.GetValue(0, 99, 99) < RuntimeSolvedLevelData.GetValue(1, 0, 0));
        // The seeded finish value 10001 is one below the last level's 10002, so the opened level
        // is the last one.
        SavedProgress(1, 0, 2, 10001);
        CreateGameLevel level = OpenLevel();
        Assert.Equal(10002, GameData.Instance.GetLastLvValue());
        Pass(level);
        Assert.Equal("Claim", PlayButton("NextButton").transform.Find("Text").GetComponent<Text>().text);

        level.OnButtonNextAnimation(false);
        EngineLoop.Run(4f);
        Assert.Equal(100 + GameInitConfig.Instance.chapterFinishReward, GameData.Instance.GetGoldValue());
        // Passing the last level stores its own value as the finish value, and no later level
        // opens.
        Assert.Equal(10002, PlayerPrefs.GetInt("_Finish_lv_value_key"));
        Assert.Equal(1, ThemeClearUIManager.Instance.ChapterIndex);
        ThemeClearUIManager.Instance.OnButtonClose();
        EngineLoop.Run(2f);
        Assert.Equal("sovledFlag,sovledFlag,sovledFlag", Sections());

        NewStart();
        Boot();
        ChapterUIPanel.Instance.ShowFromRight(true);
        EngineLoop.Run(1f);
        // After a restart every section and every chapter still shows as solved.
        Assert.Equal("sovledFlag,sovledFlag,sovledFlag", Sections());
        Assert.All(ChapterUIPanel.Instance.NowChapters, c => Assert.True(c.head.clearImg.gameObject.activeSelf));
        Click(ChapterUIPanel.Instance.NowChapters[1].Sections[0]);
        EngineLoop.Run(1f);
        Assert.Equal("Solved,Solved,Solved", Rows());
    }

    [Fact]
    public void FlyingCoinsAndFadingSquaresEndOnceTheLastIsDone()
    {
        CreateGameLevel level = OpenLevel();
        GameData data = GameData.Instance;
        var goldAtEnd = new List<int>();
        // Each count of flying coins adds exactly that many gold, and the callback runs only after
        // the last coin lands.
        foreach (int count in new[] { 1, 25 })
        {
            int before = data.GetGoldValue();
            level.DoCreateFlyCoins(false, null, Vector3.zero, () => goldAtEnd.Add(data.GetGoldValue() - before), count);
            EngineLoop.Run(2f);
        }
        Assert.Equal(new[] { 1, 25 }, goldAtEnd);

        // The prefab's fade-out curve; a blank curve would leave the squares as they are.
        PlayUIManager.Instance.AreaHideCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        var fadedAtEnd = new List<bool>();
        List<GameObject> squares = level.aniMap;
        // The callback checks that every square has faded to zero alpha by the time it runs.
        level.onDisableAniMap(true, () => fadedAtEnd.Add(squares.All(s => s.GetComponent<Image>().color.a == 0f)));
        EngineLoop.Run(2f);
        // A single square still has to reach the callback once its fade ends.
        level.aniMap = squares.Take(1).ToList();
        level.onDisableAniMap(true, () => fadedAtEnd.Add(true));
        EngineLoop.Run(2f);
        Assert.Equal(new[] { true, true }, fadedAtEnd);
    }
}

/*
 * Tests the word dictionary from the start-screen button and from a level's win screen. Get reads
 * private fields by reflection, and Words and Tabs turn the open canvas into plain strings. Other
 * tests call the GameData statics directly to check solved-word counts, new-word marks and gift
 * thresholds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DictionaryTests : GameTest
{
    /// <summary>
    /// GetField looks only at the runtime type, so a private field declared on a base class is not
    /// found and the call throws.
    /// </summary>
    static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    static void Solve(params string[] words)
    {
        // This adds words straight through GameData, with no level being played.
        foreach (string w in words) GameData.Dic_AddSolvedWord(w);
    }

    // Spells the words and waits for the win's buttons.
    static void Win(params string[] words)
    {
        foreach (string w in words) Spell(w);
        // RunUntil returns false if isWinEnd does not turn true within 10 seconds, which fails the
        // assert.
        Assert.True(EngineLoop.RunUntil(() => PlayUIManager.Instance.isWinEnd, 10f));
    }

    static DictionaryButton StartButton() => Get<GameObject>(StartUIManager.Instance, "Dictinary_Button").GetComponent<DictionaryButton>();

    // The start screen's dictionary button, tapped.
    static DictionaryCanvas OpenFromStart()
    {
        StartButton().OnButtonClick();
        EngineLoop.Run(2f);
        return Object.FindObjectOfType<DictionaryCanvas>();
    }

    static void Close(DictionaryCanvas dic)
    {
        dic.OnCloseBttClick();
        EngineLoop.Run(1f);
        Assert.Null(Object.FindObjectOfType<DictionaryCanvas>());
    }

    // The shown words of the open dictionary, locked ones ("????") left out: "new:" marks a new one.
    static string[] Words(DictionaryCanvas dic) => Get<List<Dic_Word>>(dic, "_wordsList")
        .Select(w => (Get<GameObject[]>(w, "_go_newTags")[0].activeSelf ? "new:" : "") + Get<Text>(w, "_textWord").text).Where(w => w != "????").ToArray();

    /// <summary>
    /// A hidden tab shows as "-", and the selected tab, scaled above 1.1, gets a "*".
    /// </summary>
    static string[] Tabs(DictionaryCanvas dic) => Get<Dic_Tags[]>(dic, "_tagManagers")
        .Select(t => !t.gameObject.activeSelf ? "-" : Get<Text>(t, "_textHead").text + (t.transform.localScale.x > 1.1f ? "*" : "")).ToArray();

    [Fact]
    public void TheStartScreenButtonShowsSolvedWordsAndTheReadyGiftPaysOnce()
    {
        CreateGameLevel level = OpenLevel();
        // Two levels are won, so five words are solved: CAT and ACT, then ATE, EAT and TEA.
        Win("CAT", "ACT");
        level.OnButtonNextAnimation(false);
        EngineLoop.Run(3f);
        Win("ATE", "EAT", "TEA");
        NewStart();
        Boot();
        Assert.True(Get<GameObject>(StartButton(), "_tag").activeSelf);

        DictionaryCanvas dic = OpenFromStart();
        // The A tab opens first. It has 13 slots, 2 of them solved and still marked new.
        Assert.Equal(new[] { "A*", "B", "C", "D", "E", "F" }, Tabs(dic));
        Assert.Equal(new[] { "new:act", "new:ate" }, Words(dic));
        Assert.Equal(13, Get<List<Dic_Word>>(dic, "_wordsList").Count);
        Assert.Equal("2/13", Get<Text>(dic, "_text_Count").text);
        // Five solved words out of 212 fill the bar above a 0.006 base.
        Assert.Equal(0.006f + 0.994f * 5 / 212, Get<Image>(dic, "_processBar").fillAmount, 5);
        Transform ui = Get<RectTransform>(dic, "_dictionaryUI");
        // The locked gift shows 15, the next gift's word count.
        Assert.Equal("15", ui.Find("Prefab_giftLock(Clone)").GetComponentInChildren<Text>().text);

        int gold = GameData.Instance.GetGoldValue();
        Object.FindObjectOfType<Dic_GiftOpen>().OnClick();
        EngineLoop.Run(1f);
        SpineRewardManager reward = Object.FindObjectOfType<SpineRewardManager>();
        // The first gift, due at 5 words, pays 20 gold.
        Assert.Equal("Gold x20", Get<Text>(reward, "Text_Reward").text);
        reward.OnButtonClick(0);
        reward.OnButtonClick(0);
        EngineLoop.Run(3f);
        Assert.Equal(gold + 20, GameData.Instance.GetGoldValue());
        Assert.Null(Object.FindObjectOfType<Dic_GiftOpen>());
        // Tab 4 is E, where EAT is still new.
        dic.OnTagClick(4);
        EngineLoop.Run(1f);
        Assert.Equal(new[] { "new:eat" }, Words(dic));
        Close(dic);

        // After a restart the start button's tag is gone and the dictionary reopens on E, where
        // EAT is no longer new. The gift is not offered again, so gold stays the same.
        NewStart();
        Boot();
        Assert.False(Get<GameObject>(StartButton(), "_tag").activeSelf);
        dic = OpenFromStart();
        Assert.Equal(new[] { "A", "B", "C", "D", "E*", "F" }, Tabs(dic));
        Assert.Equal(new[] { "eat" }, Words(dic));
        Assert.Null(Object.FindObjectOfType<Dic_GiftOpen>());
        Assert.Equal(gold + 20, GameData.Instance.GetGoldValue());
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    [Fact]
    public void ASectionsWinScreenButtonOpensTheTabChosenBefore()
    {
        SavedProgress(0, 0, 2, 1);
        Boot();
        DictionaryCanvas dic = OpenFromStart();
        // Each change moves the tabs on by six letters, so two changes go from A–F to M–R, and tab
        // 3 is P.
        dic.OnChangeButtonClick(1);
        EngineLoop.Run(1f);
        dic.OnChangeButtonClick(1);
        EngineLoop.Run(1f);
        dic.OnTagClick(3);
        EngineLoop.Run(1f);
        Assert.Equal(new[] { "M", "N", "O", "P*", "Q", "R" }, Tabs(dic));
        Close(dic);

        StartUIManager.Instance.GetComponent<PlayButtonUIManager>().OnPlayButtonClick();
        EngineLoop.Run(2f);
        CreateGameLevel level = CreateGameLevel.Instance;
        // Spelling every answer wins the level and shows the win screen's dictionary button.
        Win(level.answers.ToArray());
        Assert.True(Get<GameObject>(level, "Dic_Button").activeSelf);
        level.OnDictionaryButtonClick();
        EngineLoop.Run(2f);
        dic = Object.FindObjectOfType<DictionaryCanvas>();
        Assert.Equal(new[] { "M", "N", "O", "P*", "Q", "R" }, Tabs(dic));
        // The canvas opens on the P tab chosen earlier. POST and POT are new, 2 of the tab's 26
        // words.
        Assert.Equal(new[] { "new:post", "new:pot" }, Words(dic));
        Assert.Equal("2/26", Get<Text>(dic, "_text_Count").text);
        Assert.Equal(new[] { -40f, -40f }, Get<RectTransform[]>(dic, "_changeButtons").Select(b => b.anchoredPosition.x));
        Close(dic);

        // Once seen, the words open again without the new mark.
        level.OnDictionaryButtonClick();
        EngineLoop.Run(2f);
        Assert.Equal(new[] { "post", "pot" }, Words(Object.FindObjectOfType<DictionaryCanvas>()));
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    /// <summary>
    /// Returns an empty array when no entry has this head.
    /// </summary>
    static string[] NewWords(string head)
    {
        DictionaryItems item = GameData.Dic_GameDictionary._NewSolvedWordsAssets.Find(i => i._Head == head);
        return item == null ? new string[0] : item._Words.ToArray();
    }

    [Fact]
    public void SolvedWordsCountOnceAndStayNewUntilSeen()
    {
        PlayerPrefs.SetString("Dic_SolvedWordsInDic", "|CAT|HAT");
        PlayerPrefs.SetString("Dic_NewSolvedWordsInDic", "|HAT");
        // The repeated ACT and the already-saved CAT are skipped, so only ACT is added. The total
        // becomes 3, and the new words are HAT and ACT.
        Solve("ACT", "CAT", "ACT");
        Assert.Equal(3, GameData.Dic_TotalSolvedWords);
        Assert.Equal(2, GameData.Dic_TotalNewSolvedWords);
        Assert.Equal("|CAT|HAT|ACT", GameData.Dic_SolvedWordsInDic);
        Assert.Equal(new[] { "hat" }, NewWords("H"));
        Assert.Empty(NewWords("C"));

        // Clearing the current tab's new words empties A but leaves HAT, so one new word remains.
        GameData.CleanNewSolvedWordOfCurrent();
        Assert.Empty(NewWords("A"));
        Assert.Equal(1, GameData.Dic_TotalNewSolvedWords);
        Solve("ATE");
        Assert.Equal(new[] { "ate" }, NewWords("A"));
        // Solved words are stored in lower case, in the order they were solved.
        Assert.Equal(new[] { "act", "ate" }, GameData.Dic_GameDictionary._SolvedWordsAssets[0]._Words);

        // Clearing all new words empties the new list but keeps all 4 solved words.
        GameData.CleanNewSolvedWord();
        Assert.Equal(0, GameData.Dic_TotalNewSolvedWords);
        Assert.Equal("", GameData.Dic_NewSolvedWordsInDic);
        Assert.Equal(4, GameData.Dic_TotalSolvedWords);
    }

    [Fact]
    public void GiftsComeAtTheConfiguredCountsAndPayInTurn()
    {
        string[] words = GameData.Dic_GameDictionary._DictionaryAssets.SelectMany(i => i._Words).ToArray();
        Solve(words.Take(4).ToArray());
        Assert.Empty(GameData.Dic_GiftReadyList);
        // With 4 words solved no gift is ready, and the next one comes at 5.
        Assert.Equal(5, GameData.Dic_NextGiftCount);
        Solve(words.Skip(4).Take(27).ToArray());
        // With 31 words, the gifts at 5, 15 and 30 are ready and the next comes at 50. The first
        // gift pays 20.
        Assert.Equal(new[] { 5, 15, 30 }, GameData.Dic_GiftReadyList);
        Assert.Equal(50, GameData.Dic_NextGiftCount);
        Assert.Equal((20, 5), (GameData.Dic_CurrentGiftGold, GameData.Dic_CurrentGiftCount));

        // Setting the open count to 15 leaves only 30 ready, and the current gift becomes 40 gold
        // at 15.
        GameData.Dic_GiftOpenCount = 15;
        Assert.Equal(new[] { 30 }, GameData.Dic_GiftReadyList);
        Assert.Equal((40, 15), (GameData.Dic_CurrentGiftGold, GameData.Dic_CurrentGiftCount));
        // An open count of 80 reaches beyond every ready gift; the current gift stays at 60 gold
        // for 30.
        GameData.Dic_GiftOpenCount = 80;
        Assert.Equal((60, 30), (GameData.Dic_CurrentGiftGold, GameData.Dic_CurrentGiftCount));
        // Solving every remaining word readies 110 through 200 in steps of 30, and the next count
        // is the total of 212.
        Solve(words.Skip(31).ToArray());
        Assert.Equal(new[] { 110, 140, 170, 200 }, GameData.Dic_GiftReadyList);
        Assert.Equal(212, GameData.Dic_NextGiftCount);
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DictionaryTests : GameTest
{
    // The inspector's wiring of the button and the dictionary prefab: two page buttons, six tabs
    // with their two colours, the gift prefab carrying Dic_GiftOpen, and the word cell's "new" mark.
    static DictionaryButton Button()
    {
        DictionaryCanvas canvas = Resources.Load<DictionaryCanvas>("DictionaryCanvas");
        Transform t = canvas.transform;
        Wire(canvas, "_changeButtons", new[] { (RectTransform)t.Find("Prev"), (RectTransform)t.Find("Next") });
        Wire(canvas, "_tagManagers", Enumerable.Range(0, 6).Select(i =>
        {
            Dic_Tags tag = t.Find("Tag" + i).GetComponent<Dic_Tags>();
            Wire(tag, "_colorTag", new[] { Color.white, Color.red });
            Wire(tag, "_colorText", new[] { Color.black, Color.yellow });
            return tag;
        }).ToArray());
        Wire(canvas, "Prefab_giftOpen", Resources.Load<Dic_GiftOpen>("Dic_GiftOpen").gameObject);
        Dic_Word word = Resources.Load<Dic_Word>("Effects/Dic_Word");
        Wire(word, "_go_newTags", new[] { word.transform.Find("New").gameObject });
        DictionaryButton button = Resources.Load<DictionaryButton>("DictionaryButton");
        Wire(button, "DictionaryPrefab", canvas.gameObject);
        return Object.Instantiate(button);
    }

    static void Wire(object target, string field, object value) => Member(target, field).SetValue(target, value);

    static T Get<T>(object target, string field) => (T)Member(target, field).GetValue(target);

    static FieldInfo Member(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

    static void Solve(params string[] words)
    {
        foreach (string w in words) GameData.Dic_AddSolvedWord(w);
    }

    // The shown words of the open dictionary: "new:" marks a new one; "????" is a locked one.
    static string[] Words(DictionaryCanvas dic) => Get<List<Dic_Word>>(dic, "_wordsList")
        .Select(w => (w.transform.Find("New").gameObject.activeSelf ? "new:" : "") + Get<Text>(w, "_textWord").text).ToArray();

    static string[] Tabs(DictionaryCanvas dic) => Get<Dic_Tags[]>(dic, "_tagManagers")
        .Select(t => !t.gameObject.activeSelf ? "-" : Get<Text>(t, "_textHead").text + (t.transform.localScale.x > 1.1f ? "*" : "")).ToArray();

    [Fact]
    public void OpeningShowsWordsAndBarAndTheReadyGiftPaysItsGold()
    {
        Boot();
        Solve("CAT", "ACT", "ATE", "EAT", "TEA");
        DictionaryButton button = Button();
        EngineLoop.Run(4f);
        Image tag = Get<GameObject>(button, "_tag").GetComponent<Image>();
        Assert.True(tag.gameObject.activeSelf);
        Assert.Equal("Material_Shine(Clone)", tag.material.name);

        button.OnButtonClick();
        EngineLoop.Run(2f);
        DictionaryCanvas dic = Object.FindObjectOfType<DictionaryCanvas>();
        Assert.Equal(new[] { "A*", "B", "C", "D", "E", "F" }, Tabs(dic));
        string[] a = Words(dic);
        Assert.Equal(13, a.Length);
        Assert.Equal(new[] { "new:act", "new:ate" }, a.Where(w => w != "????"));
        Assert.Equal("2/13", Get<Text>(dic, "_text_Count").text);
        Assert.Equal(0.006f + 0.994f * 5 / 212, Get<Image>(dic, "_processBar").fillAmount, 5);
        Transform ui = Get<RectTransform>(dic, "_dictionaryUI");
        Assert.Equal("15", ui.Find("Prefab_giftLock(Clone)").GetComponentInChildren<Text>().text);

        int gold = GameData.Instance.GetGoldValue();
        Object.FindObjectOfType<Dic_GiftOpen>().OnClick();
        EngineLoop.Run(1f);
        SpineRewardManager reward = Object.FindObjectOfType<SpineRewardManager>();
        Assert.Equal("Gold x20", Get<Text>(reward, "Text_Reward").text);
        reward.OnButtonClick(0);
        EngineLoop.Run(3f);
        Assert.Equal(gold + 20, GameData.Instance.GetGoldValue());
        Assert.Equal(5, GameData.Dic_GiftOpenCount);
        Assert.Empty(GameData.Dic_GiftReadyList);
        EngineLoop.Run(8f);
        Assert.False(tag.gameObject.activeSelf);
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    [Fact]
    public void TabsShowTheirWordsAndTheChosenTabIsKept()
    {
        Boot();
        Solve("HAT", "HEAT", "EAT");
        DictionaryButton button = Button();
        button.OnButtonClick();
        EngineLoop.Run(2f);
        DictionaryCanvas dic = Object.FindObjectOfType<DictionaryCanvas>();
        dic.OnTagClick(4);
        EngineLoop.Run(1f);
        Assert.Equal(new[] { "A", "B", "C", "D", "E*", "F" }, Tabs(dic));
        Assert.Equal(new[] { "new:eat" }, Words(dic).Where(w => w != "????"));

        dic.OnChangeButtonClick(1);
        EngineLoop.Run(1f);
        dic.OnTagClick(1);
        EngineLoop.Run(1f);
        Assert.Equal(new[] { "G", "H*", "I", "J", "K", "L" }, Tabs(dic));
        Assert.Equal(new[] { "new:hat", "new:heat" }, Words(dic).Where(w => w != "????"));
        dic.OnCloseBttClick();
        EngineLoop.Run(1f);
        Assert.Null(Object.FindObjectOfType<DictionaryCanvas>());

        button.OnButtonClick();
        EngineLoop.Run(2f);
        dic = Object.FindObjectOfType<DictionaryCanvas>();
        Assert.Equal(7, GameData.Dic_CurrentTagIndex);
        Assert.Equal(new[] { "G", "H*", "I", "J", "K", "L" }, Tabs(dic));
        Assert.Equal(new[] { "hat", "heat" }, Words(dic).Where(w => w != "????"));
        Assert.Equal(new[] { -40f, -40f }, Get<RectTransform[]>(dic, "_changeButtons").Select(b => b.anchoredPosition.x));
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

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
        Solve("ACT", "CAT", "ACT");
        Assert.Equal(3, GameData.Dic_TotalSolvedWords);
        Assert.Equal(2, GameData.Dic_TotalNewSolvedWords);
        Assert.Equal("|CAT|HAT|ACT", GameData.Dic_SolvedWordsInDic);
        Assert.Equal(new[] { "hat" }, NewWords("H"));
        Assert.Empty(NewWords("C"));

        GameData.CleanNewSolvedWordOfCurrent();
        Assert.Empty(NewWords("A"));
        Assert.Equal(1, GameData.Dic_TotalNewSolvedWords);
        Solve("ATE");
        Assert.Equal(new[] { "ate" }, NewWords("A"));
        Assert.Equal(new[] { "act", "ate" }, GameData.Dic_GameDictionary._SolvedWordsAssets[0]._Words);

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
        Assert.Equal(5, GameData.Dic_NextGiftCount);
        Solve(words.Skip(4).Take(27).ToArray());
        Assert.Equal(new[] { 5, 15, 30 }, GameData.Dic_GiftReadyList);
        Assert.Equal(50, GameData.Dic_NextGiftCount);
        Assert.Equal((20, 5), (GameData.Dic_CurrentGiftGold, GameData.Dic_CurrentGiftCount));

        GameData.Dic_GiftOpenCount = 15;
        Assert.Equal(new[] { 30 }, GameData.Dic_GiftReadyList);
        Assert.Equal((40, 15), (GameData.Dic_CurrentGiftGold, GameData.Dic_CurrentGiftCount));
        GameData.Dic_GiftOpenCount = 80;
        Assert.Equal((60, 30), (GameData.Dic_CurrentGiftGold, GameData.Dic_CurrentGiftCount));
        Solve(words.Skip(31).ToArray());
        Assert.Equal(new[] { 110, 140, 170, 200 }, GameData.Dic_GiftReadyList);
        Assert.Equal(212, GameData.Dic_NextGiftCount);
    }
}

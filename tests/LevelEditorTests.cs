using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelEditorTests : GameTest
{
    private LevelEditorManager editor;

    // The editor's scene object, its views standing in as placeholders; Start loads the remembered level.
    private void OpenEditor()
    {
        editor = Object.Instantiate(Resources.Load<LevelEditorManager>("LevelEditor"));
        EngineLoop.Step();
    }

    private T Part<T>(string name) where T : Component => editor.transform.Find(name).GetComponent<T>();

    private WordCell Cell(string name) => editor.GetComponentsInChildren<WordCell>().Single(c => c.name == name);

    private string Marked(SquareType type) => string.Join(" ", editor.GetComponentsInChildren<WordCell>().Where(c => c.GetSquareType() == type).Select(c => c.name));

    [Fact]
    public void EditorSavesALevelThatTheGameLoads()
    {
        // The editor writes where the game loads its Resources: here a copy of them in a temporary folder.
        string shipped = Resources.rootPath;
        Resources.rootPath = Path.Combine(Path.GetTempPath(), "data-" + System.Guid.NewGuid().ToString("N"), "Resources");
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(Resources.rootPath, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        try
        {
            PlayerPrefs.SetInt("EDIT_LEVEL_PASS_KEY", 201001);
            OpenEditor();
            Assert.Equal("HEART", Part<Text>("Text_Word").text);
            Assert.Equal(42, editor.GetComponentsInChildren<WordCell>().Length);
            Assert.Equal("0_0 0_1 0_2", Marked(SquareType.Word_Star));
            Assert.Equal("2_1 3_0 5_3", Marked(SquareType.Word_Star_Hint));

            Part<InputField>("Text_Chapter").text = "1";
            editor.OnPassChange(0);
            Part<InputField>("Text_Sction").text = "2";
            editor.OnPassChange(1);
            Part<InputField>("Text_Level").text = "1";
            editor.OnPassChange(2);
            editor.Button_LoadLevel();
            EngineLoop.Step();
            Assert.Equal("ART RAT TAR RATE TEAR", Part<Text>("Text_ValidWords").text);
            Assert.Equal(17, editor.GetComponentsInChildren<WordCell>().Length);

            // Played as the new level 3 of section 2 with the butterfly, the level is saved and is the game's current level.
            Part<Toggle>("Toggle_ButterFly").isOn = true;
            Part<InputField>("Text_Level").text = "3";
            editor.OnPassChange(2);
            editor.Button_Play();
            EngineLoop.Step();
            Assert.Equal("GamePlayScene", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Error") || l.StartsWith("Exception"));
            NewStart();
            Boot();
            GameLevel saved = GameData.Instance.GetCurrentLv();
            Assert.Equal(("AERT", "ART|RAT|TAR|RATE|TEAR", true, false), (Util.SortString(saved.Word), saved.ValidWords, saved.IsButterfly, saved.IsStar));

            // Reopened on it: playing over it is refused, and a duplicated answer is not saved even when forced.
            NewStart();
            OpenEditor();
            editor.Button_Play();
            EngineLoop.Step();
            Assert.Equal("", SceneManager.GetActiveScene().name);
            editor.validIF.text = "art_rat_art";
            editor.Button_ImportValid();
            Assert.False(editor.SaveLevel(true));
            Assert.Equal(new[] { "Error: 已經存在此Level，請强制保存覆蓋", "Error: Found dulplicate words in level Chapter001-Section002-Level003 :ART,ART", "Error: Chapter001-Section002-Level003没有通过检查" }, Debug.logs.Where(l => l.StartsWith("Error")));
            editor.Button_LoadLevel();
            EngineLoop.Step();
            Assert.Equal("ART RAT TAR RATE TEAR", Part<Text>("Text_ValidWords").text);

            // Forced, the level overwrites it with RAT as the star word, its letters hinted in ART, TAR and TEAR; a click cycles a cell's type: word, star, star hint, word.
            Part<Toggle>("Toggle_ButterFly").isOn = false;
            foreach (string name in new[] { "1_0", "1_1", "1_2", "0_1", "0_1", "2_1", "2_1", "4_0", "4_0", "3_0", "3_0", "3_0" }) Cell(name).Button_ChangeType();
            Assert.True(editor.SaveLevel(true));
            NewStart();
            Boot();
            saved = GameData.Instance.GetCurrentLv();
            Assert.Equal((false, true, "RAT"), (saved.IsButterfly, saved.IsStar, saved.starWord));
            Assert.Equal("[{\"word\":\"ART\",\"letter_index\":1},{\"word\":\"TAR\",\"letter_index\":1},{\"word\":\"TEAR\",\"letter_index\":0}]", saved.starHintLocation);
        }
        finally
        {
            Directory.Delete(Path.GetDirectoryName(Resources.rootPath), true);
            Resources.rootPath = shipped;
            Resources.UnloadUnusedAssets();
        }
    }

    [Fact]
    public void KeyWordButtonsAndImportChangeTheWheelLettersAndAnswers()
    {
        OpenEditor();
        Text word = Part<Text>("Text_Word"), validWords = Part<Text>("Text_ValidWords");
        Assert.Equal("TEA", word.text);

        editor.Button_RefreshKeyWord();
        Assert.Equal("AET", Util.SortString(word.text));
        Assert.Equal("ATE EAT TEA", validWords.text);

        // Reset empties the key and the answers; import then fills both.
        editor.Button_ResetKeyWord();
        Assert.Equal("", word.text + validWords.text);

        editor.validIF.text = "cat_dog";
        editor.Button_ImportValid();
        Assert.Contains("Error: the longest word can not concatenate all other word", Debug.logs);
        editor.validIF.text = "cat__act_";
        editor.Button_ImportValid();
        EngineLoop.Step();
        Assert.Equal("CAT", word.text);
        Assert.Equal("CAT ACT", validWords.text);
        Assert.Equal(6, editor.GetComponentsInChildren<WordCell>().Length);
    }

    [Fact]
    public void SaveLevelRefusesBadStarMarksAndAMissingChapter()
    {
        PlayerPrefs.SetInt("EDIT_LEVEL_PASS_KEY", 201001);
        OpenEditor();
        // Star ART: unmarking HEAR's R leaves two hints, marking HEAR's A gives A, T, A, and HATE's E makes the star ARTE.
        Cell("5_3").Button_ChangeType();
        Assert.False(editor.SaveLevel(true));
        Cell("5_2").Button_ChangeType();
        Cell("5_2").Button_ChangeType();
        Assert.False(editor.SaveLevel(true));
        Cell("4_3").Button_ChangeType();
        Assert.False(editor.SaveLevel(true));
        Assert.Equal(new[] { "Error: star and star hint should same size", "Error: lack a star hint", "Error: star word should be included in valid word" }, Debug.logs);

        Part<InputField>("Text_Chapter").text = "9";
        editor.OnPassChange(0);
        editor.Button_LoadLevel();
        Assert.False(editor.SaveLevel(true));
        Assert.Equal(new[] { "Error: 不存在该等级", "Error: please create chapter asset first" }, Debug.logs.GetRange(3, 2));
        Assert.Equal(201001, PlayerPrefs.GetInt("EDIT_LEVEL_PASS_KEY"));
    }
}
